/*
 * Singleton that runs ranking requests to the game server and keeps their results for the UI. Most
 * requests follow one pattern: a send method increments Count and issues a packet. Its handler
 * resends on a null packet or an error code until Count passes 5, then reports through the base
 * class callback, or null for GetMyRank. StartSetRank chains two requests, posting the score and
 * then the weekly hero, pet and level, each with its own retry budget. Results land in
 * WorldrankData, AllTotalRank, myRank and the remaining-time fields read by RemainTimeUpdate.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Aunp.Base;
using Aunp.Data;
using Aunp.Packet;
using JalreTia;
using Utils;

public class UserRank : Base
{
	public const int Rank_ID = 1;
	public const int Rank_ID_PREWEEK = 2;
	public const int Rank_ID_HIGH = 3;
	public DateTime time;
	int m_rankPoint;
	string m_strhero;
	string m_strpet;
	int m_nlv;

	/// <summary>
	/// WorldRank keys entries from 1 by their position in the reply, and SendRankInfo reads them as
	/// WorldrankData[i+1]; ALLRestRank instead keys by each entry's rank.
	/// </summary>
	public Dictionary<int, Aunp.Data.Rank> WorldrankData = new Dictionary<int, Aunp.Data.Rank> ();	
	public Dictionary<int, Aunp.Data.Rank> NationalrankData = new Dictionary<int, Aunp.Data.Rank> ();
	/// <summary>
	/// Keyed by the auth seq of each ranked user and filled asynchronously by SendRankInfo.
	/// </summary>
	public Dictionary<string, stRankInfo> WorldrankUserInfo = new Dictionary<string, stRankInfo> ();

	public int AllTotalRank = 0;
	public Aunp.Data.Rank myRank = null;


	public delegate void onCallBackRankResult (Aunp.Data.Rank info);
	
	onCallBackRankResult callBackRank;
	
	
	// 랭크 관련 변수들.
	protected static UserRank _instance = null;
	public int TotalRank{
		set;
		get;
	}
	/// <summary>
	/// Created lazily on first access; every caller shares this one instance and its fields.
	/// </summary>
	public static UserRank Instance {
		get {
			if (_instance == null) {
				_instance = new UserRank ();
				if (_instance == null) {
					Utils.Log.t("GameFriends is null.");
				}
			}
			return _instance;
		}
	}
	
	public void GetAllRank(onCallBackBaseResult func, GameObject loadicon)
	{
		Count = 0;
		Connect (func, loadicon);
		sendWorldRank ();
	}
	
	void sendWorldRank()
	{
		Count++;
		RalrevikPacket.Instance.sendGetRankALL (WorldRank, 1, 0, 50, true);
	}
	
	void WorldRank(BasePacket packet)
	{
		int errorCode = 0;
		Utils.Log.t ("UserRank class RankPoint");
		if (packet != null) {			
			errorCode = packet.getError ();
			if (errorCode != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR) {
				// Count is 1 after the first send, so up to six attempts are made before the error
				// code is reported; for example, the sixth failure sees Count 6 and stops.
				if(Count > 5)
				{
					CallBackFunc(errorCode);
				}
				else
				{
					sendWorldRank();
				}
				return;
			}			
		}else{
			if(Count > 5)
			{
				CallBackFunc(-1);
			}
			else
			{
				sendWorldRank();
			}
			return;
		}
		
		Aunp.Packet.RankInfoPacket pk = (Aunp.Packet.RankInfoPacket)packet;
		AllTotalRank = pk.getRankMaxCount();
		
		WorldrankData.Clear ();
		for(int i=0; i < pk.getItemCount(); i++)
		{
			Aunp.Data.Rank info = pk.getResult(i);
			WorldrankData.Add(i + 1, info);

		}	
		Instance.time = DateTime.Now;
		Utils.Log.t("UserRank.Instance.time = " + Instance.time);
		CallBackFunc (errorCode);
	}
	
	void sendALLRestRank()
	{
		Count++;
		// Uses the current entry count and AllTotalRank as its last numeric arguments, so it needs
		// WorldRank's results first.
		RalrevikPacket.Instance.sendGetRankALL (ALLRestRank, 1, WorldrankData.Count, AllTotalRank, true);
	}
	
	void ALLRestRank(BasePacket packet)
	{
		int errorCode = 0;
		Utils.Log.t ("UserRank class RankPoint");
		if (packet != null) {			
			errorCode = packet.getError ();
			if (errorCode != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR) {
				if(Count > 5)
				{
					CallBackFunc(errorCode);
				}
				else
				{
					sendALLRestRank();
				}
				return;
			}			
		}else{
			if(Count > 5)
			{
				CallBackFunc(-1);
			}
			else
			{
				sendALLRestRank();
			}
			return;
		}
		
		Aunp.Packet.RankInfoPacket pk = (Aunp.Packet.RankInfoPacket)packet;
		AllTotalRank = pk.getRankMaxCount();
		
		for(int i=0; i < pk.getItemCount(); i++)
		{
			Aunp.Data.Rank info = pk.getResult(i);
			WorldrankData.Add(info.getRank(), info);
		}
	}
	
	
	void SendRankInfo()
	{
		WorldrankUserInfo.Clear ();
		
		// Sends one request per stored entry. Replies arrive independently, and each adds the
		// user-type objects it contains under that reply's auth seq.
		for (int i = 0; i < WorldrankData.Count; i++)
		{
			RalrevikPacket.Instance.sendUserObjectInfo((result) => {
				if (result != null && result.getError () == (int)Ralrevik_Error.E_SUCCESS_NON_ERROR) {
					Aunp.Packet.ObjectInfoPacket pk = (Aunp.Packet.ObjectInfoPacket)result;
					string authKey = pk.getAuthSeq();
					
					for (int j = 0; j < pk.getItemCount(); j++) {
						Aunp.Data.ObjectInfo info = pk.getResult(j);	
						if(info.getmObjectType() == (int)Ralrevik_ObjectType._1_USER)
						{
					
							stRankInfo rankinfo = new stRankInfo(info.getDataToInt("week_lv"), 
						                                     Util_Game.ConvertType(info.getDataToString("week_hero")),
						                                     Util_Game.ConvertType(info.getDataToString("week_pet")),
						                                     info.getDataToString("countrycode"));
							
							WorldrankUserInfo.Add(authKey, rankinfo);			
						}
					}					
				}
			}, WorldrankData[i+1].getAuthseq());
		}
	}


	// 랭킹 스코어 세팅
	public void StartSetRank(onCallBackBaseResult func, GameObject loadicon,int point ,string hero, string pet, int lv)
	{
		Count = 0;
		Utils.Log.t ("UserRank class StartSetRank : point = " + point);
		m_strhero = hero;
		m_strpet = pet;
		m_nlv = lv;
		m_rankPoint = point;

		Connect (func, loadicon);

		sendRankPoint ();

	}

	void sendRankPoint()
	{
		Count++;
		RalrevikPacket.Instance.sendRankPoint (RankPoint, 1, m_rankPoint);
	}

	void RankPoint(BasePacket packet)
	{
		int errorCode = 0;
		Utils.Log.t ("UserRank class RankPoint");
		if (packet != null) {			
			errorCode = packet.getError ();
			if (errorCode != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR) {
				if(Count > 5)
				{
					CallBackFunc(errorCode);
				}
				else
				{
					sendRankPoint();
				}
				return;
			}			
		}else{
			if(Count > 5)
			{
				CallBackFunc(-1);
			}
			else
			{
				sendRankPoint();
			}
			return;
		}

		// Count is reset before the second step so the weekly object edit gets its own six
		// attempts.
		Count = 0;
		sendRankWeekObject ();
	}

	void sendRankWeekObject()
	{
		Count++;
		RalrevikPacket.Instance.sendWeekRankObjectEdit (RankWeekObject, m_strhero, m_strpet, m_nlv);
	}

	void RankWeekObject(BasePacket packet)
	{
		int errorCode = 0;
		Utils.Log.t ("UserRank class RankWeekObject");
		if (packet != null) {			
			errorCode = packet.getError ();
			if (errorCode != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR) {
				if(Count > 5)
				{
					CallBackFunc(errorCode);
				}
				else
				{
					sendRankWeekObject();
				}
				return;
			}			
		}else{
			if(Count > 5)
			{
				CallBackFunc(-1);
			}
			else
			{
				sendRankWeekObject();
			}
			return;
		}
		
		Count = 0;
		// The caller's callback fires only after both the score and the weekly object succeed, or
		// when either step gives up.
		CallBackFunc (errorCode);
	}	
	




	// 자기 위치를 얻어 온다.
	public void GetMyRank(onCallBackRankResult func)
	{
		Count = 0;
		// Unlike the other requests, no Connect call is made here; the outcome goes only to this
		// stored callback.
		callBackRank = func;
		sendMyRank ();
	}
	
	void sendMyRank()
	{
		Count++;
		RalrevikPacket.Instance.sendGetMyRank (MyRank, 1, true);
	}
	
	void MyRank(BasePacket packet)
	{
		int errorCode = 0;
		Utils.Log.t ("UserRank class MyRank");
		if (packet != null) {			
			errorCode = packet.getError ();
			if (errorCode != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR) {
				if(Count > 5)
				{
					callBackRank( null );
				}
				else
				{
					sendMyRank();
				}
				return;
			}			
		}else{
			if(Count > 5)
			{
				callBackRank( null );
			}
			else
			{
				sendMyRank();
			}
			return;
		}

		RankInfoPacket pk = packet as RankInfoPacket;

		Rank info = pk.getResult(0);
		// The first result is kept in myRank as well as handed to the caller.
		myRank = info;

		callBackRank( info );
	}

	// 기간제 타임을 위한 얻어 온다.
	long remaintime;
	float lasttime;
	public void RankRemainTime(onCallBackBaseResult func, GameObject loadicon)
	{
		Count = 0;
		Utils.Log.t ("UserRank class RankRemainTime");
		Connect (func, loadicon);
		sendRankRemainTime ();
	}
	
	void sendRankRemainTime()
	{
		Count++;
		RalrevikPacket.Instance.sendRankinitTime (callBackRankinitTime, 1);
	}
	
	void callBackRankinitTime(BasePacket packet)
	{
		int errorCode = 0;
		Utils.Log.t ("UserRank class callBackRankinitTime");
		if (packet != null) {			
			errorCode = packet.getError ();
			if (errorCode != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR) {
				if(Count > 5)
				{
					CallBackFunc(errorCode);
				}
				else
				{
					sendRankRemainTime();
				}
				return;
			}			
		}else{
			if(Count > 5)
			{
				CallBackFunc(-1);
			}
			else
			{
				sendRankRemainTime();
			}
			return;
		}
		
		Count = 0;

		RankExtraPacket pk = (RankExtraPacket)packet;
		if( pk.getItemCount() > 0 )
		{
			Aunp.Data.RankExtra info = pk.getResult(0);

			// Only a category 1 entry sets the countdown; lasttime anchors it to Time.time so
			// RemainTimeUpdate can subtract elapsed time.
			if(info.getCategory() == 1)
			{
				remaintime = info.getLongValue();		
				lasttime = Time.time;
			}
		}
		// The callback runs after remaintime is set, so a caller may show RemainTimeUpdate in it.
		CallBackFunc (errorCode);
	}

	public string RemainTimeUpdate()
	{
		if(remaintime > 0)
		{
			// remaintime is in milliseconds and drops by the seconds elapsed since the last call;
			// with 90,000,000 left and 2 s passed it becomes 89,998,000.
			remaintime = remaintime - (long)((Time.time - lasttime) * 1000);
			lasttime = Time.time;

			string[] parts = Aunp.Utils.TimeUtils.getMillsToTime(remaintime).Split(' ');

			// The first space-separated token of the formatted time is read as a day count. A
			// positive value returns e.g. "3 Day"; otherwise the second token is returned.
			if(int.Parse(parts[0]) > 0)
			{
				return int.Parse(parts[0]) + " Day";
			}

			return parts[1];
		}

		// Also returned once the countdown reaches zero or below, since no further subtraction
		// happens then.
		return "0";
	}





}
