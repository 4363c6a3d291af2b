/*
 * Sets the attached Text once, at Start, to rewardCnt with its digits grouped.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class TextRewardCoin : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        GetComponent<Text>().text = game.define.GLOBAL_SM.rewardCnt.NumToString();
    }
}
