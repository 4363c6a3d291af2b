/*
 * Static helpers that read per-level data from GLOBAL_SM, refilling it from the XML level table
 * when the player is not logged in.
 */
using UnityEngine;
using System.Collections.Generic;

using game.define;
using game.data.mapdata;

public class SolitaireStorage : MonoBehaviour {

	
	//1~13 array

	public	static int getFixedNumberCardCount(List<MapData> _cardDataArr){
		// Counts the cards that have a set value: values {5, 99, 12} give 2, since 99 is
		// CARD_NUMBER_RANDOM.
		int _noLockDivCnt = 0;
		for(int j=0; j<_cardDataArr.Count; ++j)
		{
			if(_cardDataArr[j].value != CardCommon.CARD_NUMBER_RANDOM)
			{
				_noLockDivCnt++;
			}
		}
		return _noLockDivCnt;
	}
	public static List<int> getMissionData(int _level)
	{
		if(!GLOBAL_SM.bLogin)
		{
			// The row comes from GLOBAL_SM.select_level minus one, so level 1 reads row 0.
			GLOBAL_SM.n_missionCardCount = int.Parse(c_xmlLoad.gameInfoObj[GLOBAL_SM.select_level-1]["mission_card_count"]);
			GLOBAL_SM.n_missionCombo = int.Parse(c_xmlLoad.gameInfoObj[GLOBAL_SM.select_level-1]["mission_combo"]);
			GLOBAL_SM.n_missionTime = int.Parse(c_xmlLoad.gameInfoObj[GLOBAL_SM.select_level-1]["mission_time"]);
		}
		
		
		// The order is fixed: time, combo, then card count.
		return new List<int>() 
		{ GLOBAL_SM.n_missionTime,
			GLOBAL_SM.n_missionCombo,
			GLOBAL_SM.n_missionCardCount
		};
		
	}//getMiins........
	
	//assets
	public	static List<int> getStarScoreData(int _level)
	{
		if(!GLOBAL_SM.bLogin)
		{
			GLOBAL_SM.m_star = new List<int>();
			GLOBAL_SM.m_star.Add(int.Parse(c_xmlLoad.gameInfoObj[GLOBAL_SM.select_level-1]["star_point_1"]));
			GLOBAL_SM.m_star.Add(int.Parse(c_xmlLoad.gameInfoObj[GLOBAL_SM.select_level-1]["star_point_2"]));
			GLOBAL_SM.m_star.Add(int.Parse(c_xmlLoad.gameInfoObj[GLOBAL_SM.select_level-1]["star_point_3"]));
			
		}
		// If m_star was never filled, the defaults 1000, 5000 and 10000 are returned.
		return GLOBAL_SM.m_star != null ? GLOBAL_SM.m_star : new List<int>() { 1000,5000,10000 };
	}
}//class....
