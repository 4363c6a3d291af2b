/*
 * Runs when the lobby scene starts and reacts to how the last game ended, as read from
 * GAME_STATE.CURRENT_STATE and GLOBAL_SM.select_level. It plays lobby music when enabled. After a
 * win with stars it logs a level success and shows the success popup. After a pause or loss it
 * reopens the play popup, and for other ended states it logs a level failure. It also hooks the
 * empty-back message to send the Android app to the background.
 */
using System;
using DoozyUI;
using game.define;
using UniRx;
using UnityEngine;
using Object = UnityEngine.Object;

public class NewLobby : MonoBehaviour
{
    void Start()
    {
        if(game.define.GLOBAL_SM.BG_ON)
            AudioController.PlayMusic(SOUND_TYPE.LOBBY_BGM);

        // select_level is 1-based while the star lookup key is select_level - 1, so level 5 reads
        // key 4.
        int levelInx = game.define.GLOBAL_SM.select_level - 1;

        int starCount = LocalGameMng.Instance.GetStarCount(levelInx);

        if (starCount > 0 && game.define.GAME_STATE.CURRENT_STATE == (int)GAME_STATE.eSTATE.WIN)
        {
            FBAnalytics.LogLevelSuccess(game.define.GLOBAL_SM.select_level);
            
            LobbyUIManager.Instance.Popup(eLobbyUI.LevelSuccess, true);

            if (game.define.GLOBAL_SM.EFF_ON)
                AudioController.Play(SOUND_TYPE.LOBBY_EFF9);
        }

        // Relies on the numeric order of eSTATE: every state valued from PAUSE through LOSESHOW,
        // plus STOPBTN, reopens the play popup.
        if ((game.define.GAME_STATE.CURRENT_STATE >= (int)GAME_STATE.eSTATE.PAUSE &&
             game.define.GAME_STATE.CURRENT_STATE <= (int)GAME_STATE.eSTATE.LOSESHOW) ||
            game.define.GAME_STATE.CURRENT_STATE == (int)GAME_STATE.eSTATE.STOPBTN)
        {
            //게임오버나 일시 정지 후 씬 넘어갈 때 팝업 체크
            LobbyUIManager.Instance.Popup(eLobbyUI.Play, true);
        }

        // Failure is any state up to LOSESHOW except PLAY, PAUSE and WIN, plus STOPBTN. A paused
        // exit reopens the play popup without logging a failure.
        if ((game.define.GAME_STATE.CURRENT_STATE != (int)GAME_STATE.eSTATE.PLAY &&
             game.define.GAME_STATE.CURRENT_STATE != (int)GAME_STATE.eSTATE.PAUSE &&
             game.define.GAME_STATE.CURRENT_STATE != (int)GAME_STATE.eSTATE.WIN &&
             game.define.GAME_STATE.CURRENT_STATE <= (int)GAME_STATE.eSTATE.LOSESHOW) ||
            game.define.GAME_STATE.CURRENT_STATE == (int)GAME_STATE.eSTATE.STOPBTN)
        {
            FBAnalytics.LogLevelFailed(game.define.GLOBAL_SM.select_level);
        }

        MessageBroker.Default.Receive<MsgEmptyBack>()
            .Subscribe(_ =>
            {
                // Uses the Android Java bridge to move the current activity's task to the back
                // rather than quitting the app.
                var unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                var obj_Activity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
                obj_Activity.Call<bool>("moveTaskToBack", true);
            })
            .AddTo(this);
    }
}
