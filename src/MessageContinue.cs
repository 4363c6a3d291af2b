using game.define;

/// <summary>
/// The continue offer: close it and play on, or buy more cards or a chance against the bombs.
/// </summary>
public class MessageContinue
{
	public bool b_buyitem;

	public void closePopup()
	{
		GAME_STATE.CURRENT_STATE = GAME_STATE.INGAME;
		Game.b_GameStop = false;
	}

	// The bombs on the map start their count again.
	public void onTryBomb()
	{
		foreach (CardData card in Game.m_cards)
		{
			(card as BombCard)?.bombInit();
		}
		closePopup();
	}

	// Five more cards in the deck.
	public void onTryBuy()
	{
		Game.C_gameData.addDeckCards(5);
		closePopup();
	}
}
