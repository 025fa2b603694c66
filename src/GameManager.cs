using System;
using UnityEngine;

public class GameManager : MonoBehaviour {
	// Prefab 리스트
	private const string TOP_PANNEL_PREFAB         = "prefabs/100_Top_Panel";			// 메뉴 패널
	private const string LOGIN_PREFAB              = "prefabs/000_Login_Panel";			// 로그인 패널
	private const string TITLE_PREFAB              = "prefabs/001_Title_Panel";			// 타이틀 패널
	private const string GAME_PREFAB               = "prefabs/200_Game_Panel";			// 인게임
	private const string GAME_PAUSE_PANEL          = "prefabs/203_Pause_Panel";			// 정지 패널
	private const string GAME_RESULT_PANEL         = "prefabs/205_Result_Panel";		// 결과 패널
	private const string GAME_LEVELUP_PANEL        = "prefabs/206_Levelup_Panel";		// 레벨업 패널
	private const string GAME_STARTANI_GO          = "prefabs/game_startani_go";		// 시작 애니 'Go!!'
	private const string GAME_STARTANI_READY       = "prefabs/game_startani_ready";		// 시작 애니 'READY?'
	private const string GAME_CONTROL              = "prefabs/GameControl";				// 인게임 컨트롤

	private const string GAME_EFFECT_MANAGER       = "prefabs/GameEffect_Manager";		// 연출 관리자

	private const string MAINMENU_PREFAB           = "Prefabs/002_Main_Panel";			// 메인 패널
	// 쥬얼 패널
	// win2 ui 적용 (2014.12.02)
	private const string RUBY_PANNEL_PREFAB        = "prefabs/NewUI/window_shop";             // 쥬얼 패널
	private const string GOLD_PANNEL_PREFAB        = "prefabs/NewUI/window_shop";			// 상점 패널
	private const string POPUP_INFO_PREFAB         = "prefabs/011_Popup_Panel";			// 팝업
	private const string OPTION_PANNEL_PREFAB      = "prefabs/007_Option_Panel";		// 설정 패널
	private const string TREASURE_PANNEL_PREFAB    = "prefabs/016_Treasure_Panel";		// 이벤트 패널
	// 패들, 패드 월드화/UI개편 (2019.08.06)
	private const string PADDLE_PANNEL_PREFAB      = "prefabs/NewUI/window_shop";                // 패들 패널
	private const string PAD_PANNEL_PREFAB      = "prefabs/NewUI/window_shop";                        // 패드 패널
	// 친구초대
	private const string HELP_PANNEL_PREFAB        = "prefabs/001_TutorialHowto";		// 도움말
	private const string INVITE_PANNEL_PREFAB      = "prefabs/017_Invite_Panel";		// 친구 초대 패널
	private const string CHARACTER_PANNEL_PREFAB   = "prefabs/004_Charcter_Panel";		// 캐릭터 선택 패널
	private const string PET_PANNEL_PREFAB         = "prefabs/014_Pet_Panel";			// 펫 선택 패널
	private const string GAMEITEM_PANNEL_PREFAB    = "prefabs/018_Item_Panel";				// 아이템 선택
	private const string LOADING_PANNEL_PREFAB     = "prefabs/009_Loading_Panel";		// 로딩
	private const string NOPADDLE_PANNEL_PREFAB	   = "prefabs/013_NoPaddle_Panel";		// 패들, 패드 기능추가로 인한 배송지 선택 패널 (2019.08.29)

	// Game Object
	private GameObject mMainMenu         = null;	// 메인 메뉴
	private GameObject mSubMenu          = null;	// 서브 메뉴
	private GameObject mTopPannel        = null;	// 상단 메뉴
	private GameObject mPopupInfo        = null;	// 팝업
	private GameObject mHelpPopup        = null;	// Help 팝업
	private GameObject mGameStartAniGo   = null;	// 게임 애니 Go
	private GameObject mGameStartAniReady = null;	// 게임 애니 Ready
	private GameObject mGameEffectManager = null;   // 게임 연출 관리
	private GameObject mGameControl      = null;	// 인게임 Control
	private GameObject mGamePause        = null;	// 인게임 일시정지
	private GameObject mGameTip          = null;	// 게임 팁
	private GameObject mGameResult       = null;	// 게임 결과
	private GameObject mGameLevelUp      = null;	// 레벨업 정보
	private GameObject mLoading          = null;	// 로딩
	private GameObject mNoPaddlePanel	 = null;	// 패들, 패드 기능추가로 인한 배송지 선택 패널

	private GameObject mLogin            = null;	// 로그인
	// 서브 메뉴
	private GameObject mMenuMain            = null;
	private GameObject mShop_ruby_gold_paddle = null;	// 쥬얼 패널,상점 2013.06.13 added
	private GameObject mItem				= null;	// 아이템 패널

