/*
 * Defines the sound keys as public static strings, in groups for shared effects, the lobby,
 * in-game play, seasonal events and combo steps. The class derives from MonoBehaviour but has no
 * instance members, so each key is read through the class name, for example SOUND_TYPE.LOBBY_BGM.
 * The fields are static but not const or readonly, so any code can reassign a key at run time, and
 * every later reader then gets the new string. Each key is kept only as a string, so nothing here
 * checks that a matching sound asset exists.
 */
using UnityEngine;

public class SOUND_TYPE : MonoBehaviour {

	/// <summary>
	/// Seven shared effect keys that belong to no single scene, named EFFECT_COMMON_ followed by a
	/// zero-padded four-digit index.
	/// </summary>
	public static string COMMON_EFF1 = "EFFECT_COMMON_0001";
	public static string COMMON_EFF2 = "EFFECT_COMMON_0002";
	public static string COMMON_EFF3 = "EFFECT_COMMON_0003";
	public static string COMMON_EFF4 = "EFFECT_COMMON_0004";
	public static string COMMON_EFF5 = "EFFECT_COMMON_0005";
	public static string COMMON_EFF6 = "EFFECT_COMMON_0006";
	public static string COMMON_EFF7 = "EFFECT_COMMON_0007";

	/// <summary>
	/// The lobby group has one background music key, LOBBY_BGM, and nine effect keys, LOBBY_EFF1 to
	/// LOBBY_EFF9.
	/// </summary>
	public static string LOBBY_BGM ="BGM_LOBBY_0001";
	public static string LOBBY_EFF1 = "EFFECT_LOBBY_0001";
	public static string LOBBY_EFF2 = "EFFECT_LOBBY_002";
	public static string LOBBY_EFF3 = "EFFECT_LOBBY_0003";
	public static string LOBBY_EFF4 = "EFFECT_LOBBY_0004";
	public static string LOBBY_EFF5 = "EFFECT_LOBBY_0005";
	public static string LOBBY_EFF6 = "EFFECT_LOBBY_0006";
	public static string LOBBY_EFF7 = "EFFECT_LOBBY_0007";
	public static string LOBBY_EFF8 = "EFFECT_LOBBY_0008";
	public static string LOBBY_EFF9 = "EFFECT_LOBBY_0009";

	/// <summary>
	/// The in-game group has one background music key, INGAME_BGM, and effects numbered 1 to 30
	/// with four-digit padding. Slot 6 is split into the sub-variants listed below.
	/// </summary>
	public static string INGAME_BGM = "BGM_INGAME_0001";
	public static string INGAME_EFF1 = "EFFECT_INGAME_0001";
	public static string INGAME_EFF2 = "EFFECT_INGAME_0002";
	public static string INGAME_EFF3= "EFFECT_INGAME_0003";
	public static string INGAME_EFF4 = "EFFECT_INGAME_0004";
	public static string INGAME_EFF5 = "EFFECT_INGAME_0005";
	/// <summary>
	/// INGAME_EFF6_1 to INGAME_EFF6_10 add an underscore suffix from 1 to 10 after the 0006 index.
	/// This replaces the single INGAME_EFF6 key that the numbering would otherwise suggest.
	/// </summary>
	public static string INGAME_EFF6_1 = "EFFECT_INGAME_0006_1";
	public static string INGAME_EFF6_2 = "EFFECT_INGAME_0006_2";
	public static string INGAME_EFF6_3 = "EFFECT_INGAME_0006_3";
	public static string INGAME_EFF6_4 = "EFFECT_INGAME_0006_4";
	public static string INGAME_EFF6_5 = "EFFECT_INGAME_0006_5";
	public static string INGAME_EFF6_6 = "EFFECT_INGAME_0006_6";
	public static string INGAME_EFF6_7 = "EFFECT_INGAME_0006_7";
	public static string INGAME_EFF6_8 = "EFFECT_INGAME_0006_8";
	public static string INGAME_EFF6_9 = "EFFECT_INGAME_0006_9";
	public static string INGAME_EFF6_10 = "EFFECT_INGAME_0006_10";
	public static string INGAME_EFF7 = "EFFECT_INGAME_0007";
	public static string INGAME_EFF8 = "EFFECT_INGAME_0008";
	public static string INGAME_EFF9 = "EFFECT_INGAME_0009";
	public static string INGAME_EFF10 = "EFFECT_INGAME_0010";
	public static string INGAME_EFF11 = "EFFECT_INGAME_0011";
	public static string INGAME_EFF12 = "EFFECT_INGAME_0012";
	public static string INGAME_EFF13 = "EFFECT_INGAME_0013";
	public static string INGAME_EFF14 = "EFFECT_INGAME_0014";
	public static string INGAME_EFF15 = "EFFECT_INGAME_0015";
	public static string INGAME_EFF16 = "EFFECT_INGAME_0016";
	public static string INGAME_EFF17 = "EFFECT_INGAME_0017";
	public static string INGAME_EFF18 = "EFFECT_INGAME_0018";
	public static string INGAME_EFF19 = "EFFECT_INGAME_0019";
	public static string INGAME_EFF20 = "EFFECT_INGAME_0020";
	public static string INGAME_EFF21 = "EFFECT_INGAME_0021";
	public static string INGAME_EFF22 = "EFFECT_INGAME_0022";
	public static string INGAME_EFF23 = "EFFECT_INGAME_0023";
	public static string INGAME_EFF24 = "EFFECT_INGAME_0024";
	public static string INGAME_EFF25 = "EFFECT_INGAME_0025";
	public static string INGAME_EFF26 = "EFFECT_INGAME_0026";
	public static string INGAME_EFF27 = "EFFECT_INGAME_0027";
	public static string INGAME_EFF28 = "EFFECT_INGAME_0028";
	public static string INGAME_EFF29 = "EFFECT_INGAME_0029";
	public static string INGAME_EFF30 = "EFFECT_INGAME_0030";

	/// <summary>
	/// Halloween event start and end keys keep the EFFECT_ prefix but use words where the other
	/// groups use a number.
	/// </summary>
	public static string HALLOWEEN_EVENT_START = "EFFECT_HALLOWEEN_EVENT_START";
	public static string HALLOWEEN_EVENT_END = "EFFECT_HALLOWEEN_EVENT_END";

	/// <summary>
	/// This Christmas key has no EFFECT_ or BGM_ prefix, so code that builds or filters keys by
	/// prefix will not match it.
	/// </summary>
	public static string XMAS_EVENT_BALL = "XMAS_EVENT_BALL";





	// combo단계의 따른 이펙트 사운드
	public static string COMBO_EFF1 = "st_comb_1";
	/// <summary>
	/// The combo keys use their own short st_comb_N form, where N runs from 1 to 5. COMBO_EFF1
	/// above completes the set of five.
	/// </summary>
	public static string COMBO_EFF2 = "st_comb_2";
	public static string COMBO_EFF3 = "st_comb_3";
	public static string COMBO_EFF4 = "st_comb_4";
	public static string COMBO_EFF5 = "st_comb_5";

}
