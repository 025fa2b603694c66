/*
 * Fills the player's own ranking row. Hero, pet, level and country flag come from local save data
 * at start, and score and position come from the cached rank or from a UserRank request. Update
 * keeps the nickname label in step with the current user info.
 */
using UnityEngine;
using System;
	
using Aunp.Base;
using Aunp.Packet;
using Aunp.Data;
using Utils;
using JalreTia;

public class MyRank :  MonoBehaviour {
	
	public UISprite userrank;
	public UISprite userchar;
	public UISprite userpet;
	public UILabel userlevel;
	public UILabel username;
	public UILabel userscore;
	public UILabel userRanking;
	public UITexture textureImg;	
	public GameObject LoadingBar;
	// Use this for initialization

	void Start () {

		// The saved value is converted and shifted by one, so a converted value of 0 selects
		// sprite hero_1; the pet sprite follows the same rule.
		userchar.spriteName = "hero_" + (Util_Game.ConvertType(RalrevikPacket.Instance.m_ObjUserSaveData.getDataToString("week_hero")) + 1);
		userchar.MakePixelPerfect();

		userpet.spriteName = "pet_" + (Util_Game.ConvertType(RalrevikPacket.Instance.m_ObjUserSaveData.getDataToString("week_pet")) + 1);
		userpet.MakePixelPerfect();
		userlevel.text = RalrevikPacket.Instance.m_ObjUserSaveData.getDataToInt ("week_lv").ToString ();
		
		string countrycode = androidMng.Instance.GetCountryCode ();
		UITexture imageTexture = textureImg.GetComponent< UITexture >();		
		Material newMaterial = new Material( Shader.Find("Unlit/Transparent Colored"));
		
		imageTexture.material = newMaterial;
		// Flags load from Resources by country code, falling back to the default flag when none is
		// found.
		Texture2D image = Resources.Load("flag/"+countrycode+"-hd") as Texture2D;
		if(image == null)
		{
			image = Resources.Load("flag/default_country-hd") as Texture2D;
		}
		imageTexture.material.mainTexture = image;
		if(RalrevikPacket.Instance.m_MyRank == null)
		{
			UserRank.Instance.GetMyRank(this.callbackMyRank);
		}else{
			callbackMyRank(RalrevikPacket.Instance.m_MyRank);
		}
	}
	
	// Update is called once per frame
	void Update () {		
		
		if(username.text != RalrevikPacket.Instance.m_MyUserInfo.getNickname())
		{
			username.text = RalrevikPacket.Instance.m_MyUserInfo.getNickname();
		}
	}
	
	private void callbackMyRank(Rank info)
	{
		// A null result is cached too, so the next Start asks the server again.
		RalrevikPacket.Instance.m_MyRank = info;
		
		username.text = RalrevikPacket.Instance.m_MyUserInfo.getNickname();
		
		LoadingBar.SetActive(false);
		
		if(info == null)
		{
			return;
		}
		
		
		// Groups thousands, e.g. 1234567 becomes 1,234,567; the trailing 0 placeholder makes a
		// zero score print as 0.
		userscore.text = String.Format("{0:###,###,###,##0}", info.getPoint());
		
		
		Log.t("--------------callbackMyRank info.getRank() : " + info.getRank());
		// Rank 0 shows the total ranked count instead of a position. Ranks above 3 show as a
		// number, and the rest use the ranking_text_ sprites, e.g. ranking_text_2.
		if(info.getRank() == 0)
		{
			userRanking.gameObject.SetActive(true);
			userRanking.text = UserRank.Instance.AllTotalRank.ToString();
			userrank.gameObject.SetActive(false);
		}
		else if(info.getRank() > 3)
		{
			userRanking.gameObject.SetActive(true);
			userRanking.text = info.getRank().ToString();
			userrank.gameObject.SetActive(false);
		}
		else
		{
			userRanking.gameObject.SetActive(false);
			userrank.gameObject.SetActive(true);

			userrank.spriteName = "ranking_text_" + info.getRank();
			userrank.MakePixelPerfect();
		}
	}
	//랭킹이름을 터치했을 경우 자신의 상세정보를 보여줌 
	void OnBoxClick()
	{
		GameObject go = (GameObject)Instantiate(Resources.Load("prefabs/020_RankInfo_Panel"));
		go.GetComponent<RankDetailInfo>().Show_panel(username.text, userlevel.text,userscore.text, userchar.spriteName, userpet.spriteName, textureImg.GetComponent< UITexture >().mainTexture, true);
	}
}
