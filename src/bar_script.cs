/*
 * Runs the player's paddle in a Unity scene. Awake and Start look up scene objects by name, and
 * Init_Bar or Revive_Bar resets the paddle before each run. After that, Update runs a fixed chain
 * each frame: auto-follow of the first ball, drag-trail effect, magnet timer, revival-number
 * animation and floating score texts, plus timed abilities for characters 6 and 7. Head animations
 * all go through Set_BarState, which skips calls that change nothing and attaches the completion
 * handler for the death sequence. Set_Dieani starts that sequence, and it moves step by step
 * through animation and tween callbacks until the game switches to its result state.
 */
using UnityEngine;
using System;
using System.Linq;
using Aunp;

public class bar_script : MonoBehaviour
{
	/// <summary>
	/// Horizontal distance the paddle must cover within one 0.1 second sampling window, in world
	/// units, before a drag trail is shown.
	/// </summary>
	private const float FLOAT_DragDetection = 90.0f;
	GameObject mGameController;

	public Boolean isAutomove;
	/// <summary>
	/// Static, so other scripts can reach the paddle transform and its paired "mover_other"
	/// transform without a reference to this component.
	/// </summary>
	public static Transform obj_player;
	public static Transform obj_player_other;
	Boolean ismagnetic;
	/// <summary>
	/// Time the revival number appeared, or -1 while none is showing; CheckRevival treats any
	/// negative value as idle.
	/// </summary>
	float mRevivalTime = -1;

	/// <summary>
	/// Previous type and state, copied inside Set_BarState only to compare against the requested
	/// values.
	/// </summary>
	Definition_DataType.BAR_TYPE bar_retype;
	Definition_DataType.BAR_TYPE bar_type;
	Definition_DataType.BAR_STATE bar_state;
	Definition_DataType.BAR_STATE bar_restate;

	float backup_pos;
	float current_pos;
	float distance_pos;

	Boolean iseffect;
	int effectCount;
	int effectMaxCount;
	float dragDelay;

	tk2dSpriteAnimator bar_bodyanim;
	tk2dSpriteAnimator bar_anim;
	tk2dSpriteAnimator getEff;
	tk2dSpriteAnimator continueEff;

	tk2dSprite[] bar_bodyeffect;

	/// <summary>
	/// Copy of the starting position taken in Awake; Init_Bar zeroes its x so every run restarts
	/// centred horizontally at the original height.
	/// </summary>
	Vector3 bar_basepos;

	float bar_lazer_count;
	float bar_lazer_Maxcount;

	float bar_Alchemy_count;
	float bar_Alchemy_Maxcount;

	float bar_magnetic_count;
	float bar_magnetic_Maxcount;

	GameObject[] bar_magnetic_effect;
	GameObject bar_magnetic_collider;

	tk2dSprite bar_pet;

	int mRevivalCount;
	tk2dTextMesh mRevivalTextMesh;
	Vector3 mRevivalScale;

	/// <summary>
	/// Ring of floating "+N" texts: each slot has its own frame countdown, and scoreViewIndex picks
	/// the slot the next popup uses.
	/// </summary>
	int[] scoreViewCount;
	int scoreViewMaxIndex;
	int scoreViewIndex;
	Color addscore_textColor;
	tk2dTextMesh[] addscore_textmesh;

	/// <summary>
	/// Distance in units the paddle drops, and the other mover rises, during a head bounce; the
	/// same amount is reversed when the bounce ends.
	/// </summary>
	float headDownFix = 8.0f;

	int m_chr;

	int dieani_step;
	float dieani_color;

	GameObject obj_petdie;
	GameObject obj_die_action;
	tk2dSprite sprite_petdie;

	void Awake()
	{
		// The selected character index picks animation names and special behaviour everywhere
		// below; it is read once here and not refreshed.
		m_chr = SaveLoad.instance.selectchr;

		BaseGame.barscript = GetComponent<bar_script>();
		obj_player = transform;
		obj_player_other = GameObject.Find("mover_other").transform;
		// Character 5 raises the paired mover by 10 units once, at scene load.
		if(m_chr==5)
		{
			Vector3 _pos = obj_player_other.localPosition;
			_pos.y = _pos.y+10;
			obj_player_other.localPosition = _pos;
		}
		// Copied before Init_Bar runs, so the paddle's height at scene load becomes its reset
		// height.
		bar_basepos = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		// Characters 6 and 7 fire their first ability after 5 seconds; later intervals come from
		// DataManager.
		if (m_chr == 6) {
			bar_lazer_count = 0;
			bar_lazer_Maxcount = 5;
		}
		if (m_chr == 7) {
			bar_Alchemy_count = 0;
			bar_Alchemy_Maxcount = 5;
		}
	}

	void Start()
	{
		// Start runs after every Awake, so objects found here must already exist; the effect
		// sprites below start fully transparent.
		mGameController = GameObject.FindGameObjectWithTag("GameController");

		bar_anim = GetComponent<tk2dSpriteAnimator>();

		// The revival counter stays hidden until SetRevival is called; its scale is saved so the
		// grow animation can scale from it and restore it.
		mRevivalTextMesh = GameObject.Find ("RevivalCount").GetComponent<tk2dTextMesh>();
		mRevivalTextMesh.renderer.enabled = false;
		mRevivalScale = mRevivalTextMesh.transform.localScale;
		mRevivalTime = -1;
		mRevivalCount = 0;
		
		getEff = GameObject.Find("getCoinEff").GetComponent<tk2dSpriteAnimator>();
		// Alpha 0 hides the coin flash until GetCoinEff raises it to 0.5 and plays the clip.
		getEff.Sprite.color = new Color (1, 1, 1, 0);
		continueEff = GameObject.Find("continueEff").GetComponent<tk2dSpriteAnimator>();
		continueEff.Sprite.color = new Color (1, 1, 1, 0);




	}

