/*
 * Drives the main menu screen. Init caches the game controller and shows the treasure count.
 * Set_MainMenu fills the treasure bar, paddle icon and count, hero, pet and friendship icon from
 * SaveLoad. Update then refreshes the rank reset timer and paddle regeneration every frame unless
 * the game mode is active. Click handlers play a select sound and either hand the request to
 * GameManager, open panels of their own or send analytics events.
 */
using UnityEngine;

public class menu_main : MonoBehaviour {
	
	GameObject mGameController;
	GameObject mTarget;

	public tk2dTextMesh  _treasure_text;
	public UISprite _treasure_slider;
	int 	nPrev_Point;


	public GameObject Rank_Prefabs;
	GameObject[] 	Rank_List;
	int	 	rank_index;
	int	 	rank_maxcount;
	public Rank_panel   rankPannel;
	
	public UIButton Btnoption;
	public UIButton Btntreasure;
	public UIButton Btnmail;
	public UIButton Btngamestart;
	public UIButton Btnhero;
	public UIButton Btnpet;
	public UIButton Btnpaddle;

	public UILabel treasure_count;
	public UILabel rankReset_time;
	public UILabel paddle_time;
	public UILabel paddle_count;
	
	public UISprite paddle;

	//캐릭터 선택시에만.
	public UISprite hero;
	public tk2dSprite pet;



	public UISprite btn_herotext;
	public UISprite btn_pettext;
	public UISprite btn_starttext;
	
	public UISprite friendsship_icon;
	public GameObject friendsship_Obj;

	//ads
	public GameObject adsBtn;
	public UISprite adsImg;
	public UILabel adsTime;

	
	//new img
	public GameObject newImg;
	
	/// <summary>
	/// Builds each name from a language suffix, such as "but_txt_start_" plus the language name. If
	/// the atlas has no sprite by that name, it switches to the _en version before MakePixelPerfect
	/// resizes the widget to the chosen sprite.
	/// </summary>
	void setButtonTxt(){
		UIAtlas.Sprite spr = null;

		btn_starttext.spriteName = "but_txt_start_" + SaveLoad.instance.Get_LangName();
		spr = btn_starttext.atlas.GetSprite ( btn_starttext.spriteName );
		if ( spr == null ) {
			btn_starttext.spriteName = "but_txt_start_en";
		}
		btn_starttext.MakePixelPerfect ();
		spr = null;

		btn_herotext.spriteName = "but_txt_hero_" +  SaveLoad.instance.Get_LangName();
		spr = btn_herotext.atlas.GetSprite ( btn_herotext.spriteName );
		if ( spr == null ) {
			btn_herotext.spriteName = "but_txt_hero_en";
		}
		btn_herotext.MakePixelPerfect ();
		spr = null;

		btn_pettext.spriteName = "but_txt_pet_" +  SaveLoad.instance.Get_LangName();
		spr = btn_pettext.atlas.GetSprite ( btn_pettext.spriteName );
		if ( spr == null ) {
			btn_pettext.spriteName = "but_txt_pet_en";
		}
		btn_pettext.MakePixelPerfect ();
	}

	void Start () 
	{
		Util_Game.Move_Panel ( GameObject.FindGameObjectWithTag("LOADING_ICON") , false );

		setButtonTxt ();


		Util_Game.Notice (  );
		checkNew();
	}
	/// <summary>
	/// Must run before the first Update, which reads mGameController without a null check. The
	/// review prefab is created only while BaseGame.openReview is set, after isReview is cleared.
	/// </summary>
	public void Init()
	{
		mGameController = GameObject.FindGameObjectWithTag("GameController");

		if(BaseGame.openReview) {
			BaseGame.isReview = false;
			GameObject reviewPanel = (GameObject)Instantiate((GameObject)Resources.Load("prefabs/00_Review_Panel"));
			reviewPanel.gameObject.name	= "reviewPanel";
		}

		treasure_count.text = "+" + SaveLoad.instance.treasure_count.ToString();
	}
	void onConnect()
	{
	}
	void onGift(int count)
	{
		BaseGame.mMailCount = count;
	}
	public void SetTarget(GameObject obj)
	{
	}
	
	public void Set_MainMenu()
	{
		Set_Login();
		Set_Paddle();
		Set_MainChr();
		Set_MainPet();
	}

