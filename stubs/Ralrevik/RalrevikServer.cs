// Stand-in for the game server (not its code): one in-memory server in the same process, which
// JalreTia.RalrevikPacket talks to. It keeps the accounts (items, objects, mail, events), the ranks
// by category and week and the paddle charge, and computes each reply from that state and the
// request. Its tables (point shop, random boxes, events, store SKUs, first mail, rival players,
// notice files) are the stand-in's own data. It dials nothing: Config's ip and port are not read.
// Aunp.Data.Message is named in full: the game has a Message class of its own.
// Reset, Get_Account / Get_AccountBySeq, Get_RankPoint and ClockOffset are for tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Aunp.Base;
using Aunp.Data;
using Aunp.Packet;
using UnityEngine;
using FileInfo = Aunp.Data.FileInfo;

namespace JalreTia
{
	public static class RalrevikServer
	{
		// one player's account
		public class Account
		{
			public string m_LoginId;
			public string m_AuthSeq;
			public string m_Nickname = "";
			// "country,level,hero,pet" once the game has sent it (sendUserDataPacket), "null" before
			public string m_Imgurl = "null";
			// set when the account is created, cleared once its objects are set up
			public bool m_FirstLogin = true;
			// items by (type, id): coin 1/1, ruby 1/2, paddle 1/3, treasure points 2/4, boosters
			// 2/5..12, high scores 3/13..15
			public readonly Dictionary<(int type, int id), long> m_Items = new Dictionary<(int type, int id), long>();
			// objects by name: UserSaveData, Hero_001..Hero_008, Pet_001..Pet_021
			public readonly Dictionary<string, ServerObject> m_Objects = new Dictionary<string, ServerObject>();
			public readonly List<Mail> m_Mailbox = new List<Mail>();
			// event id -> the period it was last received in (see EventReward)
			public readonly Dictionary<int, string> m_Events = new Dictionary<int, string>();

			internal bool m_charging;
			internal float m_chargeStart;
			internal int m_recharged;
			internal DateTime m_bestWeek, m_bestDay;

			public long Get_Item(int type, int id)
			{
				long count;
				return m_Items.TryGetValue((type, id), out count) ? count : 0;
			}
		}

		public class ServerObject
		{
			public string m_Name;
			public int m_Type;
			public readonly Dictionary<string, string> m_Data = new Dictionary<string, string>();
		}

		public class Mail
		{
			public string m_Key, m_FromSeq, m_Text;
			public int m_ItemType, m_ItemId;
			public long m_Count;
		}

		// a point-shop entry: the price, then items and/or one object value as the goods
		class ShopItem
		{
			public int payType, payId;
			public long price;
			public (int type, int id, long count)[] items = new (int, int, long)[0];
			public string objectName, objectKey, objectValue;
		}

		// a random box and what it holds; an entry with count 0 only names its object (an egg
		// names the pet, which the game then adds, levels up or pays out itself)
		class Box
		{
			public int idx, type, payType, payId;
			public long price;
			public string name;
			public List<(string objectId, int attr, int weight, int itemType, int itemId, long count)> entries
				= new List<(string, int, int, int, int, long)>();
		}

		enum Period { ANY, ONCE, DAY, WEEK }

		// an event's reward; a rank event asks for last week's rank (category 1) in rankFrom..rankTo
		class EventReward
		{
			public int itemType, itemId;
			public long count;
			public Period period;
			public int rankFrom, rankTo;
		}

		const int OK = (int)Ralrevik_Error.E_SUCCESS_NON_ERROR;
		const int NOT_ENOUGH = (int)Ralrevik_Error.E_NOT_ENOUGH_ITEM;
		const int UNKNOWN = (int)Ralrevik_Error.E_UNKNOWN_ID;
		const int NO_ACCOUNT = (int)Ralrevik_Error.E_NO_ACCOUNT;
		const int NO_OBJECT = (int)Ralrevik_Error.E_NO_OBJECT;
		const int NOT_AVAILABLE = (int)Ralrevik_Error.E_EVENT_NOT_AVAILABLE;

		const int USER = (int)Ralrevik_ObjectType._1_USER;
		const int HERO = (int)Ralrevik_ObjectType._2_HERO;
		const int PET = (int)Ralrevik_ObjectType._3_PET;
		const int HERO_COUNT = 8, PET_COUNT = 21;
		static readonly (int type, int id) COIN = (1, 1), RUBY = (1, 2), PADDLE = (1, 3), TREASURE = (2, 4);
		static readonly (int type, int id) SHOWTIME = (2, 10), HIGHSCORE = (3, 13), HIGHSCORE_WEEK = (3, 14), HIGHSCORE_DAY = (3, 15);

		// the game's clock for days and weeks; a test may move it
		public static TimeSpan ClockOffset;
		// a test sets it: the next Refuse requests (an account's, and the box lists) answer E_NO_ACCOUNT
		public static int Refuse;
		static DateTime Now { get { return DateTime.Now + ClockOffset; } }

