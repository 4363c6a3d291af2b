/*
 * Shared game state and the integer codes compared against it: the current state and score,
 * failure-state ranges, in-game message states, server answers, network retry kinds and popup ids.
 * The values are plain ints, so numbers from different groups can coincide. INGAME equals
 * eSTATE.PLAY at 1, and MESSAGECHANCEBOMB equals LOSESHOW at 7. Alias names share their target's
 * number, so a queued id matches under either name.
 */
namespace game.define
{
	public static class GAME_STATE
	{
		/// <summary>
		/// Mutable statics written by game and lobby code; buyItem compares CURRENT_STATE with the
		/// in-game codes below.
		/// </summary>
		static public int CURRENT_STATE = 0;
		static public int CURRENT_SCORE = 0;
		/// <summary>
		/// PAUSE to LOSESHOW is one range of failure states; the lobby tests (>=4 && <=7) || ==3.
		/// </summary>
		public enum eSTATE
		{
			/// <summary>
			/// The numbering has gaps: 5 and 6 have no name here but still fall inside the PAUSE to
			/// LOSESHOW range.
			/// </summary>
			PLAY = 1,
			WIN = 2,
			STOPBTN = 3,
			PAUSE = 4,
			LOSESHOW = 7,
		}

		// The states scPopup compares CURRENT_STATE with: 1 is in game, 5 to 7 are the in-game messages.
		public const int INGAME = 1;
		public const int NODROP = 5;
		public const int MESSAGECONTINUE = 6;
		public const int MESSAGECHANCEBOMB = 7;

		// Server answers (Version_Update_Check): this one asks for an update.
		public const int GAME_VERSION_ZERO = 0;

		// retry_type: what a retry sends again. scLobby.retryNet handles 4 to 13, scVersionCheck 22.
		public const int NETWORK_LOGIN = 1;
		/// <summary>
		/// Codes 14 to 21 are not used by any name here, so VERSION_CHECK sits apart at 22.
		/// </summary>
		public const int NETWORK_BUYSHOP = 2;
		public const int NETWORK_PURCHASE = 3;
		public const int NETWORK_SEND_KEY = 4;
		public const int NETWORK_SEND_LIFE = 5;
		public const int NETWORK_REQ_LIFE = 6;
		public const int NETWORK_REQ_KEY = 7;
		public const int NETWORK_SEND_BOOSTER = 8;
		public const int NETWORK_REQ_BOOSTER = 9;
		public const int NETWORK_INVITE = 10;
		public const int NETWORK_HELP = 11;
		public const int NETWORK_TBOX = 12;
		public const int NETWORK_RANKCOIN = 13;
		public const int NETWORK_VERSION_CHECK = 22;

		/// <summary>
		/// Starts at 5; buying the lifeup magic item in buyItem sets it to 8.
		/// </summary>
		static public int LIFE_MAX = 5;
		// The magic tools unlocked in the lobby (SHOP.ITEM_UNLOCK_LEVEL) and the ones equipped for a game.
		static public bool[] MAGIC_TOOL_SHOW = new bool[4];
		static public int[] MAGIC_TOOL_IID = new int[4];

