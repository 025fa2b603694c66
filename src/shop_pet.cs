/*
 * Runs the pet shop panel: it switches between the pet, hatch and guide tabs, buys egg hatches
 * with ruby, plays the egg reveal animation, and selects or upgrades pets through PetData server
 * calls. A hatch starts in Set_PetHatch1..4, which set HatchType. Set_PetHatch then spends ruby
 * and calls PetData.PetHatch. CallBackPetHatch turns the server result into nHatch_index and
 * bIsUpgrade, and a chain of tween and animation callbacks ends in Show_Hatch_Item, which hands
 * those values to Pet_Hatch_result. Init must run before DisAppear, because only Init fills
 * mGameController.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using JalreTia;

public class shop_pet : MonoBehaviour {
	/// <summary>
	/// Sizes both slot arrays; the 21 Set_SelPetN and Set_SelPetN_LevelUp wrappers pass indices 0
	/// to 20, which matches this count.
	/// </summary>
	private const int MAX_PET = 21;
	
	/// <summary>
	/// Filled only by Init; DisAppear sends ChangeMode to it.
	/// </summary>
	private GameObject mGameController;
	public GameObject pet_hatch;

	public Definition_DataType.HATCH_TYPE HatchType;
	/// <summary>
	/// Parallel to petObj_index: slot i holds the object whose pet index is petObj_index[i], and
	/// Set_SelectPet(GameObject) searches both arrays together.
	/// </summary>
	private GameObject[] petObj = new GameObject[MAX_PET];
	private int[] petObj_index = new int[MAX_PET];
	/// <summary>
	/// -1 means there is no previous pet, so the release loop in Set_SelectPet(GameObject) is
	/// skipped.
	/// </summary>
	private int _previndex = -1;

	/// <summary>
	/// -1 means no level-up is pending; Hide_LevelUp puts it back to -1.
	/// </summary>
	private int _levelup_index = -1;
	/// <summary>
	/// Set by Set_PetHatchResult from the saved "_pet" value, or -1 for a "Money" result; it is
	/// then read by Show_Hatch_Item, Set_HatchEffect and Hide_PetHatchResult_Use.
	/// </summary>
	private int nHatch_index = -1;

	public GameObject pet_prefabs;
	public GameObject _egg;

	/// <summary>
	/// HatchTab writes one label per HatchListData entry, so this list needs at least as many
	/// labels as there are entries.
	/// </summary>
	public List<UILabel> hatch_ruby_price;
	
	/// <summary>
	/// Upper bound of the in-use scan in Set_SelectPet(GameObject).
	/// </summary>
	private int _pet_count;

	/// <summary>
	/// True only after an "Upgrade" hatch result; it sends Set_HatchEffect and pet_Hatch_confirm
	/// into the level-up path.
	/// </summary>
	private bool bIsUpgrade;
	/// <summary>
	/// Lets Set_Mainmenu decide whether the back action leaves the hatch view or closes the whole
	/// panel.
	/// </summary>
	private bool isShowHatch;

	public GameObject tab_pet;
	public GameObject tab_hatch;
	public GameObject tab_guide;

	private GameObject m_ObjloadingIcon;
	private int selectPet_index;


	// Use this for initialization
	void Start ()
	{
		// This loading icon object is passed to every PetData call below.
		m_ObjloadingIcon = GameObject.FindGameObjectWithTag ("LOADING_ICON");	
	}

	void CloseButtonClick()
	{
		BaseGame.sound.Play_OneShot (CM_SOUND.SOUND_SELECT); 

		Set_Mainmenu();
	}

	// 뒤로가는 코드
	void Set_Mainmenu ()
	{
		// Leaving the hatch view only clears the flag; the panel stays open and the cancel handler
		// stays registered.
		if (isShowHatch) {
			Hide_PetHatch();
		} else {
			// help 영역 때문에 직접 호출
			androidMng.Instance.Delete_ProcCancel();
			
			DisAppear();	
		}
	}
	
	void DisAppear ()
	{
		Util_Game.Move_Panel (gameObject, false);
		// Uses mGameController, so calling this before Init has nothing to send to.
		mGameController.SendMessage ("ChangeMode", new ChangeModeOption (ChangeModeOption.MAIN_MODE.MODE_TITLE, ChangeModeOption.SUB_MODE.SUBMODE_MAINMENU));
	}

	public void Init ()
	{	
		mGameController = GameObject.FindGameObjectWithTag ("GameController");
	}

	public void PetTabClick()
	{
		BaseGame.sound.Play_OneShot (CM_SOUND.SOUND_ITEMSELECT); 
		PetTab();
	}

	public void PetTab() {
		Util_Game.Move_Panel (tab_pet, true);
		Util_Game.Move_Panel (tab_hatch, false);
		Util_Game.Move_Panel (tab_guide, false);

		// Localised label with a fallback: if Get_LangName returns "ko", the sprite becomes
		// "but_txt_hatch_ko", and if the atlas has no such sprite it falls back to
		// "but_txt_hatch_en". MakePixelPerfect then resizes the widget to whichever sprite was
		// chosen.
		UISprite sp = GameObject.Find("0_petitem_hatch_txt").GetComponent<UISprite>();		
		
		sp.spriteName   	= "but_txt_hatch_" + SaveLoad.instance.Get_LangName();
		UIAtlas.Sprite temp = sp.atlas.GetSprite(sp.spriteName);
		if (temp == null)  {
			sp.spriteName = "but_txt_hatch_en";
		}
		sp.MakePixelPerfect();
	}
	
	void HatchbuttonClick() {
		BaseGame.sound.Play_OneShot (CM_SOUND.SOUND_SELECT); 

		HatchTab();
	}
	
	// HATCH
	public void HatchTabClick() {
		BaseGame.sound.Play_OneShot (CM_SOUND.SOUND_ITEMSELECT); 

		HatchTab();
	}

	public void HatchTab() {
		Util_Game.Move_Panel (tab_pet, false);
		Util_Game.Move_Panel (tab_hatch, true);
		Util_Game.Move_Panel (tab_guide, false);

		// The same language-plus-English-fallback pattern is applied to the four hatch labels,
		// prefixed 0 to 3.
		UISprite sp = GameObject.Find("0_pet_hatch_txt").GetComponent<UISprite>();		
		
		sp.spriteName   	= "but_txt_hatch_" + SaveLoad.instance.Get_LangName();
		UIAtlas.Sprite temp = sp.atlas.GetSprite(sp.spriteName);
		if (temp == null)  {
			sp.spriteName = "but_txt_hatch_en";
		}
		sp.MakePixelPerfect();
		
		sp = GameObject.Find("1_pet_hatch_txt").GetComponent<UISprite>();	
		
		sp.spriteName   	= "but_txt_hatch_" + SaveLoad.instance.Get_LangName();
		temp = sp.atlas.GetSprite(sp.spriteName);
		if (temp == null)  {
			sp.spriteName = "but_txt_hatch_en";
		}
		sp.MakePixelPerfect();
		
		sp = GameObject.Find("2_pet_hatch_txt").GetComponent<UISprite>();		
		
		sp.spriteName   	= "but_txt_hatch_" + SaveLoad.instance.Get_LangName();
		temp = sp.atlas.GetSprite(sp.spriteName);
		if (temp == null)  {
			sp.spriteName = "but_txt_hatch_en";
		}
		sp.MakePixelPerfect();
		
		sp = GameObject.Find("3_pet_hatch_txt").GetComponent<UISprite>();		
		
		sp.spriteName   	= "but_txt_hatch_" + SaveLoad.instance.Get_LangName();
		temp = sp.atlas.GetSprite(sp.spriteName);
		if (temp == null)  {
			sp.spriteName = "but_txt_hatch_en";
		}
		sp.MakePixelPerfect();

		// Price labels follow the order of HatchListData.
		for(int i=0; i<PetData.Instance.HatchListData.Count; i++) {
			hatch_ruby_price[i].text = PetData.Instance.HatchListData[i].getDesc().ToString();
		}
	}
	
	// GUIDE
	public void GuideTabClick() {
		BaseGame.sound.Play_OneShot (CM_SOUND.SOUND_ITEMSELECT); 

		GuideTab();
	}

	public void GuideTab() {
		Util_Game.Move_Panel (tab_pet, false);
		Util_Game.Move_Panel (tab_hatch, false);
		Util_Game.Move_Panel (tab_guide, true);
	}
	
	// Show Hide
	public void Show_ShopPet ()
	{
		PetTab();
		
		// After the panel moves in, Set_Mainmenu is registered by name as the cancel handler, so
		// renaming that method breaks the back key.
		Util_Game.Move_Panel (gameObject, true);

		// help 영역 때문에 직접 호출
		androidMng.Instance.Insert_ProcCancel(gameObject, "Set_Mainmenu");
	}
	
	void Hide_ShopPet ()
	{
		// Passes the object's name rather than the object itself.
		Util_Game.Move_Panel (name, false);
	}
	
	void Show_PetHatch ()
	{
		HatchTab();
		// The flag is set after the tab switch, so Set_Mainmenu treats the next back action as
		// leaving the hatch view.
		isShowHatch = true;
	}
	
	void Hide_PetHatch ()
	{		
		isShowHatch = false;
	}
	
	void Show_PetBook ()
	{
		GuideTab();
		// Clears the hatch flag so that a back action from the guide closes the whole panel.
		Hide_PetHatch();
	}
	
	void Hide_PetBook() {
		Show_ShopPet();	
	}
	
	void Ignore_CancelKey ()
	{
	}
	
	// 펫 부화
	void Show_PetHatchResult() {
		// The result popup opens before the egg animation starts in Set_PetHatchResult.
		GameObject.Find("30_pet_hatch_result").GetComponent<Popup_basic>().Show();
	}
	
	void Hide_PetHatchResult() {
	}
	
	void Hide_PetHatchResult_Use() {
		// Calls the int overload. A -1 from a "Money" result is formatted as "Pet_000" there.
		Set_SelectPet(nHatch_index);
	}

	// 펫 레벨업
	void Show_LevelUp() {
		// The only step here is selecting nHatch_index through Hide_PetHatchResult_Use.
		Hide_PetHatchResult_Use();
	}
	
	void Hide_LevelUp() {
		_levelup_index = -1;
		if(bIsUpgrade) {
			bIsUpgrade = false;
		}
		
		// Reactivates the hatch object when the level-up view closes.
		pet_hatch.SetActive(true);
	}
	
	// 펫 레벨업 팝업
	void Show_Popup(Definition_DataType.PET_TYPE type, int _index) {
		// Opens the popup panel and sets its upgrade text with the same language fallback used for
		// the tab labels.
		Util_Game.Move_Panel ("50_pet_popup_panel", true);
		
		UISprite sp = GameObject.Find("02_popup_pet_leveluptext").GetComponent<UISprite>();		
		
		sp.spriteName   	= "txt_popup_upgrade_" + SaveLoad.instance.Get_LangName();
		UIAtlas.Sprite temp = sp.atlas.GetSprite(sp.spriteName);
		if (temp == null)  {
			sp.spriteName = "txt_popup_upgrade_en";
		}
		
		sp.MakePixelPerfect();
	}
	
	void Hide_Popup() {
		Util_Game.Move_Panel ("50_pet_popup_panel", false);
	}
	
	// HATCH
	private void Init_PetHatch() { 
		// Resets the hatch scene: the egg renderer and both side lights turned off by
		// Show_Hatch_Item are switched back on, and the egg sprite is set for the current
		// HatchType.
		tk2dSpriteAnimator sp = GameObject.Find ("10_pet_egg").GetComponent<tk2dSpriteAnimator>();
		MeshRenderer mr = sp.GetComponent<MeshRenderer>();
		mr.enabled = true;	
		
		GameObject.Find("00_pet_hatch_side_light_1").renderer.enabled = true;
		GameObject.Find("00_pet_hatch_side_light_2").renderer.enabled = true;
		
		// Egg sprites: PET_NR gets egg_3, PET_RS egg_2, PET_SSP egg_1, any other type egg_4.
		if (HatchType == Definition_DataType.HATCH_TYPE.PET_NR) {
			sp.Sprite.SetSprite("egg_3");
		} else if (HatchType == Definition_DataType.HATCH_TYPE.PET_RS) {
			sp.Sprite.SetSprite("egg_2");
		} else if (HatchType == Definition_DataType.HATCH_TYPE.PET_SSP) {
			sp.Sprite.SetSprite("egg_1");
		} else {
			sp.Sprite.SetSprite("egg_4");
		}
	}
	
	/* 
	 * Pet 목록 출력
	 */
	private void Set_Pet(GameObject _obj, int _index) {
	}
	
	// 기존 장착한 MOB 해제 시키기!
	private void Set_SelectPet(GameObject _obj) {
		// A null object leaves every state label unchanged.
		if (_obj == null)
			return;
		
		// The currently equipped pet index, compared against each slot's pet index.
		int _index = SaveLoad.instance.selectpet;

		UISprite _state = _obj.transform.Find("pet_state").GetComponentInChildren<UISprite>();
		tk2dSprite _state_txt = _obj.transform.Find("pet_state").FindChild("pet_state_txt").GetComponent<tk2dSprite>();

		// Pet 총 보유수만큼 for문 돌려서 비교.
		for (int i = 0; i < _pet_count; i++) {
			if (petObj_index[i] == _index) {
				_state.spriteName   	= "but_shop_inuse";
				if (!_state_txt.SetSprite("but_txt_inuse_" + SaveLoad.instance.Get_LangName())) {
					_state_txt.SetSprite ("but_txt_inuse_en");
				}
			} 
				
		}


		// 전에 장착한 아이템 찾에서 해제 시키기
		if (_previndex != -1 && _previndex != _index) {
			for (int i = 0; i < MAX_PET; i++) {
				if (_previndex == petObj_index[i]) {
					if(petObj[i] == null) {
						// Returns from the whole method, so no later slot is checked.
						return;
					}
					_state = petObj[i].transform.Find("pet_state").GetComponentInChildren<UISprite>();
					_state_txt = petObj[i].transform.Find("pet_state").FindChild("pet_state_txt").GetComponent<tk2dSprite>();

					_state.spriteName       = "but_sho_select";
					if (!_state_txt.SetSprite("but_txt_select_" + SaveLoad.instance.Get_LangName())) {
							_state_txt.SetSprite ("but_txt_select_en");
					}
				}
			}
		}
	}

	void Set_PetHatch1() {

		BaseGame.sound.Play_OneShot (CM_SOUND.SOUND_SELECT); 

		// Buttons 1 to 4 map to PET_SSP, PET_RS, PET_NR and PET_RANDOM, in that order.
		HatchType = Definition_DataType.HATCH_TYPE.PET_SSP;
		Set_PetHatch (HatchType);
	}

	void Set_PetHatch2() {

		BaseGame.sound.Play_OneShot (CM_SOUND.SOUND_SELECT); 

		HatchType = Definition_DataType.HATCH_TYPE.PET_RS;
		Set_PetHatch (HatchType);
	}

	void Set_PetHatch3() {

		BaseGame.sound.Play_OneShot (CM_SOUND.SOUND_SELECT); 

		HatchType = Definition_DataType.HATCH_TYPE.PET_NR;
		Set_PetHatch (HatchType);
	}

	void Set_PetHatch4() {

		BaseGame.sound.Play_OneShot (CM_SOUND.SOUND_SELECT); 

		HatchType = Definition_DataType.HATCH_TYPE.PET_RANDOM;
		Set_PetHatch (HatchType);
	}

	// 펫 부화
	void Set_PetHatch (Definition_DataType.HATCH_TYPE type)
	{
		// The egg scene is reset before payment, so it is reset even when the ruby check fails.
		Init_PetHatch ();
		
		// The price is looked up by the enum's integer value; if Use_Ruby returns false, no server
		// call is made and the EMPTY_RUBY popup is shown instead.
		if (SaveLoad.instance.Use_Ruby (DataManager.instance.Get_PetPrice((int)type))) {
			
			// Maps the enum to the server's hatch index 0 to 3; any other type keeps 0. The same
			// index labels the analytics event, for example "Egg_2" for PET_NR.
			int hatchtype = 0;
			switch (type) {
				case Definition_DataType.HATCH_TYPE.PET_SSP:
					hatchtype = 0;
					break;
				case Definition_DataType.HATCH_TYPE.PET_RS:
					hatchtype = 1;
					break;
				case Definition_DataType.HATCH_TYPE.PET_NR:
					hatchtype = 2;
					break;
				case Definition_DataType.HATCH_TYPE.PET_RANDOM:
					hatchtype = 3;
					break;
			}
			
			///////////////////////////////////////
			// GOOGLE ANALYTICS
			///////////////////////////////////////
			SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent ("BuyPet", "Egg_"+hatchtype, androidMng.Instance.GetCountryCode(), 1);

			// CallBackPetHatch receives the server result code; the loading icon object goes along
			// with the request.
			PetData.Instance.PetHatch(CallBackPetHatch, m_ObjloadingIcon, hatchtype);
		}
		else {
			GameObject.FindGameObjectWithTag ("POPUP_INFO").SendMessage ("Show_Popup", POPUP_TYPE.EMPTY_RUBY);
		}
	}
	
	void CallBackPetHatch(int resultcode) {
		// Any code other than success shows the raw code in a popup and stops before the result
		// and the animation.
		if (resultcode != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR) {
			// popup
			popup.Popmessage.Popup(null, "ERROR = " + resultcode);
			return;
		}
		
		Utils.Log.t(" PetData.Instance.m_strHatchResult = "  + PetData.Instance.m_strHatchResult );
		
		// The result is applied and the animation started before onBuyHatch refreshes the treasure
		// display.
		Set_PetHatchResult();

		// 저장
		onBuyHatch();
	}
	
	// RALREVIK DATA
	void onBuyHatch() {
		onSaveData();
	}

	// HATCH RESULT
	void Set_PetHatchResult() {
		// AUNP RESULT CODE
		bIsUpgrade = false;
		// Exact string compare on the server result. Any other string leaves nHatch_index at its
		// previous value, and bIsUpgrade stays false from the line above.
		if (PetData.Instance.m_strHatchResult.Equals("New")) {
			// New
			nHatch_index = Util_Game.ConvertType(RalrevikPacket.Instance.m_ObjUserSaveData.getDataToString("_pet"));
		} else if (PetData.Instance.m_strHatchResult.Equals("Upgrade")) {
			// Upgrade
			nHatch_index = Util_Game.ConvertType(RalrevikPacket.Instance.m_ObjUserSaveData.getDataToString("_pet"));
			bIsUpgrade = true;
		} else if (PetData.Instance.m_strHatchResult.Equals("Money")) {
			// Money
			nHatch_index = -1;
		}
		
		// The popup is shown first, then the egg shake starts the animation chain.
		Show_PetHatchResult();
		Egg_Shake_Start();
	}
	
	void Egg_Shake_Start() {
		// First of five chained steps. Each adds a TweenRotation to _egg that runs for 0.3 s to z
		// = -10, 10, -10, 10 and then 0. Each onFinished starts the next step and destroys the
		// finished tween, so only one tween is on the egg at a time. The crack starts after about
		// 1.5 s.
		TweenRotation tr = _egg.AddComponent<TweenRotation>();
		tr.to = new Vector3(0f, 0f, -10f);
		tr.duration = 0.3f;
		tr.method = UITweener.Method.Linear;
		tr.onFinished = (delegate(UITweener tween)
	    {
			Egg_Shake1();
			GameObject.Destroy(tween);
	    });
	}
	
	void Egg_Shake1() {
		TweenRotation tr = _egg.AddComponent<TweenRotation>();
		tr.to = new Vector3(0f, 0f, 10f);
		tr.duration = 0.3f;
		tr.method = UITweener.Method.Linear;
		tr.onFinished = (delegate(UITweener tween)
	    {
			Egg_Shake2();
			GameObject.Destroy(tween);
	    });
	}
	
	void Egg_Shake2() {
		TweenRotation tr = _egg.AddComponent<TweenRotation>();
		tr.to = new Vector3(0f, 0f, -10f);
		tr.duration = 0.3f;
		tr.method = UITweener.Method.Linear;
		tr.onFinished = (delegate(UITweener tween)
	    {
			Egg_Shake3();
			GameObject.Destroy(tween);
	    });
	}
	
	void Egg_Shake3() {
		TweenRotation tr = _egg.AddComponent<TweenRotation>();
		tr.to = new Vector3(0f, 0f, 10f);
		tr.duration = 0.3f;
		tr.method = UITweener.Method.Linear;
		tr.onFinished = (delegate(UITweener tween)
	    {
			Egg_Shake_End();
			GameObject.Destroy(tween);
	    });
	}
	
	void Egg_Shake_End() {
		TweenRotation tr = _egg.AddComponent<TweenRotation>();
		tr.to = new Vector3(0f, 0f, 0f);
		tr.duration = 0.3f;
		tr.method = UITweener.Method.Linear;
		tr.onFinished = (delegate(UITweener tween)
	    {
			Show_Egg_Break();
			GameObject.Destroy(tween);
	    });
		
		// The crack sound starts together with the last tween, back to 0 degrees.
		BaseGame.sound.Play_MultySound (CM_SOUND.SOUND_EGGCRACK); 
	}
	
	void Show_Egg_Break() {
		tk2dSpriteAnimator sp = GameObject.Find ("10_pet_egg_crack").GetComponent<tk2dSpriteAnimator>();
		sp.renderer.enabled = true;
		sp.Play();	
		
		// The handler is assigned right after Play, and the crack clip's completion moves the
		// chain on to the light effect.
		sp.AnimationCompleted = Crack_animationCompleteDelegate;
	}
	
	void Crack_animationCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) {
		// Hides the crack and sets its first frame back, ready for the next hatch.
		sprite.renderer.enabled = false;
		sprite.Sprite.SetSprite("egg_eff_1");

		tk2dSpriteAnimator light = GameObject.Find ("10_pet_egg_light").GetComponent<tk2dSpriteAnimator>();
		light.renderer.enabled = true;
		light.Play();	
		
		light.AnimationCompleted = Light_animationCompleteDelegate;
	}
	
	void Light_animationCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) {
		// Stops and hides the light and puts its sprite back before the prize is shown.
		sprite.Stop();
		sprite.renderer.enabled = false;	
		sprite.Sprite.SetSprite("egg_eff_4");
		
		Show_Hatch_Item();		
	}
	
	void Show_Hatch_Item() {
		GameObject obj = GameObject.Find ("10_pet_prize");
		// Passes the type, pet index and upgrade flag that Set_PetHatchResult stored.
		obj.GetComponent<Pet_Hatch_result>().Set_result(HatchType, nHatch_index, bIsUpgrade);
		
		GameObject.Find("00_pet_hatch_side_light_1").renderer.enabled = false;
		GameObject.Find("00_pet_hatch_side_light_2").renderer.enabled = false;
		
		Util_Game.Move_Panel(obj, true);
		_egg.renderer.enabled = false;
		
		BaseGame.sound.Play_OneShot (CM_SOUND.SOUND_ITEMBUY);
		
		// Enters the level-up flow only for an "Upgrade" result; then the item table and treasure
		// display are refreshed.
		Set_HatchEffect();
		
		GameObject.FindGameObjectWithTag ("ITEM_TABLE").SendMessage ("Init_SetTop");
		GameObject.FindGameObjectWithTag ("GAME_MAIN").SendMessage ("Update_TreasurePoint");
	}

	/* 
	 * PET 선택하기 
	 */
	private void Set_SelectPet(int _index) {
		
		// Stored before the server call.
		selectPet_index = _index;
			
		// Pet ids are one-based and zero-padded to three digits: index 4 becomes "Pet_005".
		PetData.Instance.Change (PetSelected, m_ObjloadingIcon, string.Format("Pet_{0:000}", selectPet_index + 1));
	}

	void PetSelected(int resultcode) {
		// Shows the hero-change error text followed by the code; success needs no further step
		// here.
		if (resultcode != (int)Ralrevik_Error.E_SUCCESS_NON_ERROR) {
			popup.Popmessage.Popup(null, Textmanager.Instance.getText(Textmanager.TEXTINDEX._HEROCHANGE_ERROR) + resultcode.ToString() );
			return;
		}
	}


	/* 
	 * EGG 변경
	 */
	void Set_SelPet1 () {
		// Set_SelPetN selects pet index N-1, for N from 1 to 21.
		Set_SelectPet(0);
	}

	void Set_SelPet2 () {
		Set_SelectPet(1);
	}

	void Set_SelPet3 () {
		Set_SelectPet(2);
	}
	
	void Set_SelPet4 () {
		Set_SelectPet(3);
	}

	void Set_SelPet5 () {
		Set_SelectPet(4);
	}
	
	void Set_SelPet6 () {
		Set_SelectPet(5);
	}

	void Set_SelPet7 () {
		Set_SelectPet(6);
	}
	
	void Set_SelPet8 () {
		Set_SelectPet(7);
	}

	void Set_SelPet9 () {
		Set_SelectPet(8);
	}

	void Set_SelPet10 () {
		Set_SelectPet(9);
	}

	void Set_SelPet11 () {
		Set_SelectPet(10);
	}

	void Set_SelPet12 () {
		Set_SelectPet(11);
	}

	void Set_SelPet13 () {
		Set_SelectPet(12);
	}

	void Set_SelPet14 () {
		Set_SelectPet(13);
	}

	void Set_SelPet15 () {
		Set_SelectPet(14);
	}
	
	void Set_SelPet16 () {
		Set_SelectPet(15);
	}

	void Set_SelPet17 () {
		Set_SelectPet(16);
	}
	
	void Set_SelPet18 () {
		Set_SelectPet(17);
	}

	void Set_SelPet19() {
		Set_SelectPet(18);
	}
	
	void Set_SelPet20 () {
		Set_SelectPet(19);
	}

	void Set_SelPet21 () {
		Set_SelectPet(20);
	}
	
	void Set_SelectLevelUp(int _index) {
		// The index is kept even when the cap below stops the level-up.
		_levelup_index = _index;

		// Levels above 10 stop here, so a pet at level 10 still gets through to Show_LevelUp.
		if (SaveLoad.instance.pet_level[_index] > 10) { // 최대 레벨
			return;
		}
		
		Show_LevelUp();
	}

	/// <summary>
	/// Set_SelPetN_LevelUp passes index N-1, for N from 1 to 21.
	/// </summary>
	void Set_SelPet1_LevelUp() {
		Set_SelectLevelUp(0);
	}
	void Set_SelPet2_LevelUp() {
		Set_SelectLevelUp(1);
	}
	void Set_SelPet3_LevelUp() {
		Set_SelectLevelUp(2);
	}
	void Set_SelPet4_LevelUp() {
		Set_SelectLevelUp(3);
	}
	void Set_SelPet5_LevelUp() {
		Set_SelectLevelUp(4);
	}
	void Set_SelPet6_LevelUp() {
		Set_SelectLevelUp(5);
	}
	void Set_SelPet7_LevelUp() {
		Set_SelectLevelUp(6);
	}
	void Set_SelPet8_LevelUp() {
		Set_SelectLevelUp(7);
	}
	void Set_SelPet9_LevelUp() {
		Set_SelectLevelUp(8);
	}
	void Set_SelPet10_LevelUp() {
		Set_SelectLevelUp(9);
	}
	void Set_SelPet11_LevelUp() {
		Set_SelectLevelUp(10);
	}
	void Set_SelPet12_LevelUp() {
		Set_SelectLevelUp(11);
	}
	void Set_SelPet13_LevelUp() {
		Set_SelectLevelUp(12);
	}
	void Set_SelPet14_LevelUp() {
		Set_SelectLevelUp(13);
	}
	void Set_SelPet15_LevelUp() {
		Set_SelectLevelUp(14);
	}
	void Set_SelPet16_LevelUp() {
		Set_SelectLevelUp(15);
	}
	void Set_SelPet17_LevelUp() {
		Set_SelectLevelUp(16);
	}
	void Set_SelPet18_LevelUp() {
		Set_SelectLevelUp(17);
	}
	void Set_SelPet19_LevelUp() {
		Set_SelectLevelUp(18);
	}
	void Set_SelPet20_LevelUp() {
		Set_SelectLevelUp(19);
	}
	void Set_SelPet21_LevelUp() {
		Set_SelectLevelUp(20);
	}
	
	void Set_SelPet22_LevelUp() {
	}
	
	// RALREVIK DATA
	void onSaveData() {
		// Closes the popup panel and refreshes the treasure display; used after both hatch and
		// upgrade.
		Hide_Popup();

		GameObject.FindGameObjectWithTag ("GAME_MAIN").SendMessage ("Update_TreasurePoint");
	}

	void onBuyItem() {
		// save data
		SaveLoad.instance.Save_Data();
		onSaveData();
	}

	void Set_LevelUp(int index)
	{
		_levelup_index = index;

		// 레벨 추출
		int level		= SaveLoad.instance.pet_level [_levelup_index];

		Utils.Log.t("Set_LevelUp _levelup_index = " + _levelup_index);

		// The cost depends on both the pet index and its current level.
		int	upgradecost 	= DataManager.instance.Get_Pet_Up_Price(_levelup_index, level);
		// 업그레이드 금액 내기.
		if( SaveLoad.instance.Use_Gold(upgradecost) )
		{
			// Gold is spent before the server upgrade request; without enough gold only the
			// EMPTY_GOLD popup appears.
			PetData.Instance.PetUpgrade(callBack_LevelUp, m_ObjloadingIcon, _levelup_index, level);			
		}
		else
		{
			GameObject.FindGameObjectWithTag ("POPUP_INFO").SendMessage ("Show_Popup", POPUP_TYPE.EMPTY_GOLD);
		}
	}

	void callBack_LevelUp(int resultcode) {
		Utils.Log.t ("callBack_LevelUp resultcode = " + resultcode);
		// Codes 0 to 100 count as success; for example, 101 or -1 shows the upgrade error text
		// followed by the code.
		if (resultcode > 100 || resultcode < 0)
		{
			popup.Popmessage.Popup(null, Textmanager.Instance.getText(Textmanager.TEXTINDEX._HEROUPGRADE_ERROR) +  resultcode.ToString());
			return;
		}

		// On success the item table and sound are updated, then onBuyItem saves the data and
		// refreshes the display.
		GameObject.FindGameObjectWithTag ("ITEM_TABLE").SendMessage ("Init_SetTop");
		BaseGame.sound.Play_OneShot (CM_SOUND.SOUND_LEVELUP);
		
		onBuyItem();
	}

	void TreasurePoint() {
		// Selects the pet last recorded for level-up.
		Set_SelectPet(_levelup_index);
	}
	
	void Set_HatchEffect() {
		// Uses the hatched pet's index as the level-up target.
		if(bIsUpgrade) {
			Set_SelectLevelUp(nHatch_index);
		}
	}
	
	void pet_Hatch_confirm() {
		// Resets the egg scene; only an upgrade result goes on to the level-up view for
		// _levelup_index.
		Init_PetHatch();
		
		if (bIsUpgrade) {
			Show_LevelUp();
			
			GameObject.Find("40_pet_levelup").GetComponent<Pet_Detail_Info>().Show(_levelup_index);
		}
	}

}