		static readonly Dictionary<string, Account> s_byLogin = new Dictionary<string, Account>();
		static readonly Dictionary<string, Account> s_bySeq = new Dictionary<string, Account>();
		// (category, Monday of the week) -> authseq -> points, in the order registered
		static readonly Dictionary<(int, DateTime), Dictionary<string, long>> s_ranks = new Dictionary<(int, DateTime), Dictionary<string, long>>();
		static readonly HashSet<string> s_orders = new HashSet<string>();
		static int s_nextSeq, s_nextMail;
		// the client's settings, for the paddle charge (DEFAULT_CHARGENUM, DEFAULT_CHARGETIME)
		static Config s_config = new Config();

		static readonly Dictionary<int, ShopItem> s_shop = new Dictionary<int, ShopItem>();
		static readonly List<Box> s_boxes = new List<Box>();
		static readonly Dictionary<int, EventReward> s_events = new Dictionary<int, EventReward>();
		static readonly Dictionary<string, long> s_skus = new Dictionary<string, long>();
		static readonly string[] s_notices = { "notice_1.png", "notice_2.png" };

		static RalrevikServer()
		{
			Build_Tables();
			Seed();
		}

		// an empty server (only the rival players), a fresh client and the real clock
		public static void Reset()
		{
			s_byLogin.Clear();
			s_bySeq.Clear();
			s_ranks.Clear();
			s_orders.Clear();
			ClockOffset = TimeSpan.Zero;
			Refuse = 0;
			s_config = new Config();
			Seed();
			RalrevikPacket.Drop();
		}

		public static Account Get_Account(string loginId)
		{
			Account a;
			return loginId != null && s_byLogin.TryGetValue(loginId, out a) ? a : null;
		}

		public static Account Get_AccountBySeq(string authseq)
		{
			Account a;
			return authseq != null && s_bySeq.TryGetValue(authseq, out a) ? a : null;
		}

		// the points registered for the account this week or last week, -1 if none
		public static long Get_RankPoint(string authseq, int category, bool thisWeek)
		{
			long point;
			return Table(category, thisWeek).TryGetValue(authseq ?? "", out point) ? point : -1;
		}

		internal static void Connect(Config config) { s_config = config; }

