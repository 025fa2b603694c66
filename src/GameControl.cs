/*
 * Runs one play session of a block-breaking game. Change_GameState is a state machine that moves
 * through stage setup, a Ready/Go intro, play, continue or revival, and results; several states
 * chain straight into the next. HP is modelled as time: max_limit is the budget, elapsedTime rises
 * every frame in Update_Time, and the HP slider shows 1 - elapsedTime / BaseGame.GetPlayTime(), so
 * every revival or HP gain works by lowering elapsedTime. Score, gold and combo totals live in
 * BaseGame and are mirrored into text meshes that are found by object name. Update drives
 * per-frame visuals, the continue countdown and the warnings, while FixedUpdate advances
 * tick-counted combo timers, delayed state changes and animated HP refills.
 */
using System;
using UnityEngine;

/// <summary>
/// Local_Start and Init must run before play: they register this component in BaseGame, bind the
/// pause buttons, cache the warning sprites and read the selected character.
/// </summary>
public class GameControl : MonoBehaviour
{
	/// <summary>
	/// True while a combo chain is open; Update_Combo advances comboTime only while this is set.
	/// </summary>
	private bool					iscombo = false;
	/// <summary>
	/// Consecutive block breaks in the current chain; popups and combo bonuses start from the
	/// second break.
	/// </summary>
	private int 					comboCount = 0;
	/// <summary>
	/// FixedUpdate ticks since the last break; set_combo resets it, and exceeding comboMax (60)
	/// ends the chain.
	/// </summary>
	private int 					comboTime = 0;
	private int 					comboMax = 0;
	/// <summary>
	/// Remaining lifetime of each combo popup slot in FixedUpdate ticks; it is set to 50 on show,
	/// and the popup fades once the value drops below 25.
	/// </summary>
	private int[]					comboViewCount = null;
	/// <summary>
	/// Next popup slot to use; set_combo cycles it through slots 0 to 8.
	/// </summary>
	private int						comboViewIndex = 0;
	private int 					comboViewMaxIndex = 0;
	private Color					comboColor;
	private tk2dTextMesh[] 			combo_textmesh = null;
	private tk2dTextMesh 			gold_textmesh = null;
	private tk2dTextMesh 			score_textmesh = null;
	private UISlider 				hp_slider = null;
	private Definition_DataType.BAR_TYPE BAR_TYPE;
	/// <summary>
	/// Total HP budget in play-time units, built in Init_GameHP; remaining HP is max_limit -
	/// elapsedTime.
	/// </summary>
	private int 					max_limit = 0;
	/// <summary>
	/// HP already consumed; lowering it restores HP.
	/// </summary>
	public float 					elapsedTime = 0.0f;
	/// <summary>
	/// Alpha of the warning background and effect; Update moves it by fadeDir * fadeSpeed per
	/// second and clamps it to 0..1.
	/// </summary>
	private float 					alpha;
	private float 					wait_time = 0.0f;
	private bool 					fade_flag = false;
	private float 					fadeSpeed = 0.97f;
	/// <summary>
	/// Direction of the warning fade; fade_Change flips it between +1 and -1 every second.
	/// </summary>
	private int 					fadeDir = -1;
	private float 					warningPos = -424.0f;
	/// <summary>
	/// The warning text is shown only while the bouncing warning effect is at or above this Y;
	/// Local_Start sets it to -504.
	/// </summary>
	private float 					warningCheckPos = -424.0f;
	/// <summary>
	/// Lives for the run: 1, or 2 for character 4; Update_Time and Check_MyLife spend the extra
	/// life on a revival.
	/// </summary>
	private int 					game_life = 0;
	private int						game_maxlift = 0;
	private int						game_outlineIndex = 0;
	private int						game_backgoundIndex = 0;
	/// <summary>
	/// Set_ProcessCount arms this, and Update_ProcessCount then counts FixedUpdate ticks into
	/// game_count until game_next_count is passed.
	/// </summary>
	private bool					isStrartCount = false;
	private int						game_count = 0;
	private int						game_next_count = 0;
	/// <summary>
	/// Start value of an animated HP refill; Update_HP walks it down toward the new elapsedTime
	/// while bisChangeHP is set.
	/// </summary>
	private float 					nPrev_HP = 0.0f;
	private bool 					bisChangeHP = false;
	public bool 					usePetStar = false;
	public bool						useRevival = false;
	public bool						useRevival_item = false;
	public bool						useMagnet = false;
	public float		 			playTime = 0.0f;
	/// <summary>
	/// Counts Update frames while time is frozen but the game is not paused; the countdown shows 3,
	/// 2, 1 at frames 1, 30 and 60 and resumes at frame 90, so its length depends on the frame
	/// rate.
	/// </summary>
	int 							continueCountTimer = 0;

	/// <summary>
	/// Last whole number of remaining HP shown by the warning countdown; SetWarningCount is called
	/// only when it changes.
	/// </summary>
	int warningCount = 0;
	tk2dTextMesh mWarningCount;
	/// <summary>
	/// Time.time when the countdown number last popped; -1 means no pop animation is running.
	/// </summary>
	float mWarningCountTime;
	Vector3 mWarningCountScale;

	private int m_chr = 0;
	private bool isfontani = false;
	private int fontani_step = 0;
	private float fontani_color = 0f;
	private GameObject				obj_fontready = null;
	private tk2dSpriteAnimator 		ani_fontready = null;
	public tk2dSprite 				warning_bg_sprite = null;
	private tk2dSprite 				warning_eff_sprite = null;
	private tk2dSprite 				warning_txt_sprite = null;
	private GameObject				obj_warning = null;
	private tk2dSpriteAnimator 		ani_warning = null;
	private bool 					isWarningAni = false;
	private Color 					fontAniColor = default(Color);
	public Color 					ToColor = new Color (255, 255, 255, 0);
	public float 					Duration = 0.25f;
	private static UITweener.OnFinished uc;

	/// <summary>
	/// Sends both pause-menu buttons to this object and caches the selected character, which
	/// Set_Init and the extra-life logic read later.
	/// </summary>
	public void		Init(){
		playTime = 0f;
		GameObject.Find("03_pause_exit").GetComponent<tk2dButton>().targetObject = this.gameObject;
		GameObject.Find("01_pause_resume").GetComponent<tk2dButton>().targetObject = this.gameObject;
		m_chr = SaveLoad.instance.selectchr;
	}

