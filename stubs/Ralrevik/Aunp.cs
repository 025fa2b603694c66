// Stand-in for the game server's client SDK (not its code): the packets that reach the game's
// callbacks and the records they carry, filled by the in-memory server in RalrevikServer.cs.
using System;
using System.Collections.Generic;

namespace Aunp.Base
{
	public class BasePacket
	{
		readonly int m_error;
		public BasePacket(int error) { m_error = error; }
		public int getError() { return m_error; }
	}
}

namespace Aunp.Packet
{
	using Aunp.Base;
	using Aunp.Data;

	// a reply that carries a list of records
	public class ListPacket<T> : BasePacket
	{
		readonly List<T> m_items;
		public ListPacket(int error, IEnumerable<T> items) : base(error) { m_items = new List<T>(items ?? new T[0]); }
		public int getItemCount() { return m_items.Count; }
		public T getResult(int index) { return index < m_items.Count ? m_items[index] : default(T); }
	}

	public class LoginPacket : BasePacket
	{
		readonly int m_firstLogin;
		public LoginPacket(int error, int firstLogin) : base(error) { m_firstLogin = firstLogin; }
		public int getFirstLogin() { return m_firstLogin; }
	}

	public class ItemsInfoPacket : ListPacket<ItemInfo>
	{
		public ItemsInfoPacket(int error, IEnumerable<ItemInfo> items) : base(error, items) { }
	}

	public class ItemsDataPacket : ItemsInfoPacket
	{
		public ItemsDataPacket(int error, IEnumerable<ItemInfo> items) : base(error, items) { }
	}

	public class UserInfoPacket : ListPacket<UserInfo>
	{
		public UserInfoPacket(int error, IEnumerable<UserInfo> items) : base(error, items) { }
	}

	public class ObjectInfoPacket : ListPacket<ObjectInfo>
	{
		readonly string m_authSeq;
		public ObjectInfoPacket(int error, string authSeq, IEnumerable<ObjectInfo> items) : base(error, items) { m_authSeq = authSeq; }
		public string getAuthSeq() { return m_authSeq; }
	}

	public class FileInfoPacket : ListPacket<FileInfo>
	{
		public FileInfoPacket(int error, IEnumerable<FileInfo> items) : base(error, items) { }
	}

	public class EventInfosPacket : ListPacket<object>
	{
		public EventInfosPacket(int error, IEnumerable<object> items) : base(error, items) { }
	}

	public class RandomBoxInfoPacket : ListPacket<RandomBox>
	{
		public RandomBoxInfoPacket(int error, IEnumerable<RandomBox> items) : base(error, items) { }
	}

	public class RandomBoxResultPacket : ListPacket<RandomBoxResult>
	{
		public RandomBoxResultPacket(int error, IEnumerable<RandomBoxResult> items) : base(error, items) { }
	}

	public class PointShopResult
	{
		readonly string m_objectId;
		public PointShopResult(string objectId) { m_objectId = objectId; }
		public string getObjectid() { return m_objectId; }
	}

	public class PointShopResultPacket : ListPacket<PointShopResult>
	{
		readonly int m_toAuthSeq;
		public PointShopResultPacket(int error, int toAuthSeq, IEnumerable<PointShopResult> items) : base(error, items) { m_toAuthSeq = toAuthSeq; }
		public int getToAuthSeq() { return m_toAuthSeq; }
	}

	public class RankInfoPacket : ListPacket<Rank>
	{
		readonly int m_rankMaxCount;
		public RankInfoPacket(int error, int rankMaxCount, IEnumerable<Rank> items) : base(error, items) { m_rankMaxCount = rankMaxCount; }
		public int getRankMaxCount() { return m_rankMaxCount; }
	}

	public class RankExtraPacket : ListPacket<RankExtra>
	{
		public RankExtraPacket(int error, IEnumerable<RankExtra> items) : base(error, items) { }
	}

	public class MessageInfosPacket : ListPacket<Message>
	{
		public MessageInfosPacket(int error, IEnumerable<Message> items) : base(error, items) { }
	}
}

namespace Aunp.Data
{
	// one item the player holds: its type and id, and how many (coin 1/1, ruby 1/2, paddle 1/3, ...)
	public class ItemInfo
	{
		readonly int m_type, m_id;
		readonly long m_count;
		public ItemInfo(int type, int id, long count) { m_type = type; m_id = id; m_count = count; }
		public int getType() { return m_type; }
		public int getId() { return m_id; }
		public long getCount() { return m_count; }
	}