		#region tables
		// The stand-in's own tables. Prices follow what the game's scripts take locally where they
		// show it (the shop_gold / shop_pad ruby prices, 7 rubies for the revival, the weekly rank
		// rewards of RewardMyRank); the rest are picked here.
		static void Build_Tables()
		{
			// 1..5 coins for rubies, 6..10 paddles for rubies (shop_gold, shop_pad)
			long[] goldRuby = { 10, 55, 120, 400, 750 };
			long[] gold = { 10000, 60000, 140000, 500000, 1000000 };
			long[] padRuby = { 5, 11, 24, 65, 150 };
			long[] pads = { 5, 12, 27, 75, 180 };
			for (int i = 0; i < 5; i++)
			{
				s_shop[1 + i] = new ShopItem { payType = RUBY.type, payId = RUBY.id, price = goldRuby[i], items = new[] { (COIN.type, COIN.id, gold[i]) } };
				s_shop[6 + i] = new ShopItem { payType = RUBY.type, payId = RUBY.id, price = padRuby[i], items = new[] { (PADDLE.type, PADDLE.id, pads[i]) } };
			}
			// 11..17 heroes 2..8 (shop_chr sends 10 + index; hero 1 is owned from the start and 10
			// is the paddle pack); hero index 6 is paid with coins, the others with rubies; the prices
			// are DataManager's (Get_CharPrice, Get_CharPrice_gold), which shop_chr takes locally
			long[] heroPrice = { 0, 30, 50, 50, 80, 80, 5000, 100 };
			for (int i = 1; i < HERO_COUNT; i++)
			{
				bool coins = i == 6;
				s_shop[10 + i] = new ShopItem { payType = RUBY.type, payId = coins ? COIN.id : RUBY.id, price = heroPrice[i],
					objectName = HeroName(i), objectKey = "_get", objectValue = "1" };
			}
			// hero upgrade (HeroData): 110 + index * 10 + current level (1..7) -> level + 1, coins at
			// DataManager's Get_CharLevelUpPrice
			for (int i = 0; i < HERO_COUNT; i++)
				for (int lv = 1; lv < 8; lv++)
					s_shop[110 + i * 10 + lv] = new ShopItem { payType = COIN.type, payId = COIN.id, price = 1000 + i * 200,
						objectName = HeroName(i), objectKey = "hero_lv", objectValue = (lv + 1).ToString() };
			// pet upgrade (PetData): 1000 + index * 100 + current level (1..9) -> level + 1, coins:
			// 300 a level for pets 1-5, 600 for 6-8, 900 for 9-17, 1200 for 18-21 (shop_pet's price)
			for (int i = 0; i < PET_COUNT; i++)
				for (int lv = 1; lv < 10; lv++)
					s_shop[1000 + i * 100 + lv] = new ShopItem { payType = COIN.type, payId = COIN.id, price = lv * (i < 5 ? 300L : i < 8 ? 600L : i < 17 ? 900L : 1200L),
						objectName = PetName(i), objectKey = "pet_lv", objectValue = (lv + 1).ToString() };
			// revival in a round (GameControl): 7 rubies, the goods are the continue itself
			s_shop[20000] = new ShopItem { payType = RUBY.type, payId = RUBY.id, price = 7 };

			// box type 1: the treasure box, 100 treasure points a draw; attr is the prize number
			// that menu_treasure shows
			Box treasure = new Box { idx = 1, type = 1, name = "treasure_box", payType = TREASURE.type, payId = TREASURE.id, price = 100 };
			treasure.entries.Add(("coin_1000", 1, 50, COIN.type, COIN.id, 1000));
			treasure.entries.Add(("ruby_5", 2, 25, RUBY.type, RUBY.id, 5));
			treasure.entries.Add(("paddle_3", 3, 20, PADDLE.type, PADDLE.id, 3));
			treasure.entries.Add(("ruby_30", 4, 5, RUBY.type, RUBY.id, 30));
			s_boxes.Add(treasure);
			// box type 2: the eggs, in the order shop_pet sends (0 hybrid, 1 evolved, 2 normal,
			// 3 any pet), at the rubies shop_pet takes; each draw names a pet
			Add_Egg(1, "egg_hybrid", 40, 17, PET_COUNT);
			Add_Egg(2, "egg_evolved", 20, 8, 17);
			Add_Egg(3, "egg_normal", 10, 0, 8);
			Add_Egg(4, "egg_random", 30, 0, PET_COUNT);

			// events (EventData): 7 daily gift, 8 level up, 9..11 last week's rank 1..3 (the rubies
			// RewardMyRank shows), 12 last week's rank 4..50, 14 rewarded ad, 140..143 invites
			s_events[7] = new EventReward { itemType = COIN.type, itemId = COIN.id, count = 1000, period = Period.DAY };
			s_events[8] = new EventReward { itemType = RUBY.type, itemId = RUBY.id, count = 3, period = Period.ANY };
			s_events[9] = new EventReward { itemType = RUBY.type, itemId = RUBY.id, count = 100, period = Period.WEEK, rankFrom = 1, rankTo = 1 };
			s_events[10] = new EventReward { itemType = RUBY.type, itemId = RUBY.id, count = 50, period = Period.WEEK, rankFrom = 2, rankTo = 2 };
			s_events[11] = new EventReward { itemType = RUBY.type, itemId = RUBY.id, count = 30, period = Period.WEEK, rankFrom = 3, rankTo = 3 };
			s_events[12] = new EventReward { itemType = COIN.type, itemId = COIN.id, count = 10000, period = Period.WEEK, rankFrom = 4, rankTo = 50 };
			s_events[14] = new EventReward { itemType = RUBY.type, itemId = RUBY.id, count = 2, period = Period.ANY };
			s_events[140] = new EventReward { itemType = RUBY.type, itemId = RUBY.id, count = 10, period = Period.ONCE };
			s_events[141] = new EventReward { itemType = RUBY.type, itemId = RUBY.id, count = 20, period = Period.ONCE };
			s_events[142] = new EventReward { itemType = RUBY.type, itemId = RUBY.id, count = 40, period = Period.ONCE };
			s_events[143] = new EventReward { itemType = COIN.type, itemId = COIN.id, count = 500, period = Period.ANY };

			// store SKUs (NativeManager) -> rubies credited
			s_skus["ruby_30"] = 30;
			s_skus["ruby_105"] = 105;
			s_skus["ruby_330"] = 330;
			s_skus["ruby_575"] = 575;
			s_skus["ruby_1300"] = 1300;
		}

		static void Add_Egg(int idx, string name, long price, int firstPet, int endPet)
		{
			Box egg = new Box { idx = idx, type = 2, name = name, payType = RUBY.type, payId = RUBY.id, price = price };
			for (int i = firstPet; i < endPet; i++) egg.entries.Add((PetName(i), i + 1, 1, 0, 0, 0));
			s_boxes.Add(egg);
		}

		// the rival players of the ranking: nickname, country, level, hero, pet, points this week
		// and last week (0: none)
		static void Seed()
		{
			s_nextSeq = 100001;
			s_nextMail = 1;
			var rivals = new (string nick, string country, int lv, int hero, int pet, long week, long lastWeek)[]
			{
				("Moonbeam", "us", 24, 5, 12, 184500, 176200),
				("Kitebird", "kr", 21, 4, 9, 152300, 160400),
				("Ironpaw", "jp", 18, 3, 7, 98700, 120900),
				("Marlow", "fr", 15, 2, 5, 64200, 58300),
				("Pebble", "de", 12, 1, 3, 35800, 41000),
				("Tamsin", "ru", 9, 2, 2, 18400, 0),
				("Quill", "us", 6, 1, 1, 7600, 9900),
				("Brisk", "kr", 3, 0, 0, 2100, 0),
			};
			foreach (var r in rivals)
			{
				Account a = New_Account(null);
				a.m_Nickname = r.nick;
				a.m_Imgurl = r.country + "," + r.lv + "," + r.hero + "," + r.pet;
				a.m_FirstLogin = false;
				ServerObject user = Add_Object(a, "UserSaveData", USER);
				user.m_Data["_hero"] = user.m_Data["week_hero"] = HeroName(r.hero);
				user.m_Data["_pet"] = user.m_Data["week_pet"] = PetName(r.pet);
				user.m_Data["lv"] = user.m_Data["week_lv"] = r.lv.ToString();
				user.m_Data["countrycode"] = r.country;
				Table(1, true)[a.m_AuthSeq] = r.week;
				if (r.lastWeek > 0) Table(1, false)[a.m_AuthSeq] = r.lastWeek;
			}
		}

