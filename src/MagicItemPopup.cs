/*
 * Purchase popup for one magic item, paid either by watching a rewarded ad or with coins. Both
 * buttons ignore clicks while the item is already owned. The ad path adds the item inside the ad
 * callback and then closes. The coin path closes only when TryAddItem returns true, so a failed
 * purchase keeps the popup open.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class MagicItemPopup : MonoBehaviour
{
    [SerializeField]
    private eMagicItem _type;

    [SerializeField]
    private Button _btnAds;
    
    [SerializeField]
    private Button _btnBuy;

    private void Start()
    {
        if (_btnAds != null)
        {
            _btnAds.OnClickAsObservable()
                .Where(_ => Singleton<MagicItemManager>.Instance.HasItem(_type) == false)
                .Subscribe(_ =>
                {
                    Singleton<AdNetworkManager>.Instance.ShowRewardAd(() =>
                    {
                        Singleton<MagicItemManager>.Instance.TryAddItem(_type, eMagicItemBuy.ads);
                        Close();
                    });

                })
                .AddTo(this);
        }

        if (_btnBuy != null)
        {
            _btnBuy.OnClickAsObservable()
                .Where(_ => Singleton<MagicItemManager>.Instance.HasItem(_type) == false)
                .Subscribe(_ =>
                {
                    if (Singleton<MagicItemManager>.Instance.TryAddItem(this._type, eMagicItemBuy.coin))
                    {
                        Close();
                    }
                })
                .AddTo(this);
        }
    }

    /// <summary>
    /// Closing means firing the lobby back event through LobbyUIManager.Back.
    /// </summary>
    static private void Close()
    {
        Singleton<LobbyUIManager>.Instance.Back();
    }
}