	/// <summary>
	/// The revival popup calls this by name when the player accepts. The cost of 7 is checked
	/// through Use_Ruby; on success the purchase continues in onRubyUse, and otherwise the popup is
	/// swapped for the not-enough popup.
	/// </summary>
	private void Set_1UP_Yes()
	{
		if(SaveLoad.instance.Use_Ruby(7))
		{
			BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_ITEMBUY);
			PointShop m_pointshop = new PointShop();
			m_pointshop.Buy(onRubyUse, GameObject.FindGameObjectWithTag("LOADING_ICON"), 20000);
		}
		else
		{
			revival_popup popup = GameObject.Find("16_1up_popup_panel").GetComponent<revival_popup>();
			popup.OutSide();

			notenough_ruby nrpopip = GameObject.Find("18_popup_empty").GetComponent<notenough_ruby>();
			nrpopip.InSide();
		}
	}

	/// <summary>
	/// Purchase callback, where result code 0 means success. Revival halves consumed HP: with a
	/// play time of 100, elapsedTime becomes 50, leaving half the bar. Pet index 16 lowers it
	/// further by its stat.
	/// </summary>
	private void onRubyUse(int resultcode)
	{
		UnityEngine.Debug.Log("ITEM_REVIVAL");

		if(resultcode == 0)
		{
			elapsedTime = BaseGame.GetPlayTime();
			elapsedTime *= 0.5f;
			if(SaveLoad.instance.selectpet  == 16){
				float pet_timer = DataManager.instance.Get_PetStat(16, SaveLoad.instance.pet_level[16]);
				elapsedTime -= pet_timer;
			}

			BaseGame.bIsPayReset = true;

			// CONTINUE revives the bar and board and returns to GAME, but Time.timeScale is set to
			// 0 just after this. Because isPause stays false, Update then runs the 3-2-1 countdown
			// before ContinueGame resumes time.
			Change_GameState(Definition_DataType.GAME_STATE.CONTINUE);
			Util_Game.Move_Panel(GameObject.Find("16_1up_popup_panel").name, false);

			BaseGame.timeScale = Time.timeScale;
			BaseGame.timeScale = 1;
			Time.timeScale = 0;
		}
		else
		{
			revival_popup popup = GameObject.Find("16_1up_popup_panel").GetComponent<revival_popup>();
			popup.OutSide();

			notenough_ruby nrpopip = GameObject.Find("18_popup_empty").GetComponent<notenough_ruby>();
			nrpopip.InSide();
		}
	}

	/// <summary>
	/// The revival popup calls this by name when the player declines; it plays the death animation
	/// and the game-over music.
	/// </summary>
	private void Set_1UP_No()
	{
		BaseGame.barscript.Set_Dieani(true);
		BaseGame.sound.Play_Music(	CM_SOUND.MUSIC_GAMEOVER, false);
	}
	
	public void Local_Start()
	{
		// Registers this component so other scripts can reach it through BaseGame.gamecontrol.
		BaseGame.gamecontrol = this.GetComponent<GameControl>();
		Change_GameState(Definition_DataType.GAME_STATE.NULL);

		alpha = 0;
		// alpha starts at 0 and fade_Change flips fade_flag from false to true, so the first
		// warning fade runs upward (fadeDir 1).
		fade_Change();

		warning_bg_sprite	= GameObject.Find ("00_warning_back").GetComponent<tk2dSprite>();
		warning_eff_sprite	= GameObject.Find ("warning_effect").GetComponent<tk2dSprite>();
		warning_txt_sprite	= GameObject.Find ("02_warning_effect1").GetComponent<tk2dSprite>();

		mWarningCount = GameObject.Find("03_warning_Count").GetComponent<tk2dTextMesh>();
		// The original scale is kept so UpdateWarningCount can grow the number from zero and then
		// restore it.
		mWarningCountScale = mWarningCount.transform.localScale;
		mWarningCount.renderer.enabled = false;
		mWarningCount.text = string.Empty;
		mWarningCount.Commit();

		warning_bg_sprite.gameObject.SetActive(false);
		warning_eff_sprite.gameObject.SetActive(false);
		warning_txt_sprite.gameObject.SetActive(false);

		warningPos = warningPos;
		warningCheckPos = -504.0f;

		GameObject.Find("01_gune_animation").transform.localPosition = new Vector3(-480, -560, -105);;
	}

	/// <summary>
	/// Flashes the HP icon and bar when the slider is at or below 0.2, and resets them to white
	/// otherwise. Time.time is doubled, so each half second alternates between fading from white to
	/// red and from red back to white. Example: Time.time 3.3 gives 6.6, count 6 (even) and
	/// fraction 0.6, so green and blue are 0.4.
	/// </summary>
	private void Update_Warning()
	{
		float raito = Time.time;
		UISlider slider = GameObject.Find("05_hp_progress").GetComponent<UISlider>();
		if (slider.sliderValue > 0.2f)
		{
			Color ncolor = Color.white;
			GameObject.Find("05_chr_life_level").GetComponent<tk2dSprite>().color = ncolor;
			GameObject.Find("hp_background").GetComponent<tk2dSprite>().color = ncolor;
			GameObject.Find("hp_foreground").GetComponent<tk2dSprite>().color = ncolor;
			return;
		}
		raito *= 2f;
		int count = (int)raito;
		raito = raito - (float)count;

		Color color;
		if (count % 2 == 0)
		{
			color = Color.white;
			color.g -= raito;
			color.b -= raito;
		}
		else
		{
			color = Color.black;
			color.r = 1f;
			color.g += raito;
			color.b += raito;
		}
		GameObject.Find("05_chr_life_level").GetComponent<tk2dSprite>().color = color;
		GameObject.Find("hp_background").GetComponent<tk2dSprite>().color = color;
		GameObject.Find("hp_foreground").GetComponent<tk2dSprite>().color = color;
	}
	
	private void Update() {
		// Frozen time with isPause false means a continue is pending (onRubyUse or Set_Continue).
		// Set_Pause also freezes time, but it sets isPause, so the countdown waits until the pause
		// menu is closed.
		if(Time.timeScale == 0 && !BaseGame.isPause) {
			continueCountTimer++;
			if(continueCountTimer == 1) {
				BaseGame.barscript.count(3);
			}
			else if(continueCountTimer == 30) {
				BaseGame.barscript.count(2);
			}
			else if(continueCountTimer == 60) {
				BaseGame.barscript.count(1);
			}
			else if(continueCountTimer == 90) {
				BaseGame.barscript.count(0);
				continueCountTimer = 0;
				ContinueGame();
			}
		}

		// playTime uses scaled delta time, so it stops while time is frozen and counts only in the
		// GAME state.
		if(BaseGame.game_state == Definition_DataType.GAME_STATE.GAME)
			playTime += Time.deltaTime;

		Update_FontAni();

		// BaseGame.GetISplay_time is switched off in Init_GameHP and on when GAME is entered, so
		// HP drain and the low-HP flash wait until play actually starts.
		if(BaseGame.game_state == Definition_DataType.GAME_STATE.GAME && BaseGame.GetISplay_time())
		{
			Update_Time();
			Update_Warning();
		}

		if(isWarningAni)
		{
			// The text shows while the bouncing effect is above the check position.
			if(obj_warning.transform.localPosition.y >= warningCheckPos)
			{
				warning_txt_sprite.gameObject.SetActive(true);
				warning_txt_sprite.gameObject.transform.localPosition = new Vector3(obj_warning.transform.localPosition.x, obj_warning.transform.localPosition.y + 50, 0f);
			}
			else
			{
				warning_txt_sprite.gameObject.SetActive(false);
			}

			// Every second of the warning, the sound plays once and fade_Change reverses the fade,
			// so the alpha swings between about 0 and 0.97.
			wait_time += Time.deltaTime;
			alpha += fadeDir * fadeSpeed * Time.smoothDeltaTime;
			if(wait_time > 1f) {
				BaseGame.sound.Play_MultySound(CM_SOUND.SOUND_WARNING);
				fade_Change();
			}
			alpha = Mathf.Clamp01(alpha);

			warning_bg_sprite.color = new Color(1f, 1f, 1f, alpha);
			warning_eff_sprite.color = new Color(1f, 1f, 1f, alpha);
		}

		UpdateWarningCount();
	}

	/// <summary>
	/// These counters work in fixed-step ticks. At a 0.02 s step, for example, a comboMax of 60 is
	/// about 1.2 s and a popup life of 50 is 1 s.
	/// </summary>
	private void FixedUpdate()
	{
		Update_ProcessCount();
		Update_Combo();

		if (bisChangeHP)
		{
			Update_HP();
		}
	}

	/// <summary>
	/// Resets the run to wave 1. The map level is (r1 % 4) * 5 + (r2 % 5), which lies between 0 and
	/// 19: r1 = 7 and r2 = 12 give 3 * 5 + 2 = 17.
	/// </summary>
	public void Set_Init(bool _isretry)
	{
		BaseGame.SetPlaywavelevel(1);
		BaseGame.SetLoadmaplevel(((UnityEngine.Random.Range(1, 101) % 4) * 5) + (UnityEngine.Random.Range(1, 101) % 5));

		game_life = 1;
		if (m_chr == 4)	{ game_life++; }

		BaseGame.SetPlayBlockBreak(0);
		// The first call to set_combo also builds the combo popup slots; passing false clears any
		// open chain.
		set_combo(false, Vector3.zero);
		Init_GameWave();
		Init_GameScore();
		Init_GameHP();
		Init_GameGold();

		Update_GuneItemCount();
	}

	/// <summary>
	/// Stores the previous state in BaseGame.regame_state and then runs the entry action.
	/// SET_STAGE, READY, CONTINUE and CONTINUE_STAR each call this method again, so regame_state
	/// ends up holding the intermediate state rather than the one before the call.
	/// </summary>
	public void Change_GameState(Definition_DataType.GAME_STATE _game_state)
	{
		BaseGame.regame_state = BaseGame.game_state;
		BaseGame.game_state = _game_state;

		switch(_game_state)
		{
			case Definition_DataType.GAME_STATE.RETRY			: break;
			case Definition_DataType.GAME_STATE.NULL			: break;
			case Definition_DataType.GAME_STATE.SET_STAGE		:
				Set_Init(false);
				Util_Game.Update_LoadLevel(true, BaseGame.GetPlaywavelevel());	
			
				BaseGame.barscript.Init_Bar();

				BaseGame.effectsprite.Set_Effect(false, Vector3.zero, EFFECT_BLOCK.NORMAL);

				// helper_number 1 to 4 picks a helper pet kind and is reset to 0, so the helper
				// spawns for one stage only; any other value creates no pet.
				if(BaseGame.helper_number == 1) {
					BaseGame.helper_number = 0;
					BaseGame.petscript.Set_PetCreate(Definition_DataType.PET_KIND.CHICK);
				}
				else if(BaseGame.helper_number == 2) {
					BaseGame.helper_number = 0;
					BaseGame.petscript.Set_PetCreate(Definition_DataType.PET_KIND.MOLE);
				}
				else if(BaseGame.helper_number == 3) {
					BaseGame.helper_number = 0;
					BaseGame.petscript.Set_PetCreate(Definition_DataType.PET_KIND.RABBIT);
				}
				else if(BaseGame.helper_number == 4) {
					BaseGame.helper_number = 0;
					BaseGame.petscript.Set_PetCreate(Definition_DataType.PET_KIND.BIRD);
				}
				else {
					BaseGame.petscript.Set_PetCreate(Definition_DataType.PET_KIND.NULL);
				}
				
				Hide_ComboTextmesh();

				View_PauseButton(false);
				View_ItemButton(false);

				GameObject.Find("BaseTouch").SendMessage("Init_Touch");

				Change_GameState(Definition_DataType.GAME_STATE.VIEW_STAGEINFO);
			break;

			case Definition_DataType.GAME_STATE.VIEW_STAGEINFO	:
				GameObject.Find("00_mover_ready").SendMessage("Init_Bar");
				// The Ready/Go intro starts two seconds later through Invoke, which uses scaled
				// time; Next_FontAni eventually moves on to READY.
				Invoke("Start_Fontani", 2.0f);
			break;

			case Definition_DataType.GAME_STATE.READY			:
				BaseGame.barscript.Init_Bar();
				BaseGame.boardcontrol.Init_BoardValue();
				Change_GameState(Definition_DataType.GAME_STATE.GAME);

				// The game music is started only when it is not already playing, so a continue
				// does not restart the track.
				if(BaseGame.sound.Play_MusicIsPlaying(CM_SOUND.MUSIC_GAME) == false)
				{
					BaseGame.sound.Play_Music(CM_SOUND.MUSIC_GAME, true);
				}
			break;

			// Entered from the HP drain, from Check_MyLife, from a cat revival, from the 1UP item
			// and from a paid revival; callers lower elapsedTime before switching here.
			case Definition_DataType.GAME_STATE.CONTINUE		:
				Set_WarningAni(false);
				isWarningAni = false;

				BaseGame.barscript.Revive_Bar();
				BaseGame.boardcontrol.Reset_BoardValue();

				if(BaseGame.sound.Play_MusicIsPlaying(CM_SOUND.MUSIC_GAME) == false)
				{
					BaseGame.sound.Play_Music(CM_SOUND.MUSIC_GAME, true);
				}

				Change_GameState(Definition_DataType.GAME_STATE.GAME);
			break;

			// Same as CONTINUE except that the board is reset with Reset_BoardValue_PetStar;
			// Star_Effect_In enters it.
			case Definition_DataType.GAME_STATE.CONTINUE_STAR		:
				Set_WarningAni(false);
				isWarningAni = false;

				BaseGame.barscript.Revive_Bar();
				BaseGame.boardcontrol.Reset_BoardValue_PetStar();

				if(BaseGame.sound.Play_MusicIsPlaying(CM_SOUND.MUSIC_GAME) == false)
				{
					BaseGame.sound.Play_Music(CM_SOUND.MUSIC_GAME, true);
				}

				Change_GameState(Definition_DataType.GAME_STATE.GAME);
			break;

			case Definition_DataType.GAME_STATE.USE_REVIVAL_ITEM		:
			break;

			case Definition_DataType.GAME_STATE.GAME			:
				View_PauseButton(true);
				View_ItemButton(true);
				BaseGame.SetISplay_time(true);
			break;

			// Picks one way out of a death. With pet index 16 and usePetStar still false, a pulse
			// animation leads to Star_Effect_In. Otherwise, unless useRevival is set, a stored 1UP
			// item is used if there is one and useRevival_item is false; if not, the paid revival
			// popup is shown. In every other case the game-over plays.
			case Definition_DataType.GAME_STATE.GAMEEND			:
				BaseGame.boardcontrol.Set_BallAllRemove();
				Set_WarningAni(false);
				isWarningAni = false;
				View_PauseButton(false);
				
				BaseGame.useShild = false;
			
				if(SaveLoad.instance.selectpet == 16 &&  usePetStar == false){

					tk2dSprite pet;
					pet = GameObject.Find("mover_pet").GetComponent<tk2dSprite>();

					pet.animation.Play("PetAnim");


					// The chained tweens grow the pet to 1.5x over 0.45 s and then shrink it back
					// to 1x over 0.35 s. Each tween destroys itself when done, and the second one
					// then triggers the revival.
					TweenScale tweenScale = pet.gameObject.AddComponent<TweenScale>();
					tweenScale.from = pet.gameObject.transform.localScale;
					tweenScale.to = new Vector3(1.5f, 1.5f, 1f);
					tweenScale.duration = 0.45f;
					tweenScale.delay = 0.0f;
					tweenScale.method = UITweener.Method.EaseIn;
					tweenScale.onFinished = delegate(UITweener tween) {
						Destroy (tween);

						TweenScale tweenScale2 = pet.gameObject.AddComponent<TweenScale>();
						tweenScale2.from = pet.gameObject.transform.localScale;
						tweenScale2.to = new Vector3(1f, 1f, 1f);
						tweenScale2.duration = 0.35f;
						tweenScale2.delay = 0.0f;
						tweenScale2.method = UITweener.Method.EaseOut;
						tweenScale2.onFinished = delegate(UITweener tween2) {
							Star_Effect_In();
							Destroy (tween2);
						};
					};
				}

				else if(useRevival == false){
					if(SaveLoad.instance.shopitem_buy[6] > 0 && !useRevival_item)
					{
						// The item is taken and saved before the animation plays, and
						// useRevival_item blocks a second automatic use while it is set.
						useRevival_item = true;
						
						SaveLoad.instance.shopitem_buy[6]--;		
						SaveLoad.instance.Save_Data();
						
						GameObject obj_1Up;
						tk2dSpriteAnimator ani_1Up;
						obj_1Up = GameObject.Find("1up_effect");
						ani_1Up = obj_1Up.GetComponent<tk2dSpriteAnimator>();
						ani_1Up.renderer.enabled = true;
						
						
						ani_1Up.Play("effect_1up");
						// When the clip finishes, Ani1up_CompleteDelegate halves the consumed HP
						// and continues play.
						ani_1Up.AnimationCompleted = Ani1up_CompleteDelegate;
					}
					else
					{
						revival_popup popup = GameObject.Find("16_1up_popup_panel").GetComponent<revival_popup>();
						popup.InSide();
						// The popup calls back by method name on this object: Set_1UP_Yes or
						// Set_1UP_No.
						popup.target = this.gameObject;
						popup.sendMethodName = "Set_1UP_No";
						popup.sendMethodNameYes = "Set_1UP_Yes";
					}
				}
				else{
					BaseGame.barscript.Set_Dieani(true);
					BaseGame.sound.Play_Music(	CM_SOUND.MUSIC_GAMEOVER, false);
				}
			break;

			case Definition_DataType.GAME_STATE.GAMERESULT		 :
				BaseGame.bIsReset = false;
				Set_WarningAni(false);
				isWarningAni = false;

				BaseGame.combopanelscript.Hide_Animal(false);

				BaseGame.sound.Play_Music(	CM_SOUND.SOUND_RESULT, false);

				BaseGame.petscript.Set_Active(false);

				GameObject.FindGameObjectWithTag("GAME_RESULT_PANEL").SendMessage("Show_Result");
				GameObject.FindGameObjectWithTag("ITEM_TABLE").SendMessage("Show_Top");

				// The per-stage item count is cleared only when it is non-zero.
				if(BaseGame.Getgune_count() != 0)
				{
					BaseGame.Setgune_count(0);
				}			
			break;
		}
	}

	/// <summary>
	/// Revival through pet index 16: the pet stat is read as a percentage of the play time to
	/// restore. Example: a stat of 30 and a play time of 100 give elapsedTime 70, which leaves 30%
	/// HP; usePetStar blocks a second use.
	/// </summary>
	private void Star_Effect_In() {
		UnityEngine.Debug.Log("SHOP_PET.PET_STAR");
		elapsedTime = BaseGame.GetPlayTime();
		float percent = DataManager.instance.Get_PetStat(16, SaveLoad.instance.pet_level[16])/100;
		elapsedTime *= (1-percent);
		usePetStar = true;
		Change_GameState(Definition_DataType.GAME_STATE.CONTINUE_STAR);
	}

	/// <summary>
	/// Same halving of HP as the paid revival, but time is not frozen, so play resumes without the
	/// countdown.
	/// </summary>
	private void Ani1up_CompleteDelegate(tk2dSpriteAnimator ani, tk2dSpriteAnimationClip clip)
	{
		BaseGame.bIsPayReset = true;
		
		elapsedTime = BaseGame.GetPlayTime();
		elapsedTime *= 0.5f;
		
		Change_GameState(Definition_DataType.GAME_STATE.CONTINUE);
		
		ani.Sprite.renderer.enabled = false;		
	}


	/// <summary>
	/// Only the renderer is toggled, so the button object stays active.
	/// </summary>
	private void View_PauseButton(bool _isView)
	{
		GameObject obj_menu = GameObject.Find("04_pause_button");

		if(_isView)	{

			obj_menu.renderer.enabled = true;
		}
		else	{
			obj_menu.renderer.enabled = false;
		}
	}

	/// <summary>
	/// The button is shown only when no show-time item has been used this round
	/// (BaseGame.iUseShowTimeItemCount &lt;= 0) and the stock in shopitem_buy[5] is positive.
	/// Hiding also tells showtimebtn_script to hide its own parts.
	/// </summary>
	public void View_ItemButton(bool _isView)
	{
		tk2dTextMesh showTimeNum;

		GameObject showTimeBtn = GameObject.Find("17_BtnShowTime");
		
		if(_isView)	{
			if(BaseGame.iUseShowTimeItemCount <= 0) {
				if(SaveLoad.instance.shopitem_buy[5] > 0) {
					showTimeBtn.renderer.enabled = true;
					
					showTimeNum = GameObject.Find("ShowTimeNum").GetComponent<tk2dTextMesh>();
					
					GameObject.Find("17_BtnShowTime").GetComponent<tk2dButton>().targetObject = this.gameObject;

					showTimeNum.text = string.Empty + SaveLoad.instance.shopitem_buy[5];

					showTimeNum.renderer.enabled = true;
					showTimeNum.Commit();
				}
			}
		}
		else	{
			showTimeBtn.renderer.enabled = false;

			showTimeNum = GameObject.Find("ShowTimeNum").GetComponent<tk2dTextMesh>();
			showTimeNum.renderer.enabled = false;

			(showTimeBtn.GetComponent("showtimebtn_script") as showtimebtn_script).Show(_isView);
		}
	}

	private void View_StageInfo()
	{		
		// Skips directly to READY, which initialises the bar and board and starts play.
		Change_GameState(Definition_DataType.GAME_STATE.READY);
	}

	public void View_StageClear()
	{
		Change_GameState(Definition_DataType.GAME_STATE.SET_STAGE);
	}

	/// <summary>
	/// From the pause menu it closes the panel and clears the balls; from the result screen it
	/// slides the result panel away. Both paths then rebuild the stage through SET_STAGE.
	/// </summary>
	public void ReTryGame()
	{
		if (BaseGame.isPause) {
			Set_Continue();
			BaseGame.boardcontrol.Set_BallAllRemove();
		} else {
			Util_Game.Move_Panel(GameObject.FindGameObjectWithTag("GAME_RESULT_PANEL").name, false);
		}

		BaseGame.sound.Stop_Music();
		BaseGame.petscript.Set_Active(false);
		Change_GameState(Definition_DataType.GAME_STATE.SET_STAGE);
		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_SELECT);
	}

	/// <summary>
	/// Leaves a paused game: time is put back to 1, the music stops and GAMERESULT shows the result
	/// panel.
	/// </summary>
	public void Set_MainMenu()
	{
		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_SELECT);

		BaseGame.isPause = false;
		Util_Game.Move_Panel(GameObject.FindGameObjectWithTag("GAME_PAUSE_PANEL").name, false);

		if(BaseGame.timeScale > 0){
			Time.timeScale = BaseGame.timeScale;
		}

		Time.timeScale = 1;
		BaseGame.sound.Stop_Music();
		BaseGame.sound.Play_SoundOn();
		Change_GameState(Definition_DataType.GAME_STATE.GAMERESULT);
		BaseGame.boardcontrol.Set_BallAllRemove();
	}

	/// <summary>
	/// Only clears the pause flag and hides the panel. Time stays at 0, so Update's countdown runs
	/// and ContinueGame restores time afterwards.
	/// </summary>
	public void Set_Continue()
	{
		BaseGame.isPause = false;
		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_SELECT);
		Util_Game.Move_Panel(GameObject.FindGameObjectWithTag("GAME_PAUSE_PANEL").name, false);
	}

	/// <summary>
	/// Called when the countdown ends; it restores normal time and turns sound back on if the sound
	/// option is 1.
	/// </summary>
	private void ContinueGame(){
		if(BaseGame.timeScale > 0){
			Time.timeScale = BaseGame.timeScale;
		}
		Time.timeScale = 1;
		
		if(SaveLoad.instance.option_sound == 1) {
			BaseGame.sound.Play_SoundOn();
		}
	}
	
	public void Set_Pause()
	{
		if(BaseGame.isPause) {
			return;
		}

		// Pausing is allowed only in states whose enum values lie between VIEW_STAGEINFO and GAME,
		// so setup, game end and results cannot be paused.
		if(BaseGame.game_state <= Definition_DataType.GAME_STATE.GAME && BaseGame.game_state >= Definition_DataType.GAME_STATE.VIEW_STAGEINFO)
		{
			BaseGame.isPause = true;
			Util_Game.Move_Panel(GameObject.FindGameObjectWithTag("GAME_PAUSE_PANEL").name, true);

			BaseGame.timeScale = Time.timeScale;
			BaseGame.timeScale = 1;
			Time.timeScale = 0;

			if(SaveLoad.instance.option_sound == 1) {
				BaseGame.sound.Play_SoundOff();
			}
			BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_SELECT);
		}
	}

	/// <summary>
	/// Uses one show-time item. The request is ignored during the angry-hunter effect, during a
	/// bonus event or effect, while tiles are moving, or while the item's progress bar is active; a
	/// running progress bar therefore blocks back-to-back use.
	/// </summary>
	public void Btn_ShowTime()
	{
		if(BaseGame.useAngryHunter && BaseGame.useAngryHunter_time > 0) {
			return;
		}
		if(BaseGame.boardcontrol.bisBonusEvent ||BaseGame.boardcontrol.isBonusEffect) {
			return;
		}
		if(BaseGame.boardcontrol.tile_movestate != Definition_DataType.TILE_SPEED_STATE.STOP) {
			return;
		}

		tk2dTextMesh showTimeNum;

		GameObject showTimeBtn = GameObject.Find("17_BtnShowTime");
		if((showTimeBtn.GetComponent("showtimebtn_script") as showtimebtn_script).progressbar.activeSelf) {
			return;
		}

		// The stock is lowered locally and the new count is sent to the server packet.
		int showtime_itemcount = SaveLoad.instance.shopitem_buy[5]; 
		showtime_itemcount--;
		SaveLoad.instance.shopitem_buy[5] = showtime_itemcount;

		showTimeNum = GameObject.Find("ShowTimeNum").GetComponent<tk2dTextMesh>();
		showTimeNum.text = string.Empty + showtime_itemcount;
		showTimeNum.Commit();

		BaseGame.boardcontrol.bisBonusEvent = true;
		BaseGame.boardcontrol.m_effecttype = Definition_DataType.BONUS_EFFECT.START;
		BaseGame.boardcontrol.Set_BonusItem_Effect();

		BaseGame.boardcontrol.isBonusEffect = true;

		BaseGame.iUseShowTimeItemCount++;

		BaseGame.boardcontrol.RemoveAllGameItemExceptOne(null);

		JalreTia.RalrevikPacket.Instance.sendUserItemSetShowTime(null, SaveLoad.instance.shopitem_buy[5]);

		// When the last item is used the button is hidden; otherwise the progress bar starts and
		// blocks reuse until it ends.
		if(showtime_itemcount == 0) {
			showTimeNum.renderer.enabled = false;
			showTimeBtn.renderer.enabled = false;
		}
		else {
			(showTimeBtn.GetComponent("showtimebtn_script") as showtimebtn_script).showtimeProgressStart();
		}
	}
	
	/// <summary>
	/// Schedules a state change after _count FixedUpdate ticks. Update_ProcessCount fires only once
	/// game_count exceeds _count, so a count of 10 fires on the 11th tick.
	/// </summary>
	private void Set_ProcessCount(Definition_DataType.GAME_STATE _state, int _count)
	{
		game_count = 0;
		BaseGame.game_next_state = _state;
		game_next_count = _count;
		isStrartCount = true;
	}

	private void Game_counting()
	{
		game_count++;

		// game_count wraps at 100000 so it cannot overflow.
		if(game_count > 100000)
		{
			game_count = 0;
		}
	}

	private void Update_ProcessCount()
	{
		if(isStrartCount)
		{
			Game_counting();

			if(game_count > game_next_count)
			{
				isStrartCount = false;
				Change_GameState(BaseGame.game_next_state);
			}
		}
	}

	/// <summary>
	/// Handles a lost ball. countMax is the ball-out cost minus the reductions from skills and
	/// pets. If more than countMax of play time remains, the cost is charged and play continues.
	/// Example: play time 100, elapsed 40 and countMax 20 give 60 - 20 &gt; 0, so elapsedTime
	/// becomes 60. Otherwise the cat's extra life is tried, and finally the game ends.
	/// </summary>
	public void Check_MyLife()
	{
		float remain_hp = 0;
		
		if(SaveLoad.instance.chr_skill2_level > 1)
		{
			remain_hp += DataManager.instance.get_SubSkill2_value(SaveLoad.instance.chr_skill2_level - 1);
			if(m_chr == 6) {
				remain_hp += DataManager.instance.get_SubSkill4_value(6, SaveLoad.instance.chr_skill4_level[6]);
			}
		}
		if(SaveLoad.instance.selectchr == 0 && SaveLoad.instance.selectpet == 3) {
			remain_hp += 50;
		} 

		// Skill 2 counts only above level 1, and skill level minus one indexes its table;
		// character 6 adds its skill-4 value on top. Character 0 with pet 3 adds a flat 50.
		float countMax = DataManager.instance.Get_BallOutHp() - remain_hp;
		if((BaseGame.GetPlayTime() - elapsedTime) - countMax > 0)
		{
			elapsedTime = elapsedTime + countMax;
			Change_GameState(Definition_DataType.GAME_STATE.CONTINUE);
		}
		else if(game_life > 1)
		{
			game_life--;

			if(m_chr == 4)
			{
				UnityEngine.Debug.Log("CAT revival");
				int catSKillLevel = SaveLoad.instance.chr_skill4_level[4];
				float cat_timer = DataManager.instance.get_CatAddLife(catSKillLevel);
				UnityEngine.Debug.Log("cat sub skill time : " + DataManager.instance.get_CatAddLife(catSKillLevel));

				cat_timer += DataManager.instance.Get_RevivalCatHP(game_life);
				UnityEngine.Debug.Log("cat main skill time : " + DataManager.instance.Get_RevivalCatHP(game_life));

				if(SaveLoad.instance.selectpet  == 4){
					cat_timer += 5.0f;
					UnityEngine.Debug.Log("friendship time : 5" );
				}
				UnityEngine.Debug.Log("total time : " + cat_timer);
				elapsedTime = BaseGame.GetPlayTime();
				// The cat revives with cat_timer worth of HP. Example: play time 100, max_limit
				// 100 and cat_timer 25 give elapsedTime 75, so 25 remains.
				elapsedTime *= (1f-cat_timer/max_limit);
				UnityEngine.Debug.Log("elapsedTime : " + elapsedTime);
				BaseGame.barscript.SetRevival(game_life - 1);
				Change_GameState(Definition_DataType.GAME_STATE.CONTINUE);
			}
		}
		else
		{
			UISlider slider = GameObject.Find("05_hp_progress").GetComponent<UISlider>();
			slider.sliderValue = 0;
			
			// The state check keeps GAMEEND from being entered twice.
			if(BaseGame.game_state != Definition_DataType.GAME_STATE.GAMEEND)
			{
				Change_GameState(Definition_DataType.GAME_STATE.GAMEEND);
			}
		}
	}

	
	//===========================================================================
	//	Font_ani

	private void Start_Fontani()
	{
		if(obj_fontready == null)
		{
			obj_fontready = GameObject.FindGameObjectWithTag("GAME_START_ANI_READY");
			ani_fontready = obj_fontready.GetComponent<tk2dSpriteAnimator>();
		}
		isfontani = true;
		fontani_step = 0;
		fontani_color = 1;
		ani_fontready.AnimationCompleted = FontAni_CompleteDelegate;
		
		TweenPosition tween = obj_fontready.AddComponent<TweenPosition>();
		tween.from = obj_fontready.transform.localPosition;
		tween.to = new Vector3(0, 800, tween.from.z);
		tween.duration = 0.5f;
		tween.method = UITweener.Method.Linear;
		tween.onFinished = delegate(UITweener t) {
			Destroy (t);
		};
		
		Next_FontAni(fontani_step);
	}
	
	/// <summary>
	/// The switch reads the field fontani_step; callers pass the same value. Step 3 has no case
	/// here because Update_FontAni drives it every frame.
	/// </summary>
	private void Next_FontAni(int _index)
	{
		switch(fontani_step)
		{
		case 0:

			TweenPosition tween = obj_fontready.AddComponent<TweenPosition>();
			tween.from = obj_fontready.transform.localPosition;
			tween.to = new Vector3(0, 100, -60);
			tween.duration = 0.5f;
			tween.method = UITweener.Method.Linear;
			tween.onFinished = delegate(UITweener t) {
				Complete_FontAni();
				Destroy (t);
			};

			BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_READY);
			break;
		case 1:
			ani_fontready.Play("readygo");
			ani_fontready.AnimationCompleted = FontAni_CompleteDelegate;
			break;
		case 2:
			ani_fontready.Play("readygo2");
			ani_fontready.AnimationCompleted = FontAni_CompleteDelegate;
			BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_START);
			break;
		case 4:
			isfontani = false;
			Change_GameState(Definition_DataType.GAME_STATE.READY);
			break;
		}
	}
	
	/// <summary>
	/// Fades the banner out by 0.04 per frame, which takes 25 frames from 1; at zero it advances to
	/// step 4, which clears isfontani and stops the fade.
	/// </summary>
	private void Update_FontAni()
	{
		if(isfontani && fontani_step == 3)
		{
			fontani_color -= 0.04f;
			if(fontani_color < 0){
				fontani_color = 0f;
				Complete_FontAni();
			}

			fontAniColor.r =1f; 
			fontAniColor.g =1f;
			fontAniColor.b =1f;
			fontAniColor.a =fontani_color;

			ani_fontready.Sprite.color = fontAniColor;
		}
	}
	
	private void Complete_FontAni()
	{
		fontani_step++;
		Next_FontAni(fontani_step);
	}
	
	private void FontAni_CompleteDelegate(tk2dSpriteAnimator ani, tk2dSpriteAnimationClip clip)
	{
		Complete_FontAni();
	}

	//===========================================================================
	//	Game_function

	public void Update_GuneItemCount()
	{
		Util_Game.Move_Panel ("12_game_item_btn", false);
	}


	/// <summary>
	/// After a 1 s delay the wave badge bounces to x = -390, and then its number and sprite are
	/// refreshed.
	/// </summary>
	public void Init_GameWave()
	{
		GameObject 		objw = GameObject.Find("00_wave_img");
		TweenPosition 	tween = objw.AddComponent<TweenPosition>();
		tween.from = objw.transform.localPosition;
		tween.to = new Vector3(-390, tween.from.y, tween.from.z);
		tween.duration = 0.75f;
		tween.delay = 1f;
		tween.method = UITweener.Method.BounceIn;
		tween.onFinished = delegate(UITweener t) {
			Init_Wave();
			Destroy (t);
		};

	}

	private void Init_Wave()
	{
		Update_GameWave();
	}

	/// <summary>
	/// Shows the wave number and replays the bounce-in: a screenSize of 13 or less snaps the badge
	/// to y = -400 and tweens it to x = -310, and larger sizes tween it to x = -277. No tween runs
	/// in a bonus stage unless the angry-hunter time is active.
	/// </summary>
	public void Update_GameWave()
	{
		int wavel = BaseGame.GetPlaywavelevel();

		tk2dTextMesh 	twavemesh = GameObject.Find("00_wave_value").GetComponent<tk2dTextMesh>();
		twavemesh.text = wavel + string.Empty;
		tk2dSprite 		tirsprite = GameObject.Find("00_wave_img").GetComponent<tk2dSprite>();

		twavemesh.Commit();

		if(BaseGame.screenSize <= 13) {
			GameObject objw = GameObject.Find("00_wave_img");
			objw.transform.localPosition = new Vector3(objw.transform.localPosition.x, -400.0f, objw.transform.localPosition.z);
			if(!BaseGame.boardcontrol.bisBonusStage || BaseGame.useAngryHunter_time > 0) {
				TweenPosition 	tween = objw.AddComponent<TweenPosition>();
				tween.from = objw.transform.localPosition;
				tween.to = new Vector3(-310, tween.from.y, tween.from.z);
				tween.duration = 0.75f;
				tween.delay = 1f;
				tween.method = UITweener.Method.BounceIn;
				tween.onFinished = delegate(UITweener t) {
					Complete_Wave();
					Destroy (t);
				};
			}
		}
		else if(!BaseGame.boardcontrol.bisBonusStage || BaseGame.useAngryHunter_time > 0) {
			TweenPosition 	tween = tirsprite.gameObject.AddComponent<TweenPosition>();
			tween.from = tirsprite.gameObject.transform.localPosition;
			tween.to = new Vector3(-277, tween.from.y, tween.from.z);
			tween.duration = 0.75f;
			tween.delay = 1f;
			tween.method = UITweener.Method.BounceIn;
			tween.onFinished = delegate(UITweener t) {
				Complete_Wave();
				Destroy (t);
			};
		}

		// The badge sprite changes every 5 waves and cycles through five sprites: waves 1 to 4
		// give wavel_1, waves 5 to 9 give wavel_2, wave 24 gives wavel_5 and wave 25 gives wavel_1
		// again. A failed lookup falls back to wavel_5.
		if(!tirsprite.SetSprite("wavel_" + ((wavel / 5) % 5 + 1))) {
			tirsprite.SetSprite("wavel_5");
		}
	}

	private void Complete_Wave()
	{
	}

