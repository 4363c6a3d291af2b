/*
 * Shows the decoded jewel count on the object named label_jewel, which Awake finds once. setJewel
 * can be called again to refresh the label and does nothing if the label wasn't found.
 */
using UnityEngine;
using game.define;

public class scJewelDisplay : MonoBehaviour {
	
	GameObject label_jewel;
	
	// Use this for initialization
	void Awake () {
		c_util.N_LOG("scJewelDisplay");
		label_jewel = GameObject.Find("label_jewel");
		setJewel();
	}
	
	public void setJewel()
	{
		c_util.N_LOG("setJewel");
		if(label_jewel != null)
		{
			label_jewel.GetComponent<UILabel>().text = c_util.c_tostring(
		       	EncryptedPlayerPrefs.decodingInt(GLOBAL_SM.jewelCnt));
		}
	}
}