	// Mode 변화
	// 메인 모드
	private ChangeModeOption.MAIN_MODE mMainMode       = ChangeModeOption.MAIN_MODE.NULL;				// 현재 메인 모드
	// 서브 모드
	private ChangeModeOption.SUB_MODE  mSubMode        = ChangeModeOption.SUB_MODE.NULL;				// 현재 서브 모드
	// 메인 모드 변경
	private ChangeModeOption.MAIN_MODE mChangeMainMode = ChangeModeOption.MAIN_MODE.MODE_LOGIN;			// 변경 모드
	// 서브 모드 변경
	private ChangeModeOption.SUB_MODE  mChangeSubMode  = ChangeModeOption.SUB_MODE.NULL;				// 변경 모드

	// 초기화 될 필요가 있나
	private bool mbNeedInitialize = false;				// 초기화 필요
	public bool isInit = false;
	public UIFont rankingFont;

	// 초기화 체크
	private void initCheck() {
		isInit = true;
	}

	// 마지막에 되돌린다.
	private void Undo() {
		isInit = false;
	}

	private void Awake(){

		// The frame rate is capped at 60 for the whole app before the shared game state is set up.
		Application.targetFrameRate = 60;

		BaseGame.Init();
	}

	private void Start () { }
	/**
	 * GetCurMainMode
	 * API 로 꺼내온다..
	 */
	public ChangeModeOption.MAIN_MODE GetCurMainMode()
	{
		return mMainMode;
	}

	public ChangeModeOption.SUB_MODE GetCurSubMode()
	{
		return mSubMode;
	}

	// Mode 변경
	private void ChangeMode ( ChangeModeOption opt ) {
		ChangeMode(opt.mMainMode,opt.mSubMode);
	}
	
	// Mode 변경
	private void ChangeMode ( ChangeModeOption.MAIN_MODE mainMode, ChangeModeOption.SUB_MODE subMode ) {
		mChangeMainMode = mainMode;
		mChangeSubMode = subMode;
	}
	
	// 쥬얼 페이지 연다
	public void Set_Ruby()
	{
		// The sub mode is only recorded in title mode; elsewhere the shop opens without changing
		// the sub mode.
		if (mMainMode == ChangeModeOption.MAIN_MODE.MODE_TITLE) {
			mChangeSubMode = ChangeModeOption.SUB_MODE.SUBMODE_RUBY_PANNEL;
		}

		if (mShop_ruby_gold_paddle == null)
		{
			// win2로 변경(2014.12.02)
			mShop_ruby_gold_paddle = (GameObject) Instantiate(Resources.Load("prefabs/NewUI/window_shop"));
		}
		mShop_ruby_gold_paddle.GetComponent<ShopWindow>().Show(true, SHOPTAB_TYPE._RUBY);

	}

	public void Set_Gold()
	{
		if (mMainMode == ChangeModeOption.MAIN_MODE.MODE_TITLE)
		{
			mChangeSubMode = ChangeModeOption.SUB_MODE.SUBMODE_GOLD_PANNEL;
		}
		if (mShop_ruby_gold_paddle == null)
		{
			// win2로 변경(2014.12.02)
			mShop_ruby_gold_paddle = (GameObject)Instantiate(Resources.Load("prefabs/NewUI/window_shop"));
		}
		mShop_ruby_gold_paddle.GetComponent<ShopWindow>().Show(true, SHOPTAB_TYPE._GOLD);
	}

	// 메인 메뉴 이동
	private void Go_MainMenu () {
		Util_Game.Move_Panel(mMenuMain, true);
	}

	// 메인 메뉴 이동(팝업으로)
	private void Set_MainMenu () {
		mChangeSubMode = ChangeModeOption.SUB_MODE.SUBMODE_MAINMENU;
	}

	// 설정 이동(팝업으로)
	public void Set_Option () {
		// A new option popup is created on each call and is not kept in a field, so this class
		// never destroys it.
		GameObject _Popup 	= (GameObject) Instantiate(Resources.Load(OPTION_PANNEL_PREFAB));

		// it is modal
		_Popup.transform.parent = GameObject.FindWithTag("GAME_MAIN").transform;;
		// z -110 places the popup in front of the other panels under GAME_MAIN.
		_Popup.transform.localPosition = new Vector3(0,0,-110);
	}

	// 이벤트 이동
	public void Set_Treasure() {
		mChangeSubMode = ChangeModeOption.SUB_MODE.SUBMODE_TREASURE_PANNEL;
	}

	// 패드 상점 이동
    public void Show_Pad()
    {
        mChangeSubMode = ChangeModeOption.SUB_MODE.SUBMODE_PAD_PANNEL;

		if (mShop_ruby_gold_paddle == null)
		{
			// win2로 변경(2014.12.02)
			mShop_ruby_gold_paddle = (GameObject) Instantiate(Resources.Load("prefabs/NewUI/window_shop"));
		}
		mShop_ruby_gold_paddle.GetComponent<ShopWindow>().Show(true, SHOPTAB_TYPE._PADDLE);
    }