	public class UserInfo
	{
		readonly string m_authseq, m_nickname, m_imgurl;
		public UserInfo(string authseq, string nickname, string imgurl) { m_authseq = authseq; m_nickname = nickname; m_imgurl = imgurl; }
		public string getAuthseq() { return m_authseq; }
		public string getNickname() { return m_nickname; }
		public string getImgurl() { return m_imgurl; }
	}

	// a named object of the player's (UserSaveData, Hero_00N, Pet_0NN) with its key/value data
	public class ObjectInfo
	{
		readonly string m_objectId;
		readonly int m_objectType;
		readonly Dictionary<string, string> m_data;
		public ObjectInfo(string objectId, int objectType, Dictionary<string, string> data)
		{
			m_objectId = objectId; m_objectType = objectType; m_data = new Dictionary<string, string>(data);
		}
		public string getObjectID() { return m_objectId; }
		public int getmObjectType() { return m_objectType; }
		public string getDataToString(string key) { return m_data.TryGetValue(key, out string v) ? v : ""; }
		public int getDataToInt(string key) { return int.TryParse(getDataToString(key), out int v) ? v : 0; }
	}

	public class FileInfo
	{
		readonly string m_name, m_url, m_desc, m_hash;
		readonly int m_size, m_type, m_ver;
		public FileInfo(string name, string url, string desc, string hash, int size, int type, int ver)
		{
			m_name = name; m_url = url; m_desc = desc; m_hash = hash; m_size = size; m_type = type; m_ver = ver;
		}
		public string getName() { return m_name; }
		public string getUrl() { return m_url; }
		public string getDesc() { return m_desc; }
		public string getHash() { return m_hash; }
		public int getSize() { return m_size; }
		public int getType() { return m_type; }
		public int getVer() { return m_ver; }
	}

	public class RandomBox
	{
		readonly int m_idx, m_type, m_optResult, m_optType, m_optValue;
		readonly string m_name, m_desc;
		public RandomBox(int idx, int type, string name, string desc, int optResult, int optType, int optValue)
		{
			m_idx = idx; m_type = type; m_name = name; m_desc = desc; m_optResult = optResult; m_optType = optType; m_optValue = optValue;
		}
		public int getIdx() { return m_idx; }
		public int getType() { return m_type; }
		public string getName() { return m_name; }
		public string getDesc() { return m_desc; }
		public int getOptResult() { return m_optResult; }
		public int getOptType() { return m_optType; }
		public int getOptValue() { return m_optValue; }
	}

	public class RandomBoxResult
	{
		readonly string m_objectId;
		readonly int m_attr;
		public RandomBoxResult(string objectId, int attr) { m_objectId = objectId; m_attr = attr; }
		public string getObjectID() { return m_objectId; }
		public int getAttr() { return m_attr; }
	}

	public class Rank
	{
		readonly string m_authseq, m_nickname, m_imgurl;
		readonly long m_point;
		readonly int m_rank;
		public Rank(string authseq, string nickname, string imgurl, long point, int rank)
		{
			m_authseq = authseq; m_nickname = nickname; m_imgurl = imgurl; m_point = point; m_rank = rank;
		}
		public string getAuthseq() { return m_authseq; }
		public string getNickname() { return m_nickname; }
		public string getImgurl() { return m_imgurl; }
		public long getPoint() { return m_point; }
		public int getRank() { return m_rank; }
	}

	public class RankExtra
	{
		readonly int m_category;
		readonly long m_longValue;
		public RankExtra(int category, long longValue) { m_category = category; m_longValue = longValue; }
		public int getCategory() { return m_category; }
		public long getLongValue() { return m_longValue; }
	}

	public class Message
	{
		readonly string m_authkey, m_fromSeq, m_message;
		public Message(string authkey, string fromSeq, string message) { m_authkey = authkey; m_fromSeq = fromSeq; m_message = message; }
		public string getAuthkey() { return m_authkey; }
		public string getFromSeq() { return m_fromSeq; }
		public string getMessage() { return m_message; }
	}
}

namespace Aunp.Utils
{
	public static class TimeUtils
	{
		// a span in milliseconds as "days hh:mm:ss"
		public static string getMillsToTime(long mills)
		{
			TimeSpan t = TimeSpan.FromMilliseconds(Math.Max(0, mills));
			return t.Days + " " + t.Hours.ToString("00") + ":" + t.Minutes.ToString("00") + ":" + t.Seconds.ToString("00");
		}
	}
}
