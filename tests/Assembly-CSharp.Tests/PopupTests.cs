/*
 * Exercises scPopup on a bare Popup object, with empty GameObjects registered as the popup
 * prefabs. Layer loads the lobby, clears the shared queue and flags in GLOBAL_SM, and adds a fresh
 * scPopup. The layer works through those statics on its own updates. Each test sets a flag or
 * queues an entry, lets time run with a short wait, and then reads the newest child, popup_idx or
 * the queue. Open returns the last child's name, or null when the layer has no children.
 */
using System;
using System.Collections.Generic;
using game.define;
using UnityEngine;
using Xunit;

namespace Tests
{
    // The NGUI popup layer (scPopup) on its own Popup object, with blank popup prefabs.
    public class PopupTests
    {
        static scPopup Layer()
        {
            Lobby.Load();
            foreach (var name in new[] { "19_coinstore", "07_needmorejewels", "25_exit", "15_connectionlost", "14_heartshop 2" })
                Resources.Register("Popup/ngui/" + name, new GameObject(name));
            GLOBAL_SM.popupSequence = new List<int>();
            GLOBAL_SM.bShowpopup = false;
            GLOBAL_SM.bLoading = false;
            GLOBAL_SM.bConnect = false;
            GLOBAL_SM.bConnectionload = false;
            GLOBAL_SM.bRetry_net = false;
            GLOBAL_SM.popup_idx = 0;
            // The layer is created after the statics are reset, so its first update sees an empty
            // queue and no flags.
            return new GameObject("Popup", typeof(scPopup)).GetComponent<scPopup>();
        }

        static string Open(scPopup layer) => layer.transform.childCount == 0 ? null : layer.transform.GetChild(layer.transform.childCount - 1).name;

        /// <summary>
        /// Click handlers read the object's tag, such as "net_retry" or "coinstore_0".
        /// </summary>
        static GameObject Button(string tag) => new GameObject("btn") { tag = tag };

        [Fact]
        public void Queue_OpensTheFrontEntryUnderItsAliasOnlyWhenNoPopupShows()
        {
            var layer = Layer();
            // Only the front entry opens. The second waits in the queue until ClosePopup.
            GLOBAL_SM.popupSequence.AddRange(new[] { GAME_STATE.POPUP_COINSHOP, GAME_STATE.POPUP_NEEDMOREJEWELS });

            Lobby.Run("wait 0.1");
            // COINSHOP opens the coin store prefab, and popup_idx holds POPUP_COINSTORE rather
            // than the queued value.
            Assert.Equal("19_coinstore", Open(layer));
            Assert.Equal(GAME_STATE.POPUP_COINSTORE, GLOBAL_SM.popup_idx);
            Assert.Equal(new[] { GAME_STATE.POPUP_NEEDMOREJEWELS }, GLOBAL_SM.popupSequence);

            layer.ClosePopup();
            Lobby.Run("wait 0.1");
            Assert.Equal("07_needmorejewels", Open(layer));
            Assert.Empty(GLOBAL_SM.popupSequence);
        }

        [Fact]
        public void BackKey_ClosesThePopupElseOpensTheExitPopupAndWaitsOutLoading()
        {
            var layer = Layer();
            // With a popup open, bExit closes it.
            layer.DrawCoinStorepopup();
            GLOBAL_SM.bExit = true;
            Lobby.Run("wait 0.1");
            Assert.False(GLOBAL_SM.bShowpopup);

            // With nothing shown, bExit opens the exit popup and drops the queued entry.
            GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_COINSHOP);
            GLOBAL_SM.bExit = true;
            Lobby.Run("wait 0.1");
            Assert.Equal(GAME_STATE.POPUP_EXIT, GLOBAL_SM.popup_idx);
            Assert.Empty(GLOBAL_SM.popupSequence);

            layer.ClosePopup();
            // While loading, bExit is consumed and nothing opens.
            layer.setLoading(true);
            GLOBAL_SM.bExit = true;
            Lobby.Run("wait 0.1");
            Assert.False(GLOBAL_SM.bShowpopup);
            Assert.False(GLOBAL_SM.bExit);
            layer.setLoading(false);
        }