	// 친구초대 이동
	private void Set_Invite () {
	}
	
	// 캐릭터 선택 이동
	public void Set_Chracter () {
		mChangeSubMode = ChangeModeOption.SUB_MODE.SUBMODE_CHARACTER_PANNEL;
	}

	// 펫 선택 이동
	public void Set_Pet () {
		mChangeSubMode = ChangeModeOption.SUB_MODE.SUBMODE_PET_PANNEL;
	}

	// 아이템 선택 이동
	public void Set_GameItem () {
		mChangeSubMode = ChangeModeOption.SUB_MODE.SUBMODE_GAMEITEM_PANNEL;
	}

	// 로딩 화면 이동 (생성만)
	private void ShowLoadingPannel () {
		if (mLoading == null) {
			mLoading = (GameObject) Instantiate(Resources.Load(LOADING_PANNEL_PREFAB));
		}
		
		// 값 초기 화
		mLoading.GetComponent<menu_loading>().Init_Value();
		mLoading.GetComponent<menu_loading>().Set_NextStep(Definition_DataType.MENU_STATE.GAME);
	}

	// 배송지 수정 패널 띄움
	// 패들, 패드 기능추가로 인한 배송지 선택 패널 (2019.08.29)
	private void Show_NoPaddle()
	{
		if (mNoPaddlePanel == null)
		{
			mNoPaddlePanel = (GameObject)Instantiate(Resources.Load(NOPADDLE_PANNEL_PREFAB));
		}
		
		// The panel is reached by tag rather than mNoPaddlePanel, so exactly one object with tag
		// NO_PADDLE_PANEL has to exist.
		GameObject.FindGameObjectWithTag("NO_PADDLE_PANEL").SendMessage("Show_NoPaddle");
	}

