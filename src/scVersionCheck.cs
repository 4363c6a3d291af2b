/*
 * Runs the startup version check against the server and handles retries through shared GLOBAL_SM
 * flags. Start calls VersionCheck when bVersionCheck is set. VersionCheck posts the signed key,
 * the device and the app version, using BestHTTP or WWW depending on CONST_VALUE.BEST_HTTP_HTTPS.
 * Both paths pass the response to c_xmlLoad, then either draw the update popup or close it. Update
 * watches bRetry_net and stores retryNet's result back into it; each attempt raises
 * nVersionChekCount. The scPopup loading indicator covers each request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BestHTTP;
using game.define;

public class scVersionCheck : MonoBehaviour
{
    /// <summary>
    /// The scene object named Popup, looked up once in Start. Its scPopup component drives the
    /// loading indicator, the update dialog and closing.
    /// </summary>
    private GameObject c_pop;

    private void Start()
    {
        this.c_pop = GameObject.Find("Popup");

        if (GLOBAL_SM.bVersionCheck)
        {
            VersionCheck();
        }
    }

    private bool retryNet()
    {
        // VersionCheck raises the count to 1 and the first retry raises it to 2. The next call
        // with bRetry_net still set lands here: it gives up, closes the popup and resets the
        // count, so at most one retry is sent.
        if(GLOBAL_SM.nVersionChekCount > 1)
        {
            GLOBAL_SM.bConnect = false;
            GLOBAL_SM.bConnectInit = false;
            GLOBAL_SM.bShowpopup = false;
            onVersionUpdateCloseClick();
            GLOBAL_SM.nVersionChekCount = 0;
            return false;
        }

        switch (GLOBAL_SM.retry_type)
        {
            // Only the version check is sent again here; any other value returns true and leaves
            // the retry flag set.
            case GAME_STATE.NETWORK_VERSION_CHECK:
                {
                    // Repeats VersionCheck's request. The false return below clears bRetry_net, so
                    // Update does not send it again while it is in flight.
                    this.c_pop.GetComponent<scPopup>().setLoading(true);

                    GLOBAL_SM.nVersionChekCount++;
                    GLOBAL_SM.retry_type = GAME_STATE.NETWORK_VERSION_CHECK;

                    Dictionary<string, string> dicPost = new Dictionary<string, string>();

                    if (GLOBAL_SM.NETWORK_KEY_OR != null)
                    {
                        dicPost.Add("signed_key", GLOBAL_SM.NETWORK_KEY_OR);
                    }
                    dicPost.Add("device", "android");
                    dicPost.Add("userversion", VERSION_CONTROL.APP_VERSION_ANDROID.ToString());

                    if(CONST_VALUE.BEST_HTTP_HTTPS)
                    {
                        StartCoroutine(this.VersionCheckPOST_Http(URL.VERSION_CHECK, dicPost));
                    }
                    else
                    {
                        VersionCheckPOST(URL.VERSION_CHECK, dicPost);
                    }
                }
                break;
            default:
                return true;
        }

        return false;
    }

    private void Update()
    {
        if (GLOBAL_SM.bRetry_net == true)
        {
            // Runs at most one retry step per frame.
            GLOBAL_SM.bRetry_net = retryNet();

            return;
        }
    }

    public void VersionCheck()
    {
        this.c_pop.GetComponent<scPopup>().setLoading(true);

        GLOBAL_SM.nVersionChekCount++;
        GLOBAL_SM.retry_type = GAME_STATE.NETWORK_VERSION_CHECK;

        Dictionary<string, string> dicPost = new Dictionary<string, string>();

        if (GLOBAL_SM.NETWORK_KEY_OR != null)
        {
            dicPost.Add("signed_key", GLOBAL_SM.NETWORK_KEY_OR);
        }
        dicPost.Add("device", "android");
        dicPost.Add("userversion", VERSION_CONTROL.APP_VERSION_ANDROID.ToString());

        if(CONST_VALUE.BEST_HTTP_HTTPS)
        {
            StartCoroutine(this.VersionCheckPOST_Http(URL.VERSION_CHECK, dicPost));
        }
        else
        {
            VersionCheckPOST(URL.VERSION_CHECK, dicPost);
        }
    }

    /// <summary>
    /// Posts the fields as a form. The response is handled by the coroutine started here.
    /// </summary>
    private WWW VersionCheckPOST(string url, Dictionary<string, string> post)
    {
        WWWForm form = new WWWForm();

        foreach (KeyValuePair<string, string> post_arg in post)
        {
            form.AddField(post_arg.Key, post_arg.Value);
        }

        WWW www = new WWW(url, form);
        StartCoroutine(VersionCheckWaitForRequest(www));

        return www;
    }

    private System.Collections.IEnumerator VersionCheckPOST_Http(string url, Dictionary<string, string> post)
    {
        var webHttp = new HTTPRequest(new Uri(url), HTTPMethods.Post);
        foreach (KeyValuePair<string, string> post_arg in post)
        {
            webHttp.AddField(post_arg.Key, post_arg.Value);
        }
        webHttp.Send();

        // Polls every 0.1 seconds. BestHTTP orders Error, Aborted and the timeout states after
        // Finished, so failures also end the loop.
        while (  webHttp.State < HTTPRequestStates.Finished )
            yield return new WaitForSeconds( 0.1f );

        // c_util.Https_State turns the finished request into a code, and 0 takes the success
        // branch below.
        this.VersionCheckWaitForRequest ( c_util.Https_State ( webHttp ) , webHttp );
    }

    private void VersionCheckWaitForRequest(int _error , HTTPRequest https)
    {
        if (_error == 0)
        {
            c_util.N_LOG("start Ok!: " + https.Response.DataAsText);
            c_xmlLoad.getVersionCheckXML(https.Response.DataAsText);

            GLOBAL_SM.bConnect = false;
            GLOBAL_SM.bConnectInit = false;

            // GAME_VERSION_ZERO leads to the update dialog. Any other value closes the popup and
            // ends the check, setting retry_type to NETWORK_LOGIN.
            if (GLOBAL_SM.Version_Update_Check == GAME_STATE.GAME_VERSION_ZERO)
            {
                this.c_pop.GetComponent<scPopup>().DrawVersionCheck();
            }
            else
            {
                onVersionUpdateCloseClick();
            }
        }
        else
        {
            // A failed request may have no Response, so the log falls back to the request state.
            c_util.N_LOG("VersionCheckWaitForRequest!: " + (https.Response != null ? https.Response.DataAsText : https.State.ToString()));
            GLOBAL_SM.bConnect = false;
            GLOBAL_SM.bConnectInit = false;
            GLOBAL_SM.bShowpopup = false;
            c_util.connectionLost();
        }

        // Runs after either branch, so the loading indicator is hidden on success and on failure
        // alike.
        this.c_pop.GetComponent<scPopup>().setLoading(false);        
    }
    private System.Collections.IEnumerator VersionCheckWaitForRequest(WWW www)
    {
        // Yielding the WWW suspends the coroutine until the download completes or fails.
        yield return www;

        if (www.error == null)
        {
            c_util.N_LOG("start Ok!: " + www.text);
            c_xmlLoad.getVersionCheckXML(www.text);

            // The WWW is disposed only after its text has been parsed.
            www.Dispose();

            GLOBAL_SM.bConnect = false;
            GLOBAL_SM.bConnectInit = false;

            if (GLOBAL_SM.Version_Update_Check == GAME_STATE.GAME_VERSION_ZERO)
            {
                this.c_pop.GetComponent<scPopup>().DrawVersionCheck();
            }
            else
            {
                onVersionUpdateCloseClick();
            }
        }
        else
        {
            c_util.N_LOG("VersionCheckWaitForRequest!: " + www.error);
            www.Dispose();
            GLOBAL_SM.bConnect = false;
            GLOBAL_SM.bConnectInit = false;
            GLOBAL_SM.bShowpopup = false;
            c_util.connectionLost();
        }

        this.c_pop.GetComponent<scPopup>().setLoading(false);
    }

    private void onVersionUpdateClick()
    {
        c_util.N_LOG("onVersionUpdateClick");

        // Ignored while a connection is flagged as active.
        if (GLOBAL_SM.bConnect)
        {
            return;
        }

        // Opens the store page that matches CONST_VALUE.GamePlatformType; any other platform type
        // does nothing.
        if (CONST_VALUE.GamePlatformType == CONST_VALUE.PlatformType.Android)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.dorteria.solitaire");
        }
        else if(CONST_VALUE.GamePlatformType == CONST_VALUE.PlatformType.Amazon)
        {
            Application.OpenURL("amzn://apps/android?p=com.dorteria.solitaire");    
        }
    }

    /// <summary>
    /// Clearing bVersionCheck makes any later Start skip the check.
    /// </summary>
    private void onVersionUpdateCloseClick()
    {
        this.c_pop.GetComponent<scPopup>().ClosePopup();
        GLOBAL_SM.bVersionCheck = false;
        GLOBAL_SM.retry_type = GAME_STATE.NETWORK_LOGIN;
    }
}