        [Fact]
        public void RetryNet_ResendsItsOwnTypesAndLeavesOthersToTheirParts()
        {
            var layer = Layer();
            // The layer does not resend a version check, so bRetry_net stays set.
            GLOBAL_SM.retry_type = GAME_STATE.NETWORK_VERSION_CHECK;
            GLOBAL_SM.bRetry_net = true;
            Lobby.Run("wait 0.1");
            Assert.True(GLOBAL_SM.bRetry_net);

            // The exchange is sent again; no server answers, so the connection is lost once more.
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", Lobby.FreeAddress());
            // A shop purchase is resent and the flag is cleared. The loop waits up to ten seconds,
            // because the failed request takes its own time before the popup shows.
            GLOBAL_SM.retry_type = GAME_STATE.NETWORK_BUYSHOP;
            Lobby.Run("wait 0.1");
            Assert.False(GLOBAL_SM.bRetry_net);
            var until = DateTime.Now.AddSeconds(10);
            while (DateTime.Now < until && Open(layer) != "15_connectionlost")
                Lobby.Run("wait 0.1");
            Assert.Equal("15_connectionlost", Open(layer));
            Assert.False(GLOBAL_SM.bLoading);
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);

            // The retry button closes the popup and sets bRetry_net again. retry_type is cleared
            // and a frame is run so nothing is resent after the test.
            layer.ConnectionLostClick(Button("net_retry"));
            Assert.False(GLOBAL_SM.bShowpopup);
            Assert.True(GLOBAL_SM.bRetry_net);
            GLOBAL_SM.retry_type = 0;
            Lobby.Run("wait 0.1");
        }

        [Fact]
        public void Watchdog_LosesTheConnectionOnlyAfterTheRequestTime()
        {
            var layer = Layer();
            // setRequestTime starts the watch. Within the timeout the connection stays up and no
            // popup opens.
            c_util.setRequestTime();
            Lobby.Run("wait 0.1");
            Assert.True(GLOBAL_SM.bConnect);
            Assert.Null(Open(layer));

            // The start time is moved back one second past REQUEST_TIMEOUT, so the next update
            // drops the connection and opens the lost popup.
            GLOBAL_SM.startRequesttime = DateTime.Now.AddSeconds(-c_util.REQUEST_TIMEOUT - 1);
            Lobby.Run("wait 0.1");
            Assert.False(GLOBAL_SM.bConnect);
            Assert.Equal("15_connectionlost", Open(layer));
        }

        [Fact]
        public void GuestBuysCoinsWithJewels_OrIsSentToTheJewelShop()
        {
            var layer = Layer();
            // An in-game guest with exactly one pack's price in jewels.
            GAME_STATE.CURRENT_STATE = GAME_STATE.INGAME;
            GLOBAL_SM.bLogin = false;
            GLOBAL_SM.JewelCnt = SHOP.COINSTORE_PRICE[0];
            GLOBAL_SM.coinCnt = 100;

            // The purchase spends every jewel and adds the pack's coins. A reload shows the coins
            // were saved.
            layer.ShopClick(Button("coinstore_0"));
            Assert.Equal(0, GLOBAL_SM.JewelCnt);
            Assert.Equal(100 + SHOP.COINSTORE_VALUE[0], GLOBAL_SM.coinCnt);
            EngineLoop.ReloadPlayerPrefs();
            c_data.loadLocalGameData();
            Assert.Equal(100 + SHOP.COINSTORE_VALUE[0], GLOBAL_SM.coinCnt);

            // With 0 jewels the coins stay the same. The queue gets the need-more-jewels popup and
            // then the coin store to return to, and the open store is closed.
            layer.DrawCoinStorepopup();
            layer.ShopClick(Button("coinstore_0"));
            Assert.Equal(100 + SHOP.COINSTORE_VALUE[0], GLOBAL_SM.coinCnt);
            Assert.Equal(new[] { GAME_STATE.POPUP_NEEDMOREJEWELS, GAME_STATE.POPUP_COINSTORE }, GLOBAL_SM.popupSequence);
            Assert.False(GLOBAL_SM.bShowpopup);
            GAME_STATE.CURRENT_STATE = 0;
        }
    }
}
