/*
 * Holds the popup layer's shared fields and the methods that open, fill and close its popups. Each
 * Draw method calls CallPopup with a popup id and a prefab name, then writes its labels through
 * SetLabel and SetStars. All of them except the two Thanksgiving ones first return at once while
 * GLOBAL_SM.bShowpopup is set. ClosePopup destroys PopupObject, resets the popup flags and may
 * queue a follow-up popup in GLOBAL_SM.popupSequence. Network replies such as the coin card's
 * clear the busy flags, apply the server's balances and close the popup. retryNet resends the
 * exchange or store purchase that GLOBAL_SM.retry_type names.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BestHTTP;
using Facebook.Unity;
using game.define;

/// <summary>
/// The popup layer's state, its loading indicator, closing a popup, the retry of a lost request, and the
/// popups that the queue and the lobby open: each loads its prefab and fills its labels from GLOBAL_SM and SHOP.
/// </summary>
public partial class scPopup : MonoBehaviour
{
    bool bAni;
    /// <summary>
    /// The popup now shown. SetLabel and SetStars search its children, ClosePopup destroys it and
    /// sets it to null, and DrawThanksTip does nothing while it is null.
    /// </summary>
    GameObject PopupObject;
    /// <summary>
    /// The dark layer behind a popup. setBlBg only toggles it once it is assigned.
    /// </summary>
    GameObject black_bg;
    /// <summary>
    /// setLoading fills this on first use from a child of this object. While no such child is
    /// found, each call looks it up again.
    /// </summary>
    GameObject loading;
    /// <summary>
    /// ClosePopup clears this on every close.
    /// </summary>
    bool bItemBuyClick;

    // Tutorial pages.
    int tuto_cnt;
    int tuto_idx;
    GameObject[] Tutorial_help;
    GameObject[] ingame_tutoable4 = new GameObject[2];
    GameObject[] ingame_tutoable5 = new GameObject[3];
    bool bShow_tutoable;
    GameObject lobby_tutoable;
    GameObject Tutorial_Arrow;
    GameObject Tutorial_Arrow_L;
    GameObject Tutorial_Arrow_R;
    GameObject Tutorial_Count;
    int nTutorial_TotalCount;
    int nTutorial_Count;

    // Shops.
    int magicshopPage;
    GameObject[] magic_buy_btn;
    GameObject[] magic_item;
    GameObject[] magic_item_pic;
    GameObject[] life_buy_btn;
    int item_idx;
    int item_idx2;
    bool bRestartBuyLife;
    // The boosters offered before a game, by tool id (1 to 3), in coins.
    int[] minishop_price = new int[] { 0, 2000, 3000, 3500 };
    /// <summary>
    /// Reset to 0 each time either suggestion popup opens.
    /// </summary>
    int suggestion_item_sel;
    CardData _IngameItemBuyCardData;

    // Settings.
    GameObject[] bgBtn;
    GameObject[] effBtn;
    GameObject[] notiBtn;

    // Purchases through the store: the products of the jewel store's buttons, in order.
    InAppManager mInAppManager = new InAppManager();
    /// <summary>
    /// Each entry is an eStoreType member's name through ToString, so renaming a member changes the
    /// product id used for that button.
    /// </summary>
    string[] productIdentifiers_ios = new string[]
    {
        eStoreType.jewel_50.ToString(), eStoreType.jewel_110.ToString(), eStoreType.jewel_235.ToString(),
        eStoreType.jewel_625.ToString(), eStoreType.jewel_1450.ToString(),
    };
    int iap_item;
    string ios_purchaseData1;
    string ios_purchaseData2;
    /// <summary>
    /// Kept so that retryNet can hand the same two values to PurchasedComplete_Android again after
    /// a lost connection.
    /// </summary>
    string and_purchaseData1;
    string and_purchaseData2;

    // Friends and the message center.
    Data.Storage.GameInfo.MessageCenterData[] mcModel;
    /// <summary>
    /// Rows built by AddMcRow. Each Idx field is an index into this list, or -1 when its kind has
    /// no row.
    /// </summary>
    List<GameObject> mc_item = new List<GameObject>();
    int maxPerLine;
    /// <summary>
    /// One flag per friend shown, all false when DrawHelpFriends opens, capped at 48 entries.
    /// </summary>
    List<bool> Firend_help_select = new List<bool>();
    /// <summary>
    /// One slot object per three friends: help_slot0, help_slot1 and so on.
    /// </summary>
    List<GameObject> help_Friend_slot = new List<GameObject>();
    GameObject help_txt_send;
    int IdxRequest, IdxCoin, IdxNormal, IdxKey, IdxBooster, IdxResponse, IdxInvite, IdxInvite2;
    /// <summary>
    /// DrawMessageCenter zeroes and recounts these on every open, so a reopen does not add to old
    /// totals.
    /// </summary>
    int cntRequest, cntCoin, cntNormal, cntKey_request, cntBooster, cntResponse, cntInvite2;
    /// <summary>
    /// Comma-separated receivers for AppRequest. When null, the dialog opens with no fixed
    /// receivers. DrawMessageCenter resets the booster-request and normal strings to null.
    /// </summary>
    string keyStrBoosterRequest;
    string keyStrNormal;
    string keyStrInvite;

    // Check boxes of the result and event popups.
    bool bclearShare;
    bool bfreekeyPost;
    /// <summary>
    /// Found again by name on each clear or fail popup, so it points into whichever of the two
    /// opened last.
    /// </summary>
    GameObject icon_check;
    GameObject mobile_reward_check;
    GameObject halloween_reward_check;
    GameObject thanks_reward_check;
    GameObject sync_reward_check;
    GameObject patrick_check;
    GameObject combo_system_check;

    // The free key's countdown on the unlock popup; the lobby writes it.
    public GameObject free_key_time_text;

    // A purchase the store does not complete ends its loading; the store stays open and nothing is delivered.
    void Awake()
    {
        // The product id and error go unused. setLoading(false) hides the indicator and also
        // clears GLOBAL_SM.bLoading.
        mInAppManager.purchaseFailed += (productId, error) => setLoading(false);
    }

    // The social sends: each goes through the network's request dialog to the friends chosen (or the senders of the
    // mails it answers), and the request the dialog made is what scLobby sends to the server.
    void SendAppRequests()
    {
        // Each flag is checked and cleared inside AppRequest, so each kind goes out once per time
        // its flag is set, in this order. Normal lives go to keyStrNormal when set, else to the
        // senders of mails typed exactly "normal". Booster requests and invites use only their
        // stored strings.
        AppRequest(ref GLOBAL_SM.sendLifeFlag, keyStrNormal ?? Senders("normal"), () => GLOBAL_SM.networkSendLifeFlag = true);
        AppRequest(ref GLOBAL_SM.requestLifeFlag, Senders("request"), () => GLOBAL_SM.networkRequestLifeFlag = true);
        AppRequest(ref GLOBAL_SM.sendKeyFlag, Senders("key"), () => GLOBAL_SM.networkSendKeyFlag = true);
        AppRequest(ref GLOBAL_SM.boosterFlag, Senders("booster"), () => GLOBAL_SM.networkBoosterFlag = true);
        AppRequest(ref GLOBAL_SM.boosterRequestFlag, keyStrBoosterRequest, () => GLOBAL_SM.networkBoosterRequestFlag = true);
        AppRequest(ref GLOBAL_SM.inviteFlag, keyStrInvite, () => GLOBAL_SM.networkInviteFlag = true);
    }

    void AppRequest(ref bool flag, string to, System.Action send)
    {
        if (!flag)
        {
            return;
        }
        // The flag is cleared before the dialog opens, so a cancelled or failed dialog is not
        // tried again unless the flag is set again.
        flag = false;
        // A null receiver string passes null receivers. Otherwise the text is split on commas with
        // no trimming, so "a,b" becomes two ids.
        FB.AppRequest("Solitaire", to == null ? null : to.Split(','), callback: result =>
        {
            // Only a completed dialog with no error stores the raw result in
            // GLOBAL_SM.fbRequestString and then raises the network flag. The string is stored
            // first so it is in place when the flag is seen.
            if (!result.Cancelled && string.IsNullOrEmpty(result.Error))
            {
                GLOBAL_SM.fbRequestString = result.RawResult;
                send();
            }
        });
    }

    string Senders(string type)
    {
        // Collects senderUID of the mails whose type equals the text exactly and joins them with
        // commas. For example, two key mails from ids 7 and 9 give "7,9". It returns null when
        // there is no mcModel.
        return mcModel == null ? null : string.Join(",", System.Array.FindAll(mcModel, mail => mail.type == type).Select(mail => mail.senderUID));
    }

    // The open popup's own label first: the scene may hold another of the same name.
    void SetLabel(string name, string text)
    {
        // Transform.Find takes a path, so names such as "coinstore_0/label_price" reach nested
        // labels. With no popup open or no match there, the whole scene is searched by name, and a
        // label found nowhere is skipped.
        Transform own = PopupObject == null ? null : PopupObject.transform.Find(name);
        GameObject go = own != null ? own.gameObject : GameObject.Find(name);
        if (go != null)
        {
            go.GetComponent<UILabel>().text = text;
        }
    }

    // The popup's stars, star_1 to star_3.
    void SetStars(int stars)
    {
        // Example: stars = 2 shows star_1 and star_2 and hides star_3. A missing star object is
        // skipped. PopupObject is read without a check, so this runs only while a popup is open.
        for (int i = 1; i <= 3; i++)
        {
            GameObject star = PopupObject.transform.Find("star_" + i)?.gameObject;
            star?.SetActive(i <= stars);
        }
    }

    // The loading indicator (a child of the Popup object) shows while a request or a scene load runs.
    public void setLoading(bool show)
    {
        if (loading == null)
        {
            // Searched under this component's own transform, not under PopupObject, so the
            // indicator survives ClosePopup.
            loading = transform.Find("Loading")?.gameObject;
        }
        loading?.SetActive(show);
        // GLOBAL_SM.bLoading follows the call even when no indicator object exists.
        GLOBAL_SM.bLoading = show;
    }

    void setBlBg(bool show)
    {
        if (black_bg != null)
        {
            black_bg.SetActive(show);
        }
    }

    // The open popup goes with its dark background; the next queued popup may open.
    public void ClosePopup()
    {
        // A treasure box reached while a popup showed opens once it closes.
        if (GLOBAL_SM.bTboxAni)
        {
            // bTboxAniStart is only set here, never cleared, so the treasure box's own code
            // consumes it.
            GLOBAL_SM.bTboxAniStart = true;
        }
        // The friends' help follows the message center that the lobby opened on entry.
        if (GLOBAL_SM.bshowHelp && GLOBAL_SM.popup_idx == GAME_STATE.POPUP_MESSAGECENTER)
        {
            GLOBAL_SM.bshowHelp = false;
            GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_HELP_FRIENDS);
        }
        // Destroy takes effect at the end of the frame, so PopupObject is nulled right away for
        // any check made later in the same frame.
        Destroy(PopupObject);
        PopupObject = null;
        setBlBg(false);
        // Clearing bShowpopup lets the next Draw method pass its guard. popup_idx 0 marks no
        // popup, so the message-center test above must run before it is reset.
        GLOBAL_SM.bShowpopup = false;
        GLOBAL_SM.popup_idx = 0;
        GLOBAL_SM.bTutorial_Help = false;
        // The click latches reset so the next popup accepts input from its first click.
        Game.b_PopupClick = false;
        bItemBuyClick = false;
        // The countdown label lived in the destroyed popup, so the reference is dropped with it.
        free_key_time_text = null;
    }

    // Sends again what retry_type names; another part's retry handles the types it owns.
    bool retryNet()
    {
        // Returns false once it has resent a type it owns, and true when retry_type is none of
        // them.
        switch (GLOBAL_SM.retry_type)
        {
        case GAME_STATE.NETWORK_BUYSHOP:
            {
                Dictionary<string, string> post = new Dictionary<string, string>();
                // The signed key is added only when one is held, so the post may go out without
                // it.
                if (GLOBAL_SM.NETWORK_KEY_OR != null)
                {
                    post.Add("signed_key", GLOBAL_SM.NETWORK_KEY_OR);
                }
                post.Add("device", "android");
                post.Add("userversion", VERSION_CONTROL.APP_VERSION_ANDROID.ToString());
                post.Add("target_item", GLOBAL_SM.buyshop_target_item);
                post.Add("target_id", GLOBAL_SM.buyshop_target_id);
                // CONST_VALUE.BEST_HTTP_HTTPS picks the BestHTTP coroutine over Unity's WWW form.
                // Both are given the same fields for URL.EXCHANGE.
                if (CONST_VALUE.BEST_HTTP_HTTPS)
                {
                    StartCoroutine(exchangePOST_Http(URL.EXCHANGE, post));
                }
                else
                {
                    exchangePOST(URL.EXCHANGE, post);
                }
            }
            break;
        case GAME_STATE.NETWORK_PURCHASE:
            // Resends the stored purchase data through the same completion path as the first
            // attempt.
            PurchasedComplete_Android(and_purchaseData1, and_purchaseData2);
            break;
        default:
            return true;
        }
        return false;
    }

    // The connection-lost popup: retry sends the lost request again.
    public void ConnectionLostClick(GameObject _obj)
    {
        // The tag is read before ClosePopup, because the clicked object may belong to the popup
        // being destroyed.
        string m_tag = _obj.tag;
        ClosePopup();
        if (m_tag.Equals("net_retry"))
        {
            // Only the flag is set here. The resend is left to the code that reads bRetry_net.
            GLOBAL_SM.bRetry_net = true;
        }
    }

    // The exit popup: yes quits the game.
    public void ExitClick(GameObject _obj)
    {
        string m_tag = _obj.tag;
        ClosePopup();
        if (m_tag.Equals("exit_yes"))
        {
            // Application.Quit has no effect in the editor.
            Application.Quit();
        }
    }

    // From the booster offer into the game.
    void gotoGame()
    {
        ClosePopup();
        // The indicator is raised after ClosePopup, which does not touch it, and stays up while
        // the game scene loads.
        setLoading(true);
        Singleton<SceneMng>.Instance.LoadGameScene();
    }

    // The Thanksgiving boxes' tips show while their timers run.
    public void DrawThanksTip()
    {
        if (PopupObject == null)
        {
            return;
        }
        // Each tip shows while its scLobby counter is above zero. A missing tip object is skipped.
        PopupObject.transform.Find("normalbox_tip")?.gameObject.SetActive(scLobby.m_thanks_Ntip > 0);
        PopupObject.transform.Find("specialbox_tip")?.gameObject.SetActive(scLobby.m_thanks_Stip > 0);
    }

    private WWW exchangePOST(string url, Dictionary<string, string> post)
    {
        // The indicator goes up before the request is built and stays up until the reply is
        // handled.
        setLoading(true);
        WWWForm form = new WWWForm();
        foreach (KeyValuePair<string, string> post_arg in post)
        {
            form.AddField(post_arg.Key, post_arg.Value);
        }
        // Passing a form makes WWW send a POST.
        WWW www = new WWW(url, form);
        c_util.setRequestTime();
        // The coroutine waits on the request, so the returned WWW is extra and needs no waiting by
        // the caller.
        StartCoroutine(exchangeWaitForRequest(www));
        return www;
    }

    private IEnumerator dailySpinWaitForRequest(WWW www)
    {
        yield return www;
        // Any error text becomes code 1, and the body is handed on as text. The WWW is disposed
        // only after dailySpinResult returns.
        dailySpinResult(www.error == null ? 0 : 1, www.text);
        www.Dispose();
    }

    private void dailySpinWaitForRequest(int _error, HTTPRequest https)
    {
        // On the BestHTTP path the body is read only when _error is 0. A failed request passes
        // null, which dailySpinResult returns before parsing.
        dailySpinResult(_error, _error == 0 ? https.Response.DataAsText : null);
    }

    // The coin card picked: the coins it gave, the balances after it, and the day's total popup.
    void dailySpinResult(int _error, string text)
    {
        // The busy flags clear before any branch, so error, reload and success all leave coin card
        // clicks open again.
        GLOBAL_SM.bLoading = false;
        GLOBAL_SM.bCoinCardClick = false;
        GLOBAL_SM.bConnect = false;
        setLoading(false);
        if (_error != 0)
        {
            // On error the popup stays open and no balance changes.
            c_util.connectionLost();
            return;
        }
        c_xmlLoad.getCommandXML(text);
        if (GLOBAL_SM.str_ca_Command != null)
        {
            // A command in the reply drops every queued popup for the reload popup, and this
            // returns before any balance changes.
            GLOBAL_SM.popupSequence.Clear();
            GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_RELOAD);
            ClosePopup();
            return;
        }
        c_xmlLoad.getSignedXML(text);
        int[] jewelCoin = c_xmlLoad.getExchangeXML(text);
        // Jewels are kept encoded through EncryptedPlayerPrefs while coins stay a plain int, and
        // setJewel receives the decoded value.
        GLOBAL_SM.jewelCnt = EncryptedPlayerPrefs.encryptionInt(jewelCoin[0]);
        GLOBAL_SM.coinCnt = jewelCoin[1];
        GLOBAL_SM.n_Daily_Coin_Card = c_xmlLoad.getCollectCoin2(text);
        // Example: a card of 300 after a running total of 500 makes the day's total 800. The total
        // popup queued below shows that sum.
        GLOBAL_SM.n_Total_Daily_Coin += GLOBAL_SM.n_Daily_Coin_Card;
        GLOBAL_SM.bOpenCoinCard = true;
        GLOBAL_SM.bFreeCoinCard = false;
        scLobby.setCoin(GLOBAL_SM.coinCnt);
        scLobby.setJewel(EncryptedPlayerPrefs.decodingInt(GLOBAL_SM.jewelCnt));
        // The popup closes before the total popup is queued, so the queue can open it next.
        ClosePopup();
        GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_DAILY_COIN_CARD_TOTAL);
    }

    public void DrawSuggestionCoin()
    {
        c_util.N_LOG("DrawSuggestionCoin");
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(GAME_STATE.POPUP_SUGGESTION_COIN, "01_suggestion_coin");
        this.suggestion_item_sel = 0;
        // Starts at 1 because index 0 of minishop_price has no label. Labels label_price_1 to
        // label_price_3 get the three prices through c_util.c_tostring.
        for (int i = 1; i < this.minishop_price.Length; i++)
        {
            this.SetLabel("label_price_" + i, c_util.c_tostring(this.minishop_price[i]));
        }
    }

    public void DrawSuggestionJewel()
    {
        c_util.N_LOG("DrawSuggestionJewel");
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(GAME_STATE.POPUP_SUGGESTION_JEWEL, "02_suggestion_jewel");
        this.suggestion_item_sel = 0;
        // The jewel offer shows the same minishop_price values as the coin offer.
        for (int i = 1; i < this.minishop_price.Length; i++)
        {
            this.SetLabel("label_price_" + i, c_util.c_tostring(this.minishop_price[i]));
        }
    }

    public void DrawCongratulation()
    {
        c_util.N_LOG("DrawCongratulation");
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(GAME_STATE.POPUP_CONG, "03_congratulation");
    }

    public void DrawScorepassed()
    {
        c_util.N_LOG("DrawScorepassed");
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(GAME_STATE.POPUP_SCOREPASSED, "04_scorepassed");
        this.SetLabel("label_score", c_util.c_tostring(GAME_STATE.CURRENT_SCORE));
    }

    public void DrawKeyreceved()
    {
        c_util.N_LOG("DrawKeyreceved");
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(GAME_STATE.POPUP_KEYRECEVED, "05_keyreceived");
        this.SetLabel("label_key", GLOBAL_SM.currentKeyCnt.ToString());
    }

    public void DrawNeedMoreCoinspopup()
    {
        c_util.N_LOG("DrawNeedMoreCoinspopup");
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(GAME_STATE.POPUP_NEEDMORECOINS, "06_needmorecoins");
        // shopType records which store a need-more popup leads to: 1 for coins, 3 for jewels, 2
        // for lives.
        GLOBAL_SM.shopType = 1;
    }

    public void DrawNeedMoreJewelpopup()
    {
        c_util.N_LOG("DrawNeedMoreJewelpopup");
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(GAME_STATE.POPUP_NEEDMOREJEWELS, "07_needmorejewels");
        GLOBAL_SM.shopType = 3;
    }

    public void DrawNeedMoreLivespopup()
    {
        c_util.N_LOG("DrawNeedMoreLivespopup");
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(GAME_STATE.POPUP_NEEDMORELIVES, "08_needmorelives");
        GLOBAL_SM.shopType = 2;
    }

    public void DrawUnlocknextstage()
    {
        c_util.N_LOG("DrawUnlocknextstage");
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(GAME_STATE.POPUP_UNLOCKNEXTSTAGE, "09_unlocknextstage");
        // The free key's countdown shows while one is counting down or due and not yet asked for.
        this.free_key_time_text = GameObject.Find("free_key_time");
        if (this.free_key_time_text != null)
        {
            // Example: a waiting time of -1 with bFreeKey false hides the countdown, and a waiting
            // time of 0 or more shows it.
            this.free_key_time_text.SetActive(GLOBAL_SM.m_free_key_waiting_time >= 0 || GLOBAL_SM.bFreeKey);
        }
        // The key count shows out of three, such as "2/3".
        this.SetLabel("label_key", GLOBAL_SM.currentKeyCnt + "/3");
    }

    public void DrawToBeContinuedpopup()
    {
        c_util.N_LOG("DrawToBeContinuedpopup");
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(GAME_STATE.POPUP_TOBECONTINUED, "10_tobecontinued");
    }

    public void DrawMessageCenter()
    {
        c_util.N_LOG("DrawMessageCenter");
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(GAME_STATE.POPUP_MESSAGECENTER, "11_messagecenter");
        this.setMc_item();
        this.mc_item = new List<GameObject>();
        this.cntRequest = this.cntCoin = this.cntNormal = this.cntKey_request = this.cntBooster = this.cntResponse = this.cntInvite2 = 0;
        this.keyStrBoosterRequest = null;
        this.keyStrNormal = null;
        // Every type not listed, including "normal", falls to cntNormal, so an unknown type counts
        // as a normal mail.
        for (int i = 0; this.mcModel != null && i < this.mcModel.Length; i++)
        {
            switch (this.mcModel[i].type)
            {
            case "request": this.cntRequest++; break;
            case "coin": this.cntCoin++; break;
            case "key": this.cntKey_request++; break;
            case "booster": this.cntBooster++; break;
            case "response": this.cntResponse++; break;
            default: this.cntNormal++; break;
            }
        }
        // A row a kind of mail, with its count; the row's button answers all the mails of its kind.
        this.IdxRequest = this.AddMcRow("request", this.cntRequest);
        this.IdxCoin = this.AddMcRow("coin", this.cntCoin);
        this.IdxNormal = this.AddMcRow("normal", this.cntNormal);
        this.IdxKey = this.AddMcRow("key", this.cntKey_request);
        this.IdxBooster = this.AddMcRow("booster", this.cntBooster);
        this.IdxResponse = this.AddMcRow("response", this.cntResponse);
        // The friends to invite, 49 a row.
        this.cntInvite2 = System.Math.Max(0, c_xmlLoad.inviteObj.Count - 49);
        this.IdxInvite = this.AddMcRow("invite", System.Math.Min(c_xmlLoad.inviteObj.Count, 49));
        this.IdxInvite2 = this.AddMcRow("invite2", this.cntInvite2);
        this.maxPerLine = this.mc_item.Count;
        // UIGrid.Reposition lays out the rows added above in grid order.
        GameObject.Find("Msg_Grid").GetComponent<UIGrid>().Reposition();
    }

    // The message center's row of a kind of mail, if there is any: its index in mc_item, else -1.
    int AddMcRow(string kind, int count)
    {
        if (count == 0)
        {
            return -1;
        }
        // Each kind has its own prefab, named mc_item_ plus the kind, loaded into Msg_Grid under
        // Popup.
        GameObject row = c_util.LoadScrollPopupPrefab("Msg_Grid", "Popup/ngui/mc_item_" + kind, "Popup");
        // The first UILabel found in the row receives the count.
        row.GetComponentInChildren<UILabel>().text = count.ToString();
        this.mc_item.Add(row);
        return this.mc_item.Count - 1;
    }

    public void DrawHelpFriends()
    {
        c_util.N_LOG("DrawHelpFriends");
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(GAME_STATE.POPUP_HELP_FRIENDS, "12_helpfriends");
        // The friends of the ranking, three a slot; none is chosen at first.
        this.help_Friend_slot = new List<GameObject>();
        this.Firend_help_select = new List<bool>();
        // Example: 10 friends give slots help_slot0 to help_slot3 and ten false flags. The cap of
        // 48 friends gives at most 16 slots.
        for (int i = 0; i < GLOBAL_SM.friendsModel2.Length && i < 48; i++)
        {
            if (i % 3 == 0)
            {
                this.help_Friend_slot.Add(GameObject.Find("help_slot" + i / 3));
            }
            this.Firend_help_select.Add(false);
        }
        // Found by name when the popup opens, for later use by the send button.
        this.help_txt_send = GameObject.Find("help_txt_send");
    }

    public void DrawCoinStorepopup()
    {
        c_util.N_LOG("DrawCoinStorepopup");
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(GAME_STATE.POPUP_COINSTORE, "19_coinstore");
        // COINSTORE_VALUE is read with the same index as COINSTORE_PRICE. Prices print plainly,
        // while values go through c_util.c_tostring.
        for (int i = 0; i < SHOP.COINSTORE_PRICE.Length; i++)
        {
            this.SetLabel("coinstore_" + i + "/label_price", SHOP.COINSTORE_PRICE[i].ToString());
            this.SetLabel("coinstore_" + i + "/label_value", c_util.c_tostring(SHOP.COINSTORE_VALUE[i]));
        }
    }

    public void DrawJewelStorepopup()
    {
        c_util.N_LOG("DrawJewelStorepopup");
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(GAME_STATE.POPUP_JEWELSTORE, "20_jewelstore");
    }

    public void DrawClearpopup()
    {
        c_util.N_LOG("DrawClearpopup");
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(GAME_STATE.POPUP_CLEARPOPUP, "21_clear");
        // The level's stars and score as the game left them.
        this.SetLabel("label_stage", GLOBAL_SM.select_level.ToString());
        this.SetLabel("label_score", c_util.c_tostring(GAME_STATE.CURRENT_SCORE));
        // GetStarCount is given select_level - 1, so level 1 reads index 0.
        this.SetStars(LocalGameMng.Instance.GetStarCount(GLOBAL_SM.select_level - 1));
        this.bclearShare = false;
        // The clear popup's check box, with bclearShare above starting false.
        this.icon_check = GameObject.Find("icon_check");
    }

    public void DrawPlaypopup()
    {
        c_util.N_LOG("DrawPlaypopup");
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(GAME_STATE.POPUP_PLAY, "22_play");
        // The level's missions and the stars it has.
        List<int> mission = SolitaireStorage.getMissionData(GLOBAL_SM.select_level);
        this.SetLabel("label_stage", GLOBAL_SM.select_level.ToString());
        this.SetLabel("label_time", mission[0].ToString());
        this.SetLabel("label_combo", mission[1].ToString());
        this.SetLabel("label_card", mission[2].ToString());
        // Uses the same zero-based star index as the clear popup.
        this.SetStars(LocalGameMng.Instance.GetStarCount(GLOBAL_SM.select_level - 1));
    }

    public void DrawFailpopup()
    {
        c_util.N_LOG("DrawFailpopup");
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(GAME_STATE.POPUP_FAIL, "23_fail");
        this.SetLabel("label_stage", GLOBAL_SM.select_level.ToString());
        // The fail popup reuses icon_check, so it replaces any clear popup's reference.
        this.icon_check = GameObject.Find("icon_check");
    }

    public void DrawNewItemUnlockedpopup()
    {
        c_util.N_LOG("DrawNewItemUnlockedpopup");
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(GAME_STATE.POPUP_NEW_ITEM_UNLOCKED, "24_newitemunlocked");
    }

    public void DrawMobileEventpopup()
    {
        c_util.N_LOG("DrawMobileEventpopup");
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(GAME_STATE.POPUP_MOBILE_EVENT_INFO, "Event_mobile");
        // Found by name when the popup opens, like the other event check boxes.
        this.mobile_reward_check = GameObject.Find("mobile_reward_check");
    }

    public void DrawMobileRewardpopup()
    {
        c_util.N_LOG("DrawMobileRewardpopup");
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(GAME_STATE.POPUP_MOBILE_EVENT_REWARD, "Event_mobile_reward");
    }

    public void DrawHalloweenInfopopup()
    {
        c_util.N_LOG("DrawHalloweenInfopopup");
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(GAME_STATE.POPUP_HALLOWEEN_EVENT_INFO, "Event_halloween_info");
        this.SetLabel("label_count", GLOBAL_SM.Halloween_Count.ToString());
    }

    public void DrawHalloweenRewardpopup()
    {
        c_util.N_LOG("DrawHalloweenRewardpopup");
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(GAME_STATE.POPUP_HALLOWEEN_EVENT_REWARD, "Event_halloween_reward");
        this.halloween_reward_check = GameObject.Find("halloween_reward_check");
    }

    public void DrawHalloweenPumpkinpopup()
    {
        c_util.N_LOG("DrawHalloweenPumpkinpopup");
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(GAME_STATE.POPUP_HALLOWEEN_EVENT_PUMPKIN, "Event_halloween_pumpkin");
        // The pumpkin popup shows Halloween_In_Count, while the info popup shows Halloween_Count.
        this.SetLabel("label_count", GLOBAL_SM.Halloween_In_Count.ToString());
    }

    // Also drawn over the open Thanksgiving popup when a box's answer comes.
    public void DrawThanksInfopopup()
    {
        c_util.N_LOG("DrawThanksInfopopup");
        this.CallPopup(GAME_STATE.POPUP_THANKS_EVENT_INFO, "Event_thanks_info");
        // With no bShowpopup guard, CallPopup runs here whether or not a popup is open.
        this.SetLabel("label_count", GLOBAL_SM.Thanks_Total_Count.ToString());
    }

    public void DrawThanksCardpopup()
    {
        c_util.N_LOG("DrawThanksCardpopup");
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(GAME_STATE.POPUP_THANKS_EVENT_CARD, "Event_thanks_card");
        // Shows GLOBAL_SM.Thanks_Card_Amount.
        this.SetLabel("label_count", GLOBAL_SM.Thanks_Card_Amount.ToString());
    }

    // Also drawn over the open Thanksgiving popup when a box's answer comes.
    public void DrawThanksRewardpopup()
    {
        c_util.N_LOG("DrawThanksRewardpopup");
        this.CallPopup(GAME_STATE.POPUP_THANKS_EVENT_REWARD, "Event_thanks_reward");
        // Like the info popup, this opens without checking bShowpopup.
        this.thanks_reward_check = GameObject.Find("thanks_reward_check");
    }

    public void DrawThanksClosepopup()
    {
        c_util.N_LOG("DrawThanksClosepopup");
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(GAME_STATE.POPUP_THANKS_EVENT_CLOSE, "Event_thanks_close");
    }

    public void DrawChristmasInfopopup()
    {
        c_util.N_LOG("DrawChristmasInfopopup");
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(GAME_STATE.POPUP_CHRISTMAS_EVENT_INFO, "Event_christmas_info");
        this.SetLabel("label_count", GLOBAL_SM.Christmas_Total_Count.ToString());
    }

    public void DrawChristmasCardSkinpopup()
    {
        c_util.N_LOG("DrawChristmasCardSkinpopup");
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(GAME_STATE.POPUP_CHRISTMAS_EVENT_CARD_SKIN, "Event_christmas_skin");
    }

    public void DrawChristmasJewelpopup()
    {
        c_util.N_LOG("DrawChristmasJewelpopup");
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(GAME_STATE.POPUP_CHRISTMAS_EVENT_JEWEL, "Event_christmas_jewel");
    }

    public void DrawChristmasIngame()
    {
        c_util.N_LOG("DrawChristmasIngame");
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(GAME_STATE.POPUP_CHRISTMAS_EVENT_INGAME, "Event_christmas_ingame");
        // The in-game and reward Christmas popups both show n_Christmas_Reward_amount.
        this.SetLabel("label_count", GLOBAL_SM.n_Christmas_Reward_amount.ToString());
    }

    public void DrawChristmasRewardpopup()
    {
        c_util.N_LOG("DrawChristmasRewardpopup");
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(GAME_STATE.POPUP_CHRISTMAS_EVENT_REWARD, "Event_christmas_reward");
        this.SetLabel("label_count", GLOBAL_SM.n_Christmas_Reward_amount.ToString());
    }

    public void DrawValentineDayInfo()
    {
        c_util.N_LOG("DrawValentineDayInfo");
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(GAME_STATE.POPUP_VALENTINE_INFO, "Event_valentine_info");
    }

    public void DrawDailyCoinCardInfo()
    {
        c_util.N_LOG("DrawDailyCoinCardInfo");
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(GAME_STATE.POPUP_DAILY_COIN_CARD_INFO, "27_coincard");
        // The card's price comes from SHOP and the day number from GLOBAL_SM.nDailyDay.
        this.SetLabel("label_price", SHOP.DAILY_COIN_CARD_PRICE.ToString());
        this.SetLabel("label_day", GLOBAL_SM.nDailyDay.ToString());
    }

    public void DrawDailyCoinCardTotal()
    {
        c_util.N_LOG("DrawDailyCoinCardTotal");
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(GAME_STATE.POPUP_DAILY_COIN_CARD_TOTAL, "28_coincard_total");
        // Shows the running total that dailySpinResult adds each card to.
        this.SetLabel("label_count", GLOBAL_SM.n_Total_Daily_Coin.ToString());
    }

    public void DrawSyncEventInfo()
    {
        c_util.N_LOG("DrawSyncEventInfo");
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(GAME_STATE.POPUP_SYNCEVENT_INFO, "Event_sync_info");
        this.SetLabel("label_count", GLOBAL_SM.Sync_Event_Play_Remain_Count.ToString());
    }

    public void DrawSyncEventResult()
    {
        c_util.N_LOG("DrawSyncEventResult");
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(GAME_STATE.POPUP_SYNCEVENT_RESULT, "Event_sync_result");
        // Found by name when the result popup opens.
        this.sync_reward_check = GameObject.Find("sync_reward_check");
    }

    public void DrawPatrickEventInfo()
    {
        c_util.N_LOG("DrawPatrickEventInfo");
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(GAME_STATE.POPUP_STPATRICK_INFO, "Event_patrick_info");
        // All four St. Patrick popups store their check box in the one patrick_check field, so it
        // refers to the last one opened.
        this.patrick_check = GameObject.Find("patrick_check");
    }

    public void DrawPatrickEventCard()
    {
        c_util.N_LOG("DrawPatrickEventCard");
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(GAME_STATE.POPUP_STPATRICK_CARD, "Event_patrick_card");
        this.patrick_check = GameObject.Find("patrick_check");
    }

    public void DrawPatrickEventReward()
    {
        c_util.N_LOG("DrawPatrickEventReward");
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(GAME_STATE.POPUP_STPATRICK_REWARD, "Event_patrick_reward");
        this.patrick_check = GameObject.Find("patrick_check");
    }

    public void DrawPatrickEventSkin()
    {
        c_util.N_LOG("DrawPatrickEventSkin");
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(GAME_STATE.POPUP_STPATRICK_SKIN, "Event_patrick_skin");
        this.patrick_check = GameObject.Find("patrick_check");
    }

    public void DrawComboSystemPopup()
    {
        c_util.N_LOG("DrawComboSystemPopup");
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(GAME_STATE.POPUP_COMBO_SYSTEM, "ComboSystem_popup");
        // Found by name when the combo popup opens.
        this.combo_system_check = GameObject.Find("combo_system_check");
    }

    public void DrawNewStageOpen()
    {
        c_util.N_LOG("DrawNewStageOpen");
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(GAME_STATE.POPUP_OPEN_STAGE, "NewStageOpen_popup");
        this.SetLabel("label_stage", GLOBAL_SM.max_level.ToString());
        // The flag is cleared once the popup opens, so one raised flag shows this popup once.
        GLOBAL_SM.bNewStageOpen = false;
    }

    public void DrawExitpopup()
    {
        c_util.N_LOG("DrawExitpopup");
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(GAME_STATE.POPUP_EXIT, "25_exit");
    }

    public void DrawVersionCheck()
    {
        c_util.N_LOG("DrawVersionCheck");
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(GAME_STATE.POPUP_GAMEUPDATE, "26_versioncheck");
        // A null update text is replaced by an empty string before it reaches the label.
        this.SetLabel("label_update", GLOBAL_SM.Version_Update_txt ?? "");
    }
}
