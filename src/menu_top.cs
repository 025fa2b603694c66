/*
 * Fills the top bar with gold, ruby, level and experience read from SaveLoad. Show_Top moves the
 * panel in and calls Init_SetTop. Init_SetTop is public, and other code calls it by message to
 * refresh the bar after values change. Set_Ruby and Set_Gold play a sound and forward to
 * GameManager.
 */
using UnityEngine;

public class menu_top : MonoBehaviour
{

	public UILabel gold_Label;
	public UILabel ruby_Label;
	public tk2dTextMesh level_textmesh;
	public UILabel exp_Label;
	
	public UIButton btn_ruby;
	public UIButton btn_gold;
	
	
	public UISprite expgauge;

	private void Show_Top ()
	{
		Util_Game.Move_Panel (gameObject, true);
		
		Init_SetTop ();
	}
	
	public void Init_SetTop ()
	{
		// The format groups thousands and still prints a single 0 for zero: 1234567 gives
		// "1,234,567".
		gold_Label.text =  string.Format ("{0:###,###,###,##0}",SaveLoad.instance.Load_Gold ());
		ruby_Label.text = string.Format ("{0:###,###,###,##0}",SaveLoad.instance.Load_Ruby ());	
		
		int expNum = 0;
		float barNum = 3f;
		
		if(SaveLoad.instance.level_value > 0)
		{
			// Experience as a truncated percentage of the level's maximum, then scaled to a bar of
			// at most 148 wide. For example, 50 of 200 gives 25%, and 25 * 148 / 100 gives 37 in
			// integer math. The bar never drops below 3.
			expNum= (int)(SaveLoad.instance.level_value *100 / Util_Game.Check_MaxStetLv (SaveLoad.instance.Get_Level ()));	//per value
			barNum=(float)(expNum * 148 /100);
			if(barNum<3f)
				barNum=3f;
		}
		
		// At or above maxLevel the bar is drawn full and the label reads MAX, whatever the
		// experience value is.
		if (SaveLoad.instance.Get_Level () >= SaveLoad.instance.maxLevel) {
			expgauge.transform.localScale = new Vector3(148f, expgauge.transform.localScale.y, expgauge.transform.localScale.z);
			exp_Label.text = "MAX";
		}else{
			expgauge.transform.localScale = new Vector3(barNum, expgauge.transform.localScale.y, expgauge.transform.localScale.z);
			exp_Label.text = expNum+"%";
		}
		
		level_textmesh.text = (SaveLoad.instance.Get_Level ())+string.Empty;
		level_textmesh.Commit();
		
		// Resets x and y to zero and keeps z.
		this.gameObject.transform.localPosition = new Vector3(0, 0, this.gameObject.transform.localPosition.z);
	}

	private void Hide_Top ()
	{
		Util_Game.Move_Panel (gameObject, false);
	}

	private void Set_Ruby ()
	{
		BaseGame.sound.Play_OneShot (CM_SOUND.SOUND_SELECT);
		GameObject.Find("GameManager").GetComponent<GameManager>().Set_Ruby ();
	}

	private void Set_Gold ()
	{
		BaseGame.sound.Play_OneShot (CM_SOUND.SOUND_SELECT);
		GameObject.Find("GameManager").GetComponent<GameManager>().Set_Gold ();
	}
}
