using System.Collections.Generic;
using game.define;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Local progress in PlayerPrefs: the stars of each cleared level, the top level, coins, jewels, the shop
/// upgrades, keys and unlocked magic tools, and the options, events and rating answers, so they outlive a restart.
/// </summary>
public static class c_data
{
    const string KEY_GAME_INFO = "localGameInfo";
    const string KEY_MAX_LEVEL = "max_level";
    const string KEY_COIN = "coinCnt";
    const string KEY_JEWEL = "jewelCnt";
    const string KEY_SHOP = "shop_purchased";
    const string KEY_KEY = "currentKeyCnt";
    const string KEY_ITEM_SHOW = "magic_tool_show";
    const string KEY_NOTI = "noti_on";
    const string KEY_MOBILE_EVENT = "mobile_event_time";
    const string KEY_VALENTINE_EVENT = "valentine_event_time";
    const string KEY_FIRST_RATING = "first_rating";
    const string KEY_SET_RATING = "set_rating";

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

        GLOBAL_SM.currentKeyCnt = PlayerPrefs.GetInt(KEY_KEY, 0);
        for (int i = 0; i < GAME_STATE.MAGIC_TOOL_SHOW.Length; i++)
        {
            GAME_STATE.MAGIC_TOOL_SHOW[i] = PlayerPrefs.GetInt(KEY_ITEM_SHOW + i, 0) != 0;
        }
        GLOBAL_SM.NOTI_ON = PlayerPrefs.GetInt(KEY_NOTI, 1) != 0;
        // The old lobby draws its map from these tables; a guest has no gate opened by the server.
        GLOBAL_SM.bGateOpened = new bool[CONST_VALUE.MAX_LEVEL_ZONE + 1];
        GLOBAL_SM.popupSequence = new List<int>();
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

    public static void keySave()
    {
        PlayerPrefs.SetInt(KEY_KEY, GLOBAL_SM.currentKeyCnt);
        PlayerPrefs.Save();
    }

    public static void saveItemShow()
    {
        for (int i = 0; i < GAME_STATE.MAGIC_TOOL_SHOW.Length; i++)
        {
            PlayerPrefs.SetInt(KEY_ITEM_SHOW + i, GAME_STATE.MAGIC_TOOL_SHOW[i] ? 1 : 0);
        }
        PlayerPrefs.Save();
    }

    // Music and effects are kept by SoundHelper; the notifications here.
    public static void saveOptionData()
    {
        PlayerPrefs.SetInt(KEY_NOTI, GLOBAL_SM.NOTI_ON ? 1 : 0);
        PlayerPrefs.Save();
    }

    // The mobile event popup waits until m_eventTime ("later" puts it a day ahead).
    public static void saveMobileEvent()
    {
        PlayerPrefs.SetString(KEY_MOBILE_EVENT, GLOBAL_SM.m_eventTime.Ticks.ToString());
        PlayerPrefs.Save();
    }

    public static void loadMobileEvent()
    {
        GLOBAL_SM.m_eventTime = new System.DateTime(long.Parse(PlayerPrefs.GetString(KEY_MOBILE_EVENT, "0")));
        GLOBAL_SM.m_event = System.DateTime.Now < GLOBAL_SM.m_eventTime;
    }

    public static void loadValentineEvent()
    {
        GLOBAL_SM.m_valentineTime = new System.DateTime(long.Parse(PlayerPrefs.GetString(KEY_VALENTINE_EVENT, "0")));
        GLOBAL_SM.ValentineDay_Info = System.DateTime.Now < GLOBAL_SM.m_valentineTime;
    }

    public static void saveRating()
    {
        PlayerPrefs.SetInt(KEY_FIRST_RATING, GLOBAL_SM.bFirstRating ? 1 : 0);
        PlayerPrefs.SetInt(KEY_SET_RATING, GLOBAL_SM.bSetRating ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static void loadRating()
    {
        GLOBAL_SM.bFirstRating = PlayerPrefs.GetInt(KEY_FIRST_RATING, 0) != 0;
        GLOBAL_SM.bSetRating = PlayerPrefs.GetInt(KEY_SET_RATING, 0) != 0;
    }
}
