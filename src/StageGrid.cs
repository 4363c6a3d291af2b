/*
 * Shows the level select grid 12 slots at a time, paging left and right through the level count
 * from c_xmlLoad. On start it opens the page holding the selected level, or the next level after a
 * win. Each page change activates and initializes the slots.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using game.define;

public class StageGrid : MonoBehaviour
{
	[SerializeField]
	List<StageItem> listItem;
	[SerializeField]
	Button btnLeft;
	[SerializeField]
	Button btnRight;

	private int page;

	void Start()
	{
		if (btnLeft != null)
		{
			btnLeft.OnClickAsObservable()
			       .Subscribe(_ => OnClickLeft())
			       .AddTo(this);
		}
		
		if (btnRight != null)
		{
			btnRight.OnClickAsObservable()
			        .Subscribe(_ => OnClickRight())
			        .AddTo(this);
		}
		
		if (game.define.GAME_STATE.CURRENT_STATE == (int)GAME_STATE.eSTATE.WIN)
		{
			MoveCurrentPage(game.define.GLOBAL_SM.select_level + 1);
		}
		else
		{
			MoveCurrentPage(game.define.GLOBAL_SM.select_level);
		}
	}

	void MoveCurrentPage(int value)
	{
		// Converts the 1-based level to a 0-based index, clamped at 0: level 13 gives index 12 and
		// page 1, level 12 gives page 0.
		var level = Math.Max(value - 1, 0);
		var page = Mathf.FloorToInt(level / 12f);
		SetPage(page);
	}
	
	void OnClickRight()
	{
		var gameInfoCount = c_xmlLoad.GetGameInfoCount();
		// Example: 30 levels give maxPage 2, covering indexes 24 to 29; 24 levels give maxPage 1.
		var maxPage = Mathf.FloorToInt((gameInfoCount - 1) / 12f);
		if (page < maxPage)
		{
			SetPage(page + 1);
		}
	}

	void OnClickLeft()
	{
		if (page > 0)
		{
			SetPage(page - 1);
		}
	}
	
	public void SetPage(int page)
	{
		this.page = page;
		
		var gameInfoCount = c_xmlLoad.GetGameInfoCount();
		var beginLevel = page * 12; //12개가 한페이지, 12개 슬롯이 존재한다.

		for (int i = 0; i < 12; i++)
		{
			// Requires listItem to hold at least 12 entries; null entries are skipped by the
			// null-conditional calls.
			var slot = listItem[i];
			var level = beginLevel + i;
			// Slots past the last level are hidden: with 30 levels, page 2 shows indexes 24 to 29
			// and hides six slots.
			var active = gameInfoCount > level;

			slot?.gameObject?.SetActive(active);
			
			// Init receives the 0-based level index, not the 1-based level number.
			if(active) 
				slot?.Init(level);
		}
	}
}