	private string Get_EffectName(int _index)
	{
		// Builds a sprite name with a 1-based character number and an index shifted by 3, e.g.
		// m_chr 2 and index 0 give "hero3_body_move_3".
		string _effectname = "hero" + (m_chr+1) + "_body_move_"+(_index+3);
		return _effectname;
	}
	private string Get_DieImageName()
	{
		// Indexed directly by m_chr, so the eight entries cover characters 0 to 7.
		string[] _dieaniname = {"hero1_head_die_3","hero2_head_die_3","hero3_head_die_3","hero4_head_die_3","hero5_head_die_3","hero6_head_die_3","hero7_head_die_3_1","hero8_head_die"};

		return _dieaniname[m_chr];
	}
	public void GetCoinEff()
	{
		getEff.Sprite.color = new Color (1, 1, 1, 0.5f);
		// Assigning the handler (rather than adding it) replaces any earlier one; when the clip
		// ends, the flash is set back to transparent.
		getEff.AnimationCompleted = getEff_CompleteDelegate;
		getEff.Play("effect_bonus_top");
	}
	private void getEff_CompleteDelegate(tk2dSpriteAnimator ani, tk2dSpriteAnimationClip clip)
	{
		getEff.Sprite.color = new Color (1, 1, 1, 0);
	}
	
	/// <summary>
	/// Shows a countdown: 3 makes the sprite opaque and plays the first clip, 2 and 1 play their
	/// clips at the current alpha, and 0 hides it; other values do nothing.
	/// </summary>
	public void count(int num)
	{	
		
		switch(num)
		{
		case 0:
			continueEff.Sprite.color = new Color (1,1,1,0);
			break;
			
		case 3:
			continueEff.Sprite.color = new Color (1,1,1,1);
			continueEff.Play("continue_3");
			break;
			
		case 2:
			continueEff.Play("continue_2");
			break;
			
		case 1:
			continueEff.Play("continue_1");
			break;
			

		}
	}
	private string Get_HeadAniName(Definition_DataType.BAR_TYPE Type, Definition_DataType.BAR_STATE State)
	{
		string _framename;

		// Both Type and State are cast to int and used as array indexes, so each enum value's
		// number must fall within the matching array.
		string[] headrange = { "normal", "small", "large", "die", "long" ,"gune","current"};

		if(m_chr == 6)	// android
		{
			if(Type < Definition_DataType.BAR_TYPE.DIE)
			{
				string[] _useimage	= {"0", "1", "1","1"};
				// Example: m_chr 6 with a Type of value 1 and State value 2 gives
				// "chr7_head_small_1", because states 1 to 3 share image 1 below DIE.
				_framename	= "chr"+(m_chr+1)+"_head_"+headrange[(int)Type]+"_"+_useimage[(int)State];
			}
			else
			{
				string[] _useimage	= {"0","1","2","2"};
				_framename	= "chr"+(m_chr+1)+"_head_"+headrange[(int)Type]+"_"+_useimage[(int)State];
			}
		}
		else if(m_chr == 7)	// panda
		{
			if(Type < Definition_DataType.BAR_TYPE.DIE)
			{
				string[] _useimage	= {"0", "1", "1","1"};
				_framename	= "chr"+(m_chr+1)+"_head_"+headrange[(int)Type]+"_"+_useimage[(int)State];
			}
			else
			{
				string[] _useimage	= {"0","1","2","2"};
				_framename	= "chr"+(m_chr+1)+"_head_"+headrange[(int)Type]+"_"+_useimage[(int)State];
			}
		}
		else
		{
			// Other characters have only three state images, so State values 0 to 2 are the valid
			// range here; states 1 and 2 share image 1.
			string[] _useimage	= {"0", "1", "1"};
			_framename	= "chr"+(m_chr+1)+"_head_"+headrange[(int)Type]+"_"+_useimage[(int)State];
		}

		return _framename;
	}
	private string Get_BodyAniName(Definition_DataType.BAR_STATE State)
	{
		// Every state maps to image "0", so the body always plays "chr<n>_body_0", e.g.
		// "chr1_body_0" for character 0.
		string[] _useimage	= {"0", "0", "0"};
		string _framename	= "chr"+(m_chr+1)+"_body_"+_useimage[(int)State];

		return _framename;
	}
	
