using System;
using System.Linq;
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
            Host.Start();
            if (dailyBonusTaken)
                Singleton<UserDataManager>.Instance.AttenDateTime.Value = DateTime.Now;
            Run("scene LobbyScene2");
            Run("wait 0.1");
        }

        public static void Run(string command) => Assert.Equal("", Host.Execute(command));

        public static void Click(string path) => Run("click " + path);

        public static bool Shown(string path) => Host.Find(path) != null;

        public static string TextOf(string path) => Host.Find(path).GetComponent<Text>().text;

        public static int ActiveChildren(string path) =>
            Host.Find(path).transform.Cast<Transform>().Count(t => t.gameObject.activeSelf);
    }
}
