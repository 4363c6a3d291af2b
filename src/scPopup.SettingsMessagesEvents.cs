/*
 * Handles button clicks for the settings, suggestion, message-center and seasonal-event popups,
 * choosing each action from the clicked object's tag. Most handlers first return while a load,
 * scene change or popup animation is running, then play the click effect if effects are on.
 * Actions change the shared game.define.GLOBAL_SM and GAME_STATE values, close the popup, queue
 * the next popup in popupSequence, start a scene load or send a POST by coroutine or direct call.
 * Message-center rows slide away through messageCenterControll, and the tween's completion
 * callback removeMsg hides the row and either re-lays out the grid or closes the popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Holoville.HOTween;
using Facebook.Unity;
using UnityEngine.Purchasing;


public partial class scPopup : MonoBehaviour
{
	/// <summary>
	/// Runs the settings action named by the clicked object's tag. Branches test with Contains, so
	/// the first branch whose text appears in the tag wins. Every click that gets past the guard
	/// ends by saving option data, even when no branch matches.
	/// </summary>
	public void SettingClick(GameObject _obj)
	{
		// Ignores clicks while loading, while a scene load is pending, or while this or another
		// popup is animating, so state changes cannot overlap a transition.
		if(game.define.GLOBAL_SM.bLoading == true || bAni == true || game.define.GLOBAL_SM.bLoadingScene == true || game.define.GLOBAL_SM.bPopupAniStart == true){
			return;
		}

		c_util.L_LOG(" SettingClick "+game.define.GAME_STATE.CURRENT_STATE);

		String m_tag = _obj.tag;
		c_util.N_LOG("m_tag="+m_tag);
		if(game.define.GLOBAL_SM.EFF_ON == true){
			AudioController.Play(SOUND_TYPE.COMMON_EFF2);
		}

		// The on and off tags both flip BG_ON from its current value. bgBtn[0] is shown while
		// music is off and bgBtn[1] while it is on.
		if(m_tag.ToString().Contains("setting_bgon")){
			if(game.define.GLOBAL_SM.BG_ON == true){
				game.define.GLOBAL_SM.BG_ON = false;
				bgBtn[0].SetActive(true);
				bgBtn[1].SetActive(false);
				// Only the music for the current context is stopped or started: in-game music
				// during INGAME, lobby music otherwise.
				if(game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.INGAME) {
					AudioController.Stop(SOUND_TYPE.INGAME_BGM);
				} else {
					AudioController.Stop (SOUND_TYPE.LOBBY_BGM);
				}
			}
			else{
				game.define.GLOBAL_SM.BG_ON = true;
				bgBtn[0].SetActive(false);
				bgBtn[1].SetActive(true);
				if(game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.INGAME){
					AudioController.Play(SOUND_TYPE.INGAME_BGM);
				} else {
					AudioController.Play (SOUND_TYPE.LOBBY_BGM);
				}
			}
			SoundHelper.Save ();
		}
		else if(m_tag.ToString().Contains("setting_bgoff")){
			if(game.define.GLOBAL_SM.BG_ON == true){
				game.define.GLOBAL_SM.BG_ON = false;
				bgBtn[0].SetActive(true);
				bgBtn[1].SetActive(false);
				if(game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.INGAME) {
					AudioController.Stop(SOUND_TYPE.INGAME_BGM);
				} else {
					AudioController.Stop (SOUND_TYPE.LOBBY_BGM);
				}
				SoundHelper.Save ();
			}
			else{
				game.define.GLOBAL_SM.BG_ON = true;
				bgBtn[0].SetActive(false);
				bgBtn[1].SetActive(true);
				if(game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.INGAME){
					AudioController.Play(SOUND_TYPE.INGAME_BGM);
				} else {
					AudioController.Play (SOUND_TYPE.LOBBY_BGM);
				}
				SoundHelper.Save ();
			}
		}
		else if(m_tag.ToString().Contains("setting_effon")){
			if(game.define.GLOBAL_SM.EFF_ON == true){
				game.define.GLOBAL_SM.EFF_ON = false;
				effBtn[0].SetActive(true);
				effBtn[1].SetActive(false);
			}
			else{
				game.define.GLOBAL_SM.EFF_ON = true;
				effBtn[0].SetActive(false);
				effBtn[1].SetActive(true);
			}
			SoundHelper.Save ();
		}
		else if(m_tag.ToString().Contains("setting_effoff")){
			if(game.define.GLOBAL_SM.EFF_ON == true){
				game.define.GLOBAL_SM.EFF_ON = false;
				effBtn[0].SetActive(true);
				effBtn[1].SetActive(false);
			}
			else{
				game.define.GLOBAL_SM.EFF_ON = true;
				effBtn[0].SetActive(false);
				effBtn[1].SetActive(true);
			}
			SoundHelper.Save ();
		}
		else if(m_tag.ToString().Contains("setting_notion")){
			if(game.define.GLOBAL_SM.NOTI_ON == true){
				game.define.GLOBAL_SM.NOTI_ON = false;
				notiBtn[0].SetActive(true);
				notiBtn[1].SetActive(false);
			}
			else{
				game.define.GLOBAL_SM.NOTI_ON = true;
				notiBtn[0].SetActive(false);
				notiBtn[1].SetActive(true);
			}
		}
		else if(m_tag.ToString().Contains("setting_notioff")){
			if(game.define.GLOBAL_SM.NOTI_ON == true){
				game.define.GLOBAL_SM.NOTI_ON = false;
				notiBtn[0].SetActive(true);
				notiBtn[1].SetActive(false);
			}
			else{
				game.define.GLOBAL_SM.NOTI_ON = true;
				notiBtn[0].SetActive(false);
				notiBtn[1].SetActive(true);
			}
		}
		else if(m_tag.ToString().Contains("setting_login")){
			
			// Clears queued popups and closes this one before setting state 9 and bLoadingScene,
			// then adds the loading scene on top of the current one.
			game.define.GLOBAL_SM.popupSequence.Clear();
			ClosePopup();
			game.define.GLOBAL_SM.currentKeyCnt = 0;
			game.define.GLOBAL_SM.blifeTimeChk = false;
			game.define.GAME_STATE.CURRENT_STATE = 9;
			game.define.GLOBAL_SM.bLoadingScene = true;
			setLoading(false);
			Application.LoadLevelAdditive("LoadingScene");
		}
		else if(m_tag.ToString().Contains("setting_logout")){
			game.define.GLOBAL_SM.popupSequence.Clear();
			ClosePopup();
			game.define.GLOBAL_SM.blifeTimeChk = false;
			game.define.GLOBAL_SM.Jewel_Event = false;
			game.define.GLOBAL_SM.Valentineday_Event = false;
			game.define.CONST_VALUE.life_time_tick = 1200;
			game.define.GLOBAL_SM.currentKeyCnt = 0;
			game.define.GAME_STATE.CURRENT_STATE = 10;
			game.define.GLOBAL_SM.bLoadingScene = true;
			setLoading(false);
			Application.LoadLevelAdditive("LoadingScene");
		}
		else if(m_tag.ToString().Contains("setting_quit")){

			// The sync-event quit flag is raised only when sync-event mode is enabled and a sync
			// event is active.
			if(game.define.CONST_VALUE.SYNC_EVENT_MODE == true) {
				if(game.define.GLOBAL_SM.Sync_Event == true) {
					game.define.GLOBAL_SM.bSync_Event_Quit = true;
				}
			}

			// Sets PAUSE and bLoadingScene, clears the retry flag and saves the mission state
			// before TestQuit, so the quit is handled as a plain quit rather than a retry.
			game.define.GAME_STATE.CURRENT_STATE = (int)game.define.GAME_STATE.eSTATE.PAUSE;
			game.define.GLOBAL_SM.bLoadingScene = true;
			Game.b_retry = false;
			game.define.GLOBAL_SM.Mission_Result = Game.C_missionInfoWindow.getMissionState ();
			Game.TestQuit();
			
		}
		else if(m_tag.ToString().Contains("setting_retry")){

			if(game.define.CONST_VALUE.SYNC_EVENT_MODE == true) {
				if(game.define.GLOBAL_SM.Sync_Event == true) {
					game.define.GLOBAL_SM.bSync_Event_Quit = true;
				}
			}

			// Retry cost is each equipped magic tool's price taken from the current coins. Tool
			// ids 1, 2 and 3 cost 2000, 3000 and 3500, and zero or any other id costs nothing.
			// With 5000 coins and tools [1,2], 5000-2000-3000 = 0, so the retry goes ahead and
			// leaves 0 coins. With tools [3,2] the total is -1500, so the game quits instead.
			int totalPrice = game.define.GLOBAL_SM.coinCnt;
			if (game.define.GAME_STATE.MAGIC_TOOL_IID.Length > 0)
			{
				for(int i=0;i < game.define.GAME_STATE.MAGIC_TOOL_IID.Length; i++) {
					if(game.define.GAME_STATE.MAGIC_TOOL_IID[i] > 0) {
						switch(game.define.GAME_STATE.MAGIC_TOOL_IID[i]) {
						case 1:
							totalPrice -= 2000;
							break;
						case 2:
							totalPrice -= 3000;
							break;
						case 3:
							totalPrice -= 3500;
							break;
						}
					}
				}
			}

			// When the coins cannot cover the tools, the game follows the same quit path as
			// setting_quit, and coins are left unchanged.
			if (totalPrice < 0)
			{
				game.define.GAME_STATE.CURRENT_STATE = (int)game.define.GAME_STATE.eSTATE.PAUSE;
				game.define.GLOBAL_SM.bLoadingScene = true;
				game.define.GLOBAL_SM.Mission_Result = Game.C_missionInfoWindow.getMissionState ();
				Game.TestQuit ();
			}
			else
			{
				// The new coin total is stored only on this path, b_retry is set, and the play
				// popup is queued next.
				game.define.GLOBAL_SM.coinCnt = totalPrice;
				Game.b_retry = true;
				ClosePopup();
				game.define.GLOBAL_SM.popupSequence.Add (game.define.GAME_STATE.POPUP_PLAYPOPUP);
			}
		}
		else if(m_tag.ToString().Contains("lobby_login")){
			game.define.GLOBAL_SM.popupSequence.Clear();
			if (game.define.GAME_STATE.CURRENT_STATE != 0) {
				scLobby.setGuest(false);
			}
			game.define.GLOBAL_SM.blifeTimeChk = false;
			game.define.GAME_STATE.CURRENT_STATE = 9;
			game.define.GLOBAL_SM.bLoadingScene = true;
			setLoading(false);
			Application.LoadLevelAdditive("LoadingScene");
		}
		else if(m_tag.ToString().Contains("setting_fanpage")){
			// Opens one of two external pages depending on whether the current state is 0.
			if (game.define.GAME_STATE.CURRENT_STATE == 0)
			{
				Application.OpenURL("https://support.example/hc/en-us/categories/204626307-Solitaire-in-Wonderland");
			}
			else
			{
				Application.OpenURL("https://fanpage.example/talksolitaireinwonderland");
			}
		}


		// Runs after every branch, including one that has started a scene load.
		c_data.saveOptionData();
	}

	/// <summary>
	/// Runs the suggestion popup's action for the tag. Unlike SettingClick it matches whole tags
	/// with Equals. Decline and close both go straight to the game.
	/// </summary>
	public void SuggestionClick(GameObject _obj)
	{
		if(game.define.GLOBAL_SM.bLoading == true || bAni == true || game.define.GLOBAL_SM.bLoadingScene == true || game.define.GLOBAL_SM.bPopupAniStart == true){
			return;
		}

		if(game.define.GLOBAL_SM.EFF_ON == true){
			AudioController.Play(SOUND_TYPE.COMMON_EFF2);
		}
		String m_tag = _obj.tag;

		if(m_tag.ToString().Equals("suggestion_no")){
			gotoGame();
		}
		else if(m_tag.ToString().Equals("suggestion_tryit")){
			// minishop_price is indexed by suggestion_item_sel + 1, and that same value becomes
			// the first equipped tool id. Selection 0 therefore costs minishop_price[1] and equips
			// tool 1.
			if(game.define.GLOBAL_SM.coinCnt >= minishop_price[suggestion_item_sel + 1]) {
				game.define.GAME_STATE.MAGIC_TOOL_IID[0] = suggestion_item_sel + 1;
				game.define.GLOBAL_SM.coinCnt -= minishop_price[suggestion_item_sel + 1];
				// The lobby coin display is refreshed only outside INGAME.
				if(game.define.GAME_STATE.CURRENT_STATE != game.define.GAME_STATE.INGAME) {
					scLobby.setCoin(game.define.GLOBAL_SM.coinCnt);
				}
				gotoGame();
			} else {
				// When coins are short, the popup closes and the need-more-coins popup is queued
				// instead of starting the game.
				ClosePopup();
				game.define.GLOBAL_SM.popupSequence.Add (game.define.GAME_STATE.POPUP_NEEDMORECOINS);
			}
		}
		else if(m_tag.ToString().Equals("suggestion_close")){
			gotoGame();
		}
		else if(m_tag.ToString().Equals("suggestion_goshop")){
			ClosePopup();
			game.define.GLOBAL_SM.popupSequence.Add (game.define.GAME_STATE.POPUP_MAGICSHOP);
		}
		else if(m_tag.ToString().Equals("suggestion_buy")){
			// Jewels are stored encoded and are decoded before comparing. PETESSTORE_PRICE is
			// indexed by suggestion_item_sel directly, without the + 1 used for coins.
			if(EncryptedPlayerPrefs.decodingInt(game.define.GLOBAL_SM.jewelCnt) >= game.define.SHOP.PETESSTORE_PRICE[suggestion_item_sel]) {
				ClosePopup();
				// A logged-in purchase goes to the server. A purchase that is not logged in goes
				// through buyItem locally with the same price, category 2 and selection.
				if(game.define.GLOBAL_SM.bLogin == true) {
					Dictionary<string, string> postData = new Dictionary<string, string> ();
					// signed_key is sent only when a network key exists. The other fields are
					// always added.
					if(game.define.GLOBAL_SM.NETWORK_KEY_OR != null) {
						postData.Add ("signed_key", game.define.GLOBAL_SM.NETWORK_KEY_OR);
					}
					postData.Add ("device", "android");
					postData.Add ("userversion", game.define.VERSION_CONTROL.APP_VERSION_ANDROID.ToString ());
					postData.Add ("target_item", "item");
					postData.Add ("target_id", game.define.SHOP.PETESSTORE_IID[suggestion_item_sel].ToString ());
					// item_idx, item_idx2, retry_type and the buyshop_target values are stored
					// alongside the request.
					item_idx = 2;
					item_idx2 = suggestion_item_sel;
					game.define.GLOBAL_SM.retry_type = game.define.GAME_STATE.NETWORK_BUYSHOP;
					game.define.GLOBAL_SM.buyshop_target_item = "item";
					game.define.GLOBAL_SM.buyshop_target_id = game.define.SHOP.PETESSTORE_IID[suggestion_item_sel].ToString ();

					// BEST_HTTP_HTTPS chooses between the coroutine POST and the direct POST call.
					// Both get the same URL and form data.
					if (game.define.CONST_VALUE.BEST_HTTP_HTTPS == true) {
						StartCoroutine (exchangePOST_Http (game.define.URL.EXCHANGE, postData));
					} else {
						exchangePOST (game.define.URL.EXCHANGE, postData);
					}
				} else {
					buyItem(game.define.SHOP.PETESSTORE_PRICE[suggestion_item_sel], 0, 2, suggestion_item_sel);
				}
			} else {
				ClosePopup();
				game.define.GLOBAL_SM.popupSequence.Add (game.define.GAME_STATE.POPUP_NEEDMOREJEWELS);
			}
		}
	}

	/// <summary>
	/// Runs the message-center and friend-help actions for the tag. The help and ask lists use
	/// Firend_help_select, indexed the same as friendsModel2, and read at most 48 entries.
	/// </summary>
	public void MessageClick(GameObject _obj){
		if(game.define.GLOBAL_SM.bLoading == true || bAni == true || game.define.GLOBAL_SM.bLoadingScene == true || game.define.GLOBAL_SM.bPopupAniStart == true){
			return;
		}

		if(game.define.GLOBAL_SM.EFF_ON == true){
			AudioController.Play(SOUND_TYPE.COMMON_EFF2);
		}
		String m_tag = _obj.tag;
		c_util.L_LOG("m_tag="+m_tag);
		if(m_tag.ToString().Equals("help_sendtoall")){
			String sendKey = null;
			bool bSelectExist = false;
			// Caps the scan at 48 friends, or fewer when friendsModel2 is shorter. The built
			// sendKey is not passed on here, and the branch only closes the popup.
			var max = game.define.GLOBAL_SM.friendsModel2.Length > 48 ? 48 : game.define.GLOBAL_SM.friendsModel2.Length;
			for(int i = 0; i < max; i ++)
			{
				if(Firend_help_select[i] == true)
				{
					if(i == 0)
					{
						sendKey += game.define.GLOBAL_SM.friendsModel2[i].uid;
					}else{
						sendKey += "," + game.define.GLOBAL_SM.friendsModel2[i].uid;
					}
					bSelectExist = true;
				}
			}
			
			ClosePopup();
		}

		else if(m_tag.ToString().Contains("t_"))
		{
			// Each slot object holds three friends. For "t_7", index 7 selects slot 7/3 = 2 and
			// column 7%3 = 1, so only the sprite tagged ask_chk2 is toggled.
			int index = int.Parse(m_tag.ToString().Substring(2));
			UISprite[] _SpriteArr = help_Friend_slot[index/3].GetComponentsInChildren<UISprite>();
			bool isDeselect = false;
			
			for(int i = 0; i < _SpriteArr.Length; i++){
				if(_SpriteArr[i].tag == "ask_chk1")
				{
					if(index % 3 == 0)
					{
						if(Firend_help_select[index] == true)
						{
							// The check mark is hidden or shown with alpha, and the selection flag
							// changes at the same time.
							_SpriteArr[i].alpha = 0f;
							Firend_help_select[index] = false;
							isDeselect = true;
						}
						else
						{
							_SpriteArr[i].alpha = 1f;
							Firend_help_select[index] = true;
						}
					}
				}else if(_SpriteArr[i].tag == "ask_chk2")
				{
					if(index % 3 == 1)
					{
						if(Firend_help_select[index] == true)
						{
							_SpriteArr[i].alpha = 0f;
							Firend_help_select[index] = false;
							isDeselect = true;
						}
						else
						{
							_SpriteArr[i].alpha = 1f;
							Firend_help_select[index] = true;
						}
					}
				}else if(_SpriteArr[i].tag == "ask_chk3")
				{
					if(index % 3 == 2)
					{
						if(Firend_help_select[index] == true)
						{
							_SpriteArr[i].alpha = 0f;
							Firend_help_select[index] = false;
							isDeselect = true;
						}
						else
						{
							_SpriteArr[i].alpha = 1f;
							Firend_help_select[index] = true;
						}
					}
				}
			}

			// Deselecting any friend switches the send label to the narrow text at width 80 and x
			// -50 times NGUI_SCALE.
			if(isDeselect == true) {
				if(help_txt_send != null) {
					help_txt_send.GetComponent<UISprite>().spriteName = "txt_send2";
					help_txt_send.transform.localScale = new Vector3(80f, help_txt_send.transform.localScale.y, help_txt_send.transform.localScale.z);
					help_txt_send.transform.position = new Vector3(-50f*game.define.CONST_VALUE.NGUI_SCALE, help_txt_send.transform.position.y, help_txt_send.transform.position.z);
				}
			} else {
				// After a select, the label changes to "send all" at width 124 and x -69 times
				// NGUI_SCALE only when every entry in Firend_help_select is true, scanning the
				// whole list rather than the first 48.
				for(int j = 0; j < Firend_help_select.Count; j ++) {
					if(Firend_help_select[j] == false) {
						isDeselect = true;
						break;
					}
				}

				if(isDeselect == false) {
					if(help_txt_send != null) {
						help_txt_send.GetComponent<UISprite>().spriteName = "txt_sendall";
						help_txt_send.transform.localScale = new Vector3(124f, help_txt_send.transform.localScale.y, help_txt_send.transform.localScale.z);
						help_txt_send.transform.position = new Vector3(-69f*game.define.CONST_VALUE.NGUI_SCALE, help_txt_send.transform.position.y, help_txt_send.transform.position.z);
					}
				}
			}
		}
		else if(m_tag.ToString().Contains("rank_sendall"))
		{
			String sendKey = null;
			bool bSelectExist = false;
			// Scans at most 49 ranking entries and skips the player's own uid and null uids. Each
			// added uid is followed by a comma.
			var max = game.define.GLOBAL_SM.s_numOfRankinList > 49 ? 49 : game.define.GLOBAL_SM.s_numOfRankinList;

			for(int i = 0; i < max; i ++) {
				if(game.define.GLOBAL_SM.friendsModel[i].uid != game.define.GLOBAL_SM.myUID && game.define.GLOBAL_SM.friendsModel[i].uid != null) {
					sendKey += game.define.GLOBAL_SM.friendsModel[i].uid + ",";
					bSelectExist = true;
				}
			}

			ClosePopup();
		}else if(m_tag.ToString().Equals("mc_send_all")) {
			ClosePopup ();
		}else if(m_tag.ToString().Equals("mc_life_send")) {
			// 서버로 전송하기 위한 flag
			
			game.define.GLOBAL_SM.requestLifeFlag = true;
			// Each mc_ button passes its section's index and count. Type 0 takes that count from
			// the mail total before the row slides out.
			messageCenterControll(0,IdxRequest,cntRequest);
		}else if(m_tag.ToString().Equals("mc_coin_gave")) {
			// Coin and item sends start the slide-out without setting a server flag.
			messageCenterControll(0,IdxCoin,cntCoin);
		}else if(m_tag.ToString().Equals("mc_life_gave")) {
			// 서버로 전송하기 위한 flag
			
			game.define.GLOBAL_SM.sendLifeFlag = true;
			messageCenterControll(0,IdxNormal,cntNormal);
		}else if(m_tag.ToString().Equals("mc_key_send")) {
			// 서버로 전송하기 위한 flag
			
			game.define.GLOBAL_SM.sendKeyFlag = true;
			
			messageCenterControll(0,IdxKey,cntKey_request);
		}
		else if(m_tag.ToString().Equals("mc_booster")) {
			// 서버로 전송하기 위한 flag
			
			game.define.GLOBAL_SM.boosterFlag = true;
			messageCenterControll(0,IdxBooster,cntBooster);
		}else if(m_tag.ToString().Equals("mc_item_send")) {
			messageCenterControll(0,IdxResponse,cntResponse);
		}else if(m_tag.ToString().Equals("mc_invite")) {
			game.define.GLOBAL_SM.inviteFlag = true;

			// Joins the uids of up to the first 49 invite entries with commas, with no comma
			// before the first. The result is kept in keyStrInvite for the invite send.
			String bodyMsg = "";
			int len = c_xmlLoad.inviteObj.Count;
			if(len > 49){
				len = 49;
			}
			for(int i=0 ; i < len; i++){
				if(i == 0){
					bodyMsg = c_xmlLoad.inviteObj[i]["uid"];
				}else{
					bodyMsg += "," + c_xmlLoad.inviteObj[i]["uid"];
				}
			}
			keyStrInvite = bodyMsg;

			
			// Type 1 leaves the mail count unchanged. The third argument is ignored for type 1.
			messageCenterControll(1, IdxInvite, 1);
		}else if(m_tag.ToString().Equals("mc_invite2")) {
			game.define.GLOBAL_SM.inviteFlag = true;
			
			String bodyMsg = "";

			// The second invite batch starts at entry 49, right after the first batch, and takes
			// cntInvite2 entries.
			for(int i=0 ; i < cntInvite2; i++){
				if(i == 0){
					bodyMsg = c_xmlLoad.inviteObj[i + 49]["uid"];
				}else{
					bodyMsg += "," + c_xmlLoad.inviteObj[i + 49]["uid"];
				}
			}
			keyStrInvite = bodyMsg;
			messageCenterControll(1, IdxInvite2, 1);
		}else if(m_tag.ToString().Equals("rank_invite")) {
			
		}else if(m_tag.ToString().Equals("ask_card")) { //카드 요청
			// Builds a comma-joined list of the selected friends' uids, starting from null so the
			// first uid has no comma before it. For selections 2 and 5 the result is "uid2,uid5".
			bool bSelectExist = false;
			keyStrBoosterRequest = null;
			var max = game.define.GLOBAL_SM.friendsModel2.Length > 48 ? 48 : game.define.GLOBAL_SM.friendsModel2.Length;
			for (int i = 0; i < max; i++) {
				if (Firend_help_select [i] == true) {
					if(keyStrBoosterRequest == null) {
						keyStrBoosterRequest += game.define.GLOBAL_SM.friendsModel2 [i].uid;
					} else {
						keyStrBoosterRequest += "," + game.define.GLOBAL_SM.friendsModel2 [i].uid;
					}
					bSelectExist = true;
				}
			}
			
			// The booster request flag is raised only when at least one friend was selected. The
			// popup closes either way.
			if(bSelectExist == true) {
				game.define.GLOBAL_SM.boosterRequestFlag = true;
			}
			
			ClosePopup ();

		}else if(m_tag.ToString().Equals("ask_lives")) { //생명 요청
			// Same list building as ask_card, but into keyStrNormal, raising sendLifeFlag.
			bool bSelectExist = false;
			keyStrNormal = null;
			var max = game.define.GLOBAL_SM.friendsModel2.Length > 48 ? 48 : game.define.GLOBAL_SM.friendsModel2.Length;
			for (int i = 0; i < max; i++) {
				if (Firend_help_select [i] == true) {
					if(keyStrNormal == null) {
						keyStrNormal = game.define.GLOBAL_SM.friendsModel2 [i].uid;
					} else {
						keyStrNormal += "," + game.define.GLOBAL_SM.friendsModel2 [i].uid;
					}
					bSelectExist = true;
				}
			}
			
			if(bSelectExist == true) {
				game.define.GLOBAL_SM.sendLifeFlag = true;
			}
			
			ClosePopup ();
		}
	}
	
	/// <summary>
	/// Runs the mobile-event popup. Its tags are tested one after another without else, and each
	/// matches at most one.
	/// </summary>
	public void Mobile_EventClick(GameObject _obj)
	{
		String m_tag = _obj.tag;
		if (m_tag.ToString().Equals("mobile_event_check"))
		{
			// Both the event check tag and the reward check tag flip the same checkbox object.
			if (mobile_reward_check.activeSelf == true)
			{
				mobile_reward_check.SetActive(false);
			}
			else
			{
				mobile_reward_check.SetActive(true);
			}
		}
		
		if (m_tag.ToString().Equals("mobile_event_later"))
		{
			// With the box checked, the next event time is one day from now. Otherwise it is now.
			// The time is saved before the popup closes.
			if (mobile_reward_check.activeSelf == true)
			{
				game.define.GLOBAL_SM.m_eventTime = DateTime.Now.AddDays(1);
			}
			else
			{
				game.define.GLOBAL_SM.m_eventTime = DateTime.Now;
			}
			
			c_data.saveMobileEvent();
			ClosePopup ();
		}
		
		if (m_tag.ToString().Equals("mobile_reward_check"))
		{
			if (mobile_reward_check.activeSelf == true)
			{
				mobile_reward_check.SetActive(false);
			}
			else
			{
				mobile_reward_check.SetActive(true);
			}
		}
		
		// The share button always closes the popup, and the checkbox state changes nothing.
		if (m_tag.ToString().Equals("mobile_event_share"))
		{
			if (mobile_reward_check.activeSelf == true)
			{
			}
			
			ClosePopup ();
		}
	}

	/// <summary>
	/// Flips the Halloween reward checkbox, or closes the popup on share.
	/// </summary>
	public void Halloween_EventClick(GameObject _obj)
	{
		string m_tag = _obj.tag;
		if (m_tag.ToString().Equals("halloween_reward_check"))
		{
			if (halloween_reward_check.activeSelf == true)
			{
				halloween_reward_check.SetActive(false);
			}
			else
			{
				halloween_reward_check.SetActive(true);
			}
		}

		if (m_tag.ToString().Equals("halloween_event_share"))
		{
			if (halloween_reward_check.activeSelf == true)
			{
			}
			
			ClosePopup ();
		}
	}

	/// <summary>
	/// Runs the Thanksgiving event popup: opening a box, toggling the share check, sharing,
	/// claiming the finished-card reward and toggling the box tips.
	/// </summary>
	public void Thanks_EventClick(GameObject _obj)
	{
		string m_tag = _obj.tag;

		// A box can be opened only while bThanks_Reward is false. Setting it to true before the
		// POST blocks a second open.
		if (game.define.GLOBAL_SM.bThanks_Reward == false) {
			if (m_tag.ToString ().Equals ("thanks_normalbox_open")) {
				// The normal and special flags are set so that only one of them is true, recording
				// which box was opened.
				game.define.GLOBAL_SM.bThanks_S_Reward = false;
				game.define.GLOBAL_SM.bThanks_N_Reward = true;
				game.define.GLOBAL_SM.bThanks_Reward = true;
			
				Dictionary<string, string> postData = new Dictionary<string, string> ();
				if(game.define.GLOBAL_SM.NETWORK_KEY_OR != null) {
					postData.Add ("signed_key", game.define.GLOBAL_SM.NETWORK_KEY_OR);
				}
				postData.Add ("device", "android");
				postData.Add ("userversion", game.define.VERSION_CONTROL.APP_VERSION_ANDROID.ToString ());
				postData.Add ("type", "normal");

				if (game.define.CONST_VALUE.BEST_HTTP_HTTPS == true) {
					StartCoroutine (ThanksBoxOpenPOST_Http (game.define.URL.THANKSGIVING_BOX, postData));	
				} else {
					ThanksBoxOpenPOST (game.define.URL.THANKSGIVING_BOX, postData);
				}
			}

			// Same request as the normal box except that type is "special".
			if (m_tag.ToString ().Equals ("thanks_specialbox_open")) {
				game.define.GLOBAL_SM.bThanks_N_Reward = false;
				game.define.GLOBAL_SM.bThanks_S_Reward = true;
				game.define.GLOBAL_SM.bThanks_Reward = true;
			
				Dictionary<string, string> postData = new Dictionary<string, string> ();
				if(game.define.GLOBAL_SM.NETWORK_KEY_OR != null) {
					postData.Add ("signed_key", game.define.GLOBAL_SM.NETWORK_KEY_OR);
				}
				postData.Add ("device", "android");
				postData.Add ("userversion", game.define.VERSION_CONTROL.APP_VERSION_ANDROID.ToString ());
				postData.Add ("type", "special");
			
				if (game.define.CONST_VALUE.BEST_HTTP_HTTPS == true) {
					StartCoroutine (ThanksBoxOpenPOST_Http (game.define.URL.THANKSGIVING_BOX, postData));	
				} else {
					ThanksBoxOpenPOST (game.define.URL.THANKSGIVING_BOX, postData);
				}	
			}
		}
	
		if (m_tag.ToString().Equals("thanks_reward_check"))
		{
			if (thanks_reward_check.activeSelf == true)
			{
				thanks_reward_check.SetActive(false);
			}
			else
			{
				thanks_reward_check.SetActive(true);
			}
		}
	
		if (m_tag.ToString().Equals("thanks_event_share"))
		{
			if (thanks_reward_check.activeSelf == true)
			{
				// Both reward branches are empty, so sharing only closes the popup.
				if (game.define.GLOBAL_SM.bThanks_N_Reward == true) {
				} else if (game.define.GLOBAL_SM.bThanks_S_Reward == true) {
				}
			}

			ClosePopup ();
		}

		// Sends the finished-card claim with the key, device and version fields only, through the
		// same coroutine or direct choice.
		if (m_tag.ToString ().Equals ("thanks_finish_card")) {
			Dictionary<string, string> postData = new Dictionary<string, string> ();
			if(game.define.GLOBAL_SM.NETWORK_KEY_OR != null) {
				postData.Add ("signed_key", game.define.GLOBAL_SM.NETWORK_KEY_OR);
			}
			postData.Add ("device", "android");
			postData.Add ("userversion", game.define.VERSION_CONTROL.APP_VERSION_ANDROID.ToString ());
			
			if (game.define.CONST_VALUE.BEST_HTTP_HTTPS == true) {
				StartCoroutine (ThanksFinishCardPOST_Http (game.define.URL.THANKSGIVING_COIN_CARD, postData));	
			} else {
				ThanksFinishCardPOST (game.define.URL.THANKSGIVING_COIN_CARD, postData);
			}
		}

		if (m_tag.ToString ().Equals ("thanks_normalbox_tip")) {
			// Each tip toggles between 5 and 0: a value of 0 or below becomes 5, and anything
			// above 0 becomes 0. DrawThanksTip then redraws the tips.
			if(scLobby.m_thanks_Ntip <= 0f) {
				scLobby.m_thanks_Ntip = 5f;
			} else {
				scLobby.m_thanks_Ntip = 0f;
			}
			DrawThanksTip();
		}

		if (m_tag.ToString ().Equals ("thanks_specialbox_tip")) {
			if(scLobby.m_thanks_Stip <= 0f) {
				scLobby.m_thanks_Stip = 5f;
			} else {
				scLobby.m_thanks_Stip = 0f;
			}
			DrawThanksTip();
		}
	}

	/// <summary>
	/// Flips the sync-event reward checkbox, or closes the popup on share.
	/// </summary>
	public void Sync_EventClick(GameObject _obj)
	{
		string m_tag = _obj.tag;
		if (m_tag.ToString().Equals("sync_reward_check"))
		{
			if (sync_reward_check.activeSelf == true)
			{
				sync_reward_check.SetActive(false);
			}
			else
			{
				sync_reward_check.SetActive(true);
			}
		}

		if (m_tag.ToString().Equals("sync_event_share"))
		{
			if (sync_reward_check.activeSelf == true)
			{
			}
			
			ClosePopup ();
		}
	}

	
	/// <summary>
	/// Flips the St. Patrick's event checkbox. Each of the three share tags closes the popup,
	/// whatever the checkbox state.
	/// </summary>
	public void PatrickDay_EventClick(GameObject _obj) {
		string m_tag = _obj.tag;
		if (m_tag.ToString().Equals("patrick_event_check")) {

			if (patrick_check.activeSelf == true) {
				patrick_check.SetActive(false);

			} else {
				patrick_check.SetActive(true);

			}
		}
		
		if (m_tag.ToString().Equals("patrick_card_share")) {
			if (patrick_check.activeSelf == true) {
			}
			
			ClosePopup ();
		}

		if (m_tag.ToString().Equals("patrick_reward_share")) {
			if (patrick_check.activeSelf == true) {
			}
			
			ClosePopup ();
		}

		if (m_tag.ToString().Equals("patrick_skin_share")) {
			if (patrick_check.activeSelf == true) {
			}
						
			ClosePopup ();
		}

	}

	/// <summary>
	/// Flips the combo-system checkbox, or closes the popup on share.
	/// </summary>
	public void ComboSystem_Click(GameObject _obj) {
		string m_tag = _obj.tag;
		if (m_tag.ToString().Equals("combo_system_check")) {
			
			if (combo_system_check.activeSelf == true) {
				combo_system_check.SetActive(false);
				
			} else {
				combo_system_check.SetActive(true);
				
			}
		}

		if (m_tag.ToString().Equals("combo_system_share")) {
			if (combo_system_check.activeSelf == true) {
			}
			
			ClosePopup ();
		}
	}
	
	/// <summary>
	/// Slides message row idx off to the right. Type 0 also takes idx2 from the mail count. The
	/// lobby mail display is refreshed in both cases.
	/// </summary>
	void messageCenterControll(int type, int idx, int idx2)
	{
			if (type == 0) {
				game.define.GLOBAL_SM.s_numOfMail -= idx2;
			}

			scLobby.setMail ();
			// The true flag makes the 0.3 s tween move the row relative to its current position by
			// 960 times SCALE_X times NGUI_SCALE on x. idx is passed as the completion argument
			// that removeMsg reads back.
			HOTween.To(mc_item[idx].transform,0.3f,new TweenParms().Prop("position",new Vector3((960f*game.define.CONST_VALUE.SCALE_X) * game.define.CONST_VALUE.NGUI_SCALE,0,0), true).OnComplete(removeMsg,idx));
	}

	/// <summary>
	/// Tween completion callback. It reads the row index from the first tween parameter.
	/// </summary>
	public void removeMsg(TweenEvent data)
	{
		int idx = (int)((object[])data.parms)[0];
		// Moves the row back to a fixed position scaled by NGUI_SCALE and hides it.
		mc_item[idx].transform.position = new Vector3(-480f*game.define.CONST_VALUE.NGUI_SCALE,320f*game.define.CONST_VALUE.NGUI_SCALE,-197f*game.define.CONST_VALUE.NGUI_SCALE);
		mc_item[idx].SetActive(false);

		// Removing the last row in mc_item closes the popup. Any other row lowers maxPerLine by
		// one and re-lays out Msg_Grid, which is looked up by name each time.
		if (idx == (mc_item.Count - 1)) {
			ClosePopup();
		} else {
			maxPerLine--;
			GameObject.Find("Msg_Grid").GetComponent<UIGrid>().maxPerLine = maxPerLine;
			GameObject.Find("Msg_Grid").GetComponent<UIGrid>().Reposition ();
		}
	}
}
