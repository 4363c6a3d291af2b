/*
 * Plays the older NGUI lobby scene as a guest. OldLobby.Load resets the shared GLOBAL_SM and
 * GAME_STATE statics to a known progress and then loads LobbyScene. Each test then clicks, drags
 * and waits through the host and checks what is shown, labelled or saved. OpenPopup reads the
 * newest child of the Popup object, so popup checks rely on popups being added in the order they
 * open. Because state is static and kept in player prefs, tests reload prefs to prove a value was
 * saved. They also put back what they change (purchases, game state, the server address) so later
 * tests start from the same ground.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using game.define;
using Player;
using UnityEngine;
using Xunit;
using static Tests.Lobby;
using static Tests.OldLobby;

namespace Tests
{
    // Drives the host's LobbyScene (the older NGUI lobby).
    static class OldLobby
    {
        // The lobby with the first levels cleared (their stars given), entered in the given state; the mobile event
        // waits a day unless a test wants it.
        public static void Load(int[] stars, int state = 0, bool versionCheck = false, bool mobileEvent = false, int maxLevel = 0)
        {
            // The event time is moved a day ahead and saved, so the lobby does not queue the
            // Event_mobile popup on entry. Tests that pass mobileEvent true set and save their own
            // time before calling Load.
            if (!mobileEvent)
            {
                GLOBAL_SM.m_eventTime = DateTime.Now.AddDays(1);
                c_data.saveMobileEvent();
            }
            // Logged out with no network key, so the lobby is entered as a guest.
            GLOBAL_SM.bLogin = GLOBAL_SM.bLogin_pre = false;
            GLOBAL_SM.NETWORK_KEY_OR = null;
            GLOBAL_SM.localGameInfo = Cleared(stars);
            // With stars {3, 2, 1} and no maxLevel, the max, web max and selected level are all 4,
            // the level after the last one cleared. A test that plays a result screen passes
            // maxLevel so the result can advance it: a WIN at 3 gives 4.
            GLOBAL_SM.max_level = GLOBAL_SM.max_level_web = GLOBAL_SM.select_level = maxLevel > 0 ? maxLevel : stars.Length + 1;
            GLOBAL_SM.max_levelzone = 0;
            GLOBAL_SM.currentKeyCnt = 0;
            GAME_STATE.CURRENT_STATE = state;
            GLOBAL_SM.bVersionCheck = versionCheck;
            GLOBAL_SM.nVersionChekCount = 0;
            // The intro test sets this to 0 to see the intro; every other test starts with 5
            // instead.
            GLOBAL_SM.bIntroIdx = 5;
            GLOBAL_SM.levelzone_tbox_opned = null;
            // A fresh queue and cleared popup, loading and network flags keep anything left by an
            // earlier test from opening a popup or blocking input.
            GLOBAL_SM.popupSequence = new List<int>();
            GLOBAL_SM.bShowpopup = GLOBAL_SM.bLoading = GLOBAL_SM.bLoadingScene = GLOBAL_SM.bPopupAniStart = false;
            GLOBAL_SM.bRetry_net = GLOBAL_SM.bConnect = GLOBAL_SM.bConnectionload = GLOBAL_SM.bNextLevel = false;
            GLOBAL_SM.retry_type = 0;
            GLOBAL_SM.popup_idx = 0;
            GLOBAL_SM.TboxAniCnt = 0;
            GLOBAL_SM.bTboxAni = GLOBAL_SM.bTboxAniStart = GLOBAL_SM.bTboxAniEnd = false;
            // The scene is loaded only after every static is set, because the lobby reads them as
            // it starts. The short wait lets its first frames run, so the map and any queued popup
            // are in place before the checks.
            Run("scene LobbyScene");
            Run("wait 0.1");
        }

        /// <summary>
        /// Skips the Loading overlay and returns null when no popup is open. Popups carry their
        /// prefab names, such as "22_play".
        /// </summary>
        public static string OpenPopup() => Host.Find("Popup").transform.Cast<Transform>().LastOrDefault(t => t.name != "Loading")?.name;

        /// <summary>
        /// Reads the UILabel text at a path under the host.
        /// </summary>
        public static string Label(string path) => Host.Find(path).GetComponent<UILabel>().text;
    }

    // The older NGUI lobby played as a guest.
    public class OldLobbyTests
    {
        [Fact]
        public void Entry_DrawsTheMapFromLocalProgressAndQueuesTheMobileEvent()
        {
            // An event time of MinValue, once saved, makes the event due, so this entry queues it.
            GLOBAL_SM.m_eventTime = DateTime.MinValue;
            c_data.saveMobileEvent();
            var printed = Printed(() => Load(new[] { 3, 2, 1, 3, 3, 3, 3 }, mobileEvent: true));
            // Either the play or the music form of the command is accepted, because both are
            // mapped to one string.
            Assert.Contains("music BGM_LOBBY_0001", printed.Replace("play BGM", "music BGM"));
            // One star lights only the middle star and two stars light the outer pair, as levels 3
            // and 2 show.
            Assert.True(Shown("level1/star_1_01") && Shown("level1/star_1_02") && Shown("level1/star_1_03"));
            Assert.True(Shown("level2/star_2_01") && !Shown("level2/star_2_02") && Shown("level2/star_2_03"));
            Assert.True(!Shown("level3/star_3_01") && Shown("level3/star_3_02"));
            // Cleared level 3 shows the plain ball. Level 8, the next open level after seven
            // cleared, shows the enabled ball.
            Assert.Equal("btn_LevelBall", Host.Find("level_bg3").GetComponent<UISprite>().spriteName);
            Assert.Equal("btn_LevelBallEnabled", Host.Find("level_bg8").GetComponent<UISprite>().spriteName);
            // 18 stars: the first two boxes of the zone are opened, the key box waits for 30.
            Assert.False(Shown("star_reward0_01"));
            Assert.False(Shown("star_reward0_02"));
            Assert.Equal("18/30", Label("star_reward0_03/label_box"));
            Assert.True(Shown("locked01"));
            Assert.False(Shown("key_open1"));
            Assert.True(Shown("levelball_arrow"));
            Assert.True(Shown("Lobby_ui/btn_magicshop"));
            // The event that was due opens as soon as the lobby is entered.
            Assert.Equal("Event_mobile", OpenPopup());

            // Later, with "don't show again" ticked (as the popup opens): a day's rest, kept.
            Assert.True(Shown("mobile_reward_check"));
            Click("btn_later");
            Assert.Null(OpenPopup());
            // Prefs are reloaded from storage to prove the choice was saved. Loading again with
            // mobileEvent true leaves the saved time alone, so the event stays away.
            EngineLoop.ReloadPlayerPrefs();
            Load(new[] { 3, 2, 1, 3, 3, 3, 3 }, mobileEvent: true);
            Assert.Null(OpenPopup());
        }

        [Fact]
        public void StageBall_OpensThePlayPopupOnlyForAnOpenLevel()
        {
            // With one level cleared, level 2 is open and level 5 is not. A click on the locked
            // ball opens nothing, even after a wait.
            Load(new[] { 3 });
            Click("level5");
            Run("wait 0.1");
            Assert.Null(OpenPopup());

            Click("level2");
            // The play popup opens at once, and its stage label and select_level follow the
            // clicked ball.
            Assert.Equal("22_play", OpenPopup());
            Assert.Equal("2", Label("label_stage"));
            Assert.Equal(2, GLOBAL_SM.select_level);
        }

        [Fact]
        public void LockAndBoxes_ShowTheUnlockPopupOrTheTooltipsThatTheNextTouchCloses()
        {
            Load(new[] { 3, 3 });
            // Two cleared levels: the lock and the second box each show a tooltip instead of a
            // popup.
            Click("locked01");
            Assert.True(Shown("tooltip_unlock"));
            Click("icon_tbox00_02");
            Assert.Equal("9", Label("tooltip_0_02/label_stars"));
            Assert.Equal("1,000", Label("tooltip_0_02/label_reward"));
            // A touch without movement (a drag of 0) closes both tooltips.
            Run("drag 0");
            Assert.False(Shown("tooltip_unlock"));
            Assert.False(Shown("tooltip_0_02"));

            // The last stage of the zone cleared: the lock offers the next zone.
            Load(Enumerable.Repeat(1, 10).ToArray());
            Click("locked01");
            Run("wait 0.1");
            // The unlock popup opens only after a frame. Its key count reads 0/3 because Load sets
            // currentKeyCnt to 0.
            Assert.Equal("09_unlocknextstage", OpenPopup());
            Assert.Equal("0/3", Label("label_key"));
        }

        [Fact]
        public void Map_DragsFlingsStopsAtTheTopAndHomeScrollsBack()
        {
            Load(new[] { 3 });
            // The Map_Skin transform's y follows the scroll, so it is read again after each step.
            var map = Host.Find("Map_Skin").transform;
            // A fifth of a second's drag of 200: the map follows the finger, then flings on, short of the map's end.
            Run("drag -200");
            var dragged = map.position.y;
            // Right after the drag the map sits exactly at the drag distance, scaled by
            // NGUI_SCALE.
            Assert.Equal(-200 * CONST_VALUE.NGUI_SCALE, dragged, 3);
            Run("wait 0.5");
            // Half a second later it has flung further in the same direction but stopped short of
            // -600.
            Assert.True(map.position.y < dragged && map.position.y > -600 * CONST_VALUE.NGUI_SCALE);
            // The home button is shown once the map has left its start.
            Assert.True(Shown("btn_home"));

            Click("btn_home");
            Run("wait 1.5");
            // Home scrolls the map back to 0 within a second and a half.
            Assert.Equal(0, map.position.y, 3);

            // A finger held still for half a second and lifted leaves the map where it is.
            Run("drag 0 0.5");
            Run("wait 0.5");
            Assert.Equal(0, map.position.y, 3);

            // A drag past the end stops the map at -640 scaled and opens the to-be-continued
            // popup.
            Run("drag -1000");
            Assert.Equal("10_tobecontinued", OpenPopup());
            Assert.Equal(-640 * CONST_VALUE.NGUI_SCALE, map.position.y, 3);
        }

        [Fact]
        public void Stores_AGuestBuysCoinsAndUpgradesWithJewelsOrIsSentToTheJewelStore()
        {
            Load(new[] { 3 });
            // Jewels are set in masked form to exactly one coin pack plus the first upgrade price,
            // so the two purchases leave 0. HOLD_PLUS is cleared so the upgrade can be bought.
            GLOBAL_SM.jewelCnt = EncryptedPlayerPrefs.encryptionInt(SHOP.COINSTORE_PRICE[0] + SHOP.PETESSTORE_PRICE[0]);
            GLOBAL_SM.coinCnt = 100;
            SHOP.SHOP_PURCHASED[SHOP.HOLD_PLUS] = false;

            Click("btn_coin_plus");
            Assert.Equal("19_coinstore", OpenPopup());
            // The coin store takes its prices from the SHOP tables, so the labels are checked
            // against them.
            Assert.Equal(SHOP.COINSTORE_PRICE[1].ToString(), Label("coinstore_1/label_price"));
            Click("coinstore_0");
            Assert.Equal(100 + SHOP.COINSTORE_VALUE[0], GLOBAL_SM.coinCnt);
            // After pack 0 is bought, the jewel label shows what is left, which is the upgrade's
            // price.
            Assert.Equal(SHOP.PETESSTORE_PRICE[0].ToString(), Label("label_jewel"));
            // Back closes the store, and the wait lets it go before the next button is pressed.
            Run("back");
            Run("wait 0.1");

            Click("btn_magicshop");
            Assert.Equal("13_magicshop", OpenPopup());
            // The magic shop shows items 1 to 3 on its first page. The arrow moves to the page
            // with item 4, and a second press moves back.
            Assert.True(Shown("magic_item_1") && !Shown("magic_item_4"));
            Click("btn_arrow");
            Assert.True(!Shown("magic_item_1") && Shown("magic_item_4"));
            Click("btn_arrow");
            // Buying item 1 spends the remaining jewels, marks HOLD_PLUS bought and hides its buy
            // button.
            Click("btn_buy_1");
            Assert.True(SHOP.SHOP_PURCHASED[SHOP.HOLD_PLUS]);
            Assert.Equal(0, EncryptedPlayerPrefs.decodingInt(GLOBAL_SM.jewelCnt));
            Assert.False(Shown("btn_buy_1"));
            Run("back");
            Run("wait 0.1");

            Click("top_life_plus_btn");
            Assert.Equal("14_heartshop 2", OpenPopup());
            // The first price button shows LIFESTORE_UPDATE_PRICE[6].
            Assert.Equal(SHOP.LIFESTORE_UPDATE_PRICE[6].ToString(), Label("Price_btn01/label_price"));
            // Too few jewels: only the popups change.
            Click("Price_btn01");
            Run("wait 0.1");
            Assert.Equal("07_needmorejewels", OpenPopup());
            Assert.Equal(0, EncryptedPlayerPrefs.decodingInt(GLOBAL_SM.jewelCnt));
            Click("btn_gotoshop");
            Run("wait 0.1");
            Assert.Equal("20_jewelstore", OpenPopup());
            // The store declines the purchase: the loading ends, nothing is delivered, and back closes the store (the
            // life store it came from opens again).
            Click("jewelstore_0");
            Assert.False(GLOBAL_SM.bLoading);
            Assert.Equal(0, EncryptedPlayerPrefs.decodingInt(GLOBAL_SM.jewelCnt));
            Run("back");
            Run("wait 0.1");
            Assert.Equal("14_heartshop 2", OpenPopup());

            // Reloading prefs and local data proves the coin pack and the upgrade were saved.
            EngineLoop.ReloadPlayerPrefs();
            c_data.loadLocalGameData();
            Assert.Equal(100 + SHOP.COINSTORE_VALUE[0], GLOBAL_SM.coinCnt);
            Assert.True(SHOP.SHOP_PURCHASED[SHOP.HOLD_PLUS]);
            // The purchase flag is static, so it is cleared again for later tests.
            SHOP.SHOP_PURCHASED[SHOP.HOLD_PLUS] = false;
        }

        [Fact]
        public void Settings_TogglesAreKeptAndLogInGoesThroughTheLoadingScene()
        {
            Load(new[] { 3 });
            // Both are on before the popup opens, so the clicks below turn them off.
            GLOBAL_SM.BG_ON = GLOBAL_SM.NOTI_ON = true;
            Click("btn_option");
            Assert.Equal("Settingpopup", OpenPopup());
            Assert.False(Shown("setting_ingame"));
            Assert.False(Shown("logoutBtn"));
            Assert.Equal("txt_fanpage", Host.Find("txt_fanpage").GetComponent<UISprite>().spriteName);
            // Printed captures the host's output, and the fan page click logs an OpenURL line.
            var printed = Printed(() =>
            {
                Click("music_on");
                Click("notification_on");
                Click("btn_fanpage");
            });
            Assert.True(Shown("music_off") && !Shown("music_on"));
            Assert.Contains("[OpenURL] ", printed);
            // After a reload, sound_bg reads 0 and NOTI_ON reads false, so both toggles were
            // saved.
            EngineLoop.ReloadPlayerPrefs();
            c_data.loadLocalGameData();
            Assert.Equal(0, PlayerPrefs.GetInt("sound_bg", 1));
            Assert.False(GLOBAL_SM.NOTI_ON);
            // Both are turned back on so later tests run with sound and notifications.
            Click("music_off");
            Click("notification_off");

            // Log in with no server to sign in at: the loading scene brings the lobby back with the player a guest.
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", FreeAddress());
            printed = Printed(() =>
            {
                Click("loginBtn");
                Run("wait 0.2");
            });
            // The address is cleared so later tests reach no leftover server setting.
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
            Assert.Contains("[Scene] LoadingScene (additive)", printed);
            Assert.Contains("[Scene] LobbyScene", printed);
            Assert.False(GLOBAL_SM.bLogin);
            Assert.False(GLOBAL_SM.bLoadingScene);
        }

        [Fact]
        public void RatingTutorialAndIntro_OpenTheStorePageTurnPagesAndSkip()
        {
            // The lobby's start (a new player, below the first gate) reads the rating already given.
            GLOBAL_SM.bSetRating = true;
            c_data.saveRating();
            GLOBAL_SM.bSetRating = false;
            Load(new[] { 3 });
            // The lobby's start read the saved rating, which turns bSetRating back on.
            Assert.True(GLOBAL_SM.bSetRating);
            GLOBAL_SM.bSetRating = false;
            // Saving false lets the rating popup open when it is queued.
            c_data.saveRating();
            GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_RATING);
            Run("wait 0.1");
            Assert.Equal("Rating_popup", OpenPopup());
            // Rate opens the store page and sets bSetRating.
            Assert.Contains("[OpenURL] ", Printed(() => Click("btn_rate")));
            Assert.True(GLOBAL_SM.bSetRating);
            // Queued again once the rating is given, it opens nothing.
            GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_RATING);
            Run("wait 0.1");
            Assert.Null(OpenPopup());

            GLOBAL_SM.select_level = 1;
            GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_TUTORIAL_HELP);
            Run("wait 0.1");
            Assert.Equal("18_tutorial_help", OpenPopup());
            // The help starts on page 1 of 5 with no left arrow. The right arrow shows page 2 and
            // the left arrow.
            Assert.True(Shown("help_01") && !Shown("arrow_l"));
            Click("arrow_r");
            Assert.True(Shown("help_02") && Shown("arrow_l"));
            Assert.Equal("02/05", Label("label_page"));
            Run("back");
            Run("wait 0.1");

            // With no levels cleared, max level 1 and bIntroIdx 0, the lobby plays the intro. The
            // lobby UI stays hidden until it is skipped.
            GLOBAL_SM.localGameInfo = Cleared();
            GLOBAL_SM.max_level = 1;
            GLOBAL_SM.bIntroIdx = 0;
            Run("scene LobbyScene");
            Run("wait 2.5");
            Assert.False(Shown("Lobby_ui"));
            Click("btn_intro_skip");
            Assert.True(Shown("Lobby_ui"));
        }

        [Fact]
        public void BackKey_OpensTheExitPopupClosesItAndWaitsOutLoading()
        {
            Load(new[] { 3 });
            // The first back opens the exit popup and the second back closes it.
            Run("back");
            Run("wait 0.1");
            Assert.Equal("25_exit", OpenPopup());
            Run("back");
            Run("wait 0.1");
            Assert.Null(OpenPopup());

            // While the loading overlay is up, back opens nothing. The overlay is lowered
            // afterwards so the layer is not left busy.
            Host.Find("Popup").GetComponent<scPopup>().setLoading(true);
            Run("back");
            Run("wait 0.1");
            Assert.Null(OpenPopup());
            Host.Find("Popup").GetComponent<scPopup>().setLoading(false);
        }

        [Fact]
        public void AfterAGame_AClearAdvancesAndUnlocksAToolAndALossShowsTheFailPopup()
        {
            // Tool 0 is hidden first so its unlock by the clear can be seen.
            GAME_STATE.MAGIC_TOOL_SHOW[0] = false;
            // A WIN at max level 3 opens the clear popup, advances max level to 4 and unlocks tool
            // 0.
            Load(new[] { 3, 3, 2 }, (int)GAME_STATE.eSTATE.WIN, maxLevel: 3);
            Assert.Equal("21_clear", OpenPopup());
            Assert.Equal(4, GLOBAL_SM.max_level);
            Assert.True(GAME_STATE.MAGIC_TOOL_SHOW[0]);
            // Try again reopens the play popup for the level just played, 3.
            Click("btn_tryagain");
            Run("wait 0.1");
            Assert.Equal("22_play", OpenPopup());
            Assert.Equal("3", Label("22_play/label_stage"));
            // After a reload the tool is still shown, so the unlock was saved.
            EngineLoop.ReloadPlayerPrefs();
            c_data.loadLocalGameData();
            Assert.True(GAME_STATE.MAGIC_TOOL_SHOW[0]);

            // A LOSESHOW opens the fail popup and leaves max level at 4.
            Load(new[] { 3, 3, 2 }, (int)GAME_STATE.eSTATE.LOSESHOW);
            Assert.Equal("23_fail", OpenPopup());
            Assert.Equal(4, GLOBAL_SM.max_level);

            // The zone's sixth star: its first box opens once the result closes, and its coin pouch plays on the map.
            Load(new[] { 3, 2 });
            // Stars go from 3 + 2 = 5 to 3 + 3 = 6 while the state is WIN.
            GLOBAL_SM.localGameInfo = Cleared(3, 3);
            GAME_STATE.CURRENT_STATE = (int)GAME_STATE.eSTATE.WIN;
            var coins = GLOBAL_SM.coinCnt;
            Run("scene LobbyScene");
            Run("wait 0.1");
            // Back closes the result, and only then does the box open and the pouch play.
            Run("back");
            Run("wait 0.3");
            Assert.True(Shown("coinpouch_ani"));
            // The box gives 500 coins.
            Assert.Equal(coins + 500, GLOBAL_SM.coinCnt);
            // The state is reset so later loads do not show a result.
            GAME_STATE.CURRENT_STATE = 0;
        }

        [Fact]
        public void VersionCheck_WithoutTheServerRetriesOnceThenGivesUp()
        {
            // No server answers at this address. The finally block clears it even if an assertion
            // fails.
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", FreeAddress());
            try
            {
                Load(new[] { 3 }, versionCheck: true);
                Run("wait 0.2");
                // The first failure shows the connection-lost popup.
                Assert.Equal("15_connectionlost", OpenPopup());
                Click("btn_retry");
                Run("wait 0.2");
                // The first retry fails again and shows the popup a second time.
                Assert.Equal("15_connectionlost", OpenPopup());
                Click("btn_retry");
                Run("wait 0.2");
                // The second retry gives up: no popup, and both the version check and the loading
                // are off.
                Assert.Null(OpenPopup());
                Assert.False(GLOBAL_SM.bVersionCheck);
                Assert.False(GLOBAL_SM.bLoading);
            }
            finally
            {
                Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
            }
        }
    }
}
