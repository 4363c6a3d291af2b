/*
 * Drives the older lobby through the statically imported Load, Click, Run, Label, Shown and
 * OpenPopup helpers against a local Server that records every request and keeps its own jewels,
 * coins, lives, keys, items and friends. Each test gets a new instance: the constructor picks an
 * address, publishes it in GAME_SERVER_URL and starts a Server there, and Dispose stops it and
 * resets the static client state the tests change. Most tests first call SignIn, then assert on
 * both sides: the client's GLOBAL_SM and SHOP values and labels, and the Server's fields or its
 * last request by path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using game.define;
using GameServer;
using Player;
using UnityEngine;
using Xunit;
using static Tests.Lobby;
using static Tests.OldLobby;

namespace Tests
{
    // The older lobby and its popups against the game server stand-in, started on a free port of this machine.
    public class ServerTests : IDisposable
    {
        /// <summary>
        /// Replaced by Up when a test restarts the server, so Dispose always stops the latest
        /// instance.
        /// </summary>
        Server server;
        string address;

        public ServerTests()
        {
            // Chosen once per test and reused by every Up, so a restarted Server listens at the
            // same address as the first.
            address = FreeAddress();
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", address);
            server = Up(new Server());
        }

        // A server with no mails, unless a test gives some: a sign-in with mails opens the message center.
        Server Up(Server fresh)
        {
            // Cleared before Start on each new Server, so tests that want mails add them to the
            // running instance afterwards.
            fresh.Mails.Clear();
            fresh.Start(address);
            return fresh;
        }

        /// <summary>
        /// Static client state outlives this instance, so sign-in, key, game state and transport
        /// flag are reset and local game data reloaded, or the next test would start signed in or
        /// on the other transport.
        /// </summary>
        public void Dispose()
        {
            // Whichever Server Up returned last, including one started by the retry test.
            server.Stop();
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
            GLOBAL_SM.bLogin = false;
            GLOBAL_SM.NETWORK_KEY_OR = null;
            GAME_STATE.CURRENT_STATE = 0;
            CONST_VALUE.BEST_HTTP_HTTPS = true;
            c_data.loadLocalGameData();
        }

        // Log in from the settings popup: the loading scene signs in and the lobby comes back signed in.
        void SignIn()
        {
            Load(new[] { 3 });
            Click("btn_option");
            Click("loginBtn");
            // Half a second covers the sign-in round trip before the flags are read.
            Run("wait 0.5");
            Assert.True(GLOBAL_SM.bLogin);
            // The client must hold exactly the key the Server issued.
            Assert.Equal(server.SignedKey, GLOBAL_SM.NETWORK_KEY_OR);
            Assert.False(Shown("guestText"));
        }

        (string path, Dictionary<string, string> fields) Last(string path) => server.Requests.Last(r => r.path == path);

        [Fact]
        public void VersionCheck_CurrentMovesOnAndAnOlderVersionIsOfferedTheUpdate()
        {
            // At the current version the check ends quietly: no popup, bVersionCheck cleared and
            // the retry type left at NETWORK_LOGIN.
            Load(new[] { 3 }, versionCheck: true);
            Run("wait 0.3");
            Assert.Null(OpenPopup());
            Assert.False(GLOBAL_SM.bVersionCheck);
            Assert.Equal(GAME_STATE.NETWORK_LOGIN, GLOBAL_SM.retry_type);

            // One below the server's latest counts as older; the finally puts the static back even
            // if the load throws, so later tests see a current client.
            VERSION_CONTROL.APP_VERSION_ANDROID = server.LatestVersion - 1;
            try
            {
                Load(new[] { 3 }, versionCheck: true);
                Run("wait 0.3");
            }
            finally
            {
                VERSION_CONTROL.APP_VERSION_ANDROID = server.LatestVersion;
            }
            Assert.Equal("26_versioncheck", OpenPopup());
            // The label carries the server's LatestVersion number.
            Assert.Equal("Version " + server.LatestVersion + " is out.", Label("label_update"));
            // The update button only prints an [OpenURL] line, caught by Printed.
            Assert.Contains("[OpenURL] ", Printed(() => Click("btn_update")));
            Click("26_versioncheck/btn_close");
            Assert.Null(OpenPopup());
            Assert.False(GLOBAL_SM.bVersionCheck);
        }

        [Fact]
        public void Exchange_BuysCoinsAnUpgradeAndLivesOnBothTransportsAndAForeignKeyReloads()
        {
            // With 500 jewels every purchase below fits, and each total is checked against that
            // start.
            server.Jewels = 500;
            SignIn();
            // Cleared first so the later assertion that it turned true can only come from the
            // upgrade purchase.
            SHOP.SHOP_PURCHASED[SHOP.HIGHLIGHT] = false;
            Click("btn_coin_plus");
            Click("coinstore_0");
            Run("wait 0.3");
            // Coins start at 3000, so the label reads 13,500 after the first coin pack.
            Assert.Equal(3000 + SHOP.COINSTORE_VALUE[0], GLOBAL_SM.coinCnt);
            // Jewels are kept encoded in jewelCnt and read back with decodingInt.
            Assert.Equal(500 - SHOP.COINSTORE_PRICE[0], EncryptedPlayerPrefs.decodingInt(GLOBAL_SM.jewelCnt));
            Assert.Equal("13,500", Label("label_coin"));
            Assert.Equal("coin", Last("exchange").fields["target_item"]);
            Run("back");
            Run("wait 0.3");

            // The upgrade and lives purchases run with BEST_HTTP_HTTPS off, the other transport,
            // which is turned back on before the foreign-key part and again in Dispose.
            CONST_VALUE.BEST_HTTP_HTTPS = false;
            Click("btn_magicshop");
            Click("btn_buy_2");
            Run("wait 0.3");
            // btn_buy_2 buys the entry at index 1.
            Assert.Contains(SHOP.PETESSTORE_IID[1], server.Upgrades);
            Assert.True(SHOP.SHOP_PURCHASED[SHOP.HIGHLIGHT]);
            Assert.Equal(server.Jewels, EncryptedPlayerPrefs.decodingInt(GLOBAL_SM.jewelCnt));
            Run("back");
            Run("wait 0.3");
            Click("top_life_plus_btn");
            Click("Price_btn01");
            Run("wait 0.3");
            Assert.Equal(GAME_STATE.LIFE_MAX, server.Lives);
            // All three prices come off the 500: first coin pack, second upgrade and lives price
            // index 6.
            Assert.Equal(500 - SHOP.COINSTORE_PRICE[0] - SHOP.PETESSTORE_PRICE[1] - SHOP.LIFESTORE_UPDATE_PRICE[6], server.Jewels);
            SHOP.SHOP_PURCHASED[SHOP.HIGHLIGHT] = false;
            CONST_VALUE.BEST_HTTP_HTTPS = true;
            Run("back");
            Run("wait 0.3");

            // Signed in elsewhere: the server sends a command and the reload popup explains it.
            GLOBAL_SM.NETWORK_KEY_OR = "another-key";
            // The refused exchange must not change the server's jewels.
            var jewels = server.Jewels;
            Click("btn_coin_plus");
            Click("coinstore_0");
            Run("wait 0.3");
            Assert.Equal("ReloadPopup", OpenPopup());
            Assert.Contains("logged in", Label("label_ex_0"));
            Assert.Equal(jewels, server.Jewels);
        }

        [Fact]
        public void Receipt_AGuestAddsThePackAndASignedInPlayerTakesTheServersTotal()
        {
            // A static flag, set for the whole test and cleared in finally.
            InAppAnswers.Pay = true;
            try
            {
                Load(new[] { 3 });
                // Guest start of 10 jewels; the guest purchase goes to buy_honey_nf and adds the
                // pack locally, 10 to 60.
                GLOBAL_SM.jewelCnt = EncryptedPlayerPrefs.encryptionInt(10);
                Click("board_jewel");
                Click("jewelstore_0");
                Run("wait 0.3");
                Assert.Equal("buy_honey_nf", server.Requests.Last().path);
                Assert.Equal(60, EncryptedPlayerPrefs.decodingInt(GLOBAL_SM.jewelCnt));
                // Reloading prefs and local data still gives 60, so the guest total was stored.
                EngineLoop.ReloadPlayerPrefs();
                c_data.loadLocalGameData();
                Assert.Equal(60, EncryptedPlayerPrefs.decodingInt(GLOBAL_SM.jewelCnt));

                SignIn();
                Click("board_jewel");
                Click("jewelstore_1");
                Run("wait 0.3");
                // Signed in, the path is buy_honey and the client takes the server's total of 210
                // rather than adding to its own.
                Assert.Equal("buy_honey", server.Requests.Last().path);
                Assert.Equal(210, server.Jewels);
                Assert.Equal(210, EncryptedPlayerPrefs.decodingInt(GLOBAL_SM.jewelCnt));
            }
            finally
            {
                InAppAnswers.Pay = false;
            }
        }

        [Fact]
        public void Events_ThanksgivingBoxesAndCardAndTheDailyCoinCard()
        {
            SignIn();
            Click("thanksgiving_anchor");
            Assert.Equal("Event_thanks_info", OpenPopup());
            Click("btn_normalbox_open");
            Run("wait 0.3");
            Assert.Equal("Event_thanks_reward", OpenPopup());
            // Coins go 3000 to 3500 with the normal box, 3600 with the finish card and 3800 with
            // the free coin card.
            Assert.Equal(3500, GLOBAL_SM.coinCnt);
            Assert.Equal(server.Jewels, GLOBAL_SM.JewelCnt);
            Assert.Equal("1", Label("thanksgiving_anchor/btn/label_count"));
            Run("back");
            Run("wait 0.3");
            Click("thanksgiving_anchor");
            Click("btn_finish_card");
            Run("wait 0.3");
            Assert.Equal(3600, GLOBAL_SM.coinCnt);
            Assert.Null(OpenPopup());

            Click("coin_card");
            Assert.Equal("27_coincard", OpenPopup());
            Click("coincard_free_1");
            Run("wait 0.3");
            Assert.Equal(3800, GLOBAL_SM.coinCnt);
            Assert.Equal("28_coincard_total", OpenPopup());
            // The free spin is used up on the server.
            Assert.Equal(0, server.FreeSpins);
            // The total in the popup's own label, not in the event icon's of the same name.
            Assert.Equal("200", Label("28_coincard_total/label_count"));
            Assert.Equal("1", Label("thanksgiving_anchor/btn/label_count"));
        }

        [Fact]
        public void SignedIn_RankingCollectTreasureBoxFreeKeyAndSends()
        {
            // Level 11 is set on the server before sign-in.
            server.Level = 11;
            SignIn();
            var names = Host.Find("RankGrid").GetComponentsInChildren<UILabel>().Where(l => l.tag == "rank_name_txt").Select(l => l.text);
            // The signed-in player comes first, then the friends in the server's order.
            Assert.Equal(new[] { "Player", "Ann", "Ben", "Cid" }, names);
            Click("collect_btn1");
            Run("wait 0.5");
            // Collecting the first friend's bonus adds 300 and zeroes it on the server.
            Assert.Equal(3300, GLOBAL_SM.coinCnt);
            Assert.Equal(0, server.Friends[0].bonus);

            // The free key: the unlock popup counts down and asks the server.
            Click("locked01");
            Run("wait 0.5");
            // version_check requests are skipped when finding the unlock popup's call.
            Assert.Equal("check_free_key", server.Requests.Last(r => r.path != "version_check").path);
            Assert.Equal(1, server.Keys);
            Assert.Equal("09_unlocknextstage", OpenPopup());
            Run("back");
            Run("wait 0.3");

            // Six stars in the first zone after a game: its first box opens through the server once the result closes.
            c_xmlLoad.rankInfoObj[0] = new List<Dictionary<string, string>> { new Dictionary<string, string> { { "uid", server.Uid }, { "star_point", "3" } } };
            // Both entries share the same one-row list of three stars, six stars in all for the
            // first zone.
            c_xmlLoad.rankInfoObj[1] = c_xmlLoad.rankInfoObj[0];
            GLOBAL_SM.select_level = 2;
            // A WIN state with select_level 2 makes the lobby scene open the result popup on load.
            GAME_STATE.CURRENT_STATE = (int)GAME_STATE.eSTATE.WIN;
            Run("scene LobbyScene");
            Run("wait 0.3");
            Assert.Equal("21_clear", OpenPopup());
            Run("back");
            Run("wait 0.5");
            // Closing the result opens box 1 through open_tbox, and the client takes the server's
            // coin total.
            Assert.Equal("1", Last("open_tbox").fields["kid"]);
            Assert.Equal(server.Coins, GLOBAL_SM.coinCnt);
        }

        [Fact]
        public void SignedIn_TheMailsAreAnsweredAndFriendsAskedThroughTheRequestDialog()
        {
            // The default mails of a new Server, added after Up cleared them.
            server.Mails.AddRange(new Server().Mails);
            // No invite row: the booster row is the last.
            server.Invitable.Clear();
            SignIn();
            Assert.Equal("11_messagecenter", OpenPopup());
            // One request mail waits in the message center.
            Assert.Equal("1", Label("mc_item_request/label_count"));
            // Each row answers one mail, in this order, and each answer waits for its request.
            foreach (var row in new[] { "btn_request", "btn_normal", "btn_key", "btn_booster" })
            {
                Click(row);
                Run("wait 0.5");
            }
            // Background version_check and friends_list calls are dropped, leaving the answers in
            // click order.
            var sends = server.Requests.Where(r => r.path != "version_check" && r.path != "friends_list").ToList();
            // Both the request and normal rows answer through send_gift.
            Assert.Equal(new[] { "send_gift", "send_gift", "key_send2", "booster_send" }, sends.Select(r => r.path));
            // Each carries its dialog's request: a request id and the friends it went to (the mail's sender).
            Assert.Matches("^\\{\"request\":\"\\d+\",\"to\":\"1003\"\\}$", sends[2].fields["recvURL"]);
            Assert.Contains("\"to\":\"1001\"", sends[0].fields["recvURL"]);
            Assert.Equal("response", sends[3].fields["sendtype"]);
            // The key answer is sent without signed_key.
            Assert.False(sends[2].fields.ContainsKey("signed_key"));

            // The last row gone, the friends' help follows: the friends picked are asked for lives.
            Assert.Equal("12_helpfriends", OpenPopup());
            // friend_0 and friend_2 are picked, so the ask goes to 1001 and 1003 but not the
            // middle friend.
            Click("friend_0");
            Click("friend_2");
            Click("btn_ask_lives");
            Run("wait 0.5");
            Assert.Contains("\"to\":\"1001,1003\"", Last("send_gift").fields["recvURL"]);
            // Four answers and one ask make five.
            Assert.Equal(5, server.Requests.Count(r => r.path != "version_check" && r.path != "friends_list"));
            Assert.Null(OpenPopup());
        }

        [Fact]
        public void SignedIn_TheFriendsWhoDontPlayAreInvitedThroughTheRequestDialog()
        {
            // Only the first default mail, enough for the message center to open on sign-in.
            server.Mails.Add(new Server().Mails[0]);
            SignIn();
            Assert.Equal("11_messagecenter", OpenPopup());
            // Three friends who don't play, asked together in one invite to 2001, 2002 and 2003.
            Assert.Equal("3", Label("mc_item_invite/label_count"));
            Click("btn_invite");
            Run("wait 0.5");
            Assert.Matches("^\\{\"request\":\"\\d+\",\"to\":\"2001,2002,2003\"\\}$", Last("invite").fields["recvURL"]);
            // An invite answers no mail.
            Assert.Equal("1", Label("label_message"));
        }

        [Fact]
        public void Events_ShowOnlyWhileTheServerRunsThemAndTheSyncAndStPatrickIconsOpenTheirInfo()
        {
            // All six icons follow the server's Events flag together.
            var icons = new[] { "halloween_anchor", "valentine_anchor", "valentineday_heart", "icon_sale", "sync_event", "patrick_event" };
            // Set before sign-in, since the icons are shown from the sign-in answer.
            server.Events = true;
            SignIn();
            Assert.All(icons, icon => Assert.True(Shown(icon)));
            Click("sync_event");
            Assert.Equal("Event_sync_info", OpenPopup());
            Assert.Equal("3", Label("Event_sync_info/label_count"));
            Run("back");
            Run("wait 0.3");
            Click("patrick_event");
            Assert.Equal("Event_patrick_info", OpenPopup());
            // btn_check toggles patrick_check: the first click hides it, the second shows it
            // again.
            Click("btn_check");
            Assert.False(Shown("patrick_check"));
            Click("btn_check");
            Assert.True(Shown("patrick_check"));
            Run("back");
            Run("wait 0.3");
            Assert.Null(OpenPopup());

            // Over on the server: the next sign-in turns them off.
            server.Events = false;
            // The second sign-in reads Events off and hides every icon.
            SignIn();
            Assert.All(icons, icon => Assert.False(Shown(icon)));
        }

        [Fact]
        public void SignedIn_AStageBallStartsItsLevelAndAnInGameItemIsBoughtFromTheServer()
        {
            // The server starts with none of item 1 so the bought count is exactly the pack.
            server.Items[1] = 0;
            SignIn();
            Click("level1");
            Click("22_play/btn_start");
            Run("wait 0.5");
            Assert.True(Shown("tk2dCamera"));
            Assert.Equal(1, GLOBAL_SM.select_level);

            // The wand count is set to zero locally before the purchase.
            SHOP.INGAME_ITEM_COUNT[SHOP.WAND] = 0;
            Click("item_wand");
            Run("wait 0.1");
            Click("btn_buy");
            Run("wait 0.5");
            Assert.Equal("ingame_item", Last("exchange").fields["target_item"]);
            Assert.Equal(SHOP.INGAME_ITEM_IID[1].ToString(), Last("exchange").fields["target_id"]);
            Assert.Equal(3, server.Items[1]);
            Assert.Equal(100 - SHOP.INGAME_ITEM_PRICE[1], server.Jewels);
            // Server and client both hold 3 wands, and the labels show the count and the server's
            // remaining jewels, 100 less the price.
            Assert.Equal(3, SHOP.INGAME_ITEM_COUNT[SHOP.WAND]);
            Assert.Equal("3", Host.Find("label_wand").GetComponent<UILabel>().text);
            Assert.Equal((100 - SHOP.INGAME_ITEM_PRICE[1]).ToString(), Host.Find("label_jewel").GetComponent<UILabel>().text);
            Assert.Null(OpenPopup());
            // INGAME_ITEM_COUNT is static, so three of each is put back for later tests.
            SHOP.INGAME_ITEM_COUNT = new[] { 3, 3, 3 };
        }

        [Fact]
        public void ServerDown_LosesTheConnectionAndTheRetryResendsTheCollect()
        {
            // No server to sign in with: still a guest, told that the connection is lost.
            server.Stop();
            // The sign-in fails and leaves the player a guest.
            Load(new[] { 3 });
            Click("btn_option");
            Click("loginBtn");
            Run("wait 0.5");
            Assert.False(GLOBAL_SM.bLogin);
            Assert.True(Shown("guestText"));
            Assert.Equal("15_connectionlost", OpenPopup());
            // A fresh Server at the same address, for the sign-in that follows.
            server = Up(new Server());

            SignIn();
            // Stopped after sign-in so the collect fails and coins stay at 3000.
            server.Stop();
            Click("collect_btn1");
            Run("wait 0.5");
            Assert.Equal("15_connectionlost", OpenPopup());
            Assert.Equal(3000, GLOBAL_SM.coinCnt);

            // Restarted before retry, and btn_retry sends collect_friend_bonus again, bringing
            // coins to 3300.
            server = Up(new Server());
            Click("btn_retry");
            Run("wait 0.5");
            Assert.Equal("collect_friend_bonus", server.Requests.Last().path);
            Assert.Equal(3300, GLOBAL_SM.coinCnt);
        }
    }
}
