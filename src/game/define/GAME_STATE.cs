namespace game.define
{
	public static class GAME_STATE
	{
		static public int CURRENT_STATE = 0;
		static public int CURRENT_SCORE = 0;

		/// <summary>
		/// PAUSE to LOSESHOW is one range of failure states; the lobby tests (>=4 && <=7) || ==3.
		/// </summary>
		public enum eSTATE
		{
			PLAY = 1,
			WIN = 2,
			STOPBTN = 3,
			PAUSE = 4,
			LOSESHOW = 7,
		}
	}
}
