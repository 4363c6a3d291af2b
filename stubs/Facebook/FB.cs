// Stand-in for the Facebook SDK for Unity (Facebook.Unity), an analytics and social service here: initialises at
// once and prints the app events and purchases it is asked to log; its request dialog sends to the friends it is
// given, with no one to ask, and answers with a request id of its own.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public interface IAppRequestResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
        string RequestID { get; }
        IEnumerable<string> To { get; }
    }

    public delegate void FacebookDelegate<T>(T result);

    class AppRequestResult : IAppRequestResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
        public string RequestID { get; set; }
        public IEnumerable<string> To { get; set; }
    }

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

        static int requests;

        // The request dialog: sent to the friends given; none given is a cancelled dialog.
        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null,
            IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "",
            FacebookDelegate<IAppRequestResult> callback = null)
        {
            var friends = (to ?? Enumerable.Empty<string>()).Where(uid => !string.IsNullOrEmpty(uid)).ToList();
            var result = new AppRequestResult { Cancelled = friends.Count == 0, To = friends };
            if (!result.Cancelled)
            {
                result.RequestID = (++requests).ToString();
                result.RawResult = "{\"request\":\"" + result.RequestID + "\",\"to\":\"" + string.Join(",", friends) + "\"}";
            }
            Console.WriteLine($"[FB] app request \"{message}\" to {string.Join(",", friends)}: " + (result.RawResult ?? "cancelled"));
            callback?.Invoke(result);
        }

        static string Describe(Dictionary<string, object> parameters) =>
            parameters == null ? "" : string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
    }
}
