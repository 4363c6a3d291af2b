/** 카드하나를 담고 있는 정보
 * */
using UnityEngine;


namespace game.data.mapdata
{
	/// <summary>
	/// Holds one card's layout entry parsed from strings; every field goes through int.Parse, so a
	/// null or non-numeric string throws and no partial entry is produced.
	/// </summary>
	public class MapData
	{
		public int x = 0;
		public int y = 0;
		public int z = 0;
		public int value = 0;
		public int obstacle = 0;
		public int obstacledata = 0;
		public int mission = 0;
		public int evert = 0;
		
		public MapData (
			string _x,
			string _y,
			string _z,
			string _value,
			string _obstacle,
			string _obstacledata,
			string _mission,
			string _evert
			)
		{
			x = int.Parse(_x);
			y = int.Parse(_y);
			z = int.Parse(_z);
			value = int.Parse(_value);
			obstacle = int.Parse(_obstacle);
			obstacledata = int.Parse(_obstacledata);
			mission = int.Parse(_mission);
			evert = int.Parse(_evert);
		}
	}
}
