using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // Drives the host's LobbyScene2 as a player would.
    static class Lobby
    {
        // Loads the lobby afresh; the daily bonus is marked as taken today unless a test wants it.
        public static void Load(bool dailyBonusTaken = true)
        {
            if (dailyBonusTaken)
                Singleton<UserDataManager>.Instance.AttenDateTime.Value = DateTime.Now;
            Run("scene LobbyScene2");
            Run("wait 0.1");
        }

        // No-ads not bought: a purchase in a test is undone, and interstitials are on again.
        public static void UndoNoAds()
        {
            Singleton<UserDataManager>.Instance.PurchaseNoads.Value = false;
            Singleton<UserDataManager>.Instance.Save();
            Singleton<AdNetworkManager>.Instance.EnableInterstitial.Value = true;
        }

        // Local progress with the given stars for levels 1, 2, ...
        public static Dictionary<int, Dictionary<string, int>> Cleared(params int[] stars) =>
            stars.Select((star, level) => (star, level)).ToDictionary(x => x.level, x => new Dictionary<string, int> { { "star", x.star } });

        public static void Run(string command) => Assert.Equal("", Host.Execute(command));

        public static void Click(string path) => Run("click " + path);

        public static bool Shown(string path) => Host.Find(path) != null;

        public static string TextOf(string path) => Host.Find(path).GetComponent<Text>().text;

        // What the program printed while the action ran (the stand-ins of device and ad services print).
        public static string Printed(Action action)
        {
            var saved = Console.Out;
            var writer = new StringWriter();
            Console.SetOut(writer);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(saved);
            }
            return writer.ToString();
        }

        // Lets simulated time pass until a reward ad is ready (ads reload some seconds after one was shown).
        public static void WaitForRewardAd()
        {
            for (int i = 0; i < 30 && !Singleton<AdNetworkManager>.Instance.IsLoadedReward.Value; i++)
                Run("wait 1");
            Assert.True(Singleton<AdNetworkManager>.Instance.IsLoadedReward.Value);
        }

        // An address on this machine where nothing listens (a free port).
        public static string FreeAddress()
        {
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            var port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return "http://localhost:" + port + "/";
        }

        // Runs a class's start-up hook (its [RuntimeInitializeOnLoadMethod] RuntimeInit) again, as a new start would.
        public static void RunRuntimeInit(Type type) =>
            type.GetMethod("RuntimeInit", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);

        public static int ActiveChildren(string path) =>
            Host.Find(path).transform.Cast<Transform>().Count(t => t.gameObject.activeSelf);
    }
}
