namespace game.define
{
	public static class VERSION_CONTROL
	{
		// The version the client sends as userversion.
		static public int APP_VERSION_ANDROID = 115;
		static public int APP_VERSION_IOS = 115;
	}
}
