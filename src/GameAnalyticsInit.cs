/*
 * At load, creates the GameAnalytics prefab from Resources and keeps it across scene changes;
 * Start initializes the SDK.
 */
using GameAnalyticsSDK;
using UnityEngine;

public class GameAnalyticsInit : MonoBehaviour
{
    [RuntimeInitializeOnLoadMethod]
    static void RuntimeInit()
    {
        var script = Resources.Load("GameAnalytics/GameAnalytics");
        // If the asset is missing, nothing is created.
        if (script != null)
        {
            var iglo = Instantiate(script);
            DontDestroyOnLoad(iglo);
        }
    }

    // Use this for initialization
    void Start()
    {
        GameAnalytics.Initialize();
    }
}
