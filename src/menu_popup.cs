/*
 * Shows one modal popup, either a "not enough gold or ruby" prompt or a short result message for
 * success, failure or cancel. Show_Popup is a coroutine that stores the type in mType, moves this
 * panel in and registers Hide_Popup as its back-key handler. For the two empty types, Set_Popup
 * shows the empty panel, the matching currency icon and localized texts, and the popup stays until
 * Hide_Popup or Set_Popup_Ok runs. For result types, it shows the result panel with a localized
 * text, waits one second and then calls Set_Popup_Ok. Set_Popup_Ok hides the popup and, only for
 * the empty types, hands off to GameManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class menu_popup : MonoBehaviour
{
	/// <summary>
	/// Read by Set_Popup_Ok after the one-second wait, so it must hold the type passed to the
	/// latest Show_Popup.
	/// </summary>
	private POPUP_TYPE mType = POPUP_TYPE.EMPTY_GOLD;

	public GameObject _coin;
	public GameObject _ruby;
	public UISprite _txt_notenough;
	public UISprite _txt_ok;
	public UISprite _txt_success;

	private IEnumerator Show_Popup (POPUP_TYPE _type)
	{
		mType = _type;
		
		Util_Game.Move_Panel (gameObject, true);
		// Hide_Popup is registered by name and removes this entry again, so the two calls stay
		// paired.
		androidMng.Instance.Insert_ProcCancel (gameObject, "Hide_Popup");
		
		if (_type == POPUP_TYPE.EMPTY_GOLD || _type == POPUP_TYPE.EMPTY_RUBY) {
			
			Set_Popup (_type);
		}else {
			Util_Game.Move_Panel ("03_popup_success", true);
			Util_Game.Move_Panel ("02_popup_empty", false);
			
			UIAtlas.Sprite temp = null;
			
			// Each case builds a sprite name from the language name. If the atlas has no sprite by
			// that name, for example "txt_popup_failed_" plus the language, it falls back to the
			// "_en" sprite. Types not listed keep the previous sprite.
			switch(_type) {
				case POPUP_TYPE.SUCCESS_GOLD :
				case POPUP_TYPE.SUCCESS_RUBY :
				case POPUP_TYPE.SUCCESS_PAD :
				case POPUP_TYPE.SUCCESS_CHAR :
					
					_txt_success.spriteName = "txt_popup_complete_"+SaveLoad.instance.Get_LangName();
					
					temp = _txt_success.atlas.GetSprite(_txt_success.spriteName);
					
					if (temp == null) {
						_txt_success.spriteName = "txt_popup_complete_en";
					}
					// Resizes the widget to whichever sprite was finally chosen, so it has to
					// follow the fallback.
					_txt_success.MakePixelPerfect();
					break;
				case POPUP_TYPE.FAILED_GOLD :
				case POPUP_TYPE.FAILED_RUBY :
				case POPUP_TYPE.FAILED_PAD :
				case POPUP_TYPE.FAILED_CHAR :
					_txt_success.spriteName = "txt_popup_failed_"+SaveLoad.instance.Get_LangName();
					
					temp = _txt_success.atlas.GetSprite(_txt_success.spriteName);
					
					if (temp == null) {
						_txt_success.spriteName = "txt_popup_failed_en";
					}
					
					_txt_success.MakePixelPerfect();
					break;
				case POPUP_TYPE.CANCEL_RUBY :
					_txt_success.spriteName = "txt_popup_cancel_" + SaveLoad.instance.Get_LangName();
					temp = _txt_success.atlas.GetSprite(_txt_success.spriteName);
					if (temp == null) {
						_txt_success.spriteName = "txt_popup_cancel_en";
					}
					_txt_success.MakePixelPerfect();
				break;
			}
			
			// Result popups close by themselves one second after opening.
			yield return new WaitForSeconds(1);
			Set_Popup_Ok();
		}
		
		gameObject.SetActive(true);
	}

	private void Hide_Popup ()
	{
		Util_Game.Move_Panel (gameObject, false);
		androidMng.Instance.Delete_ProcCancel (gameObject);
	}
	
	/// <summary>
	/// Does nothing for any type other than EMPTY_GOLD and EMPTY_RUBY.
	/// </summary>
	private void Set_Popup (POPUP_TYPE _type)
	{
		if (_type == POPUP_TYPE.EMPTY_GOLD || _type == POPUP_TYPE.EMPTY_RUBY) {
			
			//부족할때
			Util_Game.Move_Panel ("02_popup_empty", true);
			Util_Game.Move_Panel ("03_popup_success", false);
			
			if(_type == POPUP_TYPE.EMPTY_GOLD) {
				_coin.SetActive(true);
				_ruby.SetActive(false);
			}else if( _type == POPUP_TYPE.EMPTY_RUBY) {
				_coin.SetActive(false);
				_ruby.SetActive(true);
			}
			
			UIAtlas.Sprite temp = null;
			
			_txt_ok.spriteName = "but_txt_ok_"+SaveLoad.instance.Get_LangName();
			temp = _txt_ok.atlas.GetSprite(_txt_ok.spriteName);
			if (temp == null) {
				_txt_ok.spriteName = "but_txt_ok_en";
			}
			_txt_ok.MakePixelPerfect();
			
			
			temp = null;
			
			_txt_notenough.spriteName = "txt_popup_notenough_"+SaveLoad.instance.Get_LangName();
			temp = _txt_notenough.atlas.GetSprite(_txt_notenough.spriteName);
			if (temp == null) {
				_txt_notenough.spriteName = "txt_popup_notenough_en";
			}
			_txt_notenough.MakePixelPerfect();
		}
	}
	
	/// <summary>
	/// Hides first. Then, for EMPTY_RUBY or EMPTY_GOLD, it plays the select sound and calls
	/// GameManager's Set_Ruby or Set_Gold. For all other types it only hides.
	/// </summary>
	private void Set_Popup_Ok ()
	{
		Hide_Popup ();
		
		switch (mType) {
			case POPUP_TYPE.EMPTY_RUBY:
				BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_SELECT);
				GameObject.Find("GameManager").GetComponent<GameManager>().Set_Ruby();
				break;
			case POPUP_TYPE.EMPTY_GOLD:
				BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_SELECT);
				GameObject.Find("GameManager").GetComponent<GameManager>().Set_Gold();
				break;
		}
	}
}