		// Popup ids: the queue (GLOBAL_SM.popupSequence) and popup_idx.
		public const int POPUP_SUGGESTION_COIN = 1;
		public const int POPUP_SUGGESTION_JEWEL = 2;
		public const int POPUP_CONG = 3;
		public const int POPUP_SCOREPASSED = 4;
		public const int POPUP_KEYRECEVED = 5;
		public const int POPUP_NEEDMORECOINS = 6;
		public const int POPUP_NEEDMOREJEWELS = 7;
		public const int POPUP_NEEDMORELIVES = 8;
		public const int POPUP_UNLOCKNEXTSTAGE = 9;
		public const int POPUP_TOBECONTINUED = 10;
		public const int POPUP_MESSAGECENTER = 11;
		public const int POPUP_HELP_FRIENDS = 12;
		public const int POPUP_COINSTORE = 13;
		public const int POPUP_JEWELSTORE = 14;
		public const int POPUP_MAGICSHOP = 15;
		public const int POPUP_LIFESTORE = 16;
		public const int POPUP_NET = 17;
		public const int POPUP_GAMEUPDATE = 18;
		public const int POPUP_TUTORIAL_MAGICSHOP = 19;
		public const int POPUP_TUTORIAL_HELP = 20;
		public const int POPUP_CLEARPOPUP = 21;
		public const int POPUP_ITEMBUY = 22;
		public const int POPUP_PLAY = 23;
		public const int POPUP_OPTION = 24;
		public const int POPUP_HELP = 25;
		public const int POPUP_FAIL = 26;
		public const int POPUP_NEW_ITEM_UNLOCKED = 27;
		public const int POPUP_EXIT = 28;
		public const int POPUP_MOBILE_EVENT_INFO = 29;
		public const int POPUP_MOBILE_EVENT_REWARD = 30;
		public const int POPUP_HALLOWEEN_EVENT_INFO = 31;
		public const int POPUP_HALLOWEEN_EVENT_REWARD = 32;
		public const int POPUP_HALLOWEEN_EVENT_PUMPKIN = 33;
		public const int POPUP_THANKS_EVENT_INFO = 34;
		public const int POPUP_THANKS_EVENT_CARD = 35;
		public const int POPUP_THANKS_EVENT_REWARD = 36;
		public const int POPUP_THANKS_EVENT_CLOSE = 37;
		public const int POPUP_CHRISTMAS_EVENT_INFO = 38;
		public const int POPUP_CHRISTMAS_EVENT_CARD_SKIN = 39;
		public const int POPUP_CHRISTMAS_EVENT_JEWEL = 40;
		public const int POPUP_CHRISTMAS_EVENT_INGAME = 41;
		public const int POPUP_CHRISTMAS_EVENT_REWARD = 42;
		public const int POPUP_RELOAD = 43;
		public const int POPUP_VALENTINE_INFO = 44;
		public const int POPUP_DAILY_COIN_CARD_INFO = 45;
		public const int POPUP_DAILY_COIN_CARD_TOTAL = 46;
		public const int POPUP_SYNCEVENT_INFO = 47;
		public const int POPUP_SYNCEVENT_RESULT = 48;
		public const int POPUP_GIFTSHOP_INFO = 49;
		public const int POPUP_STPATRICK_INFO = 50;
		public const int POPUP_STPATRICK_CARD = 51;
		public const int POPUP_STPATRICK_REWARD = 52;
		public const int POPUP_STPATRICK_SKIN = 53;
		public const int POPUP_COMBO_SYSTEM = 54;
		public const int POPUP_INGAME_HELP = 55;
		public const int POPUP_RATING = 56;
		public const int POPUP_OPEN_STAGE = 57;
		// Names the queue is given for the popups above.
		public const int POPUP_HEARTSHOP = POPUP_LIFESTORE;
		public const int POPUP_COINSHOP = POPUP_COINSTORE;
		public const int POPUP_JEWELSHOP = POPUP_JEWELSTORE;
		public const int POPUP_PLAYPOPUP = POPUP_PLAY;
		public const int POPUP_KEYRECELVED = POPUP_KEYRECEVED;
		public const int POPUP_CONGRATULATION = POPUP_CONG;
		public const int POPUP_TUTO_HELP = POPUP_INGAME_HELP;
		public const int POPUP_CONNECTIONLOST = POPUP_NET;
		public const int POPUP_SETTINGPOPUP = POPUP_OPTION;
		public const int POPUP_ITEMBUYPOPUP = POPUP_ITEMBUY;
		public const int POPUP_COMMINGSOON = POPUP_TOBECONTINUED;
		public const int POPUP_COIN_CARD = POPUP_DAILY_COIN_CARD_INFO;
	}
}
