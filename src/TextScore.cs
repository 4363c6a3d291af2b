/*
 * At Start, writes the current score with its digits grouped into the attached Text.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class TextScore : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		GetComponent<Text>().text = game.define.GAME_STATE.CURRENT_SCORE.NumToString();
	}
}
