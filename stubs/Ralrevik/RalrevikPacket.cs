// Stand-in for the game server's client SDK (not its code): JalreTia.RalrevikPacket sends each
// request to the in-memory server (RalrevikServer.cs) and hands the reply to the callback at the
// start of the next frame of the engine loop, never inside the send. It keeps what the game reads
// back: AUTHSEQ after login, the player's info and objects. Config's ip and port are never
// dialled.
using System;
using System.Collections.Generic;
using Aunp.Base;
using Aunp.Data;
using Aunp.Packet;
using UnityEngine;

namespace JalreTia
{
	public class RalrevikPacket
	{
		public delegate void onGameRalrevikResultPacket(BasePacket packet);

		static RalrevikPacket s_instance;
		public static RalrevikPacket Instance
		{
			get
			{
				if (s_instance == null) s_instance = new RalrevikPacket();
				return s_instance;
			}
		}

		public Config mConfig = new Config();

		// the player's session, set by the login reply
		public string AUTHSEQ = string.Empty;
		public bool m_bFirstLogin;
		public Rank m_MyRank;
		public UserInfo m_MyUserInfo;
		public ObjectInfo m_ObjUserSaveData;
		public Dictionary<string, ObjectInfo> m_ObjPet = new Dictionary<string, ObjectInfo>();

		// a paddle came back since PaddleChargeTime last answered
		bool m_bRecharged;

		RalrevikPacket() { RalrevikServer.Connect(mConfig); }

		// RalrevikServer.Reset starts a fresh client
		internal static void Drop() { s_instance = null; }

		// the reply reaches the callback on the next frame; received runs first, on success only
		void Reply(onGameRalrevikResultPacket callback, BasePacket packet, Action received = null)
		{
			Engine.Post(() =>
			{
				if (received != null && packet.getError() == (int)Ralrevik_Error.E_SUCCESS_NON_ERROR) received();
				if (callback != null) callback(packet);
			});
		}

		// keeps the player's own objects: UserSaveData and the pets
		void Keep(ObjectInfoPacket packet)
		{
			for (int i = 0; i < packet.getItemCount(); i++)
			{
				ObjectInfo info = packet.getResult(i);
				if (info.getObjectID() == "UserSaveData") m_ObjUserSaveData = info;
				else if (info.getmObjectType() == (int)Ralrevik_ObjectType._3_PET) m_ObjPet[info.getObjectID()] = info;
			}
		}

		#region login and account
		// logs in with mConfig.LoginID; the server creates the account on the first login
		public void sendLoginPacket(onGameRalrevikResultPacket callback)
		{
			string authseq;
			LoginPacket packet = RalrevikServer.Login(mConfig.LoginID, out authseq);
			Reply(callback, packet, () =>
			{
				AUTHSEQ = authseq;
				m_bFirstLogin = packet.getFirstLogin() == 1;
			});
		}

		public void sendUserItemInit(onGameRalrevikResultPacket callback)
		{
			Reply(callback, RalrevikServer.Item_Init(AUTHSEQ));
		}

		public void sendUserObjectInit(onGameRalrevikResultPacket callback)
		{
			ObjectInfoPacket packet = RalrevikServer.Object_Init(AUTHSEQ);
			Reply(callback, packet, () => Keep(packet));
		}

		public void sendMyInfoPacket(onGameRalrevikResultPacket callback)
		{
			UserInfoPacket packet = RalrevikServer.User_Info(AUTHSEQ);
			Reply(callback, packet, () => m_MyUserInfo = packet.getResult(0));
		}

		public void sendGameUserInfoPacket(onGameRalrevikResultPacket callback, string authseq)
		{
			Reply(callback, RalrevikServer.User_Info(authseq));
		}

		// the nickname and the public info ("country,level,hero,pet")
		public void sendUserDataPacket(onGameRalrevikResultPacket callback, string nickname, string imgurl)
		{
			UserInfoPacket packet = RalrevikServer.Set_UserData(AUTHSEQ, nickname, imgurl);
			Reply(callback, packet, () => m_MyUserInfo = packet.getResult(0));
		}

		public void sendUserDropOutPacket(onGameRalrevikResultPacket callback)
		{
			Reply(callback, RalrevikServer.Drop_Out(AUTHSEQ), () => AUTHSEQ = string.Empty);
		}
		#endregion

		#region items
		public void sendItemInfoPacket(onGameRalrevikResultPacket callback)
		{
			Reply(callback, RalrevikServer.Item_Info(AUTHSEQ));
		}

		public void sendAddItemPacket(onGameRalrevikResultPacket callback, int itemType, int itemId, int count)
		{
			Reply(callback, RalrevikServer.Add_Items(AUTHSEQ, (itemType, itemId, count)));
		}

