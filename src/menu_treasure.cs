/*
 * Runs the treasure map screen and its box lottery. Init finds the game controller and registers
 * Set_Mainmenu for the back key, so it must run before the screen can close. Set_Treasure_Lottery
 * spends one map, opens the lottery and rolls filler contents. Tapping a box locks selection,
 * starts a shake loop and asks the server for the prize. The result arrives in
 * callBackTreasureSelected, and the shake ends only after at least seven steps and a valid answer.
 * Then a chain of tween and animation callbacks opens the box, reveals the item and calls
 * Treasure_Prize. Confirming the prize clears the lock and arms an interstitial for the next
 * return to the main menu.
 */
using UnityEngine;

public class menu_treasure : MonoBehaviour
{
	public UILabel treasurePoint;
	
	//Treasure Images
	private GameObject 		mGameController;
	
	private UISprite		treasure_img;
	
	private tk2dButton 		treasure_btn;
	
	public UISprite	treasure_ex1;
	public UISprite treasure_ex2;
	public UISprite treasure_ex3;
	
	public UILabel treasure_map_count;
	
	public UISprite	treasure_progress;
	
	//BoxMotion
	private bool	m_bBoxSelect = false;
	/// <summary>
	/// Counts shake tweens started since the box was tapped. Even values tilt right and odd values
	/// tilt left.
	/// </summary>
	private int 	m_nBox_state = 0;
	/// <summary>
	/// Set by callBackTreasureSelected on a valid answer, which lets the shake loop end.
	/// </summary>
	private bool 	m_bTreasureConnect = false;
	/// <summary>
	/// Result code from the server. It is used as the item sprite number and to choose the prize
	/// amount sprite.
	/// </summary>
	private int		m_nTreasureSelected;
	
	/// <summary>
	/// Set when a prize is confirmed. Set_Mainmenu shows one interstitial and clears it.
	/// </summary>
	bool		   isAdmobView;

	// Use this for initialization
	void Start ()
	{
		m_bBoxSelect = false;
	}

	// Update is called once per frame
	void Update ()
	{
		
	}
	
	void Show_Interstitial()
	{
		Singleton<AdmobManager>.Instance.interstitialShow();
	}
	

	private void CloseButtonClick()
	{
		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_SELECT);
		
