/*
 * Runs the lobby map scene: Start reads shared GLOBAL_SM state plus the parsed server data in
 * c_xmlLoad (or local progress for logged-out players) to fill the top bar, pick the popup for how
 * the player came back from a game, total the stars of each ten-stage zone and build the scrolling
 * map and friend ranking list. Update then ticks event timers, steps frame-counted animations,
 * turns raised network flags into POST requests and feeds first-finger touch into drag and fling
 * scrolling. Each zone is 640 design units tall and scrollY is the map's negative offset. LoadMap
 * and setMap keep only zones within two of the view loaded and shown. Requests use BestHTTP
 * coroutines or Unity WWW per CONST_VALUE.BEST_HTTP_HTTPS; each shows the loading popup, its
 * handler hides it, and retry_type records what retryNet resends.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using game.define;
using Data.Storage.GameInfo;
// This script is attached to the lobby camera
public class scLobby : MonoBehaviour {

	
	/// <summary>
	/// Top bar objects are static so the static setters setCoin, setMail and setJewel can refresh
	/// them without an instance; Start assigns them, so those setters rely on Start having run
	/// first in this scene.
	/// </summary>
	private static GameObject JewelDisplay = null;
	private static GameObject label_coin = null;
	private static GameObject label_life = null;
	private static GameObject label_heart = null;
	private static GameObject label_message = null;
	private static GameObject btn_plus = null;
	/// <summary>
	/// Open tooltips keyed by id: "99" is the unlock tooltip, other keys are a two-digit zone, an
	/// underscore and a box index such as "03_1". onStart closes every listed tooltip on the next
	/// touch and clears the map; clickToolTip and clickLock add to it.
	/// </summary>
	public static Dictionary<string, bool> tooltipCtr = new Dictionary<string, bool>();
	private static bool guestShow_pre = false;
	private static GameObject lobby_UI = null;
	private bool bInit = false;

	/// <summary>
	/// bTouch is true while a drag begun in onStart is being tracked. bMove blocks touch and most
	/// clicks while a tween or the treasure box animation moves the map; the tween end callbacks
	/// and the box animation clear it.
	/// </summary>
	private bool bTouch = false;
	private bool bMove = false;
	/// <summary>
	/// Touch positions in design units measured from the top of the screen: T_Y is where the touch
	/// began, T_Y1 the previous sample, T_Y2 the latest move (0 until the first move), T_Y3 the
	/// release point and T_X the x used to exclude the ranking board strip.
	/// </summary>
	private float T_Y, T_Y1, T_Y2, T_Y3, T_X, T_X2;
	
	private GameObject board_topbar;
	
	/// <summary>
	/// Both arrays are indexed by zone. bLoadMap turns true once LoadMap has built a zone's
	/// prefabs; bshowMap tracks whether they are currently active. setMap deactivates far zones
	/// without unloading them, so bringing one back only reactivates it.
	/// </summary>
	private bool[] bshowMap;
	private bool[] bLoadMap;
	
	private GameObject bg_lock_black;
	private GameObject Map_Skin;
	
	/// <summary>
	/// Per-zone object tables filled by LoadMap, each sized MAX_LEVEL_ZONE+1 in drawlobby; entries
	/// stay null for zones never loaded.
	/// </summary>
	private GameObject[] lobby_stage;
	private GameObject[] landmark;
	/// <summary>
	/// The inner arrays hold the zone's three star boxes, each keyed by box index 0 to 2 as in
	/// c_xmlLoad.tBoxObj2[zone][box].
	/// </summary>
	private GameObject[][] star_box;
	private GameObject[][] star_box_icon;
	private GameObject[][] star_box_tooltip;
	/// <summary>
	/// levelstar[zone][stage 0..8][star 0..2] and level_bg[zone][stage 0..8] cover the nine level
	/// balls; level_guideline has ten entries per zone.
	/// </summary>
	private GameObject[][][] levelstar;
	private GameObject[][] level_bg;
	private GameObject[][] level_guideline;
	private GameObject e_stage_effect_back;
	private GameObject e_landmark_effect_back;
	
	/// <summary>
	/// scrollY is 0 with zone 0 in view and falls by 640 per zone, down to -(MAX_LEVEL_ZONE*640);
	/// Map_Skin's y is scrollY times NGUI_SCALE.
	/// </summary>
	private float scrollY;
	/// <summary>
	/// Remaining fling distance set by onEnd and drained a quarter at a time by Update; non-zero
	/// means the map is still gliding.
	/// </summary>
	private float scrollAmount;
	/// <summary>
	/// Touch duration in seconds times 3, used in onEnd as the divisor that turns swipe length into
	/// fling distance.
	/// </summary>
	private double scrollSpeed = 0;
	/// <summary>
	/// Start and end times of the current touch; their difference picks between whole-swipe and
	/// last-segment flings in onEnd.
	/// </summary>
	private DateTime touchStartTime;
	private DateTime touchEndTime;
	
	
	private bool bMapLoading = false;

	private GameObject pouch_coin_img = null;
	
	/// <summary>
	/// tboxAni is the box-opening animation spawned and destroyed by Update; levelball_arrow bobs
	/// over the frontier stage while bArrowSet is true.
	/// </summary>
	private GameObject tboxAni;
	private GameObject levelball_arrow;
	private bool bArrowSet = false;
	private bool bArrowSet2 = false;
	
	/// <summary>
	/// Frame counter for the arrow bob; Update steps it each frame and resets it at 39.
	/// </summary>
	private float ArrowCnt = 0;
	
	public GameObject board_user_ranking;
	private GameObject btn_open;
	private GameObject btn_close;
	
	/// <summary>
	/// True from the start of a ranking board slide until endRankMove; click handlers ignore input
	/// meanwhile.
	/// </summary>
	private bool brankMove = false;
	
	/// <summary>
	/// Mirrors whether the lock overlay and locked01 are active so drawLock and drawUnlockAni2 only
	/// toggle them on a change.
	/// </summary>
	private bool bLockShow = false;
	
	private GameObject locked01 = null;
	/// <summary>
	/// The three key_open1..3 icons on the lock, shown up to GLOBAL_SM.currentKeyCnt by drawlobby
	/// and hidden by MoveMapEnd2 after an unlock.
	/// </summary>
	private GameObject[] lock_key;
	private GameObject lock_key_empty;
	
	private GameObject lobbyunlock_ani = null;
	private GameObject unlockTooltip;
	
	/// <summary>
	/// The Popup object; every popup, the loading indicator and the free key label are reached
	/// through its scPopup component.
	/// </summary>
	private GameObject c_pop = null;
	string _tidT;
	
	private GameObject RankGrid = null;
	private GameObject[] Friend_slot;
	private GameObject clearAni = null;
	
	/// <summary>
	/// Lobby item animations for zones 0 to 2, created in LoadMap.
	/// </summary>
	private GameObject[] lobby_item;
	private GameObject lobbyItemAni = null;
	
	private GameObject intro_bg = null;
    private GameObject intro_cut = null;
    private GameObject intro_skip = null;
    /// <summary>
    /// Seconds accumulated by Update while GLOBAL_SM.bIntro is true; every 2 seconds it calls
    /// DrawIntro to advance the intro.
    /// </summary>
    private float introTime = 0f;

    private GameObject hallowen_icon = null;
	private GameObject thanks_icon = null;
    private GameObject christmas_icon = null;
    private GameObject sale_icon = null;
	private GameObject home_Btn = null;
    private GameObject valentine_icon = null;
    private GameObject valentine_Ribbon = null;
    private GameObject DailyCard_icon = null;
    private GameObject Sync_Icon = null;
    private GameObject Sync_count = null;
    private GameObject Patrick_Icon = null;

    /// <summary>
    /// Details of the one pending treasure box, written by drawTbox when a box first reaches its
    /// star requirement and read by Update when GLOBAL_SM.bTboxAniStart is raised; tboxPosition.x
    /// is the zone and y the box index.
    /// </summary>
    private string tbox_kid;
	private string tbox_type;
	private int tbox_amount;
	private Vector2 tboxPosition;
	/// <summary>
	/// Countdowns in seconds; when either runs from above 0 down to 0 in Update,
	/// scPopup.DrawThanksTip is shown once and the value is pinned at 0.
	/// </summary>
	public static float m_thanks_Ntip = 0f;
	public static float m_thanks_Stip = 0f;
	
	/// <summary>
	/// Per friend slot objects from drawRank, indexed like GLOBAL_SM.friendsModel; they stay null
	/// for logged-out players, which Update checks before ticking timers.
	/// </summary>
	private GameObject[] rank_star_time;
	private GameObject[] rank_time_label;
	private GameObject[] rank_star_label;
	
	/// <summary>
	/// Coin images per ranking slot, hidden at build time and animated then destroyed by
	/// clickRankCoin.
	/// </summary>
	private GameObject[] friend_collect_coin_img;
	
	/// <summary>
	/// Friend index of the last rank coin request, kept so retryNet can rebuild that request.
	/// </summary>
	private int netFriendIdx;
	
	/// <summary>
	/// Static so the static DrawThanksArr and Start can reach them; thanks_count shows the
	/// thanksgiving total and thanks_arr is hidden by DrawThanksArr.
	/// </summary>
	public static GameObject thanks_count = null;
	public static GameObject thanks_arr = null;

	public static GameObject valentineAni = null;

    /// <summary>
    /// True when the ranking board sits in its open position; onStart and onEnd widen the map touch
    /// area by 108 units when it is false.
    /// </summary>
    private Boolean brankShow = true;
    /// <summary>
    /// Time the friend countdown labels were last decremented; Update ticks them once it is a
    /// second old.
    /// </summary>
    DateTime sendtime_cur = DateTime.Now;

    // Use this for initialization
    void Start () {	
		// Touch and move locks are cleared first so a reloaded lobby accepts input again once
		// GLOBAL_SM.bLoadingScene is lowered at the end of Start.
		bInit = false;
		bTouch = false;
		bMove = false;

        // HOTween must be initialised before the rank board and map tweens started later in Start
        // and in handlers.
        HOTween.Init (true,true,true);
		GLOBAL_SM.bShowpopup = false;
		GLOBAL_SM.bPopupAniStart = false;
		
		// btn_open and btn_close are children of the ranking board and are swapped by
		// clickRankShow and clickRankShowStart.
		board_user_ranking = GameObject.Find("board_user_ranking");
		btn_open = GameObject.Find("board_user_ranking/btn_open");
		btn_close = GameObject.Find("board_user_ranking/btn_close");
		if(GLOBAL_SM.bLogin_pre == true) {
			GameObject.Find("guestText").SetActive(false);
		}

		GLOBAL_SM.guestShow = true;

		c_pop = GameObject.Find("Popup");
		
		lobbyunlock_ani = GameObject.Find("lobbyunlock_ani");
		// GameObject.Find does not return inactive objects, so each of these is looked up while
		// still active and only then hidden; later code reuses the stored reference to show it
		// again.
		lobbyunlock_ani.SetActive(false);
		
		GLOBAL_SM.bTboxAni = false;
		GLOBAL_SM.bTboxAniStart = false;
		GLOBAL_SM.bTboxAniEnd = false;
		
		GLOBAL_SM.bClearEffInit = false;
		GLOBAL_SM.bClearEffStart = false;
		GLOBAL_SM.bClearEffEnd = false;
		
		board_topbar = GameObject.Find("board_topbar");
		
		JewelDisplay = GameObject.Find("JewelDisplay");
		label_coin = GameObject.Find("label_coin");
		label_life = GameObject.Find("label_life");
		label_heart = GameObject.Find("label_heart");
		btn_plus   = GameObject.Find("top_life_plus_btn");
		label_message = GameObject.Find("label_message");
		
		e_stage_effect_back = GameObject.Find("e_stage_here");
		e_stage_effect_back.SetActive(false);
		e_landmark_effect_back = GameObject.Find("e_stage_effect_back");
		e_landmark_effect_back.SetActive(false);
		levelball_arrow = GameObject.Find("levelball_arrow");
		levelball_arrow.SetActive(false);
		pouch_coin_img = GameObject.Find("pouch_coin_img");
		pouch_coin_img.SetActive(false);
		
		bArrowSet = false;
		brankShow = true;

		locked01 = GameObject.Find("locked01");
		unlockTooltip = GameObject.Find("tooltip_unlock");
       intro_bg = GameObject.Find("IntroBg");
        intro_cut = GameObject.Find("IntroCut");
        intro_skip = GameObject.Find("btn_intro_skip");
        lobby_UI = GameObject.Find("Lobby_ui");
        home_Btn = GameObject.Find("Lobby_ui/setting/btn_home");

		GLOBAL_SM.bNewitemShow = false;
		// States 0 and 9 are rewritten to 8, so this first-entry branch runs only until the state
		// changes again; the login branch loads server data, the logout branch relies on values
		// already in GLOBAL_SM.
		if(GAME_STATE.CURRENT_STATE == 0 || GAME_STATE.CURRENT_STATE == 9)
		{
			GAME_STATE.CURRENT_STATE = 8;
			if(GLOBAL_SM.bLogin == true) //로그인 유저
			{
				setDataForLogin();

				// Pending mail takes priority over the new stage popup; only one of the two is
				// drawn.
				if(GLOBAL_SM.s_numOfMail > 0){
					
					c_pop.GetComponent<scPopup>().DrawMessageCenter();
					GLOBAL_SM.bshowHelp = true;
				}else if(GLOBAL_SM.bNewStageOpen == true){
					
					c_pop.GetComponent<scPopup>().DrawNewStageOpen();
				}
			}
			else //로그아웃 유저
			{
				
				setDataForLogout();
				
				//모바일 전용 이벤트
				if(CONST_VALUE.MOBIL_EVENT_MODE == true)
				{
					c_data.loadMobileEvent();
					c_data.loadValentineEvent();
					// The mobile event popup needs max_level of 8 or more and both m_event and
					// m_event_reward still false, so a player who has joined or been rewarded does
					// not see it again.
					if(GLOBAL_SM.max_level >= 8 && GLOBAL_SM.m_event == false && GLOBAL_SM.m_event_reward == false)
					{
						c_pop.GetComponent<scPopup>().DrawMobileEventpopup();
					}
				}
			}
		}
		else if(GAME_STATE.CURRENT_STATE == (int)GAME_STATE.eSTATE.WIN) {
			setTopUI();
			
			if (GLOBAL_SM.bHalloween_InGame == true)
			{
				if (GLOBAL_SM.bHalloween_Reward == true)
				{
					GLOBAL_SM.bHalloween_InGame = false;
					c_pop.GetComponent<scPopup>().DrawHalloweenRewardpopup();
				}
				else
				{
					c_pop.GetComponent<scPopup>().DrawHalloweenPumpkinpopup();
				}
			}
			else if (GLOBAL_SM.bThanks_InGame == true)
			{
				c_pop.GetComponent<scPopup>().DrawThanksCardpopup();
			}
			else if (GLOBAL_SM.bChristmas_InGame_Reward == true && GLOBAL_SM.bChristmas_InGame == true)
			{
				c_pop.GetComponent<scPopup>().DrawChristmasRewardpopup();
			}
            else if (GLOBAL_SM.bSync_Event_Result == true)
            {
                if (GLOBAL_SM.bLogin == true)
                {
                    GLOBAL_SM.bSync_Event_Fail = false;
                    c_pop.GetComponent<scPopup>().DrawSyncEventResult();
                }
            }
            else if (GLOBAL_SM.Get_Patrick_Card == true)
            {
                if (GLOBAL_SM.bLogin == true)
                {
                    if (GLOBAL_SM.bPatrick_Reward == true)
                    {
                        // A skin reward opens its own popup; any other reward_type shares
                        // DrawPatrickEventReward. bPatrick_Reward is cleared afterwards so the
                        // reward shows once.
                        if (GLOBAL_SM.Patrick_Reward_Popup["reward_type"] == "skin")
                        {
                            c_pop.GetComponent<scPopup>().DrawPatrickEventSkin();
                        }
                        else
                        {
                            c_pop.GetComponent<scPopup>().DrawPatrickEventReward();
                        }
                        GLOBAL_SM.bPatrick_Reward = false;
                    }
                    else
                    {
                        GLOBAL_SM.Get_Patrick_Card = false;
                        c_pop.GetComponent<scPopup>().DrawPatrickEventCard();
                    }
                }
            }
			else if(GLOBAL_SM.TextComboMaxCount >= 10 && GLOBAL_SM.select_level >= 30)	//축하팝업에서 콤보 몇개가 만들어졌는지 보여주기
			{
				c_pop.GetComponent<scPopup>().DrawComboSystemPopup();
			}
			else
				c_pop.GetComponent<scPopup>().DrawClearpopup();
			
			// Progress advances only when the cleared stage was the frontier. Replaying an older
			// stage leaves max_level alone.
			if(GLOBAL_SM.select_level == GLOBAL_SM.max_level)
			{
				GLOBAL_SM.max_level++;
				// For logged-in players the incremented value is replaced by
				// GLOBAL_SM.max_end_level, and max_level_web and s_level then follow whichever
				// value stands.
				if(GLOBAL_SM.bLogin == true){
					
					GLOBAL_SM.max_level = GLOBAL_SM.max_end_level;
					
				}
				GLOBAL_SM.max_level_web = GLOBAL_SM.max_level;
				GLOBAL_SM.s_level = GLOBAL_SM.max_level;
				
				if(GLOBAL_SM.bLogin == true)
				{
					// A frontier on the first stage of a zone means its gate was just reached.
					// With max_level 21, 21 % 10 is 1 and tBoxObj[1] is checked; if not "true",
					// bClearEffInit is raised, which makes LoadMap show zone 1's landmark in its
					// before motion.
					if(GLOBAL_SM.max_level%10 == 1 && c_xmlLoad.tBoxObj[GLOBAL_SM.max_level / 10 - 1]["opened"] != "true")
					{
						GLOBAL_SM.bClearEffInit = true;
					}
					GLOBAL_SM.bClearEffStart = false;
				}
				else
				{
					// Guests use the local bGateOpened table in place of the server's opened flag,
					// with the same index max_level / 10 - 1.
					if(GLOBAL_SM.max_level%10 == 1 && GLOBAL_SM.bGateOpened[GLOBAL_SM.max_level / 10 - 1] == false)
					{
						GLOBAL_SM.bClearEffInit = true;
					}
					GLOBAL_SM.bClearEffStart = false;
				}
				
				// Compares the new frontier with the three item unlock stages; the first matching
				// tool not yet shown is marked, saved and announced, and the loop stops there.
				for (int j=0; j<3; j++)
				{
					if (GLOBAL_SM.max_level == SHOP.ITEM_UNLOCK_LEVEL[j] && GAME_STATE.MAGIC_TOOL_SHOW[j] == false)
					{
						GAME_STATE.MAGIC_TOOL_SHOW[j] = true;
						c_data.saveItemShow();
						GLOBAL_SM.bNewitemShow = true;
						
						break;
					}
				}
				
				// Guests keep progress only locally, so the new max level is written at once.
				if (GLOBAL_SM.bLogin == false)
				{
					c_data.saveLocalGameData();
				}
			}
		}
		else if((GAME_STATE.CURRENT_STATE >= (int)GAME_STATE.eSTATE.PAUSE && GAME_STATE.CURRENT_STATE <= (int)GAME_STATE.eSTATE.LOSESHOW)
				|| GAME_STATE.CURRENT_STATE == (int)GAME_STATE.eSTATE.STOPBTN) {
						
			setTopUI();
			
                if (GLOBAL_SM.bSync_Event_Result == true)
                {
                    if (GLOBAL_SM.bLogin == true)
                    {
                        GLOBAL_SM.bSync_Event_Fail = true;
                        c_pop.GetComponent<scPopup>().DrawSyncEventResult();
                    }
                }
                else
                {
                    c_pop.GetComponent<scPopup>().DrawFailpopup();
                }
        }

        // Star totals are rebuilt on every Start, one slot per zone, before any map drawing reads
        // them.
        GLOBAL_SM.levelzone_star = new int[CONST_VALUE.MAX_LEVEL_ZONE+1];
        for (int i=0; i<GLOBAL_SM.levelzone_star.Length; i++) {
			GLOBAL_SM.levelzone_star[i] = 0;
		}
		
		if(GLOBAL_SM.bLogin == true)	//로그인 유저
		{
			label_message.GetComponent<UILabel>().text = c_util.c_tostring(GLOBAL_SM.s_numOfMail);
			try
			{
				// rankInfoObj is keyed by zero-based stage index, so entry i adds to zone i / 10;
				// index 25, stage 26, goes to zone 2. Only rows with the player's uid count. A
				// parse failure ends the summing there and keeps what was already added.
				for (int i=0; i<c_xmlLoad.rankInfoObj.Count; i++) {
					for (int j=0; j<c_xmlLoad.rankInfoObj[i].Count; j++) {
						if(c_xmlLoad.rankInfoObj[i][j]["uid"].Equals(GLOBAL_SM.myUID)) {
                            c_util.N_LOG("star [" + i + "] [" + j + "] [star_point]=" + c_xmlLoad.rankInfoObj[i][j]["star_point"]);
                            GLOBAL_SM.levelzone_star[i/10] += int.Parse(c_xmlLoad.rankInfoObj[i][j]["star_point"]);
						}
					}
				}
			}
			catch (Exception) {}
			
			
			// The opened table is built only when still null, so it lasts across lobby visits.
			// Boxes already earned are marked opened here from the totals, which keeps drawTbox
			// from replaying the opening animation for them; only boxes crossing their requirement
			// later animate.
			if(GLOBAL_SM.levelzone_tbox_opned == null) 
			{
				GLOBAL_SM.levelzone_tbox_opned = new bool[CONST_VALUE.MAX_LEVEL_ZONE+1][];
				for (int i=0; i<GLOBAL_SM.levelzone_tbox_opned.Length; i++) {
					GLOBAL_SM.levelzone_tbox_opned[i] = new bool[3];
				}
				for(int i=0; i<GLOBAL_SM.levelzone_tbox_opned.Length; i++) {
					for (int j=0; j<GLOBAL_SM.levelzone_tbox_opned[i].Length; j++) {
						GLOBAL_SM.levelzone_tbox_opned[i][j] = false;
					}
				}
				for (int i = 0; i < CONST_VALUE.MAX_LEVEL_ZONE+1; i++) {
					for (int j = 0; j < 3; j++) {
						if(GLOBAL_SM.levelzone_star[i] >= int.Parse(c_xmlLoad.tBoxObj2[i][j]["star_requirement"])) {
							GLOBAL_SM.levelzone_tbox_opned[i][j] = true;
						}
					}
				}
			}
		}
		else {	//로그아웃 유저
   				try
   				{
					// localGameInfo is assumed keyed 0 to Count-1 by zero-based stage index,
					// summed per zone the same way as the server rows.
					for (int i = 0; i < GLOBAL_SM.localGameInfo.Count; i++) {
						GLOBAL_SM.levelzone_star[i/10] += GLOBAL_SM.localGameInfo[i]["star"];
					}
				}
				catch (Exception) {}
				
				if(GLOBAL_SM.levelzone_tbox_opned == null) {
					GLOBAL_SM.levelzone_tbox_opned = new bool[CONST_VALUE.MAX_LEVEL_ZONE+1][];
					for (int i=0; i<GLOBAL_SM.levelzone_tbox_opned.Length; i++) {
						GLOBAL_SM.levelzone_tbox_opned[i] = new bool[3];
					}
					for(int i=0; i<GLOBAL_SM.levelzone_tbox_opned.Length; i++) {
						for (int j=0; j<GLOBAL_SM.levelzone_tbox_opned[i].Length; j++) {
							GLOBAL_SM.levelzone_tbox_opned[i][j] = false;
						}
					}
					
					for (int i = 0; i < CONST_VALUE.MAX_LEVEL_ZONE+1; i++) {
						for (int j = 0; j < 3; j++) {
							// Each box check has its own try, so one missing or bad
							// star_requirement leaves only that box unmarked.
							try
							{
								if(GLOBAL_SM.levelzone_star[i] >= int.Parse(c_xmlLoad.tBoxObj2[i][j]["star_requirement"])) {
									GLOBAL_SM.levelzone_tbox_opned[i][j] = true;
								}
							}
							catch (Exception) {}
						}
					}
				}
		}

		// drawlobby needs levelzone_star and levelzone_tbox_opned from above; drawRank needs the
		// friend tables filled by setDataForLogin.
		drawlobby();
		drawRank();
		
		if(GLOBAL_SM.bLogin == false) {

		} else {
			
			// clickRankShowStart flips brankShow from true to false and moves the ranking board
			// 108 units right, so logged-in players start with onStart counting those 108 units as
			// map area.
			setGuest(false);
			
			clickRankShowStart();
		}
		
		
		// Play lobby bgm sound
		if(GLOBAL_SM.BG_ON){
			c_util.L_LOG("LOBBY_BGM PLAY");
			AudioController.Play(SOUND_TYPE.LOBBY_BGM);
		}
		
		// Lowering this flag is what lets onStart, the click handlers and the Escape check in
		// Update respond.
		GLOBAL_SM.bLoadingScene = false;

        try
        {
            // Each event icon block below follows the same rule: hide first, then show only for a
            // logged-in player whose event flag is on and whose remaining time or count is above
            // 0. An exception skips that icon and leaves the others unaffected.
            hallowen_icon = GameObject.Find("halloween_anchor");

            if (hallowen_icon != null)
            {
                hallowen_icon.SetActive(false);
            }

            if (hallowen_icon != null)
            {
                if (GLOBAL_SM.bLogin)
                {
                    if (GLOBAL_SM.Halloween_Event == false)
                    {
                        hallowen_icon.SetActive(false);
                    }
                    else
                    {
                        hallowen_icon.SetActive(true);
                    }
                }
                else
                {
                    hallowen_icon.SetActive(false);
                }
            }
        }
        catch (Exception)
        {
        }

        try
        {
            thanks_icon = GameObject.Find("thanksgiving_anchor");
            // The count label is looked up under the anchor while it is still active, before the
            // anchor is hidden.
            thanks_count = GameObject.Find("thanksgiving_anchor/btn/label_count");

            if (thanks_icon != null)
            {
                thanks_icon.SetActive(false);
            }
            if (thanks_icon != null)
            {
                if (GLOBAL_SM.bLogin)
                {
                    if (GLOBAL_SM.Thanks_Event == false)
                    {
                        thanks_icon.SetActive(false);
                    }
                    else
                    {
                        if (GLOBAL_SM.Thanks_Event_Time > 0)
                        {
                            thanks_icon.SetActive(true);
                            thanks_count.GetComponent<UILabel>().text = GLOBAL_SM.Thanks_Total_Count.ToString();
                        }
                        else
                        {
                            thanks_icon.SetActive(false);
                        }
                    }
                }
                else
                {
                    thanks_icon.SetActive(false);
                }
            }
        }
        catch (Exception)
        {
        }

        try
        {
            christmas_icon = GameObject.Find("christmas_anchor");

            // thanks_arr is looked up under the Christmas anchor; DrawThanksArr hides it when the
            // Christmas icon is shown.
            thanks_arr = GameObject.Find("christmas_anchor/btn/btn_arr");

            if (christmas_icon != null)
            {
                christmas_icon.SetActive(false);
            }

            if (christmas_icon != null)
            {
                if (GLOBAL_SM.bLogin)
                {
                    if (GLOBAL_SM.Christmas_Event == false)
                    {
                        christmas_icon.SetActive(false);
                    }
                    else
                    {
                        if (GLOBAL_SM.Christmas_Event_Time > 0)
                        {
                            christmas_icon.SetActive(true);
                            DrawThanksArr();
                        }
                        else
                        {
                            christmas_icon.SetActive(false);
                        }
                    }
                }
                else
                {
                    christmas_icon.SetActive(false);
                }
            }
        }
        catch (Exception)
        {
        }

        try
        {
            sale_icon = GameObject.Find("board_jewel/icon_sale");

            if (sale_icon != null)
            {
                sale_icon.SetActive(false);
            }
            if (sale_icon != null)
            {
                if (GLOBAL_SM.bLogin)
                {
                    if (GLOBAL_SM.Jewel_Event == false)
                    {
                        sale_icon.SetActive(false);
                    }
                    else
                    {
                        if (GLOBAL_SM.Jewel_Event_Sale_Time > 0)
                        {
                            sale_icon.SetActive(true);
                        }
                        else
                        {
                            sale_icon.SetActive(false);
                        }
                    }
                }
                else
                {
                    sale_icon.SetActive(false);
                }
            }
        }
        catch (Exception)
        {
        }
		
		try
        {
            // The heart ribbon and the valentine icon below use the same flag and sale time, so
            // they appear and disappear together.
            valentine_Ribbon = GameObject.Find("board_topbar/heart/valentineday_heart");

            if (valentine_Ribbon != null)
            {
                valentine_Ribbon.SetActive(false);
            }
            if (valentine_Ribbon != null)
            {
                if (GLOBAL_SM.bLogin)
                {
                    if (GLOBAL_SM.Valentineday_Event == false)
                    {
                        valentine_Ribbon.SetActive(false);
                    }
                    else
                    {
                        if (GLOBAL_SM.Valentineday_Event_Sale_Time > 0)
                        {
                            valentine_Ribbon.SetActive(true);
                        }
                        else
                        {
                            valentine_Ribbon.SetActive(false);
                        }
                    }
                }
                else
                {
                    valentine_Ribbon.SetActive(false);
                }
            }
        }
        catch (Exception)
        {
        }
		
		try
        {
            valentine_icon = GameObject.Find("valentine_anchor");

            if (valentine_icon != null)
            {
                valentine_icon.SetActive(false);
            }
            if (valentine_icon != null)
            {
                if (GLOBAL_SM.bLogin)
                {
                    if (GLOBAL_SM.Valentineday_Event == false)
                    {
                        valentine_icon.SetActive(false);
                    }
                    else
                    {
                        if (GLOBAL_SM.Valentineday_Event_Sale_Time > 0)
                        {
                            valentine_icon.SetActive(true);
                        }
                        else
                        {
                            valentine_icon.SetActive(false);
                        }
                    }
                }
                else
                {
                    valentine_icon.SetActive(false);
                }
            }
        }
        catch (Exception)
        {
        }
		
        try
        {
            // The daily card hides when the feature is off or the player is a guest; otherwise its
            // scene state is left as is.
            DailyCard_icon = GameObject.Find("coin_card");
            if (CONST_VALUE.DAILY_COIN_CARD == false)
            {
                DailyCard_icon.SetActive(false);
            }
            if (DailyCard_icon != null && GLOBAL_SM.bLogin == false)
            {
                DailyCard_icon.SetActive(false);
            }
        }
        catch (Exception)
        {
        }

        try
        {
            Sync_Icon = GameObject.Find("sync_event");
            Sync_count = GameObject.Find("sync_event/sync_count");

            if (Sync_Icon != null)
            {
                Sync_Icon.SetActive(false);
            }
            if (Sync_Icon != null)
            {
                if (GLOBAL_SM.bLogin)
                {
                    if (GLOBAL_SM.Sync_Event == false)
                    {
                        Sync_Icon.SetActive(false);
                    }
                    else
                    {
                        // The sync icon stays hidden once no plays remain, even while the event
                        // flag is still on.
                        if (GLOBAL_SM.Sync_Event_Play_Remain_Count > 0)
                        {
                            Sync_Icon.SetActive(true);
                            Sync_count.GetComponent<UILabel>().text = GLOBAL_SM.Sync_Event_Play_Remain_Count.ToString();
                        }
                        else
                        {
                            Sync_Icon.SetActive(false);
                        }
                    }
                }
                else
                {
                    Sync_Icon.SetActive(false);
                }
            }
        }
        catch (Exception)
        {
        }

        try
        {
            Patrick_Icon = GameObject.Find("patrick_event");
            if (Patrick_Icon != null)
            {
                Patrick_Icon.SetActive(false);
            }
            if (Patrick_Icon != null)
            {
                if (GLOBAL_SM.bLogin)
                {
                    if (GLOBAL_SM.Patrick_Event == false)
                    {
                        Patrick_Icon.SetActive(false);
                    }
                    else
                    {
                        if (GLOBAL_SM.Patrick_Event_Time > 0)
                        {
                            Patrick_Icon.SetActive(true);
                        }
                        else
                        {
                            Patrick_Icon.SetActive(false);
                        }
                    }
                }
                else
                {
                    Patrick_Icon.SetActive(false);
                }
            }
        }
        catch (Exception)
        {
        }

        // DrawIntro runs the first-play intro or restores the lobby UI; drawHome then sets the
        // home button from the initial scrollY.
        DrawIntro();
		drawHome();

        if (CONST_VALUE.UPDATE_MODE == true)
		{
			// The wait time is read from the gate just below the current zone. For example, max
			// stage 35 reads tBoxObj[2]. Below stage 10 there is no such gate, as for the free key below.
			try {
			GLOBAL_SM.m_key_waiting_time = int.Parse(c_xmlLoad.tBoxObj[GLOBAL_SM.max_level / 10 - 1]["key_waiting_time"]);
			}
			catch (Exception) {}
			// A free key timer starts only on a zone's first stage for logged-in players: its
			// deadline is now plus free_key_waiting_time seconds, read from the gate below, so
			// max_level 21 reads tBoxObj[1].
			if (GLOBAL_SM.max_level % 10 == 1 && GLOBAL_SM.bLogin == true)
			{
                try {
                    GLOBAL_SM.m_free_key_waiting_time = int.Parse(c_xmlLoad.tBoxObj[GLOBAL_SM.max_level / 10 - 1]["free_key_waiting_time"]);
                    GLOBAL_SM.free_key_curtime = DateTime.Now.AddSeconds(GLOBAL_SM.m_free_key_waiting_time);
                }
                catch (Exception) {}
			}
			else
			{
            }
        }

        // Thanksgiving deadlines are rebuilt from the stored remaining seconds, replacing any set
        // in setDataForLogin.
        if(CONST_VALUE.THANKS_EVENT_MODE == true && GLOBAL_SM.bLogin == true)
        {
            try {
                GLOBAL_SM.thanks_event_curtime = DateTime.Now.AddSeconds(GLOBAL_SM.Thanks_Event_Time);
				GLOBAL_SM.thanks_finish_curtime = DateTime.Now.AddSeconds(GLOBAL_SM.Thanks_Event_Finish_Time);
            }
            catch (Exception) {}
        }


        c_data.loadRating();

    }
    public static void LifeNotificationSetting() {
    }
    /// <summary>
    /// Resends the last request after a connection retry by raising its flag again, so Update sends
    /// it on a later frame. The box and the ranking coin send their request here directly. It returns
    /// false when handled, which clears bRetry_net. It returns true for any other type, and while
    /// bRetry_net stays true the rest of Update, touch included, does not run.
    /// </summary>
    private bool retryNet() {
		switch (GLOBAL_SM.retry_type) {
		case GAME_STATE.NETWORK_SEND_KEY:
			GLOBAL_SM.networkSendKeyFlag = true;
			break;
		case GAME_STATE.NETWORK_SEND_LIFE:
			GLOBAL_SM.networkSendLifeFlag = true;
			break;
		case GAME_STATE.NETWORK_REQ_LIFE:
			GLOBAL_SM.networkRequestLifeFlag = true;
			break;
		case GAME_STATE.NETWORK_REQ_KEY:
			GLOBAL_SM.networkRequestKeyFlag = true;
			break;
		case GAME_STATE.NETWORK_SEND_BOOSTER:
			GLOBAL_SM.networkBoosterFlag = true;
			break;
		case GAME_STATE.NETWORK_REQ_BOOSTER:
			GLOBAL_SM.networkBoosterRequestFlag = true;
			break;
		case GAME_STATE.NETWORK_INVITE:
			GLOBAL_SM.networkInviteFlag = true;
			break;
		case GAME_STATE.NETWORK_HELP:
			GLOBAL_SM.networkGameHelpFlag = true;
			break;
		case GAME_STATE.NETWORK_TBOX:
		{
			// The box request is rebuilt from tbox_kid, which still holds the box whose request
			// failed, and sent directly.
			Dictionary<string, string> post = new Dictionary<string, string>();
			if(GLOBAL_SM.NETWORK_KEY_OR != null) post.Add("signed_key", GLOBAL_SM.NETWORK_KEY_OR );
			post.Add("device", "android");
			post.Add("userversion", VERSION_CONTROL.APP_VERSION_ANDROID.ToString() );
			post.Add("kid", tbox_kid );

			if(CONST_VALUE.BEST_HTTP_HTTPS == true)
				StartCoroutine(tBoxPOST_Http(URL.OPEN_TBOX, post));
			else
                tBoxPOST(URL.OPEN_TBOX, post);
		}
			break;
		case GAME_STATE.NETWORK_RANKCOIN:
			
			Dictionary<string, string> post2 = new Dictionary<string, string>();
			if(GLOBAL_SM.NETWORK_KEY_OR != null) post2.Add("signed_key", GLOBAL_SM.NETWORK_KEY_OR );
			post2.Add("device", "android");
			post2.Add("userversion", VERSION_CONTROL.APP_VERSION_ANDROID.ToString() );
			// netFriendIdx is the friend from the failed rank coin request, so the retry targets
			// the same uid.
			post2.Add("target_uid", GLOBAL_SM.friendsModel[netFriendIdx].uid);
			
			if(CONST_VALUE.BEST_HTTP_HTTPS == true)
				StartCoroutine(POST_Http(URL.COLLECT_FRIEND_BONUS, post2));
            else
                POST(URL.COLLECT_FRIEND_BONUS, post2, false);
			break;
		default:
			return true;
		}
		return false;
	}
	// Update is called once per frame
	void Update () {
		// The free key countdown runs only in update mode. While the popup's free key label is
		// visible it shows free_key_remaintime, and when that reaches 0 seconds bNetFreeKey is
		// raised.
		if(CONST_VALUE.UPDATE_MODE == true)
		{
			c_timeController.runFreeKeyTime();
			if (c_pop.GetComponent<scPopup>().free_key_time_text != null)
			{
				if (c_pop.GetComponent<scPopup>().free_key_time_text.activeSelf == true)
				{
					c_pop.GetComponent<scPopup>().free_key_time_text.GetComponent<UILabel>().text = c_util.formatTime2((int)GLOBAL_SM.free_key_remaintime.TotalSeconds);
					if((int)GLOBAL_SM.free_key_remaintime.TotalSeconds == 0 && GLOBAL_SM.bNetFreeKey == false)
					{
						GLOBAL_SM.bNetFreeKey = true;
					}
				}
			}
			
			// bFreeKey is cleared before sending so the check goes out once instead of on every
			// frame while bNetFreeKey stays true.
			if(GLOBAL_SM.bNetFreeKey == true && GLOBAL_SM.bFreeKey == true)
			{
				GLOBAL_SM.bFreeKey = false;
				Dictionary<string, string> post = new Dictionary<string, string>();
				if(GLOBAL_SM.NETWORK_KEY_OR != null) post.Add("signed_key", GLOBAL_SM.NETWORK_KEY_OR );
				if(CONST_VALUE.BEST_HTTP_HTTPS == true)
					StartCoroutine(FreeKeyPOST_Http(URL.CHECK_FREE_KEY, post));
                else
                    FreeKeyPOST(URL.CHECK_FREE_KEY, post);
			}
		}
		
		if(CONST_VALUE.THANKS_EVENT_MODE == true && GLOBAL_SM.Thanks_Event == true && GLOBAL_SM.bLogin == true)
        {
            c_timeController.runThanksEventTime();
        }

		// deltaTime makes these count real seconds: a value of 3 draws the tip about 3 seconds
		// later.
		if (m_thanks_Ntip > 0)
        {
            m_thanks_Ntip -= 1 * Time.deltaTime;
            if (m_thanks_Ntip <= 0)
            {
                m_thanks_Ntip = 0f;
                c_pop.GetComponent<scPopup>().DrawThanksTip();
            }
        }
		if (m_thanks_Stip > 0)
        {
            m_thanks_Stip -= 1 * Time.deltaTime;
            if (m_thanks_Stip <= 0)
            {
                m_thanks_Stip = 0f;
                c_pop.GetComponent<scPopup>().DrawThanksTip();
            }
        }

        if (CONST_VALUE.CHRISTMAS_EVENT_MODE == true && GLOBAL_SM.Christmas_Event == true && GLOBAL_SM.bLogin == true)
        {

            c_timeController.runChristmasEventTime();

        }
		
        if(CONST_VALUE.JEWEL_EVENT_MODE == true && GLOBAL_SM.Jewel_Event == true && GLOBAL_SM.bLogin == true)
        {
            c_timeController.runJewelEventTime();
        }

        if(CONST_VALUE.VALENTINEDAY_EVENT_MODE == true && GLOBAL_SM.Valentineday_Event == true && GLOBAL_SM.bLogin == true)
        {
            c_timeController.runValentineDayEventTime();
        }

        if(CONST_VALUE.SYNC_EVENT_MODE == true && GLOBAL_SM.Sync_Event == true && GLOBAL_SM.bLogin == true)
        {
            c_timeController.runSyncEventTime();
        }

        if(CONST_VALUE.STPATRICK_EVENT_MODE == true && GLOBAL_SM.Patrick_Event == true && GLOBAL_SM.bLogin == true)
        {
            c_timeController.runPatrickEventTime();
        }

        // While a retry is pending the resend is attempted and everything below, including touch
        // and popup logic, waits for a later frame.
        if (GLOBAL_SM.bRetry_net == true) {
			GLOBAL_SM.bRetry_net = retryNet ();
		} else {
			// Frames 0 to 19 move the arrow 0.5 scaled units down and 20 to 38 move it up; at 39
			// the count resets to 0 and is then stepped to 1, so after the first pass each cycle
			// is 19 frames down, 19 up and one still frame.
			if(bArrowSet == true)
			{
				if(ArrowCnt<20)
				{
					levelball_arrow.SetActive(true);
					levelball_arrow.transform.position = new Vector3(levelball_arrow.transform.position.x, levelball_arrow.transform.position.y - (0.50f*CONST_VALUE.NGUI_SCALE), levelball_arrow.transform.position.z);
				}
				else if(ArrowCnt < 39)
				{
					levelball_arrow.SetActive(true);
					levelball_arrow.transform.position = new Vector3(levelball_arrow.transform.position.x, levelball_arrow.transform.position.y + (0.50f*CONST_VALUE.NGUI_SCALE), levelball_arrow.transform.position.z);
				}
				else
				{
					ArrowCnt = 0;
				}
				
				ArrowCnt++;
			}
			
			// A fling moves the map by a quarter of what is left each frame: 100 gives steps of
			// 25, 18.75, 14.06 and so on until the remainder falls within 15 and is dropped. The
			// ends of the map clamp scrollY and stop the fling.
			if(scrollAmount != 0)
			{
				scrollY -= scrollAmount/4;
				scrollAmount -= scrollAmount/4;
				
				if(scrollY >  0) 
				{
					scrollY = 0;
					scrollAmount = 0;
				}
				else if(scrollY < -(CONST_VALUE.MAX_LEVEL_ZONE * 640))
				{
					scrollY = - CONST_VALUE.MAX_LEVEL_ZONE * 640; 
					scrollAmount = 0;
				}
				
				Map_Skin.transform.position = new Vector3(0, scrollY * CONST_VALUE.NGUI_SCALE, 0);
				setMap();
				
				// The cut-off is checked after moving, so the last quarter step is still applied
				// before the glide ends.
				if(scrollAmount <= 15 && scrollAmount >= -15) scrollAmount = 0;	
				
				drawHome();
			}

            // Once a second, each of the first 100 friends' countdowns drops by one and its label
            // is redrawn. friendsTime holds seconds.
            if (GLOBAL_SM.bLogin)
            {
                TimeSpan TS = DateTime.Now - sendtime_cur;

                if (TS.TotalSeconds >= 1)
                {
                    if (rank_time_label != null)
                    {
                        int fIdx = GLOBAL_SM.s_numOfRankinList;
                        if (fIdx > 100)
                        {
                            fIdx = 100;
                        }

                        for (int i = 0; i < fIdx; i++)
                        {
                            GLOBAL_SM.friendsTime[i] -= 1;
                            rank_time_label[i].GetComponent<UILabel>().text = c_util.formatTime2((int) GLOBAL_SM.friendsTime[i]);
                        }
                    }

                    sendtime_cur = DateTime.Now;
                }
            }


            // One-shot flag: the unlock animation starts once and the flag is lowered in the same
            // frame.
            if (GLOBAL_SM.bunlockStage)
            {
                drawUnlockAni();
                GLOBAL_SM.bunlockStage = false;
            }
            
            // After 90 frames the next popup is chosen: rating if due, otherwise, while the
            // current zone's gate is closed, the end-of-content popup for the last zone's tenth
            // stage, the unlock popup for the frontier zone's tenth stage, or else the play popup
            // for the next stage capped at max_level.
            if (GLOBAL_SM.bNextLevel)
            {
                GLOBAL_SM.nNextCnt++;
                if (GLOBAL_SM.nNextCnt == 90)
                {
                    GLOBAL_SM.bNextLevel = false;
                    GLOBAL_SM.nNextCnt = 0;
                    if (GLOBAL_SM.bShowRating) {
                        c_pop.GetComponent<scPopup>().DrawRating();
                    } else {
                        if (c_xmlLoad.tBoxObj[GLOBAL_SM.select_levelzone]["opened"] == "false") {
                            if (GLOBAL_SM.select_level % 10 == 0 && GLOBAL_SM.select_levelzone == CONST_VALUE.MAX_LEVEL_ZONE) {
                                c_pop.GetComponent<scPopup>().DrawToBeContinuedpopup();
                            } else if (GLOBAL_SM.select_level % 10 == 0 && GLOBAL_SM.select_levelzone == GLOBAL_SM.max_levelzone) {
                                c_pop.GetComponent<scPopup>().DrawUnlocknextstage();
                            } else if (GLOBAL_SM.select_levelzone > 0) {
                                GLOBAL_SM.select_level++;
                                if (GLOBAL_SM.max_level < GLOBAL_SM.select_level) {
                                    GLOBAL_SM.select_level = GLOBAL_SM.max_level;
                                }
                                // In zones after the first the play popup needs the previous
                                // zone's gate opened; zone 0 has no earlier gate.
                                if (c_xmlLoad.tBoxObj[GLOBAL_SM.select_levelzone - 1]["opened"] == "true")
                                    c_pop.GetComponent<scPopup>().DrawPlaypopup();
                            } else if (GLOBAL_SM.select_levelzone == 0) {
                                GLOBAL_SM.select_level++;
                                if (GLOBAL_SM.max_level < GLOBAL_SM.select_level) {
                                    GLOBAL_SM.select_level = GLOBAL_SM.max_level;
                                }
                                c_pop.GetComponent<scPopup>().DrawPlaypopup();
                            }
                        }
                    }
                }
            }

			// Clear effect timeline in frames: at 10 the change animation spawns 80 units above
			// the landmark and the landmark switches to its after motion; after 80 it is
			// destroyed, the map tweens 320 units so the view shifts half a zone, and bNextLevel
			// starts the next popup countdown.
			if(GLOBAL_SM.bClearEffStart)
			{
				GLOBAL_SM.iClearAniCnt++;
				if(GLOBAL_SM.iClearAniCnt == 10)
				{
					clearAni = c_util.LoadSmoothMoves3("Prefabs/Lobby/sm/landmark_change2", "Map_Skin", 
														new Vector3( CONST_VALUE.landmark_position[GLOBAL_SM.select_levelzone%CONST_VALUE.MapStageRepeat].x, 
																		(CONST_VALUE.landmark_position[GLOBAL_SM.select_levelzone%CONST_VALUE.MapStageRepeat].y+80), 
																		 -7));
					clearAni.GetComponent<SmoothMoves.BoneAnimation>().Play();
					
					// This must give the same index LoadMap used for this zone's landmark, or the
					// motion name will not match its clips. Zone 5 gives 06 under either formula:
					// (5 - 1) % 28 + 2 or 5 % 34 + 1.
					int pIdx = (GLOBAL_SM.select_levelzone-1)%28 + 2;

					if(CONST_VALUE.MAP_UPDATE == true)
                    {
						pIdx = GLOBAL_SM.select_levelzone % 34 + 1;
					}

					string _motion = "landmark_"+String.Format("{0:D2}", pIdx)+"_after";
					landmark[GLOBAL_SM.select_levelzone].GetComponent<SmoothMoves.BoneAnimation>().Play(_motion);
				}
				if(GLOBAL_SM.iClearAniCnt > 80)
				{	
					GLOBAL_SM.iClearAniCnt = 0;
					GLOBAL_SM.bClearEffStart = false;
					Destroy(clearAni);
					clearAni = null;
					
					if(GLOBAL_SM.select_levelzone != CONST_VALUE.MAX_LEVEL_ZONE)
					{
						CONST_VALUE.MAP_SCROLL_Y = 320;
						CONST_VALUE.MAP_SCROLL_SPEED = 20;
						clickMoveMap(0);
					}
					GLOBAL_SM.bNextLevel = true;

				}
			}
			
			// The box opening locks the map with bMove. Logged-in players have the server open the
			// box, with retry_type set so a failure can be resent. Guests with a coin box get the
			// amount at once and save; a guest key box was already counted and saved in drawTbox.
			if(GLOBAL_SM.bTboxAniStart)
			{
                bMove = true;
				GLOBAL_SM.bTboxAniEnd = true;
				GLOBAL_SM.bTboxAniStart = false;
				GLOBAL_SM.bTboxAni = false;
				
				c_util.L_LOG("tbox_kid="+tbox_kid);
				if(GLOBAL_SM.bLogin == true)
				{
					GLOBAL_SM.retry_type = GAME_STATE.NETWORK_TBOX;
					Dictionary<string, string> post = new Dictionary<string, string>();
					if(GLOBAL_SM.NETWORK_KEY_OR != null) post.Add("signed_key", GLOBAL_SM.NETWORK_KEY_OR);
					post.Add("device", "android");
					post.Add("userversion", VERSION_CONTROL.APP_VERSION_ANDROID.ToString() );
					post.Add("kid", tbox_kid);
					
					if(CONST_VALUE.BEST_HTTP_HTTPS == true)
						StartCoroutine(tBoxPOST_Http(URL.OPEN_TBOX, post));
                    else
                        tBoxPOST(URL.OPEN_TBOX, post);
				}
				else
				{
					if(tbox_type == "2"){
						
						GLOBAL_SM.coinCnt += tbox_amount;
						setCoin(GLOBAL_SM.coinCnt);
						c_data.saveLocalGameData();
					}else{}
				}
			}
			
			// A running clear effect takes priority and cancels the box animation.
			if(GLOBAL_SM.bTboxAniEnd)
			{
				if(GLOBAL_SM.bClearEffStart)
				{
					GLOBAL_SM.bTboxAniEnd = false;
				}
				else
				{
					c_util.L_LOG("GLOBAL_SM.TboxAniCnt="+GLOBAL_SM.TboxAniCnt);
					c_util.L_LOG("tbox_type="+tbox_type);
					GLOBAL_SM.TboxAniCnt++;
					
					// At frame 5 a chest (key box, type "1") or a coin pouch spawns 88 units right
					// of and below the box; after frame 90 it is destroyed, the map unlocks and,
					// for a key box, the received key popup is queued after clearing any queued
					// popups.
					if(GLOBAL_SM.TboxAniCnt == 5)
					{
						
						if(tbox_type == "1")
						{
							tboxAni = c_util.LoadSmoothMoves4("Prefabs/Lobby/sm/treacurebox_ani", "Map_Skin", 
															  new Vector3( (CONST_VALUE.tbox_position[(int)tboxPosition.x%CONST_VALUE.MapStageRepeat, (int)tboxPosition.y].x +88), 
																			(CONST_VALUE.tbox_position[(int)tboxPosition.x%CONST_VALUE.MapStageRepeat, (int)tboxPosition.y].y -88), 
															   				 -1));
						}
						else
						{	
							tboxAni = c_util.LoadSmoothMoves4("Prefabs/Lobby/sm/coinpouch_ani", "Map_Skin", 
															  new Vector3( (CONST_VALUE.tbox_position[(int)tboxPosition.x%CONST_VALUE.MapStageRepeat, (int)tboxPosition.y].x +88), 
																			(CONST_VALUE.tbox_position[(int)tboxPosition.x%CONST_VALUE.MapStageRepeat, (int)tboxPosition.y].y -88), 
															   				 -1));
						}
						
						tboxAni.GetComponent<SmoothMoves.BoneAnimation>().Play();
					}
					
					if(GLOBAL_SM.TboxAniCnt > 90)
					{
                        GLOBAL_SM.TboxAniCnt = 0;
						bMove = false;
						GLOBAL_SM.bTboxAniEnd = false;
						Destroy(tboxAni);
						tboxAni = null;
						
						GLOBAL_SM.popupSequence.Clear();
						if(tbox_type == "1"){
							GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_KEYRECELVED);
						}
					}
				}
			}
			
			// The item effect plays over the current zone's item and destroys itself through
			// LiveUserTrigger when the animation fires its lobby_item_end trigger.
			if(GLOBAL_SM.bLobbyItemEff)
			{
				GLOBAL_SM.bLobbyItemEff = false;
				lobbyItemAni = c_util.LoadSmoothMoves3("Prefabs/Lobby/sm/e_icon_effect_02", "Map_Skin", 
																new Vector3( CONST_VALUE.lobby_item_position[GLOBAL_SM.select_levelzone].x, 
																			CONST_VALUE.lobby_item_position[GLOBAL_SM.select_levelzone].y, 
																			-7));
				lobbyItemAni.transform.localScale = new Vector3(1, 1, 1);
				lobbyItemAni.GetComponent<SmoothMoves.BoneAnimation>().Play();
				lobbyItemAni.GetComponent<SmoothMoves.BoneAnimation>().RegisterUserTriggerDelegate(LiveUserTrigger);
			}

            // Every 2 seconds of intro the next DrawIntro step runs; DrawIntro clears bIntro
            // itself after the last step.
            if (GLOBAL_SM.bIntro)
            {
                introTime += 1 * Time.deltaTime;

                if(introTime >= 2f)
                {
                    GLOBAL_SM.bIntro = false;
                    introTime = 0f;
                    DrawIntro();
                }
            }

            // Each network flag block stores its retry_type before clearing the flag, so if the
            // request fails retryNet raises the same flag and the block sends again. This one
            // sends the serialized key string rather than signed_key.
            if (GLOBAL_SM.networkSendKeyFlag) {
				GLOBAL_SM.retry_type = GAME_STATE.NETWORK_SEND_KEY;
				GLOBAL_SM.networkSendKeyFlag = false;
				
				Dictionary<string, string> post = new Dictionary<string, string>();

				post.Add("device", "android");
				post.Add("userversion", VERSION_CONTROL.APP_VERSION_ANDROID.ToString() );
				post.Add("serialized", GLOBAL_SM.sendKeySerialString);
				post.Add("recvURL", GLOBAL_SM.fbRequestString);

				if(CONST_VALUE.BEST_HTTP_HTTPS == true)
					StartCoroutine(apprequestPOST_Http(URL.KEY_SEND2, post));
                else
                    apprequestPOST(URL.KEY_SEND2, post);
			}
			
			if (GLOBAL_SM.networkSendLifeFlag) {
				GLOBAL_SM.retry_type = GAME_STATE.NETWORK_SEND_LIFE;
				GLOBAL_SM.networkSendLifeFlag = false;
				
				Dictionary<string, string> post = new Dictionary<string, string>();
				if( GLOBAL_SM.NETWORK_KEY_OR != null )
					post.Add("signed_key", GLOBAL_SM.NETWORK_KEY_OR);
				post.Add("device", "android");
				post.Add("userversion", VERSION_CONTROL.APP_VERSION_ANDROID.ToString() );
				post.Add("sendtype", "request");
				post.Add("recvURL", GLOBAL_SM.fbRequestString);

				if(CONST_VALUE.BEST_HTTP_HTTPS == true)
					StartCoroutine(apprequestPOST_Http(URL.SEND_GIFT, post));
                else
                    apprequestPOST(URL.SEND_GIFT, post);
				
				updateCollect();
			}
			
			
			if(GLOBAL_SM.networkRequestLifeFlag){
				GLOBAL_SM.retry_type = GAME_STATE.NETWORK_REQ_LIFE;
				GLOBAL_SM.networkRequestLifeFlag = false;
				
				Dictionary<string, string> post = new Dictionary<string, string>();
                if (GLOBAL_SM.NETWORK_KEY_OR != null) post.Add("signed_key", GLOBAL_SM.NETWORK_KEY_OR);
				post.Add("device", "android");
				post.Add("userversion", VERSION_CONTROL.APP_VERSION_ANDROID.ToString() );
				post.Add("sendtype", "request");
				post.Add("recvURL", GLOBAL_SM.fbRequestString);
				
				if(CONST_VALUE.BEST_HTTP_HTTPS == true)
					StartCoroutine(apprequestPOST_Http(URL.SEND_GIFT, post));
                else
                    apprequestPOST(URL.SEND_GIFT, post);
			}
			
			if(GLOBAL_SM.networkRequestKeyFlag){
				GLOBAL_SM.retry_type = GAME_STATE.NETWORK_REQ_KEY;
				GLOBAL_SM.networkRequestKeyFlag = false;

				// tid is the zone of the frontier stage: max_level 35 sends "3".
				_tidT = (GLOBAL_SM.max_level/10).ToString();
				
				Dictionary<string, string> post = new Dictionary<string, string>();
				if(GLOBAL_SM.NETWORK_KEY_OR != null) post.Add("signed_key", GLOBAL_SM.NETWORK_KEY_OR );
				post.Add("device", "android");
				post.Add("userversion", VERSION_CONTROL.APP_VERSION_ANDROID.ToString() );
				post.Add("tid", _tidT);
				post.Add("recvURL", GLOBAL_SM.fbRequestString);

				if(CONST_VALUE.BEST_HTTP_HTTPS == true)
					StartCoroutine(apprequestPOST_Http(URL.KEY_REQUEST, post));
                else
                    apprequestPOST(URL.KEY_REQUEST, post);
			}
			
			if (GLOBAL_SM.networkBoosterFlag) {
				GLOBAL_SM.retry_type = GAME_STATE.NETWORK_SEND_BOOSTER;
				GLOBAL_SM.networkBoosterFlag = false;
				
				Dictionary<string, string> post = new Dictionary<string, string>();
				if( GLOBAL_SM.NETWORK_KEY_OR != null )
					post.Add("signed_key", GLOBAL_SM.NETWORK_KEY_OR);
				post.Add("device", "android");
				post.Add("userversion", VERSION_CONTROL.APP_VERSION_ANDROID.ToString() );
				post.Add("sendtype", "response");
				post.Add("recvURL", GLOBAL_SM.fbRequestString);

				if(CONST_VALUE.BEST_HTTP_HTTPS == true)
					StartCoroutine(apprequestPOST_Http(URL.BOOSTER_SEND, post));
                else
                    apprequestPOST(URL.BOOSTER_SEND, post);
			}
			
			if(GLOBAL_SM.networkBoosterRequestFlag){
				GLOBAL_SM.retry_type = GAME_STATE.NETWORK_REQ_BOOSTER;
				GLOBAL_SM.networkBoosterRequestFlag = false;
				
				Dictionary<string, string> post = new Dictionary<string, string>();
				if(GLOBAL_SM.NETWORK_KEY_OR != null) post.Add("signed_key", GLOBAL_SM.NETWORK_KEY_OR );
				post.Add("device", "android");
				post.Add("userversion", VERSION_CONTROL.APP_VERSION_ANDROID.ToString() );
				post.Add("sendtype", "request");
				post.Add("recvURL", GLOBAL_SM.fbRequestString);
				
				if(CONST_VALUE.BEST_HTTP_HTTPS == true)
					StartCoroutine(apprequestPOST_Http(URL.BOOSTER_SEND, post));
                else
                    apprequestPOST(URL.BOOSTER_SEND, post);
			}
			
			if(GLOBAL_SM.networkInviteFlag){
				GLOBAL_SM.retry_type = GAME_STATE.NETWORK_INVITE;
				c_util.N_LOG("lobby invite callback");
				GLOBAL_SM.networkInviteFlag = false;
				
				Dictionary<string, string> post = new Dictionary<string, string>();
				if(GLOBAL_SM.NETWORK_KEY_OR != null) post.Add("signed_key", GLOBAL_SM.NETWORK_KEY_OR );
				post.Add("device", "android");
				post.Add("userversion", VERSION_CONTROL.APP_VERSION_ANDROID.ToString() );
				post.Add("recvURL", GLOBAL_SM.fbRequestString);
				c_util.N_LOG("recvURL=" + GLOBAL_SM.fbRequestString);
				
				if(CONST_VALUE.BEST_HTTP_HTTPS == true)
					StartCoroutine(apprequestPOST_Http(URL.INVITE, post));
                else
                    apprequestPOST(URL.INVITE, post);
			}

			if(GLOBAL_SM.networkGameHelpFlag){
				GLOBAL_SM.retry_type = GAME_STATE.NETWORK_HELP;
				GLOBAL_SM.networkGameHelpFlag = false;

				Dictionary<string, string> post = new Dictionary<string, string>();
				if(GLOBAL_SM.NETWORK_KEY_OR != null) post.Add("signed_key", GLOBAL_SM.NETWORK_KEY_OR );
				post.Add("device", "android");
				post.Add("userversion", VERSION_CONTROL.APP_VERSION_ANDROID.ToString() );
				post.Add("sendtype", "normal");
				post.Add("recvURL", GLOBAL_SM.fbRequestString);


				if(CONST_VALUE.BEST_HTTP_HTTPS == true)
					StartCoroutine(apprequestPOST_Http(URL.SEND_GIFT, post));
                else
                    apprequestPOST(URL.SEND_GIFT, post);
			}
			
			// Sending to a friend starts a 14400 second (4 hour) cooldown if none is running,
			// hides that friend's send button and shows the countdown and star labels before the
			// request goes out.
			if(GLOBAL_SM.networkSendLifeFlag2)
			{
				GLOBAL_SM.networkSendLifeFlag2 = false;
				
				if(GLOBAL_SM.friendsModel[GLOBAL_SM.sendFriendIdx].waiting <= 0)
				{
					GLOBAL_SM.friendsTime[GLOBAL_SM.sendFriendIdx] = 14400;
					GLOBAL_SM.friendsModel[GLOBAL_SM.sendFriendIdx].waiting = 14400;
				}
				
				GLOBAL_SM.bfriendsSend[GLOBAL_SM.sendFriendIdx] = false;

				GameObject.Find("collect_btn"+GLOBAL_SM.sendFriendIdx).SetActive(false);
				GLOBAL_SM.friendsModel[GLOBAL_SM.sendFriendIdx].sendable = false;

				rank_star_time[GLOBAL_SM.sendFriendIdx].SetActive(true);
				rank_time_label[GLOBAL_SM.sendFriendIdx].GetComponent<UILabel>().text = c_util.formatTime2((int)GLOBAL_SM.friendsTime[GLOBAL_SM.sendFriendIdx]);
				rank_star_label[GLOBAL_SM.sendFriendIdx].GetComponent<UILabel>().text = GLOBAL_SM.friendsModel[GLOBAL_SM.sendFriendIdx].star.ToString();
				Dictionary<string, string> post = new Dictionary<string, string>();
				if(GLOBAL_SM.NETWORK_KEY_OR != null) post.Add("signed_key", GLOBAL_SM.NETWORK_KEY_OR );
				post.Add("device", "android");
				post.Add("userversion", VERSION_CONTROL.APP_VERSION_ANDROID.ToString() );
				post.Add("sendtype", "normal");
				post.Add("recvURL", GLOBAL_SM.fbRequestString);

				if(CONST_VALUE.BEST_HTTP_HTTPS == true)
					StartCoroutine(apprequestPOST_Http(URL.SEND_GIFT, post));
                else
                    apprequestPOST(URL.SEND_GIFT, post);
				updateCollect();
				
			}
			
			
			
			// Same as the block above, plus hiding the side ranking heart and showing its check
			// mark, and swapping the coin icon to the send icon when the friend's wait has ended.
			if(GLOBAL_SM.networkSendLifeFlag3)
			{
				GLOBAL_SM.networkSendLifeFlag3 = false;
				
				GameObject.Find("siderankheaart"+GLOBAL_SM.sendFriendIdx2).SetActive(false);
				GameObject.Find("siderankcheck"+GLOBAL_SM.sendFriendIdx2).GetComponent<UISprite>().alpha = 100;
				
				if(GLOBAL_SM.friendsModel[GLOBAL_SM.sendFriendIdx].waiting <= 0)
				{
					GameObject.Find("rankingboard_coin"+GLOBAL_SM.sendFriendIdx).SetActive(false);
					GameObject.Find("frd_icon_coin"+GLOBAL_SM.sendFriendIdx).GetComponent<UISprite>().spriteName = "clip_heartplus";
                    GameObject.Find("frd_txt_collect"+GLOBAL_SM.sendFriendIdx).GetComponent<UISprite>().spriteName = "txt_send";
				}

				if(GLOBAL_SM.friendsTime[GLOBAL_SM.sendFriendIdx] <= 0)
				{
					GLOBAL_SM.friendsTime[GLOBAL_SM.sendFriendIdx] = 14400;
					GLOBAL_SM.friendsModel[GLOBAL_SM.sendFriendIdx].waiting = 14400;
				}
				GLOBAL_SM.bfriendsSend[GLOBAL_SM.sendFriendIdx] = false;

				GameObject.Find("collect_btn"+GLOBAL_SM.sendFriendIdx).SetActive(false);
				GLOBAL_SM.friendsModel[GLOBAL_SM.sendFriendIdx].sendable = false;

				rank_star_time[GLOBAL_SM.sendFriendIdx].SetActive(true);
				rank_time_label[GLOBAL_SM.sendFriendIdx].GetComponent<UILabel>().text = c_util.formatTime2((int)GLOBAL_SM.friendsTime[GLOBAL_SM.sendFriendIdx]);
				rank_star_label[GLOBAL_SM.sendFriendIdx].GetComponent<UILabel>().text = GLOBAL_SM.friendsModel[GLOBAL_SM.sendFriendIdx].star.ToString();

				
				Dictionary<string, string> post = new Dictionary<string, string>();
				if(GLOBAL_SM.NETWORK_KEY_OR != null) post.Add("signed_key", GLOBAL_SM.NETWORK_KEY_OR );
				post.Add("device", "android");
				post.Add("userversion", VERSION_CONTROL.APP_VERSION_ANDROID.ToString() );
				post.Add("sendtype", "normal");
				post.Add("recvURL", GLOBAL_SM.fbRequestString);
				
				if(CONST_VALUE.BEST_HTTP_HTTPS == true)
					StartCoroutine(apprequestPOST_Http(URL.SEND_GIFT, post));
                else
                    apprequestPOST(URL.SEND_GIFT, post);
				
				updateCollect();
				
			}

			// Only the first touch is read; Stationary and Canceled phases are not handled.
			if(Input.touchCount>0) {
				if(Input.GetTouch(0).phase==TouchPhase.Began) {
					onStart(Input.GetTouch(0).position);
				}
				else if(Input.GetTouch(0).phase==TouchPhase.Moved) {
					onMove(Input.GetTouch(0).position);
				}
				else if(Input.GetTouch(0).phase==TouchPhase.Ended) {
					onEnd(Input.GetTouch(0).position);
				}
			}
			
			// Escape only raises bExit, and only when no scene load is running and str_ca_Command
			// is null.
			if(!GLOBAL_SM.bLoadingScene) {
				if(Input.GetKeyDown(KeyCode.Escape) && GLOBAL_SM.str_ca_Command == null) {

					GLOBAL_SM.bExit = true;

					
				}
			}
		}
	}

	/// <summary>
	/// Stores the value and redraws the label; label_coin must already be found by Start.
	/// </summary>
	public static void setCoin(int _coin) {
		GLOBAL_SM.coinCnt = _coin;
		label_coin.GetComponent<UILabel>().text = c_util.c_tostring(GLOBAL_SM.coinCnt);
	}
	
	public static void setMail() {
		label_message.GetComponent<UILabel>().text = c_util.c_tostring(GLOBAL_SM.s_numOfMail);
	}
	
	/// <summary>
	/// Jewels are kept encrypted through EncryptedPlayerPrefs.encryptionInt; scJewelDisplay reads
	/// them back when refreshed, and the refresh is skipped when the display has not been found.
	/// </summary>
	public static void setJewel(int _jewel) {
		GLOBAL_SM.jewelCnt = EncryptedPlayerPrefs.encryptionInt(_jewel);
        if (JewelDisplay != null)
        {
            JewelDisplay.GetComponent<scJewelDisplay>().setJewel();
        }
	}
	
	/// <summary>
	/// Copies the logged-in profile into GLOBAL_SM and derives map state. max_level_web keeps the
	/// unclamped level, while max_level and s_level are capped at MAX_STAGE and select_level starts
	/// at s_level.
	/// </summary>
	private void setDataForLogin() {
		GLOBAL_SM.s_level = GLOBAL_SM.myInfo.level;
		GLOBAL_SM.max_level = GLOBAL_SM.myInfo.level;
		GLOBAL_SM.max_level_web = GLOBAL_SM.max_level;
		
		if(GLOBAL_SM.max_level > CONST_VALUE.MAX_STAGE)
		{
			GLOBAL_SM.max_level = CONST_VALUE.MAX_STAGE;
			GLOBAL_SM.s_level = GLOBAL_SM.max_level;
		}
		GLOBAL_SM.select_level = GLOBAL_SM.s_level;
		
		// Key counts and gate flags are rebuilt for every zone on each login entry; the gate loop
		// below fills them.
		GLOBAL_SM.iKeyCnt = null;
		GLOBAL_SM.iKeyCnt = new int[CONST_VALUE.MAX_LEVEL_ZONE+1];
		GLOBAL_SM.bGateOpened = null;
		GLOBAL_SM.bGateOpened = new bool[CONST_VALUE.MAX_LEVEL_ZONE+1];
		
		GLOBAL_SM.max_levelzone = GLOBAL_SM.myInfo.mapArea;
		GLOBAL_SM.bGameInfo = false;
		
		if (CONST_VALUE.MOBIL_EVENT_MODE == true)
		{
			try {
				// mobile_event is read only when the server sent more than 30 fields; "0" turns
				// the flag off and any other value on.
				if (c_xmlLoad.obj.Count > 30)
				{
					GLOBAL_SM.m_event = c_xmlLoad.obj["mobile_event"]=="0"?false:true;
				}
			} catch (Exception) {}
		}
		
		if (CONST_VALUE.EVENT_UPDATE_MODE == true)
		{
			try {
                if (c_xmlLoad.obj["event_halloween"] != null)
                {
                    // "n" turns the event off and any other value on; the icon is toggled only if
                    // it was already found.
                    GLOBAL_SM.Halloween_Event = c_xmlLoad.obj["event_halloween"] == "n" ? false : true;
					if (GLOBAL_SM.Halloween_Event)
					{
						if (hallowen_icon != null)
						{
							hallowen_icon.SetActive(true);
						}
					}
                    else
                    {
                        if (hallowen_icon != null)
                        {
                            hallowen_icon.SetActive(false);
                        }
                    }
                }
			} catch (Exception) {}
		}
		
        if (CONST_VALUE.THANKS_EVENT_MODE == true)
        {
            try
            {
                // A present key turns thanksgiving on, with remaining and finish times in seconds
                // turned into deadlines; both times 0 turn it back off.
                if (c_xmlLoad.obj["event_thanksgiving"] != null)
                {
                    GLOBAL_SM.Thanks_Event = true;
                    GLOBAL_SM.Thanks_Event_Time = float.Parse(c_xmlLoad.obj["event_thanksgiving"]);
                    GLOBAL_SM.thanks_event_curtime = DateTime.Now.AddSeconds(GLOBAL_SM.Thanks_Event_Time);
					GLOBAL_SM.Thanks_Event_Finish_Time = float.Parse(c_xmlLoad.obj["event_thanksgiving_finish"]);
					GLOBAL_SM.thanks_finish_curtime = DateTime.Now.AddSeconds(GLOBAL_SM.Thanks_Event_Finish_Time);
                    GLOBAL_SM.Thanks_Total_Count = int.Parse(c_xmlLoad.obj["event_thanksgiving_userinfo"]);
					GLOBAL_SM.Thanks_N_total_Count = int.Parse(c_xmlLoad.obj["event_thanksgiving_normal_gacha_cnt"]);
					GLOBAL_SM.Thanks_S_total_Count = int.Parse(c_xmlLoad.obj["event_thanksgiving_normal_special_cnt"]);
                    if (GLOBAL_SM.Thanks_Event_Time == 0 && GLOBAL_SM.Thanks_Event_Finish_Time == 0)
                    {
                        GLOBAL_SM.Thanks_Event = false;
                    }
                    if (GLOBAL_SM.Thanks_Event)
                    {
                        if (thanks_icon != null)
                        {
                            thanks_icon.SetActive(true);
                            DrawThanksArr();
                        }
                    }
                    else
                    {
                        if (thanks_icon != null)
                        {
                            thanks_icon.SetActive(false);
                        }
                    }
                }
            }
            catch (Exception) { }
        }

        if (CONST_VALUE.JEWEL_EVENT_MODE == true)
        {
            try
            {
                // A sale time above 0 turns the jewel event on; a zero or negative time leaves the
                // flag as it was.
                if (c_xmlLoad.obj["EVENT_JEWEL_SALE"] != null)
                {
                    GLOBAL_SM.Jewel_Event_Sale_Time = float.Parse(c_xmlLoad.obj["EVENT_JEWEL_SALE"]);
                    GLOBAL_SM.jewel_event_sale_curtime = DateTime.Now.AddSeconds(GLOBAL_SM.Jewel_Event_Sale_Time);

                    if (GLOBAL_SM.Jewel_Event_Sale_Time > 0)
                    {
                        GLOBAL_SM.Jewel_Event = true;
                    }
                }
            }
            catch (Exception) { }
        }

        // The Christmas block only runs when the flag is already on; a remaining time of 0 turns
        // it off and sk_id 1 turns the card skin on.
        if (GLOBAL_SM.Christmas_Event == true)
        {
            if (c_xmlLoad.eventObj.Count > 0)
            {
                GLOBAL_SM.Christmas_Event = true;
                GLOBAL_SM.Christmas_Total_Count = int.Parse(c_xmlLoad.eventObj["now_ticket_count"]);

                try
                {
                    GLOBAL_SM.Christmas_Event_Time = float.Parse(c_xmlLoad.eventObj["event_time"]);
                    GLOBAL_SM.christmas_event_curtime = DateTime.Now.AddSeconds(GLOBAL_SM.Christmas_Event_Time);
                }
                catch (Exception) { }

                try
                {
                    GLOBAL_SM.Christmas_Event_Card_Skin_Time = float.Parse(c_xmlLoad.eventObj["skin_expire_time"]);
                    GLOBAL_SM.christmas_skin_curtime = DateTime.Now.AddSeconds(GLOBAL_SM.Christmas_Event_Card_Skin_Time);
                    GLOBAL_SM.n_Christmas_Card_idx = int.Parse(c_xmlLoad.eventObj["sk_id"]);     // idx는 스킨 5개 중 현재 어디인가를 체크
                }
                catch (Exception) { }


                if (GLOBAL_SM.Christmas_Event_Time == 0)
                {
                    GLOBAL_SM.Christmas_Event = false;
                }

                if (GLOBAL_SM.Christmas_Event)
                {
                    if (christmas_icon != null)
                    {
                        christmas_icon.SetActive(true);
                        DrawThanksArr();
                    }
                    if (GLOBAL_SM.n_Christmas_Card_idx == 1)
                    {
                        GLOBAL_SM.Christmas_Card_Skin = true;
                    }
                }
                else
                {
                    if (christmas_icon != null)
                    {
                        christmas_icon.SetActive(false);
                    }
                }
            }

            // A skin expiry sent in the main data is read after eventObj's, so it decides the
            // final skin state.
            try
            {
                if (c_xmlLoad.obj["skin_expire_time"] != null)
                {
                    GLOBAL_SM.Christmas_Event_Card_Skin_Time = float.Parse(c_xmlLoad.obj["skin_expire_time"]);
                    GLOBAL_SM.christmas_skin_curtime = DateTime.Now.AddSeconds(GLOBAL_SM.Christmas_Event_Card_Skin_Time);

                    if (GLOBAL_SM.Christmas_Event_Card_Skin_Time > 0)
                    {
                        GLOBAL_SM.Christmas_Card_Skin = true;
                    }
                    else
                    {
                        GLOBAL_SM.Christmas_Card_Skin = false;
                    }
                }
            }
            catch (Exception) { }
        }

		if (CONST_VALUE.VALENTINEDAY_EVENT_MODE == true)
        {
            try
            {
                if (c_xmlLoad.obj["EVENT_VALENTINEDAY"] != null)
                {
                    GLOBAL_SM.Valentineday_Event_Sale_Time = float.Parse(c_xmlLoad.obj["EVENT_VALENTINEDAY"]);
				
					GLOBAL_SM.valentineday_event_sale_curtime = DateTime.Now.AddSeconds(GLOBAL_SM.Valentineday_Event_Sale_Time);
                    if (GLOBAL_SM.Valentineday_Event_Sale_Time > 0)
                    {
                        GLOBAL_SM.Valentineday_Event = true;
                    }
                }
            }
            catch (Exception) { }
        }

        // These three parses have no try, so a missing or non-numeric value throws out of
        // setDataForLogin. A spin count above 0 offers the free card, otherwise the paid one.
        if (CONST_VALUE.DAILY_COIN_CARD == true)
        {
            GLOBAL_SM.nDailySpin = int.Parse(c_xmlLoad.obj["dailyspin"]);
            GLOBAL_SM.nDailyDay = int.Parse(c_xmlLoad.obj["days"]);
            GLOBAL_SM.nDailyTime = int.Parse(c_xmlLoad.obj["dailyspin_leftTime"]);
            if (GLOBAL_SM.nDailySpin > 0)
            {
                GLOBAL_SM.bFreeCoinCard = true;

                GLOBAL_SM.bBuyCoinCard = false;
            }
            else
            {
                GLOBAL_SM.bBuyCoinCard = true;
                GLOBAL_SM.bFreeCoinCard = false;
            }
        }

        if (CONST_VALUE.SYNC_EVENT_MODE == true)
        {
            try { 
                GLOBAL_SM.Sync_Event_Time = int.Parse(c_xmlLoad.obj["EVENT_GAMESYNC_LEFT_TIME"]);
                GLOBAL_SM.sync_event_curtime = DateTime.Now.AddSeconds(GLOBAL_SM.Sync_Event_Time);
                GLOBAL_SM.Sync_Event_Play_Remain_Count = int.Parse(c_xmlLoad.obj["EVENT_GAMESYNC_LEFT_PLAY_COUNT"]);

                // The sync event needs both time and plays left above 0.
                if (GLOBAL_SM.Sync_Event_Time > 0 && GLOBAL_SM.Sync_Event_Play_Remain_Count > 0)
                {
                    GLOBAL_SM.Sync_Event = true;
                }
            }
            catch (Exception) { }
        }

        if (CONST_VALUE.STPATRICK_EVENT_MODE == true)
        {
            try
            {
                GLOBAL_SM.Patrick_Event_Time = int.Parse(c_xmlLoad.STDObj["eventTime"]);

                GLOBAL_SM.patrick_event_curtime = DateTime.Now.AddSeconds(GLOBAL_SM.Patrick_Event_Time);

                if (GLOBAL_SM.Patrick_Event_Time > 0)
                {
                    GLOBAL_SM.Patrick_Event = true;
                }

                GLOBAL_SM.Patrick_Card_Count_3 = int.Parse(c_xmlLoad.STDObj["now_card_count_3"]);
                GLOBAL_SM.Patrick_Card_Count_4 = int.Parse(c_xmlLoad.STDObj["now_card_count_4"]);

                // Only "1" marks the skin card.
                GLOBAL_SM.bPatrick_Skin_Card = c_xmlLoad.STDObj["isSkin"] == "1" ? true : false;

            }
            catch (Exception) { }
        }


        // Every zone whose gate is "true" is opened with all three keys, and max_levelzone ends
        // one past the highest such zone: gates 0 and 1 opened give 2. This overrides the mapArea
        // value, then it is capped at MAX_LEVEL_ZONE.
        for (int i=0; i<CONST_VALUE.MAX_LEVEL_ZONE+1; i++)
		{
			if(c_xmlLoad.tBoxObj[i]["opened"] == "true")
			{
				GLOBAL_SM.bGateOpened[i] = true;
				GLOBAL_SM.max_levelzone = i + 1;
				GLOBAL_SM.iKeyCnt[i] = 3;
			}
		}

		if(GLOBAL_SM.max_levelzone > CONST_VALUE.MAX_LEVEL_ZONE)
		{
			GLOBAL_SM.max_levelzone = CONST_VALUE.MAX_LEVEL_ZONE;
		}
		
		GLOBAL_SM.jewelCnt = EncryptedPlayerPrefs.encryptionInt(GLOBAL_SM.myInfo.jewel);
		GLOBAL_SM.coinCnt = GLOBAL_SM.myInfo.coin;
		GLOBAL_SM.myUID = GLOBAL_SM.myInfo.uid;
		GLOBAL_SM.myName = GLOBAL_SM.myInfo.firstName;
		GLOBAL_SM.myImg = GLOBAL_SM.myInfo.portraitImageURL;
		GLOBAL_SM.starCnt = GLOBAL_SM.myInfo.star;
		
		// currentKeyCnt is how many key senders are listed for the frontier zone, which drawlobby
		// and drawLock use to show keys.
		GLOBAL_SM.currentKeyCnt = c_xmlLoad.keySenderObj[GLOBAL_SM.max_levelzone].Count;
		
		for (int i=0; i<c_xmlLoad.keySenderObj.Count; i++) {
			for (int j=0; j<c_xmlLoad.keySenderObj[i].Count; j++) {
				c_util.L_LOG(i+"/"+j+"="+c_xmlLoad.keySenderObj[i][j]["uid"]);
			}	
		}

		c_util.L_LOG("GLOBAL_SM.max_levelzone="+GLOBAL_SM.max_levelzone);
		c_util.L_LOG("1111 ="+GLOBAL_SM.currentKeyCnt);
		c_util.L_LOG("2222 ="+c_xmlLoad.keySenderObj[GLOBAL_SM.max_levelzone].Count);
		
		JewelDisplay.GetComponent<scJewelDisplay>().setJewel();
		label_coin.GetComponent<UILabel>().text = c_util.c_tostring(GLOBAL_SM.coinCnt);
		label_message.GetComponent<UILabel>().text = c_util.c_tostring(GLOBAL_SM.s_numOfMail);
		
		// friendsModel lists every ranked player including the user; friendsModel2 skips the user
		// and so has one slot fewer. The timer and send tables are built only on the first login
		// entry, so cooldowns keep ticking across lobby visits.
		GLOBAL_SM.friendsModel = new UserInfoData[GLOBAL_SM.s_numOfRankinList];
		GLOBAL_SM.friendsModel2 = new UserInfoData[GLOBAL_SM.s_numOfRankinList-1];
		bool isFirst = false;
		if(GLOBAL_SM.friendsTime == null) {
			GLOBAL_SM.bfriendsSend = new bool[GLOBAL_SM.s_numOfRankinList];
			GLOBAL_SM.friendsTime = new float[GLOBAL_SM.s_numOfRankinList];
			isFirst = true;
		}
		
		/**
		 *    XML INFO와 GAME_SM.UserInfoData 두개로 쪼갠이유?
		 *    [XML]			친구 정보 // 싱글톤
		 *    [DATA]		게임 정보(friendModel[이름], [레벨]...) // 클래스
		 **/
		int idx = 0;
		for (int i=0; i<GLOBAL_SM.s_numOfRankinList; i++) {
			GLOBAL_SM.friendsModel[i] = new UserInfoData(
				"0"								//age
				, "0"							//birthday
				, c_xmlLoad.obj2[i]["coin"]							//coin
				, "0"						//corner
				, "0"						//current_exp
				, "0"						//current_level
				, c_xmlLoad.obj2[i]["experience"]						//experience
				, c_xmlLoad.obj2[i]["fb_credit"]				//fb_credit
				, c_xmlLoad.obj2[i]["fb_fname"]					//fb_fname
				, c_xmlLoad.obj2[i]["fb_imgsrc"]				//fb_imgsrc
				, c_xmlLoad.obj2[i]["fb_name"]					//fb_name
				, "0"		//fb_sex
				, c_xmlLoad.obj2[i]["game_level"]					//game_level
				, c_xmlLoad.obj2[i]["jewel"]						//jewel 
				, c_xmlLoad.obj2[i]["level_zone"]				//level_zone
				, c_xmlLoad.obj2[i]["life"]						//life
				, "0"						//life_reward_count
				, c_xmlLoad.obj2[i]["life_reward_date"]			//life_reward_date
				, c_xmlLoad.obj2[i]["max_life"]					//max_life
				, c_xmlLoad.obj2[i]["mid"]						//mid
				, "0"						//mobile_platform
				, "0"						//mobile_version
				, c_xmlLoad.obj2[i]["star_point"]				//star_point
				, c_xmlLoad.obj2[i]["start_unix_time"]			//start_unix_time
				, c_xmlLoad.obj2[i]["total_play"]				//total_play
				, c_xmlLoad.obj2[i]["total_spend"]				//total_spend
				, c_xmlLoad.obj2[i]["uid"]						//uid
				, "0"				//uid_fb
				, c_xmlLoad.obj2[i]["wdate"]					//wdate
				, c_xmlLoad.obj2[i]["waiting"]
				, c_xmlLoad.obj2[i]["sendable"]
			);
			
			if(isFirst) {
				GLOBAL_SM.friendsTime[i] = GLOBAL_SM.friendsModel[i].waiting;
				GLOBAL_SM.bfriendsSend[i] = GLOBAL_SM.friendsModel[i].sendable;
				c_util.L_LOG("time=" + GLOBAL_SM.friendsTime[i]);
				c_util.L_LOG("send=" + GLOBAL_SM.bfriendsSend[i]);
			}
			
			if(c_xmlLoad.obj2[i]["uid"].Equals(GLOBAL_SM.myUID)) {
				continue;
			}
			
			// The guard stops a write past friendsModel2's end when the user's uid is not in the
			// list.
			if(idx < GLOBAL_SM.s_numOfRankinList-1) {
				GLOBAL_SM.friendsModel2[idx] = GLOBAL_SM.friendsModel[i];
			}
			
			idx++;
		}

        // Clears the four item ids used by magic tools.
        for (int i=0; i<4; i++)
        {
            GAME_STATE.MAGIC_TOOL_IID[i] = 0;
        }
	}
	
	/// <summary>
	/// Guests only need the top bar labels redrawn from values already in GLOBAL_SM and the item
	/// ids cleared.
	/// </summary>
	private void setDataForLogout() {
		JewelDisplay.GetComponent<scJewelDisplay>().setJewel();
		label_coin.GetComponent<UILabel>().text = c_util.c_tostring(GLOBAL_SM.coinCnt);
		
		//게스트
		for (int i=0; i<4; i++)
		{
			GAME_STATE.MAGIC_TOOL_IID[i] = 0;
		}
	}
	
	private void setTopUI() {
		JewelDisplay.GetComponent<scJewelDisplay>().setJewel();
		label_coin.GetComponent<UILabel>().text = c_util.c_tostring(GLOBAL_SM.coinCnt);
	}
	
	private void updateCollect() {
	}
	
	/// <summary>
	/// Logs the value before and after updating GLOBAL_SM.guestShow.
	/// </summary>
	public static void setGuest (bool bShow) {
        c_util.L_LOG("setGuest" + bShow);
        c_util.L_LOG("GLOBAL_SM.guestShow 1 =" + GLOBAL_SM.guestShow);
        GLOBAL_SM.guestShow = bShow;
        c_util.L_LOG("GLOBAL_SM.guestShow 2 =" + GLOBAL_SM.guestShow);
    }
	
	/// <summary>
	/// Issues a GET to the friends list URL; the coroutine only disposes the response or reports a
	/// lost connection, nothing is parsed.
	/// </summary>
	private WWW getFriendsListPost() {
		c_util.L_LOG("getFriendsListPost");
		WWW w = new WWW(URL.FRIENDS_LIST);
		StartCoroutine(FriendsListWaitForRequest(w));
		return w;
	}
	
	private IEnumerator FriendsListWaitForRequest(WWW www) {
		
		yield return www; // Wait until the download is done
		c_util.L_LOG("FriendsListWaitForRequest");
		if (www.error == null) {
			c_util.L_LOG("WWW apprequest Ok!: ");
			www.Dispose();
			GLOBAL_SM.bConnectInit = false;
			
		} else {
			c_util.L_LOG("WWW Error: " + www.error);
			c_util.connectionLost();
		}
		
	}
	
	/// <summary>
	/// Posts the fields as a form through Unity WWW and shows the loading popup;
	/// apprequestWaitForRequest hides it once the response arrives.
	/// </summary>
	private WWW apprequestPOST(string url, Dictionary<string, string> post) {
		c_util.F_LOG("apprequestPOST");
		c_pop.GetComponent<scPopup>().setLoading(true);
		WWWForm form = new WWWForm();
		foreach (KeyValuePair<string, string> post_arg in post) {
			form.AddField(post_arg.Key, post_arg.Value);
		}
		
		WWW w = new WWW(url, form);
		StartCoroutine(apprequestWaitForRequest(w));
		return w;
	}
	
	/// <summary>
	/// BestHTTP variant: polls every 0.1 s until the request state reaches Finished, then passes
	/// c_util.Https_State's code, where 0 means success, to the matching handler.
	/// </summary>
	private IEnumerator apprequestPOST_Http(string url, Dictionary<string, string> post) {
		c_pop.GetComponent<scPopup>().setLoading(true);

		BestHTTP.HTTPRequest webHttp = new BestHTTP.HTTPRequest( new Uri(url), BestHTTP.HTTPMethods.Post);
		foreach (KeyValuePair<string, string> post_arg in post)	webHttp.AddField(post_arg.Key, post_arg.Value);
		webHttp.Send();

		while(webHttp.State < BestHTTP.HTTPRequestStates.Finished)
			yield return new WaitForSeconds(0.1f);

		apprequestWaitForRequest(c_util.Https_State(webHttp), webHttp);
	}
	/// <summary>
	/// Success only clears bConnectInit; no response data is used. Any error goes to
	/// c_util.connectionLost.
	/// </summary>
	private IEnumerator apprequestWaitForRequest(WWW www) {
		
		yield return www; // Wait until the download is done
		c_util.F_LOG("apprequestWaitForRequest");
		if (www.error == null) {
			c_util.F_LOG("WWW apprequest Ok!: ");
			www.Dispose();
			GLOBAL_SM.bConnectInit = false;
			
		} else {
			c_util.F_LOG("WWW Error: " + www.error);
			c_util.connectionLost();
		}
		c_pop.GetComponent<scPopup>().setLoading(false);
	}

	private void apprequestWaitForRequest(int _error, BestHTTP.HTTPRequest https) {
		
		if(_error==0) {
			c_util.F_LOG("WWW apprequest Ok!: ");
			GLOBAL_SM.bConnectInit = false;			
		} else {
			c_util.connectionLost();
		}
		c_pop.GetComponent<scPopup>().setLoading(false);
	}

	/// <summary>
	/// Box open requests replace the coin total with the one from the response and then raise
	/// bNextLevel so the next popup logic runs after 90 frames.
	/// </summary>
	private WWW tBoxPOST(string url, Dictionary<string, string> post) {
		c_pop.GetComponent<scPopup>().setLoading(true);
		WWWForm form = new WWWForm();
		foreach (KeyValuePair<string, string> post_arg in post) {
			form.AddField(post_arg.Key, post_arg.Value);
		}
		
		WWW w = new WWW(url, form);
		StartCoroutine(tBoxWaitForRequest(w));
		return w;
	}
	
	private IEnumerator tBoxPOST_Http(string url, Dictionary<string, string> post) {
		c_pop.GetComponent<scPopup>().setLoading(true);
		
		BestHTTP.HTTPRequest webHttp = new BestHTTP.HTTPRequest( new Uri(url), BestHTTP.HTTPMethods.Post);
		foreach (KeyValuePair<string, string> post_arg in post)	webHttp.AddField(post_arg.Key, post_arg.Value);
		webHttp.Send();
		
		while(webHttp.State < BestHTTP.HTTPRequestStates.Finished)
			yield return new WaitForSeconds(0.1f);
		
		tBoxWaitForRequest(c_util.Https_State(webHttp), webHttp);
	}
	private IEnumerator tBoxWaitForRequest(WWW www) {
		
		yield return www; // Wait until the download is done
		
		if (www.error == null) {
			
			// getCollectCoin gives the new total, unlike the rank coin handler which adds
			// getCollectCoin2's amount.
			GLOBAL_SM.coinCnt = c_xmlLoad.getCollectCoin(www.text);
			setCoin(GLOBAL_SM.coinCnt);
			
			c_util.N_LOG("tBox Ok!: " + www.text);
			
			www.Dispose();
			GLOBAL_SM.bConnectInit = false;
			GLOBAL_SM.bNextLevel = true;
		} else {
			c_util.connectionLost();
			c_util.N_LOG("WWW Error: " + www.error);
		}
		
		c_pop.GetComponent<scPopup>().setLoading(false);
	}

	private void tBoxWaitForRequest(int _error, BestHTTP.HTTPRequest https) {
		
		if(_error==0) {
			
			GLOBAL_SM.coinCnt = c_xmlLoad.getCollectCoin(https.Response.DataAsText);
			setCoin(GLOBAL_SM.coinCnt);
			
			GLOBAL_SM.bConnectInit = false;
			GLOBAL_SM.bNextLevel = true;
		} else {
			c_util.connectionLost();
		}
		
		c_pop.GetComponent<scPopup>().setLoading(false);
	}


	/// <summary>
	/// Starts the gate unlock: the frontier zone becomes max_level / 10 (31 gives 3), the key count
	/// resets and the lock animation plays. The tween moves by a zero relative offset, so it acts
	/// only as a 1.8 s delay before drawUnlockAni2.
	/// </summary>
	private void drawUnlockAni(){
		bMove = true;
		
		GLOBAL_SM.s_level = GLOBAL_SM.max_level;
		GLOBAL_SM.max_levelzone = GLOBAL_SM.max_level/10;
		GLOBAL_SM.currentKeyCnt = 0;
		lobbyunlock_ani.SetActive(true);
		lobbyunlock_ani.GetComponent<SmoothMoves.BoneAnimation>().Play("e_lock");
		
		HOTween.To(lobbyunlock_ani.transform, 1.8f, new TweenParms().Prop("position", new Vector3(0,0,0), true).OnComplete(drawUnlockAni2));
	}

	private void drawUnlockAni2(){
		if(bLockShow == false)
		{
			bg_lock_black.SetActive(true);
			locked01.SetActive(true);
			bLockShow = true;
		}
		
		// The lock and dark overlay move up to the new frontier zone; the overlay is hidden when
		// no zone lies above it.
		locked01.transform.position = new Vector3(-240*CONST_VALUE.NGUI_SCALE, (320+(scrollY+GLOBAL_SM.max_levelzone*640))*CONST_VALUE.NGUI_SCALE, 0);
		if(CONST_VALUE.MAX_LEVEL_ZONE+1 - GLOBAL_SM.max_levelzone < 1)
		{
			bg_lock_black.SetActive(false);
		}
		else
		{
			bg_lock_black.transform.localScale = new Vector3(1140, (640* (CONST_VALUE.MAX_LEVEL_ZONE+1 - GLOBAL_SM.max_levelzone)), 1);
			bg_lock_black.transform.position = new Vector3(0, ((320+(640* (GLOBAL_SM.max_levelzone))) +scrollY)*CONST_VALUE.NGUI_SCALE, -8*CONST_VALUE.NGUI_SCALE);
		}
		
		lobbyunlock_ani.SetActive(false);
		
		// MAP_SCROLL_Y is how far the map must move to bring the new zone into view: scrollY -1280
		// with zone 3 gives 640, and MoveMapEnd2 then subtracts it to reach -1920.
		CONST_VALUE.MAP_SCROLL_Y = (int)(scrollY + GLOBAL_SM.max_levelzone*640);
		
		clickMoveMap(1);
	}
	
	/// <summary>
	/// Builds the map around the selected stage. The zone is (select_level - 1) / 10, so stage 20
	/// is zone 1 and stage 21 zone 2, capped at MAX_LEVEL_ZONE.
	/// </summary>
	private void drawlobby(){
		System.DateTime dtS = DateTime.Now;
		GLOBAL_SM.select_levelzone = (GLOBAL_SM.select_level - 1)/10;
		
		if(GLOBAL_SM.select_levelzone > CONST_VALUE.MAX_LEVEL_ZONE)
		{
			GLOBAL_SM.select_levelzone = CONST_VALUE.MAX_LEVEL_ZONE;
		}
		
		int tmp_level_zone = GLOBAL_SM.select_levelzone;

		//모든 스테이지를 clear하고 다음 맵을 열기전의 상태 일 때, 현재 선택할 수 있는 스테이지 _ 스테이지 10
		if(GLOBAL_SM.select_level > 10 && GLOBAL_SM.select_level % 10 == 1 
		   	&& GLOBAL_SM.bGateOpened[GLOBAL_SM.max_level / 10 - 1] == false
			&& GLOBAL_SM.bClearEffInit == false && GLOBAL_SM.select_level == GLOBAL_SM.max_level
		   	)
		{
			// On the first stage of a zone whose gate is still closed, with no clear effect
			// pending, the view steps back to the previous zone's last stage: select 21 with gate
			// 1 closed shows stage 20 in zone 1.
			GLOBAL_SM.select_levelzone -= 1;
			GLOBAL_SM.select_level -= 1;
		}
		
		Map_Skin = GameObject.Find("Map_Skin");
		
		lobby_stage = new GameObject[CONST_VALUE.MAX_LEVEL_ZONE+1];
		landmark = new GameObject[CONST_VALUE.MAX_LEVEL_ZONE+1];
		star_box = new GameObject[CONST_VALUE.MAX_LEVEL_ZONE+1][];
		star_box_icon = new GameObject[CONST_VALUE.MAX_LEVEL_ZONE+1][];
		star_box_tooltip = new GameObject[CONST_VALUE.MAX_LEVEL_ZONE+1][];
		levelstar = new GameObject[CONST_VALUE.MAX_LEVEL_ZONE+1][][];
		level_bg = new GameObject[CONST_VALUE.MAX_LEVEL_ZONE+1][];
		
		bshowMap = new bool[CONST_VALUE.MAX_LEVEL_ZONE+1];
		bLoadMap = new bool[CONST_VALUE.MAX_LEVEL_ZONE+1];
		
		level_guideline = new GameObject[CONST_VALUE.MAX_LEVEL_ZONE+1][];
		
		lock_key = null;
		lock_key = new GameObject[3];
		
		lock_key_empty = null;
		lock_key_empty = GameObject.Find("lock_key_empty");  //키 슬롯 구멍
		
		// Below FreeStageUnlock the key slot and keys are hidden.
		if(GLOBAL_SM.max_level < CONST_VALUE.FreeStageUnlock)
		{
			lock_key_empty.SetActive(false);
		}
		bg_lock_black = GameObject.Find("bg_lock_black");
		bLockShow = false;

		// Landmark numbers go on every zone, but only zones within two of the selected one are
		// fully loaded: selected zone 5 loads zones 3 to 7; setMap loads others as they come near.
		for(int i=0; i<CONST_VALUE.MAX_LEVEL_ZONE+1; i++)
		{
			c_util.LoadLandmarkNum(Map_Skin, (i+1)* 10);
			
			if (i >= GLOBAL_SM.select_levelzone-2 && i <= GLOBAL_SM.select_levelzone+2)
			{
				LoadMap(i);
			}
			
		}	
		
		
		// Key icons beyond currentKeyCnt are hidden: a count of 2 keeps key_open1 and key_open2
		// and hides key_open3.
		for(int i=0; i<3; i++)
		{
			lock_key[i] = GameObject.Find("key_open" + (i+1));
			if(GLOBAL_SM.max_level < CONST_VALUE.FreeStageUnlock)
			{
				lock_key[i].SetActive(false);
			}
			else if(i > GLOBAL_SM.currentKeyCnt - 1)
			{
				lock_key[i].SetActive(false);	
			}
		}
		
		bg_lock_black.SetActive(false);
		locked01.SetActive(false);
		
		// scrollY is set before drawLock because drawLock places the lock relative to it.
		scrollY = -(GLOBAL_SM.select_levelzone*640);
		
		Map_Skin.transform.position = new Vector3(0, scrollY * CONST_VALUE.NGUI_SCALE, 0);
		System.DateTime dtE = DateTime.Now;
		
		drawLock();
		
		Debug.Log("LOADING TIME : " + (dtE - dtS).TotalSeconds);
	}
	
	/// <summary>
	/// Loads one zone's prefabs at the current scrollY, collects its named objects, sets the
	/// landmark motion and boxes and stars, then places the frontier arrow if this is the frontier
	/// zone.
	/// </summary>
	private void LoadMap(int i)
	{
		bMapLoading = true;
        /* LOAD PREFABS */
        lobby_stage[i] = c_util.LoadStagePrefab(i, scrollY); //코인표시, 고리뱀표시, 배경, 플레이버튼이 들어있는 최상위 background를 프리팹으로 설정

        bshowMap[i] = true;
		bLoadMap[i] = true;
        /* LOAD PREFABS */


        level_bg[i] = new GameObject[9];                                                        //level_bg = 0,1,2...9개의 공(1~10스테이지)   
        level_guideline[i] = new GameObject[10];
        levelstar[i] = new GameObject[9][];                                                     //레벨별 별 3개씩 9개

        // Ball and star objects are named by one-based stage number (zone 1, j 0 is stage 11)
        // while guidelines use i*10+j. The tenth stage has no ball entry; the landmark label below
        // carries its number.
        for (int j=0; j<10; j++)
		{
			if(j != 9)
			{
                level_bg[i][j] = GameObject.Find("level_bg" + (i * 10 + (j + 1)));
                levelstar[i][j] = new GameObject[3];
                levelstar[i][j][0] = GameObject.Find("star_" + (i*10 + (j+1) + "_01"));
                levelstar[i][j][1] = GameObject.Find("star_" + (i*10 + (j+1) + "_02"));
                levelstar[i][j][2] = GameObject.Find("star_" + (i*10 + (j+1) + "_03"));
            }
            level_guideline[i][j] = GameObject.Find("level_guide_" + (i * 10 + j));
        }

		star_box[i] = new GameObject[3];
		star_box_icon[i] = new GameObject[3];
		star_box_tooltip[i] = new GameObject[3];
		for(int j=0; j<3; j++)
		{
			star_box[i][j] = GameObject.Find("star_reward" + i+"_0"+(j+1));
			// Icon names pad zones below 10 with a 0, which clickToolTip relies on when reading
			// fixed positions; star_reward and tooltip names do not pad.
			if(i<10)
			{
				star_box_icon[i][j] = GameObject.Find("icon_tbox0" + i+"_0"+(j+1));
			}
			else
			{
				star_box_icon[i][j] = GameObject.Find("icon_tbox" + i+"_0"+(j+1));
			}
			star_box_tooltip[i][j] = GameObject.Find("tooltip_" + i+"_0"+(j+1));
		}
		string pPath;
		
		// C# remainders keep the dividend's sign, so zone 0 gives (-1) % 28 + 2 = 1, zones 1 to 28
		// give 2 to 29 and zone 29 wraps back to 2. With MAP_UPDATE zones use 1 to 34 in turn.
		int pIdx = (i-1)%28 + 2;

        if(CONST_VALUE.MAP_UPDATE == true)
        {
			pIdx = i%34 + 1;
		}

		pPath = "Prefabs/Lobby/sm/sm_landmark_"+String.Format("{0:D2}", pIdx);
		landmark[i] = c_util.LoadSmoothMoves2(pPath, "Map_Skin", new Vector3(CONST_VALUE.landmark_position[pIdx-1].x, CONST_VALUE.landmark_position[pIdx-1].y+(640*i) + scrollY, 0));
		// The landmark's label holds the zone's last stage number, (i+1)*10.
		landmark[i].GetComponent<UILabel>().text = ((i+1)*10).ToString();
		
		string _motion;
		// The after motion plays once the zone past this landmark is reached: max_level_web 31
		// gives (30) / 10 = 3, so zones 0 and 1 show after, and zone 2 shows after only if no
		// clear effect is pending.
		if((GLOBAL_SM.max_level_web-1)/10 > i+1 || (((GLOBAL_SM.max_level_web-1)/10 == i+1) && (GLOBAL_SM.bClearEffInit == false)))
			_motion = "landmark_"+String.Format("{0:D2}", pIdx)+"_after";
		else
			_motion = "landmark_"+String.Format("{0:D2}", pIdx)+"_before";
		
		landmark[i].GetComponent<SmoothMoves.BoneAnimation>().Play(_motion);
		
		
		drawTbox(i);
		drawStar(i);

		bMapLoading = false;
		
		// Only the frontier zone gets the arrow and glow: a mid-zone frontier points at its level
		// ball, while a frontier on a tenth stage (such as 30) points at the previous zone's
		// landmark. Past MAX_STAGE the arrow stays hidden.
		if(i == GLOBAL_SM.max_level/10)
		{
			if(GLOBAL_SM.max_level <= CONST_VALUE.MAX_STAGE)
			{
				if(GLOBAL_SM.max_level%10 != 0)
				{
					e_stage_effect_back.SetActive(true);
					levelball_arrow.SetActive(true);
					levelball_arrow.transform.position = new Vector3(GameObject.Find("level"+GLOBAL_SM.max_level).transform.position.x - 317*CONST_VALUE.NGUI_SCALE,
																		GameObject.Find("level"+GLOBAL_SM.max_level).transform.position.y - 140*CONST_VALUE.NGUI_SCALE, 
					                                                levelball_arrow.transform.position.z);
					e_stage_effect_back.transform.position = new Vector3(GameObject.Find("level"+GLOBAL_SM.max_level).transform.position.x - 320*CONST_VALUE.NGUI_SCALE,
					                                                        GameObject.Find("level"+GLOBAL_SM.max_level).transform.position.y - 250*CONST_VALUE.NGUI_SCALE, 
					                                                        e_stage_effect_back.transform.position.z);
					e_landmark_effect_back.SetActive(false);
				}
				else
				{
					e_landmark_effect_back.SetActive(true);
					levelball_arrow.SetActive(true);
					levelball_arrow.transform.position = new Vector3(landmark[GLOBAL_SM.max_level/10-1].transform.position.x,
																		landmark[GLOBAL_SM.max_level/10-1].transform.position.y + 140*CONST_VALUE.NGUI_SCALE, 
					                                                	levelball_arrow.transform.position.z);
					e_landmark_effect_back.transform.position = new Vector3(landmark[GLOBAL_SM.max_level/10-1].transform.position.x,
					                                                        	landmark[GLOBAL_SM.max_level/10-1].transform.position.y, 
					                                                        	e_landmark_effect_back.transform.position.z);
					e_stage_effect_back.SetActive(false);
				}
				
				bArrowSet = true;
			}
			else
			{
				levelball_arrow.SetActive(false);
			}
		}

		if(i < 3)
		{
			lobby_item = new GameObject[3];
			lobby_item[i] = c_util.LoadSmoothMoves3("Prefabs/Lobby/sm/lobby_item", "Map_Skin", new Vector3(CONST_VALUE.lobby_item_position[i].x, CONST_VALUE.lobby_item_position[i].y+(640*i) + scrollY, 0));
			lobby_item[i].transform.localScale = new Vector3(1, 1, 1);
			
			string _animation = null;
			
			// Zone items switch to their after animation once max_level reaches 4, 13 and 24 in
			// zones 0, 1 and 2.
			if(i == 0)
			{
				if(GLOBAL_SM.max_level < 4)
					_animation = "extracard_before";
				else
					_animation = "extracard_after";
			}
			else if(i == 1)
			{
				if(GLOBAL_SM.max_level < 13)
					_animation = "jokercard_before";
				else
					_animation = "jokercard_after";
			}
			else if(i == 2)
			{
				if(GLOBAL_SM.max_level < 24)
					_animation = "multiplier_before";
				else
					_animation = "multiplier_after";
			}
			
			lobby_item[i].GetComponent<SmoothMoves.BoneAnimation>().Play(_animation);
		}
	}
	
	/// <summary>
	/// With the frontier at MAX_LEVEL_ZONE there is nothing left to lock. Otherwise the lock sits
	/// at the frontier's gate and the overlay spans the zones above it; the tooltip gets 3 minus
	/// the collected keys, or 0 at or below FreeStageUnlock.
	/// </summary>
	private void drawLock(){
		if(CONST_VALUE.MAX_LEVEL_ZONE - GLOBAL_SM.max_levelzone < 1)
		{
			if(bLockShow == true)
			{
				bg_lock_black.SetActive(false);
				locked01.SetActive(false);
				bLockShow = false;
			}
		}
		else
		{
			if(bLockShow == false)
			{
				bg_lock_black.SetActive(true);
				locked01.SetActive(true);
			}
			
			bLockShow = true;
			
			int _currentKeyCnt = 0;
			if(GLOBAL_SM.max_level > CONST_VALUE.FreeStageUnlock)
			{
				_currentKeyCnt = 3-GLOBAL_SM.currentKeyCnt;
			}
			
			c_util.setTooltip(unlockTooltip, _currentKeyCnt);
			
			locked01.transform.position = new Vector3(-240*CONST_VALUE.NGUI_SCALE, (320+(640*GLOBAL_SM.max_levelzone)+scrollY)*CONST_VALUE.NGUI_SCALE, 0);
			bg_lock_black.transform.localScale = new Vector3(1140, 640* (CONST_VALUE.MAX_LEVEL_ZONE-GLOBAL_SM.max_levelzone), 1);
			bg_lock_black.transform.position = new Vector3(0, (-320+(640* (GLOBAL_SM.max_levelzone+1)) +scrollY)*CONST_VALUE.NGUI_SCALE, -8*CONST_VALUE.NGUI_SCALE);
			
		}
	}
	
	/// <summary>
	/// For each of the zone's three boxes: a reached requirement hides the box and, if not yet
	/// marked opened, marks it and records it as the pending box (the last qualifying box in the
	/// loop is the one kept); an unreached box shows have/need stars, so 12 of 20 reads "12/20" and
	/// the tooltip gets 8.
	/// </summary>
	private void drawTbox(int i){
		for (int j=0; j<3; j++)
		{
			star_box[i][j].SetActive(true);
			c_util.L_LOG("GLOBAL_SM.levelzone_star cnt = "+ GLOBAL_SM.levelzone_star.Length);
			if(GLOBAL_SM.bLogin == true)
			{
				if(i >= GLOBAL_SM.levelzone_star.Length)
				{
					star_box[i][j].SetActive(false);
				}
				else if(GLOBAL_SM.levelzone_star[i] >= int.Parse(c_xmlLoad.tBoxObj2[i][j]["star_requirement"]))
				{
					if(GLOBAL_SM.levelzone_tbox_opned[i][j] == false)
					{
						c_util.L_LOG("cnt="+i+","+j);
						GLOBAL_SM.levelzone_tbox_opned[i][j] = true;
						
						GLOBAL_SM.bTboxAni = true;
						tboxAni = null;
						
						tbox_kid = c_xmlLoad.tBoxObj2[i][j]["kid"];
						tboxPosition = new Vector2(i, j);
						
						if(c_xmlLoad.tBoxObj2[i][j]["type"] == "1")
						{
							// A key box adds its key when it first qualifies; guests save the key
							// count at once through c_data.keySave.
							GLOBAL_SM.currentKeyCnt++;
							tbox_type = "1";
						}
						else
						{
							tbox_type = "2";
							tbox_amount = int.Parse(c_xmlLoad.tBoxObj2[i][j]["amount"]);
						}
					}
					star_box[i][j].SetActive(false);
				}
				else if(c_xmlLoad.tBoxObj2[i][j]["type"] == "1")
				{
					// Unreached key boxes in zones below the frontier are hidden.
					if(i < GLOBAL_SM.max_levelzone)	// 열쇠는 표시되지 않아
					{
						star_box[i][j].SetActive(false);
					}
					else
					{
						star_box_icon[i][j].GetComponent<UISprite>().spriteName = "keybox_FNC_Mainstage";
						star_box_icon[i][j].transform.localScale = new Vector3(87, 78, 1);
						star_box[i][j].GetComponentInChildren<UILabel>().text = GLOBAL_SM.levelzone_star[i] + "/" + c_xmlLoad.tBoxObj2[i][j]["star_requirement"];
						c_util.setTooltip2(star_box_tooltip[i][j], 1, i, j, int.Parse(c_xmlLoad.tBoxObj2[i][j]["star_requirement"]) - GLOBAL_SM.levelzone_star[i]);
					}
				}
				else
				{
					star_box_icon[i][j].GetComponent<UISprite>().spriteName = "coinbox_FNC_Mainstage";
					star_box_icon[i][j].transform.localScale = new Vector3(68, 79, 1);
					star_box[i][j].GetComponentInChildren<UILabel>().text = GLOBAL_SM.levelzone_star[i] + "/" + c_xmlLoad.tBoxObj2[i][j]["star_requirement"];
					c_util.setTooltip2(star_box_tooltip[i][j], 2, i, j, int.Parse(c_xmlLoad.tBoxObj2[i][j]["star_requirement"]) - GLOBAL_SM.levelzone_star[i]);
				}
			}
			else
			{
				if(i >= GLOBAL_SM.levelzone_star.Length)
				{
					star_box[i][j].SetActive(false);
				}
				else if(GLOBAL_SM.levelzone_star[i] >= int.Parse(c_xmlLoad.tBoxObj2[i][j]["star_requirement"]))
				{
					if(GLOBAL_SM.levelzone_tbox_opned[i][j] == false)
					{
						c_util.L_LOG("1111111111");
						GLOBAL_SM.levelzone_tbox_opned[i][j] = true;
						
						GLOBAL_SM.bTboxAni = true;
						tboxAni = null;
						
						tbox_kid = c_xmlLoad.tBoxObj2[i][j]["kid"];
						tboxPosition = new Vector2(i, j);
						
						if(c_xmlLoad.tBoxObj2[i][j]["type"] == "1")
						{
							GLOBAL_SM.currentKeyCnt++;
							c_data.keySave();
							tbox_type = "1";
						}
						else
						{
							tbox_type = "2";
							tbox_amount = int.Parse(c_xmlLoad.tBoxObj2[i][j]["amount"]);
						}
					}
					c_util.L_LOG("2222222");
					star_box[i][j].SetActive(false);
				}
				else
				{
					c_util.L_LOG("333333333");
					if(c_xmlLoad.tBoxObj2[i][j]["type"] == "1")
					{
						// Guests compare with the zone of their frontier stage, (max_level - 1) /
						// 10, instead of max_levelzone.
						if(i < (GLOBAL_SM.max_level - 1) / 10)	// 열쇠는 표시되지 않아
						{
							star_box[i][j].SetActive(false);
						}
						else
						{
							star_box_icon[i][j].GetComponent<UISprite>().spriteName = "keybox_FNC_Mainstage";
							star_box_icon[i][j].transform.localScale = new Vector3(87, 78, 1);
							star_box[i][j].GetComponentInChildren<UILabel>().text = GLOBAL_SM.levelzone_star[i] + "/" + c_xmlLoad.tBoxObj2[i][j]["star_requirement"];
							c_util.setTooltip2(star_box_tooltip[i][j], 1, i, j, int.Parse(c_xmlLoad.tBoxObj2[i][j]["star_requirement"]) - GLOBAL_SM.levelzone_star[i]);
						}
					}
					else
					{
						star_box_icon[i][j].GetComponent<UISprite>().spriteName = "coinbox_FNC_Mainstage";
						star_box_icon[i][j].transform.localScale = new Vector3(68, 79, 1);
						star_box[i][j].GetComponentInChildren<UILabel>().text = GLOBAL_SM.levelzone_star[i] + "/" + c_xmlLoad.tBoxObj2[i][j]["star_requirement"];
						c_util.setTooltip2(star_box_tooltip[i][j], 2, i, j, int.Parse(c_xmlLoad.tBoxObj2[i][j]["star_requirement"]) - GLOBAL_SM.levelzone_star[i]);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Resets the zone's balls to the not-played sprite with no stars, then marks the stages the
	/// player has a record for and sets current_level to the last such stage. A star point of 1
	/// lights only the middle star, 2 the outer two, 3 all three; each also shows the guideline.
	/// </summary>
	private void drawStar(int i){
		GLOBAL_SM.current_level = 0;
		for (int j=0; j<10; j++)
		{
			//별
			level_guideline[i][j].SetActive(false);
			
			if(j != 9)
			{
				levelstar[i][j][0].SetActive(false);
				levelstar[i][j][1].SetActive(false);
				levelstar[i][j][2].SetActive(false);
				level_bg[i][j].GetComponent<UISprite>().spriteName = "btn_LevelBallEnabled";
            }
			if(GLOBAL_SM.bLogin == true)
			{
				// Stage records are keyed by zero-based stage index, zone * 10 + j, matching the
				// star totals in Start.
				if(c_xmlLoad.rankInfoObj.ContainsKey(i*10+j)==false) continue;
				
				try 
				{
					for (int k=0; k<c_xmlLoad.rankInfoObj[i*10+j].Count; k++) {
						
						if(c_xmlLoad.rankInfoObj[j+i*10][k]["uid"].Equals(GLOBAL_SM.myUID))
						{
							if(j != 9)
							{
								level_bg[i][j].GetComponent<UISprite>().spriteName = "btn_LevelBall";
							}
							
							GLOBAL_SM.current_level = j;
							if(c_xmlLoad.rankInfoObj[j+i*10][k]["star_point"].Equals("1"))
							{
								if(j != 9)
								{
									levelstar[i][j][0].SetActive(false);
									levelstar[i][j][1].SetActive(true);
									levelstar[i][j][2].SetActive(false);
                                }
								level_guideline[i][j].SetActive(true);
							}
							else if(c_xmlLoad.rankInfoObj[j+i*10][k]["star_point"].Equals("2"))
							{
								if(j != 9)
								{
									levelstar[i][j][0].SetActive(true);
									levelstar[i][j][1].SetActive(false);
									levelstar[i][j][2].SetActive(true);
								}
								level_guideline[i][j].SetActive(true);
							}
							else if(c_xmlLoad.rankInfoObj[j+i*10][k]["star_point"].Equals("3"))
							{
								if(j != 9)
								{
									levelstar[i][j][0].SetActive(true);
									levelstar[i][j][1].SetActive(true);
									levelstar[i][j][2].SetActive(true);
								}
								level_guideline[i][j].SetActive(true);
							}
						}
					}
				}
				catch (Exception) {}
			}
			else
			{
				if(GLOBAL_SM.localGameInfo.ContainsKey(j + i*10)==false) continue;
				
				try 
				{
					if(j != 9)
					{
						level_bg[i][j].GetComponent<UISprite>().spriteName = "btn_LevelBall";
					}
					GLOBAL_SM.current_level = j;

					// Local stars are stored as numbers, so they are compared with the ints 1, 2
					// and 3 instead of strings.
					if(GLOBAL_SM.localGameInfo[j + i*10]["star"].Equals(1))
						{
							if(j != 9)
							{
								levelstar[i][j][0].SetActive(false);
								levelstar[i][j][1].SetActive(true);
								levelstar[i][j][2].SetActive(false);
							}
							
							level_guideline[i][j].SetActive(true);
						}
						else if(GLOBAL_SM.localGameInfo[j + i*10]["star"].Equals(2))
						{
							if(j != 9)
							{
								levelstar[i][j][0].SetActive(true);
								levelstar[i][j][1].SetActive(false);
								levelstar[i][j][2].SetActive(true);
							}
							
							level_guideline[i][j].SetActive(true);
						}
						else if(GLOBAL_SM.localGameInfo[j + i*10]["star"].Equals(3))
						{
							if(j != 9)
							{
								levelstar[i][j][0].SetActive(true);
								levelstar[i][j][1].SetActive(true);
								levelstar[i][j][2].SetActive(true);
							}
							
							level_guideline[i][j].SetActive(true);
						}
				}
				catch (Exception) {}
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the ranking list for logged-in players: previous cells are destroyed, then up to
	/// 100 cells are created. Sendable friends show no level or stars and get a clickable button;
	/// others show their countdown and stars.
	/// </summary>
	private void drawRank(){
		RankGrid = GameObject.Find("RankGrid");
		int pSize = GLOBAL_SM.s_numOfRankinList;
		if(pSize > 100)
		{
			pSize = 100;
		}
		
		if(Friend_slot != null)
		{
			for (int i=0; i<pSize; i++) {
				Destroy(Friend_slot[i]);
				Friend_slot[i] = null;
			}
			Friend_slot = null;
		}
		
		if(GLOBAL_SM.bLogin)
		{
			bool isSendable = true;
			Friend_slot = new GameObject[pSize];
			
			rank_star_time = new GameObject[pSize];
			rank_time_label = new GameObject[pSize];
			rank_star_label = new GameObject[pSize];
			
			friend_collect_coin_img = new GameObject[pSize];
			
			for (int i=0; i<pSize; i++) {
				
				Friend_slot[i] = c_util.LoadScrollPopupPrefab("RankGrid", "Prefabs/Lobby/ngui/robby_frd_list_cell", "LobbyCamera");
				Friend_slot[i].transform.localPosition = new Vector3(0,0,0);

				// Each new cell's children are renamed with its index right away, so the next
				// cell's GameObject.Find calls for the plain names find only that fresh cell's
				// children.
				GameObject.Find("collect_btn").name = "collect_btn"+i;
				GameObject.Find("rankingboard_coin").name = "rankingboard_coin"+i;
				GameObject.Find("frd_icon_coin").name = "frd_icon_coin"+i;
				GameObject.Find("frd_txt_collect").name = "frd_txt_collect"+i;
				
				GameObject.Find("rank_star_time").name = "rank_star_time"+i;
				GameObject.Find("label_time").name = "label_time"+i;
				GameObject.Find("label_star").name = "label_star"+i;

				GameObject.Find("friend_collect_coin_img").name = "friend_collect_coin_img"+i;
				friend_collect_coin_img[i] = GameObject.Find("friend_collect_coin_img"+i);
				friend_collect_coin_img[i].SetActive(false);
				rank_star_time[i] = GameObject.Find("rank_star_time"+i);
				rank_time_label[i] = GameObject.Find("label_time"+i);
				rank_star_label[i] = GameObject.Find("label_star"+i);
				
				UILabel[] labels = Friend_slot[i].GetComponentsInChildren<UILabel>();

				isSendable = true;
				isSendable = GLOBAL_SM.bfriendsSend[i];
				for (int j=0; j<labels.Length; j++) {
					if(labels[j].tag == "rank_name_txt") labels[j].text = GLOBAL_SM.friendsModel[i].firstName;
					else if(labels[j].tag == "rank_point_txt") {
						if(isSendable == false) {
							labels[j].text = GLOBAL_SM.friendsModel[i].level.ToString();
						} else {
							labels[j].text = string.Empty;
						}
						
					}
					else if(labels[j].tag == "rank_star_txt") {
						if(isSendable == false) {
							labels[j].text = GLOBAL_SM.friendsModel[i].star.ToString();
						} else {
							labels[j].text = string.Empty;
						}
					}
					else if(labels[j].tag == "ranking_label") {
						// Ranks 1 to 3 show medals instead of a number; later rows show their
						// one-based position.
						if(i > 2) {
							labels[j].text = (i + 1).ToString();
						} else {
							labels[j].text = string.Empty;
						}
					}
				}
				
				UISprite[] sprites = Friend_slot[i].GetComponentsInChildren<UISprite>();
				for (int j=0; j<sprites.Length; j++) {
					if(sprites[j].tag == "rank_medal") {
						if(i == 0) {
							sprites[j].spriteName = "clip_rankingboard_medal_1st";
						} else if(i == 1) {
							sprites[j].spriteName = "clip_rankingboard_medal_2nd";
						} else if(i == 2) {
							sprites[j].spriteName = "clip_rankingboard_medal_3rd";
						} else {
							sprites[j].alpha = 0;
						}
					} else if(sprites[j].tag == "rank_info_box"){
						if(i < 3) {
							sprites[j].alpha = 0;
						}
					} else if(sprites[j].tag == "rank_star_img"){
						if(isSendable) {
							sprites[j].alpha = 0;
						}
					} else if(sprites[j].tag == "rank_heart_img"){
						sprites[j].alpha = 0;
					} else if(sprites[j].tag == "ranking_line"){
						if(i < 3) {
							sprites[j].alpha = 0;
						}
					}
				}

				UISprite[] sprites2 = Friend_slot[i].GetComponentsInChildren<UISprite>();

				for (int j=0; j<sprites2.Length; j++) {
					if(sprites2[j].tag == "rank_btn") {
						if(isSendable == false) {
							GameObject.Find("collect_btn"+i).SetActive(false);
							GameObject.Find("rankingboard_coin"+i).SetActive(false);
							if(GLOBAL_SM.friendsModel[i].uid == GLOBAL_SM.myUID)
							{
								rank_time_label[i].SetActive(false);
								rank_star_label[i].GetComponent<UILabel>().text = GLOBAL_SM.myInfo.star.ToString();
							}
							else
							{
								rank_time_label[i].GetComponent<UILabel>().text = c_util.formatTime2((int)GLOBAL_SM.friendsTime[i]);
								rank_star_label[i].GetComponent<UILabel>().text = GLOBAL_SM.friendsModel[i].star.ToString();
							}
						} else {
							rank_star_time[i].SetActive(false);
							// The button is tagged "t_" plus the index, which clickRankCoin reads
							// back with Substring(2): "t_12" gives friend 12.
							sprites2[j].tag = "t_"+i;
							sprites2[j].GetComponent<UIButtonMessage>().target = GameObject.Find("LobbyCamera");
						}
					}
					
				}
				
				UITexture[] txture = Friend_slot[i].GetComponentsInChildren<UITexture>();
				
				for (int j=0; j<txture.Length; j++) {
					if(txture[j].tag == "rank_btn") {

						if(isSendable == false) {
							txture[j].GetComponent<UIButtonMessage>().target = null;
						} else {
							txture[j].tag = "t_"+i;
							txture[j].GetComponent<UIButtonMessage>().target = GameObject.Find("LobbyCamera");
						}
					}
				}

				// A sendable friend whose countdown still runs gets the heart icon and send text
				// instead of the coin.
				if(isSendable && GLOBAL_SM.friendsTime[i] > 0) {
					
					GameObject.Find("rankingboard_coin"+i).SetActive(false);

					GameObject.Find("frd_icon_coin"+i).GetComponent<UISprite>().spriteName = "clip_heartplus";
                    GameObject.Find("frd_txt_collect" + i).GetComponent<UISprite>().spriteName = "txt_send";
                }
				
				StartCoroutine(c_util.drawUserPicture(Friend_slot[i].GetComponentInChildren<UITexture>().material, GLOBAL_SM.friendsModel[i].portraitImageURL, 0));
			}

			if(pSize != 0)
			{
				RankGrid.GetComponent<UIGrid>().Reposition();
			}
		}
		else
		{
		}
	}
	
	/// <summary>
	/// Any touch first closes the open tooltips: "03_1" is read as zone 3 from its first two
	/// characters and box 1 from the rest. A drag then starts unless input is locked.
	/// </summary>
	void onStart (Vector2 e) {
		
		if(tooltipCtr.Count > 0)
		{
			foreach(KeyValuePair<string, bool> boolCtr in tooltipCtr)
			{
				string _idx = boolCtr.Key;
				if(_idx.Equals("99"))
				{
					unlockTooltip.SetActive(false);
				}
				else
				{
					int n1 = int.Parse(_idx.Substring(0, 2));
					int n2 = int.Parse(_idx.Substring(3));
					star_box_tooltip[n1][n2].SetActive(false);
				}
			}
			tooltipCtr.Clear();
		}
		
		if(bTouch == true || bMove == true || GLOBAL_SM.bLoadingScene == true || GLOBAL_SM.bShowpopup == true) return;
		
		bTouch = true;
		// Screen y is flipped to count from the top and divided by SCALE_X into design units.
		T_Y = (CONST_VALUE.Screen_height - e.y)/CONST_VALUE.SCALE_X;
		
		T_X = e.x/CONST_VALUE.SCALE_X;
		
		T_Y1 = T_Y;
		T_Y2 = 0;
		
		
		T_Y3 = 0;
		scrollAmount = 0;
		scrollSpeed = 0;
		touchStartTime = DateTime.Now;
		
		int pIdx = 0;
		if(!brankShow) pIdx = 108;
		
		// Touches right of 820 + FIX_X (plus 108 while the board is moved aside) belong to the
		// ranking board and do not scroll the map.
		if(T_X > 820+CONST_VALUE.FIX_X+pIdx){
			bTouch = false;
		}
	}
	
	void onMove (Vector2 e) {
		if(bTouch == false || bMove == true) return;
		if(GLOBAL_SM.bShowpopup == true) 
		{
			bTouch = false;
			return;
		}
		// The map follows the finger by the distance since the last sample, then that sample
		// becomes the new reference.
		T_Y2 = (CONST_VALUE.Screen_height - e.y)/CONST_VALUE.SCALE_X;
		
		scrollY -= (T_Y2 - T_Y1);
		
		// Hitting either end clamps and ends the drag; pulling down more than 15 units at the last
		// zone shows the end-of-content popup.
		if(scrollY > 0) 
		{
			scrollY = 0;
			bTouch = false;
		}
		else if(scrollY < -(CONST_VALUE.MAX_LEVEL_ZONE * 640))
		{
			scrollY = -CONST_VALUE.MAX_LEVEL_ZONE * 640;
			bTouch = false;
			if(T_Y2 - T_Y1 > 15)
			{
				c_pop.GetComponent<scPopup>().DrawToBeContinuedpopup();
			}
		}
		
		
		Map_Skin.transform.position = new Vector3(0, scrollY * CONST_VALUE.NGUI_SCALE, 0);
		setMap();
        T_Y1 = (CONST_VALUE.Screen_height - e.y) / CONST_VALUE.SCALE_X;
        
        drawHome();
	}
	
	/// <summary>
	/// Applies the final segment, then converts the swipe into a fling. A 0.2 s swipe of 120 units
	/// gives 120 / 0.6 = 200, drained by Update; a 0.5 s touch whose last segment is 30 gives 30 /
	/// 1.5 = 20.
	/// </summary>
	void onEnd (Vector2 e) {
		
		if(bTouch == false || bMove == true) return;
		if(GLOBAL_SM.bShowpopup == true) 
		{
			bTouch = false;
			return;
		}
		c_util.N_LOG("lobby touch onEnd");
		bTouch = false;
		
		int pIdx = 0;
		if(!brankShow) pIdx = 108;
		
		T_X = e.x/CONST_VALUE.SCALE_X;
		
		if(T_X > 820+CONST_VALUE.FIX_X + pIdx)
		{
			return;
		}
		
		T_Y3 = (CONST_VALUE.Screen_height - e.y)/CONST_VALUE.SCALE_X;
		
		// Without any move T_Y2 is still 0, so the start point stands in as the previous sample.
		if(T_Y2 == 0) scrollY -= (T_Y3 - T_Y1);
		else scrollY -= (T_Y3 - T_Y2);
		
		if(scrollY > 0) 
		{
			scrollY = 0;
		}
		else if(scrollY < -(CONST_VALUE.MAX_LEVEL_ZONE * 640))
		{
			if(T_Y3 - T_Y1 > 15)
			{
				c_pop.GetComponent<scPopup>().DrawToBeContinuedpopup();
			}
			
			scrollY = -CONST_VALUE.MAX_LEVEL_ZONE * 640;
		}

		Map_Skin.transform.position = new Vector3(0, scrollY * CONST_VALUE.NGUI_SCALE, 0);
		setMap();
		touchEndTime = DateTime.Now;
		
		// A touch longer than 0.35 s flings with only its last segment (from T_Y1, the last move,
		// or the start point without a move). A quick swipe uses its whole length.
		if((touchEndTime - touchStartTime).TotalSeconds > 0.35f)
		{
			scrollAmount = T_Y3 - T_Y1;
		}
		else
		{
			scrollAmount = T_Y3 - T_Y;
		}
		
		scrollSpeed = (touchEndTime - touchStartTime).TotalSeconds * 3;
		scrollAmount = scrollAmount/(float)scrollSpeed;
		
		drawHome();
	}
	
	/// <summary>
	/// Shows zones within two of the one in view and deactivates the rest. -scrollY / 640 is a
	/// float: scrollY -1600 gives 2.5, so zones 1 to 4 stay shown. Reshown zones replay their
	/// landmark motion; zones never loaded are loaded.
	/// </summary>
	private void setMap()
	{
		c_pop.GetComponent<scPopup>().setLoading(true);

		for(int i=0; i<CONST_VALUE.MAX_LEVEL_ZONE+1; i++)
		{
			if(i < -scrollY/640 - 2 || i > -scrollY/640 + 2)
			{
				if(bshowMap[i] == true)
				{
					bshowMap[i] = false;
					landmark[i].SetActive(false);
					lobby_stage[i].SetActive(false);
				}
			}
			else
			{
				if(bshowMap[i] == false)
				{
					if(bLoadMap[i] == true)
					{
						bshowMap[i] = true;
						landmark[i].SetActive(true);
						
						string _motion = null;
						int pIdx = (i-1)%28 +2;
						if(CONST_VALUE.MAP_UPDATE == true)
                        {
							pIdx = i%34 + 1;
						}
						
						if((GLOBAL_SM.max_level_web-1)/10 > i+1 || (((GLOBAL_SM.max_level_web-1)/10 == i+1) && (GLOBAL_SM.bClearEffInit == false)))
							_motion = "landmark_"+String.Format("{0:D2}", pIdx)+"_after";
						else
							_motion = "landmark_"+String.Format("{0:D2}", pIdx)+"_before";

						landmark[i].GetComponent<SmoothMoves.BoneAnimation>().Play(_motion);

						lobby_stage[i].SetActive(true);
					}
					else
					{
						LoadMap(i);
					}
				}
			}
		}

		c_pop.GetComponent<scPopup>().setLoading(false);
		
		
	}
	
	/// <summary>
	/// The map moves by -MAP_SCROLL_Y relative to where it is. dir 0 and 1 pick the clear-effect
	/// and unlock end callbacks with 0.5 s; any other value is a home move lasting 0.1 * |dir|
	/// seconds. scrollY is only updated by the end callback.
	/// </summary>
	private void clickMoveMap(float dir){
		c_util.L_LOG("dir=" + dir);
		bMove = true;
		
		if(dir == 0)
			HOTween.To(Map_Skin.transform, .5f, new TweenParms().Prop("position", new Vector3(0, -CONST_VALUE.MAP_SCROLL_Y * CONST_VALUE.NGUI_SCALE, 0), true).OnComplete(MoveMapEnd));
		else if(dir == 1)
			HOTween.To(Map_Skin.transform, .5f, new TweenParms().Prop("position", new Vector3(0, -CONST_VALUE.MAP_SCROLL_Y * CONST_VALUE.NGUI_SCALE, 0), true).OnComplete(MoveMapEnd2));
		else
			HOTween.To(Map_Skin.transform, .1f*Mathf.Abs(dir), new TweenParms().Prop("position", new Vector3(0, -CONST_VALUE.MAP_SCROLL_Y * CONST_VALUE.NGUI_SCALE, 0), true).OnComplete(endHome));
	}
	
	/// <summary>
	/// At or below FreeStageUnlock the zone's three keys are granted, then the unlock popup is
	/// queued.
	/// </summary>
	private void MoveMapEnd(){
		bMove = false;
		bTouch = false;
		scrollY -= CONST_VALUE.MAP_SCROLL_Y;
		if(GLOBAL_SM.max_level <= CONST_VALUE.FreeStageUnlock)
		{
			GLOBAL_SM.currentKeyCnt = 3;
		}
		
		GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_UNLOCKNEXTSTAGE);
	}
	
	/// <summary>
	/// After an unlock move the key icons are hidden, visible zones refreshed, congratulations
	/// queued and the key slot shown from FreeStageUnlock on.
	/// </summary>
	private void MoveMapEnd2(){
		bMove = false;
		bTouch = false;
		
		for(int i=0; i<3; i++)
		{
			lock_key[i].SetActive(false);
		}
		scrollY -= CONST_VALUE.MAP_SCROLL_Y;
		setMap();
		
		GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_CONGRATULATION);

		if(GLOBAL_SM.max_level < CONST_VALUE.FreeStageUnlock)
		{
			lock_key_empty.SetActive(false);
		}
		else
		{
			lock_key_empty.SetActive(true);
		}
	}
	
	/// <summary>
	/// Collecting works only once the friend's wait has run out: it starts a 14400 second cooldown,
	/// flies a coin up 40 then down 70 before destroying it, swaps the icon to send and requests
	/// the bonus, keeping the index for retryNet.
	/// </summary>
	private void clickRankCoin(GameObject _obj){
		
		
		if (GLOBAL_SM.bShowpopup == true || GLOBAL_SM.bLoadingScene == true) {
			return;
		}
		
		string _tag = _obj.tag;
		
		int friendIdx = int.Parse(_tag.ToString().Substring(2));
		c_util.L_LOG("friendIdx="+friendIdx);
		if(GLOBAL_SM.friendsModel[friendIdx].waiting <= 0)
		{
			GLOBAL_SM.friendsTime[friendIdx] = 14400;
			GameObject.Find("rankingboard_coin"+friendIdx).SetActive(false);
			friend_collect_coin_img[friendIdx].SetActive(true);
			
			HOTween.To(friend_collect_coin_img[friendIdx].transform, 0.15f, 
					new TweenParms().Prop("position", 
						new Vector3(0, 40*CONST_VALUE.NGUI_SCALE, 0), 
						true ).OnComplete( CollectCoinAni, new object[] { friend_collect_coin_img[friendIdx] } ) );			
			
			GameObject.Find("frd_icon_coin"+friendIdx).GetComponent<UISprite>().spriteName = "clip_heartplus";
            GameObject.Find("frd_txt_collect" + friendIdx).GetComponent<UISprite>().spriteName = "txt_send";

            GLOBAL_SM.friendsModel[friendIdx].waiting = 14400;
						
			netFriendIdx = friendIdx;
			GLOBAL_SM.retry_type = GAME_STATE.NETWORK_RANKCOIN;
			Dictionary<string, string> post2 = new Dictionary<string, string>();
			if(GLOBAL_SM.NETWORK_KEY_OR != null) post2.Add("signed_key", GLOBAL_SM.NETWORK_KEY_OR );
			post2.Add("device", "android");
			post2.Add("userversion", VERSION_CONTROL.APP_VERSION_ANDROID.ToString() );
			post2.Add("target_uid", GLOBAL_SM.friendsModel[friendIdx].uid);
			
			if(CONST_VALUE.BEST_HTTP_HTTPS == true)
				StartCoroutine(POST_Http(URL.COLLECT_FRIEND_BONUS, post2));
            else
                POST(URL.COLLECT_FRIEND_BONUS, post2, false);
			
		}
	}
	
	/// <summary>
	/// HOTween passes the coin through the callback parameters; each step hands it on to the next.
	/// </summary>
	public void CollectCoinAni ( TweenEvent data ) {
		GameObject target = (GameObject) ( (object[]) data.parms )[0];
		HOTween.To(target.transform, 0.25f, new TweenParms().Prop("position", 
						new Vector3(0, -70*CONST_VALUE.NGUI_SCALE, 0), 
						true ).OnComplete( removeCoin, new object[] { target } ) );
	}
	
	public void removeCoin ( TweenEvent data ) {
		GameObject target = (GameObject) ( (object[]) data.parms )[0];
		Destroy(target);
		target = null;
	}
	
	/// <summary>
	/// Rank coin requests add the returned amount to the current coins. The isZip argument is not
	/// used here.
	/// </summary>
	private WWW POST(string url, Dictionary<string, string> post, bool isZip) {
		c_pop.GetComponent<scPopup>().setLoading(true);
		WWWForm form = new WWWForm();
		foreach (KeyValuePair<string, string> post_arg in post) {
			form.AddField(post_arg.Key, post_arg.Value);
		}
		
		WWW w = new WWW(url, form);
		StartCoroutine(WaitForRequest(w));
		return w;
	}
	
	private IEnumerator POST_Http(string url, Dictionary<string, string> post) {
		c_pop.GetComponent<scPopup>().setLoading(true);
		
		BestHTTP.HTTPRequest webHttp = new BestHTTP.HTTPRequest( new Uri(url), BestHTTP.HTTPMethods.Post);
		foreach (KeyValuePair<string, string> post_arg in post)	webHttp.AddField(post_arg.Key, post_arg.Value);
		webHttp.Send();
		
		while(webHttp.State < BestHTTP.HTTPRequestStates.Finished)
			yield return new WaitForSeconds(0.1f);
		
		WaitForRequest(c_util.Https_State(webHttp), webHttp);
	}
	private IEnumerator WaitForRequest(WWW www) {
		
		yield return www; // Wait until the download is done
		if (www.error == null) {
			c_util.L_LOG("WWW Ok!: " + www.text);
			GLOBAL_SM.coinCnt += c_xmlLoad.getCollectCoin2(www.text);
			setCoin(GLOBAL_SM.coinCnt);
			
			c_util.L_LOG("WWW Ok!: " + www.text);
			
			www.Dispose();
			GLOBAL_SM.bConnectInit = false;
			
		} else {
			c_util.connectionLost();
			c_util.L_LOG("WWW Error: " + www.error);
		}
		
		c_pop.GetComponent<scPopup>().setLoading(false);
	}

	private void WaitForRequest(int _error, BestHTTP.HTTPRequest https) {
		
		if(_error==0) {
			c_util.N_LOG("start Ok!: " + https.Response.DataAsText);
			GLOBAL_SM.coinCnt += c_xmlLoad.getCollectCoin2(https.Response.DataAsText);
			setCoin(GLOBAL_SM.coinCnt);
			GLOBAL_SM.bConnectInit = false;
		} else {
			c_util.connectionLost();
		}
		
		c_pop.GetComponent<scPopup>().setLoading(false);
	}
	
	
	private WWW FreeKeyPOST(string url, Dictionary<string, string> post) {
		c_pop.GetComponent<scPopup>().setLoading(true);
		WWWForm form = new WWWForm();
		foreach (KeyValuePair<string, string> post_arg in post) {
			form.AddField(post_arg.Key, post_arg.Value);
		}
		
		WWW w = new WWW(url, form);
		StartCoroutine(FreeKeyWaitForRequest(w));
		return w;
	}
	
	private IEnumerator FreeKeyPOST_Http(string url, Dictionary<string, string> post) {
		c_pop.GetComponent<scPopup>().setLoading(true);
		
		BestHTTP.HTTPRequest webHttp = new BestHTTP.HTTPRequest( new Uri(url), BestHTTP.HTTPMethods.Post);
		foreach (KeyValuePair<string, string> post_arg in post)	webHttp.AddField(post_arg.Key, post_arg.Value);
		webHttp.Send();
		
		while(webHttp.State < BestHTTP.HTTPRequestStates.Finished)
			yield return new WaitForSeconds(0.1f);
		
		FreeKeyWaitForRequest(c_util.Https_State(webHttp), webHttp);
	}
	/// <summary>
	/// freeKeyXML says whether the unlock popup should follow; if so the current popup is closed
	/// and bShowpopup cleared before opening it.
	/// </summary>
	private IEnumerator FreeKeyWaitForRequest(WWW www) {
		
		yield return www; // Wait until the download is done
		bool openpopup = false;
		if (www.error == null) {
			c_util.L_LOG("WWW Ok!: " + www.text);
			openpopup = c_xmlLoad.freeKeyXML(www.text);
			www.Dispose();
			GLOBAL_SM.bConnectInit = false;
			
		} else {
			c_util.connectionLost();
			c_util.L_LOG("WWW Error: " + www.error);
		}
		c_pop.GetComponent<scPopup>().setLoading(false);
		
		if (openpopup == true)
		{
			openpopup = false;
			c_pop.GetComponent<scPopup>().ClosePopup();
			GLOBAL_SM.bShowpopup = false;
			c_pop.GetComponent<scPopup>().DrawUnlocknextstage();
		}
	}
	
	  private void FreeKeyWaitForRequest(int _error, BestHTTP.HTTPRequest https) {
		
		bool openpopup = false;
		if(_error==0) {
			c_util.N_LOG("start Ok!: " + https.Response.DataAsText);
			openpopup = c_xmlLoad.freeKeyXML(https.Response.DataAsText);
			GLOBAL_SM.bConnectInit = false;
		} else {
			c_util.connectionLost();
		}
		c_pop.GetComponent<scPopup>().setLoading(false);
		
		if (openpopup == true) {

			openpopup = false;
			c_pop.GetComponent<scPopup>().ClosePopup();
			GLOBAL_SM.bShowpopup = false;
			c_pop.GetComponent<scPopup>().DrawUnlocknextstage();
		}
	}
	/// <summary>
	/// When the frontier gate is closed but max_level has passed that zone (max_levelzone 2 with
	/// max_level 31 gives 3 &gt; 2), the unlock popup is queued, or the coming soon popup at
	/// MAX_STAGE. Otherwise the key tooltip opens until the next touch.
	/// </summary>
	private void clickLock(){
		
		if(brankMove || GLOBAL_SM.bShowpopup == true || bMove == true || GLOBAL_SM.bLoadingScene == true){
			return;
		}
		
		if(c_xmlLoad.tBoxObj[GLOBAL_SM.max_levelzone]["opened"] == "false" && (GLOBAL_SM.max_level-1)/10 > GLOBAL_SM.max_levelzone ){
			if(GLOBAL_SM.max_level >= CONST_VALUE.MAX_STAGE)
			{
				GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_COMMINGSOON);
			}
			else
			{
				GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_UNLOCKNEXTSTAGE);
			}
		}
		else{
			unlockTooltip.SetActive(true);
			
			if(tooltipCtr.ContainsKey("99") == false)
			{
				tooltipCtr.Add("99", true);
			}
		}
	}
	
	/// <summary>
	/// Flips brankShow, swaps the open and close buttons and slides the board 108 units left when
	/// opening or right when closing; endRankMove unlocks input.
	/// </summary>
	private void clickRankShow(){
		
		if(brankMove || GLOBAL_SM.bShowpopup == true || bMove == true || GLOBAL_SM.bLoadingScene == true){
			return;
		}
		
		brankMove = true;
		
		btn_open.SetActive(brankShow);
		btn_close.SetActive(!brankShow);
		brankShow = !brankShow;
		
		if(brankShow == true)
		{
			HOTween.To(board_user_ranking.transform, 0.5f, new TweenParms().Prop("position", new Vector3(-108*CONST_VALUE.NGUI_SCALE, 0, 0), true).OnComplete(endRankMove));	
		}
		else
		{
			HOTween.To(board_user_ranking.transform, 0.5f, new TweenParms().Prop("position", new Vector3(108*CONST_VALUE.NGUI_SCALE, 0, 0), true).OnComplete(endRankMove));	
		}
	}
	
	/// <summary>
	/// Same flip as clickRankShow without the input guards, so Start can run it while the scene is
	/// still loading.
	/// </summary>
	private void clickRankShowStart(){
		brankMove = true;
		
		btn_open.SetActive(brankShow);
		btn_close.SetActive(!brankShow);
		brankShow = !brankShow;
		
		if(brankShow == true)
		{
			HOTween.To(board_user_ranking.transform, 0.5f, new TweenParms().Prop("position", new Vector3(-108*CONST_VALUE.NGUI_SCALE, 0, 0), true).OnComplete(endRankMove));	
		}
		else
		{
			HOTween.To(board_user_ranking.transform, 0.5f, new TweenParms().Prop("position", new Vector3(108*CONST_VALUE.NGUI_SCALE, 0, 0), true).OnComplete(endRankMove));	
		}
	}
	
	private void endRankMove (){
		brankMove = false;
	}
	
	/// <summary>
	/// The stage number comes from the clicked object's label. Stages past max_level do nothing, as
	/// do stages in zones past max_levelzone: with max_level 31 and max_levelzone 2, stage 31 is
	/// zone 3 and is ignored.
	/// </summary>
	private void clickLevelBall(GameObject _obj){
		c_util.L_LOG("GLOBAL_SM.bLoading="+GLOBAL_SM.bLoading);
		if(brankMove || GLOBAL_SM.bShowpopup == true || bMove == true || GLOBAL_SM.bLoadingScene == true){
			return;
		}

		GLOBAL_SM.select_level = int.Parse(_obj.GetComponent<UILabel>().text);
		c_util.L_LOG("GLOBAL_SM.select_level="+GLOBAL_SM.select_level);

		if(GLOBAL_SM.select_level <= GLOBAL_SM.max_level) {
			if((GLOBAL_SM.select_level - 1)/10 > GLOBAL_SM.max_levelzone) {
				return;
			}
			c_pop.GetComponent<scPopup>().DrawPlaypopup();
			
			GLOBAL_SM.s_level = GLOBAL_SM.select_level;
		}
	}
	
	/// <summary>
	/// The name is read at fixed positions, as in "icon_tbox03_02": characters 9 and 10 give zone 3
	/// and 12 and 13 give box 2, stored as index 1. Zones past the frontier and tooltips already
	/// open are ignored.
	/// </summary>
	private void clickToolTip(GameObject _obj){
		if(brankMove || GLOBAL_SM.bShowpopup == true || bMove == true || GLOBAL_SM.bLoadingScene == true){
			return;
		}
		
		string _name = _obj.name;
		int n1 = int.Parse(_name.ToString().Substring(9,2));
		int n2 = int.Parse(_name.ToString().Substring(12,2));
		
		if(n1 > GLOBAL_SM.max_levelzone) return;
		
		if(tooltipCtr.ContainsKey((n1 < 10 ? "0" : "") + n1 + "_" + (n2-1))) return;
		if(n1 < 10)
			tooltipCtr.Add("0" + n1 + "_" + (n2-1), true);
		else
			tooltipCtr.Add(n1 + "_" + (n2-1), true);
		
		star_box_tooltip[n1][n2-1].SetActive(true);
	}
	
	private void clickCoinStore (){
		
		if(brankMove || GLOBAL_SM.bShowpopup == true || bMove == true || GLOBAL_SM.bLoadingScene == true){
			return;
		}
		c_pop.GetComponent<scPopup>().DrawCoinStorepopup();
	}
	
	private void clickLifeStore (){
		
		// The life store also stays closed while infinite energy is on.
		if(brankMove || GLOBAL_SM.bShowpopup == true || bMove == true || SHOP.INFINITE_ENERGY_ON || GLOBAL_SM.bLoadingScene == true){
			return;
		}
		c_pop.GetComponent<scPopup>().DrawLifeStorepopup();
	}
	
	private void clickJewelStore () {
		
		if(brankMove || GLOBAL_SM.bShowpopup == true || bMove == true || GLOBAL_SM.bLoadingScene == true){
			return;
		}
		c_pop.GetComponent<scPopup>().DrawJewelStorepopup();
	}
	
	private void clickOption () {
		
		if(brankMove || GLOBAL_SM.bShowpopup == true || bMove == true || GLOBAL_SM.bLoadingScene == true){
			return;
		}
		c_pop.GetComponent<scPopup>().DrawOptionpopup();
	}
	
	/// <summary>
	/// Scrolls back to the frontier zone, first loading or showing every zone the move passes. From
	/// zone 0 with max_levelzone 4, MAP_SCROLL_Y is 2560, zones 0 to 4 are readied and dir 5 + 5/9
	/// gives about 0.56 s.
	/// </summary>
	private void clickHome(){
		if(brankMove || GLOBAL_SM.bShowpopup == true || bMove == true || GLOBAL_SM.bLoadingScene == true){
			return;
		}
		scrollAmount = 0;
		
		float SCROLLY = -GLOBAL_SM.max_levelzone*640;
		
		int hideMapStart = 0;
		int hideMapEnd = 0;

		CONST_VALUE.MAP_SCROLL_Y = Map_Skin.transform.position.y/CONST_VALUE.NGUI_SCALE - SCROLLY;
		
		// A negative value means the map is past the frontier: at zone 7 with frontier 4 it is
		// -1920, so zones 4 to 6 are readied.
		if(CONST_VALUE.MAP_SCROLL_Y < 0)
		{
			hideMapStart = GLOBAL_SM.max_levelzone;
			hideMapEnd = GLOBAL_SM.max_levelzone - (int)(CONST_VALUE.MAP_SCROLL_Y/640);
		}
		else
		{
			hideMapStart = -(int)(Map_Skin.transform.position.y/CONST_VALUE.NGUI_SCALE/640);
			hideMapEnd = GLOBAL_SM.max_levelzone + 1;
		}
					
		if(hideMapStart < 0) hideMapStart = 0;
		
		if(hideMapEnd > CONST_VALUE.MAX_LEVEL_ZONE+1) hideMapEnd = CONST_VALUE.MAX_LEVEL_ZONE+1;

		for (int i = hideMapStart; i < hideMapEnd; i++) {
			if(bLoadMap[i] == true)
			{
				bshowMap[i] = true;
				landmark[i].SetActive(true);
				
				string _motion;
				int pIdx = (i-1)%28 + 2;
				if(CONST_VALUE.MAP_UPDATE == true)
                {
					pIdx = i%34 + 1;
				}
				
				if((GLOBAL_SM.max_level_web-1)/10 > i+1 || (((GLOBAL_SM.max_level_web-1)/10 == i+1) && (GLOBAL_SM.bClearEffInit == false)))
					_motion = "landmark_"+String.Format("{0:D2}", pIdx)+"_after";
				else
					_motion = "landmark_"+String.Format("{0:D2}", pIdx)+"_before";
				landmark[i].GetComponent<SmoothMoves.BoneAnimation>().Play(_motion);
				
				lobby_stage[i].SetActive(true);
			}
			else
			{
				LoadMap (i);
			}
		}
		
		clickMoveMap(5 + (hideMapEnd - hideMapStart)/9f);
	}
	
	/// <summary>
	/// scrollY is set to the frontier's exact offset instead of subtracting the distance moved.
	/// </summary>
	private void endHome(){
		
		bMove = false;
		bTouch = false;
		
		scrollY = -GLOBAL_SM.max_levelzone*640;
		scrollAmount = 0;
		
		drawHome();
	}
	
	/// <summary>
	/// The home button hides while scrollY is within 640 - 320*SCALE_Y of the frontier: with
	/// SCALE_Y 1 and zone 4, only between -2880 and -2240.
	/// </summary>
	private void drawHome(){
		if(scrollY < -(GLOBAL_SM.max_levelzone-1) * 640 - 320 * CONST_VALUE.SCALE_Y && scrollY > -(GLOBAL_SM.max_levelzone+1) * 640 + 320 * CONST_VALUE.SCALE_Y){
			home_Btn.SetActive(false);
		}else{
			home_Btn.SetActive(true);
		}
	}

	/// <summary>
	/// The remaining click handlers share the usual guard and open a single popup each.
	/// </summary>
	private void clickMagicShop(){
		if(brankMove || GLOBAL_SM.bShowpopup == true || bMove == true || GLOBAL_SM.bLoadingScene == true){
			return;
		}
		c_pop.GetComponent<scPopup>().DrawMagicShoppopup();
	}

	private void clickThanks(){
		if(brankMove || GLOBAL_SM.bShowpopup == true || bMove == true || GLOBAL_SM.bLoadingScene == true){
			return;
		}
		c_pop.GetComponent<scPopup>().DrawThanksInfopopup();
	}

    private void clickChristmas()
    {
        if (brankMove || GLOBAL_SM.bShowpopup == true || bMove == true || GLOBAL_SM.bLoadingScene == true)
        {
            return;
        }
        c_pop.GetComponent<scPopup>().DrawChristmasInfopopup();
    }

    private void clickCoinCard()
    {
        if (brankMove || GLOBAL_SM.bShowpopup == true || bMove == true || GLOBAL_SM.bLoadingScene == true)
        {
            return;
        }
        c_pop.GetComponent<scPopup>().DrawDailyCoinCardInfo();
    }

    private void clickSyncEvent()
    {
        if (brankMove || GLOBAL_SM.bShowpopup == true || bMove == true || GLOBAL_SM.bLoadingScene == true)
        {
            return;
        }
        c_pop.GetComponent<scPopup>().DrawSyncEventInfo();
    }

    private void clickPatrickEvent()
    {
        if (brankMove || GLOBAL_SM.bShowpopup == true || bMove == true || GLOBAL_SM.bLoadingScene == true)
        {
            return;
        }
        c_pop.GetComponent<scPopup>().DrawPatrickEventInfo();
    }


    /// <summary>
    /// Only the lobby_item_end trigger destroys the item effect; other triggers are ignored.
    /// </summary>
    public void LiveUserTrigger( SmoothMoves.UserTriggerEvent utEvent )
	{
		if(utEvent.tag == "lobby_item_end"){
			Destroy(lobbyItemAni);
			lobbyItemAni = null;
		}
	}

	/// <summary>
	/// Only a player still on stage 1 sees the intro: each call while bIntroIdx is below 4 hides
	/// the lobby UI and steps the index, with Update calling again every 2 seconds; the call at 4
	/// or more restores the UI. Other players just get the UI shown.
	/// </summary>
	public void DrawIntro() {
        if (GLOBAL_SM.max_level == 1)
        {
			if(GLOBAL_SM.bIntroIdx < 4)
			{
				if(lobby_UI == null)
			    {
				
			    }
			    else
			    {
				    lobby_UI.SetActive(false);
			    }
				
				GLOBAL_SM.bIntro = true;
				GLOBAL_SM.bPopupAniStart = true;
				GLOBAL_SM.bIntroIdx++;
			}
			else
			{
				if(lobby_UI == null)
			    {
				
			    }
			    else
			    {
				    lobby_UI.SetActive(true);
			    }
				
				GLOBAL_SM.bIntro = false;
				GLOBAL_SM.bPopupAniStart = false;
			}
        }
        else
        {
            if (lobby_UI == null)
            {

            }
            else
            {
                lobby_UI.SetActive(true);
            }
        }
    }
	
	/// <summary>
	/// Jumping the index to 5 makes the next DrawIntro restore the lobby UI at once.
	/// </summary>
	private void clickIntroSkip() {
		if(GLOBAL_SM.bLoadingScene == true) return;
		
		GLOBAL_SM.bIntro = false;
		GLOBAL_SM.bIntroIdx = 5;
		DrawIntro();
	}
	
    /// <summary>
    /// Hides the arrow found under the Christmas anchor, if it exists.
    /// </summary>
    public static void DrawThanksArr()
    {
        if (thanks_arr != null)
        {
            thanks_arr.SetActive(false);
        }
    }
}
