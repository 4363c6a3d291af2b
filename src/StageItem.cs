/*
 * One button on the stage select grid. Init stores the zero-based stage and labels the button with
 * stage + 1. It then reads the star count, current-level flag, clear state and playability from
 * LocalGameMng, and leaves the button interactable only when the stage is playable. A click checks
 * playability again, stores the one-based level in select_level and s_level, and shows the Play
 * popup under MainMenu through DoozyUI navigation.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class StageItem : MonoBehaviour
{
    [SerializeField] private Button button;
    [SerializeField] private GameObject[] arrStar;
    [SerializeField] private Text textLevel;
    [SerializeField] private GameObject goNotClear;
    [SerializeField] private int stage;

    // 현재 스테이지
    [SerializeField] private GameObject goNotiCurrent;
    // 별 UI
    [SerializeField] private GameObject goStar;

    void Start()
    {
        button.OnClickAsObservable().Subscribe(_ =>
        {
            this.OnClick();
        }).AddTo(this);
    }

    public void Init(int stage)
    {
        this.stage = stage;

        // Stages are zero-based, so stage 0 displays as level 1.
        var level = this.stage + 1;

        this.textLevel.text = level.ToString();

        // 별갯수
        this.SetStar(Singleton<LocalGameMng>.Instance.GetStarCount(this.stage));

        // 현재 스테이지 체크
        var b = (Singleton<LocalGameMng>.Instance.CurrentLevel == stage);

        // Only the current-level marker is optional; goNotClear and goStar must be assigned.
        if (this.goNotiCurrent != null)
            this.goNotiCurrent.SetActive(b);

        var cleared = Singleton<LocalGameMng>.Instance.IsClear(stage);

        // A cleared stage shows its stars, while an uncleared one shows the not-clear marker
        // instead.
        this.goNotClear.SetActive(!cleared);
        this.goStar.SetActive(cleared);

        var possiblePlay = Singleton<LocalGameMng>.Instance.IsPossiblePlayLevel(this.stage);

        this.button.interactable = possiblePlay;
    }

    private void OnClick()
    {
        // Playability is checked again at click time instead of relying on the button's
        // interactable flag.
        var posPlay = Singleton<LocalGameMng>.Instance.IsPossiblePlayLevel(this.stage);

        if (posPlay == false)
        {
            return;
        }

        // For example, stage 4 sets both select_level and s_level to 5.
        game.define.GLOBAL_SM.select_level = this.stage + 1;
        game.define.GLOBAL_SM.s_level = game.define.GLOBAL_SM.select_level;

        var data = new DoozyUI.NavigationPointerData() { addToNavigationHistory = true };
        data.show.Add(new DoozyUI.NavigationPointer("MainMenu", "Play"));
        DoozyUI.UINavigation.UpdateTheNavigationHistory(data, false);
    }

    private void SetStar(int star)
    {
        foreach (var go in this.arrStar)
        {
            if (go == null)
                continue;

            go.SetActive(false);
        }

        // star must not be larger than arrStar.Length or the indexing throws; null slots are
        // skipped.
        for (int i = 0; i < star; ++i)
        {
            var go = arrStar[i];

            if (go == null)
                continue;

            go.SetActive(true);
        }
    }
}
