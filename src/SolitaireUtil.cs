using System;
using game.define;

/// <summary>
/// The card rules: a card is free when no card left on the map lies over it, and it can go onto the open pile
/// when their numbers are one apart (the king and the ace are one apart; a joker goes with any card).
/// </summary>
public static class SolitaireUtil
{
	// Cards overlap when they are less than a card apart (x and y count half cards); a higher z lies over.
	public static bool CheckCardActivation(int x, int y, int z)
	{
		foreach (CardData card in Game.m_cards)
		{
			if (!card.m_isbRemove && card.m_posZ > z && Math.Abs(card.m_posX - x) < 2 && Math.Abs(card.m_posY - y) < 2)
			{
				return false;
			}
		}
		return true;
	}

	public static bool CheckOneDifference(CardData card, CardData openCard)
	{
		if (openCard == null)
		{
			return false;
		}
		if (card.value == CardCommon.CARD_NUMBER_JOKER || openCard.value == CardCommon.CARD_NUMBER_JOKER)
		{
			return true;
		}
		int diff = Math.Abs(card.value - openCard.value);
		return diff == 1 || diff == CardCommon.CARD_NUMBER_THIRTEEN - 1;
	}

	public static bool CheckItemUseing()
	{
		return Game.C_gameData.m_IsHammerItem || Game.C_gameData.m_IsMagnetItem || Game.C_gameData.m_IsNumberChangeItem;
	}

	// The item in hand acts on the tapped card.
	public static void ItemEffectRun(CardData card)
	{
		if (Game.C_gameData.m_IsHammerItem)
		{
			Game.C_itemUseEffect.play(ItemSlotWindow.HAMMER_ITEM_ID, card);
		}
		else if (Game.C_gameData.m_IsMagnetItem)
		{
			Game.C_itemUseEffect.play(ItemSlotWindow.MAGNET_ITEM_ID, card);
		}
		else if (Game.C_gameData.m_IsNumberChangeItem)
		{
			Game.C_itemUseEffect.play(ItemSlotWindow.NUMBERCHANGE_ITEM_ID, card);
		}
	}

	// Marks which cards are free now; an obstacle that became free sets up its animation.
	public static void CardActivationEfffect()
	{
		foreach (CardData card in Game.m_cards.ToArray())
		{
			if (card.m_isbRemove)
			{
				continue;
			}
			card.m_isActivation = CheckCardActivation(card.m_posX, card.m_posY, card.m_posZ);
			if (card.m_isActivation)
			{
				(card as BombCard)?.otherObjectSetting();
				(card as BrushCard)?.otherObjectSetting();
			}
		}
	}

	public static void removeHighlight()
	{
		foreach (CardData card in Game.m_cards)
		{
			card.m_isHighlight = false;
		}
	}

	// With the highlight upgrade (or when forced), the free cards that can go onto the open pile are marked.
	public static void highlightCardCheck(bool force)
	{
		if (!force && !SHOP.SHOP_PURCHASED[SHOP.HIGHLIGHT])
		{
			return;
		}
		foreach (CardData card in Game.m_cards)
		{
			card.m_isHighlight = !card.m_isbRemove && CheckCardActivation(card.m_posX, card.m_posY, card.m_posZ) && CheckOneDifference(card, Game.C_shuffleCard);
		}
	}
}
