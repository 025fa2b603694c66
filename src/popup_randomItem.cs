/*
 * Shows a random helper item's name, description and image for the helper number passed to init.
 * btn_yes is also registered as the cancel action; it unregisters and destroys the popup.
 */
using UnityEngine;

public class popup_randomItem : MonoBehaviour 
{
	void Start () 
	{
		tk2dSprite oktxt;
		oktxt = GameObject.Find("confirm_txt").GetComponent<tk2dSprite>();
		if( !oktxt.SetSprite( "but_txt_ok_" + SaveLoad.instance.Get_LangName() ) )
		{
			oktxt.SetSprite( "but_txt_ok_en" );
		}

		androidMng.Instance.Insert_ProcCancel(this.gameObject, "btn_yes");

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void init(int helper_number)
	{
		tk2dSprite nametxt, exptxt;
		nametxt = GameObject.Find("pet_name").GetComponent<tk2dSprite>();
		exptxt = GameObject.Find("pet_text").GetComponent<tk2dSprite>();
		// Sprite names combine helper number and language, so helper 3 with language name L asks
		// for txt_randomitemname_3_L. When SetSprite returns false, the _en variant of the same
		// number is used instead.
		if( !nametxt.SetSprite( "txt_randomitemname_"+helper_number + "_" + SaveLoad.instance.Get_LangName() ) )
		{
			nametxt.SetSprite( "txt_randomitemname_"+helper_number + "_en" );
		}

		if( !exptxt.SetSprite( "txt_randomitemexp_"+helper_number + "_" + SaveLoad.instance.Get_LangName() ) )
		{
			exptxt.SetSprite( "txt_randomitemexp_"+helper_number + "_en" );
		}

		tk2dSprite image = GameObject.Find("petImg_1").GetComponent<tk2dSprite>();
		image.SetSprite("helper_" + helper_number);

	}
	
	void btn_yes()
	{
		androidMng.Instance.Delete_ProcCancel(this.gameObject);
		Destroy(this.gameObject);
	}
}
