/*
 * Sends the popup's server requests for currency exchange, coin collection, in-game item use, item
 * buy, free keys, thanks boxes, thanks cards and daily spins, then applies each XML response to
 * shared game state and the UI. Most features come as a pair: a WWW path, where a POST builder
 * fills a WWWForm and starts a coroutine handler; and a BestHTTP path, where a coroutine sends the
 * request, polls until it ends, and calls a same-named handler overload with an error code. Both
 * paths write to game.define.GLOBAL_SM, game.define.SHOP and game.define.GAME_STATE. They also
 * drive the loading indicator through setLoading.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class scPopup : MonoBehaviour
{
    /// <summary>
    /// BestHTTP version of the exchange request: posts every key/value pair as a form field, polls
    /// the request until it ends, then passes the result to the non-coroutine
    /// exchangeWaitForRequest overload.
    /// </summary>
    private IEnumerator exchangePOST_Http(string url, Dictionary<string, string> post)
    {
		// The loading indicator goes on before sending. Each branch of the exchange handler turns
		// it back off, except the success branch with no command that runs in the in-game state.
		setLoading ( true );
        var webHttp = new BestHTTP.HTTPRequest(new System.Uri(url), BestHTTP.HTTPMethods.Post);
        foreach (KeyValuePair<string, string> post_arg in post)
        {
            webHttp.AddField(post_arg.Key, post_arg.Value);
        }
        webHttp.Send();
        // The loop ends once State reaches Finished or any later state in the enum. Polling every
        // 0.1 seconds keeps the frame free. The coroutine exits only after the request has ended.
        while (webHttp.State < BestHTTP.HTTPRequestStates.Finished)
        {
            // Wait 100 ms and check again  
            yield return new WaitForSeconds(0.1f);
        }
        // The arguments (int, HTTPRequest) pick the void overload, so the handler runs at once.
        // The WWW overload returns an IEnumerator and would do nothing if it were called without
        // StartCoroutine.
        exchangeWaitForRequest(c_util.Https_State(webHttp), webHttp);
    }
    /// <summary>
    /// Coroutine handler for the WWW exchange request. The response text is read several times for
    /// command, signature, currency and item data before the WWW is disposed.
    /// </summary>
    private IEnumerator exchangeWaitForRequest(WWW www)
    {
        yield return www;



        // check for errors
        if (www.error == null)
        {
            c_util.L_LOG("exchange Ok!: " + www.text);

            c_xmlLoad.getCommandXML(www.text);
            // A null str_ca_Command after getCommandXML selects the normal exchange path. A
            // non-null value closes the popup and later queues a reload.
            if (game.define.GLOBAL_SM.str_ca_Command == null)
            {
                c_xmlLoad.getSignedXML(www.text);
                int[] jewelCoinLifeCnt = new int[3];
                // The returned array holds jewels at index 0, coins at index 1 and life at index
                // 2, as the log line below labels them.
                jewelCoinLifeCnt = c_xmlLoad.getExchangeXML(www.text);
                c_util.L_LOG("xml gem:" + jewelCoinLifeCnt[0] + " / coin:" + jewelCoinLifeCnt[1] + " / life:" + jewelCoinLifeCnt[2]);
                // Jewels are kept in encrypted form through encryptionInt and must be read back
                // with decodingInt. Coins are stored as the plain number.
                game.define.GLOBAL_SM.jewelCnt = EncryptedPlayerPrefs.encryptionInt(jewelCoinLifeCnt[0]);
                game.define.GLOBAL_SM.coinCnt = jewelCoinLifeCnt[1];
				setLoading ( false );
				// buyItem runs after the new jewel and coin totals are in place, so it sees the
				// post-exchange balances.
				buyItem ( 0, 0, item_idx, item_idx2 );
                // Outside the INGAME and MESSAGECONTINUE states only the lobby counters are
                // refreshed. In those two states the in-game item counts may be refreshed instead.
                if (game.define.GAME_STATE.CURRENT_STATE != game.define.GAME_STATE.INGAME
                    && game.define.GAME_STATE.CURRENT_STATE != game.define.GAME_STATE.MESSAGECONTINUE)
				{
                    scLobby.setCoin(game.define.GLOBAL_SM.coinCnt);
					scLobby.setJewel ( EncryptedPlayerPrefs.decodingInt(game.define.GLOBAL_SM.jewelCnt) );
                }
                else
                {
                    // bRestartBuyLife is a one-shot flag: when set, the item-count refresh is
                    // skipped and the flag is cleared, so the next exchange refreshes normally.
                    if (!bRestartBuyLife)
                    {
                        int[] INGAME_ITEM_COUNT = new int[3];
                        INGAME_ITEM_COUNT = c_xmlLoad.getInGameItemXML(www.text);

                        // Response indices 0, 1 and 2 map to the HAMMER, WAND and MAGNET slots of
                        // SHOP.INGAME_ITEM_COUNT. Changing that order in the XML parser would put
                        // counts in the wrong slots.
                        game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.HAMMER] = INGAME_ITEM_COUNT[0];
                        game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.WAND] = INGAME_ITEM_COUNT[1];
                        game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.MAGNET] = INGAME_ITEM_COUNT[2];

                        Game.topJewelSetting();
                        Game.InGameItemCountSetting();
                    }
                    else
                    {
                        bRestartBuyLife = false;
                    }
                }
            }
            else
            {
				// The command path stops loading, closes this popup and empties the pending popup
				// queue.
				setLoading ( false );
                ClosePopup();
                game.define.GLOBAL_SM.popupSequence.Clear();
            }
            www.Dispose();

            // This second check on str_ca_Command decides how the popup is dismissed. In INGAME it
            // only closes. In MESSAGECONTINUE it also calls continueMessagePopup(false). In other
            // states the popup stays open.
            if (game.define.GLOBAL_SM.str_ca_Command == null)
            {
                c_util.L_LOG(" GAME_STATE.CURRENT_STATE " + game.define.GAME_STATE.CURRENT_STATE + " GLOBAL_SM.bLoading " + game.define.GLOBAL_SM.bLoading);
                if (game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.INGAME)
                {
                    ClosePopup();
                }
                else if (game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.MESSAGECONTINUE)
                {
                    ClosePopup();
                    Game.C_messageWindow.continueMessagePopup(false);
                }
            }
            else
            {
                // The queue is cleared again and POPUP_RELOAD becomes its only entry.
                game.define.GLOBAL_SM.popupSequence.Clear();
                game.define.GLOBAL_SM.popupSequence.Add(game.define.GAME_STATE.POPUP_RELOAD);
            }
        }
        else
        {
			// On a WWW error nothing in the shared state is changed; loading stops and
			// connectionLost handles the failure.
			setLoading ( false );
            c_util.connectionLost();
            c_util.N_LOG("WWW Error: " + www.error);
        }
    }
    /// <summary>
    /// BestHTTP counterpart of the WWW exchange handler. It applies the same steps to
    /// https.Response.DataAsText and runs synchronously, because the request has already ended.
    /// </summary>
    private void exchangeWaitForRequest(int _error, BestHTTP.HTTPRequest https)
    {
        // An error code of 0 from Https_State means success. Any other value goes to the
        // connection-lost branch.
        if (_error == 0)
        {
            c_util.N_LOG("exchange Ok!: " + https.Response.DataAsText);

            c_xmlLoad.getCommandXML(https.Response.DataAsText);
            if (game.define.GLOBAL_SM.str_ca_Command == null)
            {
                c_xmlLoad.getSignedXML(https.Response.DataAsText);
                int[] jewelCoinLifeCnt = new int[3];
                // Same layout as the WWW path: jewels, coins, then life.
                jewelCoinLifeCnt = c_xmlLoad.getExchangeXML(https.Response.DataAsText);
                c_util.L_LOG("xml gem:" + jewelCoinLifeCnt[0] + " / coin:" + jewelCoinLifeCnt[1] + " / life:" + jewelCoinLifeCnt[2]);
                game.define.GLOBAL_SM.jewelCnt = EncryptedPlayerPrefs.encryptionInt(jewelCoinLifeCnt[0]);
                game.define.GLOBAL_SM.coinCnt = jewelCoinLifeCnt[1];
                setLoading(false);
                buyItem(0, 0, item_idx, item_idx2);
                if (game.define.GAME_STATE.CURRENT_STATE != game.define.GAME_STATE.INGAME
                    && game.define.GAME_STATE.CURRENT_STATE != game.define.GAME_STATE.MESSAGECONTINUE)
                {
                    scLobby.setCoin(game.define.GLOBAL_SM.coinCnt);
                    scLobby.setJewel(EncryptedPlayerPrefs.decodingInt(game.define.GLOBAL_SM.jewelCnt));
                }
                else
                {
                    // bRestartBuyLife is consumed here exactly as in the WWW overload.
                    if (!bRestartBuyLife)
                    {
                        int[] INGAME_ITEM_COUNT = new int[3];
                        INGAME_ITEM_COUNT = c_xmlLoad.getInGameItemXML(https.Response.DataAsText);

                        game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.HAMMER] = INGAME_ITEM_COUNT[0];
                        game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.WAND] = INGAME_ITEM_COUNT[1];
                        game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.MAGNET] = INGAME_ITEM_COUNT[2];

                        Game.topJewelSetting();
                        Game.InGameItemCountSetting();
                    }
                    else
                    {
                        bRestartBuyLife = false;
                    }
                }
            }
            else
            {
                setLoading(false);
                ClosePopup();
                game.define.GLOBAL_SM.popupSequence.Clear();
            }

            // Dismissal rules match the WWW overload: close in INGAME, close plus
            // continueMessagePopup(false) in MESSAGECONTINUE, otherwise leave the popup open. A
            // command replaces the queue with POPUP_RELOAD.
            if (game.define.GLOBAL_SM.str_ca_Command == null)
            {
                c_util.L_LOG(" GAME_STATE.CURRENT_STATE " + game.define.GAME_STATE.CURRENT_STATE + " GLOBAL_SM.bLoading " + game.define.GLOBAL_SM.bLoading);
                if (game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.INGAME)
                {
                    ClosePopup();
                }
                else if (game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.MESSAGECONTINUE)
                {
                    ClosePopup();
                    Game.C_messageWindow.continueMessagePopup(false);
                }
            }
            else
            {
                game.define.GLOBAL_SM.popupSequence.Clear();
                game.define.GLOBAL_SM.popupSequence.Add(game.define.GAME_STATE.POPUP_RELOAD);
            }
        }
        else
        {
            // On failure no counters change. Only the loading indicator and the connectionLost
            // handler are touched.
            setLoading(false);
            c_util.connectionLost();
        }
    }
    /// <summary>
    /// Builds a WWW form POST for coin collection and starts WaitForRequest on it. The same WWW is
    /// returned to the caller while the coroutine still uses and disposes it. isZip is not read
    /// here.
    /// </summary>
    private WWW POST(string url, Dictionary<string, string> post, bool isZip)
    {
        setLoading(true);
        
        WWWForm form = new WWWForm();
     
        foreach(KeyValuePair<string,string> post_arg in post)
        {
            form.AddField(post_arg.Key, post_arg.Value);
           
        }
  
        // Creating a WWW with a form starts the POST at once. The coroutine started next then
        // waits on that same object.
        WWW www = new WWW(url, form);
        StartCoroutine(WaitForRequest(www));
        return www;
    }

    /// <summary>
    /// BestHTTP version of the coin-collection request. It polls every 0.1 seconds and then calls
    /// the synchronous WaitForRequest overload.
    /// </summary>
    private IEnumerator POST_Http(string url, Dictionary<string, string> post)
    {
        setLoading(true);
        var webHttp = new BestHTTP.HTTPRequest(new System.Uri(url), BestHTTP.HTTPMethods.Post);
        foreach (KeyValuePair<string, string> post_arg in post)
        {
            webHttp.AddField(post_arg.Key, post_arg.Value);
        }
        webHttp.Send();
        while (webHttp.State < BestHTTP.HTTPRequestStates.Finished)
        {
            // Wait 100 ms and check again  
            yield return new WaitForSeconds(0.1f);
        }
        WaitForRequest(c_util.Https_State(webHttp), webHttp);
    }
    /// <summary>
    /// Handles the coin-collection response and adds the parsed amount to the shared coin count.
    /// </summary>
    private IEnumerator WaitForRequest(WWW www)
    {
        yield return www;



        // check for errors
        if (www.error == null)
        {
            // The parsed value is added to the stored total, not assigned. For example, coinCnt
            // 500 plus a response worth 30 gives 530, and a second identical response would give
            // 560.
            game.define.GLOBAL_SM.coinCnt += c_xmlLoad.getCollectCoin2(www.text);
            scLobby.setCoin(game.define.GLOBAL_SM.coinCnt);
            c_util.N_LOG("WWW Ok!: " + www.text);
            www.Dispose();
        }
        else
        {
            c_util.connectionLost();
            c_util.N_LOG("WWW Error: " + www.error);

        }
        // Loading is turned off after either outcome, so this line must stay outside the if/else.
        setLoading(false);
    }
    /// <summary>
    /// Synchronous BestHTTP coin-collection handler. It adds the parsed coins on success and calls
    /// connectionLost otherwise.
    /// </summary>
    private void WaitForRequest(int _error, BestHTTP.HTTPRequest https)
    {
        if (_error == 0)
        {
            game.define.GLOBAL_SM.coinCnt += c_xmlLoad.getCollectCoin2(https.Response.DataAsText);
            scLobby.setCoin(game.define.GLOBAL_SM.coinCnt);
        }
        else
        {
            c_util.connectionLost();
        }
        setLoading(false);
    }

    private WWW useItemPOST(string url, Dictionary<string, string> post)
    {
        setLoading(true);
        
        WWWForm form = new WWWForm();
     
        foreach(KeyValuePair<string,string> post_arg in post)
        {
            form.AddField(post_arg.Key, post_arg.Value);
        }
  
        WWW www = new WWW(url, form);
        c_util.setRequestTime();
        StartCoroutine(useItemWaitForRequest(www));
        return www;
    }

    /// <summary>
    /// BestHTTP item-use request. Unlike useItemPOST, setRequestTime runs only after the request
    /// has ended.
    /// </summary>
    private IEnumerator useItemPOST_Http(string url, Dictionary<string, string> post)
    {
        setLoading(true);
        var webHttp = new BestHTTP.HTTPRequest(new System.Uri(url), BestHTTP.HTTPMethods.Post);
        foreach (KeyValuePair<string, string> post_arg in post)
        {
            webHttp.AddField(post_arg.Key, post_arg.Value);
        }
        webHttp.Send();
        while (webHttp.State < BestHTTP.HTTPRequestStates.Finished)
        {
            // Wait 100 ms and check again  
            yield return new WaitForSeconds(0.1f);
        }
        c_util.setRequestTime();
        useItemWaitForRequest(c_util.Https_State(webHttp), webHttp);
    }
    /// <summary>
    /// Applies an item-use response: updates in-game item counts, plays the effect for the used
    /// item and returns play to the normal in-game state.
    /// </summary>
    private IEnumerator useItemWaitForRequest(WWW www)
    {
        yield return www;

        // check for errors
        if (www.error == null)
        {
            c_util.L_LOG("useItem Ok!: " + www.text);

            c_xmlLoad.getCommandXML(www.text);
            if (game.define.GLOBAL_SM.str_ca_Command == null)
            {
                c_xmlLoad.getSignedXML(www.text);
                int[] INGAME_ITEM_COUNT = new int[3];
                // Indices 0, 1 and 2 are written to the HAMMER, WAND and MAGNET count slots.
                INGAME_ITEM_COUNT = c_xmlLoad.getInGameItemXML(www.text);

                game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.HAMMER] = INGAME_ITEM_COUNT[0];
                game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.WAND] = INGAME_ITEM_COUNT[1];
                game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.MAGNET] = INGAME_ITEM_COUNT[2];

                // buyitemIdx is matched against INGAME_ITEM_IID entries 0, 1 and 2, which select
                // the hammer, number-change and magnet effects. If no entry matches, no effect
                // plays but the rest of the reset still runs.
                if (game.define.GLOBAL_SM.buyitemIdx == game.define.SHOP.INGAME_ITEM_IID[0])
                {
                    Game.C_itemUseEffect.play(ItemSlotWindow.HAMMER_ITEM_ID, _IngameItemBuyCardData);
                }
                else if (game.define.GLOBAL_SM.buyitemIdx == game.define.SHOP.INGAME_ITEM_IID[1])
                {
                    Game.C_itemUseEffect.play(ItemSlotWindow.NUMBERCHANGE_ITEM_ID, _IngameItemBuyCardData);
                }
                else if (game.define.GLOBAL_SM.buyitemIdx == game.define.SHOP.INGAME_ITEM_IID[2])
                {
                    Game.C_itemUseEffect.play(ItemSlotWindow.MAGNET_ITEM_ID, _IngameItemBuyCardData);
                }

                // Continue, chance-bomb and no-drop message states all return to INGAME. The
                // continue window's b_buyitem flag is cleared so it does not carry into the next
                // purchase.
                if (game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.MESSAGECONTINUE
                    || game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.MESSAGECHANCEBOMB
                    || game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.NODROP)
                {
                    game.define.GAME_STATE.CURRENT_STATE = game.define.GAME_STATE.INGAME;
                    if (Game.C_messageWindow.C_messageContinue.b_buyitem)
                    {
                        Game.C_messageWindow.C_messageContinue.b_buyitem = false;
                    }
                }

                // These steps drop the slide-popup flag, hide the dimming background, refresh the
                // jewel and item counters, rerun card activation and highlight checks, and clear
                // b_PopupClick, so the board accepts input again.
                Game.b_SlidePopup = false;
                Game.background_black.SetActive(false);

                Game.topJewelSetting();
                Game.InGameItemCountSetting();
                
                SolitaireUtil.CardActivationEfffect();
                SolitaireUtil.removeHighlight();
                SolitaireUtil.highlightCardCheck(false);
                Game.b_PopupClick = false;

                setLoading(false);
            }

            www.Dispose();

            // A command in the response only appends POPUP_RELOAD. Unlike the exchange path, the
            // popup queue is not cleared first.
            if (game.define.GLOBAL_SM.str_ca_Command != null)
            {
                game.define.GLOBAL_SM.popupSequence.Add(game.define.GAME_STATE.POPUP_RELOAD);
            }
        }
        else
        {
            // On failure, bShowpopup is cleared along with loading before connectionLost is
            // called.
            setLoading(false);
            game.define.GLOBAL_SM.bShowpopup = false;
            c_util.connectionLost();
            c_util.N_LOG("WWW Error: " + www.error);
        }
    }
    /// <summary>
    /// Synchronous BestHTTP item-use handler, with the same steps as the WWW coroutine applied to
    /// the response text.
    /// </summary>
    private void useItemWaitForRequest(int _error, BestHTTP.HTTPRequest https)
    {
        if (_error == 0)
        {
            c_util.N_LOG("start Ok!: " + https.Response.DataAsText);

            c_xmlLoad.getCommandXML(https.Response.DataAsText);
            if (game.define.GLOBAL_SM.str_ca_Command == null)
            {
                c_xmlLoad.getSignedXML(https.Response.DataAsText);
                int[] INGAME_ITEM_COUNT = new int[3];
                INGAME_ITEM_COUNT = c_xmlLoad.getInGameItemXML(https.Response.DataAsText);

                game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.HAMMER] = INGAME_ITEM_COUNT[0];
                game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.WAND] = INGAME_ITEM_COUNT[1];
                game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.MAGNET] = INGAME_ITEM_COUNT[2];

                // The same IID-to-effect mapping as the WWW handler. Keep both in step when adding
                // items.
                if (game.define.GLOBAL_SM.buyitemIdx == game.define.SHOP.INGAME_ITEM_IID[0])
                {
                    Game.C_itemUseEffect.play(ItemSlotWindow.HAMMER_ITEM_ID, _IngameItemBuyCardData);
                }
                else if (game.define.GLOBAL_SM.buyitemIdx == game.define.SHOP.INGAME_ITEM_IID[1])
                {
                    Game.C_itemUseEffect.play(ItemSlotWindow.NUMBERCHANGE_ITEM_ID, _IngameItemBuyCardData);
                }
                else if (game.define.GLOBAL_SM.buyitemIdx == game.define.SHOP.INGAME_ITEM_IID[2])
                {
                    Game.C_itemUseEffect.play(ItemSlotWindow.MAGNET_ITEM_ID, _IngameItemBuyCardData);
                }

                if (game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.MESSAGECONTINUE
                    || game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.MESSAGECHANCEBOMB
                    || game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.NODROP)
                {
                    game.define.GAME_STATE.CURRENT_STATE = game.define.GAME_STATE.INGAME;
                    if (Game.C_messageWindow.C_messageContinue.b_buyitem)
                    {
                        Game.C_messageWindow.C_messageContinue.b_buyitem = false;
                    }
                }

                Game.b_SlidePopup = false;
                Game.background_black.SetActive(false);

                Game.topJewelSetting();
                Game.InGameItemCountSetting();

                SolitaireUtil.CardActivationEfffect();
                SolitaireUtil.removeHighlight();
                SolitaireUtil.highlightCardCheck(false);
                Game.b_PopupClick = false;

                setLoading(false);
            }

            if (game.define.GLOBAL_SM.str_ca_Command != null)
            {
                game.define.GLOBAL_SM.popupSequence.Add(game.define.GAME_STATE.POPUP_RELOAD);
            }
        }
        else
        {
            // The failure path clears loading and bShowpopup, then calls connectionLost.
            setLoading(false);
            game.define.GLOBAL_SM.bShowpopup = false;
            c_util.connectionLost();
        }
    }

    /// <summary>
    /// WWW POST for buying and using an item at once. setRequestTime is called right after the
    /// request is created.
    /// </summary>
    private WWW useBuyItemPOST(string url, Dictionary<string, string> post)
    {
        setLoading(true);
        
        WWWForm form = new WWWForm();
     
        foreach(KeyValuePair<string,string> post_arg in post)
        {
            form.AddField(post_arg.Key, post_arg.Value);
        }
  
        WWW www = new WWW(url, form);
        c_util.setRequestTime();
        StartCoroutine(useBuyItemWaitForRequest(www));
        return www;
    }

    /// <summary>
    /// BestHTTP variant of the buy-and-use request. setRequestTime is called after the request
    /// ends, then the synchronous handler runs.
    /// </summary>
    private IEnumerator useBuyItemPOST_Http(string url, Dictionary<string, string> post)
    {
        setLoading(true);
        var webHttp = new BestHTTP.HTTPRequest(new System.Uri(url), BestHTTP.HTTPMethods.Post);
        foreach (KeyValuePair<string, string> post_arg in post)
        {
            webHttp.AddField(post_arg.Key, post_arg.Value);
        }
        webHttp.Send();
        while (webHttp.State < BestHTTP.HTTPRequestStates.Finished)
        {
            // Wait 100 ms and check again  
            yield return new WaitForSeconds(0.1f);
        }
        c_util.setRequestTime();
        useBuyItemWaitForRequest(c_util.Https_State(webHttp), webHttp);
    }
    /// <summary>
    /// Applies a buy-and-use response: updates jewels and coins, calls buyItem, then closes or
    /// retries the continue or chance-bomb message and resumes play.
    /// </summary>
    private IEnumerator useBuyItemWaitForRequest(WWW www)
    {
        yield return www;

        // check for errors
        if (www.error == null)
        {
            c_util.L_LOG("useBuyItem Ok!: " + www.text);

            c_xmlLoad.getCommandXML(www.text);
            if (game.define.GLOBAL_SM.str_ca_Command == null)
            {
                c_xmlLoad.getSignedXML(www.text);
                int[] jewelCoinLifeCnt = new int[3];
                jewelCoinLifeCnt = c_xmlLoad.getExchangeXML(www.text);
                // Jewels are re-encrypted before storage, as in the exchange handlers.
                game.define.GLOBAL_SM.jewelCnt = EncryptedPlayerPrefs.encryptionInt(jewelCoinLifeCnt[0]);
                game.define.GLOBAL_SM.coinCnt = jewelCoinLifeCnt[1];
                buyItem(0, 0, item_idx, item_idx2);
                Game.topJewelSetting();
                c_util.L_LOG(" GAME_STATE.CURRENT_STATE " + game.define.GAME_STATE.CURRENT_STATE + " Game.b_ConnectpoupState " + Game.b_ConnectpoupState);
            }

            www.Dispose();
            if (game.define.GLOBAL_SM.str_ca_Command == null)
            {
                // Without a command, MESSAGECONTINUE closes the continue popup and
                // MESSAGECHANCEBOMB calls onTryBomb, but only while b_ConnectpoupState is false.
                // Every branch then forces INGAME, hides the background, clears b_GameStop and
                // resets b_ConnectpoupState.
                if (game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.MESSAGECONTINUE
                    && !Game.b_ConnectpoupState)
                {
                    Game.C_messageWindow.C_messageContinue.closePopup();
                    game.define.GAME_STATE.CURRENT_STATE = game.define.GAME_STATE.INGAME;
                    Game.background_black.SetActive(false);
                    Game.b_GameStop = false;
                    Game.b_ConnectpoupState = false;
                }
                else if (game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.MESSAGECHANCEBOMB
                    && !Game.b_ConnectpoupState)
                {
                    Game.C_messageWindow.C_messageContinue.onTryBomb();
                    game.define.GAME_STATE.CURRENT_STATE = game.define.GAME_STATE.INGAME;
                    Game.background_black.SetActive(false);
                    Game.b_GameStop = false;
                    Game.b_ConnectpoupState = false;
                }
                else
                {
                    game.define.GAME_STATE.CURRENT_STATE = game.define.GAME_STATE.INGAME;
                    Game.background_black.SetActive(false);
                    Game.b_GameStop = false;
                    Game.b_ConnectpoupState = false;
                }
                setLoading(false);
            }
            else
            {
                // With a command, the same popup action runs and the state is forced to INGAME.
                // POPUP_RELOAD is queued, but the background, b_GameStop and loading are left as
                // they are.
                if (game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.MESSAGECONTINUE
                    && !Game.b_ConnectpoupState)
                {
                    Game.C_messageWindow.C_messageContinue.closePopup();
                }
                else if (game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.MESSAGECHANCEBOMB
                    && !Game.b_ConnectpoupState)
                {
                    Game.C_messageWindow.C_messageContinue.onTryBomb();
                }
                game.define.GAME_STATE.CURRENT_STATE = game.define.GAME_STATE.INGAME;
                game.define.GLOBAL_SM.popupSequence.Add(game.define.GAME_STATE.POPUP_RELOAD);
            }
        }
        else
        {
            setLoading(false);
            // A failure while b_CpoupState is set closes the continue popup and sets
            // b_ConnectpoupState. On the next successful response in MESSAGECONTINUE, closePopup
            // is therefore skipped and the final else branch runs, which resets b_ConnectpoupState
            // to false.
            if (Game.b_CpoupState)
            {
                Game.C_messageWindow.C_messageContinue.closePopup();
                Game.b_CpoupState = false;
                Game.b_ConnectpoupState = true;
            }
            game.define.GLOBAL_SM.bShowpopup = false;
            c_util.connectionLost();
            c_util.N_LOG("WWW Error: " + www.error);
        }
    }
    /// <summary>
    /// Synchronous BestHTTP buy-and-use handler, with the same state transitions as the WWW
    /// coroutine.
    /// </summary>
    private void useBuyItemWaitForRequest(int _error, BestHTTP.HTTPRequest https)
    {
        if (_error == 0)
        {
            c_util.N_LOG("start Ok!: " + https.Response.DataAsText);

            c_xmlLoad.getCommandXML(https.Response.DataAsText);
            if (game.define.GLOBAL_SM.str_ca_Command == null)
            {
                c_xmlLoad.getSignedXML(https.Response.DataAsText);
                int[] jewelCoinLifeCnt = new int[3];
                jewelCoinLifeCnt = c_xmlLoad.getExchangeXML(https.Response.DataAsText);
                game.define.GLOBAL_SM.jewelCnt = EncryptedPlayerPrefs.encryptionInt(jewelCoinLifeCnt[0]);
                game.define.GLOBAL_SM.coinCnt = jewelCoinLifeCnt[1];
                buyItem(0, 0, item_idx, item_idx2);
                Game.topJewelSetting();
                c_util.L_LOG(" GAME_STATE.CURRENT_STATE " + game.define.GAME_STATE.CURRENT_STATE + " Game.b_ConnectpoupState " + Game.b_ConnectpoupState);
            }

            if (game.define.GLOBAL_SM.str_ca_Command == null)
            {
                // The b_ConnectpoupState guard has the same effect here: after an earlier
                // connection failure, the success path skips closePopup and onTryBomb.
                if (game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.MESSAGECONTINUE
                    && !Game.b_ConnectpoupState)
                {
                    Game.C_messageWindow.C_messageContinue.closePopup();
                    game.define.GAME_STATE.CURRENT_STATE = game.define.GAME_STATE.INGAME;
                    Game.background_black.SetActive(false);
                    Game.b_GameStop = false;
                    Game.b_ConnectpoupState = false;
                }
                else if (game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.MESSAGECHANCEBOMB
                    && !Game.b_ConnectpoupState)
                {
                    Game.C_messageWindow.C_messageContinue.onTryBomb();
                    game.define.GAME_STATE.CURRENT_STATE = game.define.GAME_STATE.INGAME;
                    Game.background_black.SetActive(false);
                    Game.b_GameStop = false;
                    Game.b_ConnectpoupState = false;
                }
                else
                {
                    game.define.GAME_STATE.CURRENT_STATE = game.define.GAME_STATE.INGAME;
                    Game.background_black.SetActive(false);
                    Game.b_GameStop = false;
                    Game.b_ConnectpoupState = false;
                }
                setLoading(false);
            }
            else
            {
                if (game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.MESSAGECONTINUE
                    && !Game.b_ConnectpoupState)
                {
                    Game.C_messageWindow.C_messageContinue.closePopup();
                }
                else if (game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.MESSAGECHANCEBOMB
                    && !Game.b_ConnectpoupState)
                {
                    Game.C_messageWindow.C_messageContinue.onTryBomb();
                }
                game.define.GAME_STATE.CURRENT_STATE = game.define.GAME_STATE.INGAME;
                game.define.GLOBAL_SM.popupSequence.Add(game.define.GAME_STATE.POPUP_RELOAD);
            }
        }
        else
        {
            // The failure path matches the WWW overload. It closes the continue popup when
            // b_CpoupState is set and marks b_ConnectpoupState for the next response.
            setLoading(false);
            if (Game.b_CpoupState)
            {
                Game.C_messageWindow.C_messageContinue.closePopup();
                Game.b_CpoupState = false;
                Game.b_ConnectpoupState = true;
            }
            game.define.GLOBAL_SM.bShowpopup = false;
            c_util.connectionLost();
        }
    }

	private WWW FreeKeyPOST(string url, Dictionary<string, string> post)
	{
		setLoading(true);

		WWWForm form = new WWWForm();

		foreach (KeyValuePair<string, string> post_arg in post)
		{
			form.AddField(post_arg.Key, post_arg.Value);
		}

		WWW www = new WWW(url, form);
		StartCoroutine(FreeKeyWaitForRequest(www));
		return www;
	}

    /// <summary>
    /// BestHTTP free-key request. It polls until the request ends, then calls the synchronous
    /// FreeKeyWaitForRequest overload.
    /// </summary>
    private IEnumerator FreeKeyPOST_Http(string url, Dictionary<string, string> post)
    {
        Debug.Log(" VersionCheckPOST_Http ");
        var webHttp = new BestHTTP.HTTPRequest(new System.Uri(url), BestHTTP.HTTPMethods.Post);
        foreach (KeyValuePair<string, string> post_arg in post)
        {
            webHttp.AddField(post_arg.Key, post_arg.Value);
        }
        webHttp.Send();
        while (webHttp.State < BestHTTP.HTTPRequestStates.Finished)
        {
            // Wait 100 ms and check again  
            yield return new WaitForSeconds(0.1f);
        }
        FreeKeyWaitForRequest(c_util.Https_State(webHttp), webHttp);
    }
	/// <summary>
	/// Stores the parsed free-key result in bfreekeyPost and, when it is true, draws the next-stage
	/// unlock after loading stops.
	/// </summary>
	private IEnumerator FreeKeyWaitForRequest(WWW www)
	{
		yield return www;



		// check for errors
		if (www.error == null)
		{
			c_util.L_LOG("WWW Ok!: " + www.text);

			// On success bfreekeyPost takes the parsed value, and bConnectInit is cleared.
			bfreekeyPost = c_xmlLoad.freeKeyXML(www.text);

			www.Dispose();
            game.define.GLOBAL_SM.bConnectInit = false;
		}
		else
		{
			c_util.connectionLost();
			c_util.L_LOG("WWW Error: " + www.error);

		}
		setLoading(false);

		// bfreekeyPost is cleared before DrawUnlocknextstage, so each true result triggers the
		// unlock once. On a failed request the field is not assigned.
		if (bfreekeyPost)
		{
			bfreekeyPost = false;
			DrawUnlocknextstage();
		}
	}
    /// <summary>
    /// Synchronous BestHTTP free-key handler. It applies the same flag-then-unlock sequence to the
    /// response text.
    /// </summary>
    private void FreeKeyWaitForRequest(int _error, BestHTTP.HTTPRequest https)
    {
        if (_error == 0)
        {
            c_util.N_LOG("start Ok!: " + https.Response.DataAsText);

            bfreekeyPost = c_xmlLoad.freeKeyXML(https.Response.DataAsText);
            game.define.GLOBAL_SM.bConnectInit = false;
        }
        else
        {
            c_util.connectionLost();
        }
        // Loading stops before the unlock is drawn, on both outcomes.
        setLoading(false);

        if (bfreekeyPost)
        {
            bfreekeyPost = false;
            DrawUnlocknextstage();
        }
    }

    /// <summary>
    /// WWW POST for opening a thanks box. It turns loading on and starts
    /// ThanksBoxOpenWaitForRequest.
    /// </summary>
    private WWW ThanksBoxOpenPOST(string url, Dictionary<string, string> post)
    {
        setLoading(true);

        WWWForm form = new WWWForm();

        foreach (KeyValuePair<string, string> post_arg in post)
        {
            form.AddField(post_arg.Key, post_arg.Value);
        }

        WWW www = new WWW(url, form);
        StartCoroutine(ThanksBoxOpenWaitForRequest(www));
        return www;
    }

    /// <summary>
    /// BestHTTP variant of the thanks-box open request, ending in the synchronous handler overload.
    /// </summary>
    private IEnumerator ThanksBoxOpenPOST_Http(string url, Dictionary<string, string> post)
    {
        setLoading(true);
        var webHttp = new BestHTTP.HTTPRequest(new System.Uri(url), BestHTTP.HTTPMethods.Post);
        foreach (KeyValuePair<string, string> post_arg in post)
        {
            webHttp.AddField(post_arg.Key, post_arg.Value);
        }
        webHttp.Send();
        while (webHttp.State < BestHTTP.HTTPRequestStates.Finished)
        {
            // Wait 100 ms and check again  
            yield return new WaitForSeconds(0.1f);
        }
        ThanksBoxOpenWaitForRequest(c_util.Https_State(webHttp), webHttp);
    }
    /// <summary>
    /// After getThanksXML parses the response, refreshes the lobby coin and jewel labels from the
    /// shared totals, then shows a reward or info popup.
    /// </summary>
    private IEnumerator ThanksBoxOpenWaitForRequest(WWW www)
    {
        yield return www;



        // check for errors
        if (www.error == null)
        {
            c_util.N_LOG("WWW Ok!: " + www.text);

            c_xmlLoad.getThanksXML(www.text);

            scLobby.setCoin(game.define.GLOBAL_SM.coinCnt);
            scLobby.setJewel(EncryptedPlayerPrefs.decodingInt(game.define.GLOBAL_SM.jewelCnt));
            // Thanks_State 1 selects the reward popup and any other value selects the info popup.
            // Both branches clear bThanks_Reward.
            if (game.define.GLOBAL_SM.Thanks_State == 1)
            {
                DrawThanksRewardpopup();
                game.define.GLOBAL_SM.bThanks_Reward = false;
            }
            else
            {
                DrawThanksInfopopup();
                game.define.GLOBAL_SM.bThanks_Reward = false;
            }

            // The null check lets the lobby run without a thanks counter object. When it exists,
            // its UILabel shows Thanks_Total_Count.
            if (scLobby.thanks_count != null)
            {
                scLobby.thanks_count.GetComponent<UILabel>().text = game.define.GLOBAL_SM.Thanks_Total_Count.ToString();
            }
            scLobby.DrawThanksArr();

            www.Dispose();
        }
        else
        {
            c_util.connectionLost();
            c_util.N_LOG("WWW Error: " + www.error);

        }
        setLoading(false);
    }
    /// <summary>
    /// Synchronous BestHTTP thanks-box handler, with the same refresh and popup choice as the WWW
    /// coroutine.
    /// </summary>
    private void ThanksBoxOpenWaitForRequest(int _error, BestHTTP.HTTPRequest https)
    {
        if (_error == 0)
        {
            c_xmlLoad.getThanksXML(https.Response.DataAsText);

            scLobby.setCoin(game.define.GLOBAL_SM.coinCnt);
            scLobby.setJewel(EncryptedPlayerPrefs.decodingInt(game.define.GLOBAL_SM.jewelCnt));
            if (game.define.GLOBAL_SM.Thanks_State == 1)
            {
                DrawThanksRewardpopup();
                game.define.GLOBAL_SM.bThanks_Reward = false;
            }
            else
            {
                DrawThanksInfopopup();
                game.define.GLOBAL_SM.bThanks_Reward = false;
            }

            if (scLobby.thanks_count != null)
            {
                scLobby.thanks_count.GetComponent<UILabel>().text = game.define.GLOBAL_SM.Thanks_Total_Count.ToString();
            }
            scLobby.DrawThanksArr();
        }
        else
        {
            c_util.connectionLost();
        }
        setLoading(false);
    }

    /// <summary>
    /// WWW POST for finishing a thanks card. It turns loading on and starts
    /// ThanksFinishCardWaitForRequest.
    /// </summary>
    private WWW ThanksFinishCardPOST(string url, Dictionary<string, string> post)
    {
        setLoading(true);

        WWWForm form = new WWWForm();

        foreach (KeyValuePair<string, string> post_arg in post)
        {
            form.AddField(post_arg.Key, post_arg.Value);

        }

        WWW www = new WWW(url, form);
        StartCoroutine(ThanksFinishCardWaitForRequest(www));
        return www;
    }

    /// <summary>
    /// BestHTTP variant of the thanks-card request, ending in the synchronous handler overload.
    /// </summary>
    private IEnumerator ThanksFinishCardPOST_Http(string url, Dictionary<string, string> post)
    {
        setLoading(true);
        var webHttp = new BestHTTP.HTTPRequest(new System.Uri(url), BestHTTP.HTTPMethods.Post);
        foreach (KeyValuePair<string, string> post_arg in post)
        {
            webHttp.AddField(post_arg.Key, post_arg.Value);
        }
        webHttp.Send();
        while (webHttp.State < BestHTTP.HTTPRequestStates.Finished)
        {
            // Wait 100 ms and check again  
            yield return new WaitForSeconds(0.1f);
        }
        ThanksFinishCardWaitForRequest(c_util.Https_State(webHttp), webHttp);
    }
    /// <summary>
    /// Adds the card's coins from the response to the shared total and closes the popup.
    /// </summary>
    private IEnumerator ThanksFinishCardWaitForRequest(WWW www)
    {
        yield return www;



        // check for errors
        if (www.error == null)
        {
            // Coins are added, as in coin collection. For example, a total of 1000 and a card
            // worth 50 gives 1050.
            game.define.GLOBAL_SM.coinCnt += c_xmlLoad.getThanksCoinCard(www.text);
            scLobby.setCoin(game.define.GLOBAL_SM.coinCnt);

            c_util.N_LOG("WWW Ok!: " + www.text);

            www.Dispose();
        }
        else
        {
            c_util.connectionLost();
            c_util.N_LOG("WWW Error: " + www.error);

        }
        // Loading stops and the popup closes on both success and failure.
        setLoading(false);
        ClosePopup();
    }
    /// <summary>
    /// Synchronous BestHTTP thanks-card handler. It adds coins on success and always closes the
    /// popup.
    /// </summary>
    private void ThanksFinishCardWaitForRequest(int _error, BestHTTP.HTTPRequest https)
    {
        if (_error == 0)
        {
            c_util.N_LOG("start Ok!: " + https.Response.DataAsText);

            game.define.GLOBAL_SM.coinCnt += c_xmlLoad.getThanksCoinCard(https.Response.DataAsText);
            scLobby.setCoin(game.define.GLOBAL_SM.coinCnt);
        }
        else
        {
            c_util.connectionLost();
        }
        setLoading(false);
        ClosePopup();
    }

    #region Daily Spin
    /// <summary>
    /// WWW POST for the daily spin. It sets GLOBAL_SM.bLoading directly as well as calling
    /// setLoading, and records the request time when the request is created.
    /// </summary>
    private WWW dailySpinPOST(string url, Dictionary<string, string> post)
    {
        game.define.GLOBAL_SM.bLoading = true;
        setLoading(true);

        WWWForm form = new WWWForm();

        foreach (KeyValuePair<string, string> post_arg in post)
        {
            form.AddField(post_arg.Key, post_arg.Value);

        }

        WWW www = new WWW(url, form);
        c_util.setRequestTime();
        StartCoroutine(dailySpinWaitForRequest(www));
        return www;
    }

    /// <summary>
    /// BestHTTP daily-spin request. It sets the loading flags, polls until the request ends,
    /// records the request time, then calls dailySpinWaitForRequest with the error code and
    /// request.
    /// </summary>
    private IEnumerator dailySpinPOST_Http(string url, Dictionary<string, string> post)
    {
        game.define.GLOBAL_SM.bLoading = true;
        setLoading(true);
        var webHttp = new BestHTTP.HTTPRequest(new System.Uri(url), BestHTTP.HTTPMethods.Post);
        foreach (KeyValuePair<string, string> post_arg in post)
        {
            webHttp.AddField(post_arg.Key, post_arg.Value);
        }
        webHttp.Send();
        while (webHttp.State < BestHTTP.HTTPRequestStates.Finished)
        {
            // Wait 100 ms and check again  
            yield return new WaitForSeconds(0.1f);
        }
        c_util.setRequestTime();
        dailySpinWaitForRequest(c_util.Https_State(webHttp), webHttp);
    }
    #endregion
}
