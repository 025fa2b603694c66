/*
 * Item type groups in which members share values: _1 to _3 are 1, _4 to _12 are 2, and _13 to _15
 * are 3. _16_CHARGE_ITEMID is 100 and _17_RANK_ITEMID follows at 101, so _2_RUBY compares equal to
 * _1_COIN.
 */
namespace JalreTia
{
	public enum Ralrevik_ItemType
	{
		NULL = 0, 

		_1_COIN = 1, 
		_2_RUBY = 1, 
		_3_PADDLE = 1, 

		_4_TREASURE_POINT = 2, 
		_5_ADD_HP = 2, 
		_6_FIRE_BALL = 2, 
		_7_ADD_EXP = 2, 
		_8_INCH_WORM = 2, 
		_9_SUPER_PET = 2, 
		_10_SHOWTIME = 2, 
		_11_REVIVAL = 2, 
		_12_ANGRY_HUNTER = 2, 

		_13_HIGHSCORE = 3, 
		_14_HIGHSCORE_WEEK = 3, 
		_15_HIGHSCORE_DAY = 3, 

		_16_CHARGE_ITEMID = 100,
		_17_RANK_ITEMID,  
	}
}