		static string HeroName(int index) { return string.Format("Hero_{0:000}", index + 1); }
		static string PetName(int index) { return string.Format("Pet_{0:000}", index + 1); }
		#endregion

		#region accounts, items and objects
		static Account New_Account(string loginId)
		{
			Account a = new Account { m_LoginId = loginId, m_AuthSeq = (s_nextSeq++).ToString() };
			s_bySeq[a.m_AuthSeq] = a;
			if (loginId != null) s_byLogin[loginId] = a;
			return a;
		}

		static ServerObject Add_Object(Account a, string name, int type)
		{
			ServerObject o = new ServerObject { m_Name = name, m_Type = type };
			a.m_Objects[name] = o;
			return o;
		}

		// the account of a request; the paddle charge is brought up to date first
		static Account Find(string authseq)
		{
			if (Refuse > 0) { Refuse--; return null; }
			Account a = Get_AccountBySeq(authseq);
			if (a != null) a.m_recharged += Recharge(a);
			return a;
		}

		// the 15 items of Ralrevik_ItemID, each with the type of the same name in Ralrevik_ItemType
		static bool Valid_Item(int type, int id)
		{
			if (id <= (int)Ralrevik_ItemID.NULL || id >= (int)Ralrevik_ItemID._MAX) return false;
			return type == (int)(Ralrevik_ItemType)Enum.Parse(typeof(Ralrevik_ItemType), ((Ralrevik_ItemID)id).ToString());
		}

		// takes and adds the counts (negative takes) if every one is a known item and none goes
		// below zero; else changes nothing
		static int Change_Items(Account a, params (int type, int id, long count)[] changes)
		{
			Dictionary<(int, int), long> after = new Dictionary<(int, int), long>();
			foreach (var c in changes)
			{
				if (!Valid_Item(c.type, c.id)) return UNKNOWN;
				long have;
				if (!after.TryGetValue((c.type, c.id), out have)) have = a.Get_Item(c.type, c.id);
				after[(c.type, c.id)] = have + c.count;
				if (have + c.count < 0) return NOT_ENOUGH;
			}
			foreach (var pair in after) a.m_Items[pair.Key] = pair.Value;
			a.m_recharged += Recharge(a);
			return OK;
		}

		static ItemInfo[] Items(Account a)
		{
			return a.m_Items.OrderBy(p => p.Key.id).Select(p => new ItemInfo(p.Key.type, p.Key.id, p.Value)).ToArray();
		}

		static ItemsDataPacket Items_Reply(Account a, int error)
		{
			return new ItemsDataPacket(error, error == OK ? Items(a) : null);
		}

		static ObjectInfo Info(ServerObject o) { return new ObjectInfo(o.m_Name, o.m_Type, o.m_Data); }

		static UserInfo Info(Account a) { return new UserInfo(a.m_AuthSeq, a.m_Nickname, a.m_Imgurl); }
		#endregion

		#region login, account, items, objects
		// creates the account on its first login; it is reported as first until its objects are set up
		public static LoginPacket Login(string loginId, out string authseq)
		{
			authseq = string.Empty;
			if (Refuse > 0) { Refuse--; return new LoginPacket(NO_ACCOUNT, 0); }
			if (string.IsNullOrEmpty(loginId)) return new LoginPacket(NO_ACCOUNT, 0);
			Account a = Get_Account(loginId);
			if (a == null)
			{
				a = New_Account(loginId);
				Add_Mail(a, "GM_MANAGER", "Welcome! Here are 10 rubies to start with.", RUBY.type, RUBY.id, 10);
				Add_Mail(a, "GM_MANAGER", "A gift of 3 paddles for your first games.", PADDLE.type, PADDLE.id, 3);
				Add_Mail(a, s_bySeq.Values.First(x => x.m_LoginId == null).m_AuthSeq, "Good luck! 1,000 coins from me.", COIN.type, COIN.id, 1000);
			}
			authseq = a.m_AuthSeq;
			return new LoginPacket(OK, a.m_FirstLogin ? 1 : 0);
		}

		// the starting items: 3000 coins, 10 rubies, a full set of paddles, none of the others
		public static ItemsDataPacket Item_Init(string authseq)
		{
			Account a = Find(authseq);
			if (a == null) return Items_Reply(null, NO_ACCOUNT);
			a.m_Items.Clear();
			for (int id = 1; id < (int)Ralrevik_ItemID._MAX; id++)
			{
				int type = (int)(Ralrevik_ItemType)Enum.Parse(typeof(Ralrevik_ItemType), ((Ralrevik_ItemID)id).ToString());
				a.m_Items[(type, id)] = 0;
			}
			a.m_Items[COIN] = 3000;
			a.m_Items[RUBY] = 10;
			a.m_Items[PADDLE] = s_config.DEFAULT_CHARGENUM;
			a.m_charging = false;
			return Items_Reply(a, OK);
		}

