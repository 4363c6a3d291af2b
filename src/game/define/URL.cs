/*
 * Builds each server endpoint by appending a fixed path name to BASE. BASE reads GAME_SERVER_URL
 * on every access, so a change to the variable affects every address built after it.
 */
using System;

namespace game.define
{
	/// <summary>
	/// The game server's addresses, on the base that GAME_SERVER_URL gives (this machine by default).
	/// </summary>
	public static class URL
	{
		static public string BASE
		{
			get
			{
				string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
				// An unset or empty variable falls back to the local default.
				if (string.IsNullOrEmpty(url))
					url = "http://localhost:18080/";
				// A base without a trailing slash gets one, so the path names below are always
				// joined after a separator.
				return url.EndsWith("/") ? url : url + "/";
			}
		}

		static public string VERSION_CHECK { get { return BASE + "version_check"; } }
		static public string EXCHANGE { get { return BASE + "exchange"; } }
		static public string BUY_HONEY { get { return BASE + "buy_honey"; } }
		static public string BUY_HONEY_NF { get { return BASE + "buy_honey_nf"; } }
		static public string DAILY_SPIN { get { return BASE + "daily_spin"; } }
		static public string THANKSGIVING_BOX { get { return BASE + "thanksgiving_box"; } }
		static public string THANKSGIVING_COIN_CARD { get { return BASE + "thanksgiving_coin_card"; } }
		static public string OPEN_TBOX { get { return BASE + "open_tbox"; } }
		static public string COLLECT_FRIEND_BONUS { get { return BASE + "collect_friend_bonus"; } }
		static public string CHECK_FREE_KEY { get { return BASE + "check_free_key"; } }
		static public string KEY_SEND2 { get { return BASE + "key_send2"; } }
		static public string SEND_GIFT { get { return BASE + "send_gift"; } }
		static public string KEY_REQUEST { get { return BASE + "key_request"; } }
		static public string BOOSTER_SEND { get { return BASE + "booster_send"; } }
		static public string INVITE { get { return BASE + "invite"; } }
		static public string FRIENDS_LIST { get { return BASE + "friends_list"; } }
	}
}
