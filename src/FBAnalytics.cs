/*
 * Activates the Facebook SDK before the first scene and again each time the app resumes. Static
 * helpers log purchases, spent credits and level start, success and failure with one parameter
 * each.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UniRx;

public static class FBAnalytics
{
    /// <summary>
    /// BeforeSceneLoad makes the activation run before any scene's objects start.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void RuntimeInit()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp(); 
        }
        else
        {
            // ActivateApp is passed as the Init callback, so activation happens only after
            // initialization completes.
            FB.Init(FB.ActivateApp);
        }
        // Only a resume (pauseStatus false) activates again; pausing does nothing. This
        // subscription is never disposed and lasts for the app's lifetime.
        Observable.EveryApplicationPause()
            .Subscribe(pauseStatus =>
            {
                if (!pauseStatus)
                {
                    if (FB.IsInitialized)
                    {
                        FB.ActivateApp(); 
                    }
                    else
                    {
                        FB.Init(FB.ActivateApp);
                    }
                }
            });
    }
    /// <summary>
    /// Like every Log method here, this returns without logging while the SDK is not initialized,
    /// so such events are dropped.
    /// </summary>
    public static void LogPurchase(float amount, string currency, string packagename)
    {
        if (!FB.IsInitialized)
            return;
	    
        var dic = new Dictionary<string, object>();
        dic["packagename"] = packagename;
        FB.LogPurchase(amount, currency, dic);
    }

    /// <summary>
    /// Sent as the standard SpentCredits event, with amount as the event's value.
    /// </summary>
    public static void LogSpent(int amount, string itemname)
    {
        if (!FB.IsInitialized)
            return;
        var dic = new Dictionary<string, object>();
        dic["itemname"] = itemname;
        FB.LogAppEvent(
            AppEventName.SpentCredits,
            amount,
            dic);
    }
	
    public static void LogLevelStart(int level)
    {
        if (!FB.IsInitialized)
            return;
        var dic = new Dictionary<string, object>();
        dic["level"] = level;
        FB.LogAppEvent(
            "level_start",
            parameters: dic);
    }

    public static void LogLevelSuccess(int level)
    {
        if (!FB.IsInitialized)
            return;
        var dic = new Dictionary<string, object>();
        dic["level"] = level;
        FB.LogAppEvent(
            "level_success",
            parameters: dic);
    }
	
    public static void LogLevelFailed(int level)
    {
        if (!FB.IsInitialized)
            return;
        var dic = new Dictionary<string, object>();
        dic["level"] = level;
        FB.LogAppEvent(
            "level_failed",
            parameters: dic);
    }
}
