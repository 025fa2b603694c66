/*
 * Gift ruby panel. The five Set_BuyRubyN handlers choose package index 0 to 4, and Set_BuyRuby
 * shows the confirm panel with that amount. Set_BuyRuby_Yes adds the amount to ruby locally and
 * refreshes the top panel, with no server request.
 */
using UnityEngine;

public class shop_gift : MonoBehaviour {
	
	/// <summary>
	/// Package index set in Set_BuyRuby and read when Yes is pressed.
	/// </summary>
	int m_selectruby;
	
	/// <summary>
	/// Ruby amount per package; package 2 shows and grants 120.
	/// </summary>
	int[] _price = {10, 55, 120, 400, 750};
	
	void Show_Ruby()
	{
		Util_Game.Move_Panel("003_Gift_Panel", true);
	}
	
	void Hide_Ruby()
	{
		Util_Game.Move_Panel("003_Gift_Panel", false);
		
	}
	
	void Set_BuyRuby1()
	{
		Set_BuyRuby(0);
	}
	
	void Set_BuyRuby2()
	{
		Set_BuyRuby(1);
	}
	
	void Set_BuyRuby3()
	{
		Set_BuyRuby(2);
	}
	
	void Set_BuyRuby4()
	{
		Set_BuyRuby(3);
	}
	
	void Set_BuyRuby5()
	{
		Set_BuyRuby(4);
	}
	
	void Set_BuyRuby(int _index)
	{
		m_selectruby = _index;
		
		Util_Game.Move_Panel("100_buygift_panel", true);
		tk2dTextMesh text = GameObject.Find("03_popup_buytext").GetComponent<tk2dTextMesh>();
		text.text = _price[_index].ToString("#,#") +"";
		text.Commit();
		
		BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_ITEMSELECT);
	}
	
	void Set_BuyRuby_Yes()
	{
		Util_Game.Move_Panel("100_buygift_panel", false);
		SaveLoad.instance.Plus_Ruby(_price[m_selectruby]);
		
		GameObject.Find("100_Top_Panel").SendMessage("Init_SetTop");
		GameObject.Find("011_Popup_Panel").SendMessage("Show_Popup", POPUP_TYPE.SUCCESS_RUBY);
		
		BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_ITEMBUY);
	}
	
	void Set_BuyRuby_No()
	{
		Util_Game.Move_Panel("100_buygift_panel", false);
		
		BaseGame.sound.Play_OneShot( CM_SOUND.SOUND_ITEMSELECT);
	}
}
