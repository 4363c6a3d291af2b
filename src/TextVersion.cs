/*
 * Shows the application version string in the attached Text when the object starts.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class TextVersion : MonoBehaviour
{
    void Start()
    {
        GetComponent<Text>().text = Application.version;
    }
}
