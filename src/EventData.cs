/*
 * Requests event information from the game server and claims event rewards through
 * JalreTia.RalrevikPacket, using one lazily created instance. Each public method calls Connect
 * with the caller's callback and loading icon, resets Count and starts a send method. That
 * method's callback sends the same request again after a failed or null packet until Count passes
 * 5, and then passes the error to CallBackFunc. A reward claim sends an event id and, once the
 * server accepts it, refreshes the item list through sendItemInfo before reporting. The invite
 * claim first raises invite_num and may set a milestone flag. Count, m_nEventID and m_nInviteFlag
 * are shared by all of these chains.
 */
using UnityEngine;
using System.Collections;

public class EventData : Base
{
	/// <summary>
	/// Created on the first read of Instance and returned on every later read.
	/// </summary>
	static EventData _instance;

	/// <summary>
	/// Event id that sendEventResult sends for the daily, invite, level-up and rank claims. It is
	/// set before the first send, so every retry sends the same id again.
	/// </summary>
	int m_nEventID;
	// the invite milestone (10, 20, 40) whose flag is being set; 0 while invite_num is
	int m_nInviteFlag;
// 이벤트 목록
	private static int _EVENT_DAY = 7;
	private static int _EVENT_LEVELUP = 8;
	/// <summary>
	/// Invite ids 140, 141 and 142 belong to the invite_num milestones 10, 20 and 40. Id 143 is
	/// claimed for any other invite_num.
	/// </summary>
	private static int _EVENT_INVITE_1 = 140;
	private static int _EVENT_INVITE_2 = 141;
	private static int _EVENT_INVITE_3 = 142;
	private static int _EVENT_INVITE_4 = 143;
	private static int _EVENT_RANK_1 = 9;		// 9, 10, 11, 12
	private static int _EVENT_ADS = 14;

	/// <summary>
	/// Holds one entry per item of the last successful event-info response.
	/// </summary>
	public System.Collections.ArrayList m_ArrEventData = new System.Collections.ArrayList();
	/// <summary>
	/// Holds the FileInfo entries of the last notice-file response.
	/// </summary>
	public System.Collections.ArrayList m_ArrNotiFile = new  System.Collections.ArrayList();

