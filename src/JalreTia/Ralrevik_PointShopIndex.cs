/*
 * Point shop entries are numbered 1 to 5, with NULL at 0 and _MAX at 6.
 */
namespace JalreTia
{
	public enum Ralrevik_PointShopIndex
	{
		NULL = 0, 

		_1_Coin, 
		_2_Paddle, 

		_3_Hero, 
		_4_Pet, 
		_5_ACCESSORY, 

		_MAX, 
	}
}
