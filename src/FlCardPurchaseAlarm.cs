/// <summary>
/// The card purchase alarm: its button puts five more cards into the deck.
/// </summary>
public class FlCardPurchaseAlarm
{
	public void mouseClick()
	{
		Game.C_gameData.addDeckCards(5);
		Game.b_GameStop = false;
	}
}
