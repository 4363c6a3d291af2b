// The host's LobbyScene (plays the part of Unity's scene and prefab files for the older NGUI lobby): the map's
// camera with scLobby, the popup layer, the version check, the top bar, the lock and the event icons, and the
// prefabs the lobby and its popups load, built in code with the names, tags and UIButtonMessage targets the
// game's code looks up. Art is left blank.
using System.Linq;
using game.define;
using UnityEngine;

namespace Player
{
    public static partial class Scenes
    {
        static void BuildOldLobby()
        {
            // Built inactive and switched on at the end, so every object is there when the scripts wake.
            var root = Node("LobbyRoot", null, false);
            var camera = Node("LobbyCamera", root);
            camera.AddComponent<scLobby>();
            var popup = Node("Popup", root);
            popup.AddComponent<scPopup>();
            Node("Loading", popup, false);
            Node("black_bg_popup", root, false);
            var versionCheck = Node("VersionCheck", root);
            versionCheck.AddComponent<scVersionCheck>();
            var jewel = Node("JewelDisplay", root);
            NguiLabel("label_jewel", jewel);
            jewel.AddComponent<scJewelDisplay>();

            var ranking = Node("board_user_ranking", root);
            NguiButton("btn_open", ranking, "Untagged", camera, "clickRankShow");
            NguiButton("btn_close", ranking, "Untagged", camera, "clickRankShow");
            Node("RankGrid", ranking).AddComponent<UIGrid>();
            Node("guestText", root);
            Node("lobbyunlock_ani", root).AddComponent<SmoothMoves.BoneAnimation>();

            var topbar = Node("board_topbar", root);
            Node("valentineday_heart", Node("heart", topbar));
            NguiLabel("label_coin", topbar);
            NguiLabel("label_life", topbar);
            NguiLabel("label_heart", topbar);
            NguiButton("top_life_plus_btn", topbar, "Untagged", camera, "clickLifeStore");
            NguiButton("btn_coin_plus", topbar, "Untagged", camera, "clickCoinStore");
            NguiLabel("label_message", topbar);
            Node("icon_sale", NguiButton("board_jewel", topbar, "Untagged", camera, "clickJewelStore"));

            foreach (var name in new[] { "e_stage_here", "e_stage_effect_back", "levelball_arrow", "pouch_coin_img" })
                Node(name, root);
            var lockCover = NguiButton("locked01", root, "Untagged", camera, "clickLock");
            NguiLabel("label_keys", Node("tooltip_unlock", lockCover));
            Node("lock_key_empty", root);
            for (int i = 1; i <= 3; i++)
                Node("key_open" + i, root);
            Node("bg_lock_black", root);
            Node("Map_Skin", root);

            Node("IntroBg", root);
            Node("IntroCut", root);
            NguiButton("btn_intro_skip", root, "Untagged", camera, "clickIntroSkip");
            var ui = Node("Lobby_ui", root);
            var setting = Node("setting", ui);
            NguiButton("btn_home", setting, "Untagged", camera, "clickHome");
            NguiButton("btn_option", setting, "Untagged", camera, "clickOption");
            NguiButton("btn_magicshop", ui, "Untagged", camera, "clickMagicShop");
            Node("halloween_anchor", ui);
            Node("valentine_anchor", ui);
            NguiButton("patrick_event", ui, "Untagged", camera, "clickPatrickEvent");
            NguiLabel("label_count", Node("btn", NguiButton("thanksgiving_anchor", ui, "Untagged", camera, "clickThanks")));
            Node("btn_arr", Node("btn", NguiButton("christmas_anchor", ui, "Untagged", camera, "clickChristmas")));
            NguiButton("coin_card", ui, "Untagged", camera, "clickCoinCard");
            NguiLabel("sync_count", NguiButton("sync_event", ui, "Untagged", camera, "clickSyncEvent"));

            RegisterPopups(popup);
            RegisterLobbyPopups(popup, versionCheck);
            RegisterMap(camera);
            root.SetActive(true);
        }

