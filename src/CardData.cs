using UnityEngine;

/// <summary>
/// One card of the map: its place (x and y in half cards, z the layer), type and number. Obstacle cards derive
/// from it, handle a tap themselves and then come here.
/// </summary>
public class CardData
{
	public int m_posX;
	public int m_posY;
	public int m_posZ;
	public int m_type;
	public int value;
	public bool m_isMissionCard;
	public bool m_isEvertCard;
	public bool m_isbRemove;
	public bool m_isActivation;
	public bool m_isHighlight;

	public GameObject SoldierAniPrefab;
	public SmoothMoves.BoneAnimation _SoldierAni;
	public GameObject SoldierAniPrefab1;
	public Object _SoldierAni1;

	public void init(int _x, int _y, int _z, int _type, int _value, bool _isMissionCard, bool _isEvertCard)
	{
		m_posX = _x;
		m_posY = _y;
		m_posZ = _z;
		m_type = _type;
		value = _value;
		m_isMissionCard = _isMissionCard;
		m_isEvertCard = _isEvertCard;
	}

	/// <summary>
	/// A plain card moves onto the open pile when it is free and one apart from the open card; any other tap
	/// misses. Every tap then ends with the mission check.
	/// </summary>
	public virtual void ClickOn()
	{
		if(m_type == CardCommon.TYPE_NORMAL_CARD)
		{
			if(SolitaireUtil.CheckCardActivation(m_posX, m_posY, m_posZ) && SolitaireUtil.CheckItemUseing())
			{
				Game.b_itemPlay = true;
				SolitaireUtil.ItemEffectRun(this);
				return;
			}
			if(SolitaireUtil.CheckCardActivation(m_posX, m_posY, m_posZ) && SolitaireUtil.CheckOneDifference(this, Game.C_shuffleCard))
			{
				C_CardEventManager.sendEvent(CardEvent.CARD_MOVE, null, CardEventManager.NormalC, this);
				m_isbRemove = true;
			}
			else
			{
				C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
				C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.NormalC, this);
			}
		}
		Game.s_util.CheckMissonClear();
	}

	public void RemoveAni()
	{
		if(SoldierAniPrefab != null)
		{
			c_util.RemoveSprite(SoldierAniPrefab);
		}
		SoldierAniPrefab = null;
		_SoldierAni = null;
	}

	// The fuse line burns one step a turn: it stops again at the step's end.
	public void LiveUserTriggerAdd(SmoothMoves.UserTriggerEvent utEvent)
	{
		if(_SoldierAni != null && utEvent.tag == "bomm_line_step")
		{
			_SoldierAni["e_bomm_line"].speed = 0f;
		}
	}

	// The brush sweeps one step a turn: it stops again at the step's end.
	public void LiveUserTriggerbrush(SmoothMoves.UserTriggerEvent utEvent)
	{
		if(_SoldierAni != null && utEvent.tag == "brush_step")
		{
			_SoldierAni["obstacle_brush_all"].speed = 0f;
		}
	}

	// The cards' animations have no colliders that matter to the game.
	public void LiveColliderTrigger(SmoothMoves.ColliderTriggerEvent ctEvent)
	{
	}
}
