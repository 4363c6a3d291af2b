using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Linq;
using DesignPatterns;
using UnityEngine.Scripting;
using Random = System.Random;
using FastAES;
using ExtensionMethods;

public partial class scPopup : MonoBehaviour {
	//================================================================   Shop   ===================================
	public void ShopClick(GameObject _obj)
	{
		c_util.N_LOG("ShopClick");
		
		if (game.define.GLOBAL_SM.bLoading || bAni || game.define.GLOBAL_SM.bLoadingScene || game.define.GLOBAL_SM.bPopupAniStart)
			return;
		
		if(game.define.GLOBAL_SM.EFF_ON){
			AudioController.Play(SOUND_TYPE.COMMON_EFF2);
		}
		string m_tag = _obj.tag;
		int temp_idx=0;
		c_util.N_LOG("m_tag="+m_tag);
		if ((m_tag.ToString()).Contains("coinstore_"))
		{
			temp_idx = int.Parse(m_tag.ToString().Substring(10));
			if (game.define.SHOP.COINSTORE_PRICE[temp_idx] <= EncryptedPlayerPrefs.decodingInt (game.define.GLOBAL_SM.jewelCnt))
			{
				if(game.define.GLOBAL_SM.bLogin)
				{
					Dictionary<string, string> args = new Dictionary<string, string>();
					
					if(game.define.GLOBAL_SM.NETWORK_KEY_OR != null){
						args.Add("signed_key" , game.define.GLOBAL_SM.NETWORK_KEY_OR);
					}
					#if UNITY_ANDROID
					args.Add("device" , "android");
					args.Add("userversion" , game.define.VERSION_CONTROL.APP_VERSION_ANDROID.ToString());
					#else
					args.Add("device" , "ios");
					args.Add("userversion" , game.define.VERSION_CONTROL.APP_VERSION_IOS.ToString());
					#endif
					args.Add("target_item" , "coin");
					args.Add("target_id" , game.define.SHOP.COINSTORE_IID [temp_idx].ToString());
					item_idx = 0;
					item_idx2 = 0;
					game.define.GLOBAL_SM.retry_type = game.define.GAME_STATE.NETWORK_BUYSHOP;
					game.define.GLOBAL_SM.buyshop_target_item = "coin";
					game.define.GLOBAL_SM.buyshop_target_id = game.define.SHOP.COINSTORE_IID[temp_idx].ToString();
					
					if(game.define.CONST_VALUE.BEST_HTTP_HTTPS){
						StartCoroutine(exchangePOST_Http (game.define.URL.EXCHANGE, args));
					}else {
						exchangePOST (game.define.URL.EXCHANGE, args);
					}
				}else{
					buyItem(game.define.SHOP.COINSTORE_PRICE[temp_idx], game.define.SHOP.COINSTORE_VALUE[temp_idx],0,0);
				}
			}
			else
			{
				PopupSequenceSave(game.define.GAME_STATE.POPUP_COINSHOP);
				PopupSequenceSave(game.define.GAME_STATE.POPUP_NEEDMOREJEWELS);
				ClosePopup();
			}
		}
		else if ((m_tag.ToString()).Contains("jewelstore_")) // Jewel buy
		{
			temp_idx = int.Parse(m_tag.ToString().Substring(11));
			setLoading(true);
			iap_item = temp_idx + 1;
			if (Application.platform == RuntimePlatform.Android)
			{
				if(game.define.CONST_VALUE.GamePlatformType == game.define.CONST_VALUE.PlatformType.GooglePlay)
					mInAppManager.Purchase_Product(productIdentifiers_ios[temp_idx], PurchasedComplete_Android);
				else if(game.define.CONST_VALUE.GamePlatformType == game.define.CONST_VALUE.PlatformType.Amazon)
					mInAppManager.Purchase_Product(productIdentifiers_ios[temp_idx], PurchasedComplete_Android);
			}
		}		
		else if ((m_tag.ToString()).Contains("lifestore_"))
		{
			temp_idx = int.Parse(m_tag.ToString().Substring(10));
			if(temp_idx==9){
				bRestartBuyLife = true;
				ClosePopup();
				if(game.define.CONST_VALUE.LIFE_STORE_UPDATE)
					temp_idx = 6;
				else
					temp_idx = 2;
			}
			
			int price_value = 0;
			int iid_value = 0;
			
			if(game.define.CONST_VALUE.LIFE_STORE_UPDATE){
				price_value = game.define.SHOP.LIFESTORE_UPDATE_PRICE[temp_idx];
				iid_value = game.define.SHOP.LIFESTORE_UPDATE_IID[temp_idx];
			}else{
				price_value = game.define.SHOP.LIFESTORE_PRICE[temp_idx];
				iid_value = game.define.SHOP.LIFESTORE_IID[temp_idx];
			}
			
			if (price_value <= EncryptedPlayerPrefs.decodingInt (game.define.GLOBAL_SM.jewelCnt))
			{
				if(game.define.GLOBAL_SM.bLogin)
				{
					Dictionary<string, string> args = new Dictionary<string, string>();
					
					if(game.define.GLOBAL_SM.NETWORK_KEY_OR != null){
						args.Add("signed_key" , game.define.GLOBAL_SM.NETWORK_KEY_OR);
					}
					#if UNITY_ANDROID
					args.Add("device" , "android");
					args.Add("userversion" , game.define.VERSION_CONTROL.APP_VERSION_ANDROID.ToString());
					#else
					args.Add("device" , "ios");
					args.Add("userversion" , game.define.VERSION_CONTROL.APP_VERSION_IOS.ToString());
					#endif
					args.Add("target_item" , "life");
					args.Add("target_id" , iid_value.ToString());
					
					item_idx = 1;
					item_idx2 = temp_idx;
					game.define.GLOBAL_SM.retry_type = game.define.GAME_STATE.NETWORK_BUYSHOP;
					game.define.GLOBAL_SM.buyshop_target_item = "life";
					game.define.GLOBAL_SM.buyshop_target_id = iid_value.ToString();
					if(game.define.CONST_VALUE.BEST_HTTP_HTTPS){
						StartCoroutine(exchangePOST_Http (game.define.URL.EXCHANGE, args));
					}else {
						exchangePOST (game.define.URL.EXCHANGE, args);
					}
				}
				else
				{
					buyItem(price_value,0,1,temp_idx);
				}
			}
			else
			{
				PopupSequenceSave(game.define.GAME_STATE.POPUP_HEARTSHOP);
				PopupSequenceSave(game.define.GAME_STATE.POPUP_NEEDMOREJEWELS);
				ClosePopup();
			}
		}
		else if ((m_tag.ToString()).Contains("magicshop_"))
		{
			temp_idx = int.Parse(m_tag.ToString().Substring(10));
			
			if (game.define.SHOP.PETESSTORE_PRICE[temp_idx] <= EncryptedPlayerPrefs.decodingInt (game.define.GLOBAL_SM.jewelCnt))
			{
				if(game.define.GLOBAL_SM.bLogin)
				{
					Dictionary<string, string> args = new Dictionary<string, string>();
					
					if(game.define.GLOBAL_SM.NETWORK_KEY_OR != null){
						args.Add("signed_key" , game.define.GLOBAL_SM.NETWORK_KEY_OR);
					}
					#if UNITY_ANDROID
					args.Add("device" , "android");
					args.Add("userversion" , game.define.VERSION_CONTROL.APP_VERSION_ANDROID.ToString());
					#else
					args.Add("device" , "ios");
					args.Add("userversion" , game.define.VERSION_CONTROL.APP_VERSION_IOS.ToString());
					#endif
					args.Add("target_item" , "item");
					args.Add("target_id" , game.define.SHOP.PETESSTORE_IID[temp_idx].ToString());
					item_idx = 2;
					item_idx2=temp_idx;
					
					c_util.L_LOG ("SHOP.PETESSTORE_IID="+game.define.SHOP.PETESSTORE_IID[temp_idx]);
					c_util.L_LOG ("tempIdx="+temp_idx);
					
					
					game.define.GLOBAL_SM.retry_type = game.define.GAME_STATE.NETWORK_BUYSHOP;
					game.define.GLOBAL_SM.buyshop_target_item = "item";
					game.define.GLOBAL_SM.buyshop_target_id = game.define.SHOP.PETESSTORE_IID[temp_idx].ToString();
					if(game.define.CONST_VALUE.BEST_HTTP_HTTPS){
						StartCoroutine(exchangePOST_Http (game.define.URL.EXCHANGE, args));
					}else {
						exchangePOST (game.define.URL.EXCHANGE, args);
					}
				}
				else
				{
					buyItem(game.define.SHOP.PETESSTORE_PRICE[temp_idx],0,2,temp_idx);
				}
			}
			else
			{
				PopupSequenceSave(game.define.GAME_STATE.POPUP_MAGICSHOP);
				PopupSequenceSave(game.define.GAME_STATE.POPUP_NEEDMOREJEWELS);
				ClosePopup();
			}
		}
		else if ((m_tag.ToString()).Contains("itemshop_"))
		{
			temp_idx = int.Parse(m_tag.ToString().Substring(9));
			if (game.define.SHOP.INGAME_ITEM_PRICE[temp_idx] <= EncryptedPlayerPrefs.decodingInt (game.define.GLOBAL_SM.jewelCnt))
			{
				if(game.define.GLOBAL_SM.bLogin)
				{
					Dictionary<string, string> args = new Dictionary<string, string>();
					
					if(game.define.GLOBAL_SM.NETWORK_KEY_OR != null){
						args.Add("signed_key" , game.define.GLOBAL_SM.NETWORK_KEY_OR);
					}
					args.Add("device" , "android");
					args.Add("userversion" , game.define.VERSION_CONTROL.APP_VERSION_ANDROID.ToString());
					args.Add("target_item" , "ingame_item");
					args.Add("target_id" , game.define.SHOP.INGAME_ITEM_IID[temp_idx].ToString());
					item_idx = 4;
					item_idx2 = temp_idx;
					game.define.GLOBAL_SM.retry_type = game.define.GAME_STATE.NETWORK_BUYSHOP;
					game.define.GLOBAL_SM.buyshop_target_item = "ingame_item";
					game.define.GLOBAL_SM.buyshop_target_id = game.define.SHOP.INGAME_ITEM_IID[temp_idx].ToString();
					if(game.define.CONST_VALUE.BEST_HTTP_HTTPS){
						StartCoroutine(exchangePOST_Http (game.define.URL.EXCHANGE, args));
					}else {
						exchangePOST (game.define.URL.EXCHANGE, args);
					}
				}
				else
				{
					buyItem(game.define.SHOP.INGAME_ITEM_PRICE[temp_idx],0,4,temp_idx);
				}
			}
			else
			{
				PopupSequenceSave(game.define.GAME_STATE.POPUP_NEEDMOREJEWELS);
				ClosePopup();
			}
		}
		else if (m_tag == "magic_arrow")
		{
			magicshopPage = (magicshopPage+1) % 2;
			
			c_util.L_LOG ("magicshopPage="+magicshopPage);
			
			for (int i = 0; i < 6; i++) {
				
				if(i <3)
				{
					if (magicshopPage == 0) {
						magic_item [i].SetActive (true);
					} else {
						magic_item [i].SetActive (false);
					}
				}
				else
				{
					if(magicshopPage == 1)
					{
						magic_item[i].SetActive(true);  
					}
					else
					{
						magic_item[i].SetActive(false);
					}
				}
			}
			magic_item[2].SetActive(false);
		}
	}
	//=============================================================   Card Shop   ===================================
	public void CoinCardClick(GameObject _obj)
	{
		c_util.N_LOG("CoinCardClick");
		if(game.define.GLOBAL_SM.bLoading || bAni || game.define.GLOBAL_SM.bLoadingScene ||
		   game.define.GLOBAL_SM.bPopupAniStart)
		{
			return;
		}
		if(game.define.GLOBAL_SM.bCoinCardClick)
		{
			return;
		}
		if(game.define.GLOBAL_SM.EFF_ON){
			AudioController.Play(SOUND_TYPE.COMMON_EFF2);
		}
		string m_tag = _obj.tag;
		int temp_idx=0;
		c_util.N_LOG("m_tag="+m_tag);
		if ((m_tag.ToString()).Contains("coincard_free_")) // Coin Card
		{
			temp_idx = int.Parse(m_tag.ToString().Substring(14));	// start at 0
			game.define.GLOBAL_SM.nDailyTargetCard = temp_idx;
			if(game.define.GLOBAL_SM.bLogin)
			{
				game.define.GLOBAL_SM.bCoinCardClick = true;
				Dictionary<string, string> args = new Dictionary<string, string>();
				
				if(game.define.GLOBAL_SM.NETWORK_KEY_OR != null){
					args.Add("signed_key" , game.define.GLOBAL_SM.NETWORK_KEY_OR);
				}
				#if UNITY_ANDROID
				args.Add("device" , "android");
				args.Add("userversion" , game.define.VERSION_CONTROL.APP_VERSION_ANDROID.ToString());
				#else
				args.Add("device" , "ios");
				args.Add("userversion" , game.define.VERSION_CONTROL.APP_VERSION_IOS.ToString());
				#endif
				args.Add("spin_type" , (game.define.GLOBAL_SM.bFreeCoinCard?1:0).ToString());
				args.Add("card_idx" , (temp_idx+1).ToString());
				if(game.define.CONST_VALUE.BEST_HTTP_HTTPS){
					StartCoroutine(dailySpinPOST_Http (game.define.URL.DAILY_SPIN, args));
				}else {
					dailySpinPOST (game.define.URL.DAILY_SPIN, args);
				}
			}
		}
		else if ((m_tag.ToString()).Contains("coincard_jewel_")) // Coin Card2
		{
			temp_idx = int.Parse(m_tag.ToString().Substring(15));//	start at 0
			if (game.define.SHOP.DAILY_COIN_CARD_PRICE <= EncryptedPlayerPrefs.decodingInt (game.define.GLOBAL_SM.jewelCnt))
			{
				if(game.define.GLOBAL_SM.bLogin)
				{
					game.define.GLOBAL_SM.bCoinCardClick = true;
					Dictionary<string, string> args = new Dictionary<string, string>();
					
					if(game.define.GLOBAL_SM.NETWORK_KEY_OR != null){
						args.Add("signed_key" , game.define.GLOBAL_SM.NETWORK_KEY_OR);
					}
					#if UNITY_ANDROID
					args.Add("device" , "android");
					args.Add("userversion" , game.define.VERSION_CONTROL.APP_VERSION_ANDROID.ToString());
					#else
					args.Add("device" , "ios");
					args.Add("userversion" , game.define.VERSION_CONTROL.APP_VERSION_IOS.ToString());
					#endif
					args.Add("spin_type" , (game.define.GLOBAL_SM.bFreeCoinCard? 1: 0).ToString());
					args.Add("card_idx" , (temp_idx + 1).ToString());
					if(game.define.CONST_VALUE.BEST_HTTP_HTTPS){
						StartCoroutine(dailySpinPOST_Http (game.define.URL.DAILY_SPIN, args));
					}else {
						dailySpinPOST (game.define.URL.DAILY_SPIN, args);
					}
				}
			}
			else
			{
				PopupSequenceSave(game.define.GAME_STATE.POPUP_COIN_CARD);
				PopupSequenceSave(game.define.GAME_STATE.POPUP_NEEDMOREJEWELS);
				ClosePopup();
			}
		}
		else if ((m_tag.ToString()).Contains("coincard_share")) // Coin Card 3
		{
			ClosePopup();
		}		
	}
	//==================================================================   Rate Ask   ===================================
	public void RatingClick(GameObject _obj)
	{
		ClosePopup();
		game.define.GLOBAL_SM.bSetRating = true;
		c_data.saveRating();

		if(game.define.CONST_VALUE.GamePlatformType == game.define.CONST_VALUE.PlatformType.GooglePlay)
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.dorteria.solitaire");
		else if(game.define.CONST_VALUE.GamePlatformType == game.define.CONST_VALUE.PlatformType.Amazon)
			Application.OpenURL("amzn://apps/android?p=com.dorteria.solitaire");
	}
	public void DrawRating()
	{
		c_data.loadRating ();
		c_util.N_LOG("DrawRating");
		if(game.define.GLOBAL_SM.bShowpopup)
			return;
		
		if(game.define.GLOBAL_SM.bSetRating)
			return;
		
		CallPopup(game.define.GAME_STATE.POPUP_RATING, "Rating_popup");
		game.define.GLOBAL_SM.bFirstRating = true;
		c_data.saveRating ();
	}
	public void PurchasedComplete_iOS(string Receipt, string id)
	{
		setLoading(true);
		c_util.N_LOG("Sucessful Purchase PurchasedComplete_iOS");
		
		c_util.N_LOG("GLOBAL_SM.bLogin="+game.define.GLOBAL_SM.bLogin);
		ios_purchaseData1 = Receipt;
		ios_purchaseData2 = id;
		
		Dictionary<string, string> args = new Dictionary<string, string>();
		
		if(game.define.GLOBAL_SM.NETWORK_KEY_OR != null){
			args.Add("signed_key" , game.define.GLOBAL_SM.NETWORK_KEY_OR);
		}
		args.Add("device" , "ios");
		args.Add("userversion" , game.define.VERSION_CONTROL.APP_VERSION_IOS.ToString());
		args.Add("receipt" , ios_purchaseData1);
		args.Add("iap_item" ,ios_purchaseData2);
		args.Add("lid" , iap_item.ToString());
		
		if(game.define.GLOBAL_SM.bLogin) 
		{
			if(game.define.CONST_VALUE.BEST_HTTP_HTTPS){
				StartCoroutine(IAPresultPOST_Http (game.define.URL.BUY_HONEY, args));
			}else {
				StartCoroutine(IAPresultPOST (game.define.URL.BUY_HONEY, args));
			}
		}
		else 
		{
			if(game.define.CONST_VALUE.BEST_HTTP_HTTPS){
				StartCoroutine(IAPresultPOST_Http (game.define.URL.BUY_HONEY_NF, args));
			}else{
				StartCoroutine(IAPresultPOST (game.define.URL.BUY_HONEY_NF, args));
			}
		}
	}
	
