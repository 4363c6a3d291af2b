/*
 * Game-wide settings, feature switches and map layout tables. All are static fields, not
 * constants, so any code can change them at run time; buyItem, for example, raises
 * GAME_STATE.LIFE_MAX. The layout tables hold fixed positions that the lobby map places pieces at.
 * Their index ranges are set by the array lengths.
 */
using UnityEngine;

namespace game.define
{
	public static class CONST_VALUE
	{
		// The last level in Resources/Data/gameinfo.
		static public int MAX_STAGE = 15;
		// The old lobby's map: zones of ten stages, 0..MAX_LEVEL_ZONE, each 640 units tall.
		static public int MAX_LEVEL_ZONE = 1;
		/// <summary>
		/// Stage numbers and map scrolling values read by the lobby map.
		/// </summary>
		static public int FreeStageUnlock = 10;
		static public int MapStageRepeat = 30;
		static public bool MAP_UPDATE = false;
		static public float MAP_SCROLL_Y = 320;
		static public float MAP_SCROLL_SPEED = 20;

		// NGUI: 640 x 960 units on screen, two world units a screen height.
		static public float NGUI_SCALE = 2f / 960f;
		/// <summary>
		/// Scale factors start at 1, and Screen_height matches the 960-unit height behind
		/// NGUI_SCALE.
		/// </summary>
		static public float SCALE_X = 1f;
		static public float SCALE_Y = 1f;
		static public float Screen_height = 960;
		static public float FIX_X = 0;

		// Requests go through BestHTTP, else WWW.
		static public bool BEST_HTTP_HTTPS = true;
		/// <summary>
		/// Feature switches; each one enables a behaviour in other code when true.
		/// </summary>
		static public bool UPDATE_MODE = true;
		static public bool LIFE_STORE_UPDATE = true;
		static public bool COMBO_TEXT_SYSTEM = true;
		static public int life_time_tick = 1200;

		// Event features; whether an event runs comes from the server's data.
		static public bool EVENT_UPDATE_MODE = true;
		static public bool MOBIL_EVENT_MODE = true;
		static public bool THANKS_EVENT_MODE = true;
		static public bool JEWEL_EVENT_MODE = true;
		static public bool CHRISTMAS_EVENT_MODE = true;
		static public bool VALENTINEDAY_EVENT_MODE = true;
		static public bool SYNC_EVENT_MODE = true;
		static public bool STPATRICK_EVENT_MODE = true;
		static public bool DAILY_COIN_CARD = true;

		// Google Play is the Android build's store.
		public enum PlatformType
		{
			GooglePlay = 0,
			/// <summary>
			/// Android is an alias with the same value as GooglePlay, so a test against either name
			/// matches the same setting.
			/// </summary>
			Android = GooglePlay,
			Amazon = 1,
		}

		/// <summary>
		/// Defaults to GooglePlay, so the Amazon branches elsewhere run only when this field is
		/// changed.
		/// </summary>
		static public PlatformType GamePlatformType = PlatformType.GooglePlay;

		// Positions on a zone's map piece: the landmarks (01 to 34), the lobby items, the three reward boxes.
		static public Vector2[] landmark_position = new Vector2[]
		{
			new Vector2(-200, -220), new Vector2(200, -123), new Vector2(-200, -26), new Vector2(200, 71),
			new Vector2(-200, 168), new Vector2(200, -175), new Vector2(-200, -78), new Vector2(200, 19),
			new Vector2(-200, 116), new Vector2(200, 213), new Vector2(-200, -130), new Vector2(200, -33),
			new Vector2(-200, 64), new Vector2(200, 161), new Vector2(-200, -182), new Vector2(200, -85),
			new Vector2(-200, 12), new Vector2(200, 109), new Vector2(-200, 206), new Vector2(200, -137),
			new Vector2(-200, -40), new Vector2(200, 57), new Vector2(-200, 154), new Vector2(200, -189),
			new Vector2(-200, -92), new Vector2(200, 5), new Vector2(-200, 102), new Vector2(200, 199),
			new Vector2(-200, -144), new Vector2(200, -47), new Vector2(-200, 50), new Vector2(200, 147),
			new Vector2(-200, -196), new Vector2(200, -99),
		};

