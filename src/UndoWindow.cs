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
		int index = Game.getcard(m_lastMoved.m_posX, m_lastMoved.m_posY, m_lastMoved.m_posZ);
		if (index >= 0 && index < Game.spMapCards.Length)
		{
			Game.spMapCards[index]?.SetActive(true);
		}
		Game.C_shuffleCard = m_lastOpen;
		Game.C_gameData.m_removedCount--;
		m_lastMoved = null;
		SolitaireUtil.CardActivationEfffect();
	}
}
