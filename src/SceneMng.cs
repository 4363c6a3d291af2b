/*
 * Switches between the lobby and game scenes by first loading a loading scene, then loading the
 * target scene asynchronously on the next frame. GLOBAL_SM.bLoadingScene stays true for the whole
 * transition and is cleared once the target scene has loaded. Local game data is saved only after
 * that point. Both paths clear the DoozyUI navigation history first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UniRx;
using DoozyUI;

public class SceneMng : Singleton<SceneMng>
{
    //  loading 씬을 보여주기 위한 코드
    public void LoadGameScene()
    {
        UINavigation.ClearNavigationHistory();
        
        game.define.GLOBAL_SM.bLoadingScene = true;
        SceneManager.LoadScene("LoadingScene");
        // LoadScene takes effect only on the following frame, so deferring the async load by one
        // frame lets the loading scene come up first.
        Observable.NextFrame()
                  .Subscribe(_ =>
                  {
                      SceneManager.LoadSceneAsync("GameScene2").AsObservable()
                                  .Subscribe(__ =>
                                  {
                                      game.define.GLOBAL_SM.bLoadingScene = false;
                                      
                                      // The null-conditional steps tolerate a missing popup object
                                      // or component, so loading is switched off only where one
                                      // exists.
                                      Game.c_pop?.GetComponent<scPopup>()?.setLoading(false);

                                      c_data.saveLocalGameData();
                                      FBAnalytics.LogLevelStart(game.define.GLOBAL_SM.select_level);
                                  });
                  });
    }

    public void LoadLobbyScene()
    {
        UINavigation.ClearNavigationHistory();
        
        game.define.GLOBAL_SM.bLoadingScene = true;
        SceneManager.LoadScene("LoadingScene");
        Observable.NextFrame()
                  .Subscribe(_ =>
                  {
                      SceneManager.LoadSceneAsync("LobbyScene2").AsObservable()
                                  .Subscribe(__ =>
                                  {
                                      game.define.GLOBAL_SM.bLoadingScene = false;
                                      
                                      c_data.saveLocalGameData();
                                      
                                      // Published after the lobby has loaded and data is saved, so
                                      // interstitial handling runs in the new scene.
                                      MessageBroker.Default.Publish(new Advertisement.Msg.ConditionInterstitial());
                                  });
                  });
    }
}