		/// <summary>
		/// 31 positions that alternate between x of -120 and 120, as the landmarks alternate
		/// between -200 and 200.
		/// </summary>
		static public Vector2[] lobby_item_position = new Vector2[]
		{
			new Vector2(-120, -160), new Vector2(120, -99), new Vector2(-120, -38), new Vector2(120, 23),
			new Vector2(-120, 84), new Vector2(120, 145), new Vector2(-120, -114), new Vector2(120, -53),
			new Vector2(-120, 8), new Vector2(120, 69), new Vector2(-120, 130), new Vector2(120, -129),
			new Vector2(-120, -68), new Vector2(120, -7), new Vector2(-120, 54), new Vector2(120, 115),
			new Vector2(-120, -144), new Vector2(120, -83), new Vector2(-120, -22), new Vector2(120, 39),
			new Vector2(-120, 100), new Vector2(120, -159), new Vector2(-120, -98), new Vector2(120, -37),
			new Vector2(-120, 24), new Vector2(120, 85), new Vector2(-120, 146), new Vector2(120, -113),
			new Vector2(-120, -52), new Vector2(120, 9), new Vector2(-120, 70),
		};

		/// <summary>
		/// 30 rows of three reward-box positions; in each row the boxes step 240 in x and 250 in y.
		/// For example, row 0 runs from (-240, -250) through (0, 0) to (240, 250).
		/// </summary>
		static public Vector2[,] tbox_position = new Vector2[,]
		{
			{ new Vector2(-240, -250), new Vector2(0, 0), new Vector2(240, 250) },
			{ new Vector2(-240, -213), new Vector2(0, 37), new Vector2(240, 287) },
			{ new Vector2(-240, -236), new Vector2(0, 14), new Vector2(240, 264) },
			{ new Vector2(-240, -199), new Vector2(0, 51), new Vector2(240, 301) },
			{ new Vector2(-240, -222), new Vector2(0, 28), new Vector2(240, 278) },
			{ new Vector2(-240, -245), new Vector2(0, 5), new Vector2(240, 255) },
			{ new Vector2(-240, -208), new Vector2(0, 42), new Vector2(240, 292) },
			{ new Vector2(-240, -231), new Vector2(0, 19), new Vector2(240, 269) },
			{ new Vector2(-240, -194), new Vector2(0, 56), new Vector2(240, 306) },
			{ new Vector2(-240, -217), new Vector2(0, 33), new Vector2(240, 283) },
			{ new Vector2(-240, -240), new Vector2(0, 10), new Vector2(240, 260) },
			{ new Vector2(-240, -203), new Vector2(0, 47), new Vector2(240, 297) },
			{ new Vector2(-240, -226), new Vector2(0, 24), new Vector2(240, 274) },
			{ new Vector2(-240, -249), new Vector2(0, 1), new Vector2(240, 251) },
			{ new Vector2(-240, -212), new Vector2(0, 38), new Vector2(240, 288) },
			{ new Vector2(-240, -235), new Vector2(0, 15), new Vector2(240, 265) },
			{ new Vector2(-240, -198), new Vector2(0, 52), new Vector2(240, 302) },
			{ new Vector2(-240, -221), new Vector2(0, 29), new Vector2(240, 279) },
			{ new Vector2(-240, -244), new Vector2(0, 6), new Vector2(240, 256) },
			{ new Vector2(-240, -207), new Vector2(0, 43), new Vector2(240, 293) },
			{ new Vector2(-240, -230), new Vector2(0, 20), new Vector2(240, 270) },
			{ new Vector2(-240, -193), new Vector2(0, 57), new Vector2(240, 307) },
			{ new Vector2(-240, -216), new Vector2(0, 34), new Vector2(240, 284) },
			{ new Vector2(-240, -239), new Vector2(0, 11), new Vector2(240, 261) },
			{ new Vector2(-240, -202), new Vector2(0, 48), new Vector2(240, 298) },
			{ new Vector2(-240, -225), new Vector2(0, 25), new Vector2(240, 275) },
			{ new Vector2(-240, -248), new Vector2(0, 2), new Vector2(240, 252) },
			{ new Vector2(-240, -211), new Vector2(0, 39), new Vector2(240, 289) },
			{ new Vector2(-240, -234), new Vector2(0, 16), new Vector2(240, 266) },
			{ new Vector2(-240, -197), new Vector2(0, 53), new Vector2(240, 303) },
		};
	}
}
