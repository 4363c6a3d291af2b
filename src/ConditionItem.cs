/*
 * Fills one mission row. It turns on the icon that matches the type and shows the value as "X n".
 * It also writes an English description that gets a plural "s" for card counts above one.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConditionItem : MonoBehaviour
{
    public enum eType
    {
        Combo,
        Card,
    }

    [SerializeField]
    private GameObject _goIconCombo;

    [SerializeField]
    private GameObject _goIconCard;

    [SerializeField]
    private Text _textValue;

    [SerializeField]
    private Text _textDesc;

    public void Init(eType type, int value)
    {
        // The two icons are optional and a null one is skipped, but both Text fields must be
        // assigned.
        if (this._goIconCombo != null)
            this._goIconCombo.SetActive(type == eType.Combo);

        if (this._goIconCard != null)
            this._goIconCard.SetActive(type == eType.Card);

        _textValue.text = string.Format("X {0}", value);

        if (type == eType.Card)
        {
            var desc = string.Format("Get {0} Target Card", value);
            // For example, value 1 gives "Get 1 Target Card" and value 3 gives "Get 3 Target
            // Cards".
            if (value > 1)
            {
                desc += "s";
            }

            _textDesc.text = desc;
        }
        else if (type == eType.Combo)
        {
            _textDesc.text = string.Format("Get {0} Cards In 1 Streak", value);
        }
    }
}
