/// <summary>
/// An item used on a card: the hammer breaks it, the magnet pulls it onto the open pile, the wand makes it one
/// above the open card. The item leaves the hand.
/// </summary>
public class ItemUseEffect
{
	public void play(int itemId, CardData card)
	{
		GameData data = Game.C_gameData;
		data.m_IsHammerItem = false;
		data.m_IsMagnetItem = false;
		data.m_IsNumberChangeItem = false;
		Game.b_itemPlay = false;
		if (card == null)
		{
			return;
		}
		switch (itemId)
		{
		case ItemSlotWindow.HAMMER_ITEM_ID:
			card.m_isbRemove = true;
			card.RemoveAni();
			Game.showCard(card, false);
			data.m_removedCount++;
			SolitaireUtil.CardActivationEfffect();
			break;
		case ItemSlotWindow.MAGNET_ITEM_ID:
			card.RemoveAni();
			C_CardEventManager.sendEvent(CardEvent.CARD_MOVE, null, CardEventManager.NormalC, card);
			break;
		case ItemSlotWindow.NUMBERCHANGE_ITEM_ID:
			if (Game.C_shuffleCard != null)
			{
				card.value = Game.C_shuffleCard.value % CardCommon.CARD_NUMBER_THIRTEEN + 1;
			}
			break;
		}
		Game.s_util.CheckMissonClear();
	}
}
