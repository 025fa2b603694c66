/*
 * Runs chains of asynchronous server requests through RalrevikPacket. In each chain, a reply
 * handler either retries the same request, gives up and reports through CallBackFunc, or starts
 * the next request. A public entry point resets the shared Count, passes the caller's callback and
 * loading icon to Connect, and sends the first request. Each send increments Count, so a step is
 * tried at most six times before its error code (or -1 for a null reply) is reported. A successful
 * step resets Count to 0 before starting the next one. Results land in fields or in
 * SaveLoad.instance, and several chains finish by refreshing object and item data before
 * reporting. PetData, UserFriendsRank and UserPreWeekRank are lazily created singletons.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Utils;

using Aunp.Data;
using Aunp.Packet;
using JalreTia;


#region skill

/// <summary>
/// Pet flows: reading the hatch list, hatching, upgrading and selecting a pet. The hatch and
/// upgrade paths both end in Change, which stores the selected pet and then reloads objects and
/// items before reporting.
/// </summary>
public class PetData : Base
{
	/// <summary>
	/// Holds "New", "Upgrade" or "Money" and is set by callbackPetHatch. callBackTreasurePoint
	/// reads it to pick the next step. It is only assigned when the drawn object ID is found in
	/// m_ObjPet, so otherwise it keeps whatever the previous hatch left.
	/// </summary>
	public string m_strHatchResult;
	/// <summary>
	/// Position in HatchListData chosen by PetHatch. It must be below the count loaded by
	/// GetHatchList, or the list indexer in sendPetHatch throws ArgumentOutOfRangeException.
	/// </summary>
	private int m_nHatchIndex;
	public List<RandomBox> HatchListData = new List<RandomBox>();
	/// <summary>
	/// Coins granted by sendCoinAdd. It is only reassigned when the pet index is below 22, so a
	/// higher index sends the previous amount again.
	/// </summary>
	public int m_nCoin;

	/// <summary>
	/// Shared between steps: set by the hatch result, by PetUpgrade or by Change, and read by every
	/// later request in the same chain.
	/// </summary>
	private string m_strPetName;
	private int m_nUpLevel;
	private int m_nPet_index;

	private static PetData _instance = null;
	/// <summary>
	/// Created on first access and reused afterwards, so the hatch list and pet fields survive
	/// between calls.
	/// </summary>
	public static PetData Instance {
		get
		{
			if(_instance == null)
			{
				_instance = new PetData();
				if (_instance == null)
				{
					Utils.Log.t("PetData is null.");
				}
			}	
			return _instance;
		}
	}

	/// <summary>
	/// Reloads the user's objects with the current AUTHSEQ. On success it stores them and moves on
	/// to the item refresh that ends each pet chain.
	/// </summary>
	private void sendObjectInfo()
	{
		Count++;
		RalrevikPacket.Instance.sendUserObjectInfo( new RalrevikPacket.onGameRalrevikResultPacket( callbackObjectInfo ), RalrevikPacket.Instance.AUTHSEQ);
	}
	/// <summary>
	/// Retry rule shared by every handler here: the first send leaves Count at 1, and each failure
	/// resends until Count reaches 6. The sixth failure then reports nError, or -1 when no packet
	/// arrived.
	/// </summary>
	private void callbackObjectInfo(Aunp.Base.BasePacket packet)
	{
		int nError = 0;
		Utils.Log.t("PetData class callbackObjectInfo ");
		if( null != packet )
		{
			nError = packet.getError();
			if( nError != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR )
			{
				if( Count > 5 )
					CallBackFunc( nError );
				else
					sendObjectInfo();
				return;
			}
		}
		else
		{
			if( Count > 5 )
				CallBackFunc( -1 );
			else
				sendObjectInfo();
			return;
		}
		
		// Reset before the next step so that the item request gets its own six attempts.
		Count = 0;
		SaveLoad.instance.SetObjects_Data((ObjectInfoPacket)packet);

		sendItemInfo();
	}

	private void sendItemInfo()
	{
		Count++;
		RalrevikPacket.Instance.sendItemInfoPacket( new RalrevikPacket.onGameRalrevikResultPacket( ItemInfo ));
	}
	
	/// <summary>
	/// Final step of every successful PetData chain. The reported nError here holds the success
	/// code returned by the server.
	/// </summary>
	private void ItemInfo(Aunp.Base.BasePacket packet)
	{
		int nError = 0;
		Utils.Log.t("PetData class ItemInfo");
		if( null != packet )
		{
			nError = packet.getError();
			if( nError != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR )
			{
				if( Count > 5 )
					CallBackFunc( nError );
				else
					sendItemInfo();
				return;
			}
		}
		else
		{
			if( Count > 5 )
				CallBackFunc( -1 );
			else
				sendItemInfo();
			return;
		}
		
		Count = 0;		
		SaveLoad.instance.SetItem_packet((ItemsInfoPacket)packet);		
		CallBackFunc( nError );
	}

	/// <summary>
	/// Loads the hatchable boxes into HatchListData. This must finish before PetHatch, which
	/// indexes that list.
	/// </summary>
	public void GetHatchList( onCallBackBaseResult func , GameObject loadicon)
	{
		Count = 0;		
		base.Connect(func, loadicon);
		sendGetHatchList();
	}
	private void sendGetHatchList()
	{
		Count++;
		// Requests box info with category 2. TreasureSelect uses category 1 with the same call.
		RalrevikPacket.Instance.sendRandomBoxInfo( new RalrevikPacket.onGameRalrevikResultPacket( callbackGetHatchList ), 2 );
	}
	private void callbackGetHatchList(Aunp.Base.BasePacket packet)
	{
		int nError = 0;
		Utils.Log.t("PetData class callbackPetUpgradeCharge");
		if( null != packet )
		{
			nError = packet.getError();
			if( nError != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR )
			{
				if( Count > 5 )
					CallBackFunc( nError );
				else
					sendGetHatchList();
				return;
			}
		}
		else
		{
			if( Count > 5 )
				CallBackFunc( -1 );
			else
				sendGetHatchList();
			return;
		}
		
		Count = 0;		
		RandomBoxInfoPacket randompack = (RandomBoxInfoPacket)packet;
		
		// Cleared first, so the list mirrors only the latest reply and its positions are exactly
		// the indexes PetHatch accepts.
		HatchListData.Clear();
		for(int i = 0; i < randompack.getItemCount(); ++i )
		{
			HatchListData.Add(randompack.getResult(i));			
		}
		
		CallBackFunc( nError );

	}
	/// <summary>
	/// Hatches the box at hatchindex. After the draw, the chain continues with a fixed item grant
	/// and then one of three branches chosen by the result.
	/// </summary>
	public void PetHatch(onCallBackBaseResult func, GameObject loadicon , int hatchindex)
	{
		Count = 0;
		Utils.Log.t("PetData class PetHatch hatchindex = "+ hatchindex);
		base.Connect(func, loadicon);

		m_nHatchIndex = hatchindex;

		sendPetHatch();
	}

	private void sendPetHatch()
	{
		Count++;
		// Draws one box, identified by the name of the chosen list entry. A retry redraws the same
		// box.
		RalrevikPacket.Instance.sendRandomBoxDraw( new RalrevikPacket.onGameRalrevikResultPacket( callbackPetHatch ), HatchListData[m_nHatchIndex].getName(),1);
	}
	private void callbackPetHatch(Aunp.Base.BasePacket packet)
	{
		int nError = 0;
		Utils.Log.t("PetData class callbackPetHatch");
		if( null != packet )
		{
			nError = packet.getError();
			if( nError != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR )
			{
				if( Count > 5 )
					CallBackFunc( nError );
				else
					sendPetHatch();
				return;
			}
		}
		else
		{
			if( Count > 5 )
				CallBackFunc( -1 );
			else
				sendPetHatch();
			return;
		}
		
		Count = 0;

		RandomBoxResultPacket hatchpack = (RandomBoxResultPacket)packet;

		// Only the first draw result is used; its object ID becomes the pet name for the rest of
		// the chain.
		RandomBoxResult info = hatchpack.getResult(0);
		
		m_strPetName = info.getObjectID();
		
		// Example: an owned pet (_get is 1) at pet_lv 9 gives "Upgrade", and at pet_lv 10 gives
		// "Money". A pet whose _get is not 1 gives "New".
		if(RalrevikPacket.Instance.m_ObjPet.ContainsKey(m_strPetName))
		{
			ObjectInfo objinfo = RalrevikPacket.Instance.m_ObjPet[m_strPetName];
			
			if(objinfo.getDataToInt("_get") == 1)
			{
				if(objinfo.getDataToInt("pet_lv") < 10)
					m_strHatchResult = "Upgrade";
				else
					m_strHatchResult = "Money";
			}
			else
				m_strHatchResult = "New";
		}
		
		Count = 0;
		
		// This grant is sent after every successful draw, before the branch on the hatch result.
		sendTreasurePoint();

	}

	private void sendTreasurePoint()
	{
		Count++;
		RalrevikPacket.Instance.sendAddItemPacket( new RalrevikPacket.onGameRalrevikResultPacket( callBackTreasurePoint), 2 , 4, 100 );
	}
	private void callBackTreasurePoint(Aunp.Base.BasePacket packet)
	{
		int nError = 0;
		Utils.Log.t("PetData class callBackTreasurePoint");
		if( null != packet )
		{
			nError = packet.getError();
			if( nError != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR )
			{
				if( Count > 5 )
					CallBackFunc( nError );
				else
					sendTreasurePoint();
				return;
			}
		}
		else
		{
			if( Count > 5 )
				CallBackFunc( -1 );
			else
				sendTreasurePoint();
			return;
		}

		Count = 0;

		// "New" adds the pet object, "Upgrade" raises its level and both then select it through
		// Change. "Money" pays coins and refreshes items without changing the selected pet.
		if(m_strHatchResult.Equals("New"))
			sendPetDataObjectAdd();
		else if(m_strHatchResult.Equals("Upgrade"))
		{
			Debug.Log("m_strPetName : " + m_strPetName );
			// The new level is one above the stored pet_lv, for example 7 becomes 8.
			// sendPetUpgradeEdit then writes it to the pet object.
			m_nUpLevel = RalrevikPacket.Instance.m_ObjPet[m_strPetName].getDataToInt("pet_lv") + 1;
			Utils.Log.t(" m_nUpLevel = "+m_nUpLevel);
			sendPetUpgradeEdit();
		}
		else if(m_strHatchResult.Equals("Money"))
			sendCoinAdd();

	}
	

	/// <summary>
	/// Coins are tiered by the index that Util_Game.ConvertType derives from the pet name. For
	/// example, 3 gives 1000, 6 gives 3000, 12 gives 5000 and 20 gives 10000. The amount is
	/// recomputed on each retry with the same result.
	/// </summary>
	private void sendCoinAdd()
	{
		Count++;
		int nPet_Index = Util_Game.ConvertType(m_strPetName);

		if(nPet_Index < 5) m_nCoin = 1000;
		else if(nPet_Index < 8) m_nCoin = 3000;
		else if(nPet_Index < 17) m_nCoin = 5000;
		else if(nPet_Index < 22) m_nCoin = 10000;
		
		RalrevikPacket.Instance.sendAddItemPacket( new RalrevikPacket.onGameRalrevikResultPacket( callBackCoinAdd ), 1 , 1, m_nCoin );
	}
	private void callBackCoinAdd(Aunp.Base.BasePacket packet)
	{
		int nError = 0;
		Utils.Log.t("PetData class callBackPetObjectAdd");
		if( null != packet )
		{
			nError = packet.getError();
			if( nError != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR )
			{
				if( Count > 5 )
					CallBackFunc( nError );
				else
					sendCoinAdd();
				return;
			}
		}
		else
		{
			if( Count > 5 )
				CallBackFunc( -1 );
			else
				sendCoinAdd();
			return;
		}
		
		Count = 0;
		
		sendItemInfo();
	}
	
	/// <summary>
	/// Creates the newly hatched pet's object on the server. Its callback then makes that pet the
	/// selected one.
	/// </summary>
	private void sendPetDataObjectAdd()
	{
		Count++;
		RalrevikPacket.Instance.sendPetObjectAdd( new RalrevikPacket.onGameRalrevikResultPacket( callBackPetDataObjectAdd ),m_strPetName);
	}
	private void callBackPetDataObjectAdd(Aunp.Base.BasePacket packet)
	{
		int nError = 0;
		Utils.Log.t("PetData class callBackPetObjectAdd");
		if( null != packet )
		{
			nError = packet.getError();
			if( nError != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR )
			{
				if( Count > 5 )
					CallBackFunc( nError );
				else
					sendPetDataObjectAdd();
				return;
			}
		}
		else
		{
			if( Count > 5 )
				CallBackFunc( -1 );
			else
				sendPetDataObjectAdd();
			return;
		}
		
		Count = 0;

		Change(m_strPetName);
	}

	/// <summary>
	/// Buys and applies one level for a pet. For example, pet_index 4 with level 3 targets
	/// "Pet_005" and sets m_nUpLevel to 4.
	/// </summary>
	public void PetUpgrade(onCallBackBaseResult func, GameObject loadicon , int pet_index,  int level)
	{
		Count = 0;
		base.Connect(func, loadicon);
		m_nPet_index = pet_index; 
		m_strPetName = string.Format("Pet_{0:000}",m_nPet_index +1);
		
		m_nUpLevel = level +1;
		sendPetUpgrade();
	}
	
	private void sendPetUpgrade()
	{
		Count++;
		// The shop ID encodes pet and target level. With pet_index 4 and m_nUpLevel 4, this gives
		// 400 + 1000 + 3 = 1403, which equals 1000 + pet_index*100 + current level.
		int shopid = m_nPet_index*100 + 1000 + (m_nUpLevel -1);
		RalrevikPacket.Instance.sendPointShopBuy( new RalrevikPacket.onGameRalrevikResultPacket( callbackPetUpgrade ), shopid );
		
	}
	private void callbackPetUpgrade(Aunp.Base.BasePacket packet)
	{
		int nError = 0;
		if( null != packet )
		{
			nError = packet.getError();
			if( nError != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR )
			{
				if( Count > 5 )
					CallBackFunc( nError );
				else
					sendPetUpgrade();
				return;
			}
		}
		else
		{
			if( Count > 5 )
				CallBackFunc( -1 );
			else
				sendPetUpgrade();
			return;
		}
		
		Count = 0;

		// Once the purchase succeeds, the new level is written to the pet object.
		sendPetUpgradeEdit();
	}
	private void sendPetUpgradeEdit()
	{
		Count++;
		// Sets the pet object's "pet_lv" field to m_nUpLevel. This step is shared by the hatch
		// "Upgrade" branch and PetUpgrade.
		RalrevikPacket.Instance.sendObjectEdit( new RalrevikPacket.onGameRalrevikResultPacket( callbackPetUpgradeEdit ),(int)Ralrevik_ObjectType._3_PET, m_strPetName, "pet_lv" , m_nUpLevel);
	}
	private void callbackPetUpgradeEdit(Aunp.Base.BasePacket packet)
	{
		int nError = 0;
		if( null != packet )
		{
			nError = packet.getError();
			if( nError != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR )
			{
				if( Count > 5 )
					CallBackFunc( nError );
				else
					sendPetUpgradeEdit();
				return;
			}
		}
		else
		{
			if( Count > 5 )
				CallBackFunc( -1 );
			else
				sendPetUpgradeEdit();
			return;
		}
		
		Count = 0;
		Change(m_strPetName);
	}

	/// <summary>
	/// Internal continuation that does not call Connect, so the callback and icon of the running
	/// hatch or upgrade chain stay in effect.
	/// </summary>
	private void Change(string pet)
	{
		Count = 0;
		Utils.Log.t("PetData class Change1 pet = "+ pet);
		m_strPetName = pet;			
		sendChangePet();		
	}

	/// <summary>
	/// Entry point for selecting a pet directly. It runs only the selection and the object and item
	/// reloads.
	/// </summary>
	public void Change(onCallBackBaseResult func, GameObject loadicon , string pet)
	{
		Count = 0;
		Utils.Log.t("PetData class Change2 pet = "+ pet);
		base.Connect(func, loadicon);
		m_strPetName = pet;	
		sendChangePet();
	}
	private void sendChangePet()
	{
		Count++;
		// Stores the pet name in the "_pet" field of the user object "UserSaveData".
		RalrevikPacket.Instance.sendObjectEdit( new RalrevikPacket.onGameRalrevikResultPacket( ChangePet ), (int)Ralrevik_ObjectType._1_USER, "UserSaveData", "_pet" , m_strPetName);
	}

	private void ChangePet(Aunp.Base.BasePacket packet)
	{
		int nError = 0;
		Utils.Log.t("PetData class ChangePet");
		if( null != packet )
		{
			nError = packet.getError();
			if( nError != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR )
			{
				if( Count > 5 )
					CallBackFunc( nError );
				else
					sendChangePet();
				return;
			}
		}
		else
		{
			if( Count > 5 )
				CallBackFunc( -1 );
			else
				sendChangePet();
			return;
		}
		
		Count = 0;
	
		// After the selection is saved, objects and then items are reloaded so that local data
		// matches the server before the callback.
		sendObjectInfo();
	}
}



/// <summary>
/// Buys a point-shop entry by ID and then refreshes items before reporting.
/// </summary>
public class PointShop : Base
{
	private int m_buyShopID = 0;

	/// <summary>
	/// The ID is kept in a field so that retries of sendBuyShop resend the same purchase.
	/// </summary>
	public void  Buy(onCallBackBaseResult func, GameObject loadicon, int shopid)
	{
		Count = 0;
		Utils.Log.t("PointShop class Buy");
		base.Connect(func, loadicon);
		m_buyShopID = shopid;
		sendBuyShop();
	}

	private void sendBuyShop()
	{
		Count++;
		RalrevikPacket.Instance.sendPointShopBuy( new RalrevikPacket.onGameRalrevikResultPacket( BuyShop ), m_buyShopID );
	}
	private void BuyShop(Aunp.Base.BasePacket packet)
	{
		int nError = 0;
		Utils.Log.t("PointShop class BuyShop");
		if( null != packet )
		{
			nError = packet.getError();
			if( nError != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR )
			{
				if( Count > 5 )
					CallBackFunc( nError );
				else
					sendBuyShop();
				return;
			}
		}
		else
		{
			if( Count > 5 )
				CallBackFunc( -1 );
			else
				sendBuyShop();
			return;
		}
		
		Count = 0;
		
		// Only reached after a successful purchase; failed purchases report without refreshing
		// items.
		sendItemInfo();
	}
	
	private void sendItemInfo()
	{
		Count++;
		RalrevikPacket.Instance.sendItemInfoPacket( new RalrevikPacket.onGameRalrevikResultPacket( ItemInfo ));
	}	
	private void ItemInfo(Aunp.Base.BasePacket packet)
	{
		int nError = 0;
		Utils.Log.t("Message class ItemInfo");
		if( null != packet )
		{
			nError = packet.getError();
			if( nError != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR )
			{
				if( Count > 5 )
					CallBackFunc( nError );
				else
					sendItemInfo();
				return;
			}
		}
		else
		{
			if( Count > 5 )
				CallBackFunc( -1 );
			else
				sendItemInfo();
			return;
		}

		Count = 0;
		SaveLoad.instance.SetItem_packet((ItemsInfoPacket)packet);	
		CallBackFunc( nError );
	}
}


/// <summary>
/// Picks a treasure box from the category 1 list, draws it, refreshes items and reports the drawn
/// attribute instead of an error code.
/// </summary>
public class TreasureSelect : Base
{
	private int m_nAttr;
	private string m_strName;

	public void GetTreasure(onCallBackBaseResult func, GameObject loadicon)
	{
		Count = 0;
		Utils.Log.t("TreasureSelect class GetTreasure");
		Connect(func, loadicon);
		sendTreasureInfo();
	}
	
	private void sendTreasureInfo()
	{
		Count++;
		RalrevikPacket.Instance.sendRandomBoxInfo( new RalrevikPacket.onGameRalrevikResultPacket( TreasureInfo ), 1 );
	}
	private void TreasureInfo(Aunp.Base.BasePacket packet)
	{
		int nError = 0;
		Utils.Log.t("TreasureSelect class TreasureInfo");
		if( null != packet )
		{
			nError = packet.getError();
			if( nError != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR )
			{
				if( Count > 5 )
					CallBackFunc( nError );
				else
					sendTreasureInfo();
				return;
			}
		}
		else
		{
			if( Count > 5 )
				CallBackFunc( -1 );
			else
				sendTreasureInfo();
			return;
		}

		Count = 0;
		
		RandomBoxInfoPacket random = packet as RandomBoxInfoPacket;
		if (null != random)
		{
			// Each iteration overwrites m_strName, so the box drawn next is the last one listed.
			// With an empty list, m_strName keeps its earlier value.
			for (int i = 0; i<random.getItemCount(); i++)
			{
				RandomBox result =random.getResult(i);
				int idx= result.getIdx();
				int type= result.getType();
				m_strName= result.getName();
				string desc= result.getDesc();
				int optresult = result.getOptResult();
				int opttype= result.getOptType();
				int optvalue = result.getOptValue();
			}
		}			

		sendSelectedTeasure();
	}

	private void sendSelectedTeasure()
	{
		Count++;
		RalrevikPacket.Instance.sendRandomBoxDraw( new RalrevikPacket.onGameRalrevikResultPacket( SelectedTeasure ), m_strName, 1);
	}
	private void SelectedTeasure(Aunp.Base.BasePacket packet)
	{
		int nError = 0;
		Utils.Log.t("TreasureSelect class SelectedTeasure");
		if( null != packet )
		{
			nError = packet.getError();
			if( nError != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR )
			{
				if( Count > 5 )
					CallBackFunc( nError );
				else
					sendSelectedTeasure();
				return;
			}
		}
		else
		{
			if( Count > 5 )
				CallBackFunc( -1 );
			else
				sendSelectedTeasure();
			return;
		}
		
		Count = 0;
		
		// If the reply is not a RandomBoxResultPacket, m_nAttr keeps its previous value.
		RandomBoxResultPacket random = packet as RandomBoxResultPacket;
		if (null != random)
		{
			RandomBoxResult result = random.getResult(0);
			m_nAttr = result.getAttr();
			Utils.Log.t("m_nAttr = "+ m_nAttr);
		}

		sendItemInfo();
	}
	
	private void sendItemInfo()
	{
		Count++;
		RalrevikPacket.Instance.sendItemInfoPacket( new RalrevikPacket.onGameRalrevikResultPacket( ItemInfo ));
	}
	
	private void ItemInfo(Aunp.Base.BasePacket packet)
	{
		int nError = 0;
		Utils.Log.t("TreasureSelect class ItemInfo");
		if( null != packet )
		{
			nError = packet.getError();
			if( nError != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR )
			{
				if( Count > 5 )
					CallBackFunc( nError );
				else
					sendItemInfo();
				return;
			}
		}
		else
		{
			if( Count > 5 )
				CallBackFunc( -1 );
			else
				sendItemInfo();
			return;
		}
		
		Count = 0;
		SaveLoad.instance.SetItem_packet((ItemsInfoPacket)packet);
		// On success the callback receives the drawn attribute rather than nError. Failures still
		// report an error code or -1.
		CallBackFunc( m_nAttr );
	}

}

/// <summary>
/// Loads the friends ranking into FriendsRankList. GetRankData then reads entries by position.
/// </summary>
public class UserFriendsRank : Base {
	public const int Rank_ID = 1;
	public const int Rank_ID_PREWEEK = 2;
	public const int Rank_ID_HIGH = 3;
	
	public int FriendsTotalRank = 0;
	public ArrayList FriendsRankList = new ArrayList();
	
	protected static UserFriendsRank _instance = null;
	public static UserFriendsRank Instance {
		get {
			if (_instance == null)
			{
				_instance = new UserFriendsRank();
				if (_instance == null)
				{
					Utils.Log.t("UserFriendsRank is null.");
				}
			}
			return _instance;
		}
	}
	
	public void GetFriendsRank(onCallBackBaseResult func , GameObject loadicon)
	{
		Count = 0;
		base.Connect(func, loadicon);
		sendFriendsRank();	
	}
	
	private void sendFriendsRank()
	{
		Count++;	
		RalrevikPacket.Instance.sendGetRankFriend( new RalrevikPacket.onGameRalrevikResultPacket(FriendsRank), 1, 0, 50, true);
	}
	
	private void FriendsRank(Aunp.Base.BasePacket packet)
	{
		int nError = 0;		
		Utils.Log.t("UserFriendsRank class RankPoint");
		if( null != packet )
		{
			nError = packet.getError();
			if( nError != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR )
			{
				if( Count > 5 )
					CallBackFunc( nError );
				else
					sendFriendsRank();
				return;
			}
		}
		else
		{
			if( Count > 5 )
				CallBackFunc( -1 );
			else
				sendFriendsRank();
			return;
		}
		
		
		RankInfoPacket rank = (RankInfoPacket)packet;		
		// FriendsTotalRank comes from the packet's maximum count, which can differ from the number
		// of entries returned.
		FriendsTotalRank = rank.getRankMaxCount();		
		FriendsRankList.Clear();
		for(int i =0; i< rank.getItemCount(); i++)
		{
			FriendsRankList.Add(rank.getResult(i));
		}
		
		// Sorted after loading, so positions passed to GetRankData refer to the order produced by
		// rankSort.
		Util_Game.rankSort(FriendsRankList, 0);
		
		CallBackFunc( nError );
	}
	
	/// <summary>
	/// Returns null for positions past the end. For example, with 3 entries, 0 to 2 return data and
	/// 3 returns null.
	/// </summary>
	public Aunp.Data.Rank GetRankData(int rank)
	{
		if(FriendsRankList.Count <= rank)
		{
			return null;
		}
		return (Aunp.Data.Rank)FriendsRankList[rank];
	}
}

/// <summary>
/// Login chain. A first login registers items and objects first; every login then loads user info,
/// items and objects, and finally makes sure a rank entry exists before reporting.
/// </summary>
public class UserLogin : Base
{
	public void Start(onCallBackBaseResult func, GameObject loadicon)
	{
		Count = 0;
		Utils.Log.t("UserLogin class Start");
		Connect(func, loadicon);
		sendLogin();
	}
	
	private void sendLogin()
	{
		Count++;
		RalrevikPacket.Instance.sendLoginPacket( new RalrevikPacket.onGameRalrevikResultPacket( Login ));
	}
	
	private void Login(Aunp.Base.BasePacket packet)
	{
		int nError = 0;
		Utils.Log.t("UserLogin class Login");
		if( null != packet )
		{
			nError = packet.getError();
			if( nError != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR )
			{
				if( Count > 5 )
					CallBackFunc( nError );
				else
					sendLogin();
				return;
			}
		}
		else
		{
			if( Count > 5 )
				CallBackFunc( -1 );
			else
				sendLogin();
			return;
		}
		
		Count = 0;

		LoginPacket login = (LoginPacket)packet;
		// First login needs server-side item and object registration before user info can be
		// loaded; other logins go straight to user info.
		if(login.getFirstLogin() == 1)
		{
			sendItemRegist();
			// Set right after the registration request is sent, before its reply arrives, and
			// regardless of whether that request later succeeds.
			SaveLoad.instance.SetCheckDay(true);
		}
		else
		{
			sendUserInfo();
		}
	}

	private void sendItemRegist()
	{
		Count++;
		RalrevikPacket.Instance.sendUserItemInit( new RalrevikPacket.onGameRalrevikResultPacket( ItemRegist ));
	}
	private void ItemRegist(Aunp.Base.BasePacket packet)
	{
		int nError = 0;
		Utils.Log.t("UserLogin class ItemRegist");
		if( null != packet )
		{
			nError = packet.getError();
			if( nError != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR )
			{
				if( Count > 5 )
					CallBackFunc( nError );
				else
					sendItemRegist();
				return;
			}
		}
		else
		{
			if( Count > 5 )
				CallBackFunc( -1 );
			else
				sendItemRegist();
			return;
		}

		Count = 0;

		sendObjectRegist();
	}

	private void sendObjectRegist()
	{
		Count++;
		RalrevikPacket.Instance.sendUserObjectInit( new RalrevikPacket.onGameRalrevikResultPacket( ObjectRegist ));
	}
	private void ObjectRegist(Aunp.Base.BasePacket packet)
	{
		int nError = 0;
		Utils.Log.t("UserLogin class ObjectRegist");
		if( null != packet )
		{
			nError = packet.getError();
			if( nError != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR )
			{
				if( Count > 5 )
					CallBackFunc( nError );
				else
					sendObjectRegist();

				return;
			}
		}
		else
		{
			if( Count > 5 )
				CallBackFunc( -1 );
			else
				sendObjectRegist();
			return;
		}

		Count = 0;

		sendUserInfo();
	}

	private void sendUserInfo()
	{
		Count++;
		RalrevikPacket.Instance.sendMyInfoPacket( new RalrevikPacket.onGameRalrevikResultPacket( UserInfo ));
	}
	
	private void UserInfo(Aunp.Base.BasePacket packet)
	{
		int nError = 0;
		Utils.Log.t("UserLogin class UserInfo");
		if( null != packet )
		{
			nError = packet.getError();
			if( nError != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR )
			{
				if( Count > 5 )
					CallBackFunc( nError );
				else
					sendUserInfo();
				return;
			}
		}
		else
		{
			if( Count > 5 )
				CallBackFunc( -1 );
			else
				sendUserInfo();
			return;
		}

		Count = 0;

		sendItemInfo();	
	}

	private void sendItemInfo()
	{
		Count++;
		RalrevikPacket.Instance.sendItemInfoPacket( new RalrevikPacket.onGameRalrevikResultPacket( ItemInfo ));
	}
	
	private void ItemInfo(Aunp.Base.BasePacket packet)
	{
		int nError = 0;
		Utils.Log.t("UserLogin class ItemInfo");
		if( null != packet )
		{
			nError = packet.getError();
			if( nError != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR )
			{
				if( Count > 5 )
					CallBackFunc( nError );
				else
					sendItemInfo();
				return;
			}
		}
		else
		{
			if( Count > 5 )
				CallBackFunc( -1 );
			else
				sendItemInfo();
			return;
		}

		Count = 0;
		SaveLoad.instance.SetItem_packet((ItemsInfoPacket)packet);
		 // Items are stored before objects are requested, so SaveLoad already holds items when
		 // objects arrive.
		 sendObjectInfo();
	}
	
	
	private void sendObjectInfo()
	{
		Count++;
		RalrevikPacket.Instance.sendUserObjectInfo( new RalrevikPacket.onGameRalrevikResultPacket( ObjectInfo ), RalrevikPacket.Instance.AUTHSEQ);
	}
	
	private void ObjectInfo(Aunp.Base.BasePacket packet)
	{
		int nError = 0;
		Utils.Log.t("UserLogin class ObjectInfo" );
		if( null != packet )
		{
			nError = packet.getError();
			if( nError != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR )
			{
				if( Count > 5 )
					CallBackFunc( nError );
				else
					sendObjectInfo();
				return;
			}
		}
		else
		{
			if( Count > 5 )
				CallBackFunc( -1 );
			else
				sendObjectInfo();
			return;
		}

		Count = 0;
		SaveLoad.instance.SetObjects_Data((ObjectInfoPacket)packet);	
		sendMyRank();

		
	}

	private void sendMyRank()
	{
		Count++;
		RalrevikPacket.Instance.sendGetMyRank( new RalrevikPacket.onGameRalrevikResultPacket(MyRank), 1, true);
	}
	
	private void MyRank(Aunp.Base.BasePacket packet)
	{
		int nError = 0;		
		Utils.Log.t("UserRank class RankPoint");
		if( null != packet )
		{
			nError = packet.getError();
			if( nError != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR )
			{
				if( Count > 5 )
					CallBackFunc( nError );
				else
					sendMyRank();
				return;
			}
		}
		else
		{
			if( Count > 5 )
				CallBackFunc( -1 );
			else
				sendMyRank();
			return;
		}
		
		Count = 0;

		RankInfoPacket rank = (RankInfoPacket)packet;
		// No rank entry means none exists yet, so one is registered with 0 points before
		// reporting. Otherwise the chain reports immediately.
		if(rank.getItemCount() == 0)
		{
			sendRankRegist();
		}
		else
		{
			CallBackFunc( nError );
		}

	}

	private void sendRankRegist()
	{
		Count++;
		RalrevikPacket.Instance.sendRankPoint( new RalrevikPacket.onGameRalrevikResultPacket( RankRegist ), 1, 0);			
	}
	
	private void RankRegist(Aunp.Base.BasePacket packet)
	{
		int nError = 0;
		Utils.Log.t("UserLogin class RankRegist");
		if( null != packet )
		{
			nError = packet.getError();
			if( nError != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR )
			{
				if( Count > 5 )
					CallBackFunc( nError );
				else
					sendRankRegist();
				return;
			}
		}
		else
		{
			if( Count > 5 )
				CallBackFunc( -1 );
			else
				sendRankRegist();
			return;
		}
		Count = 0;
		
		CallBackFunc(nError);
		
	}
	
	
}

#region UserPreWeekRank
/// <summary>
/// Previous-week ranking: GetPreWeekRank fills WorldPreWeekrankData, and GetMyPreeWeekRank fetches
/// the user's own entry through a separate callback.
/// </summary>
public class UserPreWeekRank : Base {
	public const int Rank_ID = 1;
	/// <summary>
	/// Keyed by each entry's rank number, not by list position.
	/// </summary>
	public Dictionary<int, Rank> WorldPreWeekrankData = new Dictionary<int, Rank>();
	
	protected static UserPreWeekRank _instance = null;
	public static UserPreWeekRank Instance {
		get {
			if (_instance == null)
			{
				_instance = new UserPreWeekRank();
				if (_instance == null)
				{
					Utils.Log.t("UserPreWeekRank is null.");
				}
			}
			return _instance;
		}
	}
	
	public void GetPreWeekRank(onCallBackBaseResult func, GameObject loadicon)
	{
		Count = 0;
		base.Connect(func, loadicon);
		sendWorldPreWeekRank();
		
	}

	private void sendWorldPreWeekRank()
	{
		Count++;
		RalrevikPacket.Instance.sendGetRankALL( new RalrevikPacket.onGameRalrevikResultPacket(WorldPreWeekRank), 1, 0, 3, false);
	}
	
	private void WorldPreWeekRank(Aunp.Base.BasePacket packet)
	{	
		Debug.Log("UserPreWeekRank class WorldPreWeekRank");
		int nError = 0;		
		if( null != packet )
		{
			nError = packet.getError();
			if( nError != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR )
			{
				if( Count > 5 )
					CallBackFunc( nError );
				else
					sendWorldPreWeekRank();
				return;
			}
		}
		else
		{
			if( Count > 5 )
				CallBackFunc( -1 );
			else
				sendWorldPreWeekRank();
			return;
		}
		
		RankInfoPacket rank = (RankInfoPacket)packet;		
		WorldPreWeekrankData.Clear();
		
		Debug.Log("UserPreWeekRank rank.getItemCount() :" + rank.getItemCount());
		for(int i =0; i< rank.getItemCount(); i++)
		{
			Rank info = rank.getResult(i);
			// Dictionary.Add throws ArgumentException if two entries carry the same rank, which
			// leaves the dictionary partly filled and CallBackFunc uncalled.
			WorldPreWeekrankData.Add(info.getRank(), info );
		}
		
		CallBackFunc( nError );
	}

	public delegate void onCallBackRankResult(Rank info);
	private onCallBackRankResult callBackRank;

	/// <summary>
	/// Does not call Connect. The result goes to callBackRank alone: the first rank entry, or null
	/// when the reply is empty or all retries fail.
	/// </summary>
	public void GetMyPreeWeekRank(onCallBackRankResult func)
	{
		Count = 0;
		callBackRank = func;
		sendMyPreeWeekRank();
	}
	
	private void sendMyPreeWeekRank()
	{
		Count++;
		RalrevikPacket.Instance.sendGetMyRank( new RalrevikPacket.onGameRalrevikResultPacket(MyPreeWeekRank), 1, false);
	}
	
	private void MyPreeWeekRank(Aunp.Base.BasePacket packet)
	{
		int nError = 0;		
		Utils.Log.t("UserPreWeekRank class MyPreeWeekRank");
		if( null != packet )
		{
			nError = packet.getError();
			if( nError != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR )
			{
				if( Count > 5 )
					callBackRank( null );
				else
					sendMyPreeWeekRank();
				return;
			}
		}
		else
		{
			if( Count > 5 )
				callBackRank( null );
			else
				sendMyPreeWeekRank();
			return;
			
		}
		
		RankInfoPacket rank = packet as RankInfoPacket;
		// An empty reply is reported as null, the same as a failure, so callers cannot tell the
		// two apart.
		if(rank.getItemCount() > 0)
		{
			Rank info = rank.getResult(0);
			
			callBackRank( info );
		}
		else
		{
			callBackRank( null );
		}
		
		
	}
}

#endregion

/// <summary>
/// Plain value holder for one player's level, hero type, pet type and country, filled by its
/// constructor.
/// </summary>
public struct stRankInfo
{
	public int lv;
	public int heroType;
	public int petType;
	public string country;
	
	public stRankInfo(int _lv, int _hero, int _pet, string _country)
	{
		lv = _lv;
		heroType = _hero;
		petType = _pet;
		country = _country;
	}
}

#endregion
