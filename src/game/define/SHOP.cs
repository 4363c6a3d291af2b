/*
 * Holds the store tables as public static arrays that are read by index. Entries at the same index
 * across a group's PRICE, IID and VALUE or SALE_PRICE arrays describe one product, so arrays in a
 * group must keep the same length and order. For example, coin store index 1 has price 59, value
 * 80000 and IID 2. Index constants and on-sale or purchased flag arrays sit alongside the tables.
 */
using UnityEngine;
using game.define;

namespace game.define
{
	public class SHOP : MonoBehaviour 
	{
		/// <summary>
		/// Four unlock levels, the last of which is 0.
		/// </summary>
		public static int[] ITEM_UNLOCK_LEVEL = new int[]{ 4, 13, 24, 0};

		public static int[] COINSTORE_PRICE = new int[] { 9, 59, 399 };
		public static int[] COINSTORE_VALUE = new int[] { 10500, 80000, 665000 };
		public static int[] COINSTORE_IID   = new int[] {  1,  2,  3 };

		public static int[] LIFESTORE_PRICE = new int[] {2, 6 , 8,  59, 99,  499 };
		public static int[] LIFESTORE_IID   = new int[] {1, 2 , 3,  4,  5 ,  6 };

		/// <summary>
		/// The first six entries match LIFESTORE exactly. Three more follow, with prices 8, 14 and
		/// 25 and IIDs 7 to 9.
		/// </summary>
		public static int[] LIFESTORE_UPDATE_PRICE = new int[] {2, 6 , 8,  59, 99,  499,  8,14,25 };
		public static int[] LIFESTORE_UPDATE_IID   = new int[] {1, 2 , 3,  4,  5 ,  6 ,    7, 8, 9 };

		public static int[] PETESSTORE_PRICE = new int[] {199, 199,  59,  99, 159,  99 };
		/// <summary>
		/// Each sale price is below the regular price at the same index, for example 44 against 59
		/// at index 2.
		/// </summary>
		public static int[] PETESSTORE_SALE_PRICE = new int[] {99, 99,  44,  49, 79,  66 };
		public static int[] PETESSTORE_IID   = new int[]   { 13,  8,   9,  10,  11,  12 };

		public static int[] ITEM_PRICE = new int[] { 9, 19, 19, 19, 29 };
		public static int[] ITEM_IID   = new int[] { 1, 2, 3, 4, 5 };
		
		public static int[] INGAME_ITEM_UNLOCK_LEVEL = new int[] { 6, 16, 27 };
		/// <summary>
		/// Price and IID have six entries each, but the unlock levels and counts cover only the
		/// first three.
		/// </summary>
		public static int[] INGAME_ITEM_PRICE = new int[] {19, 29, 39, 4, 8, 3};
		public static int[] INGAME_ITEM_IID   = new int[] {   5,  6,  7, 14, 15  , 16 };
		public static int[] INGAME_ITEM_COUNT = new int[] {   3,  3,  3 };
		
		public static int DAILY_COIN_CARD_PRICE = 2;
		
		public static bool MORE_ENERGY_ON = false;
		public static bool ONEDAY_ENERGY_ON = false;
		public static bool INFINITE_ENERGY_ON = false;
		
		/// <summary>
		/// Six-slot arrays that start all false or all zero.
		/// </summary>
		public static bool[] SHOP_PURCHASED = new bool[6];

		public static bool[] SHOP_ONSALE = new bool[6];
		public static int[] SHOP_SALE_PRICE = new int[6];
		
		/// <summary>
		/// These index constants run from 0 to 5, matching the six slots of the arrays above.
		/// </summary>
		public static int HOLD_PLUS = 0;
		public static int HIGHLIGHT  = 1;
		public static int LIFEUP     = 2;
		public static int COINUP     = 3;
		public static int FLIP  = 4;
		public static int SCOREUP = 5;
		
		/// <summary>
		/// HAMMER, WAND and MAGNET use 0, 1 and 2, the same numbering that the buyitemIdx comment
		/// in GLOBAL_SM gives.
		/// </summary>
		public static int HAMMER = 0;
		public static int WAND   = 1;
		public static int MAGNET  = 2;

		public static bool[] LIFE_ONSALE = new bool[6];
		public static int[] LIFE_SALE_PRICE = new int[6];

		/// <summary>
		/// Nine slots, one for each LIFESTORE_UPDATE entry.
		/// </summary>
		public static bool[] LIFE_UPDATE_ONSALE = new bool[9];
	}
}
