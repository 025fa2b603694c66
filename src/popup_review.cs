/*
 * Review request popup. Start uses the localized text sprite when the atlas has it, and otherwise
 * the English one. Either button clears BaseGame.openReview and destroys the popup.
 */
using UnityEngine;

public class popup_review : MonoBehaviour {
	public UISprite _text;
	// Use this for initialization
	void Start () 
	{
		UIAtlas.Sprite p = _text.atlas.GetSprite("txt_review_" + SaveLoad.instance.Get_LangName() );
		if( p == null )
		{
			_text.spriteName = "txt_review_en";
		}
		else
		{
			_text.spriteName = "txt_review_" + SaveLoad.instance.Get_LangName();
		}
		Debug.Log("Review Open");
		 
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void btn_yes ()
	{

		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_SELECT);
		
		// Only on Android does yes open the store page and store review=1 in PlayerPrefs. On other
		// platforms openReview stays set and the popup just closes.
		if(Application.platform == RuntimePlatform.Android)
		{
			Application.OpenURL("market://details?id=com.example.bricksfree");
			PlayerPrefs.SetInt("review", 1);
			BaseGame.openReview = false;
		}

		Destroy(this.gameObject);
	}

	void btn_no ()
	{
		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_SELECT);
		BaseGame.openReview = false;
		Destroy(this.gameObject);
	}
}
