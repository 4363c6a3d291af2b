/*
 * Tests drive the game's lobby through the statically imported Lobby helpers, which click objects
 * by path, run commands such as "wait 0.2" and "back", and read what is shown or printed, then
 * check the ad rewards, cooldowns and screens that follow. State lives in static and singleton
 * fields (GLOBAL_SM counts, Singleton<...>.Instance managers, GAME_STATE.CURRENT_STATE) that
 * outlive a single test. Each test therefore sets the values it relies on before Load, and the
 * tests that change store answers, ad failures or game state put them back in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Advertisement.Msg;
using game.define;
using GoogleMobileAds.Api;
using Player;
using UniRx;
using UnityEngine.Purchasing;
using Xunit;
using static Tests.Lobby;

namespace Tests
{
    public class AdsTests
    {
        /// <summary>
        /// Either reward may come first, so the test reads IsJewel once the ad is ready and expects
        /// the other reward on the third click. With jewels first, the counts go to 5 jewels and 0
        /// coins, stay at 5 in total during the cooldown, and end at 5 jewels and 300 coins once
        /// the cooldown has passed.
        /// </summary>
        [Fact]
        public void FreeCoinJewel_AlternatesJewelsAndCoinsWithACooldown()
        {
            var free = Singleton<AdFreeCoinJewelManager>.Instance;
            // NextTime is cast so the test can move the cooldown's end; the cast throws if it is
            // not a ReactiveProperty<DateTime>.
            var nextTime = (ReactiveProperty<DateTime>)free.NextTime;
            // An end time of now means no cooldown is running when the lobby loads.
            nextTime.Value = DateTime.Now;
            Load();
            WaitForRewardAd();
            var jewelFirst = free.IsJewel.Value;
            // Both counts are zeroed so the grants below can be compared with exact numbers.
            GLOBAL_SM.coinCnt = 0;
            GLOBAL_SM.JewelCnt = 0;

            Click("BtnAdFreeCoinJewel");
            Run("wait 0.2");
            Assert.Equal(jewelFirst ? 5 : 0, GLOBAL_SM.JewelCnt);
            Assert.Equal(jewelFirst ? 0 : 300, GLOBAL_SM.coinCnt);
            Assert.True(Shown("BtnAdFreeCoinJewel/LabelBox"));
            // After the grant and a 0.2 s wait, the countdown reads between 02:50 and 02:59, just
            // under the 180 s cooldown; while it runs, the shiny effect on the button is off.
            Assert.StartsWith("02:5", TextOf("BtnAdFreeCoinJewel/LabelBox/TextTime"));
            Assert.False(Host.Find("BtnAdFreeCoinJewel/Shiny").GetComponent<Coffee.UIExtensions.ShinyEffectForUGUI>().enabled);

            WaitForRewardAd();
            Click("BtnAdFreeCoinJewel");
            Run("wait 0.2");
            // The sum is unchanged from the first grant, so a click during the cooldown grants
            // nothing.
            Assert.Equal(jewelFirst ? 5 : 300, GLOBAL_SM.JewelCnt + GLOBAL_SM.coinCnt);

            // The clock moves on past the 180 s cooldown.
            nextTime.Value = DateTime.Now;
            Run("wait 0.5");
            Assert.False(Shown("BtnAdFreeCoinJewel/LabelBox"));
            Click("BtnAdFreeCoinJewel");
            Run("wait 0.2");
            // With both counts now set, the third click must have given the other kind of reward
            // from the first.
            Assert.Equal(5, GLOBAL_SM.JewelCnt);
            Assert.Equal(300, GLOBAL_SM.coinCnt);
        }

        /// <summary>
        /// OK pays 5 jewels and 3000 coins after an ad, while Close pays 3000 coins only; both
        /// record today as the attendance date and close the popup.
        /// </summary>
        [Fact]
        public void DailyBonus_OkGrantsJewelsAndCoinsAndCloseTheCoinsOnly()
        {
            var user = Singleton<UserDataManager>.Instance;
            GLOBAL_SM.coinCnt = 0;
            GLOBAL_SM.JewelCnt = 0;
            // DateTime.MinValue makes the bonus look untaken, so Load(dailyBonusTaken: false)
            // brings up the popup.
            user.AttenDateTime.Value = DateTime.MinValue;
            Load(dailyBonusTaken: false);
            WaitForRewardAd();
            // The back key leaves the daily bonus popup open.
            Run("back");
            Assert.True(Shown("DailyBonus"));

            Click("DailyBonus/BtnOk");
            Run("wait 0.2");
            Assert.Equal(5, GLOBAL_SM.JewelCnt);
            Assert.Equal(3000, GLOBAL_SM.coinCnt);
            Assert.Equal(DateTime.Now.Date, user.AttenDateTime.Value.Date);
            Assert.False(Shown("DailyBonus"));

            user.AttenDateTime.Value = DateTime.MinValue;
            Load(dailyBonusTaken: false);
            // No wait follows this click, so the Close reward must be granted within the click
            // itself: coins go from 3000 to 6000 and jewels stay at 5.
            Click("DailyBonus/BtnClose");
            Assert.Equal(5, GLOBAL_SM.JewelCnt);
            Assert.Equal(6000, GLOBAL_SM.coinCnt);
            Assert.Equal(DateTime.Now.Date, user.AttenDateTime.Value.Date);
            Assert.False(Shown("DailyBonus"));
        }

        /// <summary>
        /// The loaded reward ad is shown directly first, so none is ready when OK is clicked; the
        /// popup then prints a message, pays nothing and stays open.
        /// </summary>
        [Fact]
        public void DailyBonus_OkWithNoAdReadyToastsAndGrantsNothing()
        {
            GLOBAL_SM.coinCnt = 0;
            Singleton<UserDataManager>.Instance.AttenDateTime.Value = DateTime.MinValue;
            Load(dailyBonusTaken: false);
            WaitForRewardAd();
            Assert.True(Singleton<AdNetworkManager>.Instance.ShowRewardAd(() => { }));

            Assert.Contains("Ad not available", Printed(() => Click("DailyBonus/BtnOk")));
            Run("wait 0.2");
            Assert.Equal(0, GLOBAL_SM.coinCnt);
            Assert.True(Shown("DailyBonus"));
        }

        /// <summary>
        /// The multiplier is bought by watching an ad, so coins stay at 3000. The joker card costs
        /// coins, and 3000 is too few, so the coin shop opens over its popup and the back key
        /// returns to that popup.
        /// </summary>
        [Fact]
        public void MagicItemPopup_SellsForAnAdAndStaysOpenWhenCoinsAreShort()
        {
            var items = Singleton<MagicItemManager>.Instance;
            // Clear empties the shared item manager so HasItem starts false; it is cleared again
            // at the end for the tests that follow.
            items.Clear();
            GLOBAL_SM.coinCnt = 3000;
            GLOBAL_SM.select_level = 1;
            Load();
            WaitForRewardAd();
            // Clicking Stage1 opens the screen that holds the Itemmultiplier and Itemjokercard
            // buttons used below.
            Click("Stage1");

            Click("Itemmultiplier/BtnBuy");
            Click("MagicItemMultiplier/BtnAds");
            Run("wait 0.2");
            Assert.True(items.HasItem(eMagicItem.multiplier));
            Assert.False(Shown("MagicItemMultiplier"));
            Assert.Equal(3000, GLOBAL_SM.coinCnt);

            Click("Itemjokercard/BtnBuy");
            Click("MagicItemJokercard/BtnBuy");
            Assert.False(items.HasItem(eMagicItem.jokercard));
            Assert.True(Shown("CoinShop"));
            Run("back");
            Assert.True(Shown("MagicItemJokercard"));
            items.Clear();
        }

        /// <summary>
        /// The 11 s wait lets the first interstitial load before any condition is sent.
        /// </summary>
        [Fact]
        public void Interstitial_ShowsOnEverySecondConditionFromLevelFour()
        {
            var ads = Singleton<AdNetworkManager>.Instance;
            Load();
            Run("wait 11");
            Assert.True(ads.IsLoadedInterstitial.Value);

            // Each condition publishes ConditionInterstitial, waits 11 s so a shown ad can be
            // loaded again, and returns what was printed.
            string Condition() => Printed(() =>
            {
                MessageBroker.Default.Publish(new ConditionInterstitial());
                Run("wait 11");
            });

            // With Cleared given three entries, no interstitial shows. With four entries, the
            // first and third conditions show one and the second does not.
            GLOBAL_SM.localGameInfo = Cleared(Enumerable.Repeat(3, 3).ToArray());
            Assert.DoesNotContain("interstitial shown", Condition());
            GLOBAL_SM.localGameInfo = Cleared(Enumerable.Repeat(3, 4).ToArray());
            Assert.Contains("interstitial shown", Condition());
            Assert.DoesNotContain("interstitial shown", Condition());
            Assert.Contains("interstitial shown", Condition());
            // Showing an interstitial leaves the music unpaused afterwards.
            Assert.False(AudioController.IsMusicPaused);
        }

        [Fact]
        public void AdLoads_AFailedReloadIsRetriedEveryTimeNotOnlyUntilTheRetryLimit()
        {
            var ads = Singleton<AdNetworkManager>.Instance;
            Load();
            WaitForRewardAd();
            // This wait lets the interstitial load as well, so both ShowRewardAd and
            // ShowInterstitialAD have an ad ready in the first round.
            Run("wait 11");
            try
            {
                // Each round: the ad is shown, its reload fails once and the retry loads it; the retries count
                // from the last successful load.
                for (int round = 0; round < 3; round++)
                {
                    StandInAd.FailLoads = 1;
                    Assert.True(ads.ShowRewardAd(() => { }));
                    // The 25 s wait covers the failed load and the retry that follows it.
                    Run("wait 25");
                    Assert.True(ads.IsLoadedReward.Value);

                    StandInAd.FailLoads = 1;
                    Assert.True(ads.ShowInterstitialAD());
                    Run("wait 25");
                    Assert.True(ads.IsLoadedInterstitial.Value);
                }
            }
            finally
            {
                // FailLoads is reset even when an assertion fails, so later tests load ads
                // normally.
                StandInAd.FailLoads = 0;
            }
        }

        [Fact]
        public void NoAds_TurnsInterstitialsAndTheNoAdsIconOff()
        {
            var ads = Singleton<AdNetworkManager>.Instance;
            Load();
            // The interstitial is loaded first, so the false from ShowInterstitialAD at the end
            // comes from the no-ads purchase and not from a missing ad.
            Run("wait 11");
            Assert.True(Shown("TopBar/BtnNoAds"));
            // Pay makes the store answer the no-ads purchase as paid. It and the no-ads state are
            // undone in finally, so later tests show interstitials again.
            StoreAnswers.Pay = true;
            try
            {
                Click("BtnJewelShop");
                Click("BtnIap_no_ads");
                Run("wait 0.2");
                Assert.False(ads.EnableInterstitial.Value);
                Assert.False(Shown("TopBar/BtnNoAds"));
                Assert.False(ads.ShowInterstitialAD());
            }
            finally
            {
                StoreAnswers.Pay = false;
                UndoNoAds();
            }
        }

        [Fact]
        public void NewLobby_OpensLevelSuccessAfterAWinAndPlayAfterALoss()
        {
            try
            {
                // Twelve cleared entries, with level 12 selected and a WIN state, make Load print
                // level_success, show LevelSuccess and move Stage1 on to level 13.
                GLOBAL_SM.localGameInfo = Cleared(Enumerable.Repeat(3, 12).ToArray());
                GLOBAL_SM.select_level = 12;
                GAME_STATE.CURRENT_STATE = (int)GAME_STATE.eSTATE.WIN;
                Assert.Contains("level_success", Printed(() => Load()));
                Assert.True(Shown("LevelSuccess"));
                Assert.Equal("13", TextOf("Stage1/TextLevel"));

                // Loading again with level 13 selected, while GAME_STATE is still WIN, does not
                // show LevelSuccess a second time.
                GLOBAL_SM.select_level = 13;
                Load();
                Assert.False(Shown("LevelSuccess"));

                // LOSESHOW makes Load print level_failed and open the Play popup; PLAY does
                // neither.
                GAME_STATE.CURRENT_STATE = (int)GAME_STATE.eSTATE.LOSESHOW;
                Assert.Contains("level_failed", Printed(() => Load()));
                Assert.True(Shown("Play"));
                Assert.False(Shown("LevelSuccess"));

                GAME_STATE.CURRENT_STATE = (int)GAME_STATE.eSTATE.PLAY;
                Assert.DoesNotContain("level_failed", Printed(() => Load()));
                Assert.False(Shown("Play"));
            }
            finally
            {
                // The state goes back to 0 even on failure, so later loads see neither a win nor a
                // loss.
                GAME_STATE.CURRENT_STATE = 0;
            }
        }

        [Fact]
        public void BackKey_WithNothingToGoBackToSendsTheAppToTheBackground()
        {
            Load();
            Click("BtnSettings");
            // The first back closes Settings; only the second, with nothing left to close, prints
            // moveTaskToBack(True).
            Assert.DoesNotContain("moveTaskToBack", Printed(() => Run("back")));
            Assert.False(Shown("Settings"));
            Assert.Contains("moveTaskToBack(True)", Printed(() => Run("back")));

            Singleton<UserDataManager>.Instance.AttenDateTime.Value = DateTime.MinValue;
            Load(dailyBonusTaken: false);
            // While the daily bonus popup is up, back neither closes it nor sends the app to the
            // background.
            Assert.DoesNotContain("moveTaskToBack", Printed(() => Run("back")));
            Assert.True(Shown("DailyBonus"));
        }
    }
}
