// Stand-in for the Facebook SDK for Unity (Facebook.Unity), an analytics service here: initialises at once and
// prints the app events and purchases it is asked to log.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class AppEventName
    {
        public const string SpentCredits = "fb_mobile_spent_credits";
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            Console.WriteLine("[FB] init");
            onInitComplete?.Invoke();
        }

        public static void ActivateApp()
        {
            Console.WriteLine("[FB] activate app");
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            Console.WriteLine($"[FB] event {logEvent} {valueToSum} {Describe(parameters)}");
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            Console.WriteLine($"[FB] purchase {logPurchase} {currency} {Describe(parameters)}");
        }

        static string Describe(Dictionary<string, object> parameters) =>
            parameters == null ? "" : string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
    }
}