		// the starting objects: the user's data, 8 heroes and 21 pets, of which hero 1 and pet 1 are owned
		public static ObjectInfoPacket Object_Init(string authseq)
		{
			Account a = Find(authseq);
			if (a == null) return new ObjectInfoPacket(NO_ACCOUNT, authseq, null);
			a.m_Objects.Clear();
			ServerObject user = Add_Object(a, "UserSaveData", USER);
			user.m_Data["_hero"] = user.m_Data["week_hero"] = HeroName(0);
			user.m_Data["_pet"] = user.m_Data["week_pet"] = PetName(0);
			user.m_Data["lv"] = user.m_Data["week_lv"] = "1";
			user.m_Data["exp"] = "0";
			foreach (string key in new[] { "HP_lv", "ST_lv", "Hunter_lv", "Block_lv" }) user.m_Data[key] = "1";
			foreach (string key in new[] { "invite_num", "invite_10", "invite_20", "invite_40" }) user.m_Data[key] = "0";
			for (int i = 0; i < HERO_COUNT; i++)
			{
				ServerObject hero = Add_Object(a, HeroName(i), HERO);
				hero.m_Data["_get"] = i == 0 ? "1" : "0";
				hero.m_Data["hero_lv"] = "1";
				hero.m_Data["skill_lv"] = "1";
			}
			for (int i = 0; i < PET_COUNT; i++)
			{
				ServerObject pet = Add_Object(a, PetName(i), PET);
				pet.m_Data["_get"] = i == 0 ? "1" : "0";
				pet.m_Data["pet_lv"] = i == 0 ? "1" : "0";
			}
			a.m_FirstLogin = false;
			return new ObjectInfoPacket(OK, authseq, a.m_Objects.Values.Select(Info));
		}

		public static UserInfoPacket User_Info(string authseq)
		{
			Account a = Find(authseq);
			if (a == null) return new UserInfoPacket(NO_ACCOUNT, null);
			return new UserInfoPacket(OK, new[] { Info(a) });
		}

		public static UserInfoPacket Set_UserData(string authseq, string nickname, string imgurl)
		{
			Account a = Find(authseq);
			if (a == null) return new UserInfoPacket(NO_ACCOUNT, null);
			a.m_Nickname = nickname ?? "";
			a.m_Imgurl = imgurl ?? "null";
			return new UserInfoPacket(OK, new[] { Info(a) });
		}

		// the account goes, with its ranks
		public static BasePacket Drop_Out(string authseq)
		{
			Account a = Find(authseq);
			if (a == null) return new BasePacket(NO_ACCOUNT);
			s_bySeq.Remove(a.m_AuthSeq);
			if (a.m_LoginId != null) s_byLogin.Remove(a.m_LoginId);
			foreach (Dictionary<string, long> table in s_ranks.Values) table.Remove(a.m_AuthSeq);
			return new BasePacket(OK);
		}

		public static ItemsInfoPacket Item_Info(string authseq)
		{
			Account a = Find(authseq);
			if (a == null) return new ItemsInfoPacket(NO_ACCOUNT, null);
			return new ItemsInfoPacket(OK, Items(a));
		}

		public static ItemsDataPacket Add_Items(string authseq, params (int type, int id, long count)[] adds)
		{
			Account a = Find(authseq);
			return a == null ? Items_Reply(null, NO_ACCOUNT) : Items_Reply(a, Change_Items(a, adds));
		}

		public static ItemsDataPacket Use_Items(string authseq, params (int type, int id, long count)[] uses)
		{
			Account a = Find(authseq);
			if (a == null) return Items_Reply(null, NO_ACCOUNT);
			return Items_Reply(a, Change_Items(a, uses.Select(u => (u.type, u.id, -u.count)).ToArray()));
		}

		public static ItemsDataPacket Buy_Item(string authseq, int payType, int payId, long payValue, int buyType, int buyId, long buyValue)
		{
			Account a = Find(authseq);
			if (a == null) return Items_Reply(null, NO_ACCOUNT);
			return Items_Reply(a, Change_Items(a, (payType, payId, -payValue), (buyType, buyId, buyValue)));
		}

		// the show-time boosters left after a round, as the game counts them
		public static ItemsDataPacket Set_ShowTime(string authseq, long count)
		{
			Account a = Find(authseq);
			if (a == null) return Items_Reply(null, NO_ACCOUNT);
			return Items_Reply(a, Change_Items(a, (SHOWTIME.type, SHOWTIME.id, count - a.Get_Item(SHOWTIME.type, SHOWTIME.id))));
		}

		// the player's objects (type 0) or those of one type, of any account
		public static ObjectInfoPacket Object_Info(string authseq, int type)
		{
			Account a = Find(authseq);
			if (a == null) return new ObjectInfoPacket(NO_ACCOUNT, authseq, null);
			return new ObjectInfoPacket(OK, authseq, a.m_Objects.Values.Where(o => type == 0 || o.m_Type == type).Select(Info));
		}

		// sets values of one object, found by name
		public static ObjectInfoPacket Object_Edit(string authseq, string name, params (string key, string value)[] values)
		{
			Account a = Find(authseq);
			if (a == null) return new ObjectInfoPacket(NO_ACCOUNT, authseq, null);
			ServerObject o;
			if (name == null || !a.m_Objects.TryGetValue(name, out o)) return new ObjectInfoPacket(NO_OBJECT, authseq, null);
			foreach (var v in values) o.m_Data[v.key] = v.value ?? "";
			return new ObjectInfoPacket(OK, authseq, new[] { Info(o) });
		}