		public void sendUseItemPacket(onGameRalrevikResultPacket callback, int itemType, int itemId, int count)
		{
			Reply(callback, RalrevikServer.Use_Items(AUTHSEQ, (itemType, itemId, count)));
		}

		// one of each booster flagged 1 goes into a round (ItemMenu.UseItems)
		public void sendUseItemPacket(onGameRalrevikResultPacket callback, int hp, int inchworm, int addexp, int fireball, int revival, int angryhunter)
		{
			Reply(callback, RalrevikServer.Use_Items(AUTHSEQ,
				((int)Ralrevik_ItemType._5_ADD_HP, (int)Ralrevik_ItemID._5_ADD_HP, hp),
				((int)Ralrevik_ItemType._8_INCH_WORM, (int)Ralrevik_ItemID._8_INCH_WORM, inchworm),
				((int)Ralrevik_ItemType._7_ADD_EXP, (int)Ralrevik_ItemID._7_ADD_EXP, addexp),
				((int)Ralrevik_ItemType._6_FIRE_BALL, (int)Ralrevik_ItemID._6_FIRE_BALL, fireball),
				((int)Ralrevik_ItemType._11_REVIVAL, (int)Ralrevik_ItemID._11_REVIVAL, revival),
				((int)Ralrevik_ItemType._12_ANGRY_HUNTER, (int)Ralrevik_ItemID._12_ANGRY_HUNTER, angryhunter)));
		}

		public void sendBuyItemPacket(onGameRalrevikResultPacket callback, int payType, int payId, int payValue, int buyType, int buyId, int buyValue)
		{
			Reply(callback, RalrevikServer.Buy_Item(AUTHSEQ, payType, payId, payValue, buyType, buyId, buyValue));
		}

		public void sendGameResultAddItemPacket(onGameRalrevikResultPacket callback, int gold, int ruby)
		{
			Reply(callback, RalrevikServer.Add_Items(AUTHSEQ, ((int)Ralrevik_ItemType._1_COIN, (int)Ralrevik_ItemID._1_COIN, gold), ((int)Ralrevik_ItemType._2_RUBY, (int)Ralrevik_ItemID._2_RUBY, ruby)));
		}

		public void sendUserItemSetShowTime(onGameRalrevikResultPacket callback, int count)
		{
			Reply(callback, RalrevikServer.Set_ShowTime(AUTHSEQ, count));
		}
		#endregion

		#region objects
		public void sendUserObjectInfo(onGameRalrevikResultPacket callback, string authseq)
		{
			ObjectInfoPacket packet = RalrevikServer.Object_Info(authseq, 0);
			Reply(callback, packet, authseq == AUTHSEQ ? () => Keep(packet) : null);
		}

		public void sendHeroObjectInfo(onGameRalrevikResultPacket callback, string authseq)
		{
			Reply(callback, RalrevikServer.Object_Info(authseq, (int)Ralrevik_ObjectType._2_HERO));
		}

		// objects are found by name; the type is not checked
		public void sendObjectEdit(onGameRalrevikResultPacket callback, int objectType, string objectName, string key, int value)
		{
			sendObjectEdit(callback, objectType, objectName, key, value.ToString());
		}

		public void sendObjectEdit(onGameRalrevikResultPacket callback, int objectType, string objectName, string key, string value)
		{
			ObjectInfoPacket packet = RalrevikServer.Object_Edit(AUTHSEQ, objectName, (key, value));
			Reply(callback, packet, () => Keep(packet));
		}

		public void sendPetObjectAdd(onGameRalrevikResultPacket callback, string petName)
		{
			ObjectInfoPacket packet = RalrevikServer.Pet_Add(AUTHSEQ, petName);
			Reply(callback, packet, () => Keep(packet));
		}

		// the hero, pet and level shown beside this week's rank
		public void sendWeekRankObjectEdit(onGameRalrevikResultPacket callback, string hero, string pet, int level)
		{
			ObjectInfoPacket packet = RalrevikServer.Object_Edit(AUTHSEQ, "UserSaveData", ("week_hero", hero), ("week_pet", pet), ("week_lv", level.ToString()));
			Reply(callback, packet, () => Keep(packet));
		}

		public void sendGameResultObjectEdit(onGameRalrevikResultPacket callback, int exp, int level)
		{
			ObjectInfoPacket packet = RalrevikServer.Object_Edit(AUTHSEQ, "UserSaveData", ("exp", exp.ToString()), ("lv", level.ToString()));
			Reply(callback, packet, () => Keep(packet));
		}
		#endregion

