/*
 * Drives one jewel-priced shop entry. Until SHOP_PURCHASED marks its type as bought, it shows the
 * price and the buy button. After that, it shows the bought icon and hides the button. A click
 * spends jewels through CommonUtil.UseJwel and records the purchase. It then plays a sound if
 * effects are on, refreshes the display on the next frame and saves user data.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UniRx;

public class ShopItem : MonoBehaviour
{
    [SerializeField]
    private Button _btnBuy;

    [SerializeField]
    private Image _imgIcon;

    [SerializeField]
    private Sprite _sprIconBuy;

    [SerializeField]
    private Text _textPrice;

    [SerializeField]
    private eShopItem _type;

    /// <summary>
    /// Jewel prices per item type; a type missing here makes PriceJewel throw on lookup.
    /// </summary>
    private readonly Dictionary<eShopItem, int> _dictPrice = new Dictionary<eShopItem, int>()
    {
        {eShopItem.HOLD_PLUS, 150},
        {eShopItem.HIGHLIGHT, 150},
        {eShopItem.COINUP, 100},
        {eShopItem.FLIP, 120},
        {eShopItem.SCOREUP, 100},
    };

    private bool HasItem => game.define.SHOP.SHOP_PURCHASED[(int)_type];

    private int PriceJewel => _dictPrice[_type];


    private void Start()
    {
        Check();

        if (_btnBuy == null)
            return;

        _btnBuy.OnClickAsObservable().Subscribe(_ => OnClick()).AddTo(this);
    }

    private void OnClick()
    {
        // Owned items return early, so jewels are not charged a second time.
        if (HasItem)
            return;

        if (CommonUtil.UseJwel(PriceJewel))
        {
            game.define.SHOP.SHOP_PURCHASED[(int)_type] = true;
            if (game.define.GLOBAL_SM.EFF_ON)
            {
                AudioController.Play(SOUND_TYPE.COMMON_EFF5);
            }

            Observable.NextFrame().Subscribe(_=>Check()).AddTo(this);

            UserDataManager.Instance.Save();
        }
    }

    private void Check()
    {
        if (HasItem)
        {
            _imgIcon.sprite = _sprIconBuy;
            _btnBuy.gameObject.SetActive(false);
        }
        else
        {
            _btnBuy.gameObject.SetActive(true);
            _textPrice.text = PriceJewel.NumToString();
        }
    }
}