		// a hatched pet joins the player's pets, at level 1 unless it has a level
		public static ObjectInfoPacket Pet_Add(string authseq, string name)
		{
			Account a = Find(authseq);
			if (a == null) return new ObjectInfoPacket(NO_ACCOUNT, authseq, null);
			ServerObject o;
			if (name == null || !a.m_Objects.TryGetValue(name, out o) || o.m_Type != PET) return new ObjectInfoPacket(NO_OBJECT, authseq, null);
			int level;
			string text;
			o.m_Data["_get"] = "1";
			o.m_Data["pet_lv"] = Math.Max(1, o.m_Data.TryGetValue("pet_lv", out text) && int.TryParse(text, out level) ? level : 0).ToString();
			return new ObjectInfoPacket(OK, authseq, new[] { Info(o) });
		}
		#endregion

		#region point shop, store, boxes
		public static PointShopResultPacket Point_Shop_Buy(string authseq, int shopId)
		{
			Account a = Find(authseq);
			if (a == null) return new PointShopResultPacket(NO_ACCOUNT, 0, null);
			ShopItem s;
			if (!s_shop.TryGetValue(shopId, out s)) return new PointShopResultPacket(UNKNOWN, 0, null);
			ServerObject o = null;
			if (s.objectName != null && !a.m_Objects.TryGetValue(s.objectName, out o)) return new PointShopResultPacket(NO_OBJECT, 0, null);
			List<(int, int, long)> changes = new List<(int, int, long)> { (s.payType, s.payId, -s.price) };
			changes.AddRange(s.items);
			int error = Change_Items(a, changes.ToArray());
			if (error != OK) return new PointShopResultPacket(error, 0, null);
			List<PointShopResult> results = s.items.Select(i => new PointShopResult("")).ToList();
			if (o != null)
			{
				o.m_Data[s.objectKey] = s.objectValue;
				results.Add(new PointShopResult(o.m_Name));
			}
			return new PointShopResultPacket(OK, int.Parse(a.m_AuthSeq), results);
		}

		// a store purchase (already paid through the store) credits its SKU's rubies once per order
		public static ItemsDataPacket Shop_Buy(string authseq, string sku, string orderId)
		{
			Account a = Find(authseq);
			if (a == null) return Items_Reply(null, NO_ACCOUNT);
			long rubies;
			if (sku == null || !s_skus.TryGetValue(sku, out rubies)) return Items_Reply(a, UNKNOWN);
			if (!string.IsNullOrEmpty(orderId) && !s_orders.Add(orderId)) return Items_Reply(a, OK);
			return Items_Reply(a, Change_Items(a, (RUBY.type, RUBY.id, rubies)));
		}

		// a box's price is optType (item id) / optValue (count), optResult its item type, desc the
		// price as text
		public static RandomBoxInfoPacket Random_Box_Info(int type)
		{
			if (Refuse > 0) { Refuse--; return new RandomBoxInfoPacket(NO_ACCOUNT, null); }
			Box[] boxes = s_boxes.Where(b => b.type == type).ToArray();
			if (boxes.Length == 0) return new RandomBoxInfoPacket(UNKNOWN, null);
			return new RandomBoxInfoPacket(OK, boxes.Select(b => new RandomBox(b.idx, b.type, b.name, b.price.ToString(), b.payType, b.payId, (int)b.price)));
		}

		// takes the price and draws count entries by weight with UnityEngine.Random, adding their items
		public static RandomBoxResultPacket Random_Box_Draw(string authseq, string name, int count)
		{
			Account a = Find(authseq);
			if (a == null) return new RandomBoxResultPacket(NO_ACCOUNT, null);
			Box box = s_boxes.FirstOrDefault(b => b.name == name);
			if (box == null || count < 1) return new RandomBoxResultPacket(UNKNOWN, null);
			List<(int, int, long)> changes = new List<(int, int, long)> { (box.payType, box.payId, -box.price * count) };
			List<RandomBoxResult> results = new List<RandomBoxResult>();
			int total = box.entries.Sum(e => e.weight);
			for (int n = 0; n < count; n++)
			{
				int pick = UnityEngine.Random.Range(0, total);
				var entry = box.entries[box.entries.Count - 1];
				foreach (var e in box.entries)
				{
					if (pick < e.weight) { entry = e; break; }
					pick -= e.weight;
				}
				if (entry.count != 0) changes.Add((entry.itemType, entry.itemId, entry.count));
				results.Add(new RandomBoxResult(entry.objectId, entry.attr));
			}
			int error = Change_Items(a, changes.ToArray());
			return new RandomBoxResultPacket(error, error == OK ? results : null);
		}
		#endregion

