using System.Collections.Generic;
using game.define;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Local progress in PlayerPrefs: the stars of each cleared level, the top level, coins, jewels and the shop
/// upgrades, so they outlive a restart.
/// </summary>
public static class c_data
{
    const string KEY_GAME_INFO = "localGameInfo";
    const string KEY_MAX_LEVEL = "max_level";
    const string KEY_COIN = "coinCnt";
    const string KEY_JEWEL = "jewelCnt";
    const string KEY_SHOP = "shop_purchased";

    public static void loadLocalGameData()
    {
        var json = PlayerPrefs.GetString(KEY_GAME_INFO, string.Empty);
        GLOBAL_SM.localGameInfo = string.IsNullOrEmpty(json)
            ? new Dictionary<int, Dictionary<string, int>>()
            : JsonConvert.DeserializeObject<Dictionary<int, Dictionary<string, int>>>(json);

        // A new install starts at level 1.
        GLOBAL_SM.max_level = PlayerPrefs.GetInt(KEY_MAX_LEVEL, 1);
        GLOBAL_SM.coinCnt = PlayerPrefs.GetInt(KEY_COIN, 0);
        // Kept masked, as GLOBAL_SM holds it.
        GLOBAL_SM.jewelCnt = PlayerPrefs.GetInt(KEY_JEWEL, 0);

        for (int i = 0; i < SHOP.SHOP_PURCHASED.Length; i++)
        {
            SHOP.SHOP_PURCHASED[i] = PlayerPrefs.GetInt(KEY_SHOP + i, 0) != 0;
        }
    }

    public static void saveLocalGameData()
    {
        PlayerPrefs.SetString(KEY_GAME_INFO, JsonConvert.SerializeObject(GLOBAL_SM.localGameInfo));
        PlayerPrefs.SetInt(KEY_MAX_LEVEL, GLOBAL_SM.max_level);
        PlayerPrefs.SetInt(KEY_COIN, GLOBAL_SM.coinCnt);
        PlayerPrefs.SetInt(KEY_JEWEL, GLOBAL_SM.jewelCnt);

        for (int i = 0; i < SHOP.SHOP_PURCHASED.Length; i++)
        {
            PlayerPrefs.SetInt(KEY_SHOP + i, SHOP.SHOP_PURCHASED[i] ? 1 : 0);
        }

        PlayerPrefs.Save();
    }
}