		#region shop and boxes
		public void sendPointShopBuy(onGameRalrevikResultPacket callback, int shopId)
		{
			Reply(callback, RalrevikServer.Point_Shop_Buy(AUTHSEQ, shopId));
		}

		// a store purchase that the store has paid
		public void sendShopBuy(onGameRalrevikResultPacket callback, string sku, string orderId)
		{
			Reply(callback, RalrevikServer.Shop_Buy(AUTHSEQ, sku, orderId));
		}

		// type 1 the treasure box, type 2 the eggs
		public void sendRandomBoxInfo(onGameRalrevikResultPacket callback, int boxType)
		{
			Reply(callback, RalrevikServer.Random_Box_Info(boxType));
		}

		public void sendRandomBoxDraw(onGameRalrevikResultPacket callback, string boxName, int count)
		{
			Reply(callback, RalrevikServer.Random_Box_Draw(AUTHSEQ, boxName, count));
		}
		#endregion

		#region events, notices, mail
		public void sendEventInfos(onGameRalrevikResultPacket callback)
		{
			Reply(callback, RalrevikServer.Event_Infos(AUTHSEQ));
		}

		public void sendEventResult(onGameRalrevikResultPacket callback, int eventId)
		{
			Reply(callback, RalrevikServer.Event_Result(AUTHSEQ, eventId));
		}

		public void sendFileInfoPacket(onGameRalrevikResultPacket callback, int fileType)
		{
			Reply(callback, RalrevikServer.File_Info(fileType));
		}

		public void sendMyMessageInfo(onGameRalrevikResultPacket callback)
		{
			Reply(callback, RalrevikServer.Messages(AUTHSEQ));
		}

		// the message's goods are added and the message goes; kind (3 from the game) is not used
		public void sendReceiveMessage(onGameRalrevikResultPacket callback, string messageKey, int kind)
		{
			Reply(callback, RalrevikServer.Receive_Message(AUTHSEQ, messageKey));
		}

		public void sendItemPaddle(onGameRalrevikResultPacket callback, string toAuthseq, string message)
		{
			Reply(callback, RalrevikServer.Send_Paddle(AUTHSEQ, toAuthseq, message));
		}
		#endregion

		#region ranks
		public void sendRankPoint(onGameRalrevikResultPacket callback, int category, long point)
		{
			Reply(callback, RalrevikServer.Rank_Point(AUTHSEQ, category, point));
		}

		// ranks from start (0-based), count of them, this week or last week
		public void sendGetRankALL(onGameRalrevikResultPacket callback, int category, int start, int count, bool thisWeek)
		{
			Reply(callback, RalrevikServer.Rank_All(category, start, count, thisWeek));
		}

		public void sendGetRankFriend(onGameRalrevikResultPacket callback, int category, int start, int count, bool thisWeek)
		{
			Reply(callback, RalrevikServer.Rank_Friend(AUTHSEQ, category, start, count, thisWeek));
		}

		// m_MyRank is the game's own cache (MyRank fills it, game_result empties it); the send keeps
		// nothing, so the main menu asks UserRank for the rank that the result compares with
		public void sendGetMyRank(onGameRalrevikResultPacket callback, int category, bool thisWeek)
		{
			Reply(callback, RalrevikServer.My_Rank(AUTHSEQ, category, thisWeek));
		}

		public void sendRankinitTime(onGameRalrevikResultPacket callback, int category)
		{
			Reply(callback, RalrevikServer.Rank_Init_Time(category));
		}
		#endregion

		#region paddles
		public int PaddleCount()
		{
			return RalrevikServer.Paddle_Count(AUTHSEQ);
		}

		public void PaddleAdd(int count)
		{
			RalrevikServer.Paddle_Add(AUTHSEQ, count);
		}

		// brings the charge up to date (called every frame by the main menu)
		public void PaddleUpdate()
		{
			if (RalrevikServer.Paddle_Update(AUTHSEQ) > 0) m_bRecharged = true;
		}

		// one paddle goes into a round; the result code reaches the callback on the next frame
		public void PaddleUse(Base.onCallBackBaseResult callback)
		{
			int error = RalrevikServer.Paddle_Use(AUTHSEQ);
			Engine.Post(() =>
			{
				if (callback != null) callback(error);
			});
		}

		// whole seconds until the next paddle as text; "0" when full or when one has just come back
		public string PaddleChargeTime()
		{
			if (m_bRecharged)
			{
				m_bRecharged = false;
				return "0";
			}
			return RalrevikServer.Paddle_Charge_Time(AUTHSEQ).ToString();
		}
		#endregion
	}
}
