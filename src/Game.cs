using System.Collections;
using System.Collections.Generic;
using game.define;
using UnityEngine;

/// <summary>
/// The game scene's driver (on the tk2dCamera object): it holds the cards of the map, the open card and the
/// windows of the game, counts the turns and ends the level with a success or a failed mission.
/// </summary>
public class Game : MonoBehaviour
{
	public static bool b_retry;
	public static bool B_ClockState;
	public static bool b_PopupClick;
	public static bool b_GameStop;
	public static bool b_SlidePopup;
	public static bool b_buybomb;
	public static bool bBombBuy;
	public static bool b_joker;
	public static bool b_buyJoker;
	public static bool b_ConnectpoupState;
	public static bool b_CpoupState;
	public static bool b_FailBuyItem;
	public static bool b_finish;
	public static bool b_itemPlay;
	public static bool b_ItemPlaying;
	public static bool b_ClearDelayTime;

	public static GameObject c_pop;
	public static GameObject background_black;

	public static GameData C_gameData = new GameData();
	public static MessageWindow C_messageWindow = new MessageWindow();
	public static MissionInfoWindow C_missionInfoWindow = new MissionInfoWindow();
	public static ScoreGaugeWindow C_scoreGaugeWindow = new ScoreGaugeWindow();
	public static JokerWindow C_jokerWindow = new JokerWindow();
	public static UndoWindow C_undoWindow = new UndoWindow();
	public static AlarmWindow C_alarmWindow = new AlarmWindow();
	public static ItemUseEffect C_itemUseEffect = new ItemUseEffect();
	public static GameUtil s_util = new GameUtil();

	// The cards of the map and their objects, at the same index; the open card.
	public static List<CardData> m_cards = new List<CardData>();
	public static GameObject[] spMapCards = new GameObject[0];
	public static CardData C_shuffleCard;

	void Awake()
	{
		c_pop = GameObject.Find("Popup");
		background_black = GameObject.Find("background_black");
		C_gameData = new GameData();
		C_messageWindow = new MessageWindow();
		C_scoreGaugeWindow = new ScoreGaugeWindow();
		C_undoWindow = new UndoWindow();
		b_GameStop = false;
		b_finish = false;
		b_itemPlay = false;
		GAME_STATE.CURRENT_STATE = GAME_STATE.INGAME;
		GAME_STATE.CURRENT_SCORE = 0;
		InGameItemCountSetting();
		topJewelSetting();
	}

	public static int getcard(int x, int y, int z)
	{
		return m_cards.FindIndex(card => card.m_posX == x && card.m_posY == y && card.m_posZ == z);
	}

	// A card's object on the map shows while the card is there.
	public static void showCard(CardData card, bool show)
	{
		int index = getcard(card.m_posX, card.m_posY, card.m_posZ);
		if (index >= 0 && index < spMapCards.Length)
		{
			spMapCards[index]?.SetActive(show);
		}
	}

	// A turn has passed: the bombs and brushes on the map count it, and the free cards are marked anew.
	public static void countTurn()
	{
		SolitaireUtil.CardActivationEfffect();
		foreach (CardData card in m_cards.ToArray())
		{
			if (card.m_isbRemove)
			{
				continue;
			}
			(card as BombCard)?.turncountSetting();
			(card as BrushCard)?.turncountSetting();
		}
		SolitaireUtil.removeHighlight();
		SolitaireUtil.highlightCardCheck(false);
	}

	// The jewels on the game's top bar.
	public static void topJewelSetting()
	{
		GameObject label = GameObject.Find("label_jewel");
		if (label != null)
		{
			label.GetComponent<UILabel>().text = c_util.c_tostring(GLOBAL_SM.JewelCnt);
		}
	}

	// The items held, on the item slots.
	public static void InGameItemCountSetting()
	{
		C_gameData.m_hammerItemNum = SHOP.INGAME_ITEM_COUNT[SHOP.HAMMER];
		C_gameData.m_numberChangeItemNum = SHOP.INGAME_ITEM_COUNT[SHOP.WAND];
		C_gameData.m_magnetItemNum = SHOP.INGAME_ITEM_COUNT[SHOP.MAGNET];
		string[] names = { "label_hammer", "label_wand", "label_magnet" };
		int[] counts = { C_gameData.m_hammerItemNum, C_gameData.m_numberChangeItemNum, C_gameData.m_magnetItemNum };
		for (int i = 0; i < names.Length; i++)
		{
			GameObject label = GameObject.Find(names[i]);
			if (label != null)
			{
				label.GetComponent<UILabel>().text = counts[i].ToString();
			}
		}
	}

	// Leaves the level for the lobby; the caller has set the state the lobby shows.
	public static void TestQuit()
	{
		b_finish = true;
		Singleton<SceneMng>.Instance.LoadLobbyScene();
	}

	public void WaitMissionFail(float seconds, int failCode)
	{
		StartCoroutine(MissionFail(seconds, failCode));
	}

	IEnumerator MissionFail(float seconds, int failCode)
	{
		yield return new WaitForSeconds(seconds);
		C_gameData.m_FailCode = failCode;
		GAME_STATE.CURRENT_STATE = (int)GAME_STATE.eSTATE.LOSESHOW;
		GLOBAL_SM.Mission_Result = C_missionInfoWindow.getMissionState();
		TestQuit();
	}
}