		Set_Mainmenu ();
	}

	/// <summary>
	/// Hides both treasure panels and sends ChangeMode to the controller found in Init. If Init has
	/// not run, mGameController is still null.
	/// </summary>
	private void Set_Mainmenu ()
	{
		Util_Game.Move_Panel (this.name, false);
		
		Util_Game.Move_Panel("02_treasure_map",false);
		
		mGameController.SendMessage("ChangeMode",(new ChangeModeOption(ChangeModeOption.MAIN_MODE.MODE_TITLE,ChangeModeOption.SUB_MODE.SUBMODE_MAINMENU)));
		
		androidMng.Instance.Delete_ProcCancel ();
		
		if(isAdmobView == true)
		{
			isAdmobView = false;
			Singleton<AdmobManager>.Instance.interstitialShow();
		}
	}

	/// <summary>
	/// Must run before Set_Mainmenu, which needs mGameController.
	/// </summary>
	public void Init ()
	{
		mGameController = GameObject.FindGameObjectWithTag("GameController");
		
		androidMng.Instance.Insert_ProcCancel (this.gameObject, "Set_Mainmenu");
	}
	
	public void Show_Treasure()
	{
		Init_Treasure();
		
		Util_Game.Move_Panel(this.name, true);
		
		Util_Game.Move_Panel("02_treasure_map", true);
	}
	
	private void Ignore_CancelMessage_for_Treasure_Lottery()
	{}
	
	private void Show_Treasure_Lottery ()
	{
		Init_Treasure_Lottery();
		
		GameObject treasure_lottery = GameObject.Find("03_treasure_lottery");
		treasure_lottery.GetComponent<Popup_basic>().Show();
	}
	
	/// <summary>
	/// Holds five values from 0 to 2. Exception_Treasure_Open reads entries 0 to 2, one per box.
	/// </summary>
	private int[]  random_index = new int[5];
	/// <summary>
	/// Stays -1 until a box is tapped, then 1 to 3. It builds object names such as
	/// "2_treasure_box_btn".
	/// </summary>
	private int   nSelect_index = -1;
	
	private void Hide_Treasure_Lottery ()
	{
		

	}
	
	/// <summary>
	/// TargetObject and TargetFunctionName make the prize popup call Treasure_Prize_Confirm on this
	/// object.
	/// </summary>
	private void Show_Treasure_Result ()
	{
		androidMng.Instance.Delete_ProcCancel ();
	
		GameObject treasure_result = GameObject.Find ("10_treasure_prize");
		treasure_result.GetComponent<Popup_basic>().Show();
		treasure_result.GetComponent<Popup_basic>().TargetObject = this.gameObject;
		treasure_result.GetComponent<Popup_basic>().TargetFunctionName = "Treasure_Prize_Confirm";
	}
	
	/// <summary>
	/// Clearing the lock lets the next lottery accept a box tap.
	/// </summary>
	private void Treasure_Prize_Confirm()
	{
		m_bBoxSelect = false;
		
		isAdmobView = true;
		Hide_Treasure_Result ();
	}

	private void Hide_Treasure_Result ()
	{
		Util_Game.Move_Panel ("10_treasure_prize", false);
		Util_Game.Move_Panel ("03_treasure_lottery", false);
		Init_Treasure ();
	}

	/// <summary>
	/// Localizes the three map texts and the draw button with English fallback. It then shows the
	/// map count as "+N" and the points as "N/100". The points are cast to float before dividing,
	/// so 40 points fill 0.4 of the bar instead of 0. Finally it notifies the GAME_MAIN object.
	/// </summary>
	private void Init_Treasure ()
	{
		//txt
		UIAtlas.Sprite temp = null;
		
		treasure_ex1.spriteName = "map_point_1_"+SaveLoad.instance.Get_LangName();
		temp = treasure_ex1.atlas.GetSprite(treasure_ex1.spriteName);
		if(temp == null)
		{
			treasure_ex1.spriteName = "map_point_1_en";
		}
		treasure_ex1.MakePixelPerfect();
		
		
		 temp = null;
		treasure_ex2.spriteName = "map_point_2_"+SaveLoad.instance.Get_LangName();
		temp = treasure_ex2.atlas.GetSprite(treasure_ex2.spriteName);
		if(temp == null)
		{
			treasure_ex2.spriteName = "map_point_2_en";
		}
		treasure_ex2.MakePixelPerfect();
		
		 temp = null;
		treasure_ex3.spriteName = "map_point_3_"+SaveLoad.instance.Get_LangName();
		temp = treasure_ex3.atlas.GetSprite(treasure_ex3.spriteName);
		if(temp == null)
		{
			treasure_ex3.spriteName = "map_point_3_en";
		}
		treasure_ex3.MakePixelPerfect();
		
		
		treasure_map_count.text = "+"+SaveLoad.instance.treasure_count.ToString();
		
		temp = null;
		UISprite	but_treaure_txt = GameObject.Find("09_treasure_lottery_txt").GetComponent<UISprite>();
		but_treaure_txt.spriteName = "txt_but_draw_"+SaveLoad.instance.Get_LangName();
		
		temp = but_treaure_txt.atlas.GetSprite(but_treaure_txt.spriteName);
		if(temp == null)
		{
			but_treaure_txt.spriteName = "txt_but_draw_en";
		}
		but_treaure_txt.MakePixelPerfect();
		
		treasurePoint.text = SaveLoad.instance.treasure_point.ToString()+"/100";
		treasure_progress.fillAmount = (float)SaveLoad.instance.treasure_point/100;	

		GameObject.FindGameObjectWithTag("GAME_MAIN").SendMessage ("Update_TreasurePoint");
	}

	/// <summary>
	/// Puts the title and all three boxes, named 1 to 3, back into their closed state with items
	/// hidden.
	/// </summary>
	private void Init_Treasure_Lottery ()
	{
		tk2dSpriteAnimator title = GameObject.Find("02_treasure_box_Title").GetComponent<tk2dSpriteAnimator>();
		title.renderer.enabled = true;
		title.Sprite.SetSprite("select_2");
		
		for(int i=1; i<4; i++)
		{
			tk2dSpriteAnimator box_btn = GameObject.Find(i+"_treasure_box_btn").GetComponent<tk2dSpriteAnimator>() ;
			
			box_btn.transform.localScale = new Vector3(1, 1, 1);
			box_btn.transform.localRotation = Quaternion.identity;
			
			MeshRenderer treasure_item 			= GameObject.Find(i+"_treasure_item").GetComponent<MeshRenderer> ();
			MeshRenderer treasure_select_item	= GameObject.Find(i+"_treasure_selected_item").GetComponent<MeshRenderer> ();
			treasure_item.enabled 			= false;
			treasure_select_item.enabled 	= false;
			
			box_btn.Play("box_selected_1");
		}
	}

	/// <summary>
	/// With no maps left, only the sound plays. Otherwise it opens the lottery, spends one map and
	/// rolls the contents; the second check always passes once the first has not returned.
	/// </summary>
	private void Set_Treasure_Lottery ()
	{
		BaseGame.sound.Play_OneShot (CM_SOUND.SOUND_SELECT);
		if(SaveLoad.instance.treasure_count <= 0)
		{
			
			return;	
		}
		
		if(SaveLoad.instance.treasure_count > 0) 
		{
			Show_Treasure_Lottery ();
			SaveLoad.instance.treasure_count--;
			
			Treasure_Lottery_Calculate();
		}	
	}
	
	/// <summary>
	/// Random.Range(0,100) gives 0 to 99, and %3 maps that to 0, 1 or 2. Adding one later gives
	/// sprites box_item_1_2 to box_item_3_2.
	/// </summary>
	private void Treasure_Lottery_Calculate ()
	{
		Init_Treasure_Lottery();
		
		for(int i=0; i<5; i++)
		{
			random_index[i] = Random.Range(0,100)%3;
		}
	}

	private void Set_Treasure_Box1 ()
	{
		BaseGame.sound.Play_OneShot (CM_SOUND.SOUND_ITEMSELECT);
		Set_Open_Box (1);
	}

	private void Set_Treasure_Box2 ()
	{
		BaseGame.sound.Play_OneShot (CM_SOUND.SOUND_ITEMSELECT);
		Set_Open_Box (2);
	}

	private void Set_Treasure_Box3 ()
	{
		BaseGame.sound.Play_OneShot (CM_SOUND.SOUND_ITEMSELECT);
		Set_Open_Box (3);
	}

	/// <summary>
	/// The lock blocks taps on other boxes while one is opening. It is set before Box_Shake_Update,
	/// which returns at once when the lock is false. The counters are reset so the loop waits for a
	/// fresh answer. The server request goes out after the first tween starts, so the answer can
	/// arrive at any point in the loop.
	/// </summary>
	private void Set_Open_Box (int index)
	{
		if (m_bBoxSelect) {
			return;
		}
		m_bBoxSelect = true;
		
		
		nSelect_index = index;
		
		tk2dSpriteAnimator title=	GameObject.Find ("02_treasure_box_Title").GetComponent<tk2dSpriteAnimator> ();
		
		title.Play ();
		// The title plays once and is then hidden by this delegate.
		title.AnimationCompleted = SelectTitleAni_CompleteDelegate;
		
		m_nBox_state 		= 0;
		m_bTreasureConnect	= false;
		
		Box_Shake_Update();
		
		TreasureSelect request = new TreasureSelect();
		request.GetTreasure(callBackTreasureSelected, null);
	}

	private void Exception_Treasure_Open()
	{
		for(int i=1; i<4; i++)
		{
			if(nSelect_index != i)
			{
				GameObject		box_btn 	= GameObject.Find(i+"_treasure_box_btn");
				
				tk2dSpriteAnimator animSprite = box_btn.GetComponent<tk2dSpriteAnimator>() ;
				animSprite.Play("box_selected_0");
				
				tk2dSprite item = GameObject.Find(i+"_treasure_item").GetComponent<tk2dSprite>();
				item.renderer.enabled = true;
				
				item.SetSprite("box_item_"+(random_index[i-1] + 1 ) +"_2");
			}
		}
	}
	
	/// <summary>
	/// Maps the result code to the amount sprite: 1 gives box_price_1, 2 gives box_price_5, 3 gives
	/// box_price_6, and any other code gives box_price_7. Codes above 3 also shift the item and
	/// number right, to x -50 and 50 instead of -120 and -50. It then refreshes the top bar and
	/// saves.
	/// </summary>
	private void Treasure_Prize()
	{
		Show_Treasure_Result();
		
		tk2dSprite item = GameObject.Find("04_tresaure_prize_item").GetComponent<tk2dSprite>();
		item.SetSprite ("box_item_"+ m_nTreasureSelected+"_2");
		
		tk2dSprite item_num = GameObject.Find("04_tresaure_prize_item_num").GetComponent<tk2dSprite>();
		
		if(m_nTreasureSelected == 1)
		{
			item_num.SetSprite ("box_price_1");
		}else if(m_nTreasureSelected == 2) {
			item_num.SetSprite ("box_price_5");
		}else if(m_nTreasureSelected == 3) 
		{
			item_num.SetSprite ("box_price_6");
		}else {
			item_num.SetSprite ("box_price_7");
		}
		
		if(m_nTreasureSelected > 3)
		{
			item.transform.localPosition = new Vector3(-50,item.transform.localPosition.y, item.transform.localPosition.z);
			item_num.transform.localPosition = new Vector3(50,item_num.transform.localPosition.y, item_num.transform.localPosition.z);
		}else {
			item.transform.localPosition = new Vector3(-120,item.transform.localPosition.y, item.transform.localPosition.z);
			item_num.transform.localPosition = new Vector3(-50,item_num.transform.localPosition.y, item_num.transform.localPosition.z);
		}
		
		GameObject.Find("100_Top_Panel(Clone)").SendMessage("Init_SetTop");
				
		SaveLoad.instance.Save_Data();
	}

	void SelectTitleAni_CompleteDelegate(tk2dSpriteAnimator ani, tk2dSpriteAnimationClip clip)
	{
		ani.Stop ();
		ani.renderer.enabled = false;
	}

	void callBackTreasureSelected(int resultcode)
	{
		// Result codes outside 0 to 1000 are errors and the server took no points: the map comes
		// back, the lottery closes, and the shake stops as no box is selected any more.
		if(resultcode < 0 || 1000 <resultcode)
		{
			SaveLoad.instance.treasure_count++;
			m_bBoxSelect = false;
			androidMng.Instance.Delete_ProcCancel(GameObject.Find("03_treasure_lottery"));
			Hide_Treasure_Result();
			return;	
		}
		
		// From here the shake loop may stop at its next step once more than six tweens have
		// started.
		m_bTreasureConnect = true;
		m_nTreasureSelected = resultcode;
	}
	
	
	// Treasure Handling
	private void Box_Shake_Update()
	{	
		// Stops the loop when the lock was cleared, as the error path in callBackTreasureSelected
		// does.
		if(!m_bBoxSelect) return;
		// Each step is a 0.3 second tween. For example, an answer that arrives after 1 second,
		// while m_nBox_state is 4, still lets the loop run until seven tweens have started. The
		// end then comes after about 2.1 seconds of shaking.
		if(m_nBox_state> 6 && m_bTreasureConnect)
		{
			
			Box_Shake_End();	
		}else {
		
			
			switch(m_nBox_state%2)
			{
				case 0:
					Box_ShakeRight();
					break;
				case 1:
					Box_ShakeLeft();
					break;
			}
		}
	}
	
	private void Box_ShakeRight()
	{
		GameObject treasure_box = GameObject.Find(nSelect_index+"_treasure_box_btn");
		
		// A new TweenRotation is added for every step and destroyed when it finishes. Its
		// onFinished callback drives the next step of the loop.
		TweenRotation rotation		=	treasure_box.AddComponent<TweenRotation>();
		
		rotation.to = new Vector3(0,0,-10);
		rotation.duration = 0.3f;
		rotation.method = UITweener.Method.Linear;
		
		rotation.onFinished = delegate(UITweener tween) {
			Box_Shake_Update ();
			GameObject.Destroy (tween);
		};
		
		m_nBox_state++;
	}
	
	private void Box_ShakeLeft()
	{
		GameObject treasure_box = GameObject.Find(nSelect_index+"_treasure_box_btn");
		
		TweenRotation rotation		=	treasure_box.AddComponent<TweenRotation>();
		
		rotation.to = new Vector3(0,0,10);
		rotation.duration = 0.3f;
		rotation.method = UITweener.Method.Linear;
		
		rotation.onFinished = delegate(UITweener tween) {
			Box_Shake_Update ();
			GameObject.Destroy (tween);
		};
		
		m_nBox_state++;
	}
	
	/// <summary>
	/// Turns the box back upright, then continues to Show_Box_Open.
	/// </summary>
	private void Box_Shake_End()
	{
		GameObject treasure_box = GameObject.Find(nSelect_index+"_treasure_box_btn");
		
		TweenRotation rotation		=	treasure_box.AddComponent<TweenRotation>();
		
		rotation.to = new Vector3(0,0,0);
		rotation.duration = 0.3f;
		rotation.method = UITweener.Method.Linear;
		
		rotation.onFinished = delegate(UITweener tween) {
			Show_Box_Open ();
			GameObject.Destroy (tween);
		};
	}
	
	/// <summary>
	/// Grows the box to 1.3 times its size with a bounce after a half-second delay, then runs
	/// Show_Light.
	/// </summary>
	private void Show_Box_Open()
	{
		GameObject treasure_box = GameObject.Find(nSelect_index+"_treasure_box_btn");
		TweenScale scale		=	treasure_box.AddComponent<TweenScale>();

		scale.to 		= new Vector3(1.3f,1.3f, 1);
		scale.duration 	= 0.75f;
		scale.delay 	= 0.5f;
		scale.method 	= UITweener.Method.BounceIn;
		
		scale.onFinished = delegate(UITweener tween) {
			Show_Light ();
			GameObject.Destroy (tween);
		};
	}
	
	/// <summary>
	/// Plays the open clip on the chosen box and starts its light effect. The effect's completion
	/// delegate carries the sequence on.
	/// </summary>
	private void Show_Light()
	{
		GameObject box_btn = GameObject.Find(nSelect_index+"_treasure_box_btn");
		tk2dAnimatedSprite  animSprite= box_btn.GetComponent<tk2dAnimatedSprite>();
		animSprite.Play("box_selected_4");
		
		GameObject treasure_effect = GameObject.Find(nSelect_index+"_treasure_box_btn_effect");
		
		tk2dAnimatedSprite effect = treasure_effect.GetComponent<tk2dAnimatedSprite>();
		effect.renderer.enabled = true;
		
		effect.animationCompleteDelegate = BoxEffect_CompleteDelegate;
		effect.Play ();
	}
	
	/// <summary>
	/// Removing the delegate keeps a later play of the same effect from repeating the reveal. It
	/// shows the chosen item and plays the box sound. Treasure_Prize follows 0.7 seconds later,
	/// invoked by name.
	/// </summary>
	private void BoxEffect_CompleteDelegate(tk2dAnimatedSprite sprite, int clipId)
	{
		sprite.Stop ();
		sprite.renderer.enabled = false;
		sprite.animationCompleteDelegate = null;
		
		tk2dBaseSprite item = GameObject.Find(nSelect_index+"_treasure_selected_item").GetComponent<tk2dBaseSprite>();
		item.renderer.enabled = true;
		item.SetSprite ("box_item_"+ m_nTreasureSelected+"_1");
		
		BaseGame.sound.Play_MultySound(CM_SOUND.SOUND_TREASUREBOX);
		
		Invoke ("Treasure_Prize", 0.7f);
	}
}
