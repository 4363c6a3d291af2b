/*
 * Exercises rules that need no scene: the one-apart match, the covering check over Game.m_cards,
 * parsing of server XML answers, and the two countdowns in c_timeController. Cards come from the
 * Card helper as normal cards at an x, y, z position. Each test empties the static list or resets
 * the flags it touched.
 */
using System;
using System.Collections.Generic;
using game.define;
using Xunit;

namespace Tests
{
    public class GameRulesTests
    {
        static CardData Card(int x, int y, int z, int value)
        {
            var card = new CardData();
            card.init(x, y, z, CardCommon.TYPE_NORMAL_CARD, value, false, false);
            return card;
        }

        [Fact]
        public void Cards_GoOneApartWithKingAndAceAndJokerAndOnlyWhenUncovered()
        {
            var open = Card(0, 0, 0, 13);
            // The first argument is the candidate card and the second is the open card. Both 12
            // and 1 sit next to a king, because 13 wraps to 1. An 11 is two away, and an equal 13
            // is zero away.
            Assert.True(SolitaireUtil.CheckOneDifference(Card(0, 0, 0, 12), open));
            Assert.True(SolitaireUtil.CheckOneDifference(Card(0, 0, 0, 1), open));
            Assert.False(SolitaireUtil.CheckOneDifference(Card(0, 0, 0, 11), open));
            Assert.False(SolitaireUtil.CheckOneDifference(Card(0, 0, 0, 13), open));
            // A joker as the open card accepts any number. A null open card accepts none.
            Assert.True(SolitaireUtil.CheckOneDifference(Card(0, 0, 0, 5), Card(0, 0, 0, CardCommon.CARD_NUMBER_JOKER)));
            Assert.False(SolitaireUtil.CheckOneDifference(Card(0, 0, 0, 5), null));

            // over is one layer up and offset by one in x and y, so it overlaps and covers under.
            // beside is four columns across and covers nothing.
            var under = Card(2, 2, 0, 3);
            var over = Card(3, 3, 1, 4);
            var beside = Card(6, 2, 1, 4);
            Game.m_cards = new List<CardData> { under, over, beside };
            Assert.False(SolitaireUtil.CheckCardActivation(2, 2, 0));
            Assert.True(SolitaireUtil.CheckCardActivation(3, 3, 1));
            // Once the covering card is marked removed it no longer counts, and the card beneath
            // becomes free.
            over.m_isbRemove = true;
            Assert.True(SolitaireUtil.CheckCardActivation(2, 2, 0));
            // Game.m_cards is static, so it is emptied for the other tests.
            Game.m_cards = new List<CardData>();
        }

        [Fact]
        public void ServerAnswers_AreReadFromTheirElements()
        {
            // An answer without a command element gives null.
            Assert.Null(c_xmlLoad.getCommandXML("<result><jewel>3</jewel></result>"));
            Assert.Equal("reload_1", c_xmlLoad.getCommandXML("<result><command>reload_1</command></result>"));
            Assert.Null(c_xmlLoad.getCommandXML("<result/>"));
            // Missing elements read as 0. The exchange array is jewel, coin and a trailing zero.
            // The item array has 0 in the middle slot that the answer left out.
            Assert.Equal(new[] { 40, 1500, 0 }, c_xmlLoad.getExchangeXML("<result><jewel>40</jewel><coin>1500</coin></result>"));
            Assert.Equal(new[] { 2, 0, 1 }, c_xmlLoad.getInGameItemXML("<result><hammer>2</hammer><magnet>1</magnet></result>"));
            Assert.True(c_xmlLoad.freeKeyXML("<result><free_key>1</free_key></result>"));
            Assert.False(c_xmlLoad.freeKeyXML("<result><free_key>0</free_key></result>"));

            // getThanksXML returns nothing and writes straight into the GLOBAL_SM counters.
            c_xmlLoad.getThanksXML("<result><coin>10</coin><jewel>7</jewel><state>1</state><total_count>4</total_count></result>");
            Assert.Equal(7, GLOBAL_SM.JewelCnt);
            Assert.Equal(1, GLOBAL_SM.Thanks_State);
            Assert.Equal(4, GLOBAL_SM.Thanks_Total_Count);
        }

        [Fact]
        public void Countdowns_EndTheirEventOrDueTheFreeKeyAtZeroOnce()
        {
            GLOBAL_SM.Sync_Event = true;
            GLOBAL_SM.sync_event_curtime = DateTime.Now.AddMinutes(5);
            c_timeController.runSyncEventTime();
            Assert.True(GLOBAL_SM.Sync_Event);
            // Five minutes ahead leaves about 300 seconds. The range allows for time passing
            // between setting the end time and reading the count.
            Assert.InRange(GLOBAL_SM.Sync_Event_Time, 290, 300);
            GLOBAL_SM.sync_event_curtime = DateTime.Now.AddSeconds(-1);
            c_timeController.runSyncEventTime();
            Assert.False(GLOBAL_SM.Sync_Event);

            GLOBAL_SM.bFreeKey = false;
            GLOBAL_SM.m_free_key_waiting_time = 60;
            GLOBAL_SM.free_key_curtime = DateTime.Now.AddSeconds(-1);
            // The due time is one second past, so the key becomes available and the remaining time
            // is clamped to zero.
            c_timeController.runFreeKeyTime();
            Assert.True(GLOBAL_SM.bFreeKey);
            Assert.Equal(0, GLOBAL_SM.free_key_remaintime.TotalSeconds);
            GLOBAL_SM.bFreeKey = false;
            // A second run after the flag is cleared does not set it again, so reaching zero
            // grants the key only once.
            c_timeController.runFreeKeyTime();
            Assert.False(GLOBAL_SM.bFreeKey);
        }
    }
}