	/// <summary>
	/// Full reset for a new run: clears the magnet, returns the head to normal idle, recentres the
	/// paddle, hides the drag trail and death scene, sets up the pet, and creates the score-text
	/// pool only on the first call.
	/// </summary>
	public void Init_Bar()
	{
		if(bar_bodyanim==null)
			bar_bodyanim = GameObject.Find("mover_body").GetComponent<tk2dSpriteAnimator>();

		MeshRenderer petRenderer = GameObject.Find("mover_pet").GetComponent<MeshRenderer> ();
		tk2dSprite petSprite = GameObject.Find ("mover_pet").GetComponent<tk2dSprite> ();
		bar_pet = petSprite;
		// selectpet of -1 means no pet, so the pet sprite is hidden.
		if (SaveLoad.instance.selectpet == -1)
			petRenderer.enabled = false;
		else
			petRenderer.enabled = true;

		// Only x is reset, so the paddle returns to the horizontal centre at the height captured
		// in Awake.
		bar_basepos.x=0;
		Set_Magnetic(false);
		Set_BarState(Definition_DataType.BAR_TYPE.NORMAL, Definition_DataType.BAR_STATE.IDLE);

		transform.localPosition = bar_basepos;
		// Called right after the paddle is moved, presumably so touch-related state follows the
		// new position.
		Util_Game.Update_TouchBar();
		// Seeds the drag sampler with the new position, so the recentring jump is not read as a
		// fast drag.
		current_pos	= obj_player.position.x;

		Init_BarEffect(false);
		Set_Dieani(false);

		bar_anim.Play(Get_HeadAniName(Definition_DataType.BAR_TYPE.NORMAL, Definition_DataType.BAR_STATE.IDLE));
		bar_bodyanim.Play(Get_BodyAniName(Definition_DataType.BAR_STATE.IDLE));

		if (SaveLoad.instance.selectpet != -1) {
			// Pet 20 is drawn by an animated child object, so the parent pet renderer is switched
			// off.
			if(SaveLoad.instance.selectpet == 20)
			{
			
				tk2dSpriteAnimator petanim_20 = GameObject.Find("mover_pet").transform.Find("moverpet_animation").gameObject.GetComponent<tk2dSpriteAnimator>();
				petanim_20.Play("pet_21_ani");
				petanim_20.renderer.enabled = true;
				GameObject.Find("mover_pet").renderer.enabled = false;
			}
			else
			{
				petSprite.SetSprite ("pet_" + (SaveLoad.instance.selectpet+1));
			}
		}

		mRevivalTextMesh.color = new Color (1,1,1,1);
		mRevivalTextMesh.transform.localScale = mRevivalScale;
		mRevivalTextMesh.renderer.enabled = false;
		mRevivalTime = -1;

		// The pool is built once and reused on later resets; each text is looked up by a numbered
		// name, "10_addscore_text" to "19_addscore_text", and hidden.
		if (addscore_textmesh==null) {
			scoreViewIndex = 0;
			scoreViewMaxIndex = 10;
			scoreViewCount = new int[scoreViewMaxIndex];
			addscore_textmesh = new tk2dTextMesh[scoreViewMaxIndex];
			addscore_textColor=new Color(1, 1, 1, 0);
			for (int i = 0; i < scoreViewMaxIndex; i++) {
				addscore_textmesh[i]	= GameObject.Find((10+i)+"_addscore_text").GetComponent<tk2dTextMesh>();
				View_ColiderScore(0, false, i, Vector3.zero);
			}
		}
	}
	/// <summary>
	/// Shows the given number and records the time; CheckRevival then animates it for half a
	/// second.
	/// </summary>
	public void SetRevival(int count)
	{
		mRevivalTime = Time.time;
		mRevivalCount = count;
		mRevivalTextMesh.text = "" + mRevivalCount;
		mRevivalTextMesh.renderer.enabled = true;
		mRevivalTextMesh.Commit ();
	}
	void CheckRevival()
	{
		if( mRevivalTime < 0 )
			return;

		// Over the first 0.5 s, alpha falls from 1 to 0 and scale grows from 0 to 5.5 times the
		// base; at 0.25 s, alpha is 0.5 and scale is 2.75x.
		float duration = Time.time - mRevivalTime;
		if( duration <= 0.5f )
		{
			Color color = new Color(1,1,1,1);
			color.a = 1 - duration*2;
			mRevivalTextMesh.color = color;
			mRevivalTextMesh.Commit();

			mRevivalTextMesh.transform.localScale = mRevivalScale*duration*11;
		}
		else
		{
			mRevivalTextMesh.color = new Color(1,1,1,1);
			mRevivalTextMesh.transform.localScale = mRevivalScale;
			mRevivalTextMesh.renderer.enabled = false;
			mRevivalTime = -1;
		}
	}

	/// <summary>
	/// Lighter than Init_Bar: keeps the paddle's position, the drag sampler and the score texts,
	/// but resets the magnet, head, trail, death scene and pet sprite.
	/// </summary>
	public void Revive_Bar()
	{
		if(bar_bodyanim==null)
			bar_bodyanim = GameObject.Find("mover_body").GetComponent<tk2dSpriteAnimator>();

		MeshRenderer petRenderer = GameObject.Find("mover_pet").GetComponent<MeshRenderer> ();
		tk2dSprite petSprite = GameObject.Find ("mover_pet").GetComponent<tk2dSprite> ();
		bar_pet = petSprite;
		if (SaveLoad.instance.selectpet == -1)
			petRenderer.enabled = false;
		else
			petRenderer.enabled = true;

		Set_Magnetic(false);
		Set_BarState(Definition_DataType.BAR_TYPE.NORMAL, Definition_DataType.BAR_STATE.IDLE);
		Util_Game.Update_TouchBar();


		Init_BarEffect(false);
		Set_Dieani(false);

		bar_anim.Play(Get_HeadAniName(Definition_DataType.BAR_TYPE.NORMAL, Definition_DataType.BAR_STATE.IDLE));
		bar_bodyanim.Play(Get_BodyAniName(Definition_DataType.BAR_STATE.IDLE));
		
		// Pet 20 shows only its animated child, as Init_Bar leaves it.
		if (SaveLoad.instance.selectpet == 20) {
			petRenderer.enabled = false;
		}
		else if (SaveLoad.instance.selectpet != -1) {
			petSprite.SetSprite ("pet_" + (SaveLoad.instance.selectpet+1));
		}

	}
	
	/// <summary>
	/// The order matters within a frame: auto-move sets the position before Check_BarMove samples
	/// it for drag detection.
	/// </summary>
	void Update()
	{
		Update_AutoMove();
		Check_BarMove();
		Update_BarEffect();
		Update_Magnetic();
		CheckRevival();
		Update_ColiderScore(false);

		Update_AndroidLazer();
		Update_PandaAlchemy();
	}
	
	public void Check_BarMove()
	{
		
		if (BaseGame.game_state != Definition_DataType.GAME_STATE.GAME)
			return;
		
		// Samples the position only every 0.1 s or more; each sample compares against the previous
		// one.
		dragDelay	= dragDelay + Time.deltaTime;
		if (dragDelay < 0.1f)
			return;
		
		backup_pos = current_pos;
		current_pos = obj_player.position.x;
		distance_pos = current_pos - backup_pos;
		
		int _direct = 0;
		// Example: a move from x 0 to x 120 in one window gives a distance of 120, which is over
		// 90, so the direction is 1 and the trail is shown.
		if (distance_pos < -FLOAT_DragDetection)
		{
			_direct = -1;
		}
		else if (distance_pos > FLOAT_DragDetection)
		{
			_direct = 1;
		}
		dragDelay = 0;
		
		if (_direct != 0)
			Set_BarEffect(backup_pos, current_pos, _direct);
	}
	
