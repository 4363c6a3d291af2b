/*
 * Implements the brush obstacle card, which can be cleared only after a turn where its cycling
 * counter sits at zero. Each active turncountSetting first clears removability, acts on the
 * current count, then decrements it and wraps it back to the starting value once it goes below
 * zero. ClickOn removes the card only when _cardRemoveAble is set. otherObjectSetting loads the
 * brush animation if absent and runs the first turncountSetting once, guarded by _isEffect.
 */
using UnityEngine;

public class BrushCard : CardData
{
	// 남은 체크 횟수
	private int changeCount;
	/// <summary>
	/// Counts down on each active turn; changeCount keeps the start value it wraps back to.
	/// </summary>
	public int _currChangeCount;
	public bool _cardRemoveAble;
	public bool _isEffect;

	public BrushCard(
		int _x
		, int _y
		, int _z
		, int _value
		, bool _isMissionCard
		, bool _isEvertCard
		, int __changeCount
		) 
	{
		m_type = CardCommon.OBSTACLE_BRUSH_CARD;
		//brush
		_currChangeCount = __changeCount;
		changeCount = __changeCount;
		init(_x, _y, _z, m_type, _value, _isMissionCard, _isEvertCard);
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
					
					// Hammer or magnet removal also clears the secondary animation objects, as
					// normal removal does below.
					Object.Destroy(_SoldierAni1);
					c_util.RemoveSprite(SoldierAniPrefab1);
				}
				// Returning here skips base.ClickOn for every item use.
				return;
			}
			else if(SolitaireUtil.CheckOneDifference(this, Game.C_shuffleCard) && _cardRemoveAble)
			{
				// Reached only when CheckOneDifference accepts the card and _cardRemoveAble is
				// set, so a matching click while the count is nonzero falls through to the miss
				// branch.
				C_CardEventManager.sendEvent(CardEvent.CARD_MOVE, null, CardEventManager.BrushC, this);
				Object.Destroy(_SoldierAni1);
				c_util.RemoveSprite(SoldierAniPrefab1);
				m_isbRemove = true;
			}
			else
			{
				C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
				C_CardEventManager.sendEvent (CardEvent.CARD_SWING, null, CardEventManager.BrushC, this);
			}
		}
		else
		{
			C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
			C_CardEventManager.sendEvent (CardEvent.CARD_SWING, null, CardEventManager.BrushC, this);
		}
		
		base.ClickOn();
	}
	
	public void turncountSetting()
	{

		if(SolitaireUtil.CheckCardActivation(m_posX, m_posY, m_posZ))
		{	
			// 우선 카드 제거 불가능으로 설정(0번일 때만 가능)
			_cardRemoveAble = false;
			//brush start
			int _index		= Game.getcard(m_posX, m_posY, m_posZ);
			
			// Example with a start value of 3: successive turns see 3, 2, 1 and 0, then the count
			// drops to -1, is reset to 3 and the cycle repeats; the card is removable only after
			// the turn that saw 0. Counts above 3 match no branch and just decrement.
			if(_currChangeCount == 3)
			{

				if(SoldierAniPrefab != null)
				{
					// SoldierAniPrefab is tested again after RemoveAni, so a fresh brush animation
					// is loaded only if it is null by then.
					RemoveAni();
				}

				if(SoldierAniPrefab == null)
				{
					SoldierAniPrefab = c_util.LoadSmoothMoves("obstacle_brush");
					_SoldierAni	= SoldierAniPrefab.GetComponent<SmoothMoves.BoneAnimation>();
					_SoldierAni.CrossFade("obstacle_brush_all");
					_SoldierAni.transform.parent = Game.spMapCards[_index].transform;
					_SoldierAni.transform.localPosition = new Vector3(0f, 3f, -0.5f);
					_SoldierAni.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
					_SoldierAni.RegisterUserTriggerDelegate(LiveUserTriggerbrush);
					_SoldierAni.RegisterColliderTriggerDelegate(LiveColliderTrigger);
				}

				_isEffect = true;
			}
			else if(_currChangeCount == 2)
			{
				if(SoldierAniPrefab != null)
				{
					_SoldierAni["obstacle_brush_all"].speed = 1f;
					// Animation Delegate Regist
					_SoldierAni.RegisterUserTriggerDelegate(LiveUserTriggerbrush);
					_SoldierAni.RegisterColliderTriggerDelegate(LiveColliderTrigger);
				}
			}
			else if(_currChangeCount == 1)
			{
				if(SoldierAniPrefab != null)
				{
					_SoldierAni["obstacle_brush_all"].speed = 1f;
					// Animation Delegate Regist
					_SoldierAni.RegisterUserTriggerDelegate(LiveUserTriggerbrush);
					_SoldierAni.RegisterColliderTriggerDelegate(LiveColliderTrigger);
				}
			}
			else if(_currChangeCount == 0)
			{
				if(SoldierAniPrefab != null)
				{
					_SoldierAni["obstacle_brush_all"].speed = 1f;
					// Animation Delegate Regist
					_SoldierAni.RegisterUserTriggerDelegate(LiveUserTriggerbrush);
					_SoldierAni.RegisterColliderTriggerDelegate(LiveColliderTrigger);
				}
				// Removal is enabled only here, and it stays set until the next active
				// turncountSetting clears it.
				_cardRemoveAble = true;
			}
			
			_currChangeCount--;
			if(_currChangeCount < 0)
			{
				// A start value of 0 gives a cycle of one: every active turn sees 0, so the card
				// stays removable.
				_currChangeCount = changeCount; 
			}
			
			// Highlights are cleared and rechecked after each active turn changes removability.
			SolitaireUtil.removeHighlight();
			SolitaireUtil.highlightCardCheck(false);
		}
	}//brush    
	
	public void otherObjectSetting()
	{
		int _index		= Game.getcard(m_posX, m_posY, m_posZ);
		if(SolitaireUtil.CheckCardActivation(m_posX, m_posY, m_posZ))
		{
			if(SoldierAniPrefab == null)
			{
				SoldierAniPrefab = c_util.LoadSmoothMoves("obstacle_brush");
				_SoldierAni	= SoldierAniPrefab.GetComponent<SmoothMoves.BoneAnimation>();
				_SoldierAni.CrossFade("obstacle_brush_all");
				_SoldierAni.transform.parent = Game.spMapCards[_index].transform;
				_SoldierAni.transform.localPosition = new Vector3(0f, 3f, -0.5f);
				_SoldierAni.transform.rotation = Quaternion.Euler(0f, 0f, 0f);

				// Animation Delegate Regist
				_SoldierAni.RegisterUserTriggerDelegate(LiveUserTriggerbrush);
				_SoldierAni.RegisterColliderTriggerDelegate(LiveColliderTrigger);
			}
			// _isEffect makes this first turncountSetting run at most once; the branch for a count
			// of 3 also sets it.
			if(!_isEffect)
			{
				_isEffect = true;
				turncountSetting();
			}
		}
	}
}//class BrushCard
