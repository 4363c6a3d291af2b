using System.Collections.Generic;

/// <summary>
/// One level's play: the score and combo, the cards still in the deck, the items held and the one in hand.
/// </summary>
public class GameData
{
	public int m_FailCode = -1;
	public int m_hammerItemNum;
	public int m_magnetItemNum;
	public int m_numberChangeItemNum;
	public bool m_IsHammerItem;
	public bool m_IsMagnetItem;
	public bool m_IsNumberChangeItem;
	public List<int> m_cardDeck = new List<int>();
	public int m_combo;
	public int m_maxCombo;
	public int m_removedCount;
	public float m_playTime;
	// The multiplier bought for this level: every move scores double.
	public bool m_isDoubleScore;
	int m_score;

	// A doubled score counts twice.
	public void addScore(int score, bool isDouble)
	{
		m_score += isDouble ? score * 2 : score;
		Game.C_scoreGaugeWindow.setScore(m_score);
	}

	// Cards bought for the deck, numbered from the level so that a level deals the same way each time.
	public void addDeckCards(int count)
	{
		System.Random random = new System.Random(game.define.GLOBAL_SM.select_level * 31 + m_cardDeck.Count);
		for (int i = 0; i < count; i++)
		{
			m_cardDeck.Add(random.Next(CardCommon.CARD_NUMBER_ONE, CardCommon.CARD_NUMBER_THIRTEEN + 1));
		}
	}

	public int getscore()
	{
		return m_score;
	}
}
