namespace game.define
{
	public static class CONST_VALUE
	{
		// The last level in Resources/Data/gameinfo.
		static public int MAX_STAGE = 15;
	}
}
