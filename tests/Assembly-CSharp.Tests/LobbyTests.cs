/*
 * Checks the lobby screens through the shared Lobby calls: Load opens the lobby, Click and Run
 * drive it, and Shown, TextOf, ActiveChildren and Printed read the result. GLOBAL_SM and SHOP are
 * seeded before Load so the screens show those values. Shared state such as level data, purchases,
 * the platform and magic items is put back at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using game.define;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Lobby;

namespace Tests
{
    public class LobbyTests
    {
        /// <summary>
        /// Returns the mission rows under Play/Condition, one ConditionItem per child, in order.
        /// </summary>
        static ConditionItem[] Rows() =>
            Host.Find("Play/Condition").transform.Cast<Transform>().Select(t => t.GetComponent<ConditionItem>()).ToArray();

        [Fact]
        public void StageList_ShowsStarsLocksAndPages()
        {
            // Levels 1 and 2 are cleared with three and one stars. Level 3 is the current,
            // uncleared level, and level 4 is locked.
            GLOBAL_SM.localGameInfo = Cleared(3, 1);
            GLOBAL_SM.select_level = 1;
            Load();

            Assert.Equal(3, ActiveChildren("Stage1/Stars"));
            Assert.Equal(1, ActiveChildren("Stage2/Stars"));
            Assert.True(Shown("Stage3/NotClear"));
            Assert.True(Shown("Stage3/Current"));
            Assert.False(Host.Find("Stage4").GetComponent<Button>().interactable);

            // Tapping a locked stage does nothing. Tapping level 3 selects it and opens Play.
            Click("Stage4");
            Assert.False(Shown("Play"));
            Click("Stage3");
            Assert.Equal(3, GLOBAL_SM.select_level);
            Assert.True(Shown("Play"));

            // Twelve stages fit on a page. The second page starts at 13 and has no fourth stage,
            // and another right tap stays there.
            Click("BtnRight");
            Assert.Equal("13", TextOf("Stage1/TextLevel"));
            Assert.False(Shown("Stage4"));
            Click("BtnRight");
            Assert.Equal("13", TextOf("Stage1/TextLevel"));
            Click("BtnLeft");
            Assert.Equal("1", TextOf("Stage1/TextLevel"));
        }

        [Fact]
        public void StageList_HasNoEmptyPageWhenTheLevelsFillTheLastOne()
        {
            var levels = c_xmlLoad.gameInfoObj;
            // 24 copies of level 1 fill exactly two pages.
            c_xmlLoad.gameInfoObj = Enumerable.Range(0, 24).ToDictionary(i => i, i => levels[0]);
            try
            {
                GLOBAL_SM.select_level = 1;
                Load();
                // The second right tap must not open an empty third page. Page two still starts at
                // 13 and shows its twelfth stage.
                Click("BtnRight");
                Click("BtnRight");
                Assert.Equal("13", TextOf("Stage1/TextLevel"));
                Assert.True(Shown("Stage12"));
            }
            finally
            {
                // The real level table is put back in finally for the other tests.
                c_xmlLoad.gameInfoObj = levels;
            }
        }

        [Fact]
        public void PlayScreen_ShowsTheLevelItsStarsAndItsMissions()
        {
            // Levels 1 to 4 are cleared with three stars, and level 5 has two.
            GLOBAL_SM.localGameInfo = Cleared(3, 3, 3, 3, 2);
            GLOBAL_SM.select_level = 1;
            Load();

            Click("Stage5");

            Assert.Equal("Level 5", TextOf("Play/TextLevel"));
            Assert.Equal(2, ActiveChildren("Play/StarCount"));
            var rows = Rows();
            // Level 5 has two missions. The second asks for a streak of four.
            Assert.Equal(2, rows.Length);
            Assert.Equal("Get 2 Target Cards", TextOf("Play/Condition/ConditionItem(Clone)/TextDesc"));
            Assert.Equal("X 4", rows[1].transform.Find("TextValue").GetComponent<Text>().text);
            Assert.Equal("Get 4 Cards In 1 Streak", rows[1].transform.Find("TextDesc").GetComponent<Text>().text);

            // Back closes Play, and level 1 has a single mission.
            Run("back");
            Click("Stage1");
            Assert.Single(Rows());
        }

        [Fact]
        public void CoinShop_TradesJewelsForCoinsAndSendsThePoorToTheJewelShop()
        {
            GLOBAL_SM.coinCnt = 0;
            GLOBAL_SM.JewelCnt = 70;
            Load();

            // The first coin pack costs 59 jewels: 70 goes to 11, and coins go to 80,000.
            Click("BtnCoinShop");
            Click("BtnBuyCoin1");
            Assert.Equal(80000, GLOBAL_SM.coinCnt);
            Assert.Equal(11, GLOBAL_SM.JewelCnt);
            Assert.Equal("80,000", TextOf("TopBar/TextCoin"));
            Assert.Equal("11", TextOf("TopBar/TextJewel"));

            // Reloading PlayerPrefs shows the coins were saved.
            GLOBAL_SM.coinCnt = 0;
            EngineLoop.ReloadPlayerPrefs();
            c_data.loadLocalGameData();
            Assert.Equal(80000, GLOBAL_SM.coinCnt);

            Assert.False(Shown("JewelShop"));
            // 11 jewels cannot pay 59, so no coins are added and the jewel shop opens.
            Click("BtnBuyCoin1");
            Assert.Equal(80000, GLOBAL_SM.coinCnt);
            Assert.True(Shown("JewelShop"));
        }

        [Fact]
        public void Shop_BuysAnUpgradeOnceWithJewels()
        {
            GLOBAL_SM.JewelCnt = 200;
            SHOP.SHOP_PURCHASED[(int)eShopItem.FLIP] = false;
            SHOP.SHOP_PURCHASED[(int)eShopItem.HOLD_PLUS] = false;
            Load();

            Click("BtnShop");
            // FLIP costs 120 jewels, so 200 goes to 80. Only FLIP is marked, and its button gives
            // way to the bought icon.
            Assert.Equal("120", TextOf("ShopFLIP/BtnBuy/TextPrice"));
            Click("ShopFLIP/BtnBuy");
            Assert.True(SHOP.SHOP_PURCHASED[(int)eShopItem.FLIP]);
            Assert.False(SHOP.SHOP_PURCHASED[(int)eShopItem.LIFEUP]);
            Assert.Equal(80, GLOBAL_SM.JewelCnt);
            Run("wait 0.1");
            Assert.False(Shown("ShopFLIP/BtnBuy"));
            Assert.Equal("icon_bought", Host.Find("ShopFLIP/Icon").GetComponent<Image>().sprite.name);

            // 80 jewels are not enough for HOLD_PLUS, so nothing changes and the jewel shop opens.
            Click("ShopHOLD_PLUS/BtnBuy");
            Assert.False(SHOP.SHOP_PURCHASED[(int)eShopItem.HOLD_PLUS]);
            Assert.Equal(80, GLOBAL_SM.JewelCnt);
            Assert.True(Shown("JewelShop"));
            // FLIP is cleared because SHOP_PURCHASED is shared.
            SHOP.SHOP_PURCHASED[(int)eShopItem.FLIP] = false;
        }

        [Fact]
        public void MagicItem_BoughtWithCoinsThroughItsPopupIsMarkedAndNotSoldAgain()
        {
            var items = Singleton<MagicItemManager>.Instance;
            // The items are cleared first so the joker card slot starts unbought.
            items.Clear();
            // 3,600 coins is exactly the joker card's price, so the buy leaves 0.
            GLOBAL_SM.coinCnt = 3600;
            GLOBAL_SM.select_level = 1;
            Load();
            Click("Stage1");
            Run("wait 0.1");
            Assert.True(Shown("Itemjokercard/Add"));

            Click("Itemjokercard/BtnBuy");
            Assert.Equal("3,600", TextOf("MagicItemJokercard/TextPrice"));
            Click("MagicItemJokercard/BtnBuy");
            Run("wait 0.1");

            Assert.True(items.HasItem(eMagicItem.jokercard));
            Assert.Equal(0, GLOBAL_SM.coinCnt);
            Assert.False(Shown("MagicItemJokercard"));
            Assert.True(Shown("Itemjokercard/Bought"));
            Assert.False(Shown("Itemjokercard/Add"));
            // Once the item is bought, its slot button no longer opens the purchase popup.
            Click("Itemjokercard/BtnBuy");
            Assert.False(Shown("MagicItemJokercard"));
            items.Clear();
        }

        [Fact]
        public void Settings_LinksOpenTheirPagesAndShareGoesToTheShareSheet()
        {
            Load();
            Click("BtnSettings");

            // Each settings button's action shows up in the printed log.
            Assert.Contains("[OpenURL] https://games.example/app/policy/privacy.html", Printed(() => Click("BtnPrivacy")));
            Assert.Contains("[OpenURL] https://play.google.com/store/apps/developer", Printed(() => Click("BtnMoreGame")));
            Assert.Contains("[Share]", Printed(() => Click("BtnShare")));
            // The version label shows Application.version.
            Assert.Equal(Application.version, TextOf("Settings/TextVersion"));
        }

        [Fact]
        public void MacBuild_DropsTheAndroidOnlyButtonsAndShowsItsOwnDailyBonus()
        {
            // The platform is switched to the Mac player here and set back to Android in finally.
            Application.platform = RuntimePlatform.OSXPlayer;
            try
            {
                Singleton<UserDataManager>.Instance.AttenDateTime.Value = DateTime.MinValue;
                // With no attendance date the bonus is due, and the Mac build shows its own bonus
                // popup.
                Load(dailyBonusTaken: false);
                Assert.True(Shown("DailyBonusOsx"));
                Assert.False(Shown("DailyBonus"));
                Click("DailyBonusOsx/BtnClose");
                Assert.False(Shown("DailyBonusOsx"));

                Click("BtnSettings");
                // More games is removed on Mac, and share stays in place but hidden.
                Assert.Null(Host.Find("BtnMoreGame"));
                Assert.False(Shown("BtnShare"));

                // StandloneScreen sets a 1280 by 800 window.
                RunRuntimeInit(typeof(StandloneScreen));
                Assert.Equal(1280, Screen.width);
                Assert.Equal(800, Screen.height);
            }
            finally
            {
                Application.platform = RuntimePlatform.Android;
            }
        }

        [Fact]
        public void Indicator_AnimatesTheLoadingFramesFromIncToDec()
        {
            Load();
            // Inc shows the indicator. Its frames then step over time, with one visible at a time.
            Indicator.Inc();
            Assert.True(Shown("Indicator/Loading"));
            Run("wait 0.15");
            Assert.Equal(1, ActiveChildren("Indicator/Loading"));
            Assert.True(Shown("Loading/Frame0"));
            // About 0.1 seconds later the next frame replaces the first.
            Run("wait 0.1");
            Assert.True(Shown("Loading/Frame1"));
            Assert.False(Shown("Loading/Frame0"));

            // A single Dec after a single Inc hides it.
            Indicator.Dec();
            Assert.False(Shown("Indicator/Loading"));
        }

        [Fact]
        public void SoundToggles_AreSavedAndRestoredAtTheNextStart()
        {
            Load();
            Click("BtnSettings");
            Click("ToggleBGM");
            Click("ToggleEff");
            Assert.False(GLOBAL_SM.BG_ON);
            Assert.False(GLOBAL_SM.EFF_ON);
            Assert.Null(AudioController.CurrentMusic);
            Assert.False(DoozyUI.UIManager.Instance.isMusicOn);
            Assert.True(Shown("ToggleBGM/Off"));

            // The next start: statics as new, PlayerPrefs as saved.
            GLOBAL_SM.BG_ON = GLOBAL_SM.EFF_ON = true;
            EngineLoop.ReloadPlayerPrefs();
            // SoundHelper's private static Load is invoked by reflection to read the saved sound
            // settings back into the statics, as at start.
            typeof(SoundHelper).GetMethod("Load", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            Load();
            Click("BtnSettings");
            Assert.False(GLOBAL_SM.BG_ON);
            Assert.False(Host.Find("ToggleBGM").GetComponent<Toggle>().isOn);
            Assert.False(Host.Find("ToggleEff").GetComponent<Toggle>().isOn);

            // Turning both toggles on again restarts the lobby music.
            Click("ToggleBGM");
            Click("ToggleEff");
            Assert.True(GLOBAL_SM.BG_ON && GLOBAL_SM.EFF_ON);
            Assert.Equal(SOUND_TYPE.LOBBY_BGM, AudioController.CurrentMusic);
        }

        [Fact]
        public void DailyBonus_ShowsOnANewDayOnly()
        {
            var user = Singleton<UserDataManager>.Instance;

            // With no attendance date the bonus shows, and its gift sprite switches every half
            // second.
            user.AttenDateTime.Value = DateTime.MinValue;
            Load(dailyBonusTaken: false);
            Assert.True(Shown("DailyBonus"));
            Run("wait 0.5");
            Assert.Equal("gift_0", Host.Find("DailyBonus/Gift").GetComponent<Image>().sprite.name);
            Run("wait 0.5");
            Assert.Equal("gift_1", Host.Find("DailyBonus/Gift").GetComponent<Image>().sprite.name);

            // Yesterday counts as a new day, so the bonus shows. Today does not, so it stays
            // hidden.
            user.AttenDateTime.Value = DateTime.Now.AddDays(-1);
            Load(dailyBonusTaken: false);
            Assert.True(Shown("DailyBonus"));

            user.AttenDateTime.Value = DateTime.Now;
            Load(dailyBonusTaken: false);
            Assert.False(Shown("DailyBonus"));
        }

        [Fact]
        public void LevelSuccess_NextOpensTheNextLevelAndTheLastLevelOnlyCloses()
        {
            // Level 3 is won with two stars, a score of 12345 and 150 coins. The score is shown
            // with a thousands separator.
            GLOBAL_SM.select_level = 3;
            GLOBAL_SM.localGameInfo = Cleared(3, 3, 2);
            GAME_STATE.CURRENT_SCORE = 12345;
            GLOBAL_SM.rewardCnt = 150;
            Load();
            Singleton<LobbyUIManager>.Instance.Popup(eLobbyUI.LevelSuccess);
            Run("wait 0.1");
            Assert.Equal("12,345", TextOf("LevelSuccess/TextScore"));
            Assert.Equal("150", TextOf("LevelSuccess/TextRewardCoin"));
            Assert.Equal(2, ActiveChildren("LevelSuccess/StarCount"));
            Assert.Equal("Next", TextOf("BtnNext/Text"));
            // Next moves select_level to 4 and opens level 4's Play screen.
            Click("BtnNext");
            Assert.Equal(4, GLOBAL_SM.select_level);
            Assert.False(Shown("LevelSuccess"));
            Assert.Equal("Level 4", TextOf("Play/TextLevel"));

            // On the last stage the button reads OK and only closes the screen, leaving the level
            // unchanged.
            GLOBAL_SM.select_level = CONST_VALUE.MAX_STAGE;
            Load();
            Singleton<LobbyUIManager>.Instance.Popup(eLobbyUI.LevelSuccess);
            Run("wait 0.1");
            Assert.Equal("OK", TextOf("BtnNext/Text"));
            Click("BtnNext");
            Assert.Equal(CONST_VALUE.MAX_STAGE, GLOBAL_SM.select_level);
            Assert.False(Shown("LevelSuccess"));
            Assert.False(Shown("Play"));
        }
    }
}