	public void PurchasedComplete_Android(string json, string signature)
	{
		c_util.N_LOG("Sucessful Purchase PurchasedComplete_Android");
		c_util.N_LOG("GLOBAL_SM.bLogin="+game.define.GLOBAL_SM.bLogin);
		and_purchaseData1 = json;
		and_purchaseData2 = signature;
		setLoading(true);
		
		Dictionary<string, string> args = new Dictionary<string, string>();
		if(game.define.GLOBAL_SM.NETWORK_KEY_OR != null){
			args.Add("signed_key" , game.define.GLOBAL_SM.NETWORK_KEY_OR);
		}
		
		if (Application.platform == RuntimePlatform.Android) 
		{
			if (game.define.CONST_VALUE.GamePlatformType == game.define.CONST_VALUE.PlatformType.GooglePlay)
			{
				args.Add("device" , "android");
				args.Add("userversion" , game.define.VERSION_CONTROL.APP_VERSION_ANDROID.ToString());
				args.Add("signed_data" , and_purchaseData1);
				args.Add("signature" , and_purchaseData2);
				args.Add("lid" , iap_item.ToString());
			}
			else if (game.define.CONST_VALUE.GamePlatformType == game.define.CONST_VALUE.PlatformType.Amazon)
			{
				args.Add("device" , "aws");
				args.Add("userversion" , game.define.VERSION_CONTROL.APP_VERSION_ANDROID.ToString());
				args.Add("receipt" , and_purchaseData1);
				args.Add("lid" , iap_item.ToString());
			}
		}
		
		if(game.define.GLOBAL_SM.bLogin)
		{
			if(game.define.CONST_VALUE.BEST_HTTP_HTTPS){
				StartCoroutine(IAPresultPOST_Http (game.define.URL.BUY_HONEY, args));
			}else {
				StartCoroutine(IAPresultPOST (game.define.URL.BUY_HONEY, args));
			}
			
		}
		else 
		{
			if(game.define.CONST_VALUE.BEST_HTTP_HTTPS){
				StartCoroutine(IAPresultPOST_Http (game.define.URL.BUY_HONEY_NF, args));
			}else{
				StartCoroutine(IAPresultPOST (game.define.URL.BUY_HONEY_NF, args));
			}
		}
		
	}
	//====================================================================   Buy Item   ===================================
	private void buyItem(int _honey, int _coin, int _type1, int _type2)
	{
		c_util.L_LOG (" type1  "+_type1 + "  type2  "+_type2);
		switch(_type1)
		{
		case 0:		// coin buy
			if(game.define.GAME_STATE.CURRENT_STATE != game.define.GAME_STATE.INGAME)
			{
				scLobby.setCoin(game.define.GLOBAL_SM.coinCnt);
				scLobby.setJewel(EncryptedPlayerPrefs.decodingInt (game.define.GLOBAL_SM.jewelCnt));
			}
			
			if(game.define.GLOBAL_SM.EFF_ON){
				AudioController.Play(SOUND_TYPE.COMMON_EFF5);
			}
			break;
		case 1:		// life buy
			break;
		case 2:		// magic buy
			c_util.L_LOG("shop item buy end");
			switch(_type2)
			{
			case 0: 
				// holdtime plus
				game.define.SHOP.SHOP_PURCHASED[game.define.SHOP.HOLD_PLUS] = true;

				if(game.define.GLOBAL_SM.popup_idx==game.define.GAME_STATE.POPUP_MAGICSHOP) {
					magic_item_pic [0].GetComponent<UISprite> ().spriteName = "bg_magicshop_holdplus_Sel";
				}
				break;
			case 1: // hilight
				game.define.SHOP.SHOP_PURCHASED[game.define.SHOP.HIGHLIGHT] = true;

				if(game.define.GLOBAL_SM.popup_idx==game.define.GAME_STATE.POPUP_MAGICSHOP) {
					magic_item_pic [1].GetComponent<UISprite> ().spriteName = "bg_magicshop_hightlight_sel";
				}
				break;
			case 2: // lifeup
				game.define.SHOP.SHOP_PURCHASED[game.define.SHOP.LIFEUP] = true;

				if(game.define.GLOBAL_SM.popup_idx==game.define.GAME_STATE.POPUP_MAGICSHOP) {
					magic_item_pic [2].GetComponent<UISprite> ().spriteName = "bg_magicshop_lifeup_Sel";
				}
				
				game.define.SHOP.MORE_ENERGY_ON = true;
				game.define.GAME_STATE.LIFE_MAX = 8;
				break;
			case 3: // coinup
				game.define.SHOP.SHOP_PURCHASED[game.define.SHOP.COINUP] = true;

				if(game.define.GLOBAL_SM.popup_idx==game.define.GAME_STATE.POPUP_MAGICSHOP) {
					magic_item_pic [3].GetComponent<UISprite> ().spriteName = "bg_magicshop_coinup_sel";
				}
				
				break;
			case 4: // flipit
				game.define.SHOP.SHOP_PURCHASED[game.define.SHOP.FLIP] = true;

				if(game.define.GLOBAL_SM.popup_idx==game.define.GAME_STATE.POPUP_MAGICSHOP) {
					magic_item_pic [4].GetComponent<UISprite> ().spriteName = "bg_magicshop_flip_sel";
				}
				
				break;
			case 5: // scoreup
				game.define.SHOP.SHOP_PURCHASED[game.define.SHOP.SCOREUP] = true;

				if(game.define.GLOBAL_SM.popup_idx==game.define.GAME_STATE.POPUP_MAGICSHOP) {
					magic_item_pic [5].GetComponent<UISprite> ().spriteName = "bg_magicshop_scoreup_sel";
				}
				
				break;
			}

			if(game.define.GLOBAL_SM.popup_idx==game.define.GAME_STATE.POPUP_MAGICSHOP) {
				magic_buy_btn [_type2].SetActive (false);
			}
			
			break;
		case 3:		// key buy
			game.define.GLOBAL_SM.currentKeyCnt = 3;
			ClosePopup();
			game.define.GLOBAL_SM.popupSequence.Add(game.define.GAME_STATE.POPUP_UNLOCKNEXTSTAGE);
			break;
		case 4:		// ingame item buy
			
			if(game.define.GLOBAL_SM.EFF_ON){
				AudioController.Play(SOUND_TYPE.INGAME_EFF25);
			}
			
			if(_type2 != 5)
				Game.b_PopupClick = false;
			
			switch(_type2)
			{
			case 0:		// hammer
				c_util.L_LOG(" hammer ");
				if(!game.define.GLOBAL_SM.bLogin)
				{
					if(game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.HAMMER]>0)
					{
						
						game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.HAMMER]--;
						Game.C_itemUseEffect.play(ItemSlotWindow.HAMMER_ITEM_ID,_IngameItemBuyCardData);
					}
					else
					{
						game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.HAMMER] = 3;
						Game.C_gameData.m_hammerItemNum = 3;
						ClosePopup ();
					}
					
					Game.InGameItemCountSetting();
					Game.B_ClockState = false;
					Game.s_util.CheckMissonClear();
				}
				Game.C_gameData.m_FailCode = -1;
				break;
			case 1:		// wand
				c_util.L_LOG(" wand ");
				if(!game.define.GLOBAL_SM.bLogin)
				{
					if(game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.WAND]>0)
					{
						
						game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.WAND]--;
						Game.C_itemUseEffect.play(ItemSlotWindow.NUMBERCHANGE_ITEM_ID,_IngameItemBuyCardData);
					}
					else
					{
						game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.WAND] = 3;
						Game.C_gameData.m_numberChangeItemNum = 3;
						ClosePopup ();
					}
					
					Game.InGameItemCountSetting();
					Game.B_ClockState = false;
					Game.s_util.CheckMissonClear();
				}
				
				Game.C_gameData.m_FailCode = -1;
				break;
			case 2:		// mag
				
				c_util.L_LOG(" mag ");
				if(!game.define.GLOBAL_SM.bLogin)
				{
					if(game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.MAGNET]>0)
					{
						
						game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.MAGNET]--;
						Game.C_itemUseEffect.play(ItemSlotWindow.MAGNET_ITEM_ID,_IngameItemBuyCardData);
					}
					else
					{
						game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.MAGNET] = 3;
						Game.C_gameData.m_magnetItemNum = 3;
						ClosePopup ();
					}
					
					Game.InGameItemCountSetting();
					Game.B_ClockState = false;
					Game.s_util.CheckMissonClear();
				}
				Game.C_gameData.m_FailCode = -1;
				
				break;
			case 3:		// ALL BUFF
				break;
			case 4:		// COMBODOUBLE
				break;
			case 5:		// NEO bomb
				if(!game.define.GLOBAL_SM.bLogin)
				{
					Game.b_GameStop = false;
					Game.C_messageWindow.C_messageContinue.onTryBomb();
					if(game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.MESSAGECHANCEBOMB) {
						Game.C_messageWindow.C_messageContinue.closePopup();
						Game.background_black.SetActive(false);
					}
					Game.B_ClockState = false;
					Game.b_buybomb = false;
					Game.bBombBuy = false;
				}
				Game.C_gameData.m_FailCode = -1;
				break;
			case 9:		// joker
				Game.C_jokerWindow.ClickBuy ();
				Game.b_joker = false;
				Game.b_buyJoker = true;
				if(!game.define.GLOBAL_SM.bLogin)
				{
					Game.B_ClockState = false;
				}
				break;
			case 10:		// undo
				if(Game.b_GameStop)
				{
					Game.C_messageWindow.C_messageContinue.onTryBuy();
					Game.b_GameStop = false;
				}
				else
				{
					Game.C_alarmWindow.C_flCardPurchaseAlarm.mouseClick();
				}
				if(!game.define.GLOBAL_SM.bLogin)
				{
					if(game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.MESSAGECONTINUE)
					{
						Game.C_messageWindow.C_messageContinue.closePopup();
					}
					else if(game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.MESSAGECHANCEBOMB)
					{
						Game.C_messageWindow.C_messageContinue.closePopup();
					}

					Game.B_ClockState = false;
				}
				Game.b_SlidePopup = false;
				Game.background_black.SetActive(false);
				Game.C_gameData.m_FailCode = -1; 
				break;
			case 11:
				Game.C_undoWindow.undoBuyCall();
				if(!game.define.GLOBAL_SM.bLogin)
				{
					Game.B_ClockState = false;
				}
				break;
			}
			break;
		}

		c_util.L_LOG(" GAME_STATE.CURRENT_STATE "+game.define.GAME_STATE.CURRENT_STATE);
		if(!game.define.GLOBAL_SM.bLogin)
		{
			// honey, coin change
			
			game.define.GLOBAL_SM.jewelCnt = EncryptedPlayerPrefs.encryptionInt(EncryptedPlayerPrefs.decodingInt (game.define.GLOBAL_SM.jewelCnt) - _honey);
			game.define.GLOBAL_SM.coinCnt = game.define.GLOBAL_SM.coinCnt + _coin;
			c_data.saveLocalGameData();
		}
		if(game.define.GAME_STATE.CURRENT_STATE != game.define.GAME_STATE.INGAME && game.define.GAME_STATE.CURRENT_STATE != game.define.GAME_STATE.MESSAGECONTINUE
		   && game.define.GAME_STATE.CURRENT_STATE != game.define.GAME_STATE.MESSAGECHANCEBOMB && game.define.GAME_STATE.CURRENT_STATE != game.define.GAME_STATE.NODROP)
		{
			scLobby.setJewel(EncryptedPlayerPrefs.decodingInt (game.define.GLOBAL_SM.jewelCnt));
			scLobby.setCoin(game.define.GLOBAL_SM.coinCnt);
		}
		else if(!game.define.GLOBAL_SM.bLogin)
		{
			Game.topJewelSetting();
		}
	}
	public void ResultClick(GameObject _obj)
	{
		if(game.define.GLOBAL_SM.bLoading || bAni || game.define.GLOBAL_SM.bLoadingScene ||
		   game.define.GLOBAL_SM.bPopupAniStart)
		{
			return;
		}
		if(game.define.GLOBAL_SM.EFF_ON){
			AudioController.Play(SOUND_TYPE.COMMON_EFF2);
		}
		string m_tag = _obj.tag;
		
		c_util.L_LOG("m_tag="+m_tag);
		
		if (m_tag.ToString().Equals("clear_share"))
		{
			ClosePopup();
		}
		else if (m_tag.ToString().Equals("tryAgain"))
		{
			c_util.N_LOG("1 GLOBAL_SM.select_level="+game.define.GLOBAL_SM.select_level);
			ClosePopup();

			game.define.GLOBAL_SM.popupSequence.Add (game.define.GAME_STATE.POPUP_PLAYPOPUP);
			
		}
		else if (m_tag.ToString().Equals("share_choice"))
		{
			bclearShare = bclearShare ? false : true;
			icon_check.SetActive(bclearShare);
		}
	}
	//---------------------------------------------------------   PopupSequenceSave  ---------------------------------
	public void PopupSequenceSave(int type)
	{
		List<int> temp_list = new List<int>();
		if(game.define.GLOBAL_SM.popupSequence.Count != 0){
			for(int i=0; i<game.define.GLOBAL_SM.popupSequence.Count; i++){
				temp_list.Add(game.define.GLOBAL_SM.popupSequence[i]);
			}
			game.define.GLOBAL_SM.popupSequence.Clear();
		}
		
		game.define.GLOBAL_SM.popupSequence.Add(type);
		
		if(temp_list.Count != 0){
			for(int i=0; i<temp_list.Count; i++){
				game.define.GLOBAL_SM.popupSequence.Add(temp_list[i]);
			}
		}
	}
	public void NeedMoreClick(GameObject _obj)
	{
		c_util.N_LOG("NeedMoreClick");
		if(game.define.GLOBAL_SM.bLoading || bAni || game.define.GLOBAL_SM.bLoadingScene ||
		   game.define.GLOBAL_SM.bPopupAniStart)
		{
			return;
		}
		if(game.define.GLOBAL_SM.EFF_ON){
			AudioController.Play(SOUND_TYPE.COMMON_EFF2);
		}
		string m_tag = _obj.tag;
		
		c_util.N_LOG("m_tag="+m_tag);
		
		if (m_tag.ToString().Equals("gotoshop"))
		{
			switch(game.define.GLOBAL_SM.shopType)
			{
			case 1:	PopupSequenceSave(game.define.GAME_STATE.POPUP_COINSHOP);break;
			case 2:	PopupSequenceSave(game.define.GAME_STATE.POPUP_HEARTSHOP);break;
			case 3:	PopupSequenceSave(game.define.GAME_STATE.POPUP_JEWELSHOP);break;
			case 4:	PopupSequenceSave(game.define.GAME_STATE.POPUP_MAGICSHOP);break;
			}
			
			ClosePopup();
		}
		else if (m_tag.ToString().Equals("nothanks"))
		{
			ClosePopup();
		}
		else if ((m_tag.ToString()).Contains("lifestore_"))
		{
			int temp_idx = int.Parse(m_tag.ToString().Substring(10));

			if(temp_idx==9){
				bRestartBuyLife = true;
				ClosePopup();
				
				if(game.define.CONST_VALUE.LIFE_STORE_UPDATE)
					temp_idx = 6;
				else
					temp_idx = 2;
			}
			
			int price_value = 0;
			int iid_value = 0;
			
			if(game.define.CONST_VALUE.LIFE_STORE_UPDATE){
				price_value = game.define.SHOP.LIFESTORE_UPDATE_PRICE[temp_idx];
				iid_value = game.define.SHOP.LIFESTORE_UPDATE_IID[temp_idx];
			}else{
				price_value = game.define.SHOP.LIFESTORE_PRICE[temp_idx];
				iid_value = game.define.SHOP.LIFESTORE_IID[temp_idx];
			}
			
			if (price_value <= EncryptedPlayerPrefs.decodingInt (game.define.GLOBAL_SM.jewelCnt))
			{
				if(game.define.GLOBAL_SM.bLogin)
				{
					Dictionary<string, string> args = new Dictionary<string, string>();
					
					if(game.define.GLOBAL_SM.NETWORK_KEY_OR != null){
						args.Add("signed_key" , game.define.GLOBAL_SM.NETWORK_KEY_OR);
					}
					#if UNITY_ANDROID
					args.Add("device" , "android");
					args.Add("userversion" , game.define.VERSION_CONTROL.APP_VERSION_ANDROID.ToString());
					#else
					args.Add("device" , "ios");
					args.Add("userversion" , game.define.VERSION_CONTROL.APP_VERSION_IOS.ToString());
					#endif
					args.Add("target_item" , "life");
					args.Add("target_id" , iid_value.ToString());
					
					item_idx = 1;
					item_idx2 = temp_idx;
					game.define.GLOBAL_SM.retry_type = game.define.GAME_STATE.NETWORK_BUYSHOP;
					game.define.GLOBAL_SM.buyshop_target_item = "life";
					game.define.GLOBAL_SM.buyshop_target_id = iid_value.ToString();
					
					if(game.define.CONST_VALUE.BEST_HTTP_HTTPS){
						StartCoroutine(exchangePOST_Http (game.define.URL.EXCHANGE, args));
					}else {
						exchangePOST (game.define.URL.EXCHANGE, args);
					}
				}
				else
				{
					buyItem(price_value, 0, 1, temp_idx);
				}
			}
			else
			{
				PopupSequenceSave(game.define.GAME_STATE.POPUP_NEEDMORELIVES);
				PopupSequenceSave(game.define.GAME_STATE.POPUP_NEEDMOREJEWELS);
				ClosePopup();
			}
		}
	}
}
