/*
 * Drives popups and purchase requests each frame. Update reads flags in GLOBAL_SM that other code
 * sets, runs network retry and timeout handling, answers exit input, and steps the tutorial help
 * animation by counting frames. When no popup is shown, it takes the head of popupSequence and
 * calls the matching Draw method. CallPopup sets bShowpopup and popup_idx and swaps in a newly
 * loaded popup prefab, and while bShowpopup is true Update stops before the queue. Purchase
 * results go out through a WWW or BestHTTP coroutine, and both end in IAPresultWaitForRequest,
 * which updates the jewel count and the on-screen total.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO.Compression;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Collections.Generic;
using DG.Tweening;
using game.define;
using Data.Storage;
using GameInfo = Data.Storage.GameInfo;
using BestHTTP;

public partial class scPopup : MonoBehaviour {
    //===================================================================================
    //Request.cs 원격 로컬 가져오기 재시도.

    void Update()
    {
        // retryNet's result is written back into bRetry_net, so the retry runs again every frame
        // until it returns false. Nothing else in Update runs meanwhile: no timeout check, no exit
        // handling, no queue.
        if (GLOBAL_SM.bRetry_net) {
            GLOBAL_SM.bRetry_net = retryNet();
            return;
        } else {
            // Reached only when no retry is pending. Clearing bConnectionload right after hiding
            // the loader means the connection-lost popup is drawn once, not on every frame.
            if (GLOBAL_SM.bConnectionload) {
                setLoading(false);
                GLOBAL_SM.bConnectionload = false;
                DrawConnectionlostpopup();
            }
        }
        // bConnect marks a request in flight, and bNoLoading suppresses this check. On timeout
        // StopAllCoroutines ends every coroutine running on this component, such as a pending
        // purchase poll, so a late answer cannot reach IAPresultWaitForRequest after
        // connectionLost.
        if (GLOBAL_SM.bConnect && !GLOBAL_SM.bNoLoading) {//네트웍 로딩
            if (!c_util.remainRequestTime()) {
                Debug.Log("Enter here 2222");
                StopAllCoroutines();
                c_util.connectionLost();
            }
        }
        SendAppRequests();
        // bExit is cleared before the guards, so an exit press during loading, a popup animation,
        // a scene load or the reload popup is dropped, not deferred to a later frame.
        if (GLOBAL_SM.bExit) {
            GLOBAL_SM.bExit = false;
            if (GLOBAL_SM.bLoading || bAni || GLOBAL_SM.bPopupAniStart || GLOBAL_SM.bLoadingScene) {
                return;
            }
            if (GLOBAL_SM.popup_idx == GAME_STATE.POPUP_RELOAD) {
                return;
            }
            // With a popup open, exit only closes it. Otherwise the queue is emptied first, so no
            // queued popup is drawn from this Update after the exit popup.
            if (GLOBAL_SM.bShowpopup) {
                ClosePopup();
            } else {
                if (GLOBAL_SM.popupSequence != null) {
                    GLOBAL_SM.popupSequence.Clear();
                }
                DrawExitpopup();
            }
        }

        // Tutorial help animation, counted in frames, so its speed follows the frame rate. In
        // game, every 30th frame advances tuto_idx. With page 2 active: at tuto_cnt 30 frame [1]
        // shows and tuto_idx becomes 1; at 60 frame [0] shows, tuto_idx passes 1, and both
        // tuto_idx and tuto_cnt go back to 0.
        if (GLOBAL_SM.popup_idx == GAME_STATE.POPUP_TUTORIAL_HELP) {
            if (GAME_STATE.CURRENT_STATE == GAME_STATE.INGAME) {//ingame
                tuto_cnt++;
                if (tuto_cnt % 30 == 0) {
                    if (Tutorial_help[2].activeSelf) {//애니멘이션
                        if (tuto_idx == 0) {
                            ingame_tutoable4[0]?.SetActive(false);
                            ingame_tutoable4[1]?.SetActive(true);
                        } else if (tuto_idx == 1) {
                            ingame_tutoable4[0]?.SetActive(true);
                            ingame_tutoable4[1]?.SetActive(false);
                        }
                        tuto_idx++;
                        if (tuto_idx > 1) {
                            tuto_idx = 0;
                            tuto_cnt = 0;
                        }
                    }
                    // The Length check keeps the three-frame cycle inside the array. Example:
                    // tuto_idx 0 shows [1], 1 shows [2], 2 shows [0], then the cycle and tuto_cnt
                    // reset. This cycle shares tuto_idx and tuto_cnt with the two-frame one above.
                    if (Tutorial_help[3].activeSelf && ingame_tutoable5.Length == 3) {//애니멘이션
                        if (tuto_idx == 0) {
                            ingame_tutoable5[0]?.SetActive(false);
                            ingame_tutoable5[1]?.SetActive(true);
                            ingame_tutoable5[2]?.SetActive(false);
                        } else if (tuto_idx == 1) {
                            ingame_tutoable5[0]?.SetActive(false);
                            ingame_tutoable5[1]?.SetActive(false);
                            ingame_tutoable5[2]?.SetActive(true);
                        } else if (tuto_idx == 2) {
                            ingame_tutoable5[0]?.SetActive(true);
                            ingame_tutoable5[1]?.SetActive(false);
                            ingame_tutoable5[2]?.SetActive(false);
                        }
                        tuto_idx++;
                        if (tuto_idx > 2) {
                            tuto_idx = 0;
                            tuto_cnt = 0;
                        }
                    }
                }
            } else { //Lobby
                // In the lobby the counter is never reset; every 20th frame flips bShow_tutoable,
                // making lobby_tutoable blink on and off.
                tuto_cnt++;
                if (tuto_cnt % 20 == 0) {//애니멘이션
                    bShow_tutoable = !bShow_tutoable;
                    if (lobby_tutoable != null) {
                        lobby_tutoable.SetActive(bShow_tutoable);
                    }
                }
            }
        }

        // Same frame cycles for the other tutorial help state. Here tuto_cnt rises once per frame
        // for all pages, and the element access has no null-conditional, so the referenced
        // elements must exist.
        if (GLOBAL_SM.popup_idx == GAME_STATE.POPUP_TUTO_HELP) {
            tuto_cnt++;
            if (Tutorial_help[2].activeSelf && tuto_cnt % 30 == 0) {
                if (tuto_idx == 0) {
                    ingame_tutoable4[0].SetActive(false);
                    ingame_tutoable4[1].SetActive(true);
                } else if (tuto_idx == 1) {
                    ingame_tutoable4[0].SetActive(true);
                    ingame_tutoable4[1].SetActive(false);
                }
                tuto_idx++;
                if (tuto_idx > 1) {
                    tuto_idx = 0;
                    tuto_cnt = 0;
                }
            }
            if (Tutorial_help[3].activeSelf && tuto_cnt % 30 == 0 && ingame_tutoable5.Length == 3) {
                if (tuto_idx == 0) {
                    ingame_tutoable5[0].SetActive(false);
                    ingame_tutoable5[1].SetActive(true);
                    ingame_tutoable5[2].SetActive(false);
                } else if (tuto_idx == 1) {
                    ingame_tutoable5[0].SetActive(false);
                    ingame_tutoable5[1].SetActive(false);
                    ingame_tutoable5[2].SetActive(true);
                } else if (tuto_idx == 2) {
                    ingame_tutoable5[0].SetActive(true);
                    ingame_tutoable5[1].SetActive(false);
                    ingame_tutoable5[2].SetActive(false);
                }
                tuto_idx++;
                if (tuto_idx > 2) {
                    tuto_idx = 0;
                    tuto_cnt = 0;
                }
            }
            // Pages 6, 11 and 14 blink lobby_tutoable on every 20th count. tuto_cnt is shared, so
            // a reset from a frame cycle restarts this blink count too.
            if (Tutorial_help[6].activeSelf || Tutorial_help[11].activeSelf || Tutorial_help[14].activeSelf) {
                if (tuto_cnt % 20 == 0) {
                    bShow_tutoable = !bShow_tutoable;
                    if (lobby_tutoable != null) {
                        lobby_tutoable.SetActive(bShow_tutoable);
                    }
                }
            }

        }

        // The queue advances only while no popup is shown, so a popup that sets bShowpopup holds
        // back every later entry until it closes.
        if (GLOBAL_SM.bShowpopup) {
            return;
        }

        // popupSequence is read as a FIFO: index 0 is drawn, then removed below. A null list skips
        // the queue; an empty one ends the frame.
        if (GLOBAL_SM.popupSequence != null) {
            if (GLOBAL_SM.popupSequence.Count == 0) {
                return;
            } else {
                switch (GLOBAL_SM.popupSequence[0]) {
                    case GAME_STATE.POPUP_SUGGESTION_COIN:
                        DrawSuggestionCoin();
                        break;
                    case GAME_STATE.POPUP_SUGGESTION_JEWEL:
                        DrawSuggestionJewel();
                        break;
                    case GAME_STATE.POPUP_CONG:
                        DrawCongratulation();
                        break;
                    case GAME_STATE.POPUP_SCOREPASSED:
                        DrawScorepassed();
                        break;
                    case GAME_STATE.POPUP_KEYRECEVED:
                        DrawKeyreceved();
                        break;
                    case GAME_STATE.POPUP_NEEDMORECOINS:
                        DrawNeedMoreCoinspopup();
                        break;
                    case GAME_STATE.POPUP_NEEDMOREJEWELS:
                        DrawNeedMoreJewelpopup();
                        break;
                    case GAME_STATE.POPUP_NEEDMORELIVES:
                        DrawNeedMoreLivespopup();
                        break;
                    case GAME_STATE.POPUP_UNLOCKNEXTSTAGE:
                        DrawUnlocknextstage();
                        break;
                    case GAME_STATE.POPUP_TOBECONTINUED:
                        DrawToBeContinuedpopup();
                        break;
                    case GAME_STATE.POPUP_MESSAGECENTER:
                        DrawMessageCenter();
                        break;
                    case GAME_STATE.POPUP_HELP_FRIENDS:
                        DrawHelpFriends();
                        break;
                    case GAME_STATE.POPUP_COINSTORE:
                        DrawCoinStorepopup();
                        break;
                    case GAME_STATE.POPUP_JEWELSTORE:
                        DrawJewelStorepopup();
                        break;
                    case GAME_STATE.POPUP_MAGICSHOP:
                        DrawMagicShoppopup();
                        break;
                    case GAME_STATE.POPUP_LIFESTORE:
                        DrawLifeStorepopup();
                        break;
                    case GAME_STATE.POPUP_NET:
                        DrawConnectionlostpopup();
                        break;
                    case GAME_STATE.POPUP_GAMEUPDATE:
                        DrawGameupdate();
                        break;
                    case GAME_STATE.POPUP_TUTORIAL_MAGICSHOP:
                        DrawTutorialMagicshop();
                        break;
                    case GAME_STATE.POPUP_TUTORIAL_HELP:
                        DrawTutorialHelp();
                        break;
                    case GAME_STATE.POPUP_CLEARPOPUP:
                        DrawClearpopup();
                        break;
                    case GAME_STATE.POPUP_ITEMBUY:
                        DrawItembuy();
                        break;
                    case GAME_STATE.POPUP_PLAY:
                        DrawPlaypopup();
                        break;
                    case GAME_STATE.POPUP_OPTION:
                        DrawOptionpopup();
                        break;
                    case GAME_STATE.POPUP_HELP:
                        break;
                    case GAME_STATE.POPUP_FAIL:
                        DrawFailpopup();
                        break;
                    case GAME_STATE.POPUP_NEW_ITEM_UNLOCKED:
                        DrawNewItemUnlockedpopup();
                        break;
                    case GAME_STATE.POPUP_EXIT:
                        DrawExitpopup();
                        break;
                    case GAME_STATE.POPUP_MOBILE_EVENT_INFO:
                        // Event popups also need login and the event's flag. If a check fails, the
                        // case does nothing, yet the entry is still removed below, so the popup is
                        // dropped rather than delayed.
                        if (CONST_VALUE.MOBIL_EVENT_MODE) {
                            DrawMobileEventpopup();
                        }
                        break;
                    case GAME_STATE.POPUP_MOBILE_EVENT_REWARD:
                        if (CONST_VALUE.MOBIL_EVENT_MODE) {
                            DrawMobileRewardpopup();
                        }
                        break;
                    case GAME_STATE.POPUP_HALLOWEEN_EVENT_INFO:
                        if (GLOBAL_SM.bLogin && GLOBAL_SM.Halloween_Event) {
                            DrawHalloweenInfopopup();
                        }
                        break;
                    case GAME_STATE.POPUP_HALLOWEEN_EVENT_REWARD:
                        if (GLOBAL_SM.bLogin && GLOBAL_SM.Halloween_Event) {
                            DrawHalloweenRewardpopup();
                        }
                        break;
                    case GAME_STATE.POPUP_HALLOWEEN_EVENT_PUMPKIN:
                        if (GLOBAL_SM.bLogin && GLOBAL_SM.Halloween_Event) {
                            DrawHalloweenPumpkinpopup();
                        }
                        break;
                    case GAME_STATE.POPUP_THANKS_EVENT_INFO:
                        if (GLOBAL_SM.bLogin && GLOBAL_SM.Thanks_Event) {
                            DrawThanksInfopopup();
                        }
                        break;
                    case GAME_STATE.POPUP_THANKS_EVENT_CARD:
                        if (GLOBAL_SM.bLogin && GLOBAL_SM.Thanks_Event) {
                            DrawThanksCardpopup();
                        }
                        break;
                    case GAME_STATE.POPUP_THANKS_EVENT_REWARD:
                        if (GLOBAL_SM.bLogin && GLOBAL_SM.Thanks_Event) {
                            DrawThanksRewardpopup();
                        }
                        break;
                    case GAME_STATE.POPUP_THANKS_EVENT_CLOSE:
                        if (GLOBAL_SM.bLogin && GLOBAL_SM.Thanks_Event) {
                            DrawThanksClosepopup();
                        }
                        break;
                    case GAME_STATE.POPUP_CHRISTMAS_EVENT_INFO:
                        if (GLOBAL_SM.bLogin && GLOBAL_SM.Christmas_Event) {
                            DrawChristmasInfopopup();
                        }
                        break;
                    case GAME_STATE.POPUP_CHRISTMAS_EVENT_CARD_SKIN:
                        if (GLOBAL_SM.bLogin && GLOBAL_SM.Christmas_Event) {
                            DrawChristmasCardSkinpopup();
                        }
                        break;
                    case GAME_STATE.POPUP_CHRISTMAS_EVENT_JEWEL:
                        if (GLOBAL_SM.bLogin && GLOBAL_SM.Christmas_Event) {
                            DrawChristmasJewelpopup();
                        }
                        break;
                    case GAME_STATE.POPUP_CHRISTMAS_EVENT_INGAME:
                        if (GLOBAL_SM.bLogin && GLOBAL_SM.Christmas_Event) {
                            DrawChristmasIngame();
                        }
                        break;
                    case GAME_STATE.POPUP_CHRISTMAS_EVENT_REWARD:
                        if (GLOBAL_SM.bLogin && GLOBAL_SM.Christmas_Event) {
                            DrawChristmasRewardpopup();
                        }
                        break;
                    case GAME_STATE.POPUP_RELOAD:
                        DrawReloadpopup();
                        break;
                    case GAME_STATE.POPUP_VALENTINE_INFO:
                        DrawValentineDayInfo();
                        break;
                    case GAME_STATE.POPUP_DAILY_COIN_CARD_INFO:
                        if (GLOBAL_SM.bLogin && CONST_VALUE.DAILY_COIN_CARD) {
                            DrawDailyCoinCardInfo();
                        }
                        break;
                    case GAME_STATE.POPUP_DAILY_COIN_CARD_TOTAL:
                        if (GLOBAL_SM.bLogin && CONST_VALUE.DAILY_COIN_CARD) {
                            DrawDailyCoinCardTotal();
                        }
                        break;
                    case GAME_STATE.POPUP_SYNCEVENT_INFO:
                        if (GLOBAL_SM.bLogin && CONST_VALUE.SYNC_EVENT_MODE && GLOBAL_SM.Sync_Event) {
                            DrawSyncEventInfo();
                        }
                        break;
                    case GAME_STATE.POPUP_SYNCEVENT_RESULT:
                        if (GLOBAL_SM.bLogin && CONST_VALUE.SYNC_EVENT_MODE && GLOBAL_SM.Sync_Event) {
                            DrawSyncEventResult();
                        }
                        break;
                    case GAME_STATE.POPUP_GIFTSHOP_INFO:
                        break;
                    case GAME_STATE.POPUP_STPATRICK_INFO:
                        if (GLOBAL_SM.bLogin && CONST_VALUE.STPATRICK_EVENT_MODE && GLOBAL_SM.Patrick_Event) {
                            DrawPatrickEventInfo();
                        }
                        break;
                    case GAME_STATE.POPUP_STPATRICK_CARD:
                        if (GLOBAL_SM.bLogin && CONST_VALUE.STPATRICK_EVENT_MODE && GLOBAL_SM.Patrick_Event) {
                            DrawPatrickEventCard();
                        }
                        break;
                    case GAME_STATE.POPUP_STPATRICK_REWARD:
                        if (GLOBAL_SM.bLogin && CONST_VALUE.STPATRICK_EVENT_MODE && GLOBAL_SM.Patrick_Event) {
                            DrawPatrickEventReward();
                        }
                        break;
                    case GAME_STATE.POPUP_STPATRICK_SKIN:
                        if (GLOBAL_SM.bLogin && CONST_VALUE.STPATRICK_EVENT_MODE && GLOBAL_SM.Patrick_Event) {
                            DrawPatrickEventSkin();
                        }
                        break;
                    case GAME_STATE.POPUP_COMBO_SYSTEM:
                        if (GLOBAL_SM.bLogin && CONST_VALUE.COMBO_TEXT_SYSTEM) {
                            DrawComboSystemPopup();
                        }
                        break;
                    case GAME_STATE.POPUP_INGAME_HELP:
                        DrawIngameHelp();
                        break;
                    case GAME_STATE.POPUP_RATING:
                        DrawRating();
                        break;
                    case GAME_STATE.POPUP_OPEN_STAGE:
                        DrawNewStageOpen();
                        break;
                }

                // Runs for every dequeued value, including POPUP_HELP, POPUP_GIFTSHOP_INFO and
                // values without a case, none of which draw anything. At most one entry is handled
                // per frame.
                GLOBAL_SM.popupSequence.RemoveAt(0);
            }
        }
    }

    /// <summary>
    /// Rebuilds mcModel from the parsed XML rows in c_xmlLoad.obj3. When s_numOfMail is zero or
    /// less, mcModel stays null, not an empty array, so readers must check for null. obj3 needs at
    /// least s_numOfMail rows, and each needs every key used here except target_box, or the indexer
    /// throws.
    /// </summary>
    public void setMc_item() {
        mcModel = null;
        if (GLOBAL_SM.s_numOfMail > 0) {
            mcModel = new GameInfo.MessageCenterData[GLOBAL_SM.s_numOfMail];
            c_util.N_LOG("GlobalLobby.s_numOfMai=" + GLOBAL_SM.s_numOfMail);
            for (int i = 0; i < GLOBAL_SM.s_numOfMail; i++) {
                string target_box = null;
                // target_box is optional per row and is passed as null when the key is absent.
                if (c_xmlLoad.obj3[i].ContainsKey("target_box")) {
                    target_box = c_xmlLoad.obj3[i]["target_box"];//since 1.1.5
                }
                mcModel[i] = new GameInfo.MessageCenterData(c_xmlLoad.obj3[i]["senduid"], c_xmlLoad.obj3[i]["recvuid"],
                    c_xmlLoad.obj3[i]["type"], c_xmlLoad.obj3[i]["fb_name"], c_xmlLoad.obj3[i]["fb_fname"],
                    c_xmlLoad.obj3[i]["fb_imgsrc"], target_box);
            }
        }
    }

    #region IAP - 게임이 끊어짐
    private void ReqInApp(string url, System.Collections.Generic.Dictionary<string, string> post) {
    }

    #endregion

    /// <summary>
    /// A null encoding falls back to UTF-8. Example: "AB" gives bytes 0x41 0x42, which encode to
    /// "QUI=".
    /// </summary>
    public static string Base64Encoding(string EncodingText, Encoding oEncoding = null) {
        if (oEncoding == null) {
            oEncoding = Encoding.UTF8;   // 인코딩이 null일 경우 UTF-8로 지정
        }

        byte[] bytes = oEncoding.GetBytes(EncodingText);   // 원하는 인코딩 형태로 바이트배열화

        return Convert.ToBase64String(bytes);
    }

    /// <summary>
    /// The inverse of Base64Encoding, and it round-trips only with the same encoding on both sides.
    /// Convert.FromBase64String throws FormatException for text that is not valid Base64.
    /// </summary>
    public static string Base64Decoding(string DecodingText, Encoding oEncoding = null) {
        if (oEncoding == null) {
            oEncoding = Encoding.UTF8;   // 인코딩이 null일 경우 UTF-8로 지정
        }

        byte[] bytes = Convert.FromBase64String(DecodingText);

        return oEncoding.GetString(bytes);
    }

    /// <summary>
    /// Marks the pending network action as a purchase so that a retry knows what to resend, then
    /// handles the answer as the BestHTTP path does.
    /// </summary>
    private IEnumerator IAPresultPOST(string url, System.Collections.Generic.Dictionary<string, string> post) {
        GLOBAL_SM.retry_type = GAME_STATE.NETWORK_PURCHASE;
        // Every dictionary entry becomes a form field, so the POST carries exactly the keys the
        // caller supplied.
        WWWForm form = new WWWForm();
        foreach (System.Collections.Generic.KeyValuePair<string, string> post_arg in post) {
            form.AddField(post_arg.Key, post_arg.Value);
        }
        WWW www = new WWW(url, form);
        c_util.N_LOG("test IAP22222223333");
        // Called after the request starts. Update then compares against the request time through
        // c_util.remainRequestTime while bConnect is set.
        c_util.setRequestTime();
        yield return www;
        // Any WWW error maps to 1 and success to 0, matching the integer codes
        // IAPresultWaitForRequest expects. The body text is passed even on error, and the WWW
        // object is disposed only after the handler returns.
        IAPresultWaitForRequest(www.error == null ? 0 : 1, www.text);
        www.Dispose();
    }

    /// <summary>
    /// BestHTTP version of the same request, with the same retry_type marking.
    /// </summary>
    private IEnumerator IAPresultPOST_Http(string url, System.Collections.Generic.Dictionary<string, string> post) {
        GLOBAL_SM.retry_type = GAME_STATE.NETWORK_PURCHASE;
        c_util.N_LOG("test IAPresultPOST_Http : " + url);

        HTTPRequest webHttp = new HTTPRequest(new Uri(url), HTTPMethods.Post);

        foreach (System.Collections.Generic.KeyValuePair<string, string> post_arg in post) {
            Debug.Log("post_arg.Key=" + post_arg.Key);
            Debug.Log("post_arg.Value=" + post_arg.Value);

            webHttp.AddField(post_arg.Key, post_arg.Value);
        }

        // Send starts the request without blocking. The loop then polls every 0.1 s, because in
        // BestHTTP the Finished state and every failure or timeout state sort after the
        // in-progress states.
        webHttp.Send();
        c_util.setRequestTime();
        while (webHttp.State < HTTPRequestStates.Finished) {
            yield return new WaitForSeconds(0.1f);
        }
        // Https_State turns the request's end state into the handler's code, where 0 means
        // success. Response is null when no answer came, so the text is then null.
        IAPresultWaitForRequest(c_util.Https_State(webHttp), webHttp.Response?.DataAsText);
    }

    /// <summary>
    /// Only the first element returned by getExchangeXML2 is used. Logged in, the server's number
    /// replaces the local count. As a guest it is added to the decoded local count and saved: 10
    /// held plus 5 received gives 15, stored encrypted.
    /// </summary>
    void IAPresultWaitForRequest(int _error, string text) {
        if (_error == 0) {
            c_util.N_LOG("result Ok!: " + text);
            int[] jewel_point = new int[2];
            jewel_point = c_xmlLoad.getExchangeXML2(text);
            if (GLOBAL_SM.bLogin) {
                GLOBAL_SM.jewelCnt = EncryptedPlayerPrefs.encryptionInt(jewel_point[0]);//서버에서 준 보석 갯수만 셋팅시킴.
            } else {
                GLOBAL_SM.jewelCnt = EncryptedPlayerPrefs.encryptionInt(EncryptedPlayerPrefs.decodingInt(GLOBAL_SM.jewelCnt) + jewel_point[0]);
                c_data.saveLocalGameData();
            }
            // The listed states count as in game and refresh the in-game top bar; every other
            // state updates the lobby total with the decoded count.
            if (GAME_STATE.CURRENT_STATE != GAME_STATE.INGAME && GAME_STATE.CURRENT_STATE != GAME_STATE.MESSAGECONTINUE
                && GAME_STATE.CURRENT_STATE != GAME_STATE.MESSAGECHANCEBOMB && GAME_STATE.CURRENT_STATE != GAME_STATE.NODROP
                                ) {
                scLobby.setJewel(EncryptedPlayerPrefs.decodingInt(GLOBAL_SM.jewelCnt));
            } else {
                Game.topJewelSetting();
            }
            // Clearing bConnect ends the timeout check in Update for this request; the sound plays
            // only when effects are on.
            GLOBAL_SM.bConnect = false;
            GLOBAL_SM.bConnectInit = false;
            if (GLOBAL_SM.EFF_ON) {
                AudioController.Play(SOUND_TYPE.COMMON_EFF6);
            }
            setLoading(false);
        } else {
            UnityEngine.Debug.Log("_error = " + _error);
            setLoading(false);
            GLOBAL_SM.bConnect = false;
            GLOBAL_SM.bConnectInit = false;
            c_util.connectionLost();
        }
    }

    //=============================================================================
    //Popup GameObject 생성 해줌.
    //idx= 팝업 내 분기 기준값
    public void CallPopup(int idx, string filename) {/* 로드 되지않은 팝업일 경우 로드 시킴 */
        // bShowpopup is set first, which stops Update from drawing queued popups while this one is
        // open. popup_idx records which branch the new popup shows.
        GLOBAL_SM.bShowpopup = true;
        if (GLOBAL_SM.EFF_ON) {
            AudioController.Play(SOUND_TYPE.COMMON_EFF3);
        }
        GLOBAL_SM.popup_idx = idx;
        // Any popup already open is destroyed, so only one PopupObject exists at a time; the new
        // prefab is loaded from "Popup/ngui/" plus the given file name.
        Destroy(PopupObject);
        PopupObject = null;

        PopupObject = c_util.LoadPopupPrefab("Popup", "Popup/ngui/" + filename, "Popup");
        c_util.popupAniStart(PopupObject, true);//팝업 나타나는 애니.

        // The backdrop is found by name on the first call and cached in black_bg for later popups.
        // bItemBuyClick is reset for each new popup.
        if (black_bg == null)
            black_bg = GameObject.Find("black_bg_popup");
        setBlBg(true);
        bItemBuyClick = false;
    }
}
