using UnityEngine;

/// <summary>
/// The game's balance tables. Heroes are indexed by CHR_KIND (8), pets by SHOP_PET (21); a hero
/// level runs 1 to 8, a pet level 1 to 10 (0 when not owned), a skill level 1 to 20. Times and
/// HP are seconds of play time, bonuses in percent unless named otherwise. A level past the end
/// of a table reads its last entry.
/// </summary>
public class DataManager
{
	private static DataManager _instance = null;
	public static DataManager instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new DataManager();
			}
			return _instance;
		}
	}

	//	==================================================================
	//	heroes

	// HP (play time) by [hero, level]; level 0 reads as level 1.
	private int[,] m_charHP = {
		{ 120, 120, 130, 140, 150, 160, 170, 180, 190 },
		{ 110, 110, 120, 130, 140, 150, 160, 170, 180 },
		{ 115, 115, 125, 135, 145, 155, 165, 175, 185 },
		{ 125, 125, 135, 145, 155, 165, 175, 185, 195 },
		{ 100, 100, 110, 120, 130, 140, 150, 160, 170 },
		{ 115, 115, 125, 135, 145, 155, 165, 175, 185 },
		{ 120, 120, 130, 140, 150, 160, 170, 180, 190 },
		{ 110, 110, 120, 130, 140, 150, 160, 170, 180 },
	};

	// The hp bar's full width by hero: top-level HP plus the largest skill, item and pet bonuses.
	private int[] m_maxHp = { 290, 280, 285, 295, 270, 285, 290, 280 };

	private int[] m_charGrade = { 1, 1, 2, 2, 2, 3, 3, 4 };

	// Hero prices: rubies, and gold for the one hero sold for gold (6).
	private int[] m_charPrice = { 0, 30, 50, 50, 80, 80, 0, 100 };
	private int[] m_charPrice_gold = { 0, 0, 0, 0, 0, 0, 5000, 0 };
	private int[] m_charLevelUpPrice = { 1000, 1200, 1400, 1600, 1800, 2000, 2200, 2400 };

	// Main skill by [hero, hero level]: 1 score %, 2 gold %, 3 exp %, 5 gold %; hero 0 has none.
	private float[,] m_mainSkill = {
		{ 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f },
		{ 0f, 2f, 4f, 6f, 8f, 10f, 12f, 14f, 16f },
		{ 0f, 2f, 4f, 6f, 8f, 10f, 12f, 14f, 16f },
		{ 0f, 2f, 4f, 6f, 8f, 10f, 12f, 14f, 16f },
		{ 0f, 2f, 4f, 6f, 8f, 10f, 12f, 14f, 16f },
		{ 0f, 2f, 4f, 6f, 8f, 10f, 12f, 14f, 16f },
		{ 0f, 2f, 4f, 6f, 8f, 10f, 12f, 14f, 16f },
		{ 0f, 2f, 4f, 6f, 8f, 10f, 12f, 14f, 16f },
	};

	// Hero skill (skill 4) by [hero, skill level]: 0 coins, 1 exp %, 2 magnet seconds, 3 gold %,
	// 4 revival seconds, 5 letter score, 6 less ball-out damage, 7 score %.
	private float[,] m_subSkill4 = {
		{ 0f, 20f, 40f, 60f, 80f, 100f, 120f, 140f, 160f, 180f, 200f, 220f, 240f, 260f, 280f, 300f, 320f, 340f, 360f, 380f, 400f },
		{ 0f, 1f, 2f, 3f, 4f, 5f, 6f, 7f, 8f, 9f, 10f, 11f, 12f, 13f, 14f, 15f, 16f, 17f, 18f, 19f, 20f },
		{ 0f, 0.5f, 1f, 1.5f, 2f, 2.5f, 3f, 3.5f, 4f, 4.5f, 5f, 5.5f, 6f, 6.5f, 7f, 7.5f, 8f, 8.5f, 9f, 9.5f, 10f },
		{ 0f, 1f, 2f, 3f, 4f, 5f, 6f, 7f, 8f, 9f, 10f, 11f, 12f, 13f, 14f, 15f, 16f, 17f, 18f, 19f, 20f },
		{ 0f, 1f, 2f, 3f, 4f, 5f, 6f, 7f, 8f, 9f, 10f, 11f, 12f, 13f, 14f, 15f, 16f, 17f, 18f, 19f, 20f },
		{ 0f, 10f, 20f, 30f, 40f, 50f, 60f, 70f, 80f, 90f, 100f, 110f, 120f, 130f, 140f, 150f, 160f, 170f, 180f, 190f, 200f },
		{ 0f, 0.5f, 1f, 1.5f, 2f, 2.5f, 3f, 3.5f, 4f, 4.5f, 5f, 5.5f, 6f, 6.5f, 7f, 7.5f, 8f, 8.5f, 9f, 9.5f, 10f },
		{ 0f, 0.5f, 1f, 1.5f, 2f, 2.5f, 3f, 3.5f, 4f, 4.5f, 5f, 5.5f, 6f, 6.5f, 7f, 7.5f, 8f, 8.5f, 9f, 9.5f, 10f },
	};

	// Two partner pets per hero, and the friendship icon of each pair.
	public int[,] HeroMain_partnerpet = {
		{ 3, 1 },
		{ 5, 0 },
		{ 6, 17 },
		{ 9, 2 },
		{ 4, 10 },
		{ 18, 11 },
		{ 17, 12 },
		{ 7, 20 },
	};
	public string[,] HeroMain_partnerpetIcon = {
		{ "friendship_pet_4", "friendship_pet_2" },
		{ "friendship_pet_6", "friendship_pet_1" },
		{ "friendship_pet_7", "friendship_pet_18" },
		{ "friendship_pet_10", "friendship_pet_3" },
		{ "friendship_pet_5", "friendship_pet_11" },
		{ "friendship_pet_19", "friendship_pet_12" },
		{ "friendship_pet_18", "friendship_pet_13" },
		{ "friendship_pet_8", "friendship_pet_21" },
	};

	//	==================================================================
	//	pets

	// The hero each pet partners, -1 for none.
	public int[] petDetail_partnerHero = { 1, 0, 3, 0, 4, 1, 2, 7, -1, 3, 4, 5, 6, -1, -1, -1, -1, 6, 5, -1, 7 };

	private int[] m_petGrade = { 1, 1, 1, 1, 1, 2, 2, 2, 3, 3, 3, 3, 3, 3, 3, 3, 3, 4, 4, 4, 4 };

	// Egg prices in rubies by HATCH_TYPE: normal, rare, special, random.
	private int[] m_petPrice = { 10, 20, 40, 30 };

	// Pet stat by [pet, pet level]: 0 combo score, 1 wave score, 2 wave gold, 3 magnet seconds,
	// 4 score %, 5 gold %, 6 exp %, 9 play seconds, 10 wave-clear HP, 11 HP, 12 paddle-hit score,
	// 16 revival % and seconds, 17 show-time gauge seconds, 18 treasure points, 19 coin score,
	// 20 magnet width.
	private float[,] m_petStat = {
		{ 0f, 5f, 10f, 15f, 20f, 25f, 30f, 35f, 40f, 45f, 50f, 55f },
		{ 0f, 1000f, 2000f, 3000f, 4000f, 5000f, 6000f, 7000f, 8000f, 9000f, 10000f, 11000f },
		{ 0f, 10f, 20f, 30f, 40f, 50f, 60f, 70f, 80f, 90f, 100f, 110f },
		{ 0f, 1f, 2f, 3f, 4f, 5f, 6f, 7f, 8f, 9f, 10f, 11f },
		{ 0f, 1f, 2f, 3f, 4f, 5f, 6f, 7f, 8f, 9f, 10f, 11f },
		{ 0f, 1f, 2f, 3f, 4f, 5f, 6f, 7f, 8f, 9f, 10f, 11f },
		{ 0f, 2f, 4f, 6f, 8f, 10f, 12f, 14f, 16f, 18f, 20f, 22f },
		{ 0f, 1f, 2f, 3f, 4f, 5f, 6f, 7f, 8f, 9f, 10f, 11f },
		{ 0f, 1f, 2f, 3f, 4f, 5f, 6f, 7f, 8f, 9f, 10f, 11f },
		{ 0f, 2f, 4f, 6f, 8f, 10f, 12f, 14f, 16f, 18f, 20f, 22f },
		{ 0f, 1f, 2f, 3f, 4f, 5f, 6f, 7f, 8f, 9f, 10f, 11f },
		{ 0f, 1f, 2f, 3f, 4f, 5f, 6f, 7f, 8f, 9f, 10f, 11f },
		{ 0f, 5f, 10f, 15f, 20f, 25f, 30f, 35f, 40f, 45f, 50f, 55f },
		{ 0f, 1f, 2f, 3f, 4f, 5f, 6f, 7f, 8f, 9f, 10f, 11f },
		{ 0f, 1f, 2f, 3f, 4f, 5f, 6f, 7f, 8f, 9f, 10f, 11f },
		{ 0f, 1f, 2f, 3f, 4f, 5f, 6f, 7f, 8f, 9f, 10f, 11f },
		{ 0f, 12f, 14f, 16f, 18f, 20f, 22f, 24f, 26f, 28f, 30f, 32f },
		{ 0f, 1f, 2f, 3f, 4f, 5f, 6f, 7f, 8f, 9f, 10f, 11f },
		{ 0f, 1f, 2f, 3f, 4f, 5f, 6f, 7f, 8f, 9f, 10f, 11f },
		{ 0f, 10f, 20f, 30f, 40f, 50f, 60f, 70f, 80f, 90f, 100f, 110f },
		{ 0f, 10f, 20f, 30f, 40f, 50f, 60f, 70f, 80f, 90f, 100f, 110f },
	};

	// Gold for the next pet level by [pet, pet level].
	private int[,] m_petUpPrice = {
		{ 300, 300, 600, 900, 1200, 1500, 1800, 2100, 2400, 2700, 3000, 3300 },
		{ 300, 300, 600, 900, 1200, 1500, 1800, 2100, 2400, 2700, 3000, 3300 },
		{ 300, 300, 600, 900, 1200, 1500, 1800, 2100, 2400, 2700, 3000, 3300 },
		{ 300, 300, 600, 900, 1200, 1500, 1800, 2100, 2400, 2700, 3000, 3300 },
		{ 300, 300, 600, 900, 1200, 1500, 1800, 2100, 2400, 2700, 3000, 3300 },
		{ 600, 600, 1200, 1800, 2400, 3000, 3600, 4200, 4800, 5400, 6000, 6600 },
		{ 600, 600, 1200, 1800, 2400, 3000, 3600, 4200, 4800, 5400, 6000, 6600 },
		{ 600, 600, 1200, 1800, 2400, 3000, 3600, 4200, 4800, 5400, 6000, 6600 },
		{ 900, 900, 1800, 2700, 3600, 4500, 5400, 6300, 7200, 8100, 9000, 9900 },
		{ 900, 900, 1800, 2700, 3600, 4500, 5400, 6300, 7200, 8100, 9000, 9900 },
		{ 900, 900, 1800, 2700, 3600, 4500, 5400, 6300, 7200, 8100, 9000, 9900 },
		{ 900, 900, 1800, 2700, 3600, 4500, 5400, 6300, 7200, 8100, 9000, 9900 },
		{ 900, 900, 1800, 2700, 3600, 4500, 5400, 6300, 7200, 8100, 9000, 9900 },
		{ 900, 900, 1800, 2700, 3600, 4500, 5400, 6300, 7200, 8100, 9000, 9900 },
		{ 900, 900, 1800, 2700, 3600, 4500, 5400, 6300, 7200, 8100, 9000, 9900 },
		{ 900, 900, 1800, 2700, 3600, 4500, 5400, 6300, 7200, 8100, 9000, 9900 },
		{ 900, 900, 1800, 2700, 3600, 4500, 5400, 6300, 7200, 8100, 9000, 9900 },
		{ 1200, 1200, 2400, 3600, 4800, 6000, 7200, 8400, 9600, 10800, 12000, 13200 },
		{ 1200, 1200, 2400, 3600, 4800, 6000, 7200, 8400, 9600, 10800, 12000, 13200 },
		{ 1200, 1200, 2400, 3600, 4800, 6000, 7200, 8400, 9600, 10800, 12000, 13200 },
		{ 1200, 1200, 2400, 3600, 4800, 6000, 7200, 8400, 9600, 10800, 12000, 13200 },
	};

	//	==================================================================
	//	user skills and items

	// Gold for the next skill level by [price table, skill level]: 0 strength and stamina,
	// 3 hunter, 4 hero skill, 5 block (1 and 2 unused).
	private int[,] m_skillPrice = {
		{ 200, 200, 400, 600, 800, 1000, 1200, 1400, 1600, 1800, 2000, 2200, 2400, 2600, 2800, 3000, 3200, 3400, 3600, 3800, 4000 },
		{ 200, 200, 400, 600, 800, 1000, 1200, 1400, 1600, 1800, 2000, 2200, 2400, 2600, 2800, 3000, 3200, 3400, 3600, 3800, 4000 },
		{ 200, 200, 400, 600, 800, 1000, 1200, 1400, 1600, 1800, 2000, 2200, 2400, 2600, 2800, 3000, 3200, 3400, 3600, 3800, 4000 },
		{ 300, 300, 600, 900, 1200, 1500, 1800, 2100, 2400, 2700, 3000, 3300, 3600, 3900, 4200, 4500, 4800, 5100, 5400, 5700, 6000 },
		{ 300, 300, 600, 900, 1200, 1500, 1800, 2100, 2400, 2700, 3000, 3300, 3600, 3900, 4200, 4500, 4800, 5100, 5400, 5700, 6000 },
		{ 500, 500, 1000, 1500, 2000, 2500, 3000, 3500, 4000, 4500, 5000, 5500, 6000, 6500, 7000, 7500, 8000, 8500, 9000, 9500, 10000 },
	};

	// Gold by SHOP_ITEM: heart, fire, star, inchworm, mystery, show time, revival, angry hunter.
	private int[] m_itemPrice = { 500, 800, 1000, 600, 1500, 1000, 1200, 2000, 0, 0, 0, 0, 0, 0, 0, 0 };

	// By skill level: 1 strength, extra play seconds; 2 stamina, less ball-out damage; 3 hunter,
	// blocks left when the gun fires itself; 5 block, score per block.
	private int[] m_subSkill1 = { 0, 0, 2, 4, 6, 8, 10, 12, 14, 16, 18, 20, 22, 24, 26, 28, 30, 32, 34, 36, 38, 40 };
	private float[] m_subSkill2 = { 0f, 0.5f, 1f, 1.5f, 2f, 2.5f, 3f, 3.5f, 4f, 4.5f, 5f, 5.5f, 6f, 6.5f, 7f, 7.5f, 8f, 8.5f, 9f, 9.5f, 10f };
	private int[] m_subSkill3 = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
	private int[] m_subSkill5 = { 0, 0, 2, 4, 6, 8, 10, 12, 14, 16, 18, 20 };

	//	==================================================================
	//	play

	// Chance in 100 by Get_ItemDrop index: 1 coin, 2 dia coin, 3 small heart, 4 big heart, 5 letter.
	private int[] m_itemDrop = { 0, 10, 2, 4, 2, 10 };
	// Dia coin gold by wave tier.
	private int[] m_diaCoin = { 50, 100, 200 };
	// Seconds the cat gets back by lives left.
	private float[] m_revivalCatHP = { 0f, 40f, 40f };
	// Seconds between lasers (hero 6) and alchemies (hero 7) by hero level.
	private float[] m_lazerTime = { 10f, 10f, 9.5f, 9f, 8.5f, 8f, 7.5f, 7f, 6.5f };
	private float[] m_alchemyTime = { 20f, 20f, 19f, 18f, 17f, 16f, 15f, 14f, 13f };

	private int m_coin = 10;
	private int m_smallHP = 10;
	private int m_largeHP = 20;
	private int m_addClearHp = 20;
	private int m_addShowTimeClearHp = 30;
	// A lost ball costs this many seconds, less the stamina, hero and partner bonuses.
	private float m_ballOutHp = 70f;
	private float m_magneticTime = 10f;
	private float m_defaultAlchemyTime = 5f;

	private static int Clamp(int _index, int _length)
	{
		return Mathf.Clamp(_index, 0, _length - 1);
	}

	public int Get_CharHP(int _chr, int _level) { return m_charHP[_chr, Clamp(_level, m_charHP.GetLength(1))]; }
	public int Get_maxHp(int _chr) { return m_maxHp[_chr]; }
	public int Get_CharGrade(int _chr) { return m_charGrade[_chr]; }
	public int Get_CharPrice(int _chr) { return m_charPrice[_chr]; }
	public int Get_CharPrice_gold(int _chr) { return m_charPrice_gold[_chr]; }
	public int Get_CharLevelUpPrice(int _chr) { return m_charLevelUpPrice[_chr]; }
	public string Get_heroSkillicon(int _chr) { return "hero_skill_" + (_chr + 1) + "_1"; }
	public float get_MainSkill(int _chr, int _level) { return m_mainSkill[_chr, Clamp(_level, m_mainSkill.GetLength(1))]; }
	public float get_SubSkill4_value(int _chr, int _level) { return m_subSkill4[_chr, Clamp(_level, m_subSkill4.GetLength(1))]; }
	public float get_CatAddLife(int _level) { return get_SubSkill4_value((int)Definition_DataType.CHR_KIND.CAT, _level); }
	public int get_AlphabetAddScore(int _level) { return (int)get_SubSkill4_value((int)Definition_DataType.CHR_KIND.RABBIT, _level); }

	public int Get_Pet_grade(int _pet) { return m_petGrade[_pet]; }
	public int Get_PetPrice(int _hatchtype) { return m_petPrice[_hatchtype]; }
	public float Get_PetStat(int _pet, int _level) { return m_petStat[_pet, Clamp(_level, m_petStat.GetLength(1))]; }
	public int Get_Pet_Up_Price(int _pet, int _level) { return m_petUpPrice[_pet, Clamp(_level, m_petUpPrice.GetLength(1))]; }
	public string Get_petSkillicon(int _pet) { return "pet_skill_" + (_pet + 1); }

	public int Get_skillPrice(int _id, int _level) { return m_skillPrice[_id, Clamp(_level, m_skillPrice.GetLength(1))]; }
	public int Get_ItemPrice(int _item) { return m_itemPrice[_item]; }
	public int get_SubSkill1_value(int _level) { return m_subSkill1[Clamp(_level, m_subSkill1.Length)]; }
	public float get_SubSkill2_value(int _level) { return m_subSkill2[Clamp(_level, m_subSkill2.Length)]; }
	public int get_SubSkill3_value(int _level) { return m_subSkill3[Clamp(_level, m_subSkill3.Length)]; }
	public int get_SubSkill5_value(int _level) { return m_subSkill5[Clamp(_level, m_subSkill5.Length)]; }

	public int Get_ItemDrop(int _index) { return m_itemDrop[_index]; }
	public int get_Coin() { return m_coin; }
	public int get_DiaCoin(int _tier) { return m_diaCoin[_tier]; }
	public int get_SmallHP() { return m_smallHP; }
	public int get_LargeHP() { return m_largeHP; }
	public int get_AddClearHp() { return m_addClearHp; }
	public int get_AddShowTimeClearHp() { return m_addShowTimeClearHp; }
	public float Get_BallOutHp() { return m_ballOutHp; }
	public float Get_RevivalCatHP(int _life) { return m_revivalCatHP[Clamp(_life, m_revivalCatHP.Length)]; }
	public float GetMagneticTime() { return m_magneticTime; }
	public float GetlazerTime(int _level) { return m_lazerTime[Clamp(_level, m_lazerTime.Length)]; }
	public float GetAlchemyTime(int _level) { return m_alchemyTime[Clamp(_level, m_alchemyTime.Length)]; }
	public float GetDefaultAlchemyTime() { return m_defaultAlchemyTime; }
}