	void Update () 
	{
		if( mGameController.GetComponent<GameManager>().GetCurMainMode() == ChangeModeOption.MAIN_MODE.MODE_GAME) return;

		//10. rankreset_time 갱신 규칙 = 1초마다 0.1초까지 갱신.
			//userRank에서 처리.
		rankReset_time.text = UserRank.Instance.RemainTimeUpdate();

		JalreTia.RalrevikPacket.Instance.PaddleUpdate ();
		
		int paddle_item = SaveLoad.instance.Get_Paddle ();
		
		// Below the cap the label shows the regeneration countdown from Util_Game.Update_Paddle;
		// at or above it, the label shows "max".
		if ( paddle_item < BaseGame.paddle_Max ) {
			paddle_time.text = Util_Game.Update_Paddle ();
		}
		else {	//패들 꽉 참.
			paddle_time.text = "max";
		}
		
		// The label holds text like "+3". int.Parse accepts the leading plus sign and reads 3, so
		// the label is rewritten only when the stored count differs.
		if ( int.Parse ( paddle_count.text ) != paddle_item ) {
			paddle_count.text = "+" + paddle_item;
		}

	}

	void onConnectGenBlock()
	{
		
	}

	void Set_Login( )
	{
		// nPrev_Point is the starting value for the one-step-per-call count-up in Set_Treasure.
		nPrev_Point =  SaveLoad.instance.treasure_point;

		_treasure_text.text = string.Format ( "TREASURE MAP POINT({0}/100)" , nPrev_Point );
		_treasure_text.Commit ();

		// Points run from 0 to 100, so 35 points fill the bar to 0.35.
		_treasure_slider.fillAmount = nPrev_Point / 100.0f;
	}
	void Confirm_Login( )
	{
		Set_Treasure();
	}
	/// <summary>
	/// selectchr is zero-based while sprite names start at 1, so index 0 shows hero_1. Each hero
	/// has two partner-pet slots. The friendship icon comes from the first slot holding the
	/// selected pet, and i == 2 after the loop means neither slot matched.
	/// </summary>
	void Set_MainChr()
	{//메인 캐릭터.
		hero.spriteName = "hero_" + ( SaveLoad.instance.selectchr+1 );
		hero.MakePixelPerfect ();
		int i = 0;
		for(; i<2; i++){
			if(DataManager.instance.HeroMain_partnerpet[SaveLoad.instance.selectchr, i] == SaveLoad.instance.selectpet){
				friendsship_Obj.SetActive(true);
				friendsship_icon.spriteName = 	DataManager.instance.HeroMain_partnerpetIcon[SaveLoad.instance.selectchr, i];
				friendsship_icon.MakePixelPerfect();
				break;
			}
		}
		if(i == 2){
			friendsship_Obj.SetActive(false);
		}
	}
	void Set_MainPet()
	{//메인 펫.
		// A selectpet of -1 means no pet. The pet sprite is then hidden and the friendship state
		// is left as Set_MainChr set it; otherwise the same partner check repeats.
		if ( SaveLoad.instance.selectpet == -1 ) {
			pet.renderer.enabled = false;
		}
		else {
			pet.renderer.enabled = true;
			pet.SetSprite ( "pet_" + ( SaveLoad.instance.selectpet + 1 ) );
			int i = 0;
			for(; i<2; i++){
				if(DataManager.instance.HeroMain_partnerpet[SaveLoad.instance.selectchr, i] == SaveLoad.instance.selectpet){
					friendsship_Obj.SetActive(true);
					friendsship_icon.spriteName = 	DataManager.instance.HeroMain_partnerpetIcon[SaveLoad.instance.selectchr, i];
					friendsship_icon.MakePixelPerfect();
					break;
				}
			}

			if(i == 2){
				friendsship_Obj.SetActive(false);
			}
		}
		
		Utils.Log.t( "SaveLoad.instance.Get_RankScore() = " + SaveLoad.instance.Get_RankScore()); 
	}

	//생명바 패들 아이콘.
	void Set_Paddle()
	{
		// The icon is on with at least one paddle and off at zero.
		if ( SaveLoad.instance.Get_Paddle () > 0  ) {
			paddle.spriteName = Get_IconName ( 1 );
		}
		else {
			paddle.spriteName = Get_IconName ( 0 );
		}
		paddle.MakePixelPerfect ();

		paddle_count.text = "+" + SaveLoad.instance.Get_Paddle ();
	}
	
	//트레져 포인트 표시
	void Set_Treasure()
	{
		// Each call advances the display by one point: it shows nPrev_Point and then increments
		// it. For example, starting from 33 with 35 stored, three calls show 33, 34 and 35, and
		// any later call returns at once.
		if ( nPrev_Point > SaveLoad.instance.treasure_point ) {
			return;
		}

	   _treasure_text.text = string.Format ( "TREASURE MAP POINT({0}/100)" , nPrev_Point );
	   _treasure_text.Commit ();
	   
	   _treasure_slider.fillAmount = nPrev_Point / 100.0f;
	   nPrev_Point ++;
    }
	
