/*
 * Runs the options panel. Start registers Set_OptionBack with Insert_ProcCancel, marks the saved
 * language's cursor, shows the music, effect and push toggles and the app version, and caches the
 * game controller. Each toggle handler flips a 0/1 value in SaveLoad, redraws its sprite and sends
 * the new value through ChangeOption. Each Set_Lang handler stores and saves the language code,
 * sends it, and tells the title panel to swap its image. Only a successful language change
 * triggers a main menu reload.
 */
using UnityEngine;
using System;

public class menu_option : MonoBehaviour {
	
	GameObject mGameController;
	
	public tk2dSprite login_facebook;
	public tk2dSprite option_music;
	public tk2dSprite option_effect;
	public tk2dSprite option_speed;
	public tk2dSprite option_push;
	
	tk2dTextMesh  option_app_version;
	
	tk2dButton preLangBtn;
	
	public GameObject howTo;

	long mUserId;
	
	void viewHowTo() {

			BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_SELECT);		
			
			GameObject.FindGameObjectWithTag("GameController").SendMessage("ViewHowTo");
	}
	void Start () {
		
		// Lets the back key close the panel through Set_OptionBack, the same path the close button
		// takes.
		androidMng.Instance.Insert_ProcCancel( this.gameObject , "Set_OptionBack" );
		Set_LangAllDisable();

		// All cursors are hidden first so only the saved language's cursor shows. The default
		// branch covers us and any code without its own cursor.
		switch(SaveLoad.instance.Get_LangCode()){
		case SaveLoad._eCountryCode.kr :
			GameObject.Find("08_lang_kr_cursor").GetComponent<tk2dButton>().renderer.enabled = true;
			break;
			
		case SaveLoad._eCountryCode.jp :
			GameObject.Find("08_lang_jp_cursor").GetComponent<tk2dButton>().renderer.enabled = true;
			break;
			
		case SaveLoad._eCountryCode.du :
			GameObject.Find("08_lang_du_cursor").GetComponent<tk2dButton>().renderer.enabled = true;
			break;
			
		case SaveLoad._eCountryCode.fr :
			GameObject.Find("08_lang_fr_cursor").GetComponent<tk2dButton>().renderer.enabled = true;
			break;
			
		case SaveLoad._eCountryCode.ru :
			GameObject.Find("08_lang_ru_cursor").GetComponent<tk2dButton>().renderer.enabled = true;
			break;
			
		default :
			GameObject.Find("08_lang_us_cursor").GetComponent<tk2dButton>().renderer.enabled = true;
			break;
		}
		
		Set_Option();
		
		option_app_version = GameObject.Find("09_option_app_version").GetComponent<tk2dTextMesh>();
		option_app_version.text = SaveLoad.instance.version;
		option_app_version.Commit();
		
		mGameController = GameObject.FindGameObjectWithTag("GameController");
	}
	void Update () 
	{
	}
	
	public void Init () {
		// Points the exit button's target at this panel so its click message reaches the handlers
		// here.
		GameObject.Find ( "30_option_exit" ).GetComponent<tk2dButton>().targetObject = this.gameObject;
	}
	
	/// <summary>
	/// Relies on mGameController being cached in Start. Undo is sent first and handled before the
	/// controller switches the game to reset mode.
	/// </summary>
	void onLogout() {
		GameObject.FindGameObjectWithTag("GameController").SendMessage("Undo");
		
		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_ITEMSELECT);	
		
		mGameController.SendMessage( "ChangeMode" , new ChangeModeOption ( ChangeModeOption.MAIN_MODE.MODE_RESET, ChangeModeOption.SUB_MODE.NULL ) );	
		
	}
	
	void Set_LangAllDisable()
	{
		GameObject.Find("08_lang_kr_cursor").GetComponent<tk2dButton>().renderer.enabled = false;
		GameObject.Find("08_lang_jp_cursor").GetComponent<tk2dButton>().renderer.enabled = false;
		GameObject.Find("08_lang_us_cursor").GetComponent<tk2dButton>().renderer.enabled = false;
		GameObject.Find("08_lang_du_cursor").GetComponent<tk2dButton>().renderer.enabled = false;
		GameObject.Find("08_lang_fr_cursor").GetComponent<tk2dButton>().renderer.enabled = false;
		GameObject.Find("08_lang_ru_cursor").GetComponent<tk2dButton>().renderer.enabled = false;
	}
	
	void Check_Lang_US()
	{
		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_ITEMSELECT);	
		Set_LangAllDisable();
		GameObject.Find("08_lang_us_cursor").GetComponent<tk2dButton>().renderer.enabled = true;
	}
	/// <summary>
	/// Check_Lang_* only plays the sound and moves the cursor. Set_Lang_* also stores and saves the
	/// code, sends it under the Langage key and refreshes the title image; the other languages
	/// repeat this pattern.
	/// </summary>
	void Set_Lang_US()
	{
		Check_Lang_US();
		
		SaveLoad.instance.Set_LangCode( (int)SaveLoad._eCountryCode.us );	
		SaveLoad.instance.Save_Data();
		
		ChangeOption("Langage",(int)SaveLoad._eCountryCode.us);
		// The title panel is found by its instance name, so an instantiated 001_Title_Panel must
		// exist in the scene.
		GameObject.Find("001_Title_Panel(Clone)").SendMessage("Change_TitleImage2CountryCode");
	}
	
	void Check_Lang_KR()
	{
		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_ITEMSELECT);	
		Set_LangAllDisable();
		GameObject.Find("08_lang_kr_cursor").GetComponent<tk2dButton>().renderer.enabled = true;
	}
	void Set_Lang_KR()
	{
		
		Check_Lang_KR();
		
		SaveLoad.instance.Set_LangCode( (int)SaveLoad._eCountryCode.kr );
		SaveLoad.instance.Save_Data();
		
		ChangeOption("Langage",(int)SaveLoad._eCountryCode.kr);
		GameObject.Find("001_Title_Panel(Clone)").SendMessage("Change_TitleImage2CountryCode");
	}
	
	void Check_Lang_JP()
	{
		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_ITEMSELECT);	
		Set_LangAllDisable();
		GameObject.Find("08_lang_jp_cursor").GetComponent<tk2dButton>().renderer.enabled = true;
		
	}
	void Set_Lang_JP()
	{
		Check_Lang_JP();
		
		SaveLoad.instance.Set_LangCode( (int)SaveLoad._eCountryCode.jp );
		SaveLoad.instance.Save_Data();
		
		ChangeOption("Langage",(int)SaveLoad._eCountryCode.jp);
		GameObject.Find("001_Title_Panel(Clone)").SendMessage("Change_TitleImage2CountryCode");
	}
	
	void Check_Lang_DU()
	{
		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_ITEMSELECT);	
		Set_LangAllDisable();
		GameObject.Find("08_lang_du_cursor").GetComponent<tk2dButton>().renderer.enabled = true;
	}
	void Set_Lang_DU()
	{
		Check_Lang_DU();
		
		SaveLoad.instance.Set_LangCode( (int)SaveLoad._eCountryCode.du );	
		SaveLoad.instance.Save_Data();
		
		ChangeOption("Langage",(int)SaveLoad._eCountryCode.du);
		GameObject.Find("001_Title_Panel(Clone)").SendMessage("Change_TitleImage2CountryCode");
	}
	
	void Check_Lang_FR()
	{
		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_ITEMSELECT);	
		Set_LangAllDisable();
		GameObject.Find("08_lang_fr_cursor").GetComponent<tk2dButton>().renderer.enabled = true;
	}
	void Set_Lang_FR()
	{
		Check_Lang_FR();
		
		SaveLoad.instance.Set_LangCode( (int)SaveLoad._eCountryCode.fr );
		SaveLoad.instance.Save_Data();
		
		ChangeOption("Langage",(int)SaveLoad._eCountryCode.fr);
		GameObject.Find("001_Title_Panel(Clone)").SendMessage("Change_TitleImage2CountryCode");
	}
	
	void Check_Lang_RU()
	{
		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_ITEMSELECT);	
		Set_LangAllDisable();
		GameObject.Find("08_lang_ru_cursor").GetComponent<tk2dButton>().renderer.enabled = true;
	}
	void Set_Lang_RU()
	{
		Check_Lang_RU();
		
		SaveLoad.instance.Set_LangCode( (int)SaveLoad._eCountryCode.ru );	
		SaveLoad.instance.Save_Data();
		
		ChangeOption("Langage",(int)SaveLoad._eCountryCode.ru);
		GameObject.Find("001_Title_Panel(Clone)").SendMessage("Change_TitleImage2CountryCode");
	}
	
	public void Set_Option()
	{
		Update_Music();
		Update_Effect();
		Update_Push_Notify();
	}
	void howToPlay()
	{
		
	}
	void Set_Music()
	{
		// Any value other than 0 becomes 0, and 0 becomes 1. Turning music off pauses the main
		// music, turning it on resumes it, and the new value is sent under BGM.
		SaveLoad.instance.option_sound	= (SaveLoad.instance.option_sound == 0) ? 1 : 0;
		Update_Music();
		if(SaveLoad.instance.option_sound == 0)BaseGame.sound.Pause_MainPlay();
		else BaseGame.sound.Reaume_MainPlay();	
		ChangeOption("BGM",SaveLoad.instance.option_sound);
		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_ITEMSELECT);
	}
	void Update_Music()
	{
		string[] 	option_spritename = {"option_txt_8", "option_txt_7"};
		// The value indexes a two-entry table, with 0 giving option_txt_8 and 1 giving
		// option_txt_7, so it must stay 0 or 1. Update_Effect and Update_Push_Notify use the same
		// table.
		option_music.SetSprite(option_spritename[SaveLoad.instance.option_sound]);
	}
	
	void Set_Effect()
	{
		SaveLoad.instance.option_effect	= (SaveLoad.instance.option_effect == 0) ? 1 : 0;
		Update_Effect();
		ChangeOption("EFFECT",SaveLoad.instance.option_effect);
		
		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_ITEMSELECT);
	}
	void Update_Effect()
	{
		string[] 	option_spritename = {"option_txt_8", "option_txt_7"};
		option_effect.SetSprite(option_spritename[SaveLoad.instance.option_effect]);
	}
	
	void Set_Push_Notify()
	{
		SaveLoad.instance.option_push	= (SaveLoad.instance.option_push == 0) ? 1 : 0;
		Update_Push_Notify();
		ChangeOption("PUSH",SaveLoad.instance.option_push );
		
		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_ITEMSELECT);
	}
	void Update_Push_Notify()
	{
		string[] 	option_spritename = {"option_txt_8", "option_txt_7"};
		option_push.SetSprite(option_spritename[SaveLoad.instance.option_push]);
	}
	
	void Set_Logout()
	{	
	}
	
	void onLogoutComplete()
	{
	}
	void onConnectLogout()
	{
	}
	
	void CloseButtonClick()
	{
		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_SELECT);	
		Set_OptionBack();
	}
	void Set_OptionBack()
	{
		// Saves before leaving, by the close button or the back key, so toggles made in this panel
		// persist even without a server reply.
		SaveLoad.instance.Save_Data();
		GameObject.Destroy(this.gameObject);
		androidMng.Instance.Delete_ProcCancel();	
	}
	void DisAppear()
	{
		// Moves the panel out through Util_Game.Move_Panel before destroying it.
		Util_Game.Move_Panel ( this.gameObject , false );
		
		Destroy(this.gameObject);
	}
	
	/// <summary>
	/// Every change is sent with the loading icon object. Only the Langage key passes
	/// onChangeOption as its callback; the other keys send with none.
	/// </summary>
	void ChangeOption( string key , int option  ) {
		GameUserData gameUserData = new GameUserData();
		if (key.Equals("Langage"))
		{
			gameUserData.DataChangeSend( onChangeOption ,GameObject.FindGameObjectWithTag("LOADING_ICON") , key , option);
		}else{
			gameUserData.DataChangeSend( null ,GameObject.FindGameObjectWithTag("LOADING_ICON") , key , option);
		}
	}
	
	void onChangeOption(int resultcode) {
		// On failure nothing is reloaded, though the code is already stored and saved locally. On
		// success GameManager reloads the main menu, whose button text sprites depend on the
		// language.
		if(resultcode != (int)JalreTia.Ralrevik_Error.E_SUCCESS_NON_ERROR) {
			
			return;
		}
		
		GameObject.FindGameObjectWithTag("GameController").GetComponent<GameManager>().ReloadMainMenu();
	}
}
