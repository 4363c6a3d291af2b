/*
 * Rebuilds the mission list each time the object is enabled. Old child rows are destroyed first.
 * The selected level's entry is then looked up in the loaded game info. One ConditionItem is
 * spawned for the card goal, plus a second one for the combo goal when that value is positive.
 */
using UnityEngine;
using UnityEngine.UI;

public class Condition : MonoBehaviour
{
    [SerializeField]
    private ConditionItem _prefabItem;

    private void OnEnable()
    {
        // Destroy is deferred to the end of the frame, so the old rows still exist while the new
        // ones are added.
        foreach (Transform tr in transform)
            Destroy(tr.gameObject);
        

        // The key is select_level minus one; for example, select_level 3 reads entry 2.
        var level = game.define.GLOBAL_SM.select_level - 1;

        if (c_xmlLoad.gameInfoObj != null && c_xmlLoad.gameInfoObj.ContainsKey(level))
        {
            var info = c_xmlLoad.gameInfoObj[level];

            // A non-numeric field makes int.Parse throw.
            var cnt = int.Parse(info["mission_card_count"]);
            var combo = int.Parse(info["mission_combo"]);
            SetMission(cnt, combo);
        }
    }

    void SetMission(int mission_card_count, int mission_combo)
    {
        var item = Instantiate(this._prefabItem, this.transform);
        item.Init(ConditionItem.eType.Card, mission_card_count);
        item.gameObject.SetActive(true);
        
        // A combo of zero or less means there is no combo goal, so only the card row appears.
        if (mission_combo > 0)
        {
            var itemCombo = Instantiate(this._prefabItem, this.transform);
            itemCombo.Init(ConditionItem.eType.Combo, mission_combo);
            itemCombo.gameObject.SetActive(true);
        }
    }
}
