// Stand-in for the sign-in (a sign-in service, done by the older loading scene, which is not in the tree): asked
// by the settings popup's log in (CURRENT_STATE 9) it takes the signed key, the player and the ranking from the game
// server's friends list (and the player's mails, the friends to invite and St Patrick's day) and leaves them where
// the lobby reads a sign-in (GLOBAL_SM, c_xmlLoad); with no server the player stays a guest and the lobby shows the
// connection lost; log out (state 10) makes the player a guest again.
// Either way the lobby is loaded next.
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Xml.Linq;
using Data.Storage.GameInfo;
using game.define;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
    public static class SignIn
    {
        static readonly HttpClient client = new HttpClient();

        // The keys of a ranking row that the lobby reads.
        static readonly string[] RowKeys =
        {
            "coin", "experience", "fb_credit", "fb_fname", "fb_imgsrc", "fb_name", "game_level", "jewel", "level_zone", "life",
            "life_reward_date", "max_life", "mid", "star_point", "start_unix_time", "total_play", "total_spend", "uid", "wdate",
            "waiting", "sendable",
        };

        // The loading scene with a log in or out asked: done, then the lobby.
        public static void OnLoadingScene()
        {
            if (GAME_STATE.CURRENT_STATE == 9)
                In();
            else if (GAME_STATE.CURRENT_STATE == 10)
                Out();
            else
                return;
            SceneManager.LoadScene("LobbyScene");
        }

        public static void In()
        {
            XElement answer;
            try
            {
                answer = XDocument.Parse(client.GetStringAsync(URL.FRIENDS_LIST).Result).Root;
            }
            catch (System.Exception e)
            {
                Debug.Log("[SignIn] no game server: " + e.InnerException?.Message);
                GAME_STATE.CURRENT_STATE = 0;
                c_util.connectionLost();
                return;
            }
            var rows = answer.Elements("row")
                .Select(row => RowKeys.ToDictionary(key => key, key => row.Element(key)?.Value ?? "0"))
                .ToList();
            var me = rows.First(row => row["uid"] == answer.Element("uid").Value);
            GLOBAL_SM.myInfo = new UserInfoData("0", me["game_level"], me["coin"], answer.Element("dailyspin").Value,
                answer.Element("dailyspin_leftTime").Value, answer.Element("days").Value, "0", "0", me["fb_fname"], me["fb_imgsrc"],
                me["fb_name"], "0", me["game_level"], me["jewel"], me["level_zone"], me["life"], "0", "0", me["max_life"], "0", "0",
                "1", me["star_point"], "0", "0", "0", me["uid"], "0", "0", "0", "0");
            c_xmlLoad.obj = answer.Elements().Where(e => !e.HasElements).ToDictionary(e => e.Name.LocalName, e => e.Value);
            c_xmlLoad.obj2 = rows;
            c_xmlLoad.obj3 = answer.Elements("mail").Select(Values).ToList();
            GLOBAL_SM.s_numOfMail = c_xmlLoad.obj3.Count;
            c_xmlLoad.STDObj = Values(answer.Element("std_event"));
            c_xmlLoad.inviteObj = answer.Elements("invite").Select(Values).ToList();
            c_xmlLoad.keySenderObj = Enumerable.Range(0, CONST_VALUE.MAX_LEVEL_ZONE + 1).Select(_ => new List<Dictionary<string, string>>()).ToList();
            c_xmlLoad.rankInfoObj = new Dictionary<int, List<Dictionary<string, string>>>();
            GLOBAL_SM.s_numOfRankinList = rows.Count;
            GLOBAL_SM.friendsTime = null;
            GLOBAL_SM.NETWORK_KEY_OR = answer.Element("signed_key").Value;
            GLOBAL_SM.bLogin = GLOBAL_SM.bLogin_pre = true;
            Debug.Log("[SignIn] signed in as " + me["fb_name"]);
        }

        // An element's children, by name.
        static Dictionary<string, string> Values(XElement element) => element.Elements().ToDictionary(e => e.Name.LocalName, e => e.Value);

        public static void Out()
        {
            GLOBAL_SM.bLogin = GLOBAL_SM.bLogin_pre = false;
            GLOBAL_SM.NETWORK_KEY_OR = null;
            GLOBAL_SM.s_numOfRankinList = 0;
            GAME_STATE.CURRENT_STATE = 0;
            c_data.loadLocalGameData();
            Debug.Log("[SignIn] signed out");
        }
    }
}
