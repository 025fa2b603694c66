using UnityEngine;
using Aunp.Base;
using Aunp.Packet;
using Aunp.Data;
using JalreTia;

public class MainList : MonoBehaviour {
	
	public GameObject levelRankObj;
	public GameObject worldRankObj;
	
	public GameObject MyRank_panel;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	//월드랭킹 버튼 클릭
	void OnWorldTabClick()
	{
		// Both tabs show the player's own rank panel and switch which list is visible.
		Util_Game.Move_Panel(MyRank_panel, true);
		
		BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_ITEMSELECT );
		
		
		Util_Game.Move_Panel(levelRankObj, false);
		
		Util_Game.Move_Panel(worldRankObj, true);

		
	}
	
	//지역랭킹 버튼 클릭
	void OnNationalTabClick()
	{
		Util_Game.Move_Panel(MyRank_panel, true);
		
		BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_ITEMSELECT );	
		
		Util_Game.Move_Panel(levelRankObj, true);
		
		Util_Game.Move_Panel(worldRankObj, false);		

		
	}
	
	//페이스북 버튼 클릭(연동)
	void OnFacebookTabClick()
	{
	}
	
	
}