        // The popups only the lobby opens.
        static void RegisterLobbyPopups(GameObject layer, GameObject versionCheck)
        {
            var unlock = new GameObject("09_unlocknextstage");
            NguiLabel("free_key_time", unlock);
            NguiLabel("label_key", unlock);
            // Unity's Resources class has no Register method: there, Resources.Load reads a prefab
            // saved in a Resources folder at that path. Here, the object built just above in code
            // is stored under that path instead, as are the other popups and map pieces below.
            Resources.Register("Popup/ngui/09_unlocknextstage", unlock);
            foreach (var name in new[] { "03_congratulation", "10_tobecontinued", "24_newitemunlocked" })
                Resources.Register("Popup/ngui/" + name, new GameObject(name));
            var key = new GameObject("05_keyreceived");
            NguiLabel("label_key", key);
            Resources.Register("Popup/ngui/05_keyreceived", key);

            var coins = new GameObject("19_coinstore");
            for (int i = 0; i < SHOP.COINSTORE_PRICE.Length; i++)
            {
                var pack = NguiButton("coinstore_" + i, coins, "coinstore_" + i, layer, "ShopClick");
                NguiLabel("label_price", pack);
                NguiLabel("label_value", pack);
            }
            Resources.Register("Popup/ngui/19_coinstore", coins);

            var lives = new GameObject("14_heartshop 2");
            for (int i = 1; i <= 3; i++)
                NguiLabel("label_price", NguiButton("Price_btn0" + i, lives, "lifestore_" + (i + 5), layer, "ShopClick"));
            Resources.Register("Popup/ngui/14_heartshop 2", lives);

            var magic = new GameObject("13_magicshop");
            for (int i = 1; i <= 6; i++)
            {
                var item = Node("magic_item_" + i, magic);
                Node("magic_item_pic_" + i, item).AddComponent<UISprite>();
                NguiLabel("label_price", NguiButton("btn_buy_" + i, item, "magicshop_" + (i - 1), layer, "ShopClick"));
            }
            NguiButton("btn_arrow", magic, "magic_arrow", layer, "ShopClick");
            Resources.Register("Popup/ngui/13_magicshop", magic);

            var rating = new GameObject("Rating_popup");
            NguiButton("btn_rate", rating, "Untagged", layer, "RatingClick");
            Resources.Register("Popup/ngui/Rating_popup", rating);

            var update = new GameObject("26_versioncheck");
            NguiLabel("label_update", update);
            NguiButton("btn_update", update, "Untagged", versionCheck, "onVersionUpdateClick");
            NguiButton("btn_close", update, "Untagged", versionCheck, "onVersionUpdateCloseClick");
            Resources.Register("Popup/ngui/26_versioncheck", update);

            // The clear popup has the stars and the score; the fail popup only the stage.
            foreach (var name in new[] { "21_clear", "23_fail" })
            {
                var result = new GameObject(name);
                NguiLabel("label_stage", result);
                if (name == "21_clear")
                {
                    NguiLabel("label_score", result);
                    foreach (var star in Enumerable.Range(1, 3))
                        Node("star_" + star, result);
                    NguiButton("btn_share", result, "clear_share", layer, "ResultClick");
                }
                Node("icon_check", NguiButton("btn_share_choice", result, "share_choice", layer, "ResultClick"));
                NguiButton("btn_tryagain", result, "tryAgain", layer, "ResultClick");
                Resources.Register("Popup/ngui/" + name, result);
            }

            var thanks = new GameObject("Event_thanks_info");
            NguiLabel("label_count", thanks);
            foreach (var tag in new[] { "thanks_normalbox_open", "thanks_specialbox_open", "thanks_finish_card", "thanks_normalbox_tip", "thanks_specialbox_tip" })
                NguiButton("btn_" + tag.Substring("thanks_".Length), thanks, tag, layer, "Thanks_EventClick");
            Node("normalbox_tip", thanks);
            Node("specialbox_tip", thanks);
            Resources.Register("Popup/ngui/Event_thanks_info", thanks);
            var thanksReward = new GameObject("Event_thanks_reward");
            Node("thanks_reward_check", NguiButton("btn_check", thanksReward, "thanks_reward_check", layer, "Thanks_EventClick"));
            NguiButton("btn_share", thanksReward, "thanks_event_share", layer, "Thanks_EventClick");
            Resources.Register("Popup/ngui/Event_thanks_reward", thanksReward);

            var sync = new GameObject("Event_sync_info");
            NguiLabel("label_count", sync);
            Resources.Register("Popup/ngui/Event_sync_info", sync);
            var patrick = new GameObject("Event_patrick_info");
            Node("patrick_check", NguiButton("btn_check", patrick, "patrick_event_check", layer, "PatrickDay_EventClick"));
            Resources.Register("Popup/ngui/Event_patrick_info", patrick);

            var coinCard = new GameObject("27_coincard");
            NguiLabel("label_price", coinCard);
            NguiLabel("label_day", coinCard);
            for (int i = 0; i < 3; i++)
            {
                NguiButton("coincard_free_" + i, coinCard, "coincard_free_" + i, layer, "CoinCardClick");
                NguiButton("coincard_jewel_" + i, coinCard, "coincard_jewel_" + i, layer, "CoinCardClick");
            }
            Resources.Register("Popup/ngui/27_coincard", coinCard);
            var coinCardTotal = new GameObject("28_coincard_total");
            NguiLabel("label_count", coinCardTotal);
            Resources.Register("Popup/ngui/28_coincard_total", coinCardTotal);

            var reload = new GameObject("ReloadPopup");
            NguiLabel("label_ex_0", Node("reload_txt", reload));
            Resources.Register("Popup/ngui/ReloadPopup", reload);

            // The message center: a row a kind of mail, its button answering all the mails of that kind.
            var messages = new GameObject("11_messagecenter");
            Node("Msg_Grid", messages).AddComponent<UIGrid>();
            Resources.Register("Popup/ngui/11_messagecenter", messages);
            foreach (var (kind, tag) in new[] { ("request", "mc_life_send"), ("coin", "mc_coin_gave"), ("normal", "mc_life_gave"), ("key", "mc_key_send"),
                ("booster", "mc_booster"), ("response", "mc_item_send"), ("invite", "mc_invite"), ("invite2", "mc_invite2") })
            {
                var row = new GameObject("mc_item_" + kind);
                NguiLabel("label_count", row);
                NguiButton("btn_" + kind, row, tag, layer, "MessageClick");
                Resources.Register("Popup/ngui/mc_item_" + kind, row);
            }
            // The friends' help: sixteen slots of three friends, each with its check.
            var help = new GameObject("12_helpfriends");
            for (int slot = 0; slot < 16; slot++)
            {
                var friends = Node("help_slot" + slot, help);
                for (int k = 0; k < 3; k++)
                    Node("check", NguiButton("friend_" + (slot * 3 + k), friends, "t_" + (slot * 3 + k), layer, "MessageClick")).AddComponent<UISprite>().tag = "ask_chk" + (k + 1);
            }
            Node("help_txt_send", help).AddComponent<UISprite>();
            foreach (var tag in new[] { "ask_card", "ask_lives", "help_sendtoall" })
                NguiButton("btn_" + tag, help, tag, layer, "MessageClick");
            Resources.Register("Popup/ngui/12_helpfriends", help);

            var mobile = new GameObject("Event_mobile");
            Node("mobile_reward_check", NguiButton("btn_check", mobile, "mobile_event_check", layer, "Mobile_EventClick"));
            NguiButton("btn_later", mobile, "mobile_event_later", layer, "Mobile_EventClick");
            NguiButton("btn_share", mobile, "mobile_event_share", layer, "Mobile_EventClick");
            Resources.Register("Popup/ngui/Event_mobile", mobile);
        }

