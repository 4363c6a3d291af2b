/*
 * At load, parses three JSON tables from Resources into c_xmlLoad. It then reads the saved game
 * data and sets the current and selected level to the saved maximum, clamped to
 * CONST_VALUE.MAX_STAGE.
 */
using System.Collections.Generic;
using game.define;
using Newtonsoft.Json;
using UnityEngine;

public static class DataLoader
{
    [RuntimeInitializeOnLoadMethod]
    static void RuntimeInit()
    {
        TextAsset resData = Resources.Load<TextAsset>("Data/gameinfo");
        // Parsed as a map from int key to a map of string fields to string values.
        c_xmlLoad.gameInfoObj = JsonConvert.DeserializeObject<Dictionary<int, Dictionary<string, string>>>(resData.text);

        TextAsset resData2 = Resources.Load<TextAsset>("Data/boxObj");
        c_xmlLoad.tBoxObj = JsonConvert.DeserializeObject<Dictionary<int, Dictionary<string, string>>>(resData2.text);

        TextAsset resData3 = Resources.Load<TextAsset>("Data/boxObj2");
        // This table has one more int level of nesting than the other two.
        c_xmlLoad.tBoxObj2 = JsonConvert.DeserializeObject<Dictionary<int, Dictionary<int, Dictionary<string, string>>>>(resData3.text);

        // The TextAssets are unloaded after parsing, because the dictionaries now hold the data.
        Resources.UnloadAsset(resData);
        Resources.UnloadAsset(resData2);
        Resources.UnloadAsset(resData3);
	    
        #region _3.데이터 로딩
        c_data.loadLocalGameData();
        GLOBAL_SM.s_level = GLOBAL_SM.max_level;
        GLOBAL_SM.select_level = GLOBAL_SM.s_level;
        // Copied before the clamp below. If the saved max_level is MAX_STAGE + 5, max_level_web
        // keeps that value while max_level, s_level and select_level become MAX_STAGE.
        GLOBAL_SM.max_level_web = GLOBAL_SM.max_level; // 맥스 레벨 백업

        if (GLOBAL_SM.max_level > CONST_VALUE.MAX_STAGE)
        {
            GLOBAL_SM.max_level = CONST_VALUE.MAX_STAGE;
            GLOBAL_SM.s_level = GLOBAL_SM.max_level;
            GLOBAL_SM.select_level = GLOBAL_SM.s_level;
        }
        #endregion
    }
}
