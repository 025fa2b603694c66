/*
 * Shared game enums covering menu screens and steps, block, item, ball, bar and pet kinds,
 * animation phases, shop entries and analytics events. They hold no state or logic, and other code
 * compares and switches on these values. Some enums mark "none" with NULL at -1 and others with
 * NULL at 0. In the first group, a default-initialized field of value 0 reads as the first real
 * member, such as LOADING in GAME_STATE. In the second group it reads as NULL.
 */
namespace Definition_DataType
{
	public enum MENU_STATE
	{
		NULL = -1, 

		TITLE = 0, 
		MAINMENU, 
		SET_GAMEITEM, 
		OPTION, 
		INVITE, 
		MAIL, 

		SHOP, 
		CHARACTER, 
		PET, 
		BUY_GIFT, 
		BUY_RUBY, 
		BUY_GOLD, 

		TREE, 
		TREASURE, 

		GAME, 
	}

	/// <summary>
	/// Unlike MENU_STATE, NULL here is 0, so an unset MENU_STEP reads as NULL.
	/// </summary>
	public enum MENU_STEP
	{
		NULL = 0, 

		TITLE_MODE, 
		TITLE_HELP, 

		MODE_TITLE, 
		MODE_STAGE, 
		HELP_TITLE, 
		STAGE_GAME, 
		STAGE_MODE, 
		GAME_TITLE, 
	}

	//기본 블럭 종류
	public enum BLOCK_KIND
	{
		NULL = 0, 
		NOBREAK, 
		TWOBLOCK, 
		ONEBLOCK, 

		RED ,
		ORANGE, 
		YELLOW, 
		SKY, 
		GREEN, 
		BLUE, 
		DEEPBLU, 
		PURPLE, 

		/// <summary>
		/// NOKIND sits at 50, apart from the colours, which run from RED at 4 to PURPLE at 11.
		/// </summary>
		NOKIND = 50
	}

	public enum GAME_STATE
	{
		NULL = -1, 
		LOADING = 0, 
		SET_STAGE, 

		VIEW_STAGEINFO, 
		READY, 
		GAME, 
		GAMEEND, 
		RETRY, 
		CONTINUE, 
		USE_REVIVAL_ITEM, 

		GAMERESULT, 
		GAMESAVEME, 

		CONTINUE_STAR, 
	}

	public enum ITEM_KIND
	{
		NULL 	= 0, 
		FIRE, 
		GUNE, 
		MAGNETIC, 
		MULTY, 
		LARGE, 
		SMALL, 
		BONUS_5, //공개
		HAMMER,
		COIN,
		HEART_SMALL, 
		HEART_BIG, 
		BONUS_1,  
		BONUS_2, 
		BONUS_3, 
		BONUS_4,
		SPEED,
		BONUS_6, 
		BONUS_7, 
		BONUS_8, 
		COIN_DIA, 
		SHILD, 

		/// <summary>
		/// TOTAL is 10, the same value as HEART_SMALL, so the two compare equal.
		/// </summary>
		TOTAL = 10,
	}

	public enum ADDBALL_TYPE
	{
		ITEM, 
		PET, 
	}

	public enum BALL_STATE
	{
		NORMAL, 
		FIRE, 
	}

	public enum GUNE_STATE
	{
		NULL, 

		START1,
		START2, 
		GUNE, 
		GUNE_FEVER, 
		END
	}

	public enum BAR_STATE
	{
		IDLE, 
		HIT, 
		MOVE, 
		CURRENT, 
	}

	public enum BAR_TYPE
	{
		NORMAL, 
		SMALL, 
		LARGE, 
		DIE, 
		LONG, 
		GUNE, 
		CURRENT, 
		CHANGE, 
	}

	public enum BONUS_EFFECT
	{
		NULL = -1, 
		START, 
		BOMB, 
		SHOWTIME_IN, 
		SHOWTIME_OUT, 
		ANI1, 
		ANI2, 
		ANI3, 
		ANI4, 
		COMPLETE, 
	}

	public enum READY_STATE
	{
		INIT, 
		MOVE1, 
		MOVE2, 
		ANI, 
		COMPLETE, 
	}

	public enum TILE_STATE
	{
		IDLE, 
		ANI, 
	}

	public enum TILE_SPEED_STATE
	{
		FAST, 
		SLOW, 
		STOP, 
	}

	public enum BAOBAB_STATE
	{
		TALL, 
		TIME,
	}

	public enum PET_TYPE
	{
		PET_BUY, 
		PET_LEVELUP
	}

	public enum PET_KIND
	{
		NULL = -1, 

		RABBIT, 
		MOLE, 
		CHICK, 
		BIRD, 
	}

	public enum HATCH_TYPE
	{
		PET_NR, 	//일반 펫
		PET_RS, 	//진화 펫
		PET_SSP, 	//하이브리드 펫

		PET_RANDOM, //원하는 종류의 펫 부화
	}

	public enum PET_STATE
	{
		/// <summary>
		/// INIT is -1, so the default value 0 of an unset PET_STATE is READY1.
		/// </summary>
		INIT = -1, 
		READY1, 
		READY2, 
		IDLE, 
		MOVE, 
		ACTION1, 
		ACTION2, 
		ACTION3, 
		ACTION4, 
	}