//	==================================================================
//	Score_Function

	public void Check_BlockScore(Definition_DataType.BLOCK_KIND _kind, Vector3 _position)
	{
		int plusscore = 40 + DataManager.instance.get_SubSkill5_value(SaveLoad.instance.chr_skill5_level);
		
		switch(_kind)
		{
			case Definition_DataType.BLOCK_KIND.TWOBLOCK:case Definition_DataType.BLOCK_KIND.ONEBLOCK:
				plusscore = 60 + DataManager.instance.get_SubSkill5_value(SaveLoad.instance.chr_skill5_level);
			break;
		}

		BaseGame.AddPlayBlockBreak(1);
		if(!BaseGame.boardcontrol.bisBonusEvent) {
			set_combo(true, _position);
		}

		if(SaveLoad.instance.selectchr == 7 && SaveLoad.instance.selectpet == 20) {
			plusscore += 20;
		}

		Set_PlusGameScore(plusscore);
	}

	private void Init_GameScore()
	{
		BaseGame.SetPlayScore(0);
		Update_Score(BaseGame.GetPlayScore());
	}
	
	public void Set_PlusGameScore(int _plus)
	{
		BaseGame.AddPlayScore(_plus);
		Update_Score(BaseGame.GetPlayScore());
	}

	/// <summary>
	/// Adds score × _mult on top of the score, truncated. Example: 1000 with 0.5 becomes 1500.
	/// </summary>
	public void Set_MultGameScore(float _mult)
	{
		float added = (float)BaseGame.GetPlayScore();
		added *= _mult;
		BaseGame.AddPlayScore((int)added);
		Update_Score(BaseGame.GetPlayScore());
	}

	private void Update_Score(int _socre)
	{
		if(score_textmesh == null)
		{
			score_textmesh = GameObject.Find("03_score_value").GetComponent<tk2dTextMesh>();
		}

		// The format groups thousands and shows 0 for zero; 1234567 becomes 1,234,567, with the
		// separator taken from the current culture.
		score_textmesh.text = String.Format("{0:###,###,###,##0}", _socre ) + string.Empty;
		score_textmesh.Commit();
	}

