/*
 * Static session state shared by every game script: currencies, score and combo counters, play
 * time, map and wave levels, item counters, and references to scene components. Counters live in
 * private statics reached through Set, Add and Get methods, while references and flags are public
 * fields. Init resets time scale and pause, measures the screen, then stores an MD5 digest of each
 * of five value groups. Each CheckSum method rebuilds its group's string from the current values
 * and compares it with the stored digest, so it only matches while those values are unchanged
 * since the last matching MakeCheckSum call.
 */
using UnityEngine;

class BaseGame : MonoBehaviour
{
	/// <summary>
	/// Starts as NULL and keeps that value until some caller assigns a real state.
	/// </summary>
	public static Definition_DataType.GAME_STATE game_state = Definition_DataType.GAME_STATE.NULL;

	public static int paddle_Max = 5;

	public static Definition_DataType.GAME_STATE regame_state;

	public static Definition_DataType.GAME_STATE game_next_state;

	public static float timeScale = 1.0f;

	static int playruby;
	/// <summary>
	/// Add methods here and below do no bounds or overflow checks, so negative amounts lower the
	/// total.
	/// </summary>
	public static void SetPlayRuby(int value) { playruby = value; }
	public static void AddPlayRuby(int value) { playruby += value; }
	public static int GetPlayRuby() { return playruby; }

	static int playgold;
	public static void SetPlayGold(int value) { playgold = value; }
	public static void AddPlayGold(int value) { playgold += value; }
	public static int GetPlayGold() { return playgold; }


	static int playscore;
	public static void AddPlayScore(int value)	{ playscore += value;  }
	public static void SetPlayScore(int value)	{ playscore = value;   }
	public static int  GetPlayScore()			{ return playscore ;   }

	static int playscoreBonus;
	public static void AddPlayScoreBonus(int value) {  playscoreBonus += value;  }
	public static void SetPlayScoreBonus(int value) { playscoreBonus = value;   }
	public static int  GetPlayScoreBonus()			{ return playscoreBonus ;   }

	static int playblockbreak;
	public static void AddPlayBlockBreak(int value) { playblockbreak += value; }
	public static void SetPlayBlockBreak(int value) { playblockbreak = value;  }
	public static int  GetPlayBlockBreak()			{ return playblockbreak ;  }

	static int playcomboCount;
	public static void AddPlaycomboCount(int value) { playcomboCount += value;  }
	public static void SetPlaycomboCount(int value) { playcomboCount = value;   }
	public static int  GetPlaycomboCount()			{ return playcomboCount ;   }

	static int playcomboBonus;
	public static void AddPlaycomboBonus(int value) { playcomboBonus += value;  }
	public static void SetPlaycomboBonus(int value) { playcomboBonus = value;   }
	public static int  GetPlaycomboBonus()			{ return playcomboBonus ;   }

	static int playtime;
	public static void AddPlayTime(int value) { playtime += value;  }
	public static void SetPlayTime(int value) { playtime = value;   }
	public static int  GetPlayTime()			{ return playtime ;   }

	static bool isplay_time = false;
	public static void SetISplay_time(bool value) { isplay_time = value; }
	public static bool GetISplay_time() { return isplay_time; }

	public static int playCount;

	public static Rank_panel	rank_panel;
	public static effect_sprite effectsprite;

	/// <summary>
	/// Starts at -1 and is part of the first checksum string, although no setter is shown in this
	/// class.
	/// </summary>
	static int select_pet = -1;

	public static bool isPause = false;
	
	static int loadmaplevel = 1;
	static int playwavelevel = 1;

	public static void AddLoadmaplevel( int value ) { loadmaplevel += value; }
	public static void SetLoadmaplevel( int value ) { loadmaplevel = value; }
	/// <summary>
	/// This getter writes as well as reads: a stored value below 1 is rewritten to 1 before it is
	/// returned. For example, AddLoadmaplevel(-3) from 1 leaves -2, and the next call stores and
	/// returns 1.
	/// </summary>
	public static int  GetLoadmaplevel()		    { 
		if(loadmaplevel<1)
			loadmaplevel=1;
		return loadmaplevel; 
	}
	