	public enum MENUITEM_ICON_TYPE
	{
		_NONE, 
		_BUYITEMBOX, 
		_BEARHUNTER, 
		_LIFE, 
		_STAMINA, 
		_BLOCK, 
		_SKILL, 
		_BOOSTER, 

		/// <summary>
		/// MAX is 8, equal to the count of icon types listed before it.
		/// </summary>
		MAX, 
	}

	public enum MENU_ITEM
	{
		NULL, 
		MAGNETIC, 
		MULTY, 
		FIRE, 
		GUNE, 
	}

	public enum MENU_SKILL
	{
		NULL, 
		STRENGTH, 
		STAMINA, 
		HUNTER, 
		LUCKY, 
		EXP, 
		MAGNETIC, 
		COIN, 
		REVIVAL,  
		ADDBONUS, 
		LAZER, 
		LEVELBONUS, 
		BLOCK, 
	}

//////////////////////////////////////////////////////////////////////
	//Shop
	public enum CHAR_TYPE
	{
		CHAR_BUY, 
		CHAR_LEVELUP, 
	}

	public enum SHOP_ITEM
	{
		/// <summary>
		/// ITEM_NULL is -1, so the items count up from ITEM_HEART at 0 to ITEM_EXP at 15.
		/// </summary>
		ITEM_NULL = -1, 
		ITEM_HEART = 0, 
		ITEM_FIRE, 
		ITEM_STAR, 
		ITEM_INCHWORM, 
		ITEM_MYSTERY, 
		ITEM_SHOWTIME, 
		ITEM_REVIVAL, 
		ITEM_ANGRYHUNTER, 

		PET_1, 
		PET_2, 
		PET_3, 
		PET_4, 

		ITEM_WATERCAN, 
		ITEM_DRINK, 
		ITEM_BAOBAB, 
		ITEM_EXP, 
	}

	public enum SHOP_PET
	{
		PET_BOTTLE = 0, 	
		PET_BEACHBALL, 	
		PET_BRIEFS, 	
		PET_FIREWOOD,		
		PET_HAMSTER, 	
		PET_CAT, 		
		PET_SPADE, 		
		PET_LION,		

		PET_1, 
		PET_POTATO, 		
		PET_MASK, 		
		PET_VITAMIN,		
		PET_WILSON,		

		PET_2,
		PET_3, 
		PET_4, 

		PET_STAR, 		
		PET_SANDGLASS, 		
		PET_TREASURE, 		
		PET_COINBOX, 		
		PET_MAGNET, 

		/// <summary>
		/// MAX is 21, one past PET_MAGNET at 20, and the count includes the PET_1 to PET_4 entries.
		/// </summary>
		MAX,	
	}

	public enum TREASURE_BOX
	{
		BOX_COIN1 = 0, 
		BOX_COIN2, 
		BOX_COIN3, 
		BOX_COIN4, 
		BOX_COIN5, 
		BOX_HEART, 
		BOX_GUNE, 
		BOX_INJECTION, 
		BOX_STAR, 
		BOX_REVIVAL, 
		BOX_MAGNETIC, 
		BOX_FIRE, 
	}

	public enum CHR_KIND 
	{
		MONKEY, 
		PENGUIN, 
		CHICKEN, 
		SQUIRREL, 
		CAT, 
		RABBIT, 
		ANDROID, 
		PANDA,

		/// <summary>
		/// MAX is 8, equal to the count of character kinds listed before it.
		/// </summary>
		MAX, 
	}

	public enum FLURRY_EVENT 
	{
		GAME_START, 
		DAU, 
		GAME_COUNT, 

		ITEM_BUY_BALL_MULTY, 
		ITEM_BUY_GUN, 
		ITEM_BUY_MAGNET, 
		ITEM_BUY_FIRE, 
		ITEM_BUY_HUNTER, 
		ITEM_BUY_WATER, 
		ITEM_BUY_TAURIN, 
		ITEM_BUY_BRICK5, 
		ITEM_BUY_BRICK10, 
		ITEM_BUY_BRICK25, 
		ITEM_BUY_PENGUIN, 
		ITEM_BUY_FIREDAK, 
		ITEM_BUY_RAMJI, 
		ITEM_BUY_CAT, 
		ITEM_BUY_RABBIT, 
		ITEM_BUY_MOLE, 
		ITEM_BUY_BBIYAK, 
		ITEM_BUY_BEEBIRD, 

		/// <summary>
		/// Each use event sits 18 above its matching buy event, for example ITEM_BUY_GUN at 4 and
		/// ITEM_USE_GUN at 22.
		/// </summary>
		ITEM_USE_BALL_MULTI, 
		ITEM_USE_GUN, 
		ITEM_USE_MAGNET, 
		ITEM_USE_FIRE, 
		ITEM_USE_HUNTER, 
		ITEM_USE_WATER, 
		ITEM_USE_TAURIN, 
		ITEM_USE_BRICK5, 
		ITEM_USE_BRICK10, 
		ITEM_USE_BRICK25, 
		ITEM_USE_PENGUIN, 
		ITEM_USE_FIREDAK, 
		ITEM_USE_RAMJI, 
		ITEM_USE_CAT, 
		ITEM_USE_RABBIT, 
		ITEM_USE_MOLE, 
		ITEM_USE_BBIYAK, 
		ITEM_USE_BEEBIRD, 
	}
}
