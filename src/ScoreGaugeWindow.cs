using System.Collections.Generic;

/// <summary>
/// The score gauge: the stars the score has reached against the level's star points.
/// </summary>
public class ScoreGaugeWindow
{
	public int m_currStarPoint;

	public void setScore(int score)
	{
		List<int> starPoints = SolitaireStorage.getStarScoreData(game.define.GLOBAL_SM.select_level);
		int stars = 0;
		foreach (int point in starPoints)
		{
			if (score >= point)
			{
				stars++;
			}
		}
		m_currStarPoint = stars;
	}
}
