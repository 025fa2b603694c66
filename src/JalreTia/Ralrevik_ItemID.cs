namespace JalreTia
{
	/// <summary>
	/// Each name carries its own number here, _1_COIN 1 to _15_HIGHSCORE_DAY 15, unlike
	/// Ralrevik_ItemType.
	/// </summary>
	public enum Ralrevik_ItemID
	{
		NULL = 0, 

		_1_COIN, 
		_2_RUBY, 
		_3_PADDLE, 

		_4_TREASURE_POINT, 
		_5_ADD_HP, 
		_6_FIRE_BALL, 
		_7_ADD_EXP, 
		_8_INCH_WORM, 
		_9_SUPER_PET, 
		_10_SHOWTIME, 
		_11_REVIVAL, 
		_12_ANGRY_HUNTER, 

		_13_HIGHSCORE, 
		_14_HIGHSCORE_WEEK, 
		_15_HIGHSCORE_DAY, 

		/// <summary>
		/// _MAX is 16, usable as a length indexed by every member including NULL.
		/// </summary>
		_MAX, 
	}
}
