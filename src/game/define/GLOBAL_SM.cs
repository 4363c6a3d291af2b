/*
 * Holds the game's process-wide state as public static fields: currency counts, level progress,
 * popup and loading flags, network request flags, timers, and data for each seasonal event.
 * Because the fields are static, they keep their values across Unity scene loads until code writes
 * to them again, and any script can read or change them directly with no locking. Many collections
 * start as null and must be assigned before use, while others are created here with fixed
 * contents. The only logic is two properties. bConnect passes straight through to bconnect.
 * JewelCnt stores the jewel count in encoded form in jewelCnt and decodes it on each read.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using game.define;
using Data.Storage.GameInfo;

namespace game.define
{
	public static class GLOBAL_SM
	{
		/// <summary>
		/// Ranking-list and mail counters, both starting at zero.
		/// </summary>
		static public int s_numOfRankinList = 0;
		static public int s_numOfMail = 0;

		static public int tBoxCount = 0;

		//webkey
		static public int currentKeyCnt = 0;

		/// <summary>
		/// startRequesttime holds DateTime.MinValue and remainRequesttime holds TimeSpan.Zero until
		/// code assigns them.
		/// </summary>
		static public bool isParsingEnd = false;
		static public System.DateTime startRequesttime;
		static public TimeSpan remainRequesttime;
	
		//-- connect
		static public bool bconnect = false;
		/// <summary>
		/// bconnect is the backing field of the bConnect property, so a write through either name
		/// changes the same value.
		/// </summary>
		static public bool bConnectInit = false;
		static public bool bLogin = false;
		static public bool bLogin_pre = false;

		/// <summary>
		/// jewelCnt holds the encoded value written by the JewelCnt setter, so a direct read
		/// returns the encoded form rather than the count. coinCnt has no such wrapper and is kept
		/// as a plain number.
		/// </summary>
		static public int jewelCnt = 0;
		static public int coinCnt = 0;

		static public int starCnt = 0;//공용변수(스테이지결과,스테이지선택,맵화면갱신)

		static public int s_level = 0;
		static public int select_level = 0;//커지상황에서 gotoFullmapOpenStagelevel을 통해 깊은복사된다
		static public int current_level = 0;

		/// <summary>
		/// Three separate level ceilings are kept: the maxLevel received from the web, top_stage
		/// and End_Stage. None of them is kept in step with the others here.
		/// </summary>
		static public int max_level_web = 0;//웹에서 받아온 maxLevel
		static public int max_level = 0;//top_stage
		static public int max_end_level=0;//End_Stage

		static public int max_levelzone=0;
		static public int select_levelzone=0;

		//Popup관련
		static public bool bShowpopup = false;
		static public bool bPopupAniStart = false;
		static public UserInfoData myInfo;
		static public int popup_idx=0;

		static public bool bConnectionload = false;
		static public bool bAbusing = false;
		static public bool bRetry_net = false;
		static public int retry_type = 0;
		static public int post_type = 0;
	
		//SHOP
		static public List<int> popupSequence = null;
		static public int shopType = 0; //0 : 실제 상점, 1 : 라이프 충전 팝업
		static public int missionType = 0; //0 : 행성 입장, 1: 게임

		static public string session_key = string.Empty;
		static public bool bPurchaseInit = false;

		//Loading
		static public bool bLoading = false;
		static public bool bLoadingScene = false;
		static public int rewardCnt = 0;

		//Achievement
		static public int[] levelzone_star = null;
		/// <summary>
		/// levelzone_star and the jagged levelzone_tbox_opned both start as null. Each inner bool
		/// array of levelzone_tbox_opned also has to be created on its own before it is indexed.
		/// </summary>
		static public bool[][] levelzone_tbox_opned = null;//행성내 보물상자 열림 여부
		static public bool bTboxAni = false;
		static public int TboxAniCnt = 0;
		static public bool bTboxAniStart = false;
		static public bool bTboxAniEnd = false;
		static public bool bPause = false;
		static public bool bExit = false;

		static public List<int> mcSequence = null;//보상 갯수만큼 순차적으로 애니메이션을 진행하기 위한 시퀀스
		static public bool bmcSeq = false;//seq 진행 bool

		//FacebookSDK
		static public string myUID = string.Empty;
		static public string myName = string.Empty;
		static public string myImg = string.Empty;

		// Network 플래그
		static public bool sendLifeFlag = false;
		static public bool sendLifeFlag2 = false;
		static public bool sendLifeFlag3 = false;	//life_count 보내기
		static public bool sendKeyFlag = false;
		static public bool requestLifeFlag = false;
		static public bool requestKeyFlag = false;
		static public bool boosterFlag = false;
		static public bool boosterRequestFlag = false;
		static public bool inviteFlag = false;
		static public bool gameHelpFlag = false;

		static public bool networkSendLifeFlag = false;
		static public bool networkSendLifeFlag3 = false;
		static public bool networkSendLifeFlag2 = false;
		static public bool networkSendKeyFlag = false;
		static public bool networkRequestLifeFlag = false;
		static public bool networkBoosterFlag = false;
		static public bool networkBoosterRequestFlag = false;
		static public bool networkRequestKeyFlag = false;
		static public bool networkInviteFlag = false;
		static public bool networkGameHelpFlag = false;

		static public bool gameHelpFlagInit = false;
		static public int sendFriendIdx = 0;
		static public int sendFriendIdx2 = 0;
		static public string fbRequestString = string.Empty;
		static public string sendKeySerialString = string.Empty;
		static public string strMapData = null;
		/// <summary>
		/// Combo bounds default to a minimum of 1 and a maximum of 5, for both frequency and count.
		/// The card deck defaults to 4 cards.
		/// </summary>
		static public int n_combo_frequency_max = 5;
		static public int n_combo_frequency_min = 1;
		static public int n_combo_max = 5;
		static public int n_combo_min = 1;
		static public int n_carddeck_count = 4;

		static public int n_missionTime = 0; // 미션용 설정 시간
		static public int n_missionCombo = 0;
		/// <summary>
		/// Starts at 4, the same default as n_carddeck_count.
		/// </summary>
		static public int n_missionCardCount = 4;
		static public List<int> m_star = null;
		static public bool bShowIngamepopup = false;
		/// <summary>
		/// The friend arrays, friendsTime and bfriendsSend start as null and get their sizes when
		/// assigned.
		/// </summary>
		static public UserInfoData[] friendsModel = null;
		static public UserInfoData[] friendsModel2 = null;
		static public float[] friendsTime = null;
		static public bool[] bfriendsSend = null;
		static public List<bool> Mission_Result = null;
		/// <summary>
		/// Created with four entries that all start false, so valid indexes are 0 to 3.
		/// </summary>
		static public bool[] start_item = new bool[4];
		static public int buyitemIdx = 0; //0: 망치, 1: 지팡이, 2: 자석
		static public int item_friendCard_cnt = 0;
		static public string buyshop_target_item = string.Empty;
		static public string buyshop_target_id = string.Empty;
		static public int buyshop_target_count = 0;
		static public int bSuggestion_cnt1 = 0;	//행성3 보유 여부 확인
		static public int bSuggestion_cnt2 = 0;	//행성4 보유 여부 확인

		/// <summary>
		/// Background music, effects and notifications all start switched on.
		/// </summary>
		static public bool BG_ON = true;
		static public bool EFF_ON = true;
		static public bool NOTI_ON = true;
		static public bool bSnd_load = false;

		static public int curRanking = 0;
		static public int preRanking = 0;
		static public int passFriendIdx = 0;
		static public bool bunlockStage = false;
		static public bool bNewitemShow = false;//shop nav alret
		//local Game Cnt and Score
		static public Dictionary<int, Dictionary<string, int>> localGameInfo;

		// Life 시간 체크
		// server
		static public int life_year = 1;
		/// <summary>
		/// A server time kept as six separate ints. The defaults of 1 still form a valid input to
		/// new DateTime(year, month, day, hour, min, sec), giving January 1 of year 1 at 01:01:01.
		/// </summary>
		static public int life_month = 1;
		static public int life_day = 1;
		static public int life_hour = 1;
		static public int life_min = 1;
		static public int life_sec = 1;

		/// <summary>
		/// A second set of time parts, with the suffix 2, that uses the same defaults of 1.
		/// </summary>
		static public int life_year2 = 1;
		static public int life_month2 = 1;
		static public int life_day2 = 1;
		static public int life_hour2 = 1;
		static public int life_min2 = 1;
		static public int life_sec2 = 1;

		static public int life_remain = 1;

		// 타임 체크 flag
		static public bool blifeTimeChk = false;

		/// <summary>
		/// Unassigned DateTime fields hold DateTime.MinValue and TimeSpan fields hold zero, so
		/// subtracting them before they are set gives meaningless gaps.
		/// </summary>
		static public System.DateTime savetime;
		static public System.DateTime curtime;
		static public System.DateTime nowtime;
		static public System.TimeSpan remaintime;

		static public System.DateTime onedaytime;
		static public System.TimeSpan onedaytimeSpan;

		//guestmode
		static public bool guestShow = true;
		static public bool bshowHelp = false;
		static public bool bClearEffInit = false;
		static public bool bClearEffStart = false;
		static public bool bClearEffEnd = false;
		static public int iClearAniCnt = 0;
		static public bool bLobbyItemEff = false;
		static public bool bNoLoading = false;//튜토리얼용

		static public string LastHelpUserID = null;
		static public int[] iKeyCnt = null;
		static public bool[] bGateOpened = null;//게임 시작시 게이트열림 애니메이션 체크

		//20150806updateTutorial
		static public Dictionary<int,int> tuto_level = new Dictionary<int,int> { { 1,0},{ 4,5},{ 5,6},{ 6,7},{ 8,8},{ 11,9},{ 13,10},{ 16,11},{ 21,12},{ 24,13},{ 27,14},{ 41,15},{ 61,16},{ 81,17},{ 101,18},{ 121,19},{ 141,20},{ 161,21},{ 181,22},{ 201,23},{ 221,24},{ 241,25},{ 261,26},{ 281,27},{ 401,29},{ 461,30},{ 531,31},{ 581,32},{ 621,33}};//key: realStage 실제스테이지
		/// <summary>
		/// tuto_level, declared just above, and bShow_Tutorial share the same 29 stage keys, from 1
		/// to 621. For example, tuto_level[21] gives 12 and bShow_Tutorial[21] starts false. A
		/// stage outside these keys throws KeyNotFoundException with the indexer, so check it with
		/// TryGetValue or ContainsKey. A key added to one dictionary should also be added to the
		/// other.
		/// </summary>
		static public Dictionary<int,bool> bShow_Tutorial = new Dictionary<int, bool>{
			{1,false}, // 게임튜토리얼
			{4,false},
			{5,false},
			{6,false},
			{8,false},
			{11,false},
			{13,false},
			{16,false},
			{21,false},
			{24,false},
			{27,false},
			{41,false},
			{61,false},
			{81,false},
			{101,false},
			{121,false},
			{141,false},
			{161,false},
			{181,false},
			{201,false},
			{221,false},
			{241,false},
			{261,false},
			{281,false},
			{401,false},
			{461,false},
			{531,false},
			{581,false},
			{621,false},
		};
		/// <summary>
		/// Starts at the first step, 0.
		/// </summary>
		static public int n_tutorialStep = 0; // 대화, 게임튜토리얼
		static public bool bShowTooltip = false;

		// NetworkChk
		static public bool bNetConn = true;
		/// <summary>
		/// Holds DateTime.MinValue until assigned, while bNetConn starts out true.
		/// </summary>
		static public System.DateTime nettime;

		// sync string
		static public string syc_str = null;

		// network string
		static public string NETWORK_KEY = null;
		/// <summary>
		/// Both network key strings are null until code sets them.
		/// </summary>
		static public string NETWORK_KEY_OR = null;

		static public int bIntroIdx = 0;
		static public bool bIntro = false;

		/// <summary>
		/// New Event
		/// </summary>
		static public bool m_event = false;//New event flag
		static public bool m_event_reward = false;//New event reward flag
		static public bool m_event_check = false; // New event time //event server open 1 or 0
		/// <summary>
		/// Event time parts default to 1, like the life time fields. m_eventTime stays
		/// DateTime.MinValue until assigned.
		/// </summary>
		static public int event_Time_year = 1;
		static public int event_Time_month = 1;
		static public int event_Time_day = 1;
		static public int event_Time_hour = 1;
		static public int event_Time_min = 1;
		static public int event_Time_sec = 1;
		static public DateTime m_eventTime;
		static public bool bFreeKey = false;
		static public bool bNetFreeKey = false;
		/// <summary>
		/// Both waiting times start at -1, below any wait of zero or more, so the initial value can
		/// be told apart from a real countdown.
		/// </summary>
		static public int m_key_waiting_time =  -1; // 하트 대기 시간
		static public int m_free_key_waiting_time = -1; //무료 하트 대기 시간
		static public System.DateTime free_key_curtime;
		static public System.DateTime free_key_nowtime;
		static public System.TimeSpan free_key_remaintime;

		//
		// halloween Event
		//
		static public bool Halloween_Event = false;
		static public bool bHalloween_InGame = false;
		static public bool bHalloween_Reward = false;
		static public int Halloween_Count = 0;
		static public int Halloween_In_Count = 0;
		static public int Halloween_Total_Count = 0;
		static public int Halloween_Pro = 0;
		/// <summary>
		/// The Halloween reward tables start as null. Halloween_Reward maps an int key to its own
		/// string-to-string dictionary.
		/// </summary>
		static public Dictionary<int,Dictionary<string,string>> Halloween_Reward = null;
		static public Dictionary<string,string> Halloween_RewardPopup = null;

		//
		// THANKS Event
		//
		static public bool Thanks_Event = false;//THANKS event flag
		static public bool bThanks_InGame = false;
		static public bool bThanks_N_Reward = false;
		static public bool bThanks_S_Reward = false;
		static public bool bThanks_Reward = false;
		static public float Thanks_Event_Time = 0;
		static public float Thanks_Event_Finish_Time = 0;
		static public int Thanks_Total_Count = 0;
		static public int Thanks_State = 0;
		static public int Thanks_Card_Amount = 0;
		static public int Thanks_Count = 0;
		/// <summary>
		/// Thanks event target counts default to 15 for the N reward and 30 for the S reward.
		/// </summary>
		static public int Thanks_N_total_Count = 15;
		static public int Thanks_S_total_Count = 30;
		static public DateTime thanks_event_curtime;
		static public DateTime thanks_finish_curtime;
		static public Dictionary<string,string> Thanks_RewardPopup = null;
		//
		// XMAS Event
		//
		static public bool Christmas_Event = false;				
		static public bool Christmas_Card_Skin = false;			
		static public int n_Christmas_Card_idx = 0;
		static public bool bChristmas_Card_Skin_Reward = false;	
		static public bool bChristmas_Jewel_Reward = false;		
		static public bool bChristmas_InGame_Reward = false;	
		static public float Christmas_Event_Time = 0;
		static public float Christmas_Event_Card_Skin_Time = 0;	
		static public int Christmas_Total_Count = 0;
		static public int Christmas_Box_Count = 0;				
		/// <summary>
		/// Christmas_Ingame_Type and str_Christmas_Reward_type have no initializer, so they start
		/// as null rather than empty.
		/// </summary>
		static public string Christmas_Ingame_Type;
		static public int Christmas_Ingame_Idx = 0;				
		static public int n_Christmas_Sub_Star = 0;				
		static public int n_Christmas_Sub_Combo = 0;			
		static public bool bChristmas_InGame = false;
		static public string str_Christmas_Reward_type;
		static public int n_Christmas_Reward_index = 0;
		static public int n_Christmas_Reward_amount = 0;	
		static public DateTime christmas_event_curtime;
		static public DateTime christmas_skin_curtime;
		static public Dictionary<string,string> Christmas_Play_RewardPopup = null;
		static public Dictionary<string,string> Christmas_Skin_RewardPopup = null;
		static public Dictionary<string,string> Christmas_Tree_RewardPopup = null;
		static public List<int>  ChristmasSubMission = null;

		//
		// JEWEL Event
		//
		static public bool Jewel_Event = false;
		/// <summary>
		/// Sale time is a float that starts at 0. jewel_event_sale_curtime stays DateTime.MinValue
		/// until set.
		/// </summary>
		static public float Jewel_Event_Sale_Time = 0;
		static public DateTime jewel_event_sale_curtime;

		//
		// CA command
		//
		static public string str_ca_Command = null;

		//
		// ValentineDay Event
		//
		static public bool Valentineday_Event = false;//Valentine day event flag
		static public bool ValentineDay_Info = false;//Valentine day info 
		static public float Valentineday_Event_Sale_Time = 0;
		static public DateTime valentineday_event_sale_curtime;
		/// <summary>
		/// Valentine time parts default to 1, the same pattern as the event and life time fields.
		/// </summary>
		static public int valentine_Time_year = 1;
		static public int valentine_Time_month = 1;
		static public int valentine_Time_day = 1;
		static public int valentine_Time_hour = 1;
		static public int valentine_Time_min = 1;
		static public int valentine_Time_sec = 1;
		static public DateTime m_valentineTime;

		//
		// COIN CARD
		//
		static public int CoinCard_Count = 4;
		static public int BonusBoard_Count = 5;
		static public bool bFreeCoinCard = false;
		static public bool bBuyCoinCard = false;
		static public bool bOpenCoinCard = false;
		static public int nDailySpin = 0;
		static public int nDailyDay = 0;
		static public int nDailyTime = 0;
		static public int nDailyTargetCard = 0;
		static public int n_Daily_Coin_Card = 0;
		static public int n_Daily_Bonus_Coin = 0;
		static public int n_Total_Daily_Coin = 0;
		static public bool bCoinCardClick = false;
		static public List<string> DailyCard_Coin_Reward = null;

		//
		// Sync Event
		//
		static public bool Sync_Event = false;
		static public int Sync_Event_Time = 0;
		static public DateTime sync_event_curtime;
		/// <summary>
		/// A sync event allows 10 plays in total, and the remaining count starts at 0.
		/// </summary>
		static public int Sync_Event_Play_Total_Count = 10;
		static public int Sync_Event_Play_Remain_Count = 0;
		static public bool bSync_Event_Quit = false;
		static public bool bSync_Event_Result = false;
		static public bool bSync_Event_Fail = false;

		//
		// Version Check
		//
		static public int Version_Update_Check = 0;
		static public int Version_Force_Update_Check = 0;
		static public string Version_Update_txt = null;
		static public bool bVersionCheck = true;

		//
		// Patrick Event
		//
		static public bool Patrick_Event = false;
		static public int Patrick_Event_Time = 0;
		static public DateTime patrick_event_curtime;
		/// <summary>
		/// Patrick card counts are floats. The totals default to 7 for type 3 and 10 for type 4.
		/// </summary>
		static public float Patrick_Card_Count_3 = 0;
		static public float Patrick_Card_Count_4 = 0;
		static public float Patrick_Card_Total_3 = 7;
		static public float Patrick_Card_Total_4 = 10;
		static public bool Get_Patrick_Card = false;
		static public bool bPatrick_Reward = false;
		static public bool bPatrick_Skin_Card = false;
		static public int Patrick_InGame_Card = 0;
		static public Dictionary<string,string> Patrick_Reward_Popup = null;

		static public int TextComboMaxCount = 0;

		//
		// gameinfo
		//
		static public bool bGameInfo = false;
		static public bool bGamePermissionClick = false;
		static public int nGamePermissionCheck = 0;
		static public int nVersionChekCount = 0;

		static public int nTutorial_Total_Count = 34;
		static public bool bTutorial_Help = false;

		//rating popup
		static public bool bNextLevel = false;
		static public int nNextCnt = 0;
		static public bool bFirstRating = false;
		static public bool bSetRating = false;
		/// <summary>
		/// dRatingLevel is null until a dictionary is assigned.
		/// </summary>
		static public Dictionary<int,int> dRatingLevel = null;
		static public bool bShowRating = false;

		/// <summary>
		/// A plain pass-through with no checks or side effects.
		/// </summary>
		static public bool bConnect {
			get{
				return bconnect;
			}
			set{
				bconnect = value;
			}
		}

		static public bool bNewStageOpen = false;

		/// <summary>
		/// The getter decodes jewelCnt and the setter encodes the value it is given. For example,
		/// JewelCnt = 10 stores encryptionInt(10) in jewelCnt, and the next read returns
		/// decodingInt of that stored value. Before the first set, reads return decodingInt(0),
		/// which is whatever that decoder makes of 0. Changing jewelCnt directly bypasses the
		/// encoding.
		/// </summary>
		static public int JewelCnt
		{
			get { return EncryptedPlayerPrefs.decodingInt(jewelCnt); }
			set { jewelCnt = EncryptedPlayerPrefs.encryptionInt(value); }
		}

	}
}
