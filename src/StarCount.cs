/*
 * Each time the object is enabled, shows the star count of the selected level. All stars are
 * hidden and then the first n are shown. select_level is turned into a zero-based stage first.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarCount : MonoBehaviour
{
    [SerializeField] private GameObject[] _goStar;

    private void OnEnable()
    {
        var stage = game.define.GLOBAL_SM.select_level - 1;

        SetStar(Singleton<LocalGameMng>.Instance.GetStarCount(stage));
    }

    private void SetStar(int star)
    {
        foreach (var go in _goStar)
        {
            if (go == null)
                continue;

            go.SetActive(false);
        }

        // A count larger than _goStar.Length throws here.
        for (int i = 0; i < star; ++i)
        {
            var go = _goStar[i];

            if (go == null)
                continue;

            go.SetActive(true);
        }
    }
}
