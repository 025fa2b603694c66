/*
 * Sends changes to the player's server-side data through JalreTia.RalrevikPacket and reports the
 * outcome to a callback the caller supplies. Each public method stores its arguments in fields,
 * resets Count, calls Connect and starts a chain of send and callback pairs. Each callback sends
 * its own request again after a failure until Count is above 5, and reports -1 for a null packet;
 * on success it moves to the next step. The nickname and game-result chains end by reading the
 * player's info or item list again. The paid skill update edits data only after the item use
 * succeeds. All chains share Count and the stored argument fields.
 */
using UnityEngine;

public class GameUserData : Base
{
	/// <summary>
	/// These fields hold the running chain's arguments so that each retry can send them again.
	/// </summary>
	string m_strNick;
	string m_imgUrl;
	int m_nExp;
	int m_nLv;
	int m_nAddGold;
	int m_nAddRuby;
	
	/// <summary>
	/// imgUrl must not be null, because sendNickName calls Equals on it. The literal text "null"
	/// selects a built summary instead of a URL.
	/// </summary>
	public void NickNameSend(onCallBackBaseResult func, GameObject loadicon, string Nick, string imgUrl)
	{
		Count = 0;
		Utils.Log.t("GameUserData class NickNameSend");
		Connect(func, loadicon);
			
		m_strNick = Nick;
		m_imgUrl = imgUrl;

		sendNickName();
	}
	protected void sendNickName()
	{
		Count++;
		string pubInfo;
		if (m_imgUrl.Equals ("null")) 
		{
			// The summary joins country code, level, selected character and selected pet with
			// commas. For example, level 5, character 2 and pet 0 give "<country code>,5,2,0".
			pubInfo = androidMng.Instance.GetCountryCode() + ",";
			pubInfo = pubInfo + SaveLoad.instance.Get_Level() + ",";
			pubInfo = pubInfo + SaveLoad.instance.selectchr + ",";
			pubInfo = pubInfo + SaveLoad.instance.selectpet;
		} 
		else 
		{
			pubInfo = m_imgUrl;
		}
		JalreTia.RalrevikPacket.Instance.sendUserDataPacket(new JalreTia.RalrevikPacket.onGameRalrevikResultPacket(NickName), m_strNick, pubInfo);
	}
	private void NickName(Aunp.Base.BasePacket packet)
	{
		int result = 0;
		Utils.Log.t ("GameUserData class NickName");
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
					sendNickName();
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
				sendNickName();
			}
			return;
		}
		Count = 0;
		
		// Once the nickname is accepted, the player's own info is requested. Only the result of
		// that request reaches the caller.
		sendUserInfo ();
	}

	void sendUserInfo()
	{
		Count++;
		JalreTia.RalrevikPacket.Instance.sendMyInfoPacket(new JalreTia.RalrevikPacket.onGameRalrevikResultPacket(UserInfo));
	}
	private void UserInfo(Aunp.Base.BasePacket packet)
	{
		int result = 0;
		Utils.Log.t("UserLogin class UserInfo");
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
					sendUserInfo();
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
				sendUserInfo();
			}
			return;
		}
		Count = 0;

		CallBackFunc(result);
	}

	/// <summary>
	/// exp and lv are sent first. gold and ruby are added only after that edit succeeds.
	/// </summary>
	public void GameResultSend(onCallBackBaseResult func, GameObject loadicon, int exp, int lv, int gold, int ruby)
	{
		Count = 0;
		Utils.Log.t("GameUserData class GameResultSend");
		Connect(func, loadicon);

		m_nExp = exp;
		m_nLv = lv;
		m_nAddGold = gold;
		m_nAddRuby = ruby;
		
		sendGameResult();
	}
	protected void sendGameResult()
	{
		Count++;
		JalreTia.RalrevikPacket.Instance.sendGameResultObjectEdit(new JalreTia.RalrevikPacket.onGameRalrevikResultPacket(GameResult), m_nExp, m_nLv );
	}
	private void GameResult(Aunp.Base.BasePacket packet)
	{
		int result = 0;
		Utils.Log.t ("GameUserData class GameResult");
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
					sendGameResult();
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
				sendGameResult();
			}
			return;
		}
		Count = 0;
		
		sendGameResultAddItem ();
	}

	protected void sendGameResultAddItem()
	{
		Count++;
		JalreTia.RalrevikPacket.Instance.sendGameResultAddItemPacket(new JalreTia.RalrevikPacket.onGameRalrevikResultPacket(GameResultAddItem), m_nAddGold, m_nAddRuby);
	}
	private void GameResultAddItem(Aunp.Base.BasePacket packet)
	{
		int result = 0;
		Utils.Log.t ("GameUserData class GameResultAddItem");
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
					sendGameResultAddItem();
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
				sendGameResultAddItem();
			}
			return;
		}
		// The amounts are cleared only on success, so retries before this point send the same gold
		// and ruby again.
		m_nAddGold = 0;
		m_nAddRuby = 0;
		Count = 0;

		sendItemInfo();
	}


	/// <summary>
	/// Stores the item list in SaveLoad as the last step of the game-result chain.
	/// </summary>
	void sendItemInfo()
	{
		Count++;
		JalreTia.RalrevikPacket.Instance.sendItemInfoPacket(new JalreTia.RalrevikPacket.onGameRalrevikResultPacket(ItemInfo));
	}
	
	private void ItemInfo(Aunp.Base.BasePacket packet)
	{
		int result = 0;
		Utils.Log.t("UserLogin class ItemInfo");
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
		
		SaveLoad.instance.SetItem_packet((Aunp.Packet.ItemsInfoPacket)packet);
		CallBackFunc(result);
	}



	/// <summary>
	/// The key and value for the UserSaveData edit. DataChangeSend and UserSkillUpdateSend both use
	/// m_strDataKey and m_nData.
	/// </summary>
	string m_strDataKey;
	string m_strData;

	int m_nPay;
	int m_nData;

	/// <summary>
	/// Writes an int value under DataKey in UserSaveData. The string overload below does the same
	/// with m_strData.
	/// </summary>
	public void DataChangeSend(onCallBackBaseResult func, GameObject loadicon, string DataKey, int data)
	{
		Count = 0;
		Connect(func, loadicon);
			
		m_strDataKey = DataKey;
		m_nData = data;

		sendIntDataChange();
		Utils.Log.t ("GameUserData class DataChangeSend(Changed Hero or Pet.) m_strDataKey = " + m_strDataKey + " m_nData = " + m_nData);
	}
	public void DataChangeSend(onCallBackBaseResult func, GameObject loadicon, string DataKey, string data)
	{
		Count = 0;
		Connect(func, loadicon);

		m_strDataKey = DataKey;
		m_strData = data;

		sendStringDataChange();
		Utils.Log.t ("GameUserData class DataChangeSend(Changed Hero or Pet.) m_strDataKey = " + m_strDataKey + " m_strData = " + m_strData);
	}
	protected void sendIntDataChange()
	{
		Count++;
		JalreTia.RalrevikPacket.Instance.sendObjectEdit(new JalreTia.RalrevikPacket.onGameRalrevikResultPacket(DataIntChange), (int)JalreTia.Ralrevik_ObjectType._1_USER, "UserSaveData", m_strDataKey, m_nData);
	}
	private void DataIntChange(Aunp.Base.BasePacket packet)
	{
		int result = 0;
		Utils.Log.t("GameUserData class DataStringChange");
		if (packet != null) 
		{
			result = packet.getError ();
			if (result != (int)JalreTia.Ralrevik_Error.E_SUCCESS_NON_ERROR) 
			{
				if (Count > 5)
				{
					CallBackFunc (result);
				}
				else
				{
					sendIntDataChange ();
				}
				return;
			}
		} 
		else
		{
			if (Count > 5)
			{
				CallBackFunc (-1);
			}
			else
			{
				sendIntDataChange ();
			}
			return;
		}
		// Only the value is cleared after success. m_strDataKey stays set.
		m_nData = 0;
		Count = 0;
		
		CallBackFunc (result);
	}
	
	protected void sendStringDataChange()
	{
		Count++;
		JalreTia.RalrevikPacket.Instance.sendObjectEdit(new JalreTia.RalrevikPacket.onGameRalrevikResultPacket(DataStringChange), (int)JalreTia.Ralrevik_ObjectType._1_USER, "UserSaveData", m_strDataKey, m_strData);
	}
	private void DataStringChange(Aunp.Base.BasePacket packet)
	{
		int result = 0;
		Utils.Log.t("GameUserData class DataStringChange");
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
					sendStringDataChange();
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
				sendStringDataChange();
			}
			return;
		}
		m_strData = string.Empty;
		Count = 0;
		
		CallBackFunc(result);
	}

	/// <summary>
	/// Pays first with sendUseItemPacket and then writes data under DataKey. If payment fails six
	/// times, the edit is never sent and the caller gets the payment error.
	/// </summary>
	public void UserSkillUpdateSend(onCallBackBaseResult func, GameObject loadicon, int payValue, string DataKey, int data)
	{
		Count = 0;
		Connect(func, loadicon);

		m_nPay = payValue;
		m_strDataKey = DataKey;
		m_nData = data;
		
		sendPayCheck();
		Utils.Log.t ("GameUserData class UserSkillUpdateSend(Updated all Level of User.) m_nPay = " + m_nPay + " m_strDataKey = " + m_strDataKey + " m_nData = " + m_nData);
	}
	private void sendPayCheck()
	{
		Count++;
		JalreTia.RalrevikPacket.Instance.sendUseItemPacket(new JalreTia.RalrevikPacket.onGameRalrevikResultPacket(callBackPayCheck), 1, 1, m_nPay);
	}
	
	private void callBackPayCheck(Aunp.Base.BasePacket packet)
	{
		int result = 0;
		Utils.Log.t("GameUserData class callBackPayCheck");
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
					sendPayCheck();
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
				sendPayCheck();
			}
			return;
		}
		Count = 0;
		
		// Count was reset just above, so the data edit gets its own six attempts.
		sendUserSkillUpdate();
	}

	protected void sendUserSkillUpdate()
	{
		Count++;
		JalreTia.RalrevikPacket.Instance.sendObjectEdit(new JalreTia.RalrevikPacket.onGameRalrevikResultPacket(callBackUserSkillUpdate), (int)JalreTia.Ralrevik_ObjectType._1_USER, "UserSaveData", m_strDataKey, m_nData);
	}
	private void callBackUserSkillUpdate(Aunp.Base.BasePacket packet)
	{
		int result = 0;
		Utils.Log.t("GameUserData class callBackUserSkillUpdate");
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
					sendUserSkillUpdate();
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
				sendUserSkillUpdate();
			}
			return;
		}
		m_nData = 0;
		Count = 0;
		
		CallBackFunc(result);
	}

	int m_nTp;
	/// <summary>
	/// Adds treasurePoint with sendAddItemPacket. The reply is cast to ItemsDataPacket and stored
	/// in SaveLoad before the caller is told.
	/// </summary>
	public void TreasurePointAddSend(onCallBackBaseResult func, GameObject loadicon, int treasurePoint)
	{
		Debug.Log ("TreasurePointAddSend");
		Count = 0;
		Connect(func, loadicon);
		
		m_nTp = treasurePoint;
		
		sendTreasurePointAdd();
		Utils.Log.t ("GameUserData class TreasurePointAddSend(Updated all Level of User.) m_nTp = " + m_nTp);
	}
	private void sendTreasurePointAdd()
	{
		Count++;
		// TreasurePoint
		JalreTia.RalrevikPacket.Instance.sendAddItemPacket(new JalreTia.RalrevikPacket.onGameRalrevikResultPacket(callBackTreasurePointAdd), 2, 4, m_nTp);
	}
	
	private void callBackTreasurePointAdd(Aunp.Base.BasePacket packet)
	{
		int result = 0;
		Utils.Log.t("GameUserData class callBackTreasurePointAdd");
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
					sendTreasurePointAdd();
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
				sendTreasurePointAdd();
			}
			return;
		}
		Count = 0;
		
		SaveLoad.instance.SetItem_packet((Aunp.Packet.ItemsDataPacket)packet);
		
		CallBackFunc(result);
	}

	int m_nRuby;
	/// <summary>
	/// Unlike the treasure point add, this does not store the reply in SaveLoad. The caller
	/// receives only the result code.
	/// </summary>
	public void RubyAddSend(onCallBackBaseResult func, GameObject loadicon, int ruby)
	{
		Count = 0;
		Connect(func, loadicon);
		
		m_nRuby = ruby;
		
		sendRubyAdd();
		Utils.Log.t ("GameUserData class RubyAddSend(Updated all Level of User.) m_nTp = " + m_nRuby);
	}
	private void sendRubyAdd()
	{
		Count++;
		JalreTia.RalrevikPacket.Instance.sendAddItemPacket(new JalreTia.RalrevikPacket.onGameRalrevikResultPacket(callBackRubyAdd), 1, 2, m_nRuby);
	}
	
	private void callBackRubyAdd(Aunp.Base.BasePacket packet)
	{
		int result = 0;
		Utils.Log.t("GameUserData class callBackRubyAdd");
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
					sendRubyAdd();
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
				sendRubyAdd();
			}
			return;
		}
		Count = 0;
		
		CallBackFunc(result);
	}
}
