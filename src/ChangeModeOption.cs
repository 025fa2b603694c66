/*
 * Holds one main mode and one sub mode; the constructor sets both fields and does nothing else.
 */
using UnityEngine;

public class ChangeModeOption
{
	public enum MAIN_MODE
	{
		/// <summary>
		/// Because NULL is -1, the following members count up from 0, so MODE_GAME is 3.
		/// </summary>
		NULL = -1,
		MODE_RESET,
		MODE_LOGIN,
		MODE_TITLE,
		MODE_GAME,
	}
	
	public enum SUB_MODE
	{
		/// <summary>
		/// SUBMODE_MAINMENU is 0 and SUBMODE_GAMEITEM_PANNEL is 10.
		/// </summary>
		NULL = -1,
		SUBMODE_MAINMENU,
		SUBMODE_RUBY_PANNEL,
		SUBMODE_GOLD_PANNEL,
		SUBMODE_MAIL_PANNEL,
		SUBMODE_OPTION_PANNEL,
		SUBMODE_TREASURE_PANNEL,
		SUBMODE_PAD_PANNEL,
		SUBMODE_INVITE_PANNEL,
		SUBMODE_CHARACTER_PANNEL,
		SUBMODE_PET_PANNEL,
		SUBMODE_GAMEITEM_PANNEL,
	}
	
	public MAIN_MODE	mMainMode;
	public SUB_MODE		mSubMode;
	
	public ChangeModeOption(MAIN_MODE mainMode, SUB_MODE subMode)
	{
		mMainMode = mainMode;
		mSubMode = subMode;
	}
}
