// Stand-in for the GameAnalytics SDK for Unity (GameAnalyticsSDK), an analytics service here: prints what it is
// asked to record.
using System;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public class GameAnalytics : MonoBehaviour
    {
        public static void Initialize()
        {
            Console.WriteLine("[GameAnalytics] initialize");
        }

        public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
        {
            Console.WriteLine($"[GameAnalytics] business {currency} {amount} {itemType} {itemId} {cartType}");
        }
    }
}
