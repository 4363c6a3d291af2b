/*
 * Drives in-app purchases through the lobby's jewel shop. StoreAnswers decides whether a purchase
 * pays and which products a restore finds. The tests also check StoreData lookups and DorreTo's
 * purchase directly. StoreAnswers is shared, so it is switched back in finally, and tests that
 * grant no ads call UndoNoAds.
 */
using game.define;
using MelneVik.Iap;
using Player;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using Xunit;
using static Tests.Lobby;

namespace Tests
{
    public class IapTests
    {
        [Fact]
        public void JewelPack_UnpaidLeavesTheJewelsAndHidesTheIndicatorAgain()
        {
            GLOBAL_SM.JewelCnt = 10;
            Load();
            Click("BtnJewelShop");

            // The click goes through ExecuteEvents so the indicator can be checked while the
            // purchase is still pending.
            ExecuteEvents.Click(Host.Find("BtnIap_jewel_50"));
            Assert.True(Shown("Indicator/Loading"));
            Run("wait 0.2");

            // A failed purchase hides the indicator again and grants nothing.
            Assert.False(Shown("Indicator/Loading"));
            Assert.Equal(10, GLOBAL_SM.JewelCnt);
        }

        [Fact]
        public void PaidPurchase_SavesThePacksJewelsAndNoAds()
        {
            var user = Singleton<UserDataManager>.Instance;
            GLOBAL_SM.JewelCnt = 10;
            user.PurchaseNoads.Value = false;
            StoreAnswers.Pay = true;
            try
            {
                Load();
                Click("BtnJewelShop");
                // Two products in one pass. The 110 pack takes 10 jewels to 120, and the no-ads
                // product sets PurchaseNoads.
                Click("BtnIap_jewel_110");
                Click("BtnIap_no_ads");
                Run("wait 0.2");
            }
            finally
            {
                StoreAnswers.Pay = false;
            }

            Assert.Equal(120, GLOBAL_SM.JewelCnt);
            Assert.True(user.PurchaseNoads.Value);
            Assert.Equal("120", TextOf("TopBar/TextJewel"));
            Assert.False(Shown("Indicator/Loading"));

            GLOBAL_SM.JewelCnt = 0;
            EngineLoop.ReloadPlayerPrefs();
            c_data.loadLocalGameData();
            Assert.Equal(120, GLOBAL_SM.JewelCnt);
            // The flag is stored in PlayerPrefs under the property's name, as 1.
            Assert.Equal(1, PlayerPrefs.GetInt(nameof(UserDataManager.PurchaseNoads), 0));
            UndoNoAds();
        }

        [Fact]
        public void Restore_ToastsOnlyWhenItRestoresSomething()
        {
            var user = Singleton<UserDataManager>.Instance;
            user.PurchaseNoads.Value = false;
            Load();
            Click("BtnJewelShop");

            // With nothing owned, restore prints no toast.
            Assert.DoesNotContain("Restore complete", Printed(() => Click("BtnRestore")));

            // The store reports no_ads as owned, so restore grants it and toasts.
            StoreAnswers.Owned.Add(eStoreType.no_ads.ToString());
            try
            {
                Assert.Contains("Restore complete", Printed(() => Click("BtnRestore")));
                Run("wait 0.2");
            }
            finally
            {
                StoreAnswers.Owned.Clear();
            }
            Assert.True(user.PurchaseNoads.Value);
            UndoNoAds();
        }

        [Fact]
        public void Analytics_StartWithTheGameAndFacebookActivatesOnEachResume()
        {
            Load();
            Assert.NotNull(Host.Find("GameAnalytics(Clone)"));
            // Resuming with Pause(false) logs the activation, and pausing does not.
            Assert.Contains("[FB] activate app", Printed(() => EngineLoop.Pause(false)));
            Assert.DoesNotContain("[FB] activate app", Printed(() => EngineLoop.Pause(true)));
        }

        [Fact]
        public void StoreData_FindsProductsByTheirExactId()
        {
            Assert.Equal("solitaire_jewel_235", StoreData.GetById("jewel_235").google);
            Assert.Equal("solitaire_no_ads_mac", StoreData.GetById(eStoreType.no_ads).mac);
            Assert.Equal(ProductType.NonConsumable, StoreData.GetById(eStoreType.no_ads).type);
            // Ids match case-sensitively, so Jewel_235 finds nothing. The invalid type has no
            // entry.
            Assert.Null(StoreData.GetById("Jewel_235"));
            Assert.Null(StoreData.GetById(eStoreType.invalid));
            // Each entry's id is the name of its eStoreType.
            foreach (var data in StoreData.Datas)
                Assert.Equal(data.id, data.StoreType.ToString());
            // An id with no matching enum name maps to invalid.
            Assert.Equal(eStoreType.invalid, new StoreData(ProductType.Consumable, "jewel_9", "", "", "", "", "").StoreType);
        }

        [Fact]
        public void DorreTo_RefusesAProductItDoesNotSell()
        {
            bool? result = null;
            // The callback runs before Purchase returns, with false for an id that is not in the
            // table.
            Singleton<DorreTo>.Instance.Purchase("jewel_9", r => result = r);
            Assert.False(result);
        }
    }
}