		#region events, notices, mail
		// the period key an event was received in, or why it can't be now
		static int Event_Check(Account a, int eventId, out string period)
		{
			period = null;
			EventReward e;
			if (!s_events.TryGetValue(eventId, out e)) return UNKNOWN;
			if (e.rankTo > 0)
			{
				int rank = My_Rank_No(a, 1, false);
				if (rank < e.rankFrom || rank > e.rankTo) return NOT_AVAILABLE;
			}
			switch (e.period)
			{
				case Period.ONCE: period = "once"; break;
				case Period.DAY: period = Now.ToString("yyyy-MM-dd"); break;
				case Period.WEEK: period = Week_Start(Now).ToString("yyyy-MM-dd"); break;
			}
			string last;
			if (period != null && a.m_Events.TryGetValue(eventId, out last) && last == period) return NOT_AVAILABLE;
			return OK;
		}

		// the ids of the events the player can receive now
		public static EventInfosPacket Event_Infos(string authseq)
		{
			Account a = Find(authseq);
			if (a == null) return new EventInfosPacket(NO_ACCOUNT, null);
			string period;
			return new EventInfosPacket(OK, s_events.Keys.Where(id => Event_Check(a, id, out period) == OK).Select(id => (object)id));
		}

		public static ItemsDataPacket Event_Result(string authseq, int eventId)
		{
			Account a = Find(authseq);
			if (a == null) return Items_Reply(null, NO_ACCOUNT);
			string period;
			int error = Event_Check(a, eventId, out period);
			if (error == OK)
			{
				EventReward e = s_events[eventId];
				error = Change_Items(a, (e.itemType, e.itemId, e.count));
				if (error == OK && period != null) a.m_Events[eventId] = period;
			}
			return Items_Reply(a, error);
		}

		// type 1: the notices, blank images shipped beside the stand-in (notice/ in the output)
		public static FileInfoPacket File_Info(int type)
		{
			List<FileInfo> files = new List<FileInfo>();
			if (type == 1)
			{
				int ver = 1;
				foreach (string name in s_notices)
				{
					string path = Path.Combine(AppContext.BaseDirectory, "notice", name);
					byte[] bytes = File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
					string hash = Convert.ToHexString(MD5.HashData(bytes)).ToLowerInvariant();
					files.Add(new FileInfo(name, new Uri(path).AbsoluteUri, "notice " + ver, hash, bytes.Length, type, ver++));
				}
			}
			return new FileInfoPacket(OK, files);
		}

		static void Add_Mail(Account to, string fromSeq, string text, int type, int id, long count)
		{
			to.m_Mailbox.Add(new Mail { m_Key = "mail_" + s_nextMail++, m_FromSeq = fromSeq, m_Text = text, m_ItemType = type, m_ItemId = id, m_Count = count });
		}

		public static MessageInfosPacket Messages(string authseq)
		{
			Account a = Find(authseq);
			if (a == null) return new MessageInfosPacket(NO_ACCOUNT, null);
			return new MessageInfosPacket(OK, a.m_Mailbox.Select(m => new Aunp.Data.Message(m.m_Key, m.m_FromSeq, m.m_Text)));
		}

		// receiving a message adds its goods and removes it
		public static ItemsDataPacket Receive_Message(string authseq, string key)
		{
			Account a = Find(authseq);
			if (a == null) return Items_Reply(null, NO_ACCOUNT);
			Mail m = a.m_Mailbox.FirstOrDefault(x => x.m_Key == key);
			if (m == null) return Items_Reply(a, UNKNOWN);
			int error = Change_Items(a, (m.m_ItemType, m.m_ItemId, m.m_Count));
			if (error == OK) a.m_Mailbox.Remove(m);
			return Items_Reply(a, error);
		}

		// a paddle sent as a message to another player
		public static BasePacket Send_Paddle(string authseq, string toSeq, string text)
		{
			Account a = Find(authseq);
			Account to = Get_AccountBySeq(toSeq);
			if (a == null || to == null) return new BasePacket(NO_ACCOUNT);
			Add_Mail(to, a.m_AuthSeq, text ?? "", PADDLE.type, PADDLE.id, 1);
			return new BasePacket(OK);
		}
		#endregion

		#region ranks
		// weeks start on Monday at 00:00
		static DateTime Week_Start(DateTime t) { return t.Date.AddDays(-(((int)t.DayOfWeek + 6) % 7)); }

		static Dictionary<string, long> Table(int category, bool thisWeek)
		{
			DateTime week = Week_Start(Now).AddDays(thisWeek ? 0 : -7);
			Dictionary<string, long> table;
			if (!s_ranks.TryGetValue((category, week), out table)) s_ranks[(category, week)] = table = new Dictionary<string, long>();
			return table;
		}

		// the table sorted by points, highest first (equal points in the order registered), ranks 1..n
		static List<Rank> Sorted(int category, bool thisWeek)
		{
			List<Rank> ranks = new List<Rank>();
			foreach (var p in Table(category, thisWeek).OrderByDescending(p => p.Value))
			{
				Account a = Get_AccountBySeq(p.Key);
				if (a != null) ranks.Add(new Rank(a.m_AuthSeq, a.m_Nickname, a.m_Imgurl, p.Value, ranks.Count + 1));
			}
			return ranks;
		}

		static int My_Rank_No(Account a, int category, bool thisWeek)
		{
			Rank r = Sorted(category, thisWeek).FirstOrDefault(x => x.getAuthseq() == a.m_AuthSeq);
			return r == null ? 0 : r.getRank();
		}

