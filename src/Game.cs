using System.Collections;
using System.Collections.Generic;
using game.data.mapdata;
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

	// The open card and the deck on the table.
	UILabel openCardLabel;
	UILabel deckLabel;

	static readonly string[] ITEM_SLOTS = { "item_hammer", "item_wand", "item_magnet" };

	void Awake()
	{
		c_pop = GameObject.Find("Popup");
		background_black = GameObject.Find("background_black");
		background_black.SetActive(false);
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

	void Start()
	{
		openCardLabel = GameObject.Find("open_card").GetComponent<UILabel>();
		deckLabel = GameObject.Find("deck").GetComponent<UILabel>();
		if (GLOBAL_SM.BG_ON)
		{
			AudioController.PlayMusic(SOUND_TYPE.INGAME_BGM);
		}
		dealCards();
	}

	// The level's play time runs while the game goes on; the table shows the cards' numbers, the open card and the
	// cards left in the deck.
	void Update()
	{
		if (!b_GameStop && !b_finish)
		{
			C_gameData.m_playTime += Time.deltaTime;
		}
		for (int i = 0; i < spMapCards.Length; i++)
		{
			spMapCards[i].GetComponent<UILabel>().text = m_cards[i].value.ToString();
		}
		openCardLabel.text = C_shuffleCard == null ? "" : C_shuffleCard.value.ToString();
		deckLabel.text = C_gameData.m_cardDeck.Count.ToString();
		// The back key: scPopup closes the open popup or opens the exit popup.
		if (!GLOBAL_SM.bLoadingScene && Input.GetKeyDown(KeyCode.Escape) && GLOBAL_SM.str_ca_Command == null)
		{
			GLOBAL_SM.bExit = true;
		}
	}

	// Deals the selected level's row: "cards" holds x,y,z,value,obstacle,obstacledata,mission,evert for each card
	// (";" between cards), "deck" the deck's numbers; the deck's first card is the open card.
	void dealCards()
	{
		Dictionary<string, string> row = c_xmlLoad.gameInfoObj[GLOBAL_SM.select_level - 1];
		m_cards = new List<CardData>();
		foreach (string entry in row["cards"].Split(';'))
		{
			string[] f = entry.Split(',');
			MapData map = new MapData(f[0], f[1], f[2], f[3], f[4], f[5], f[6], f[7]);
			CardData card;
			if (map.obstacle == CardCommon.OBSTACLE_BOMB_CARD)
			{
				card = new BombCard(map.x, map.y, map.z, map.value, map.mission != 0, map.evert != 0, map.obstacledata);
			}
			else if (map.obstacle == CardCommon.OBSTACLE_BRUSH_CARD)
			{
				card = new BrushCard(map.x, map.y, map.z, map.value, map.mission != 0, map.evert != 0, map.obstacledata);
			}
			else
			{
				card = new CardData();
				card.init(map.x, map.y, map.z, CardCommon.TYPE_NORMAL_CARD, map.value, map.mission != 0, map.evert != 0);
			}
			m_cards.Add(card);
		}
		spMapCards = new GameObject[m_cards.Count];
		for (int i = 0; i < m_cards.Count; i++)
		{
			spMapCards[i] = new GameObject("card_" + i);
			spMapCards[i].transform.parent = transform;
			spMapCards[i].AddComponent<UILabel>();
			UIButtonMessage message = spMapCards[i].AddComponent<UIButtonMessage>();
			message.target = gameObject;
			message.functionName = "CardClick";
		}
		C_gameData.m_cardDeck = new List<int>(System.Array.ConvertAll(row["deck"].Split(','), int.Parse));
		C_shuffleCard = null;
		openDeckCard();
		// The magic items bought on the Play screen, each for this level only: a card more in the deck, a joker on the
		// open pile, the score counted double.
		MagicItemManager magicItems = Singleton<MagicItemManager>.Instance;
		if (magicItems.HasItem(eMagicItem.extracard))
		{
			C_gameData.addDeckCards(1);
		}
		if (magicItems.HasItem(eMagicItem.jokercard))
		{
			C_jokerWindow.ClickBuy();
		}
		C_gameData.m_isDoubleScore = magicItems.HasItem(eMagicItem.multiplier);
		magicItems.Clear();
		SolitaireUtil.CardActivationEfffect();
		SolitaireUtil.highlightCardCheck(false);
	}

	// The deck's next card becomes the open card.
	static void openDeckCard()
	{
		C_shuffleCard = new CardData();
		C_shuffleCard.init(0, 0, 0, CardCommon.TYPE_SHUFFLE_CARD, C_gameData.m_cardDeck[0], false, false);
		C_gameData.m_cardDeck.RemoveAt(0);
	}

	// A tap on a card of the map, while the game goes on and no popup shows.
	public void CardClick(GameObject card)
	{
		if (b_GameStop || b_finish || GLOBAL_SM.bShowpopup)
		{
			return;
		}
		m_cards[System.Array.IndexOf(spMapCards, card)].ClickOn();
	}

	// A tap on the deck turns its next card onto the open pile: the combo ends and a turn passes.
	public void DeckClick()
	{
		if (b_GameStop || b_finish || GLOBAL_SM.bShowpopup || C_gameData.m_cardDeck.Count == 0)
		{
			return;
		}
		C_gameData.m_combo = 0;
		openDeckCard();
		countTurn();
		s_util.CheckMissonClear();
	}

	// An item slot: an item held goes into the hand; with none left, the item-buy popup offers it.
	public void ItemClick(GameObject slot)
	{
		int item = System.Array.IndexOf(ITEM_SLOTS, slot.name);
		if (SHOP.INGAME_ITEM_COUNT[item] == 0)
		{
			GLOBAL_SM.buyitemIdx = SHOP.INGAME_ITEM_IID[item];
			GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_ITEMBUY);
			return;
		}
		SHOP.INGAME_ITEM_COUNT[item]--;
		C_gameData.m_IsHammerItem = item == SHOP.HAMMER;
		C_gameData.m_IsNumberChangeItem = item == SHOP.WAND;
		C_gameData.m_IsMagnetItem = item == SHOP.MAGNET;
		InGameItemCountSetting();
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

	// The continue offer's give-up: the mission fails for the deck run out.
	public void GiveUpClick()
	{
		WaitMissionFail(0f, GameCommon.MISSION_FAIL_DECK);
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