	// 초기 생성
	private void Initialize () {
		// Initialize only sets up the current modes; it does not create panels, so every panel
		// used here has to be created in Update first.
		switch (mMainMode) {
			case ChangeModeOption.MAIN_MODE.MODE_LOGIN:
				if (mLogin == null) {
					mLogin = (GameObject) Instantiate(Resources.Load(LOGIN_PREFAB));
				}
				
				Util_Game.Move_Panel(mLogin, true);
				
				break;
			
			case ChangeModeOption.MAIN_MODE.MODE_TITLE:
				Resources.UnloadUnusedAssets();
				GC.Collect();
				
				// The title panel is looked up by its instantiated name, so renaming TITLE_PREFAB
				// or the clone breaks this call.
				GameObject.Find("001_Title_Panel(Clone)").GetComponent<title_script>().Init ();
				//30대이상 필터 그대로 넘어오는 문제가 있어서 초기화
				if(mSubMode == ChangeModeOption.SUB_MODE.NULL){
					GameObject.FindGameObjectWithTag("TITLE_PANEL").transform.position = new Vector3(0f,0f,0f);	// 위치 중앙으로
				}else{
				GameObject.FindGameObjectWithTag("TITLE_PANEL").transform.position = new Vector3(0f,0f,3f);
				}
				break;
			
			case ChangeModeOption.MAIN_MODE.MODE_GAME:
				Resources.UnloadUnusedAssets();
				GC.Collect();
				
				mTopPannel.GetComponent<menu_top>().Init_SetTop();
				
				Util_Game.Buy_MenuItemAuto();	// 게임 스타트 전 자동 장착 구매
				Util_Game.Reset_MenuItem();		// 게임 메뉴 Init

				BaseGame.sound.Awkeup_Load();		// 게임 사운드 Init
				BaseGame.sound.Stop_Music();

				Util_Game.Move_Panel (GameObject.FindGameObjectWithTag("GAME_PANEL"), true);
				//added  for 아이패드 mini
				if (BaseGame.screenSize <= 13)
					GameObject.FindGameObjectWithTag("GAME_PANEL").transform.localScale = new Vector3(1.12f, 1,1);
				
				if (mTopPannel != null)
				{
					// The top panel is moved to y 500 during play, which places it out of view.
					mTopPannel.transform.localPosition = new Vector3(0f,500f,0f);
				}
				
				//explain , set popup count to 0 when play new game
				BaseGame.combopanelscript.Init_Combopanel();
				
				GameObject.Find("00_game_background").SendMessage("Init_BackGround");	// 배경 Init

				tk2dButton btn = GameObject.Find("20_item_button").GetComponent<tk2dButton>();
				btn.enabled = false;

				BaseGame.SetPlaycomboBonus(0);
				BaseGame.SetPlaycomboCount(0);
				
				// 아이템 리셋
				if (BaseGame.Getgune_count()!=0){
					BaseGame.Setgune_count(0);
				}

				GameObject.Find("BoardControl").GetComponent<BoardControl>().Local_Start();
				
				BaseGame.boardcontrol.Init_BonusItem();
			
				mGameControl.GetComponent<GameControl>().Init();
				mGameControl.GetComponent<GameControl>().Local_Start();
				BaseGame.gamecontrol.Change_GameState(Definition_DataType.GAME_STATE.SET_STAGE);
				mGameResult.GetComponent<game_result>().Init();
				
				// Game Pause target 설정
				GameObject.Find("04_pause_button").GetComponent<tk2dButton>().targetObject = mGameControl;
				
				if (mLoading != null) {
					Destroy(mLoading);
					mLoading = null;
				}
				break;
		}
		
		// 서브 아이템 추가 처리
		switch (mChangeSubMode) {
			case ChangeModeOption.SUB_MODE.SUBMODE_MAINMENU:
				// 상단 패널 초기화
				mTopPannel.GetComponent<menu_top>().Init_SetTop();
				
				// 메뉴 메인 이동
				Util_Game.Move_Panel(mMenuMain, true);
				
				// 메뉴 메인 초기화
				mMenuMain.GetComponent<menu_main>().Init();
				mMenuMain.GetComponent<menu_main>().Set_MainMenu();
				// firsthelp 0 becomes 2 on the first visit to the main menu; other values are left
				// as they are.
				if(SaveLoad.instance.firsthelp==0){
					SaveLoad.instance.firsthelp=2;
				}	
				break;
			
			case ChangeModeOption.SUB_MODE.SUBMODE_RUBY_PANNEL:
				// win2로 변경(2014.12.02)
				mShop_ruby_gold_paddle.GetComponent<ShopWindow>().Show(true, SHOPTAB_TYPE._RUBY);
				
				break;
				
			case ChangeModeOption.SUB_MODE.SUBMODE_GOLD_PANNEL:
				// win2로 변경(2014.12.02)
				mShop_ruby_gold_paddle.GetComponent<ShopWindow>().Show(true, SHOPTAB_TYPE._GOLD);
				
				break;
			
			case ChangeModeOption.SUB_MODE.SUBMODE_OPTION_PANNEL:
				mSubMenu.GetComponent<menu_option>().Init();
				mSubMenu.GetComponent<menu_option>().Set_Option();
				break;

			case ChangeModeOption.SUB_MODE.SUBMODE_TREASURE_PANNEL:
				mSubMenu.GetComponent<menu_treasure>().Init();
				mSubMenu.GetComponent<menu_treasure>().Show_Treasure();
				break;

			case ChangeModeOption.SUB_MODE.SUBMODE_PAD_PANNEL:
				// win2로 변경(2014.12.02)
				mShop_ruby_gold_paddle.GetComponent<ShopWindow>().Show(true, SHOPTAB_TYPE._PADDLE);
				
				break;
			
			case ChangeModeOption.SUB_MODE.SUBMODE_CHARACTER_PANNEL:
				mSubMenu.GetComponent<shop_chr>().Init();
				mSubMenu.GetComponent<shop_chr>().Show_ShopChr();
				break;
				
			case ChangeModeOption.SUB_MODE.SUBMODE_PET_PANNEL:
				mSubMenu.GetComponent<shop_pet>().Init();
				mSubMenu.GetComponent<shop_pet>().Show_ShopPet();
				break;
				
			case ChangeModeOption.SUB_MODE.SUBMODE_GAMEITEM_PANNEL:
				// 패들, 패드 기능추가로 인한 배송지 선택 패널 (2019.08.29)
				mNoPaddlePanel.GetComponent<menu_nopaddle>().Init();

				mItem.GetComponent<menu_item>().Init();
				mItem.GetComponent<menu_item>().Show_GameItem();
				break;
		}
	}

	/// <summary>
	/// Clearing mSubMode and requesting SUBMODE_MAINMENU forces the sub mode branch in Update to
	/// run, which recreates mMenuMain since it is destroyed here.
	/// </summary>
	public void ReloadMainMenu () {
		Destroy(mSubMenu);
		mSubMenu = null;

		GameObject rankList = GameObject.Find("02_main_rank_list");

		if (rankList != null)
			rankList.SetActive(false);
		
		mSubMode = ChangeModeOption.SUB_MODE.NULL;
		mChangeSubMode = ChangeModeOption.SUB_MODE.SUBMODE_MAINMENU;

		Destroy(mMenuMain);
		mMenuMain = null;
	}