	public static void AddPlaywavelevel( int value ) { playwavelevel += value; }
	public static void SetPlaywavelevel( int value ) { playwavelevel = value; }
	/// <summary>
	/// Unlike the map level, the wave level is returned unclamped, so zero or negative values pass
	/// through.
	/// </summary>
	public static int  GetPlaywavelevel()		    { return playwavelevel; }
	
	/// <summary>
	/// Component references stay null until assigned elsewhere, and because they are static, one
	/// assignment serves every caller.
	/// </summary>
	public static GameControl gamecontrol;
	public static WarningWall warningwall;
	public static BoardControl boardcontrol;
	public static bar_script barscript;
	public static menu_loading menuloading;
	public static menu_item menuitem;
	public static pet_script petscript;
	public static combopanel_script combopanelscript;
	public static padgune_script padgunescript ;
	public static lazer_script lazerscript;
	
	static int select_chr;
	static bool isitem_drink = false;
	/// <summary>
	/// Starts at -1 and is covered by the first checksum.
	/// </summary>
	static int fireball_count = -1;
	static int gune_count;
	
	public static int targetCountry = 1795191296;
    public static string targetNick = string.Empty;
	
	public static int mMailCount = 0;
	public static cm_sound sound;

	public static bool bBlockBreak = true;

	public static pet_moving_script petMove;
	
	
	public static int screenSize;
	
	public static int targetScore;		// 원하는 점수 
	
	public static bool isReview = false;
	public static int helper_number = 0;
	


	public static bool useShild = false;
	public static bool inShildTime = false;
	
	public static int useAngryHunter_time;
	
	public static bool useAngryHunter = false;
	
	public static bool bIsReset = false;
	public static bool bIsPayReset = false;
	
	public static int iPlayGameCountforAdmob;
	public static bool openReview;
	
	public static int iShowTimeCount;
	public static int iUseShowTimeItemCount;
	
	public static bool isTestVesion;
	
	public static bool mbTodayGift;
	public static long mlSLTime;
	public static long mlLastGenBlockTime;
	
	// Checksum
	static string checksum;
	/// <summary>
	/// The digests capture the values as they are at this moment, so they must be taken after the
	/// counters hold the values that later checks should match.
	/// </summary>
	public static void Init()
	{
		timeScale = 1.0f;
		isPause = false;
		// the portrait screen's height in ninths of its width: 12 for 4:3, 16 for 16:9, 18 and more for taller
		screenSize = Screen.height * 9 / Screen.width;
		MakeCheckSum();
		MakeCheckSum_1();
		MakeCheckSum_2();
		MakeCheckSum_3();
		MakeCheckSum_4();
	}

	/// <summary>
	/// Appends eight values in a fixed order and with no separator; the bool is written as True or
	/// False.
	/// </summary>
	static void MakeCheckSum()
	{
		System.Text.StringBuilder sCheckSum = new System.Text.StringBuilder();
		sCheckSum.Append( playscoreBonus );
		sCheckSum.Append( playcomboCount );
		sCheckSum.Append( playcomboBonus );
		sCheckSum.Append( playtime );
		sCheckSum.Append( select_pet );
		sCheckSum.Append( isitem_drink );
		sCheckSum.Append( fireball_count );
		sCheckSum.Append( gune_count );

		checksum = Utils.EnDecryption.getMD5( sCheckSum.ToString() );
	}

