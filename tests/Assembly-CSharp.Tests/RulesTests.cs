/*
 * Checks game rules kept outside the scenes. LocalGameMng decides which levels are open from
 * GLOBAL_SM.localGameInfo. CommonUtil spends coins and jewels and reports a shortfall through
 * MessageBroker, MagicItemManager charges for items, and the jewel count is stored masked. Each
 * test sets the shared statics it reads, and the item test clears the manager before and after.
 */
using System.Collections.Generic;
using game.define;
using UniRx;
using Xunit;

namespace Tests
{
    public class RulesTests
    {
        /// <summary>
        /// One level's entry in localGameInfo, holding only a star count.
        /// </summary>
        static Dictionary<string, int> Stars(int star) => new Dictionary<string, int> { { "star", star } };

        [Fact]
        public void LocalGameMng_OpensOnlyTheLevelAfterTheLastCleared()
        {
            var mng = Singleton<LocalGameMng>.Instance;

            // With no progress, only level 0 can be played.
            GLOBAL_SM.localGameInfo = new Dictionary<int, Dictionary<string, int>>();
            Assert.True(mng.IsPossiblePlayLevel(0));
            Assert.False(mng.IsPossiblePlayLevel(1));

            // Entries 0 and 1 give CurrentLevel 2, so level 2 is open and level 3 is not. Entry 1
            // has no star key and reads 0 stars, and a level with no entry, such as 5, also reads
            // 0.
            GLOBAL_SM.localGameInfo = new Dictionary<int, Dictionary<string, int>> { { 0, Stars(3) }, { 1, new Dictionary<string, int>() } };
            Assert.Equal(2, mng.CurrentLevel);
            Assert.True(mng.IsClear(1));
            Assert.False(mng.IsClear(2));
            Assert.True(mng.IsPossiblePlayLevel(2));
            Assert.False(mng.IsPossiblePlayLevel(3));
            Assert.Equal(3, mng.GetStarCount(0));
            Assert.Equal(0, mng.GetStarCount(1));
            Assert.Equal(0, mng.GetStarCount(5));
        }

        [Fact]
        public void UseCoin_TakesTheCoinsOnlyWhenThereAreEnough()
        {
            var notEnough = 0;
            // Disposing the subscription stops the count from reaching other tests.
            using (MessageBroker.Default.Receive<UIMsg.NotEnoughCoin>().Subscribe(_ => notEnough++))
            {
                GLOBAL_SM.coinCnt = 100;
                Assert.True(CommonUtil.UseCoin(100));
                Assert.Equal(0, GLOBAL_SM.coinCnt);

                // A shortfall publishes one NotEnoughCoin and leaves the coins untouched.
                Assert.False(CommonUtil.UseCoin(1));
                Assert.Equal(0, GLOBAL_SM.coinCnt);
                Assert.Equal(1, notEnough);

                // EnoughCoin with false only checks and publishes nothing.
                Assert.False(CommonUtil.EnoughCoin(1, false));
                Assert.Equal(1, notEnough);
            }
        }

        [Fact]
        public void UseJwel_TakesTheJewelsOnlyWhenThereAreEnough()
        {
            var notEnough = 0;
            using (MessageBroker.Default.Receive<UIMsg.NotEnoughJewl>().Subscribe(_ => notEnough++))
            {
                GLOBAL_SM.JewelCnt = 150;
                // Asking for 151 of 150 fails and reports once. The exact amount then brings the
                // count to 0.
                Assert.False(CommonUtil.UseJwel(151));
                Assert.Equal(1, notEnough);
                Assert.True(CommonUtil.UseJwel(150));
                Assert.Equal(0, GLOBAL_SM.JewelCnt);
            }
        }

        [Fact]
        public void TryAddItem_ChargesCoinsOnceAndAdsNothing()
        {
            var items = Singleton<MagicItemManager>.Instance;
            items.Clear();
            GLOBAL_SM.coinCnt = 3000;

            // The first coin purchase costs all 3000. A second purchase of the same item succeeds
            // without a charge.
            Assert.True(items.TryAddItem(eMagicItem.extracard, eMagicItemBuy.coin));
            Assert.Equal(0, GLOBAL_SM.coinCnt);
            Assert.True(items.TryAddItem(eMagicItem.extracard, eMagicItemBuy.coin));
            Assert.Equal(0, GLOBAL_SM.coinCnt);

            // With 0 coins, a coin purchase fails and the item is not added.
            Assert.False(items.TryAddItem(eMagicItem.jokercard, eMagicItemBuy.coin));
            Assert.False(items.HasItem(eMagicItem.jokercard));

            // Both ad routes add the item without spending coins.
            Assert.True(items.TryAddItem(eMagicItem.multiplier, eMagicItemBuy.ad_only));
            Assert.True(items.HasItem(eMagicItem.multiplier));
            Assert.True(items.TryAddItem(eMagicItem.jokercard, eMagicItemBuy.ads));
            Assert.True(items.HasItem(eMagicItem.jokercard));
            Assert.Equal(0, GLOBAL_SM.coinCnt);
            items.Clear();
        }

        [Fact]
        public void JewelCnt_IsKeptMaskedAndReadsBackTheSame()
        {
            // A raw 0 reads back as 0.
            GLOBAL_SM.jewelCnt = 0;
            Assert.Equal(0, GLOBAL_SM.JewelCnt);

            GLOBAL_SM.JewelCnt = 1450;
            // The stored field differs from the value, yet it reads back unchanged, even for
            // negatives.
            Assert.NotEqual(1450, GLOBAL_SM.jewelCnt);
            Assert.Equal(1450, GLOBAL_SM.JewelCnt);
            GLOBAL_SM.JewelCnt = -5;
            Assert.Equal(-5, GLOBAL_SM.JewelCnt);
        }
    }
}