	/*바 움직일때 이펙트 설정*/
	void Init_BarEffect(Boolean _isview)
	{
		// The array has two slots, but only slot 0 is looked up and updated, in both branches.
		if (bar_bodyeffect == null)
		{
			bar_bodyeffect = new tk2dSprite[2];
			for (int i=0; i<1; i++) {
				bar_bodyeffect[i]	= GameObject.Find("mover_bar_effect"+i).GetComponent<tk2dSprite>();
				if (_isview)
					bar_bodyeffect[i].color = new Color(1, 1, 1, 1);
				else
					bar_bodyeffect[i].color = new Color(1, 1, 1, 0);
				bar_bodyeffect[i].SetSprite(Get_EffectName(i));
			}
		}
		else
		{
			for (int i=0; i<1; i++) {
				if (_isview)
					bar_bodyeffect[i].color = new Color(1, 1, 1, 1);
				else
					bar_bodyeffect[i].color = new Color(1, 1, 1, 0);
				bar_bodyeffect[i].SetSprite(Get_EffectName(i));
			}
		} 	// if bar_bodyeffect
		
		// Restarts the frame counter each time, so a new drag trail always lasts the full count.
		iseffect		= _isview;
		effectCount		= 0;
		effectMaxCount	= 10;
		
		// Resyncs the drag sampler to the current position, so the next sample measures from here.
		backup_pos		= obj_player.position.x;
		current_pos		= backup_pos;
		distance_pos	= 0.0f;
	}
	private void Set_BarEffect(float _backup_pos, float _current_pos, int _direct)
	{
		// The offset is a third of the distance moved; with 0 to 120, the offset is 40 and the
		// trail sits at 80, behind the motion, with the sprite flipped.
		float _offset = Vector2.Distance(new Vector2(_backup_pos, 0),new Vector2(_current_pos, 0))/3;
		
		for (int i=0; i<1; i++) {
			float _trail_pos;
			if (_direct < 0) {
				_trail_pos = _current_pos + _offset * (i + 1);
				bar_bodyeffect [i].FlipX = false;
			} else {
				_trail_pos = _current_pos + (-(_offset * (i + 1)));
				bar_bodyeffect [i].FlipX = true;
			}
			bar_bodyeffect [i].transform.position = new Vector3 (_trail_pos, bar_bodyeffect [i].transform.position.y, bar_bodyeffect [i].transform.position.z);
		}	// for i 
		
		Init_BarEffect(true);
		
	}
	/// <summary>
	/// Counts frames, not seconds: the trail hides on the 11th Update after it appears.
	/// </summary>
	private void Update_BarEffect()
	{
		if (iseffect)
		{
			effectCount++;
			if (effectCount > effectMaxCount)
				Init_BarEffect(false);
		}
	}
	
	/// <summary>
	/// Turns the magnet on or off and recomputes its duration. Each call also restarts the timer,
	/// resets the effect scale, and resizes the collection box.
	/// </summary>
	public void Set_Magnetic(Boolean _isset)
	{
		if (bar_magnetic_effect==null)
		{
			bar_magnetic_effect			= new GameObject[2];
			bar_magnetic_effect [0]		= GameObject.Find("mover_effect1");
			bar_magnetic_effect [1]		= GameObject.Find("mover_effect2");
			bar_magnetic_collider		= GameObject.Find("mover_magnetcollider");
			
		}
		ismagnetic					= _isset;
		bar_magnetic_count			= 0;
		// The base duration gets bonuses for character 2's skill, pet 3 and the character 2 plus
		// pet 6 pair; the last adds 15% of the running total, so 10 becomes 11.5.
		bar_magnetic_Maxcount		= DataManager.instance.GetMagneticTime();
		
		// 스킬보정.. 마그넷 시간증가 chr3 = 2
		if(m_chr==2 && SaveLoad.instance.chr_skill4_level[2]>1)
		{
			bar_magnetic_Maxcount += DataManager.instance.get_SubSkill4_value(2, SaveLoad.instance.chr_skill4_level[2]);
		}
		if(SaveLoad.instance.selectpet==3 && SaveLoad.instance.pet_level[3]>0)
		{
			bar_magnetic_Maxcount += DataManager.instance.Get_PetStat(3, SaveLoad.instance.pet_level[3]);
		}
		
		if(SaveLoad.instance.selectchr==2 && SaveLoad.instance.selectpet==6)
		{
			bar_magnetic_Maxcount += ((bar_magnetic_Maxcount*15)/100);
		}
		
		// Resets the scale the pulse tween starts from; the looping TweenScale is added only once
		// and then reused.
		bar_magnetic_effect [0].transform.localScale	= new Vector3(1.5f, 1.5f, 1);
		
		// Turning the magnet on also changes the head to its normal type while keeping the current
		// state, through Set_BarState.
		if (_isset) {
			if (bar_magnetic_effect [0].GetComponent<TweenScale>() == null) {
				TweenScale _ts	= bar_magnetic_effect [0].AddComponent<TweenScale>();
				_ts.to			= new Vector3(0.1f, 0.1f, 1);
				_ts.duration	= 0.5f;
				_ts.style		= UITweener.Style.Loop;	
				_ts.method		= UITweener.Method.Linear;
			}

			bar_magnetic_effect [0].renderer.enabled = true;
			Set_BarState(Definition_DataType.BAR_TYPE.NORMAL, Definition_DataType.BAR_STATE.CURRENT);
			bar_magnetic_collider.transform.collider.enabled = true;
		} else {
			// With pet 20 selected, turning off leaves the effect and collider as they are; the
			// pet 20 branch further down decides what stays visible.
			if(SaveLoad.instance.selectpet != 20)
			{
				bar_magnetic_effect [0].renderer.enabled = false;
				bar_magnetic_collider.transform.collider.enabled = false;
			}
		}
		
		// 펫 20번 보정
		if(BaseGame.gamecontrol.useMagnet == true)
		{
			// When useMagnet is set, the box width uses pet 20's stat whatever pet is selected,
			// and turning off leaves the box size unchanged.
			BoxCollider _tbc = bar_magnetic_collider.GetComponent<BoxCollider>();
			if (_isset) {
				float _stat = DataManager.instance.Get_PetStat(20, SaveLoad.instance.pet_level[20]);
				_tbc.size	= new Vector3(300+_stat,300,1);
				_tbc.center	= new Vector3(0,0,0);
			}
		}
		else
		{
			BoxCollider _tbc = bar_magnetic_collider.GetComponent<BoxCollider>();
			if (_isset)
			{
				if(SaveLoad.instance.selectpet==20 && SaveLoad.instance.pet_level[20]>0)
				{
					float _stat = DataManager.instance.Get_PetStat(20, SaveLoad.instance.pet_level[20]);
					_tbc.size	= new Vector3(300+_stat,300,1);
				}
				else
				{
					_tbc.size	= new Vector3(300,300,1);
				}
				_tbc.center	= new Vector3(0,0,0);
			}		
			else
			{
				// With pet 20 levelled, turning the magnet off keeps it active with a width of
				// only the pet stat. ismagnetic stays true, so each time the timer expires,
				// Update_Magnetic comes back to this branch.
				if(SaveLoad.instance.selectpet==20 && SaveLoad.instance.pet_level[20]>0)
				{
					float _stat = DataManager.instance.Get_PetStat(20, SaveLoad.instance.pet_level[20]);
					_tbc.size	= new Vector3(_stat,300,1);
					
					if (bar_magnetic_effect [0].GetComponent<TweenScale>() == null) {
						TweenScale _ts	= bar_magnetic_effect [0].AddComponent<TweenScale>();
						_ts.to			= new Vector3(0.1f, 0.1f, 1);
						_ts.duration	= 0.5f;
						_ts.style		= UITweener.Style.Loop;	
						_ts.method		= UITweener.Method.Linear;
					}
					bar_magnetic_effect [0].renderer.enabled = true;
					bar_magnetic_collider.transform.collider.enabled = true;
					ismagnetic = true;
				}
				else
				{
					_tbc.size	= new Vector3(300,300,1);
				}
				_tbc.center	= new Vector3(0,0,0);
			}
		}
	}
	/// <summary>
	/// Counts seconds only while the magnet is active, and ends it through Set_Magnetic(false) once
	/// the duration is passed.
	/// </summary>
	private void Update_Magnetic()
	{
		if (ismagnetic) {
			bar_magnetic_count += Time.deltaTime;
			if (bar_magnetic_count > bar_magnetic_Maxcount)
				Set_Magnetic(false);
		}
	}
	public Boolean Get_Magnetic(){return ismagnetic;}
	
