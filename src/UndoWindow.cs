/// <summary>
/// An undo bought: the card moved last goes back onto the map, and the open card before it returns.
/// </summary>
public class UndoWindow
{
	public CardData m_lastMoved;
	public CardData m_lastOpen;

	public void undoBuyCall()
	{
		if (m_lastMoved == null)
		{
			return;
		}
		m_lastMoved.m_isbRemove = false;
		Game.showCard(m_lastMoved, true);
		Game.C_shuffleCard = m_lastOpen;
		Game.C_gameData.m_removedCount--;
		m_lastMoved = null;
		SolitaireUtil.CardActivationEfffect();
	}
}