	/////////////////
	//public function
	/////////////////
	//아이콘 이름.
	string Get_IconName(int _index)
	{
		// For example, selectchr 2 with index 1 gives bar_icon_3_on. Any index other than 0 counts
		// as on.
		return "bar_icon_" + (SaveLoad.instance.selectchr + 1) + (_index == 0 ? "_off" : "_on");
	}
	
	//트레져 포인트 표시
	public void Update_TreasurePoint()
	{
	   _treasure_text.text = string.Format ( "TREASURE MAP POINT({0}/100)" , SaveLoad.instance.treasure_point );
	   _treasure_text.Commit ();
	   
	   _treasure_slider.fillAmount = SaveLoad.instance.treasure_point / 100.0f;
	   treasure_count.text = "+" + SaveLoad.instance.treasure_count.ToString();
	}

	void ReloadGift()
	{
	}
	void OpenFaceBook()	// facebook
	{
		Application.OpenURL("https://www.facebook.com/examplegamestudio/");
		SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent( "FaceBook" , androidMng.Instance.GetCountryCode() , "click" , 1	);
	}
	void openMore()
	{
		Debug.Log( "openMore" );
		SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent(	"MoreGame" , androidMng.Instance.GetCountryCode() , "click" , 1 );
		Application.OpenURL( "market://search?q=pub:ExampleGameStudio" );
	}
	
	void OpenGPGS()
	{
		// When signed in this toggles the panel. An existing instance, found by Unity's (Clone)
		// suffix, is destroyed through CloseGPGS; otherwise a new one is created under this menu.
		// When not signed in it only starts sign-in.
		if(androidMng.Instance.GPGS_SignIn_Check()){
			GameObject gpgsPanel = null;
			gpgsPanel     = GameObject.Find("207_gpgs_panel(Clone)");
			if( gpgsPanel == null) {
				gpgsPanel = (GameObject)Instantiate((GameObject)Resources.Load("prefabs/207_gpgs_panel"));
				gpgsPanel.gameObject.transform.parent =  this.transform;
			} else {
				CloseGPGS();
			}

		} else {
			androidMng.Instance.GPGS_Connect( );
		}
	}
	void CloseGPGS()
	{
		GameObject gpgsPanel = null;
		gpgsPanel     = GameObject.Find("207_gpgs_panel(Clone)");
		if(gpgsPanel != null){
			DestroyObject(gpgsPanel);
		}
	}

	void Btn_FreeRuby()
	{
	}
	void TreasureButtonClick() {
		
		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_SELECT);	
		
		GameObject.Find ( "GameManager" ).GetComponent<GameManager>().Set_Treasure ();
		
	}
	void OptionButtonClick() {
		
		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_SELECT);		
		
		GameObject.Find ( "GameManager" ).GetComponent<GameManager>().Set_Option ( );
		
	}
	void MailButtonClick() {
		
		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_SELECT);		
		
		// The mail panel is created, sent initData, parented to this menu with z set to -58, and
		// registered with Insert_ProcCancel together with its closeMail method.
		GameObject obj = (GameObject)Instantiate((GameObject)Resources.Load("prefabs/019_Mail_Panel"));
		obj.SendMessage("initData");
		obj.gameObject.transform.parent = this.transform;
		obj.gameObject.transform.localPosition = new Vector3( obj.gameObject.transform.localPosition.x , obj.gameObject.transform.localPosition.y , -58 );
		
		androidMng.Instance.Insert_ProcCancel( obj , "closeMail" ); 	
		
	}
	void PaddleButtonClick() {
		
		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_SELECT);		
		
		GameObject.Find ( "GameManager" ).GetComponent<GameManager>().Show_Pad ();
		
	}
	void HeroButtonClick() {
		
		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_SELECT);		
		
		GameObject.Find ( "GameManager" ).GetComponent<GameManager>().Set_Chracter ();
		newImg.SetActive(false);
		
	}
	void PetButtonClick() {
		
		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_SELECT);		
		
		GameObject.Find ( "GameManager" ).GetComponent<GameManager>().Set_Pet ();
		
	}
	void StartButtonClick() {
		
		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_SELECT);		
		
		GameObject.Find ( "GameManager" ).GetComponent<GameManager>().Set_GameItem ();
		
	}

	public void showUnityAds()
	{
		Singleton<AdmobManager>.Instance.showUnityAds();
	}
	
	void checkNew(){
		// GetInt returns 0 for a missing key, so the new badge shows until both keys hold 1 or
		// more. HeroButtonClick hides the badge but writes no pref.
		int hero6_new = PlayerPrefs.GetInt("hero6_new");
		int hero8_new = PlayerPrefs.GetInt("hero8_new");
		
		if(hero6_new < 1){
			newImg.SetActive(true);
		}else{
			if(hero8_new < 1){
				newImg.SetActive(true);
			}else{
				newImg.SetActive(false);
			}
		}
	}
}