	/// <summary>
	/// CURRENT for either argument keeps the stored value. The call returns early when nothing
	/// changes, so the same animation is not restarted every time it is requested.
	/// </summary>
	public void Set_BarState(Definition_DataType.BAR_TYPE _type, Definition_DataType.BAR_STATE _state)
	{
		if (_type == Definition_DataType.BAR_TYPE.CURRENT)
			_type = bar_type;
		if (_state == Definition_DataType.BAR_STATE.CURRENT)
			_state = bar_state;
		
		bar_retype = bar_type;
		bar_restate = bar_state;
		
		if (bar_retype == _type && bar_restate == _state)
			return;
		
		bar_state = _state;
		bar_type = _type;
		switch (_type)
		{
		case Definition_DataType.BAR_TYPE.NORMAL:
		case Definition_DataType.BAR_TYPE.SMALL:
		case Definition_DataType.BAR_TYPE.LARGE:
		case Definition_DataType.BAR_TYPE.LONG:
			bar_anim.Play(Get_HeadAniName(_type, _state));
			bar_anim.AnimationCompleted = null;
			break;
		// Only the DIE type installs dieAni_CompleteDelegate; the other types clear the handler,
		// so a normal head clip ending does not advance the death sequence.
		case Definition_DataType.BAR_TYPE.DIE:
			bar_anim.Play(Get_HeadAniName(_type, _state));
			bar_anim.AnimationCompleted = dieAni_CompleteDelegate;
			break;
		}
	}

	/// <summary>
	/// When isAutomove is set, the paddle's x follows the first ball in the board's list during
	/// play; y and z stay unchanged.
	/// </summary>
	void Update_AutoMove()
	{
		if (BaseGame.game_state != Definition_DataType.GAME_STATE.GAME)
			return;
		if (BaseGame.boardcontrol.ballList == null)
			return;

		if( isAutomove )
		{
			// Reads element 0 directly, so the list must hold at least one ball whenever auto-move
			// runs.
			float ballPosX = BaseGame.boardcontrol.ballList[0].gameObject.transform.position.x;
			obj_player.position = new Vector3(ballPosX, obj_player.position.y, obj_player.position.z);
		}
	}
	/// <summary>
	/// Each contact with a ball object redirects the ball sideways according to where it struck the
	/// paddle, plays the paddle sound in game mode, and awards pet 12's bonus score.
	/// </summary>
	void OnCollisionEnter(Collision enter){
		foreach (ContactPoint currentContact in enter.contacts) {
				if (currentContact.otherCollider.tag == "ball_obj") {
				float _offsetX = currentContact.point.x - transform.position.x;

				Vector3 _cur_Velocity = currentContact.otherCollider.collider.attachedRigidbody.velocity;

				float _new_velocity_x = 0.0f;
				// The x velocity is the hit's offset from the paddle centre times 10: a hit 15
				// units right gives 150, a hit at the centre gives 0, and y and z are kept.
				_new_velocity_x = _offsetX * 10.0f;
				Vector3 _new_velocity = new Vector3(_new_velocity_x, _cur_Velocity.y, _cur_Velocity.z);
				currentContact.otherCollider.collider.attachedRigidbody.velocity = _new_velocity;
				
				if(mGameController.GetComponent<GameManager>().GetCurMainMode() == ChangeModeOption.MAIN_MODE.MODE_GAME)
				{
					BaseGame.sound.Play_MultySound(CM_SOUND.SFX_BALLPAD);
				}

				// The bonus popup appears 45 units above the pet and 100 units closer on z.
				if( SaveLoad.instance.selectpet == 12 && SaveLoad.instance.pet_level[12] > 0 )
				{
					float value = DataManager.instance.Get_PetStat(12, SaveLoad.instance.pet_level[12]);
					Vector3 pos = new Vector3( bar_pet.transform.localPosition.x, bar_pet.transform.localPosition.y+45.0f, bar_pet.transform.localPosition.z-100);
					AddScoreAni((int)value, pos);
				}
			}
		}
	}
	