//	==================================================================
//	HP_Function
	private void Init_GameHP()
	{
		int chr = SaveLoad.instance.selectchr;


		max_limit = DataManager.instance.Get_CharHP(chr, SaveLoad.instance.chr_level[chr]);
		BaseGame.SetPlayTime(max_limit);
		
		if(SaveLoad.instance.chr_skill1_level > 1)
		{
			int char_skill1 = DataManager.instance.get_SubSkill1_value(SaveLoad.instance.chr_skill1_level);
			BaseGame.AddPlayTime(char_skill1);

			max_limit += char_skill1;

			tk2dSprite itemsprite = GameObject.Find("05_item_life_level").GetComponent<tk2dSprite>();
			itemsprite.SetSprite("item_life_lv_" + SaveLoad.instance.chr_skill1_level);
		}

		if(SaveLoad.instance.shopitem_buy[0] > 0)
		{
			BaseGame.AddPlayTime(20);
			max_limit += 20;
			SaveLoad.instance.shopitem_buy[0]--;
		}

		if(SaveLoad.instance.selectpet == 9 && SaveLoad.instance.pet_level[9] > 0) {
			float charge_beer = DataManager.instance.Get_PetStat(9, SaveLoad.instance.pet_level[9]);
			BaseGame.AddPlayTime((int)charge_beer);
			max_limit += (int)charge_beer;
		}

		if(SaveLoad.instance.selectchr == 5 && SaveLoad.instance.selectpet == 18) {
			max_limit += 20;
		}

		int hpmax = 0;
		hpmax = DataManager.instance.Get_maxHp(chr);

		tk2dTextMesh 	hp_count = GameObject.Find("05_hp_value").GetComponent<tk2dTextMesh>();
		hp_count.text = max_limit.ToString();
		hp_count.Commit();
		hp_count.renderer.enabled = true;

		hp_slider = GameObject.Find("05_hp_progress").GetComponent<UISlider>();
		// The bar width shows the budget against the character's maximum: max_limit 120 with hpmax
		// 200 scales the slider to 0.6.
		float scale = (float)max_limit / (float)hpmax;
		hp_slider.transform.localScale = new Vector3(scale, 1f, 1f);
	
		elapsedTime = 0f;
		BaseGame.SetISplay_time(false);
		
		Set_HPEffect(true);


		tk2dSprite 		tsprite = GameObject.Find("05_chr_life_level").GetComponent<tk2dSprite>();

		// Icon level: below skill level 15 it is half the level with a minimum of 1 (level 7 gives
		// 3, level 1 gives 1); levels 15 to 20 give 8, and 21 or more give 9.
		int life_skill = SaveLoad.instance.chr_skill1_level / 2;
		if(SaveLoad.instance.chr_skill1_level < 15) {
			if(life_skill == 0) {
				life_skill = 1;
			}
		}
		else if(SaveLoad.instance.chr_skill1_level < 21) {
			life_skill = 8;
		}
		else {
			life_skill = 9;
		}

		tsprite.SetSprite("chr_life_lv_" + life_skill);

		// Runs once immediately so the slider and warning state match the fresh budget before play
		// starts.
		Update_Time();
	}

	/// <summary>
	/// Stage-clear reward: it adds the clear HP plus the pet 10 stat, but HP is not added during a
	/// bonus event. The per-stage item count is reset as well.
	/// </summary>
	public void Set_GameTime()
	{
		int plushp = DataManager.instance.get_AddClearHp();

		if(SaveLoad.instance.selectpet == 10 && SaveLoad.instance.pet_level[10] > 0) {
			plushp += (int)DataManager.instance.Get_PetStat(10, SaveLoad.instance.pet_level[10]);
		}

		if(!BaseGame.boardcontrol.bisBonusEvent) {
			Set_PlusHP(plushp);
		}

		if(BaseGame.Getgune_count() > 0)
		{
			BaseGame.Setgune_count(0);
		}
		BaseGame.gamecontrol.Update_GuneItemCount();	
		Update_Time();
	}

	/// <summary>
	/// Drains HP and drives the warnings. Nothing happens during the angry-hunter effect. Consumed
	/// HP rises by 1.3 per second of scaled time, or 1.17 for character 6 with pet 17, so a budget
	/// of 60 lasts about 46 s; the drain pauses while an HP refill is animating.
	/// </summary>
	private void Update_Time()
	{
		if(BaseGame.useAngryHunter && BaseGame.useAngryHunter_time > 0) {
			return;
		}
		if(elapsedTime < 0) {
			elapsedTime = 0f;
		}

		if(BaseGame.boardcontrol.bisBonusEvent || BaseGame.game_state == Definition_DataType.GAME_STATE.GAMERESULT) {
			isWarningAni = false;
			Set_WarningAni(false);
			return;
		}
		else {
			// When HP runs out, the cat's extra life is used if there is one. Otherwise each of
			// ball_1 to ball_5 that still exists is marked missed, the bar is set to zero and the
			// game ends.
			if((max_limit - elapsedTime) <= 0f)
			{
				if(m_chr == 4 && game_life > 1) {
					game_life--;
					int catSKillLevel = SaveLoad.instance.chr_skill4_level[4];
					
					float cat_timer = DataManager.instance.get_CatAddLife(catSKillLevel) + DataManager.instance.Get_RevivalCatHP(game_life);
					
					if(SaveLoad.instance.selectpet  == 4){
						cat_timer += 5.0f;
					}
					elapsedTime = BaseGame.GetPlayTime();
					elapsedTime *= (1f-cat_timer/max_limit);
					BaseGame.barscript.SetRevival(game_life - 1);
					Change_GameState(Definition_DataType.GAME_STATE.CONTINUE);
				}
				else {
					UnityEngine.GameObject[] balls = new UnityEngine.GameObject[5];

					for(int idx = 0; idx < 5; idx++)
					{
						balls[idx] = GameObject.Find("ball_"+(idx+1));
						if(balls[idx] != null)
						{
							Set_HPEffect(false);
							balls[idx].GetComponent<ball_script>().MissedBall();
						}
					}

					UISlider slider = GameObject.Find("05_hp_progress").GetComponent<UISlider>();
					slider.sliderValue = 0;

					if(BaseGame.game_state != Definition_DataType.GAME_STATE.GAMEEND)
					{
						Change_GameState(Definition_DataType.GAME_STATE.GAMEEND);
					}
				}
			}

			// With more than 10 remaining the warning stays off; from 10 down it turns on (only in
			// GAME), and the countdown pops each time the whole number changes.
			if(max_limit - elapsedTime > 10f)
			{
				isWarningAni = false;
				Set_WarningAni(false);
				mWarningCount.renderer.enabled = false;
				warningCount = (int)(max_limit - elapsedTime);
			}
			else if((max_limit - elapsedTime) <= 10f)
			{
				if(!isWarningAni) {
					if(BaseGame.game_state == Definition_DataType.GAME_STATE.GAME) {
						Set_WarningAni(true);
						isWarningAni = true;
					}
				}

				if(warningCount != (int)(max_limit - elapsedTime)) {
					warningCount = (int)(max_limit - elapsedTime);
					SetWarningCount(warningCount);
				}
			}
		}
		
		if(!bisChangeHP)
		{
			// The slider divides by BaseGame.GetPlayTime(); Init_GameHP sets this together with
			// max_limit.
			hp_slider.sliderValue = 1f - (elapsedTime / BaseGame.GetPlayTime());
			if(SaveLoad.instance.selectchr == 6 && SaveLoad.instance.selectpet == 17) {
				elapsedTime += Time.deltaTime * 1.17f;
			}
			else {
				elapsedTime += Time.deltaTime * 1.3f;
			}
		}
	}

	/// <summary>
	/// Stamps the pop time so UpdateWarningCount can animate the number.
	/// </summary>
	public void SetWarningCount(int count) {
		mWarningCountTime = Time.time;
		warningCount = count;
		mWarningCount.text = string.Empty + count;
		mWarningCount.renderer.enabled = true;
		mWarningCount.Commit();
	}

	/// <summary>
	/// For 0.5 s after a pop the number fades from opaque to clear while its scale grows from 0 to
	/// 5.5 times the original; dt 0.25 gives alpha 0.5 and 2.75x. After that it is hidden and
	/// reset, with -1 marking it idle.
	/// </summary>
	void UpdateWarningCount() 
	{
		if(mWarningCountTime < 0f) return;

		float dt = Time.time - mWarningCountTime;
		if(dt <= 0.5f) {
			Color mColor = new Color(1, 1, 1, 1);
			mColor.a = (1f - dt * 2);
			mWarningCount.color = mColor;
			mWarningCount.Commit();
			mWarningCount.transform.localScale = mWarningCountScale *(dt * 11f);
		}
		else {
			mWarningCount.color = new Color(1, 1, 1, 1);
			mWarningCount.transform.localScale = mWarningCountScale;
			mWarningCount.renderer.enabled = false;
			mWarningCountTime = -1f;
		}
	}

	
	/// <summary>
	/// Showing the warning plays the clip and adds a ping-pong bounce only if none exists. From
	/// warningPos - 200 (-624) to warningPos - 30 (-454), the effect crosses warningCheckPos
	/// (-504), so the text blinks with the bounce. Hiding removes the tween, resets the position
	/// and clears obj_warning, and callers also clear isWarningAni so Update stops using it.
	/// </summary>
	private void Set_WarningAni(bool isView)
	{
		obj_warning = GameObject.Find ("01_warning_effect0");
		ani_warning = obj_warning.GetComponent<tk2dSpriteAnimator>();
		
		if (isView) {
			ani_warning.Play ("game_warning_1");
			if (obj_warning.GetComponent<TweenPosition> () == null) {
				TweenPosition tween = obj_warning.AddComponent<TweenPosition> ();
				tween.from = new Vector3 (-138f, warningPos - 200, -135f);
				tween.to = new Vector3 (-138f, warningPos - 30, -135f);
				tween.duration = 0.8f;
				tween.delay = 0.8f;
				tween.style = UITweener.Style.PingPong;
				tween.method = UITweener.Method.BounceIn;
			}
						
			warning_bg_sprite.gameObject.SetActive(true);
			warning_eff_sprite.gameObject.SetActive(true);
			warning_txt_sprite.gameObject.SetActive(true);

		} 
		else {
			ani_warning.Stop();
			if(obj_warning.GetComponent<TweenPosition>() != null) { Destroy (obj_warning.GetComponent<TweenPosition>()); }
			obj_warning.transform.localPosition =  new Vector3(-138f, warningPos - 200, -135f);;
			
			warning_bg_sprite.gameObject.SetActive(false);
			warning_eff_sprite.gameObject.SetActive(false);
			warning_txt_sprite.gameObject.SetActive(false);
			
			obj_warning = null;
		}
	}

	private void fade_Change()
	{
		if (fade_flag == false) {
			fadeDir = 1;
			wait_time = 0;
			fade_flag = true;
		} else {
			fadeDir = -1;
			wait_time = 0;
			fade_flag = false;
		}
	}

	/// <summary>
	/// Showing adds a rotation and a pulsing scale that run in a loop; hiding destroys both.
	/// </summary>
	private void Set_HPEffect(bool _isView)
	{
		GameObject objwarning = GameObject.Find("05_game_life_effect");

		if(_isView)
		{
			// Each stage start calls this; the pair is added only if none exists, so tweens don't stack.
			if(objwarning.GetComponent<TweenRotation>() != null) { return; }
			TweenRotation tween1 = objwarning.AddComponent<TweenRotation>();
			tween1.from = new Vector3(0f,0f,90);
			tween1.to = new Vector3(0f,0f,-90);
			tween1.duration = 2.0f;
			tween1.style = UITweener.Style.PingPong;
			tween1.method = UITweener.Method.Linear;
			
			TweenScale tween2 = objwarning.AddComponent<TweenScale>();
			tween2.from = objwarning.transform.localScale;
			tween2.to = new Vector3(0.7f, 0.7f, 1f);
			tween2.duration = 0.6f;
			tween2.style = UITweener.Style.PingPong;
			tween2.method = UITweener.Method.Linear;
		}
		else
		{
			Destroy(objwarning.GetComponent<TweenRotation>());
			Destroy(objwarning.GetComponent<TweenScale>());
		}
	}

	/// <summary>
	/// Adds HP at once by lowering elapsedTime and keeps the old value for the animation. Example:
	/// elapsed 30 plus 10 gives elapsed 20 and nPrev_HP 30. Ignored once the game has ended.
	/// </summary>
	public void Set_PlusHP(int _plus)
	{
		if(BaseGame.game_state == Definition_DataType.GAME_STATE.GAMEEND)
		{
			return;
		}

		bisChangeHP = true;
		nPrev_HP = elapsedTime;
		elapsedTime -= _plus;
	}

	/// <summary>
	/// Moves the slider toward the new HP by 0.5 per FixedUpdate tick; from 30 to 20 this takes
	/// about 21 ticks, and then drain resumes.
	/// </summary>
	public void Update_HP()
	{
		if(nPrev_HP < elapsedTime)
		{
			bisChangeHP = false;
			return;
		}

		hp_slider.sliderValue = 1f - (nPrev_HP / BaseGame.GetPlayTime());
		nPrev_HP -= 0.5f;
	}