	/// <summary>
	/// Must append the same fields in the same order as MakeCheckSum, or a match can never succeed.
	/// Any edit to one list must be copied to the other.
	/// </summary>
	static bool CheckSum()
	{
		System.Text.StringBuilder sCheckSum = new System.Text.StringBuilder();
		sCheckSum.Append( playscoreBonus );
		sCheckSum.Append( playcomboCount );
		sCheckSum.Append( playcomboBonus );
		sCheckSum.Append( playtime );
		sCheckSum.Append( select_pet );
		sCheckSum.Append( isitem_drink );
		sCheckSum.Append( fireball_count );
		sCheckSum.Append( gune_count );
	
		// Returns true only when the digest of the rebuilt string equals the stored one.
		if( !Utils.EnDecryption.verifyMD5( sCheckSum.ToString(), checksum) ) {
			return false;
		} else {
			return true;
		}
	}


	static string checksum_1;
	/// <summary>
	/// Covers gold alone, so a gold change can be detected on its own, apart from the other groups.
	/// </summary>
	static void MakeCheckSum_1()
	{
		System.Text.StringBuilder sCheckSum = new System.Text.StringBuilder();
		sCheckSum.Append( playgold );

		checksum_1 = Utils.EnDecryption.getMD5( sCheckSum.ToString() );
	}
	static bool CheckSum_1()
	{
		System.Text.StringBuilder sCheckSum = new System.Text.StringBuilder();
		sCheckSum.Append( playgold );
	
		if( !Utils.EnDecryption.verifyMD5( sCheckSum.ToString(), checksum_1) ) {
			return false;
		} else {
			return true;
		}
	}

	static string checksum_2;
	static void MakeCheckSum_2()
	{
		System.Text.StringBuilder sCheckSum = new System.Text.StringBuilder();
		sCheckSum.Append( playscore );

		checksum_2 = Utils.EnDecryption.getMD5( sCheckSum.ToString() );
	}
	static bool CheckSum_2()
	{
		System.Text.StringBuilder sCheckSum = new System.Text.StringBuilder();
		sCheckSum.Append( playscore );
	
		if( !Utils.EnDecryption.verifyMD5( sCheckSum.ToString(), checksum_2) ) {
			return false;
		} else {
			return true;
		}
	}

	static string checksum_3;
	static void MakeCheckSum_3()
	{
		System.Text.StringBuilder sCheckSum = new System.Text.StringBuilder();
		sCheckSum.Append( playblockbreak );

		checksum_3 = Utils.EnDecryption.getMD5( sCheckSum.ToString() );
	}
	static bool CheckSum_3()
	{
		System.Text.StringBuilder sCheckSum = new System.Text.StringBuilder();
		sCheckSum.Append( playblockbreak );
	
		if( !Utils.EnDecryption.verifyMD5( sCheckSum.ToString(), checksum_3) ) {
			return false;
		} else {
			return true;
		}
	}

	static string checksum_4;
	/// <summary>
	/// select_chr has no setter in this class, so this digest stays valid unless the field changes
	/// some other way.
	/// </summary>
	static void MakeCheckSum_4()
	{
		System.Text.StringBuilder sCheckSum = new System.Text.StringBuilder();
		sCheckSum.Append( select_chr );

		checksum_4 = Utils.EnDecryption.getMD5( sCheckSum.ToString() );
	}
	static bool CheckSum_4()
	{
		System.Text.StringBuilder sCheckSum = new System.Text.StringBuilder();
		sCheckSum.Append( select_chr );
	
		if( !Utils.EnDecryption.verifyMD5( sCheckSum.ToString(), checksum_4) ) {
			return false;
		} else {
			return true;
		}
	}

	static string checksum_5;

	/// <summary>
	/// Setters and Add methods here and above never refresh a digest, so after using them the
	/// matching MakeCheckSum must run again before its CheckSum can pass.
	/// </summary>
	public static void SetISitem_drink( bool value) { isitem_drink = value; }
	public static bool GetISitem_drink() { return isitem_drink; }

	public static void AddFireball_count( int value ) { fireball_count += value; }
    public static void SetFireball_count( int value ) { fireball_count = value; }
    public static int GetFireball_count() { return fireball_count; }
	
	public static void Addgune_count( int value ) {gune_count += value;}
    public static void Setgune_count( int value ) { gune_count = value; }
    public static int Getgune_count() { return gune_count; }

}