		// registers the week's points (the best registered this week stays) and the high scores
		public static BasePacket Rank_Point(string authseq, int category, long point)
		{
			Account a = Find(authseq);
			if (a == null) return new BasePacket(NO_ACCOUNT);
			Dictionary<string, long> table = Table(category, true);
			long had;
			table[a.m_AuthSeq] = table.TryGetValue(a.m_AuthSeq, out had) ? Math.Max(had, point) : point;
			DateTime week = Week_Start(Now), day = Now.Date;
			if (a.m_bestWeek != week) { a.m_bestWeek = week; a.m_Items[HIGHSCORE_WEEK] = 0; }
			if (a.m_bestDay != day) { a.m_bestDay = day; a.m_Items[HIGHSCORE_DAY] = 0; }
			foreach (var key in new[] { HIGHSCORE, HIGHSCORE_WEEK, HIGHSCORE_DAY }) a.m_Items[key] = Math.Max(a.Get_Item(key.type, key.id), point);
			return new BasePacket(OK);
		}

		// ranks start..start+count-1 (0-based) of the category, this week or last week
		public static RankInfoPacket Rank_All(int category, int start, int count, bool thisWeek)
		{
			List<Rank> ranks = Sorted(category, thisWeek);
			start = Math.Max(0, start);
			return new RankInfoPacket(OK, ranks.Count, ranks.Skip(start).Take(Math.Max(0, count)));
		}

		// the stand-in keeps no friends: the player ranks among friends alone
		public static RankInfoPacket Rank_Friend(string authseq, int category, int start, int count, bool thisWeek)
		{
			Account a = Find(authseq);
			if (a == null) return new RankInfoPacket(NO_ACCOUNT, 0, null);
			long point;
			List<Rank> ranks = new List<Rank>();
			if (Table(category, thisWeek).TryGetValue(a.m_AuthSeq, out point)) ranks.Add(new Rank(a.m_AuthSeq, a.m_Nickname, a.m_Imgurl, point, 1));
			return new RankInfoPacket(OK, ranks.Count, ranks.Skip(Math.Max(0, start)).Take(Math.Max(0, count)));
		}

		// the player's rank, or no entry when no points are registered
		public static RankInfoPacket My_Rank(string authseq, int category, bool thisWeek)
		{
			Account a = Find(authseq);
			if (a == null) return new RankInfoPacket(NO_ACCOUNT, 0, null);
			List<Rank> ranks = Sorted(category, thisWeek);
			return new RankInfoPacket(OK, ranks.Count, ranks.Where(r => r.getAuthseq() == a.m_AuthSeq));
		}

		// the milliseconds until the weekly reset
		public static RankExtraPacket Rank_Init_Time(int category)
		{
			long mills = (long)(Week_Start(Now).AddDays(7) - Now).TotalMilliseconds;
			return new RankExtraPacket(OK, new[] { new RankExtra(category, mills) });
		}
		#endregion

		#region paddles
		// one paddle back every DEFAULT_CHARGETIME seconds of engine time while below
		// DEFAULT_CHARGENUM; answers how many came back
		static int Recharge(Account a)
		{
			if (!a.m_Items.ContainsKey(PADDLE)) return 0;
			long count = a.m_Items[PADDLE];
			int max = s_config.DEFAULT_CHARGENUM;
			float chargeTime = Math.Max(1, s_config.DEFAULT_CHARGETIME);
			if (count >= max)
			{
				a.m_charging = false;
				return 0;
			}
			if (!a.m_charging || a.m_chargeStart > Time.time)
			{
				a.m_charging = true;
				a.m_chargeStart = Time.time;
				return 0;
			}
			int added = 0;
			while (count < max && Time.time - a.m_chargeStart >= chargeTime)
			{
				count++;
				added++;
				a.m_chargeStart += chargeTime;
			}
			if (added > 0) a.m_Items[PADDLE] = count;
			if (count >= max) a.m_charging = false;
			return added;
		}

		public static int Paddle_Count(string authseq)
		{
			Account a = Find(authseq);
			return a == null ? 0 : (int)a.Get_Item(PADDLE.type, PADDLE.id);
		}

		public static void Paddle_Add(string authseq, int count)
		{
			Account a = Find(authseq);
			if (a != null && count > 0) Change_Items(a, (PADDLE.type, PADDLE.id, count));
		}

		public static int Paddle_Use(string authseq)
		{
			Account a = Find(authseq);
			return a == null ? NO_ACCOUNT : Change_Items(a, (PADDLE.type, PADDLE.id, -1));
		}

		// how many paddles came back since the last call
		public static int Paddle_Update(string authseq)
		{
			Account a = Find(authseq);
			if (a == null) return 0;
			int added = a.m_recharged;
			a.m_recharged = 0;
			return added;
		}

		// whole seconds until the next paddle, 0 when full
		public static int Paddle_Charge_Time(string authseq)
		{
			Account a = Find(authseq);
			if (a == null || !a.m_charging) return 0;
			return Math.Max(1, (int)Math.Ceiling(a.m_chargeStart + Math.Max(1, s_config.DEFAULT_CHARGETIME) - Time.time));
		}
		#endregion
	}
}
