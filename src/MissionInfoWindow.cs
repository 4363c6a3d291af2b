using System.Collections.Generic;
using game.define;

/// <summary>
/// The level's missions: in time, the combo reached, the cards cleared.
/// </summary>
public class MissionInfoWindow
{
	public List<bool> getMissionState()
	{
		List<int> mission = SolitaireStorage.getMissionData(GLOBAL_SM.select_level);
		GameData data = Game.C_gameData;
		return new List<bool>()
		{
			mission[0] == 0 || data.m_playTime <= mission[0],
			data.m_maxCombo >= mission[1],
			data.m_removedCount >= mission[2],
		};
	}
}
