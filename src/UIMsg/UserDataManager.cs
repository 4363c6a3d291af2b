/*
 * Defines the messages published when coins or jewels run short, plus a singleton for user data.
 * At startup it loads the no-ads flag and attendance date from PlayerPrefs. Its Coin and Jewel
 * properties write through to GLOBAL_SM and refresh the labels. Save writes the PlayerPrefs
 * values, then calls the game's local save.
 */
using System;
using System.Globalization;
using UnityEngine;
using UniRx;

namespace UIMsg
{
    public class NotEnoughCoin
    {
    }

    public class NotEnoughJewl
    {
    }
}


public class UserDataManager : Singleton<UserDataManager>
{

    public readonly BoolReactiveProperty PurchaseNoads = new BoolReactiveProperty();
    public readonly ReactiveProperty<DateTime> AttenDateTime = new ReactiveProperty<DateTime>(DateTime.MinValue);

    [RuntimeInitializeOnLoadMethod]
    static void RuntimeInit()
    {
        // With the default load type this runs after the first scene loads.
        Instance.Load();
    }

    public int Coin
    {
        get { return game.define.GLOBAL_SM.coinCnt; }
        set
        {
            game.define.GLOBAL_SM.coinCnt = value;
            TextJewelCoin.Change();
        }
    }

    public int Jewel
    {
        get { return game.define.GLOBAL_SM.JewelCnt; }
        set
        {
            game.define.GLOBAL_SM.JewelCnt = value;
            TextJewelCoin.Change();
        }
    }

    public void Save()
    {
        PlayerPrefs.SetInt(nameof(PurchaseNoads), PurchaseNoads.Value ? 1 : 0);
        // Only the date is stored, so the time of day is lost; it is written and parsed back in the
        // invariant culture, whatever the device's culture is on either day.
        PlayerPrefs.SetString(nameof(AttenDateTime), AttenDateTime.Value.ToString("d", CultureInfo.InvariantCulture));

        c_data.saveLocalGameData();
    }

    private void Load()
    {

        PurchaseNoads.Value = PlayerPrefs.GetInt(nameof(PurchaseNoads), 0) != 0;
        var str = PlayerPrefs.GetString(nameof(AttenDateTime), string.Empty);
        // A missing key gives DateTime.MinValue, the same value the property starts with.
        AttenDateTime.Value = string.IsNullOrEmpty(str) ? DateTime.MinValue : DateTime.Parse(str, CultureInfo.InvariantCulture);
    }
}
