/*
 * Holds the signed-in player's profile and progress, parsed from string fields in one constructor.
 * Numeric fields go through int.Parse, so a null or non-numeric value for any of them throws and
 * no object is created. Flags are derived from numeric strings, and powerStatus and
 * m_gameScoreInfo start empty.
 */
using System.Collections.Generic;

namespace Data.Storage.GameInfo{
	public class UserInfoData{

		public int mapArea = 1;
		public int maxAreaId = -1;
		public int mapAreaLockIgnore;
		
		public List<int> m_gameScoreInfo;
		
		public string name;
		public string firstName;
		public string portraitImageURL;
		public string uid;
		public int level;
		public int star;
		public int life;
		public int maxLife;
		public int coin;
		public int jewel;
		
		public int lifeRefillCounter;
		public int lifeRefillTime;
		
		
		public Dictionary<int,int> powerStatus;
		public int infiniteLifeDuration;
		public bool chargingEnergy = false;
		
		
		public int maxlevel;
		public bool justGainLevel;
		public int soundData;
		//추가 코드 정리
		public bool _dailyspinAble;
		public int _joinCount;
		public List<int> _dailyBonusArr;
		public int _dailyLeftTime;
		public bool sendable;
		public int waiting;
		public UserInfoData(
		                    string _BONUS_TERM,
		                    string _MAX_LEVEL,
							string _coin,
							string _dailyspin,
							string _dailyspin_leftTime,
							string _days,
							string _experience,
							string _fb_credit,
							string _fb_fname,
							string _fb_imgsrc,
							string _fb_name,
							string _friends_count,//-
							string _game_level,
							string _jewel,
							string _level_zone,
							string _life,
							string _life_process_time,
							string _life_reward_date,
							string _max_life,
							string _mid,
							string _neighbor_count,//-
							string _sound_stat,
							string _star_point,
							string _start_unix_time,//-
							string _total_play,//-
							string _total_spend,//-
							string _uid,
							string _unix_life_reward_date,
							string _wdate,
		                    string _waiting,
		                    string _sendable
		                    )
			{
			chargingEnergy = false;
			m_gameScoreInfo = new List<int>();
			name = _fb_name;
			firstName = _fb_fname;
			portraitImageURL = _fb_imgsrc;
			uid = _uid;
			level = int.Parse( _game_level );
			star = int.Parse(_star_point);
			// Zone numbers count from 1 in the input and from 0 here: a level_zone of "3" gives
			// mapArea 2.
			mapArea = int.Parse(_level_zone) - 1;
			coin = int.Parse(_coin);
			jewel = int.Parse(_jewel);
			
			maxlevel = int.Parse(_MAX_LEVEL);
			life = int.Parse(_life);
			// Only the exact string "0" gives false; any other value, including "00" or null,
			// makes sendable true.
			sendable = _sendable == "0"?false:true;
			waiting = int.Parse(_waiting);
			
			powerStatus = new Dictionary<int, int>();
			
			infiniteLifeDuration = 0;
			soundData = int.Parse(_sound_stat);
			
			// The value is parsed first, so "00" also counts as 0 and disables the daily spin,
			// unlike the string test for sendable.
			_dailyspinAble = int.Parse(_dailyspin) == 0 ? false : true;
			_joinCount = int.Parse(_days);
			_dailyLeftTime = int.Parse(_dailyspin_leftTime);
		}
	}
}