	public static EventData Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new EventData();
				if (_instance == null)
				{
					Utils.Log.t("EventData is null.");
				}
			}
			return _instance;
		}
	}

	/******************************************************************************
	 * 유저 이벤트 정보
	 **************************************************/
	public void GetEventDataList(onCallBackBaseResult func, GameObject loadicon)
	{
		// Count is reset before the first send. Each send adds one, and the callback gives up once
		// Count is above 5, so at most six requests go out.
		Count = 0;
		Connect(func, loadicon);
		sendGetEventDataList();
	}
	void sendGetEventDataList()
	{
		Count++;
		JalreTia.RalrevikPacket.Instance.sendEventInfos(new JalreTia.RalrevikPacket.onGameRalrevikResultPacket(callbackGetEventDataList));
	}
	private void callbackGetEventDataList(Aunp.Base.BasePacket packet)
	{
		int result = 0;
		Utils.Log.t("EventData class callbackGetEventDataList");
		// Either failure path gives up only on the sixth failure, when Count is 6 and so above 5.
		// Until then it sends the request again. A non-success packet reports its error code, and
		// a null packet reports -1. The other callbacks in this class follow the same rule.
		if(packet != null)
		{
			result = packet.getError();
			if(result != (int)JalreTia.Ralrevik_Error.E_SUCCESS_NON_ERROR)
			{
				if(Count > 5)
				{
					CallBackFunc(result);
				}
				else
				{
					sendGetEventDataList();
				}
				return;
			}
		}
		else
		{
			if(Count > 5)
			{
				CallBackFunc(-1);
			}
			else
			{
				sendGetEventDataList();
			}
			return;
		}
		Count = 0;

		Aunp.Packet.EventInfosPacket rePacket = (Aunp.Packet.EventInfosPacket)packet;
		// The list is cleared only after a successful response, so a failed fetch leaves the
		// earlier list in place.
		m_ArrEventData.Clear ();
		for (int i = 0; i < rePacket.getItemCount(); i++) {
			m_ArrEventData.Add(rePacket.getResult(i));
			Utils.Log.t (" m_ArrEventData[" + i + "] = " + m_ArrEventData [i]);
		}
		
		CallBackFunc(result);
	}
	
	/// <summary>
	/// This is the last step of every reward claim. After the server accepts the claim, it fetches
	/// the item list so that SaveLoad is updated before the caller is told.
	/// </summary>
	void sendItemInfo()
	{
		Count++;
		JalreTia.RalrevikPacket.Instance.sendItemInfoPacket(new JalreTia.RalrevikPacket.onGameRalrevikResultPacket(ItemInfo));
	}
	
	private void ItemInfo(Aunp.Base.BasePacket packet)
	{
		int result = 0;
		Utils.Log.t("EventData class ItemInfo");
		if(packet != null)
		{
			result = packet.getError();
			if(result != (int)JalreTia.Ralrevik_Error.E_SUCCESS_NON_ERROR)
			{
				if(Count > 5)
				{
					CallBackFunc(result);
				}
				else
				{
					sendItemInfo();
				}
				return;
			}
		}
		else
		{
			if(Count > 5)
			{
				CallBackFunc(-1);
			}
			else
			{
				sendItemInfo();
			}
			return;
		}
		Count = 0;
		
		// The reply is cast directly to ItemsInfoPacket and stored in SaveLoad before the caller's
		// callback runs.
		SaveLoad.instance.SetItem_packet((Aunp.Packet.ItemsInfoPacket)packet);
		CallBackFunc(result);
	}
	
	/******************************************************************************
	 * 일일 이벤트 보상 받기
	 **************************************************/
	public void GetDailyEventIndemnity(onCallBackBaseResult func, GameObject loadicon)
	{
		Connect(func, loadicon);
		m_nEventID = _EVENT_DAY;
		Count = 0;
		sendGetDailyEventIndemnity();
	}
	void sendGetDailyEventIndemnity()
	{
		Count++;
		JalreTia.RalrevikPacket.Instance.sendEventResult(new JalreTia.RalrevikPacket.onGameRalrevikResultPacket(callbackGetDailyEventIndemnity), m_nEventID);
	}
	private void callbackGetDailyEventIndemnity(Aunp.Base.BasePacket packet)
	{
		int result = 0;
		Utils.Log.t("EventData class callbackGetEventIndemnity");
		if(packet != null)
		{
			result = packet.getError();
			if(result != (int)JalreTia.Ralrevik_Error.E_SUCCESS_NON_ERROR)
			{
				if(Count > 5)
				{
					CallBackFunc(result);
				}
				else
				{
					sendGetDailyEventIndemnity();
				}
				return;
			}
		}
		else
		{
			if(Count > 5)
			{
				CallBackFunc(-1);
			}
			else
			{
				sendGetDailyEventIndemnity();
			}
			return;
		}
		// Count is cleared so the item fetch that follows gets its own six attempts. The caller's
		// callback runs from ItemInfo, not from here.
		Count = 0;
		sendItemInfo();
	}

	/******************************************************************************
	 * 초대 이벤트 보상
	 **************************************************/
	public void GetInvitePerEventIndemnity(onCallBackBaseResult func, GameObject loadicon)
	{
		// The chain raises invite_num by one and reads the user object again. It then either
		// claims the matching invite reward, or first sets that milestone's flag and reads the
		// object again. Example: a cached invite_num of 9 is written as 10. If invite_10 is not 1,
		// it is set to 1 and the object is read again; once invite_10 reads 1, event 140 is
		// claimed.
		Connect(func, loadicon);
		Count = 0;
		// A value of 0 makes sendUserSaveDataInviteEdit send the invite_num edit. Without this
		// reset, a flag left from an earlier call would make retries send a flag edit instead.
		m_nInviteFlag = 0;
		sendUserSaveDataInviteEdit ();
	}
	void sendUserSaveDataInviteEdit()
	{
		// a failed flag edit is sent again as the flag, not as one more invite
		if(m_nInviteFlag > 0)
		{
			sendUserSaveDataInviteEdit(m_nInviteFlag);
			return;
		}
		Count++;
		// The new value is the invite_num held in m_ObjUserSaveData plus one, and it is read again
		// on each attempt.
		JalreTia.RalrevikPacket.Instance.sendObjectEdit(new JalreTia.RalrevikPacket.onGameRalrevikResultPacket(callbackUserSaveDataInviteEdit), (int)JalreTia.Ralrevik_ObjectType._1_USER, "UserSaveData" , "invite_num" , JalreTia.RalrevikPacket.Instance.m_ObjUserSaveData.getDataToInt("invite_num") + 1);
	}
	private void callbackUserSaveDataInviteEdit(Aunp.Base.BasePacket packet)
	{
		int result = 0;
		Utils.Log.t("EventData class callbackGetEventIndemnity");
		if(packet != null)
		{
			result = packet.getError();
			if(result != (int)JalreTia.Ralrevik_Error.E_SUCCESS_NON_ERROR)
			{
				if(Count > 5)
				{
					CallBackFunc(result);
				}
				else
				{
					sendUserSaveDataInviteEdit();
				}
				return;
			}
		}
		else
		{
			if(Count > 5)
			{
				CallBackFunc(-1);
			}
			else
			{
				sendUserSaveDataInviteEdit();
			}
			return;
		}
		Count = 0;

		// The invite_num edit and the milestone flag edit both end up here, so a success of either
		// one leads to reading the user object again.
		sendObjectInfo ();
	}

	/// <summary>
	/// Requests the user's object info for AUTHSEQ. callbackObjectInfo then picks the next step
	/// from invite_num and the milestone flags in m_ObjUserSaveData.
	/// </summary>
	void sendObjectInfo()
	{
		Count++;
		JalreTia.RalrevikPacket.Instance.sendUserObjectInfo(new JalreTia.RalrevikPacket.onGameRalrevikResultPacket(callbackObjectInfo) , JalreTia.RalrevikPacket.Instance.AUTHSEQ);
	}
	private void callbackObjectInfo(Aunp.Base.BasePacket packet)
	{
		int result = 0;
		Utils.Log.t("PetData class callbackObjectInfo ");
		if(packet != null)
		{
			result = packet.getError();
			if(result != (int)JalreTia.Ralrevik_Error.E_SUCCESS_NON_ERROR)
			{
				if(Count > 5)
				{
					CallBackFunc(result);
				}
				else
				{
					sendObjectInfo();
				}
				return;
			}
		}
		else
		{
			if(Count > 5)
			{
				CallBackFunc(-1);
			}
			else
			{
				sendObjectInfo();
			}
			return;
		}
		Count = 0;

		// Only the exact values 10, 20 and 40 count as milestones. For example, an invite_num of
		// 15 or 41 falls through to the last branch and claims 143.
		if(JalreTia.RalrevikPacket.Instance.m_ObjUserSaveData.getDataToInt("invite_num") == 10) 
		{
			if(JalreTia.RalrevikPacket.Instance.m_ObjUserSaveData.getDataToInt("invite_10") == 1)
			{
				m_nEventID = _EVENT_INVITE_1;
				sendGetInviteEventIndemnity();
			}
			else
			{
				// The flag is not yet 1, so it is set first. The chain then returns here through
				// callbackUserSaveDataInviteEdit and sendObjectInfo.
				sendUserSaveDataInviteEdit(10);
			}
		}
		else if(JalreTia.RalrevikPacket.Instance.m_ObjUserSaveData.getDataToInt("invite_num") == 20) 
		{
			if(JalreTia.RalrevikPacket.Instance.m_ObjUserSaveData.getDataToInt("invite_20") == 1)
			{
				m_nEventID = _EVENT_INVITE_2;
				sendGetInviteEventIndemnity();
			}
			else
			{
				sendUserSaveDataInviteEdit(20);
			}
		}
		else if(JalreTia.RalrevikPacket.Instance.m_ObjUserSaveData.getDataToInt("invite_num") == 40) 
		{
			if(JalreTia.RalrevikPacket.Instance.m_ObjUserSaveData.getDataToInt("invite_40") == 1)
			{
				m_nEventID = _EVENT_INVITE_3;
				sendGetInviteEventIndemnity();
			}
			else
			{
				sendUserSaveDataInviteEdit(40);
			}
		}
		else
		{
			m_nEventID = _EVENT_INVITE_4;
			sendGetInviteEventIndemnity();
		}
	}

	/// <summary>
	/// Stores num in m_nInviteFlag so that a failed attempt is retried as the same flag edit. Count
	/// is raised here, once per attempt, because the overload without arguments returns before its
	/// own increment when it hands off to this one.
	/// </summary>
	void sendUserSaveDataInviteEdit( int num )
	{
		m_nInviteFlag = num;
		if (num == 10) {
			JalreTia.RalrevikPacket.Instance.sendObjectEdit (new JalreTia.RalrevikPacket.onGameRalrevikResultPacket (callbackUserSaveDataInviteEdit), (int)JalreTia.Ralrevik_ObjectType._1_USER, "UserSaveData", "invite_10", 1);
		} else if (num == 20) {
			JalreTia.RalrevikPacket.Instance.sendObjectEdit (new JalreTia.RalrevikPacket.onGameRalrevikResultPacket (callbackUserSaveDataInviteEdit), (int)JalreTia.Ralrevik_ObjectType._1_USER, "UserSaveData", "invite_20", 1);
		} else if (num == 40) {
			JalreTia.RalrevikPacket.Instance.sendObjectEdit (new JalreTia.RalrevikPacket.onGameRalrevikResultPacket (callbackUserSaveDataInviteEdit), (int)JalreTia.Ralrevik_ObjectType._1_USER, "UserSaveData", "invite_40", 1);
		}
		Count++;
	}

	void sendGetInviteEventIndemnity()
	{
		Count++;
		JalreTia.RalrevikPacket.Instance.sendEventResult(new JalreTia.RalrevikPacket.onGameRalrevikResultPacket(callbackGetInviteEventIndemnity), m_nEventID);
	}
	private void callbackGetInviteEventIndemnity(Aunp.Base.BasePacket packet)
	{
		int result = 0;
		Utils.Log.t("EventData class callbackGetEventIndemnity");
		if(packet != null)
		{
			result = packet.getError();
			if(result != (int)JalreTia.Ralrevik_Error.E_SUCCESS_NON_ERROR)
			{
				if(Count > 5)
				{
					CallBackFunc(result);
				}
				else
				{
					sendGetInviteEventIndemnity();
				}
				return;
			}
		}
		else
		{
			if(Count > 5)
			{
				CallBackFunc(-1);
			}
			else
			{
				sendGetInviteEventIndemnity();
			}
			return;
		}
		Count = 0;
		sendItemInfo();
	}

	
	/******************************************************************************
	 * 레벨업 이벤트 보상
	 **************************************************/
	public void GetLevelUpEventIndemnity(onCallBackBaseResult func, GameObject loadicon, int level)
	{
		Connect(func, loadicon);
		m_nEventID = _EVENT_LEVELUP;
		Count = 0;
		sendGetLevelUpEventIndemnity();
	}
	void sendGetLevelUpEventIndemnity()
	{
		Count++;
		JalreTia.RalrevikPacket.Instance.sendEventResult(new JalreTia.RalrevikPacket.onGameRalrevikResultPacket(callbackGetLevelUpEventIndemnity), m_nEventID);
	}
	private void callbackGetLevelUpEventIndemnity(Aunp.Base.BasePacket packet)
	{
		int result = 0;
		Utils.Log.t("EventData class callbackGetEventIndemnity");
		if(packet != null)
		{
			result = packet.getError();
			if(result != (int)JalreTia.Ralrevik_Error.E_SUCCESS_NON_ERROR)
			{
				if(Count > 5)
				{
					CallBackFunc(result);
				}
				else
				{
					sendGetLevelUpEventIndemnity();
				}
				return;
			}
		}
		else
		{
			if(Count > 5)
			{
				CallBackFunc(-1);
			}
			else
			{
				sendGetLevelUpEventIndemnity();
			}
			return;
		}
		Count = 0;
		sendItemInfo();
	}

	/******************************************************************************
	 * 랭킹 이벤트 보상
	 **************************************************/
	public void GetRankEventIndemnity(onCallBackBaseResult func, GameObject loadicon, int rank)
	{
		Connect(func, loadicon);
		// Ranks 1, 2 and 3 map to ids 9, 10 and 11. Any rank of 4 or more maps to 12.
		if(rank < 4) 
		{
			m_nEventID = _EVENT_RANK_1 + rank -1;
		}
		else
		{
			m_nEventID = _EVENT_RANK_1 + 3;
		}
		Count = 0;
		sendGetRankEventIndemnity();
	}
	void sendGetRankEventIndemnity()
	{
		Count++;
		JalreTia.RalrevikPacket.Instance.sendEventResult(new JalreTia.RalrevikPacket.onGameRalrevikResultPacket(callbackGetRankEventIndemnity), m_nEventID);
	}
	private void callbackGetRankEventIndemnity(Aunp.Base.BasePacket packet)
	{
		int result = 0;
		Utils.Log.t("EventData class callbackGetEventIndemnity");
		if(packet != null)
		{
			result = packet.getError();
			if(result != (int)JalreTia.Ralrevik_Error.E_SUCCESS_NON_ERROR)
			{
				if(Count > 5)
				{
					CallBackFunc(result);
				}
				else
				{
					sendGetRankEventIndemnity();
				}
				return;
			}
		}
		else
		{
			if(Count > 5)
			{
				CallBackFunc(-1);
			}
			else
			{
				sendGetRankEventIndemnity();
			}
			return;
		}
		Count = 0;
		sendItemInfo();
	}

	public void GetAdsEvent(onCallBackBaseResult func, GameObject loadicon)
	{
		Connect(func, loadicon);
		Count = 0;
		sendGetAdsEvent();
	}
	void sendGetAdsEvent()
	{
		Count++;
		// The ads claim sends its id directly and does not touch m_nEventID.
		JalreTia.RalrevikPacket.Instance.sendEventResult(new JalreTia.RalrevikPacket.onGameRalrevikResultPacket(callbackGetAdsEvent), _EVENT_ADS);
	}
	
	private void callbackGetAdsEvent(Aunp.Base.BasePacket packet)
	{
		int result = 0;
		Utils.Log.t("EventData class callbackGetEventIndemnity");
		if(packet != null)
		{
			result = packet.getError();
			if(result != (int)JalreTia.Ralrevik_Error.E_SUCCESS_NON_ERROR)
			{
				if(Count > 5)
				{
					CallBackFunc(result);
				}
				else
				{
					sendGetAdsEvent();
				}
				return;
			}
		}
		else
		{
			if(Count > 5)
			{
				CallBackFunc(-1);
			}
			else
			{
				sendGetAdsEvent();
			}
			return;
		}
		Count = 0;
		sendItemInfo();
	}

