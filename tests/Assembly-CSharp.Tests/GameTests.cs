/*
 * Plays real levels end to end. Play seeds the progress statics, loads the lobby, taps the stage
 * and the Play button, then waits until GameScene2's tk2dCamera is up. From there, taps on named
 * objects drive the card game, and asserts read labels, Game statics and printed output. OpenPopup
 * finds the newest popup under Popup. Tests that end in a lost level call
 * AssertFailedBackOnThePlayScreen. GLOBAL_SM, SHOP and GAME_STATE are statics shared by every
 * test, so each test resets the counts and state it changes.
 */
using System.Collections.Generic;
using System.Linq;
using game.define;
using Player;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    // Levels played from LobbyScene2 in the host's GameScene2.
    public class GameTests
    {
        // Stage N (the levels before it cleared) → the Play screen (where a test may act first) → its button → GameScene2.
        static void Play(int level, System.Action onPlayScreen = null)
        {
            // Every earlier level gets one star, so level N can be reached. For level 1 the array
            // is empty.
            GLOBAL_SM.localGameInfo = Lobby.Cleared(Enumerable.Repeat(1, level - 1).ToArray());
            GLOBAL_SM.max_level = level;
            GLOBAL_SM.select_level = level;
            // State 0 and an empty popup sequence stop a previous test's screens or queued popups
            // from opening over the lobby.
            GAME_STATE.CURRENT_STATE = 0;
            GLOBAL_SM.popupSequence = new List<int>();
            GLOBAL_SM.bShowpopup = false;
            Lobby.Load();
            Lobby.Click("Stage" + level);
            onPlayScreen?.Invoke();
            Lobby.Click("BtnPlay");
            Lobby.Run("wait 0.5");
            Assert.True(Lobby.Shown("tk2dCamera"));
        }

        /// <summary>
        /// Reads a UILabel in the game scene. Lobby texts are read with Lobby.TextOf instead.
        /// </summary>
        static string Label(string path) => Host.Find(path).GetComponent<UILabel>().text;

        // The mission failed for the reason given, and the lobby's Play screen offers the level again.
        static void AssertFailedBackOnThePlayScreen(int failCode)
        {
            Assert.Equal(failCode, Game.C_gameData.m_FailCode);
            Assert.Equal((int)GAME_STATE.eSTATE.LOSESHOW, GAME_STATE.CURRENT_STATE);
            Assert.True(Lobby.Shown("Play/BtnPlay"));
            // The state is reset so the next test does not start in LOSESHOW.
            GAME_STATE.CURRENT_STATE = 0;
        }

        /// <summary>
        /// The Loading child is not a popup and is skipped. Null means no popup is open.
        /// </summary>
        static string OpenPopup() => Host.Find("Popup").transform.Cast<Transform>().LastOrDefault(t => t.name != "Loading")?.name;

        [Fact]
        public void PlayThenTheSuccessCheat_ShowsTheResultOpensLevel2AndIsKept()
        {
            GLOBAL_SM.localGameInfo = new Dictionary<int, Dictionary<string, int>>();
            GLOBAL_SM.max_level = 1;
            GLOBAL_SM.select_level = 1;
            GAME_STATE.CURRENT_STATE = 0;
            Lobby.Load();

            // Printed captures the log, so the start event for level 1 can be checked.
            var printed = Lobby.Printed(() =>
            {
                Lobby.Click("Stage1");
                Lobby.Click("BtnPlay");
                Lobby.Run("wait 0.5");
            });
            Assert.True(Lobby.Shown("tk2dCamera"));
            Assert.Contains("level_start  level=1", printed);
            Assert.False(GLOBAL_SM.bLoadingScene);
            Assert.False(GLOBAL_SM.bLoading);

            // The cheat ends level 1 as won, and the lobby then shows its LevelSuccess screen.
            Lobby.Run("send GameCheat SuccessLevel");
            Lobby.Run("wait 0.5");
            Assert.Equal("12,345", Lobby.TextOf("LevelSuccess/TextScore"));
            Assert.True(Singleton<LocalGameMng>.Instance.IsPossiblePlayLevel(1));

            // Reloading from PlayerPrefs proves the win was saved: max_level moves to 2, and level
            // 1 keeps three stars.
            EngineLoop.ReloadPlayerPrefs();
            c_data.loadLocalGameData();
            Assert.Equal(2, GLOBAL_SM.max_level);
            Assert.Equal(3, Singleton<LocalGameMng>.Instance.GetStarCount(0));
            GAME_STATE.CURRENT_STATE = 0;
        }

        [Fact]
        public void Cards_ACoveredCardMissesAndAFreeCardOneApartMovesOntoTheOpenCard()
        {
            Play(1);
            // Level 1: the open card is a 6; card_0 (a 1) lies under the second row; card_18 (a 5) is in front.
            Assert.Equal("6", Label("open_card"));
            Assert.Equal(28, Game.m_cards.Count);

            // card_0 is covered, so the tap changes nothing. It stays shown, the open card stays
            // 6, and the score stays 0.
            Lobby.Click("card_0");
            Assert.True(Lobby.Shown("card_0"));
            Assert.Equal("6", Label("open_card"));
            Assert.Equal(0, Game.C_gameData.getscore());

            // 5 is one below 6, so card_18 leaves the board, becomes the open card, and scores
            // 100.
            Lobby.Click("card_18");
            Assert.False(Lobby.Shown("card_18"));
            Assert.Equal("5", Label("open_card"));
            Assert.Equal(100, Game.C_gameData.getscore());

            // Drawing from the deck takes it from 23 to 22 and breaks the streak, so the combo
            // drops to 0.
            Lobby.Click("deck");
            Assert.Equal("22", Label("deck"));
            Assert.Equal(0, Game.C_gameData.m_combo);
        }

        [Fact]
        public void Bomb_CountsFiveTurnsThenExplodesAndFailsTheMissionBackToThePlayScreen()
        {
            // A bomb starts at the count its level gives.
            var row = c_xmlLoad.gameInfoObj[2];
            var cards = row["cards"];
            // Rewriting the bomb's count in the level data from 5 to 3 shows that the count comes
            // from the data. The finally block puts the row back for the rest of the test.
            row["cards"] = cards.Replace(",8,5,", ",8,3,");
            try
            {
                Play(3);
                Assert.Equal(3, Game.m_cards.OfType<BombCard>().Single().m_bombCount);
            }
            finally
            {
                row["cards"] = cards;
            }

            Play(3);
            var bomb = Game.m_cards.OfType<BombCard>().Single();
            // Each deck draw is a turn and lowers the count. 5 minus 4 leaves 1, and the game
            // keeps running.
            for (int turn = 1; turn <= 4; turn++)
                Lobby.Click("deck");
            Assert.Equal(1, bomb.m_bombCount);
            Assert.False(Game.b_GameStop);

            // The fifth draw takes the count to zero, prints the explosion effect, and stops the
            // game.
            var printed = Lobby.Printed(() => Lobby.Click("deck"));
            Assert.Contains("EFFECT_INGAME_0030", printed);
            Assert.True(Game.b_GameStop);
            // The stopped game takes no more taps.
            Lobby.Click("deck");
            // Five draws from the 23-card deck leave 18, so the sixth tap did not draw.
            Assert.Equal("18", Label("deck"));
            // One second later the game scene is still up. The lobby returns only after the
            // further 1.5 seconds.
            Lobby.Run("wait 1");
            Assert.True(Lobby.Shown("tk2dCamera"));

            Lobby.Run("wait 1.5");
            AssertFailedBackOnThePlayScreen(GameCommon.MISSION_FAIL_BOMB);
        }

        [Fact]
        public void Brush_LetsItsCardGoOnlyAtTheEndOfItsSweep()
        {
            Play(4);
            var brush = Game.m_cards.OfType<BrushCard>().Single();
            var name = "card_" + Game.m_cards.IndexOf(brush);
            // The open card is one above the brush card's number, with 13 wrapping to 1 (13 % 13 +
            // 1 = 1). The brush card therefore matches it, and only the sweep decides whether it
            // may go.
            var open = new CardData();
            open.init(0, 0, 0, CardCommon.TYPE_SHUFFLE_CARD, brush.value % 13 + 1, false, false);

            // C_shuffleCard is the open card a tap is matched against. Before the sweep ends, the
            // matching brush card stays put.
            Game.C_shuffleCard = open;
            Lobby.Click(name);
            Assert.True(Lobby.Shown(name));

            // Three draws finish the sweep and mark the brush card removable.
            for (int turn = 1; turn <= 3; turn++)
                Lobby.Click("deck");
            Assert.True(brush._cardRemoveAble);
            // The open card is set again because the draws replaced it.
            Game.C_shuffleCard = open;
            Lobby.Click(name);
            Assert.False(Lobby.Shown(name));
            // The removed brush card becomes the open card.
            Assert.Same(brush, Game.C_shuffleCard);
        }

        [Fact]
        public void JewelButton_UnpaidChangesNothingAndAPaidPackShowsTheJewels()
        {
            GLOBAL_SM.JewelCnt = 10;
            Play(1);
            // StoreAnswers.Pay is off, so the purchase fails and neither the count nor the label
            // changes.
            Lobby.Click("BtnIapIngame_jewel_50");
            Lobby.Run("wait 0.2");
            Assert.Equal(10, GLOBAL_SM.JewelCnt);
            Assert.Equal("10", Label("label_jewel"));

            // With Pay on, the purchase completes. The finally block turns it off again so other
            // tests see failing purchases.
            StoreAnswers.Pay = true;
            try
            {
                var printed = Lobby.Printed(() =>
                {
                    Lobby.Click("BtnIapIngame_jewel_50");
                    Lobby.Run("wait 0.2");
                });
                Assert.Contains("EFFECT_COMMON_0006", printed);
            }
            finally
            {
                StoreAnswers.Pay = false;
            }
            // 10 + 50 = 60, in both the static and the label.
            Assert.Equal(60, GLOBAL_SM.JewelCnt);
            Assert.Equal("60", Label("label_jewel"));
        }

        [Fact]
        public void Settings_QuitLeavesForThePlayScreenAndRetryPaysTheBoostersOrQuits()
        {
            // One magic tool is held. The retry below charges for it: 2,500 coins down to 500, a
            // cost of 2,000.
            GAME_STATE.MAGIC_TOOL_IID = new[] { 1, 0, 0, 0 };
            GLOBAL_SM.coinCnt = 2500;
            Play(1);
            Lobby.Click("btn_setting");
            Lobby.Run("wait 0.1");
            Assert.Equal("Settingpopup", OpenPopup());
            Assert.False(Lobby.Shown("setting_outgame"));
            Lobby.Click("btn_retry");
            Lobby.Run("wait 0.1");
            // Retry pays for the held tool and opens the play popup with b_retry set.
            Assert.Equal(500, GLOBAL_SM.coinCnt);
            Assert.Equal("22_play", OpenPopup());
            Assert.True(Game.b_retry);

            // With only 500 coins the same retry cannot pay. The game leaves for the lobby's Play
            // screen in PAUSE, and the coins stay at 500.
            Play(1);
            Lobby.Click("btn_setting");
            Lobby.Click("btn_retry");
            Lobby.Run("wait 0.5");
            Assert.Equal(500, GLOBAL_SM.coinCnt);
            Assert.Equal((int)GAME_STATE.eSTATE.PAUSE, GAME_STATE.CURRENT_STATE);
            Assert.True(Lobby.Shown("Play/BtnPlay"));

            Play(1);
            Lobby.Click("btn_setting");
            // Quit charges nothing and shows the Play screen again.
            Lobby.Click("btn_quit");
            Lobby.Run("wait 0.5");
            Assert.True(Lobby.Shown("Play/BtnPlay"));
            // Clearing the tools and the state keeps later tests from paying for tools or starting
            // mid-screen.
            GAME_STATE.MAGIC_TOOL_IID = new int[GAME_STATE.MAGIC_TOOL_IID.Length];
            GAME_STATE.CURRENT_STATE = 0;
        }

        [Fact]
        public void ItemSlot_ArmsAHeldItemElseOffersItAndHelpTurnsItsPages()
        {
            // One hammer and no wand: the hammer slot arms, and the wand slot offers a purchase.
            SHOP.INGAME_ITEM_COUNT[SHOP.HAMMER] = 1;
            SHOP.INGAME_ITEM_COUNT[SHOP.WAND] = 0;
            Play(1);
            // Arming spends the hammer, so its label falls to 0 at once.
            Lobby.Click("item_hammer");
            Assert.True(Game.C_gameData.m_IsHammerItem);
            Assert.Equal("0", Label("label_hammer"));
            // The hammer breaks a free card, whatever its number.
            Lobby.Click("card_19");
            Assert.False(Lobby.Shown("card_19"));
            // One break uses the armed hammer and disarms it.
            Assert.False(Game.C_gameData.m_IsHammerItem);

            Lobby.Click("item_wand");
            Lobby.Run("wait 0.1");
            // With no wand held, the buy popup opens showing the wand art, not the hammer, priced
            // from slot 1.
            Assert.Equal("Itembuypopup", OpenPopup());
            Assert.True(Lobby.Shown("02_magicwand"));
            Assert.False(Lobby.Shown("03_hammer_1"));
            Assert.Equal(SHOP.INGAME_ITEM_PRICE[1].ToString(), Label("btn_buy/txt_price"));
            // The popup is closed directly so it does not block the help button below.
            Host.Find("Popup").GetComponent<scPopup>().ClosePopup();

            Lobby.Click("btn_help");
            Lobby.Run("wait 0.1");
            Assert.Equal("18_tutorial_help", OpenPopup());
            Assert.True(Lobby.Shown("help_01"));
            // There are seven pages. Each arrow moves one page, and only the current page is
            // shown.
            Assert.Equal("01/07", Label("label_page"));
            Lobby.Click("arrow_r");
            Assert.True(Lobby.Shown("help_02"));
            Assert.False(Lobby.Shown("help_01"));
            Assert.Equal("02/07", Label("label_page"));
            Lobby.Click("arrow_l");
            Assert.True(Lobby.Shown("help_01"));
            Assert.Equal("01/07", Label("label_page"));
            // Both counts are set back to 3 for the tests that follow.
            SHOP.INGAME_ITEM_COUNT[SHOP.HAMMER] = 3;
            SHOP.INGAME_ITEM_COUNT[SHOP.WAND] = 3;
        }

        [Fact]
        public void Back_ClosesTheOpenPopupElseOpensTheExitPopup()
        {
            Play(1);
            Lobby.Click("btn_help");
            Lobby.Run("wait 0.1");
            Assert.Equal("18_tutorial_help", OpenPopup());
            // Back closes the open popup and clears bShowpopup.
            Lobby.Run("back");
            Lobby.Run("wait 0.1");
            Assert.Null(OpenPopup());
            Assert.False(GLOBAL_SM.bShowpopup);

            // With nothing open, back opens the exit popup. btn_no closes it, and the game stays.
            Lobby.Run("back");
            Lobby.Run("wait 0.1");
            Assert.Equal("25_exit", OpenPopup());
            Lobby.Click("btn_no");
            Assert.Null(OpenPopup());
        }

        [Fact]
        public void ItemBuy_TooFewJewelsOffersMoreAndThenTheGame_EnoughBuysThree()
        {
            // No jewels and no magnets, so buying a magnet cannot be paid.
            GLOBAL_SM.JewelCnt = 0;
            SHOP.INGAME_ITEM_COUNT[SHOP.MAGNET] = 0;
            Play(1);
            Lobby.Click("item_magnet");
            Lobby.Run("wait 0.1");
            Lobby.Click("btn_buy");
            Lobby.Run("wait 0.1");
            Assert.Equal("07_needmorejewels", OpenPopup());
            // Back dismisses the offer, and no magnet was added.
            Lobby.Run("back");
            Lobby.Run("wait 0.1");
            Assert.Null(OpenPopup());
            Assert.Equal("0", Label("label_magnet"));

            StoreAnswers.Pay = true;
            try
            {
                // This time Pay succeeds, giving exactly 50 jewels.
                Lobby.Click("BtnIapIngame_jewel_50");
                Lobby.Run("wait 0.2");
            }
            finally
            {
                StoreAnswers.Pay = false;
            }
            Lobby.Click("item_magnet");
            Lobby.Run("wait 0.1");
            Assert.Equal(SHOP.INGAME_ITEM_PRICE[2].ToString(), Label("btn_buy/txt_price"));
            // One purchase gives three magnets and takes price slot 2 from the 50 jewels. The
            // reload below shows the spend was saved.
            Lobby.Click("btn_buy");
            Assert.Null(OpenPopup());
            Assert.Equal("3", Label("label_magnet"));
            Assert.Equal(50 - SHOP.INGAME_ITEM_PRICE[2], GLOBAL_SM.JewelCnt);
            Assert.Equal((50 - SHOP.INGAME_ITEM_PRICE[2]).ToString(), Label("label_jewel"));
            EngineLoop.ReloadPlayerPrefs();
            c_data.loadLocalGameData();
            Assert.Equal(50 - SHOP.INGAME_ITEM_PRICE[2], GLOBAL_SM.JewelCnt);
        }

        [Fact]
        public void Retry_ThePlayPopupsStartDealsTheLevelAfresh()
        {
            Play(1);
            // Moving card_18 changes the board, so the redeal can be seen.
            Lobby.Click("card_18");
            Assert.Equal("5", Label("open_card"));
            Lobby.Click("btn_setting");
            Lobby.Click("btn_retry");
            Lobby.Run("wait 0.1");
            var printed = Lobby.Printed(() =>
            {
                // btn_start in the play popup restarts level 1 and logs a new level_start.
                Lobby.Click("22_play/btn_start");
                Lobby.Run("wait 0.5");
            });
            Assert.Contains("level_start  level=1", printed);
            // The level is dealt as at the first start: card_18 back, open card 6, 23 in the deck,
            // and a score of 0.
            Assert.True(Lobby.Shown("card_18"));
            Assert.Equal("6", Label("open_card"));
            Assert.Equal("23", Label("deck"));
            Assert.Equal(0, Game.C_gameData.getscore());
            Assert.Null(OpenPopup());
        }

        [Fact]
        public void NoMoveLeft_ShowsTheContinueOfferAndGivingUpFailsTheMission()
        {
            Play(1);
            // 23 draws empty level 1's deck. A move is still possible, so there is no continue
            // offer yet.
            for (int turn = 1; turn <= 23; turn++)
                Lobby.Click("deck");
            Assert.False(Lobby.Shown("message_continue"));
            // The 1 onto the last card, a king: no free card is one apart from it and the deck is empty.
            Lobby.Click("card_19");
            Assert.True(Lobby.Shown("message_continue"));
            Assert.Equal(GAME_STATE.MESSAGECONTINUE, GAME_STATE.CURRENT_STATE);
            // While the offer is shown, taps on cards are ignored.
            Lobby.Click("card_20");
            Assert.True(Lobby.Shown("card_20"));

            var printed = Lobby.Printed(() =>
            {
                // Giving up logs level_failed and loses with the deck fail code.
                Lobby.Click("btn_giveup");
                Lobby.Run("wait 0.5");
            });
            Assert.Contains("level_failed  level=1", printed);
            AssertFailedBackOnThePlayScreen(GameCommon.MISSION_FAIL_DECK);
        }

        [Fact]
        public void MagicItems_TakeEffectInTheNextGameOnceAndAreOfferedAgain()
        {
            // The coins are exactly the three prices added up, 11,400, so all three buys leave 0.
            GLOBAL_SM.coinCnt = 3000 + 3600 + 4800;
            Play(1, () =>
            {
                foreach (var (slot, popup) in new[] { ("Itemextracard", "MagicItemExtracard"), ("Itemjokercard", "MagicItemJokercard"), ("Itemmultiplier", "MagicItemMultiplier") })
                {
                    Lobby.Click(slot + "/BtnBuy");
                    Lobby.Click(popup + "/BtnBuy");
                    Lobby.Run("wait 0.1");
                }
                Assert.Equal(0, GLOBAL_SM.coinCnt);
            });

            // Level 1 deals 23 cards to the deck and a 6 as the open card; the 5 in front scores 100 a move.
            Assert.Equal(CardCommon.CARD_NUMBER_JOKER.ToString(), Label("open_card"));
            // The extra card makes the deck 24 instead of 23.
            Assert.Equal("24", Label("deck"));
            Lobby.Click("card_18");
            // The multiplier doubles card_18's 100 to 200, and this game uses it up.
            Assert.Equal(200, Game.C_gameData.getscore());
            Assert.False(Singleton<MagicItemManager>.Instance.HasItem(eMagicItem.multiplier));

            // The next game has no items: open card 6, deck 23, and a score of 100.
            Play(1);
            Assert.Equal("6", Label("open_card"));
            Assert.Equal("23", Label("deck"));
            Lobby.Click("card_18");
            Assert.Equal(100, Game.C_gameData.getscore());
            // Back in the lobby, level 1's Play screen offers all three items for sale again.
            Lobby.Load();
            Lobby.Click("Stage1");
            Lobby.Run("wait 0.1");
            Assert.True(Lobby.Shown("Itemextracard/Add"));
            Assert.True(Lobby.Shown("Itemjokercard/Add"));
            Assert.True(Lobby.Shown("Itemmultiplier/Add"));
        }
    }
}
