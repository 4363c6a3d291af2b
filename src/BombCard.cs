/*
 * Implements the bomb obstacle card. A countdown ticks down on qualifying turns, and when it
 * reaches zero the card plays an explosion, stops the game and schedules a bomb mission failure.
 * ClickOn chooses between item use, removal and a miss. otherObjectSetting attaches a frozen fuse
 * animation, and turncountSetting sets it running. The explosion's end trigger tears down its own
 * effect and the card's animation.
 */
using UnityEngine;
using game.define;

public class BombCard : CardData
{
	// 폭탄 카운트
	public int m_bombCount = 0;
	
	// 4 폭탄 카드
	GameObject bombEffect;
	SmoothMoves.BoneAnimation _bombEffect;
	
	/// <summary>
	/// Static, so one value is shared by every bomb card.
	/// </summary>
	static int	BOMB_MAX_COUNT = 5;
	
	public BombCard(
		int _x
		, int _y
		, int _z
		, int _value
		, bool _isMissionCard
		, bool _isEvertCard
		, int _bombCount
		) 
	{
		m_type = CardCommon.OBSTACLE_BOMB_CARD;
		
		init(_x, _y, _z, m_type, _value, _isMissionCard, _isEvertCard);
		
		// bombInit sets BOMB_MAX_COUNT (5); the level's _bombCount then replaces it.
		bombInit();
		m_bombCount = _bombCount;
	}
	
	public override void ClickOn()
	{
		if(SolitaireUtil.CheckCardActivation(m_posX, m_posY, m_posZ))
		{
			if(SolitaireUtil.CheckItemUseing())
			{
				Game.b_itemPlay = true;
				SolitaireUtil.ItemEffectRun(this);
				if(Game.C_gameData.m_IsHammerItem || Game.C_gameData.m_IsMagnetItem)
				{
					m_isbRemove = true;
				}
				// Item use returns here, so base.ClickOn is skipped; the card is marked removed
				// only for the hammer or magnet item.
				return;
			}
			else
			{ 
				// Without an item, the card leaves only when CheckOneDifference accepts it against
				// the current shuffle card; otherwise the click is sent as a miss plus a swing.
				if(SolitaireUtil.CheckOneDifference(this, Game.C_shuffleCard))
				{

					C_CardEventManager.sendEvent(CardEvent.CARD_MOVE, null, CardEventManager.BombC, this);
					RemoveAni ();
					m_isbRemove = true;
				}
				else
				{
					C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
					C_CardEventManager.sendEvent (CardEvent.CARD_SWING, null, CardEventManager.BombC, this);
				}
			}
		}
		else
		{
			C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
			C_CardEventManager.sendEvent (CardEvent.CARD_SWING, null, CardEventManager.BombC, this);
		}
		
		base.ClickOn();
	}
	
	public void otherObjectSetting()
	{

		// The guard loads the fuse animation at most once per card, and never for a card already
		// marked removed.
		if(SolitaireUtil.CheckCardActivation(m_posX, m_posY, m_posZ) && SoldierAniPrefab == null && !m_isbRemove)
		{
			SoldierAniPrefab = c_util.LoadSmoothMoves("e_bomm_line");
			_SoldierAni	= SoldierAniPrefab.GetComponent<SmoothMoves.BoneAnimation>();
			_SoldierAni.CrossFade("e_bomm_line");
			_SoldierAni.transform.parent = Game.spMapCards[Game.getcard(m_posX, m_posY, m_posZ)].transform;
			_SoldierAni.transform.localPosition = new Vector3(-0.5f, 3f, -0.35f);
			_SoldierAni.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
			// Speed 0 holds the fuse still until turncountSetting sets speed 1.
			_SoldierAni["e_bomm_line"].speed = 0f;
		}
	}
	
	public void bombInit()
	{
		m_bombCount = BOMB_MAX_COUNT;
	}
	
	
	
	public void turncountSetting()
	{
		// 효과 시작
		if(!Game.C_gameData.m_IsMagnetItem && Game.s_util.CheckMissionCard() != 0 && m_isActivation)
		{
			// Example: starting at 5, the fifth qualifying turn brings the count to 0 and sets off
			// the bomb; a count of 0 or less from the level explodes on the first such turn.
			m_bombCount--;
			if(m_bombCount <= 0)
			{
				if(GLOBAL_SM.EFF_ON)
				{
					AudioController.Play(SOUND_TYPE.INGAME_EFF30);
				}

				// The null check makes the explosion, game stop and fail scheduling happen once;
				// later turns at zero or below only call RemoveAni.
				if(bombEffect == null)
				{
				
					Game.b_GameStop = true;
					bombEffect = c_util.LoadSmoothMoves("e_bomm");
					_bombEffect = bombEffect.GetComponent<SmoothMoves.BoneAnimation>();
					_bombEffect.CrossFade("e_bomm");
					_bombEffect.transform.parent = Game.spMapCards[Game.getcard(m_posX,m_posY,m_posZ)].transform;
					_bombEffect.transform.localPosition = new Vector3(0f, 0f, -0.5f);

					// Animation Delegate Regist
					_bombEffect.RegisterUserTriggerDelegate(LiveUserTriggerBomb);
					_bombEffect.RegisterColliderTriggerDelegate(LiveColliderTrigger);

					Debug.Log(" Game.C_gameData.m_cardDeck.Count "+Game.C_gameData.m_cardDeck.Count);
					
					GameObject gameObj_ = GameObject.Find("tk2dCamera");
					
					// The lose state is set first, then WaitMissionFail is asked to fail the
					// mission after 2 seconds with the bomb reason.
					GAME_STATE.CURRENT_STATE = (int)GAME_STATE.eSTATE.LOSESHOW;
					gameObj_.GetComponentInChildren<Game>().WaitMissionFail(2f, GameCommon.MISSION_FAIL_BOMB);
					Debug.Log(" Game.C_gameData.m_cardDeck.Count000 "+Game.C_gameData.m_cardDeck.Count);
				}

				RemoveAni();

			}
			
			if(_SoldierAni != null)
			{
				_SoldierAni["e_bomm_line"].speed = 1f;
				// Animation Delegate Regist
				_SoldierAni.RegisterUserTriggerDelegate(LiveUserTriggerAdd);
				_SoldierAni.RegisterColliderTriggerDelegate(LiveColliderTrigger);
			}
		}
	}

	/// <summary>
	/// Animation Delegate Live User Trigger Bomb
	/// </summary>
	/// <param name="utEvent">Ut event.</param>
	public void LiveUserTriggerBomb(SmoothMoves.UserTriggerEvent utEvent)
	{
		// On the explosion's bomm_end trigger, the effect component and its sprite are destroyed
		// and the card's animation is removed.
		if(utEvent.tag== "bomm_end")
		{
			Object.Destroy(_bombEffect);
			c_util.RemoveSprite(bombEffect);
			RemoveAni();
		}
	}
}//class BombCard