/******************************************************************************
	 * 공지 파일 정보
	 **************************************************/
	public void GetNoticeFileInfo(onCallBackBaseResult func, GameObject loadicon)
	{
		Connect(func, loadicon);
			

		Count = 0;
		sendGetNoticeFileInfo();
	}
	void sendGetNoticeFileInfo()
	{
		Count++;
		JalreTia.RalrevikPacket.Instance.sendFileInfoPacket(new JalreTia.RalrevikPacket.onGameRalrevikResultPacket(callbackGetNoticeFileInfo) , 1);
	}
	private void callbackGetNoticeFileInfo(Aunp.Base.BasePacket packet)
	{
		int result = 0;
		Utils.Log.t("EventData class callbackGetNoticeFileInfo");
		if(packet != null)
		{
			result = packet.getError();
			if(result != (int)JalreTia.Ralrevik_Error.E_SUCCESS_NON_ERROR)
			{
				if(Count > 5)
				{
					CallBackFunc(result);
				}
				else
				{
					sendGetNoticeFileInfo();
				}
				return;
			}
		}
		else
		{
			if(Count > 5)
			{
				CallBackFunc(-1);
			}
			else
			{
				sendGetNoticeFileInfo();
			}
			return;
		}
		Count = 0;
		
		// For any other packet type, `as` gives null. In that case the list is left as it was, but
		// the success code is still reported.
		Aunp.Packet.FileInfoPacket rePacket = packet as Aunp.Packet.FileInfoPacket;
		if (rePacket != null) {
			// The list is emptied before it is filled, so it reflects only this response.
			FileClear ();
			for (int i = 0; i < rePacket.getItemCount(); i++) {
				Aunp.Data.FileInfo cData = rePacket.getResult (i);
				cData.getDesc ();
				cData.getHash ();
				cData.getName ();
				cData.getSize ();
				cData.getType ();
				cData.getUrl ();
				cData.getVer ();
				m_ArrNotiFile.Add(cData);
			}
			
			
		}
		CallBackFunc(result);
	}

	/// <summary>
	/// Besides the notice callback, outside callers can use this to empty the list.
	/// </summary>
	public void FileClear()
	{
		m_ArrNotiFile.Clear ();
	}
	
}