	// Update is called once per frame
	private void Update () {
		// Initialize runs one frame after the mode change that set mbNeedInitialize, so panels
		// created below with Instantiate have run Awake and can be found by tag or name before
		// Initialize touches them.
		if (mbNeedInitialize) {
			Initialize();
			
			// mSubMode is only committed after Initialize, so Initialize reads the old sub mode
			// through mSubMode and the new one through mChangeSubMode.
			mSubMode = mChangeSubMode;
			mbNeedInitialize = false;
		}
		
		// 메인 모드 변경 처리
		if (mChangeMainMode.CompareTo(mMainMode) != 0) {
			// 기존에 있던 메인 패널은 날린다.
			if (mMainMenu != null) {
				// 게임중 BG제거
				if (mMainMode == ChangeModeOption.MAIN_MODE.MODE_GAME) {
					// 보드 제거
					GameObject.Find("BoardControl").GetComponent<BoardControl>().Clear_Data();
				}
				
				Destroy(mMainMenu);
				mMainMenu = null;
			}

			// The main mode is committed before the switch, so GetCurMainMode already returns the
			// new mode while its panels are still being built.
			mMainMode = mChangeMainMode;
			
			switch (mChangeMainMode) {
				// 로그인 화면 이동
				case ChangeModeOption.MAIN_MODE.MODE_LOGIN :
					BaseGame.sound.Stop_Music();
					
					if (mMenuMain != null) {
						Destroy(mMenuMain);
						mMenuMain = null;
					}

					if (mGameTip != null) {
						Destroy(mGameTip);
						mGameTip = null;
					}

					if (mGamePause != null) {
						Destroy(mGamePause);
						mGamePause = null;
					}

					if (mGameResult != null) {
						Destroy(mGameResult);
						mGameResult = null;
					}

					if (mGameLevelUp != null) {
						Destroy(mGameLevelUp);
						mGameLevelUp = null;
					}

					if (mGameStartAniGo != null) {
						Destroy(mGameStartAniGo);
						mGameStartAniGo = null;
					}

					if (mGameStartAniReady != null) {
						Destroy(mGameStartAniReady);
						mGameStartAniReady = null;
					}

					if (mGameControl != null) {
						Destroy(mGameControl);
						mGameControl = null;
					}

					if (mGameEffectManager != null) {
						Destroy(mGameEffectManager);
						mGameEffectManager = null;
					}

					// 최상단 패널
					if (mTopPannel != null) {
						Destroy(mTopPannel);
						mTopPannel = null;
					}

					// 패들, 패드 기능추가로 인한 배송지 선택 패널 (2019.08.29)
					if (mNoPaddlePanel != null)
					{
						Destroy(mNoPaddlePanel);
						mNoPaddlePanel = null;
					}

					// Both fields are set to the same value so the comparison above stays equal
					// and this teardown does not repeat next frame.
					mChangeMainMode = ChangeModeOption.MAIN_MODE.MODE_LOGIN;
					mMainMode = ChangeModeOption.MAIN_MODE.MODE_LOGIN;
					mbNeedInitialize = true;
					
					break;
				
				// 리셋
				case ChangeModeOption.MAIN_MODE.MODE_RESET :
				
				// 타이틀
				case ChangeModeOption.MAIN_MODE.MODE_TITLE :
					mChangeMainMode = ChangeModeOption.MAIN_MODE.MODE_TITLE;
					mMainMode = ChangeModeOption.MAIN_MODE.MODE_TITLE;
					
					// 패널 제거
					// 로그인
					if (mLogin != null) {
						Destroy(mLogin);
						mLogin = null;
					}

					if (mMenuMain != null) {
						Destroy(mMenuMain);
						mMenuMain = null;
					}

					if (mHelpPopup != null) {
						Destroy(mHelpPopup);
						mHelpPopup = null;
					}
					
					if (mGameTip != null) {
						Destroy(mGameTip);
						mGameTip = null;
					}

					if (mGamePause != null) {
						Destroy(mGamePause);
						mGamePause = null;
					}

					if (mGameResult != null) {
						Destroy(mGameResult);
						mGameResult = null;
					}

					if (mGameLevelUp != null) {
						Destroy(mGameLevelUp);
						mGameLevelUp = null;
					}

					if (mGameStartAniGo != null) {
						Destroy(mGameStartAniGo);
						mGameStartAniGo = null;
					}

					if (mGameStartAniReady != null) {
						Destroy(mGameStartAniReady);
						mGameStartAniReady = null;
					}

					if (mGameControl != null) {
						Destroy(mGameControl);
						mGameControl = null;
					}

					if (mGameEffectManager != null) {
						Destroy(mGameEffectManager);
						mGameEffectManager = null;
					}
					if (mTopPannel != null) {
						Destroy(mTopPannel);
						mTopPannel = null;
					}

					// 패들, 패드 기능추가로 인한 배송지 선택 패널 (2019.08.29)
					if (mNoPaddlePanel != null)
					{
						Destroy(mNoPaddlePanel);
						mNoPaddlePanel = null;
					}

					// The title panel becomes mMainMenu, so leaving title mode destroys it in the
					// block above; Initialize later finds it by its "(Clone)" name.
					mMainMenu = (GameObject) Instantiate(Resources.Load(TITLE_PREFAB));
					mbNeedInitialize = true;
					
					break;
				
				// 게임
				case ChangeModeOption.MAIN_MODE.MODE_GAME :
					// 메뉴 제거
 					if (mMenuMain != null) {
						Destroy(mMenuMain);
						mMenuMain = null;
					}
					
					if (mItem != null) {
						Destroy(mItem);
						mItem = null;
					}
					
					if (mPopupInfo != null) {
						Destroy(mPopupInfo);
						mPopupInfo = null;
					}

					// 패들, 패드 기능추가로 인한 배송지 선택 패널 (2019.08.29)
					if (mNoPaddlePanel != null)
					{
						Destroy(mNoPaddlePanel);
						mNoPaddlePanel = null;
					}

					if (mLoading != null) {
						Destroy(mLoading);
						mLoading = null;
					}
					
					// 최상단 패널
					if (mTopPannel == null) {
						mTopPannel = (GameObject) Instantiate(Resources.Load(TOP_PANNEL_PREFAB));  
					}
					
					// mGameControl is created before the game panel and the result panel because
					// Initialize calls GameControl.Init and Local_Start and then game_result.Init
					// in that order.
					mGameControl = (GameObject) Instantiate(Resources.Load(GAME_CONTROL)); 

					// 게임 메인
					mMainMenu = (GameObject) Instantiate(Resources.Load(GAME_PREFAB));  
					// 일시정지
					mGamePause = (GameObject) Instantiate(Resources.Load(GAME_PAUSE_PANEL));  
					// 결과
					mGameResult = (GameObject) Instantiate(Resources.Load(GAME_RESULT_PANEL));  
					// 레벨업
					mGameLevelUp = (GameObject) Instantiate(Resources.Load(GAME_LEVELUP_PANEL));  
					// Ready
					mGameStartAniReady = (GameObject) Instantiate(Resources.Load(GAME_STARTANI_READY));  
					// 연출 매니져
					mGameEffectManager = (GameObject) Instantiate(Resources.Load(GAME_EFFECT_MANAGER));  
					// mTopPannel is kept if it already exists, while all other game objects here
					// are created fresh each time game mode is entered.
					mbNeedInitialize = true;
					
					break;
			}
		}
		
		// 서브 모드 변경 처리
		if (mChangeSubMode.CompareTo(mSubMode) != 0)
		{
			// 기존에 있던 서브 패널은 날린다.
			if (mSubMenu != null) {
				Destroy(mSubMenu);
			}
			
			// mSubMenu is set to null even when it was already null, so the cases below that do
			// not create a sub panel leave it null, and the Initialize cases that use mSubMenu
			// would then fail.
			mSubMenu = null;
			
			switch (mChangeSubMode) {
				case ChangeModeOption.SUB_MODE.NULL :
					// 팝업
					if (mPopupInfo != null) {
						Destroy(mPopupInfo);
						mPopupInfo = null;
					}
					
					// 패들, 패드 기능추가로 인한 배송지 선택 패널 (2019.08.29)
					if (mNoPaddlePanel != null)
					{
						Destroy(mNoPaddlePanel);
						mNoPaddlePanel = null;
					}

					break;

				// The main menu and the top panel are created only when missing, so returning to
				// the main menu keeps their state unless ReloadMainMenu or a log out destroyed mMenuMain first.
				case ChangeModeOption.SUB_MODE.SUBMODE_MAINMENU :
					// Loading 처리
					if (mLoading != null) {
						Destroy(mLoading);
						mLoading = null;
					}

					if (mHelpPopup != null) {
						Destroy(mHelpPopup);
						mHelpPopup = null;
					}
				
					// 팝업
					if (mPopupInfo != null) {
						Destroy(mPopupInfo);
						mPopupInfo = null;
					}
					
					// 최상단 패널
					if (mTopPannel == null) {
						mTopPannel = (GameObject) Instantiate(Resources.Load(TOP_PANNEL_PREFAB));
					}
					
					// 패들, 패드 기능추가로 인한 배송지 선택 패널 (2019.08.29)
					if (mNoPaddlePanel != null)
					{
						Destroy(mNoPaddlePanel);
						mNoPaddlePanel = null;
					}

					// 메인 메뉴
					if (mMenuMain == null) {
						mMenuMain = (GameObject) Instantiate(Resources.Load(MAINMENU_PREFAB));
					}
						
					// Help 팝업
					if (mHelpPopup == null) {
						mHelpPopup = (GameObject) Instantiate(Resources.Load(HELP_PANNEL_PREFAB));
					}

					mbNeedInitialize = true;
					break;
				
				// 쥬얼 패널
				case ChangeModeOption.SUB_MODE.SUBMODE_RUBY_PANNEL :
					// Loading 처리
					if (mLoading != null) {
						Destroy(mLoading);
						mLoading = null;
					}

					if (mHelpPopup != null) {
						Destroy(mHelpPopup);
						mHelpPopup = null;
					}
				
					// 팝업
					if (mPopupInfo == null) {
						mPopupInfo = (GameObject) Instantiate(Resources.Load(POPUP_INFO_PREFAB));
					}
					
					// 패들, 패드 기능추가로 인한 배송지 선택 패널 (2019.08.29)
					if (mNoPaddlePanel != null)
					{
						Destroy(mNoPaddlePanel);
						mNoPaddlePanel = null;
					}

					// win2로 변경(2014.12.02)
					if (mShop_ruby_gold_paddle == null)
					{
						mShop_ruby_gold_paddle = (GameObject) Instantiate(Resources.Load("prefabs/NewUI/window_shop"));
					}
					
					mbNeedInitialize = true;
					break;
				
				// 골드 상점 패널
				case ChangeModeOption.SUB_MODE.SUBMODE_GOLD_PANNEL :
					// Loading 처리
					if (mLoading != null) {
						Destroy(mLoading);
						mLoading = null;
					}

					if (mHelpPopup != null) {
						Destroy(mHelpPopup);
						mHelpPopup = null;
					}
				
					// 팝업
					if (mPopupInfo == null) {
						mPopupInfo = (GameObject) Instantiate(Resources.Load(POPUP_INFO_PREFAB));
					}
					
					// 패들, 패드 기능추가로 인한 배송지 선택 패널 (2019.08.29)
					if (mNoPaddlePanel != null)
					{
						Destroy(mNoPaddlePanel);
						mNoPaddlePanel = null;
					}

					// win2로 변경(2014.12.02)
					if (mShop_ruby_gold_paddle == null)
					{
						mShop_ruby_gold_paddle = (GameObject) Instantiate(Resources.Load("prefabs/NewUI/window_shop"));
					}
					
					mbNeedInitialize = true;
					break;
				
				// 설정
				case ChangeModeOption.SUB_MODE.SUBMODE_OPTION_PANNEL :
					// Loading 처리
					if (mLoading != null) {
						Destroy(mLoading);
						mLoading = null;
					}

					if (mHelpPopup != null) {
						Destroy(mHelpPopup);
						mHelpPopup = null;
					}
				
					// 팝업
					if (mPopupInfo != null) {
						Destroy(mPopupInfo);
						mPopupInfo = null;
					}
					
					// 패들, 패드 기능추가로 인한 배송지 선택 패널 (2019.08.29)
					if (mNoPaddlePanel != null)
					{
						Destroy(mNoPaddlePanel);
						mNoPaddlePanel = null;
					}

					mSubMenu = (GameObject) Instantiate(Resources.Load(OPTION_PANNEL_PREFAB)); 
					mbNeedInitialize = true; 
					break;
					
				// 이벤트
				case ChangeModeOption.SUB_MODE.SUBMODE_TREASURE_PANNEL :
					// Loading 처리
					if (mLoading != null) {
						Destroy(mLoading);
						mLoading = null;
					}

					if (mHelpPopup != null) {
						Destroy(mHelpPopup);
						mHelpPopup = null;
					}
				
					// 팝업
					if (mPopupInfo != null) {
						Destroy(mPopupInfo);
						mPopupInfo = null;
					}
					
					// 패들, 패드 기능추가로 인한 배송지 선택 패널 (2019.08.29)
					if (mNoPaddlePanel != null)
					{
						Destroy(mNoPaddlePanel);
						mNoPaddlePanel = null;
					}

					mSubMenu = (GameObject) Instantiate(Resources.Load(TREASURE_PANNEL_PREFAB));

					mbNeedInitialize = true;
					break;

				// 패드 상점 패널
				case ChangeModeOption.SUB_MODE.SUBMODE_PAD_PANNEL :
					// Loading 처리
					if (mLoading != null) {
						Destroy(mLoading);
						mLoading = null;
					}

					if (mHelpPopup != null) {
						Destroy(mHelpPopup);
						mHelpPopup = null;
					}
				
					// 팝업
					if (mPopupInfo == null) {
						mPopupInfo = (GameObject) Instantiate(Resources.Load(POPUP_INFO_PREFAB));
					}
					
					// 패들, 패드 기능추가로 인한 배송지 선택 패널 (2019.08.29)
					if (mNoPaddlePanel != null)
					{
						Destroy(mNoPaddlePanel);
						mNoPaddlePanel = null;
					}

					// win2로 변경(2014.12.02)
					if (mShop_ruby_gold_paddle == null)
					{
						mShop_ruby_gold_paddle = (GameObject) Instantiate(Resources.Load("prefabs/NewUI/window_shop"));
					}
					
					mbNeedInitialize = true;
					break;
				// 친구초대
				case ChangeModeOption.SUB_MODE.SUBMODE_INVITE_PANNEL :
					// Loading 처리
					if (mLoading != null) {
						Destroy(mLoading);
						mLoading = null;
					}

					if (mHelpPopup != null) {
						Destroy(mHelpPopup);
						mHelpPopup = null;
					}
				
					// 팝업
					if (mPopupInfo == null) {
						mPopupInfo = (GameObject) Instantiate(Resources.Load(POPUP_INFO_PREFAB));
					}
					
					// 패들, 패드 기능추가로 인한 배송지 선택 패널 (2019.08.29)
					if (mNoPaddlePanel != null)
					{
						Destroy(mNoPaddlePanel);
						mNoPaddlePanel = null;
					}

					mSubMenu = (GameObject) Instantiate(Resources.Load(INVITE_PANNEL_PREFAB)); 
					mbNeedInitialize = true; 
					break;
				
				// 캐릭터
				case ChangeModeOption.SUB_MODE.SUBMODE_CHARACTER_PANNEL :
					// Loading 처리
					if (mLoading != null) {
						Destroy(mLoading);
						mLoading = null;
					}

					if (mHelpPopup != null) {
						Destroy(mHelpPopup);
						mHelpPopup = null;
					}
					
					// 패들, 패드 기능추가로 인한 배송지 선택 패널 (2019.08.29)
					if (mNoPaddlePanel != null)
					{
						Destroy(mNoPaddlePanel);
						mNoPaddlePanel = null;
					}

					// 팝업
					if (mPopupInfo == null) {
						mPopupInfo = (GameObject) Instantiate(Resources.Load(POPUP_INFO_PREFAB));
					}
					
					mSubMenu = (GameObject) Instantiate(Resources.Load(CHARACTER_PANNEL_PREFAB));
					mbNeedInitialize = true;
					break;
					
				// 펫
				case ChangeModeOption.SUB_MODE.SUBMODE_PET_PANNEL :
					// Loading 처리
					if (mLoading != null) {
						Destroy(mLoading);
						mLoading = null;
					}

					if (mHelpPopup != null) {
						Destroy(mHelpPopup);
						mHelpPopup = null;
					}
				
					// 팝업
					if (mPopupInfo == null) {
						mPopupInfo = (GameObject) Instantiate(Resources.Load(POPUP_INFO_PREFAB));
					}
					
					// 패들, 패드 기능추가로 인한 배송지 선택 패널 (2019.08.29)
					if (mNoPaddlePanel != null)
					{
						Destroy(mNoPaddlePanel);
						mNoPaddlePanel = null;
					}

					mSubMenu = (GameObject) Instantiate(Resources.Load(PET_PANNEL_PREFAB));
					mbNeedInitialize = true;
					break;
					
				// 아이템 선택
				case ChangeModeOption.SUB_MODE.SUBMODE_GAMEITEM_PANNEL :
					// Unlike the other sub modes, the item selection keeps mLoading and creates it
					// when missing, because the loading panel is shown after items are chosen.
					Util_Game.Move_Panel(mMenuMain, false);

					if (mHelpPopup != null) {
						Destroy(mHelpPopup);
						mHelpPopup = null;
					}
					// 팝업
					if (mPopupInfo == null) {
						mPopupInfo = (GameObject) Instantiate(Resources.Load(POPUP_INFO_PREFAB));
					}
					// Loading 처리
					if (mLoading == null) {
						mLoading = (GameObject) Instantiate(Resources.Load(LOADING_PANNEL_PREFAB));
					}

					// 패들, 패드 기능추가로 인한 배송지 선택 패널 (2019.08.29)
					if (mNoPaddlePanel == null)
					{
						mNoPaddlePanel = (GameObject) Instantiate(Resources.Load(NOPADDLE_PANNEL_PREFAB));
					}


					if (mItem == null) {
						mItem = (GameObject) Instantiate(Resources.Load(GAMEITEM_PANNEL_PREFAB));
					}
					mbNeedInitialize = true;
					break;
					
			}
		}
	}
	
	// 클라 보물 포인트 업데이트 처리
	private void Update_TreasurePoint() {
	}

	public void getGift(string type, int count) {
		// Each gift creates a new panel named for its type; the messages go to this new panel, as
		// two gifts of the same type share a name.
		GameObject cpipanel = (GameObject)Instantiate(Resources.Load("prefabs/00_Cpi_Panel"));
		cpipanel.gameObject.name = "Cpi_Panel_" + type;
		
		// DontRequireReceiver lets the panel lack these methods without an error.
		cpipanel.SendMessage("setType", type, SendMessageOptions.DontRequireReceiver);
		cpipanel.SendMessage("setCount", count, SendMessageOptions.DontRequireReceiver);
	}
	
	// Help 페이지 이동
	public void ViewHowTo () {
		if (mHelpPopup == null) {
			mHelpPopup = (GameObject) Instantiate(Resources.Load(HELP_PANNEL_PREFAB));
		}
		
		// The help popup is created only once and reused; SendMessage requires a receiver for
		// "Show".
		mHelpPopup.SendMessage("Show");
	}
}