//	==================================================================
//	Gold_Function

	private void Init_GameGold()
	{
		BaseGame.SetPlayGold(0);
		Update_Gold(BaseGame.GetPlayScore());
	}
	
	public void Set_PlusGameGold(int _plus)
	{
		BaseGame.AddPlayGold(_plus);
		Update_Gold(BaseGame.GetPlayGold());
	}
	
	/// <summary>
	/// The text always comes from BaseGame.GetPlayGold() with the same thousands grouping as the
	/// score.
	/// </summary>
	private void Update_Gold(int _socre)
	{
		if(gold_textmesh == null)
		{
			gold_textmesh = GameObject.Find("01_gold_value").GetComponent<tk2dTextMesh>();
		}
		
		gold_textmesh.text = String.Format("{0:###,###,###,##0}", BaseGame.GetPlayGold() ) + string.Empty;
		gold_textmesh.Commit();
	}

//-----------------------------------------------------
//Combo
//-----------------------------------------------------
	public int set_combo(bool _isset, Vector3 _pos)
	{
		if(combo_textmesh == null)
		{
			comboViewIndex = 0;
			comboViewMaxIndex = 10;
			comboViewCount = new int[comboViewMaxIndex];

			combo_textmesh = new tk2dTextMesh[comboViewMaxIndex];
			comboColor = new Color(1,1,1,0);

			comboMax = 60;

			for(int i=0; i<comboViewMaxIndex; i++)
			{
				combo_textmesh[i] =  GameObject.Find( (10 + i) + "_combo_text").GetComponent<tk2dTextMesh>();
				View_Combo(false, i, Vector3.zero);
			}
		}

		iscombo = _isset;
		comboTime = 0;

		if(_isset) {
			comboCount++;
			if(comboCount > 1) {
				BaseGame.AddPlaycomboCount(1);
				Check_ComboPanel(comboCount);
				View_Combo(true, comboViewIndex, _pos);
				comboViewIndex++;
				if(comboViewIndex > (comboViewMaxIndex - 2)) {
					comboViewIndex = 0;
				}
			}
		}
		else {
			comboCount = 0;
			BaseGame.combopanelscript.Hide_Animal(true);
		}

		return comboCount;
	}

	public void Hide_ComboTextmesh()
	{
		if(combo_textmesh != null)
		{
			for(int i=0; i<comboViewMaxIndex; i++)
			{
				View_Combo(false, i, Vector3.zero);
			}
		}
	}

	/// <summary>
	/// The popup shows 20 points per chain link, so the 5th break shows "+ 100". The combo-bonus
	/// total records this base value, while the score also includes pet 0's stat.
	/// </summary>
	private void View_Combo(bool _isview, int _index, Vector3 _pos)
	{
		if(_isview)
		{
			int plusscore = comboCount * 20;

			comboViewCount[_index] = 50;
			comboColor.a = 1;
			combo_textmesh[_index].color = comboColor;

			combo_textmesh[_index].text = "+ " + plusscore;
			combo_textmesh[_index].Commit();

			combo_textmesh[_index].gameObject.transform.position = new Vector3(_pos.x, _pos.y, _pos.z - 20);

			BaseGame.AddPlaycomboBonus(plusscore);
			
			if(SaveLoad.instance.selectpet == 0 && SaveLoad.instance.pet_level[0] > 0) {
				int combo_beer = (int)DataManager.instance.Get_PetStat(0, SaveLoad.instance.pet_level[0]);
				plusscore += combo_beer;
			}
			
			Set_PlusGameScore(plusscore);
		}
		else
		{
			comboViewCount[_index] = 0;
			comboColor.a = 0;
			combo_textmesh[_index].color = comboColor;
			combo_textmesh[_index].Commit();
		}
	}

	/// <summary>
	/// Ends the chain after comboMax idle ticks and ages the popups. Below 25 ticks the alpha is
	/// ticks × 2 / 100, so 20 ticks gives 0.4; at 0 the slot is hidden. Nothing runs outside GAME
	/// or while paused.
	/// </summary>
	private void Update_Combo()
	{
		if(BaseGame.game_state != Definition_DataType.GAME_STATE.GAME || BaseGame.isPause)
		{
			return;
		}

		if(iscombo)
		{
			comboTime++;

			if(comboTime > comboMax)
			{
				set_combo(false, Vector3.zero);
			}
		}

		for(int i=0; i<comboViewMaxIndex; i++)
		{
			if(comboViewCount[i] > 0)
			{
				comboViewCount[i]--;
				if(comboViewCount[i] <= 0)
				{
					View_Combo(false, i, Vector3.zero);
				}
				else if(comboViewCount[i] < 25)
				{
					comboColor.a = ((comboViewCount[i] * 2) / (float)100);
					combo_textmesh[i].color = comboColor;
					combo_textmesh[i].Commit();
				}
			}
		}
	}

	/// <summary>
	/// Only the exact counts 10, 20 and 30 trigger panels 0, 1 and 2; longer chains trigger nothing
	/// more.
	/// </summary>
	private void Check_ComboPanel(int _combocount)
	{
		if(_combocount == 10)
		{
			BaseGame.combopanelscript.Set_ComboPanelAction(0, true);
		}
		else if(_combocount == 20)
		{
			BaseGame.combopanelscript.Set_ComboPanelAction(1, true);
		}
		else if(_combocount == 30)
		{
			BaseGame.combopanelscript.Set_ComboPanelAction(2, true);
		}
	}
}
