/*
 * Checks the saved-progress path. Local game data is written with c_data.saveLocalGameData. Then
 * DataLoader or UserDataManager is run through Lobby.RunRuntimeInit, which reads that save back
 * into the GLOBAL_SM statics and the parsed level tables. Each test seeds the statics first,
 * because what the loaders produce can only be checked against known values. Shared statics such
 * as SHOP.SHOP_PURCHASED and the current culture are set back before a test ends, so later tests
 * start from the same state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using game.define;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class DataTests
    {
        [Fact]
        public void DataLoader_LoadsTheLevelsAndStartsAtTheTopLevel()
        {
            GLOBAL_SM.localGameInfo = new Dictionary<int, Dictionary<string, int>> { { 0, new Dictionary<string, int> { { "star", 2 } } } };
            GLOBAL_SM.max_level = 2;
            c_data.saveLocalGameData();

            Lobby.RunRuntimeInit(typeof(DataLoader));

            // The loaded level table has one row per stage, up to MAX_STAGE. Level 1's row keeps
            // its values as strings.
            Assert.Equal(CONST_VALUE.MAX_STAGE, c_xmlLoad.GetGameInfoCount());
            Assert.Equal("1", c_xmlLoad.gameInfoObj[0]["mission_card_count"]);
            Assert.Equal(3, c_xmlLoad.tBoxObj2[0].Count);
            // All three level fields follow the saved max_level of 2, so the lobby opens on the
            // top level reached.
            Assert.Equal(2, GLOBAL_SM.select_level);
            Assert.Equal(2, GLOBAL_SM.s_level);
            Assert.Equal(2, GLOBAL_SM.max_level_web);
            Assert.Equal(2, GLOBAL_SM.localGameInfo[0]["star"]);
        }

        [Fact]
        public void DataLoader_CapsTheTopLevelAtTheLastStage()
        {
            // This is five past the last stage. The loader caps max_level, s_level and
            // select_level at MAX_STAGE, while max_level_web keeps the uncapped value.
            GLOBAL_SM.max_level = CONST_VALUE.MAX_STAGE + 5;
            c_data.saveLocalGameData();

            Lobby.RunRuntimeInit(typeof(DataLoader));

            Assert.Equal(CONST_VALUE.MAX_STAGE, GLOBAL_SM.max_level);
            Assert.Equal(CONST_VALUE.MAX_STAGE, GLOBAL_SM.s_level);
            Assert.Equal(CONST_VALUE.MAX_STAGE, GLOBAL_SM.select_level);
            Assert.Equal(CONST_VALUE.MAX_STAGE + 5, GLOBAL_SM.max_level_web);
        }

        [Fact]
        public void LocalData_OutlivesARestart()
        {
            GLOBAL_SM.localGameInfo = new Dictionary<int, Dictionary<string, int>> { { 0, new Dictionary<string, int> { { "star", 3 } } } };
            GLOBAL_SM.max_level = 2;
            GLOBAL_SM.coinCnt = 3300;
            GLOBAL_SM.JewelCnt = 57;
            SHOP.SHOP_PURCHASED[(int)eShopItem.FLIP] = true;
            // The attendance date is saved on a German device and loaded after a switch to American English.
            var user = Singleton<UserDataManager>.Instance;
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            user.AttenDateTime.Value = new DateTime(2026, 3, 1);
            user.Save();
            CultureInfo.CurrentCulture = new CultureInfo("en-US");

            // Every value is cleared here, so the asserts below can only pass if the reload brings
            // it back from PlayerPrefs.
            GLOBAL_SM.localGameInfo = null;
            GLOBAL_SM.max_level = 0;
            GLOBAL_SM.coinCnt = 0;
            GLOBAL_SM.JewelCnt = 0;
            SHOP.SHOP_PURCHASED[(int)eShopItem.FLIP] = false;
            user.AttenDateTime.Value = DateTime.MinValue;
            // PlayerPrefs is re-read as it was saved, as a new start would.
            EngineLoop.ReloadPlayerPrefs();
            try
            {
                Lobby.RunRuntimeInit(typeof(UserDataManager));
            }
            finally
            {
                // The culture is restored in finally, so a failed load cannot leave en-US as the
                // culture for later tests.
                CultureInfo.CurrentCulture = culture;
            }
            c_data.loadLocalGameData();

            Assert.Equal(new DateTime(2026, 3, 1), user.AttenDateTime.Value);
            Assert.Equal(3, Singleton<LocalGameMng>.Instance.GetStarCount(0));
            Assert.Equal(2, GLOBAL_SM.max_level);
            Assert.Equal(3300, GLOBAL_SM.coinCnt);
            Assert.Equal(57, GLOBAL_SM.JewelCnt);
            Assert.True(SHOP.SHOP_PURCHASED[(int)eShopItem.FLIP]);
            // SHOP_PURCHASED is static and shared. Clearing FLIP keeps the shop tests from seeing
            // a bought upgrade.
            SHOP.SHOP_PURCHASED[(int)eShopItem.FLIP] = false;
        }
    }
}
