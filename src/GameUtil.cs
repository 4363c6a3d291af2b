/// <summary>
/// The game's checks: the cards left to clear, and whether the level is cleared or out of moves.
/// </summary>
public class GameUtil
{
	// The cards still on the map.
	public int CheckMissionCard()
	{
		int count = 0;
		foreach (CardData card in Game.m_cards)
		{
			if (!card.m_isbRemove)
			{
				count++;
			}
		}
		return count;
	}

	// No card left: the level is cleared. No card to move and no card in the deck: the continue offer.
	public void CheckMissonClear()
	{
		if (Game.b_finish || Game.b_GameStop)
		{
			return;
		}
		if (CheckMissionCard() == 0)
		{
			Game.C_messageWindow.gamesuccessMessagePopup();
			return;
		}
		if (Game.C_gameData.m_cardDeck.Count > 0)
		{
			return;
		}
		foreach (CardData card in Game.m_cards)
		{
			if (!card.m_isbRemove && SolitaireUtil.CheckCardActivation(card.m_posX, card.m_posY, card.m_posZ) && SolitaireUtil.CheckOneDifference(card, Game.C_shuffleCard))
			{
				return;
			}
		}
		Game.C_messageWindow.continueMessagePopup(false);
	}
}
