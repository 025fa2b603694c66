/*
 * Shows the reward for the player's previous-week rank. Start asks UserPreWeekRank for that rank,
 * and the callback fills hero, pet and level from the saved user data. It then picks a display by
 * rank band. Ranks 1 to 3 show a ruby reward from the reward table, ranks 4 to 50 show 10,000
 * coins, and both request GetRankEventIndemnity. Set_PreWeek is stored only after that request
 * succeeds. Ranks above 50 show 0 and store the week at once.
 */
using UnityEngine;

public class RewardMyRank : MonoBehaviour {
	public UISprite _Hero;
	public UISprite _Pet;
	public UILabel _Level;
	public UISprite _ImageRank;
	public UILabel _Rank;
	public UISprite _Reward_icon_ruby;
	public UISprite _Reward_icon_coin;
	public UILabel _Reward_num;
	/// <summary>
	/// Indexed by rank minus one: rank 1 gives "100", 2 gives "50" and 3 gives "30".
	/// </summary>
	private string[] reward = new string[] {"100","50","30"};
	
	// Use this for initialization
	void Start () {
		UserPreWeekRank.Instance.GetMyPreeWeekRank(new UserPreWeekRank.onCallBackRankResult(callbackMyPreWeekRank));
	}
	
	// Update is called once per frame
	void Update () {
	}

	#region local function
	private void callbackMyPreWeekRank(Aunp.Data.Rank info){
		Debug.Log("RewardMyRank : callbackMyPreWeekRank info = " + info);
		if(info == null)
			return;

		// The stored hero value is converted and shifted by one to match one-based sprite names
		// such as "hero_1".
		_Hero.spriteName = "hero_" + (Util_Game.ConvertType(JalreTia.RalrevikPacket.Instance.m_ObjUserSaveData.getDataToString("week_hero")) + 1);
		_Hero.MakePixelPerfect();
		_Pet.spriteName = "pet_" + (Util_Game.ConvertType(JalreTia.RalrevikPacket.Instance.m_ObjUserSaveData.getDataToString("week_pet")) + 1);
		_Pet.MakePixelPerfect();
		_Level.text = JalreTia.RalrevikPacket.Instance.m_ObjUserSaveData.getDataToInt("week_lv").ToString();

		// This band assumes the rank is at least 1, because rank minus one indexes the reward
		// table.
		if(info.getRank() < 4){
			_ImageRank.gameObject.SetActive(true);
			_ImageRank.spriteName = "ranking_text_" + info.getRank();
			_Reward_icon_ruby.gameObject.SetActive(true);
			_Reward_num.text = reward[(info.getRank()-1)];
			
			EventData.Instance.GetRankEventIndemnity(new Base.onCallBackBaseResult(RankEventIndemnity), GameObject.FindGameObjectWithTag("LOADING_ICON"), info.getRank());
		}else if(info.getRank() < 51){
			_Rank.gameObject.SetActive(true);
			_Rank.text = info.getRank().ToString();
			_Reward_icon_coin.gameObject.SetActive(true);
			_Reward_num.text = "10,000";
			
			EventData.Instance.GetRankEventIndemnity(new Base.onCallBackBaseResult(RankEventIndemnity), GameObject.FindGameObjectWithTag("LOADING_ICON"), info.getRank());
		}else{
			_Rank.gameObject.SetActive(true);
			_Rank.text = info.getRank().ToString();
			_Reward_icon_coin.gameObject.SetActive(true);
			_Reward_num.text = "0";
			
			// No reward request is made for this band, so the week is recorded right away.
			int preWeek = Utils.Util.CalcWeek(SaveLoad.instance.LoginTime);
			SaveLoad.instance.Set_PreWeek(preWeek);
		}
	}
	
	/// <summary>
	/// A failed request returns early, so Set_PreWeek is skipped and the saved previous week stays
	/// as it was.
	/// </summary>
	private void RankEventIndemnity(int resultcode){
		if(resultcode != (int)JalreTia.Ralrevik_Error.E_SUCCESS_NON_ERROR)
			return;
		
		Utils.Log.t("RankEventIndemnity : resultcode = " + resultcode);
		int preWeek = Utils.Util.CalcWeek(SaveLoad.instance.LoginTime);
		SaveLoad.instance.Set_PreWeek(preWeek);
	}
	#endregion
}
