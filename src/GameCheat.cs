/*
 * Inspector button that forces a level win: it adds 12345 score, copies it into GAME_STATE, sets
 * the star point to 3 and opens the success popup.
 */
using game.define;

public class GameCheat : UnityEngine.MonoBehaviour
{
    [EasyEditor.Inspector]
    public void SuccessLevel()
    {

        Game.C_gameData.addScore(12345, false);
        GAME_STATE.CURRENT_SCORE = Game.C_gameData.getscore();
        Game.C_scoreGaugeWindow.m_currStarPoint = 3;
        Game.C_messageWindow.gamesuccessMessagePopup();
    }
}
