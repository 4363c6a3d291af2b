using System.Collections.Generic;
using game.define;

/// <summary>
/// The game's messages: the continue offer when no move is left, and the success that ends the level.
/// </summary>
public class MessageWindow
{
	public MessageContinue C_messageContinue = new MessageContinue();

	// The continue offer (on the dark background) stops the game until it is bought or given up.
	public void continueMessagePopup(bool chanceBomb)
	{
		GAME_STATE.CURRENT_STATE = chanceBomb ? GAME_STATE.MESSAGECHANCEBOMB : GAME_STATE.MESSAGECONTINUE;
		Game.b_GameStop = true;
		Game.background_black.SetActive(true);
	}

	// The level is cleared: its stars and score are kept (the best of them), the next level opens, and the
	// lobby shows the result.
	public void gamesuccessMessagePopup()
	{
		if (Game.b_finish)
		{
			return;
		}
		int index = GLOBAL_SM.select_level - 1;
		int stars = Game.C_scoreGaugeWindow.m_currStarPoint;
		int score = Game.C_gameData.getscore();
		GAME_STATE.CURRENT_SCORE = score;
		Dictionary<string, int> result;
		if (!GLOBAL_SM.localGameInfo.TryGetValue(index, out result))
		{
			result = new Dictionary<string, int>() { { "star", 0 }, { "score", 0 } };
			GLOBAL_SM.localGameInfo[index] = result;
		}
		result["star"] = System.Math.Max(result["star"], stars);
		result["score"] = System.Math.Max(result.ContainsKey("score") ? result["score"] : 0, score);
		if (GLOBAL_SM.max_level <= GLOBAL_SM.select_level)
		{
			GLOBAL_SM.max_level = GLOBAL_SM.select_level + 1;
		}
		GAME_STATE.CURRENT_STATE = (int)GAME_STATE.eSTATE.WIN;
		c_data.saveLocalGameData();
		Game.TestQuit();
	}
}