        // The map's pieces: a zone's stage balls, stars, guidelines and reward boxes, the landmarks and the lobby items.
        static void RegisterMap(GameObject camera)
        {
            for (int zone = 0; zone <= CONST_VALUE.MAX_LEVEL_ZONE; zone++)
            {
                var stage = new GameObject("stage_" + zone.ToString("D2"));
                for (int j = 1; j <= 9; j++)
                {
                    int level = zone * 10 + j;
                    var ball = NguiButton("level" + level, stage, "Untagged", camera, "clickLevelBall");
                    ball.AddComponent<UILabel>().text = level.ToString();
                    Node("level_bg" + level, ball).AddComponent<UISprite>();
                    for (int star = 1; star <= 3; star++)
                        Node("star_" + level + "_0" + star, ball);
                }
                for (int j = 0; j < 10; j++)
                    Node("level_guide_" + (zone * 10 + j), stage);
                for (int box = 1; box <= 3; box++)
                {
                    var reward = Node("star_reward" + zone + "_0" + box, stage);
                    NguiLabel("label_box", reward);
                    NguiButton("icon_tbox" + zone.ToString("D2") + "_0" + box, reward, "Untagged", camera, "clickToolTip").AddComponent<UISprite>();
                    // The box's tooltip goes with the box; drawTbox fills it and hides it until the box is tapped.
                    var tooltip = Node("tooltip_" + zone + "_0" + box, reward);
                    NguiLabel("label_stars", tooltip);
                    NguiLabel("label_reward", tooltip);
                }
                Resources.Register("Prefabs/Lobby/stage/stage_" + zone.ToString("D2"), stage);

                int landmark = (zone - 1) % 28 + 2;
                var mark = new GameObject("sm_landmark_" + landmark.ToString("D2"));
                mark.AddComponent<UILabel>();
                var animation = mark.AddComponent<SmoothMoves.BoneAnimation>();
                foreach (var motion in new[] { "_before", "_after" })
                    animation["landmark_" + landmark.ToString("D2") + motion].length = 1f;
                Resources.Register("Prefabs/Lobby/sm/sm_landmark_" + landmark.ToString("D2"), mark);
            }
            // A row of the ranking board; drawRank points its collect button at the camera.
            var cell = new GameObject("robby_frd_list_cell");
            var collect = NguiButton("collect_btn", cell, "rank_btn", null, "clickRankCoin");
            collect.AddComponent<UISprite>();
            Node("rankingboard_coin", cell);
            Node("frd_icon_coin", cell).AddComponent<UISprite>();
            Node("frd_txt_collect", cell).AddComponent<UISprite>();
            var time = Node("rank_star_time", cell);
            NguiLabel("label_time", time);
            NguiLabel("label_star", time);
            Node("friend_collect_coin_img", cell);
            foreach (var (name, tag) in new[] { ("label_name", "rank_name_txt"), ("label_level", "rank_point_txt"), ("label_stars", "rank_star_txt"), ("label_rank", "ranking_label") })
                NguiLabel(name, cell).tag = tag;
            foreach (var tag in new[] { "rank_medal", "rank_info_box", "rank_star_img", "rank_heart_img", "ranking_line" })
                Node(tag, cell).AddComponent<UISprite>().tag = tag;
            Node("portrait", cell).AddComponent<UITexture>();
            Resources.Register("Prefabs/Lobby/ngui/robby_frd_list_cell", cell);

            var number = new GameObject("landmark_num");
            NguiLabel("label_num", number);
            Resources.Register("Prefabs/Lobby/ngui/landmark_num", number);

            var item = new GameObject("lobby_item");
            var items = item.AddComponent<SmoothMoves.BoneAnimation>();
            foreach (var name in new[] { "extracard", "jokercard", "multiplier" })
            {
                items[name + "_before"].length = 1f;
                items[name + "_after"].length = 1f;
            }
            Resources.Register("Prefabs/Lobby/sm/lobby_item", item);
        }
    }
}