	/// <summary>
	/// Shows or hides the death scene. Showing resets the step to 0 and either starts the step
	/// chain directly or, for character 6, first drops the death sprite from y 1050 to y -200 over
	/// 0.7 s.
	/// </summary>
	public void Set_Dieani(Boolean _isView)
	{
		if (obj_petdie == null)
		{
			obj_die_action	= GameObject.Find("11_die_action");
			obj_petdie 		= GameObject.Find("01_die_petsprite");
			sprite_petdie 	= obj_petdie.GetComponent<tk2dSprite>();
		}
		dieani_step = 0;
		if (_isView) {
			// A screenSize above 16 puts the death panel 130 units lower; 16 and below both place
			// it at the origin.
			if( BaseGame.screenSize > 16 )	
			{
				obj_die_action.transform.position = new Vector3(0, -130, obj_die_action.transform.position.z);
			}
			else if( BaseGame.screenSize == 16 )
			{
				obj_die_action.transform.position = new Vector3(0, 0, obj_die_action.transform.position.z);
			}
			else
			{
				obj_die_action.transform.position = new Vector3(0, 0, obj_die_action.transform.position.z);
			}
			sprite_petdie.SetSprite(Get_DieImageName());
			obj_petdie.transform.localPosition = new Vector3(-210, -367, 0);
			if (m_chr == 0)
				obj_petdie.transform.localPosition = new Vector3(-190, -397, 0);
			else if (m_chr == 7)
				obj_petdie.transform.localPosition = new Vector3(-130, -300, 0);
			
			
			// This branch calls Complete_Move when the tween finishes, and that call starts step
			// 0; other characters start step 0 right away.
			if (m_chr == 6) // androind
			{
				obj_petdie.transform.localPosition = new Vector3(bar_anim.transform.localPosition.x, -200, 0);
				TweenPosition _tp = obj_petdie.AddComponent<TweenPosition>();
				// The tween starts from x equal to the head's local x and y 1050, and ends at the
				// position set just above.
				_tp.from = new Vector3(obj_petdie.transform.localPosition.x, 1050, obj_petdie.transform.localPosition.z);
				_tp.to = obj_petdie.transform.localPosition;
				_tp.duration = 0.7f;
				_tp.delay = 0;
				_tp.method = UITweener.Method.EaseInOut;
				_tp.onFinished = delegate(UITweener tween)
				{
					Complete_Move();
					GameObject.Destroy(tween);
				};
				
				MeshRenderer petRenderer = GameObject.Find("mover_pet").GetComponent<MeshRenderer>();
				petRenderer.enabled = false;
			}
			else
				Next_DieAni(dieani_step);
		}
		else
			obj_die_action.transform.position = new Vector3(1000, 0, obj_die_action.transform.position.z);
	}
	/// <summary>
	/// Death sequence steps. Step 0 plays the DIE head and a scream, and step 1 moves the paddle to
	/// the board's end position and shows the panel. Step 2 animates the death sprite, and step 3
	/// switches the game to its result state.
	/// </summary>
	void Next_DieAni(int _index)
	{
		switch (dieani_step) {
		case 0:
			Set_BarState(Definition_DataType.BAR_TYPE.DIE, Definition_DataType.BAR_STATE.IDLE);
			BaseGame.sound.Play_OneShot(CM_SOUND.SFX_FAILSCREAM);
			break;
		case 1:
			// Step 1 moves straight on to step 2 through Complete_DieAni, within the same call.
			transform.position = BoardControl.endPosition;
			if( BaseGame.screenSize > 16 )	
			{
				obj_die_action.transform.position = new Vector3(0, -130, obj_die_action.transform.position.z);
			}
			else if( BaseGame.screenSize == 16 )
			{
				obj_die_action.transform.position = new Vector3(0, 0, obj_die_action.transform.position.z);
			}
			else
			{
				obj_die_action.transform.position = new Vector3(0, 0, obj_die_action.transform.position.z);
			}
			Complete_DieAni();
			break;
		case 2:
			if (m_chr == 6) // ANDROID
			{
				Complete_DieAni();
				sprite_petdie.renderer.enabled = false;
			}
			else
			{
				// The death sprite slides down 400 units over 1.8 s after a 1 s delay; when it
				// finishes, the chain moves on to step 3.
				sprite_petdie.SetSprite(Get_DieImageName());
				TweenPosition _tp = obj_petdie.AddComponent<TweenPosition>();
				_tp.from = obj_petdie.transform.localPosition;
				_tp.to = new Vector3(_tp.from.x, _tp.from.y - 400, _tp.from.z);
				_tp.duration = 1.8f;
				_tp.delay = 1.0f;
				_tp.method = UITweener.Method.EaseInOut;
				_tp.onFinished = delegate(UITweener tween)
				{
					Complete_DieAni();
					GameObject.Destroy(tween);
				};
			}
			break;
		case 3:
			// Final step: from here the game controller takes over.
			BaseGame.gamecontrol.Change_GameState(Definition_DataType.GAME_STATE.GAMERESULT);
			break;
		}
	}
	void Complete_DieAni()
	{
		dieani_step++;
		Next_DieAni(dieani_step);
	}
	
	/// <summary>
	/// Called when a DIE head clip finishes. Character 6 plays a clip for each state below 3 before
	/// the sequence moves on; other characters move on right away.
	/// </summary>
	void dieAni_CompleteDelegate(tk2dSpriteAnimator ani, tk2dSpriteAnimationClip clip)
	{
		if (m_chr == 6) // ANDROID
		{
			// The post-increment passes the current state to the name lookup and then advances
			// bar_state, so states 0, 1 and 2 each play one clip.
			if( (int)bar_state < 3 )
				bar_anim.Play( Get_HeadAniName(bar_type, bar_state++));
			else
				Complete_DieAni();
		}
		else
			Complete_DieAni();
	}

