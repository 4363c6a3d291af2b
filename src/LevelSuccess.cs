/*
 * Sets up the next button on the level-clear popup. Below the last level, it moves select_level
 * forward, closes the popup and opens the Play popup. At the last level, it only closes the popup,
 * and its label reads OK instead of Next.
 */
using UnityEngine;
using UniRx;
using UnityEngine.UI;

public class LevelSuccess : MonoBehaviour
{
    [SerializeField]
    private Button _btnNext;
    [SerializeField]
    private Text _btnText;

    private void Start()
    {
        // For example, select_level 10 with MaxLevel 10 gives 11 > 10, so level 10 counts as the
        // last level.
        var ismaxlevel = game.define.GLOBAL_SM.select_level + 1 > Singleton<LocalGameMng>.Instance.MaxLevel;

        var obsBtnNext = _btnNext == null ? null : _btnNext.OnClickAsObservable();

        obsBtnNext
            .Where(_ => !ismaxlevel)
            .Subscribe(_ =>
            {
                game.define.GLOBAL_SM.select_level++;
                // Back closes this popup before the Play popup is shown.
                Singleton<LobbyUIManager>.Instance.Back();
                Singleton<LobbyUIManager>.Instance.Popup(eLobbyUI.Play);
            })
            .AddTo(this);

        obsBtnNext
            .Where(_ => ismaxlevel)
            .Subscribe(_ =>
            {
                Singleton<LobbyUIManager>.Instance.Back();
            })
            .AddTo(this);

        _btnText.text = ismaxlevel ? "OK" : "Next";
    }
}
