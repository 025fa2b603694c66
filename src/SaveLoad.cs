using UnityEngine;
using System;
using Aunp.Data;
using Aunp.Packet;

/// <summary>
/// The player's saved state. Kept in PlayerPrefs (one key per value, one comma list per array,
/// all under "save_"), and overwritten from the server's items and objects after login.
/// </summary>
public class SaveLoad
{
	public enum _eCountryCode
	{
		kr,
		jp,
		us,
		du,
		fr,
		ru,
	}

	private const string SAVE_KEY = "save_data";

	private static SaveLoad _instance = null;
	public static SaveLoad instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new SaveLoad();
			}
			return _instance;
		}
	}

	private static JalreTia.Config m_config = new JalreTia.Config();

	// caps and fixed values
	public int maxHeroCount = (int)Definition_DataType.CHR_KIND.MAX;
	public int maxLevel = 50;
	public int maxStranthLevel = 20;
	public int maxSteminaLevel = 20;
	public int maxBlockLevel = 10;
	public string version = "1.0";
	public string shareLink = "https://play.google.com/store/apps/details?id=" + m_config.Appid;
	public DateTime LoginTime = DateTime.Now;

	// hero and pet: index = CHR_KIND / SHOP_PET value
	public int selectchr;
	public int selectpet;
	public int[] chr_buy = new int[(int)Definition_DataType.CHR_KIND.MAX];
	// HeroInfo reads a level for each of Hero_List's 14 rows, the mystery heroes past maxHeroCount too
	public int[] chr_level = new int[14];
	public int[] chr_hp = new int[(int)Definition_DataType.CHR_KIND.MAX];
	public int[] chr_skill4_level = new int[(int)Definition_DataType.CHR_KIND.MAX];
	public int[] pet_buy = new int[(int)Definition_DataType.SHOP_PET.MAX];
	public int[] pet_level = new int[(int)Definition_DataType.SHOP_PET.MAX];

	// user skills: strength (HP_lv), stamina (ST_lv), hunter (Hunter_lv), block (Block_lv)
	public int chr_skill1_level;
	public int chr_skill2_level;
	public int chr_skill3_level;
	public int chr_skill5_level;

	// boosters by server item id - 5: heart, fire ball, star, inchworm, super pet, show time,
	// revival, angry hunter
	public int[] shopitem_buy = new int[8];
	public int[] menuitem_buy = new int[4];
	public int[] menuitem_select = new int[4];

	public int level_value;
	public int treasure_count;
	public int treasure_point;
	public int firsthelp;
	public int option_sound;
	public int option_effect;
	public int option_push;
	public int option_vibration;

	// popup_review keeps this one itself
	public int review { get { return PlayerPrefs.GetInt("review"); } }

	private int m_gold;
	private int m_ruby;
	private int m_paddle;
	private int m_level;
	private int m_preLevel;
	private int m_langCode;
	private int m_notice;
	private int m_checkDay;
	private string m_checkDate;
	private int m_preWeek;
	private int m_breakBlock;
	private int m_totalBreakBlock;
	private int m_preTotalBreakBlock;
	private int m_curMaxScore;
	private int m_preMaxScore;
	private int m_weekMaxScore;
	private int m_dayMaxScore;
	private int m_rankLevel;
	private int m_rankChar;
	private int m_rankPet;

	// Until Load_Data runs, the instance holds a new player's values.
	private SaveLoad()
	{
		Init();
	}

	/// <summary>
	/// A new player: the first hero owned and chosen at level 1, no pet, every skill at level 1,
	/// 5000 gold, 30 rubies, a full set of paddles, sound and effects on, English sprites.
	/// </summary>
	public void Init()
	{
		m_gold = 5000;
		m_ruby = 30;
		m_paddle = m_config.DEFAULT_CHARGENUM;
		m_level = 1;
		m_preLevel = 1;
		level_value = 0;

		selectchr = 0;
		selectpet = -1;
		for (int i = 0; i < chr_buy.Length; i++)
		{
			chr_buy[i] = 0;
			chr_level[i] = 1;
			chr_hp[i] = 0;
			chr_skill4_level[i] = 1;
		}
		chr_buy[0] = 1;
		chr_hp[0] = DataManager.instance.Get_CharHP(0, 0);
		for (int i = 0; i < pet_buy.Length; i++)
		{
			pet_buy[i] = 0;
			pet_level[i] = 0;
		}

		chr_skill1_level = 1;
		chr_skill2_level = 1;
		chr_skill3_level = 1;
		chr_skill5_level = 1;

		Array.Clear(shopitem_buy, 0, shopitem_buy.Length);
		Array.Clear(menuitem_buy, 0, menuitem_buy.Length);
		Array.Clear(menuitem_select, 0, menuitem_select.Length);

		treasure_count = 0;
		treasure_point = 0;
		firsthelp = 0;
		option_sound = 1;
		option_effect = 1;
		option_push = 1;
		option_vibration = 1;

		m_langCode = (int)_eCountryCode.us;
		m_notice = 0;
		// An empty date makes the first CheckDay a new day.
		m_checkDay = 0;
		m_checkDate = string.Empty;
		// This week's reward is not due to a player who starts now.
		m_preWeek = Utils.Util.CalcWeek(DateTime.Now);
		m_breakBlock = 0;
		m_totalBreakBlock = 0;
		m_preTotalBreakBlock = 0;
		m_curMaxScore = 0;
		m_preMaxScore = 0;
		m_weekMaxScore = 0;
		m_dayMaxScore = 0;
		m_rankLevel = 1;
		m_rankChar = 0;
		m_rankPet = -1;
	}

	public void Save_Data()
	{
		PlayerPrefs.SetInt("save_gold", m_gold);
		PlayerPrefs.SetInt("save_ruby", m_ruby);
		PlayerPrefs.SetInt("save_paddle", m_paddle);
		PlayerPrefs.SetInt("save_level", m_level);
		PlayerPrefs.SetInt("save_prelevel", m_preLevel);
		PlayerPrefs.SetInt("save_level_value", level_value);

		PlayerPrefs.SetInt("save_selectchr", selectchr);
		PlayerPrefs.SetInt("save_selectpet", selectpet);
		PlayerPrefs.SetString("save_chr_buy", Join(chr_buy));
		PlayerPrefs.SetString("save_chr_level", Join(chr_level));
		PlayerPrefs.SetString("save_chr_hp", Join(chr_hp));
		PlayerPrefs.SetString("save_chr_skill4_level", Join(chr_skill4_level));
		PlayerPrefs.SetString("save_pet_buy", Join(pet_buy));
		PlayerPrefs.SetString("save_pet_level", Join(pet_level));

		PlayerPrefs.SetInt("save_chr_skill1_level", chr_skill1_level);
		PlayerPrefs.SetInt("save_chr_skill2_level", chr_skill2_level);
		PlayerPrefs.SetInt("save_chr_skill3_level", chr_skill3_level);
		PlayerPrefs.SetInt("save_chr_skill5_level", chr_skill5_level);

		PlayerPrefs.SetString("save_shopitem_buy", Join(shopitem_buy));
		PlayerPrefs.SetString("save_menuitem_buy", Join(menuitem_buy));
		PlayerPrefs.SetString("save_menuitem_select", Join(menuitem_select));

		PlayerPrefs.SetInt("save_treasure_count", treasure_count);
		PlayerPrefs.SetInt("save_treasure_point", treasure_point);
		PlayerPrefs.SetInt("save_firsthelp", firsthelp);
		PlayerPrefs.SetInt("save_option_sound", option_sound);
		PlayerPrefs.SetInt("save_option_effect", option_effect);
		PlayerPrefs.SetInt("save_option_push", option_push);
		PlayerPrefs.SetInt("save_option_vibration", option_vibration);

		PlayerPrefs.SetInt("save_langcode", m_langCode);
		PlayerPrefs.SetInt("save_notice", m_notice);
		PlayerPrefs.SetInt("save_checkday", m_checkDay);
		PlayerPrefs.SetString("save_checkdate", m_checkDate);
		PlayerPrefs.SetInt("save_preweek", m_preWeek);
		PlayerPrefs.SetInt("save_breakblock", m_breakBlock);
		PlayerPrefs.SetInt("save_totalbreakblock", m_totalBreakBlock);
		PlayerPrefs.SetInt("save_pretotalbreakblock", m_preTotalBreakBlock);
		PlayerPrefs.SetInt("save_curmaxscore", m_curMaxScore);
		PlayerPrefs.SetInt("save_premaxscore", m_preMaxScore);
		PlayerPrefs.SetInt("save_weekmaxscore", m_weekMaxScore);
		PlayerPrefs.SetInt("save_daymaxscore", m_dayMaxScore);
		PlayerPrefs.SetInt("save_ranklevel", m_rankLevel);
		PlayerPrefs.SetInt("save_rankchar", m_rankChar);
		PlayerPrefs.SetInt("save_rankpet", m_rankPet);

		// Written last, so a save cut short reads as no save.
		PlayerPrefs.SetInt(SAVE_KEY, 1);
	}

	/// <summary>
	/// False when nothing was ever saved; the caller then runs Init and Save_Data.
	/// </summary>
	public bool Load_Data()
	{
		if (!PlayerPrefs.HasKey(SAVE_KEY))
			return false;

		m_gold = PlayerPrefs.GetInt("save_gold");
		m_ruby = PlayerPrefs.GetInt("save_ruby");
		m_paddle = PlayerPrefs.GetInt("save_paddle");
		m_level = PlayerPrefs.GetInt("save_level", 1);
		m_preLevel = PlayerPrefs.GetInt("save_prelevel", 1);
		level_value = PlayerPrefs.GetInt("save_level_value");

		selectchr = PlayerPrefs.GetInt("save_selectchr");
		selectpet = PlayerPrefs.GetInt("save_selectpet", -1);
		Split(PlayerPrefs.GetString("save_chr_buy"), chr_buy);
		Split(PlayerPrefs.GetString("save_chr_level"), chr_level);
		Split(PlayerPrefs.GetString("save_chr_hp"), chr_hp);
		Split(PlayerPrefs.GetString("save_chr_skill4_level"), chr_skill4_level);
		Split(PlayerPrefs.GetString("save_pet_buy"), pet_buy);
		Split(PlayerPrefs.GetString("save_pet_level"), pet_level);

		chr_skill1_level = PlayerPrefs.GetInt("save_chr_skill1_level", 1);
		chr_skill2_level = PlayerPrefs.GetInt("save_chr_skill2_level", 1);
		chr_skill3_level = PlayerPrefs.GetInt("save_chr_skill3_level", 1);
		chr_skill5_level = PlayerPrefs.GetInt("save_chr_skill5_level", 1);

		Split(PlayerPrefs.GetString("save_shopitem_buy"), shopitem_buy);
		Split(PlayerPrefs.GetString("save_menuitem_buy"), menuitem_buy);
		Split(PlayerPrefs.GetString("save_menuitem_select"), menuitem_select);

		treasure_count = PlayerPrefs.GetInt("save_treasure_count");
		treasure_point = PlayerPrefs.GetInt("save_treasure_point");
		firsthelp = PlayerPrefs.GetInt("save_firsthelp");
		option_sound = PlayerPrefs.GetInt("save_option_sound", 1);
		option_effect = PlayerPrefs.GetInt("save_option_effect", 1);
		option_push = PlayerPrefs.GetInt("save_option_push", 1);
		option_vibration = PlayerPrefs.GetInt("save_option_vibration", 1);

		m_langCode = PlayerPrefs.GetInt("save_langcode", (int)_eCountryCode.us);
		m_notice = PlayerPrefs.GetInt("save_notice");
		m_checkDay = PlayerPrefs.GetInt("save_checkday");
		m_checkDate = PlayerPrefs.GetString("save_checkdate");
		m_preWeek = PlayerPrefs.GetInt("save_preweek");
		m_breakBlock = PlayerPrefs.GetInt("save_breakblock");
		m_totalBreakBlock = PlayerPrefs.GetInt("save_totalbreakblock");
		m_preTotalBreakBlock = PlayerPrefs.GetInt("save_pretotalbreakblock");
		m_curMaxScore = PlayerPrefs.GetInt("save_curmaxscore");
		m_preMaxScore = PlayerPrefs.GetInt("save_premaxscore");
		m_weekMaxScore = PlayerPrefs.GetInt("save_weekmaxscore");
		m_dayMaxScore = PlayerPrefs.GetInt("save_daymaxscore");
		m_rankLevel = PlayerPrefs.GetInt("save_ranklevel", 1);
		m_rankChar = PlayerPrefs.GetInt("save_rankchar");
		m_rankPet = PlayerPrefs.GetInt("save_rankpet", -1);

		LoginTime = DateTime.Now;
		return true;
	}

	private static string Join(int[] _values)
	{
		return string.Join(",", _values);
	}

	// Fills _values from a comma list; entries missing from the list keep their value.
	private static void Split(string _text, int[] _values)
	{
		if (string.IsNullOrEmpty(_text))
			return;

		string[] parts = _text.Split(',');
		for (int i = 0; i < parts.Length && i < _values.Length; i++)
		{
			int v;
			if (int.TryParse(parts[i], out v))
				_values[i] = v;
		}
	}

	//	==================================================================
	//	server data

	/// <summary>
	/// Copies the server's items in by (type, id): coin 1/1, ruby 1/2, paddle 1/3, treasure points
	/// 2/4 (every 100 points is a treasure map), boosters 2/5..12 into shopitem_buy, high scores
	/// 3/13 (best), 3/14 (week), 3/15 (day).
	/// </summary>
	public void SetItem_packet(ItemsInfoPacket _packet)
	{
		if (_packet == null)
			return;

		for (int i = 0; i < _packet.getItemCount(); i++)
		{
			ItemInfo info = _packet.getResult(i);
			if (info == null)
				continue;

			int count = (int)info.getCount();
			switch (info.getType())
			{
			case 1:
				if (info.getId() == 1) m_gold = count;
				else if (info.getId() == 2) m_ruby = count;
				else if (info.getId() == 3) m_paddle = count;
				break;
			case 2:
				if (info.getId() == 4)
				{
					treasure_count = count / 100;
					treasure_point = count % 100;
				}
				else if (info.getId() >= 5 && info.getId() < 5 + shopitem_buy.Length)
				{
					shopitem_buy[info.getId() - 5] = count;
				}
				break;
			case 3:
				// The best score only grows, so a reply that crosses a newer local record keeps it.
				if (info.getId() == 13) m_curMaxScore = Mathf.Max(m_curMaxScore, count);
				else if (info.getId() == 14) m_weekMaxScore = count;
				else if (info.getId() == 15) m_dayMaxScore = count;
				break;
			}
		}
		Save_Data();
	}

	public void SetItem_packet(ItemsDataPacket _packet)
	{
		SetItem_packet((ItemsInfoPacket)_packet);
	}

	/// <summary>
	/// Copies the server's objects in, by the keys the game writes: UserSaveData (_hero, _pet,
	/// BGM, EFFECT, PUSH, Langage, HP_lv, ST_lv, Hunter_lv, Block_lv, and lv / exp from the game
	/// result), Hero_00N (_get, hero_lv, skill_lv) and Pet_0NN (_get, pet_lv). A key the server
	/// doesn't hold leaves the saved value as it is.
	/// </summary>
	public void SetObjects_Data(ObjectInfoPacket _packet)
	{
		if (_packet == null)
			return;

		for (int i = 0; i < _packet.getItemCount(); i++)
		{
			ObjectInfo info = _packet.getResult(i);
			if (info == null || info.getObjectID() == null)
				continue;

			string name = info.getObjectID();
			if (name == "UserSaveData")
			{
				if (Has(info, "_hero")) selectchr = Get_ObjectIndex(info.getDataToString("_hero"), selectchr);
				if (Has(info, "_pet")) selectpet = Get_ObjectIndex(info.getDataToString("_pet"), selectpet);
				if (Has(info, "BGM")) option_sound = info.getDataToInt("BGM");
				if (Has(info, "EFFECT")) option_effect = info.getDataToInt("EFFECT");
				if (Has(info, "PUSH")) option_push = info.getDataToInt("PUSH");
				if (Has(info, "Langage")) m_langCode = info.getDataToInt("Langage");
				if (Has(info, "HP_lv")) chr_skill1_level = info.getDataToInt("HP_lv");
				if (Has(info, "ST_lv")) chr_skill2_level = info.getDataToInt("ST_lv");
				if (Has(info, "Hunter_lv")) chr_skill3_level = info.getDataToInt("Hunter_lv");
				if (Has(info, "Block_lv")) chr_skill5_level = info.getDataToInt("Block_lv");
				if (Has(info, "lv")) m_level = info.getDataToInt("lv");
				if (Has(info, "exp")) level_value = info.getDataToInt("exp");
			}
			else if (name.StartsWith("Hero_"))
			{
				int index = Get_ObjectIndex(name, -1);
				if (index < 0 || index >= chr_buy.Length)
					continue;
				if (Has(info, "_get")) chr_buy[index] = info.getDataToInt("_get");
				if (Has(info, "hero_lv")) chr_level[index] = info.getDataToInt("hero_lv");
				if (Has(info, "skill_lv")) chr_skill4_level[index] = info.getDataToInt("skill_lv");
				// As shop_chr keeps it: the HP one step below the hero's level.
				if (chr_buy[index] != 0) chr_hp[index] = DataManager.instance.Get_CharHP(index, chr_level[index] - 1);
			}
			else if (name.StartsWith("Pet_"))
			{
				int index = Get_ObjectIndex(name, -1);
				if (index < 0 || index >= pet_buy.Length)
					continue;
				if (Has(info, "_get")) pet_buy[index] = info.getDataToInt("_get");
				if (Has(info, "pet_lv")) pet_level[index] = info.getDataToInt("pet_lv");
			}
		}
		Save_Data();
	}

	private static bool Has(ObjectInfo _info, string _key)
	{
		return !string.IsNullOrEmpty(_info.getDataToString(_key));
	}

	// "Hero_003" or "Pet_012" gives its zero-based index (2, 11); anything else gives _default.
	private static int Get_ObjectIndex(string _name, int _default)
	{
		int split = _name.IndexOf('_');
		int number;
		if (split < 0 || !int.TryParse(_name.Substring(split + 1), out number))
			return _default;
		return number - 1;
	}

	//	==================================================================
	//	gold, ruby, paddle, treasure

	public int Load_Gold() { return m_gold; }
	public void Save_Gold(int _gold) { m_gold = _gold; Save_Data(); }

	/// <summary>
	/// Takes _gold when there is that much; otherwise takes nothing and answers false.
	/// </summary>
	public bool Use_Gold(int _gold)
	{
		if (_gold < 0 || m_gold < _gold)
			return false;
		m_gold -= _gold;
		Save_Data();
		return true;
	}

	public int Load_Ruby() { return m_ruby; }
	public void Save_Ruby(int _ruby) { m_ruby = _ruby; Save_Data(); }
	public void Plus_Ruby(int _ruby) { m_ruby += _ruby; Save_Data(); }

	public bool Use_Ruby(int _ruby)
	{
		if (_ruby < 0 || m_ruby < _ruby)
			return false;
		m_ruby -= _ruby;
		Save_Data();
		return true;
	}

	public int Get_Paddle() { return m_paddle; }

	/// <summary>
	/// The count from the server's paddle charge; _isSave writes it at once (the charge check
	/// runs every frame, so it doesn't).
	/// </summary>
	public void Set_Paddle(int _paddle, bool _isSave)
	{
		m_paddle = _paddle;
		if (_isSave)
			Save_Data();
	}

	public bool Use_Paddle(int _paddle)
	{
		if (_paddle < 0 || m_paddle < _paddle)
			return false;
		m_paddle -= _paddle;
		Save_Data();
		return true;
	}

	/// <summary>
	/// Adds treasure points; every full 100 becomes one treasure map. The server keeps the points
	/// (item 2/4) that the lottery spends, so they are added there too.
	/// </summary>
	public void Plus_Treasure(int _point)
	{
		treasure_point += _point;
		while (treasure_point >= 100)
		{
			treasure_point -= 100;
			treasure_count++;
		}
		Save_Data();
		new GameUserData().TreasurePointAddSend(null, null, _point);
	}

	//	==================================================================
	//	level, language, notice, days and weeks

	public int Get_Level() { return m_level; }
	public void Set_Level(int _level) { m_level = _level; }
	public int Get_PreLevel() { return m_preLevel; }
	public void Set_PreLevel(int _level) { m_preLevel = _level; }

	public _eCountryCode Get_LangCode() { return (_eCountryCode)m_langCode; }
	public void Set_LangCode(int _code) { m_langCode = _code; }

	/// <summary>
	/// The language suffix of the sprite names ("kr", "jp", "en", "du", "fr", "ru").
	/// </summary>
	public string Get_LangName()
	{
		switch ((_eCountryCode)m_langCode)
		{
		case _eCountryCode.kr: return "kr";
		case _eCountryCode.jp: return "jp";
		case _eCountryCode.du: return "du";
		case _eCountryCode.fr: return "fr";
		case _eCountryCode.ru: return "ru";
		}
		return "en";
	}

	// 1 hides the notices for the rest of the day.
	public int Get_Notice() { return m_notice; }
	public void Set_Notice(int _notice) { m_notice = _notice; }

	/// <summary>
	/// True while today's daily gift is due. The first call on a new day makes it due.
	/// </summary>
	public bool CheckDay()
	{
		string today = DateTime.Now.ToString("yyyyMMdd");
		if (m_checkDate != today)
		{
			m_checkDate = today;
			m_checkDay = 1;
			Save_Data();
		}
		return m_checkDay == 1;
	}

	public void SetCheckDay(bool _isCheck)
	{
		m_checkDate = DateTime.Now.ToString("yyyyMMdd");
		m_checkDay = _isCheck ? 1 : 0;
		Save_Data();
	}

	public int Get_PreWeek() { return m_preWeek; }
	public void Set_PreWeek(int _week) { m_preWeek = _week; Save_Data(); }

	//	==================================================================
	//	blocks, scores, rank entry

	public int Get_BreakBlockNum() { return m_breakBlock; }
	public void Set_BreakBlockNum(int _num) { m_breakBlock = _num; }
	public void Add_BreakBlockNum(int _num) { m_breakBlock += _num; }

	public int Get_TotalBreakBlock() { return m_totalBreakBlock; }
	public void Add_TotalBreakBlockNum(int _num) { m_totalBreakBlock += _num; }
	public int Get_PreTotalBreakBlock() { return m_preTotalBreakBlock; }
	public void Set_PreTotalBreakBlock(int _num) { m_preTotalBreakBlock = _num; }

	public int Get_CurMaxScore() { return m_curMaxScore; }
	public void Set_CurMaxScore(int _score) { m_curMaxScore = _score; }
	public void Set_PreMaxScore(int _score) { m_preMaxScore = _score; }

	// The rank entry: this week's best score with the level, hero and pet it was made with.
	public void Set_RankLevel(int _level) { m_rankLevel = _level; }
	public void Set_RankChar(int _chr) { m_rankChar = _chr; }
	public void Set_RankPet(int _pet) { m_rankPet = _pet; }

	public string Get_RankScore()
	{
		return m_weekMaxScore + " (lv " + m_rankLevel + ", hero " + m_rankChar + ", pet " + m_rankPet + ")";
	}

	public int GetCountPet()
	{
		int count = 0;
		for (int i = 0; i < pet_buy.Length; i++)
		{
			if (pet_buy[i] != 0)
				count++;
		}
		return count;
	}
}
