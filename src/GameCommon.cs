/// <summary>
/// Why a mission failed (GameData.m_FailCode).
/// </summary>
public class GameCommon
{
	public const int MISSION_FAIL_NONE = -1;
	public const int MISSION_FAIL_DECK = 0;
	public const int MISSION_FAIL_BOMB = 1;
}
