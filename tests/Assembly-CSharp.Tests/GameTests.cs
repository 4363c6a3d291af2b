using System.Collections.Generic;
using game.define;
using UnityEngine;
using Xunit;

namespace Tests
{
    // Levels played from LobbyScene2 in the host's GameScene2.
    public class GameTests
    {
        [Fact]
        public void PlayThenTheSuccessCheat_ShowsTheResultOpensLevel2AndIsKept()
        {
            GLOBAL_SM.localGameInfo = new Dictionary<int, Dictionary<string, int>>();
            GLOBAL_SM.max_level = 1;
            GLOBAL_SM.select_level = 1;
            GAME_STATE.CURRENT_STATE = 0;
            Lobby.Load();

            var printed = Lobby.Printed(() =>
            {
                Lobby.Click("Stage1");
                Lobby.Click("BtnPlay");
                Lobby.Run("wait 0.5");
            });
            Assert.True(Lobby.Shown("tk2dCamera"));
            Assert.Contains("level_start  level=1", printed);
            Assert.False(GLOBAL_SM.bLoadingScene);
            Assert.False(GLOBAL_SM.bLoading);

            Lobby.Run("send GameCheat SuccessLevel");
            Lobby.Run("wait 0.5");
            Assert.Equal("12,345", Lobby.TextOf("LevelSuccess/TextScore"));
            Assert.True(Singleton<LocalGameMng>.Instance.IsPossiblePlayLevel(1));

            EngineLoop.ReloadPlayerPrefs();
            c_data.loadLocalGameData();
            Assert.Equal(2, GLOBAL_SM.max_level);
            Assert.Equal(3, Singleton<LocalGameMng>.Instance.GetStarCount(0));
            GAME_STATE.CURRENT_STATE = 0;
        }
    }
}
