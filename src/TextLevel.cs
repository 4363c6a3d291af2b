/*
 * Each time the object is enabled, sets the attached Text to "Level n" from select_level.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class TextLevel : MonoBehaviour
{
    private void OnEnable()
    {
        GetComponent<Text>().text = string.Format("Level {0}", game.define.GLOBAL_SM.select_level.ToString());
    }
}