	private float headDownTime;
	/// <summary>
	/// Pushes the paddle down and the paired mover up by headDownFix, and tells BaseTouch to apply
	/// the same offset. headDownTime blocks a second bounce until CheckColl reverses this one.
	/// </summary>
	void headBounceMotion()
	{
		if( headDownTime > 0 )
			return;
		
		// 튜토리얼 끝나고 바운스 연출시 넉백효과를 추가.
		if(BaseGame.boardcontrol.bisBonusEvent == true)
			return;

		// DontRequireReceiver lets the message pass without error when nothing on BaseTouch
		// handles "bar_head_coll".
		GameObject.Find("BaseTouch").SendMessage("bar_head_coll", -headDownFix, SendMessageOptions.DontRequireReceiver);
		obj_player.localPosition = new Vector3( obj_player.localPosition.x, obj_player.localPosition.y - headDownFix, obj_player.localPosition.z);
		obj_player_other.localPosition = new Vector3( obj_player_other.localPosition.x, obj_player_other.localPosition.y + headDownFix, obj_player_other.localPosition.z);
		
		// The bounce lasts 0.2 s of Update time, counted down in CheckColl.
		headDownTime = 0.2f;
	}
	/// <summary>
	/// Counts down the bounce; once it reaches zero, it reverses both offsets and sends 0 to
	/// BaseTouch, so the positions return to where they were before the bounce.
	/// </summary>
	void CheckColl()
	{
		if( headDownTime > 0 )
		{
			headDownTime -= Time.deltaTime;
			if( headDownTime <= 0 )
			{
				GameObject.Find("BaseTouch").SendMessage("bar_head_coll", 0.0f, SendMessageOptions.DontRequireReceiver);
				obj_player.localPosition = new Vector3( obj_player.localPosition.x, obj_player.localPosition.y + headDownFix, obj_player.localPosition.z);
				obj_player_other.localPosition = new Vector3( obj_player_other.localPosition.x, obj_player_other.localPosition.y - headDownFix, obj_player_other.localPosition.z);
			}
		}
	}
	void Complete_Move()
	{
		if (m_chr == 6)
		{
			sprite_petdie.renderer.enabled = false;
			dieani_step = 0;
			Next_DieAni(dieani_step);
		}
	}
	
	/// <summary>
	/// Showing a popup also adds the score to the game total, so the visual and the scoring happen
	/// together; hiding only sets the slot's alpha to 0.
	/// </summary>
	void View_ColiderScore(int score, Boolean _isview, int _index, Vector3 _pos)
	{
		if (_isview) {
			BaseGame.gamecontrol.Set_PlusGameScore(score);
			// The slot stays visible for 50 non-paused game frames; Update_ColiderScore fades it
			// and hides it.
			scoreViewCount[_index]		= 50;
			addscore_textColor.a		= 1;
			addscore_textmesh[_index].color	= addscore_textColor;
			addscore_textmesh[_index].text		= "+ "+score;
			addscore_textmesh[_index].Commit();
			addscore_textmesh[_index].gameObject.transform.position = new Vector3(_pos.x, _pos.y, _pos.z);
		} else {
			addscore_textColor.a	= 0;
			addscore_textmesh[_index].color	= addscore_textColor;
			addscore_textmesh[_index].Commit();
		}
	}

	void View_ColiderHp(int hp, Boolean _isview, int _index, Vector3 _pos)
	{
		if (_isview) {
			BaseGame.gamecontrol.Set_PlusHP(hp);
			scoreViewCount[_index]		= 50;
			addscore_textColor.a		= 1;
			addscore_textmesh[_index].color	= addscore_textColor;
			addscore_textmesh[_index].text		= "+ "+hp;
			addscore_textmesh[_index].Commit();
			addscore_textmesh[_index].gameObject.transform.position = new Vector3(_pos.x, _pos.y, _pos.z);
		} else {
			addscore_textColor.a	= 0;
			addscore_textmesh[_index].color	= addscore_textColor;
			addscore_textmesh[_index].Commit();
		}
	}
	/// <summary>
	/// Stops while paused or outside play, so popups freeze mid-fade instead of vanishing.
	/// </summary>
	void Update_ColiderScore(Boolean isView)
	{
		if (BaseGame.game_state != Definition_DataType.GAME_STATE.GAME || BaseGame.isPause)
			return;

		// Reads scoreViewCount without a null check, so Init_Bar must have built the pool before
		// the first Update in the game state.
		for (int i = 0; i < scoreViewMaxIndex; i++) {
			if (scoreViewCount[i] > 0) {
				scoreViewCount[i]--;
				if (scoreViewCount[i]<=0) {
					View_ColiderScore (0, false, i, Vector3.zero);
					scoreViewCount[i] = 0;
				} else if (scoreViewCount[i]<25) {
					// The fade starts below 25 frames, with alpha at twice the count percent: a
					// count of 24 gives 0.48 and a count of 1 gives 0.02.
					addscore_textColor.a = ((float)scoreViewCount [i] * 2) / 100;
					addscore_textmesh[i].color = addscore_textColor;
					addscore_textmesh[i].Commit ();
				}
			}	
		}

	}
	/// <summary>
	/// Does nothing until Init_Bar has built the text pool.
	/// </summary>
	public void AddScoreAni(int score, Vector3 pos)
	{
		if (addscore_textmesh != null) {
			View_ColiderScore (score, true, scoreViewIndex, pos);
			scoreViewIndex+=1;
			// The index wraps to 0 after using slot 8, so popups cycle through slots 0 to 8 and
			// reuse the oldest slot.
			if (scoreViewIndex > scoreViewMaxIndex - 2)
				scoreViewIndex = 0;
		}
	}
	
	public void AddHPAni(int addhp, Vector3 pos)
	{
		if (addscore_textmesh != null) {
			View_ColiderHp(addhp, true, scoreViewIndex, pos);
			scoreViewIndex+=1;
			if (scoreViewIndex > scoreViewMaxIndex - 2)
				scoreViewIndex = 0;
		}
	}

	//----------------------------------------------안드로이드 레이져 빔--------------------

	void Update_AndroidLazer()
	{
		// Character 6 only. The timer runs only during unpaused play outside bonus events and
		// effects, and pauses while the head is GUNE type.
		if(m_chr!=6)
			return;
		if (BaseGame.game_state != Definition_DataType.GAME_STATE.GAME || BaseGame.isPause)
			return;
		if(BaseGame.boardcontrol.bisBonusEvent)
			return;
		if(BaseGame.boardcontrol.isBonusEffect)
			return;
		if(bar_type==Definition_DataType.BAR_TYPE.GUNE)
			return;

		// After the first shot, each interval is read from DataManager by character 6's level.
		bar_lazer_count+=Time.deltaTime;
		if(bar_lazer_count>bar_lazer_Maxcount)
		{
			SetLazer();
			bar_lazer_count=0;
			bar_lazer_Maxcount = DataManager.instance.GetlazerTime(SaveLoad.instance.chr_level[6]);
		}
	}

	/// <summary>
	/// Plays the laser head clip (the large clip when the type is LONG) and takes over both
	/// animator callbacks until the clip ends.
	/// </summary>
	public void SetLazer()
	{
		if(m_chr!=6)
			return;
	
		if (bar_type == Definition_DataType.BAR_TYPE.LONG)
			bar_anim.Play("chr7_head_large_lazer");
		else
			bar_anim.Play("chr7_head_normal_lazer");
		// These handlers replace any death handler set earlier; LazerShot_CompleteDelegate clears
		// both once the clip ends.
		bar_anim.AnimationEventTriggered = LazerShot_EventDelegate;
		bar_anim.AnimationCompleted = LazerShot_CompleteDelegate;
	}
	void LazerShot_EventDelegate(tk2dSpriteAnimator ani, tk2dSpriteAnimationClip clip, int frameNum)
	{
		// Only frames tagged "shot" fire the beam; other event frames are ignored.
		switch(clip.GetFrame(frameNum).eventInfo)
		{
		case "shot":
			BaseGame.lazerscript.Set_ActiveLazer(true);
			break;
		}
		
	}
	/// <summary>
	/// Restores the head clip for the stored type and state, and restarts the laser timer from
	/// zero.
	/// </summary>
	void LazerShot_CompleteDelegate(tk2dSpriteAnimator ani, tk2dSpriteAnimationClip clip)
	{
		bar_anim.Play(Get_HeadAniName(bar_type, bar_state));
		bar_anim.AnimationEventTriggered = null;
		bar_anim.AnimationCompleted = null;

		bar_lazer_count = 0;
	}

	//---------------------------------------------판다 변화---------------------------

	void Update_PandaAlchemy()
	{
		// Character 7 only: alchemy turns on after bar_Alchemy_Maxcount seconds and off after
		// DataManager's default alchemy time, with the same pause conditions as the laser.
		if(m_chr!=7)
			return;
		if (BaseGame.game_state != Definition_DataType.GAME_STATE.GAME || BaseGame.isPause)
			return;
		if(BaseGame.boardcontrol.bisBonusEvent)
			return;
		if(BaseGame.boardcontrol.isBonusEffect)
			return;
		
		// One counter times both phases; it is zeroed at every switch, so each phase is timed from
		// its own start.
		bar_Alchemy_count+=Time.deltaTime;
		if(!BaseGame.boardcontrol.bisAlchemy)
		{
			if(bar_Alchemy_count>bar_Alchemy_Maxcount)
			{
				SetAlchemy(true);
				bar_Alchemy_count=0;
				bar_Alchemy_Maxcount = DataManager.instance.GetAlchemyTime(SaveLoad.instance.chr_level[7]);
			}
		}
		else
		{
			if(bar_Alchemy_count>DataManager.instance.GetDefaultAlchemyTime())
			{
				SetAlchemy(false);
				bar_Alchemy_count=0;
			}
		}
	}
	/// <summary>
	/// Sets the board's alchemy flag first, because both the change clip chosen here and the
	/// resting clip chosen in PandaChange_CompleteDelegate are picked by reading it back.
	/// </summary>
	public void SetAlchemy(Boolean _isset)
	{
		BaseGame.boardcontrol.bisAlchemy = _isset;
		
		if(BaseGame.boardcontrol.bisAlchemy)
		{
			if(bar_type==Definition_DataType.BAR_TYPE.LONG)	
				bar_anim.Play("chr8_head_large_change_0");
			else
				bar_anim.Play("chr8_head_normal_change_0");
		}
		else
		{
			if(bar_type==Definition_DataType.BAR_TYPE.LONG)	
				bar_anim.Play("chr8_head_large_change_1");
			else
				bar_anim.Play("chr8_head_normal_change_1");
		}
		
		bar_anim.AnimationEventTriggered = PandaChange_EventDelegate;
		bar_anim.AnimationCompleted = PandaChange_CompleteDelegate;
	}
	void PandaChange_EventDelegate(tk2dSpriteAnimator ani, tk2dSpriteAnimationClip clip, int num)
	{
      
	}
	/// <summary>
	/// After the change clip, plays the resting head for the new phase ("_1" in alchemy, "_0" out
	/// of it) and clears both handlers.
	/// </summary>
	void PandaChange_CompleteDelegate(tk2dSpriteAnimator ani, tk2dSpriteAnimationClip clip)
	{
		if(BaseGame.boardcontrol.bisAlchemy)
		{
			if(bar_type==Definition_DataType.BAR_TYPE.LONG)	
				bar_anim.Play("chr8_head_large_1");
			else
				bar_anim.Play("chr8_head_normal_1");
		}
		else
		{
			if(bar_type==Definition_DataType.BAR_TYPE.LONG)	
				bar_anim.Play("chr8_head_large_0");
			else
				bar_anim.Play("chr8_head_normal_0");
		}
		
		bar_anim.AnimationEventTriggered = null;
		bar_anim.AnimationCompleted = null;
	}
	
}
