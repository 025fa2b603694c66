/*
 * Runs the loading screen before a game starts. The first Set_NextStep call sends the item-use
 * request, records the target step and start time, starts a looping spin on the loading bar and
 * picks a random loading picture. Later calls are ignored while a step is pending. Update waits
 * until nextDelayTime seconds have passed and the UseItems callback has reported success, then
 * Process_NextStep acts and clears the state.
 */
using UnityEngine;
using 	Definition_DataType;

public class menu_loading : MonoBehaviour {
	GameObject mGameController;

	public GameObject		loading_img;
	MENU_STATE		nextstep;
	float			startTime;
	
	public tk2dSprite load_sprite;

	bool connected = false;

	float nextDelayTime = 1f;
	void Start () {
		mGameController = GameObject.FindGameObjectWithTag("GameController");
		BaseGame.menuloading = GetComponent<menu_loading>();
	}

	void UseItems(int resultcode){
		if(resultcode != (int)JalreTia.Ralrevik_Error.E_SUCCESS_NON_ERROR){
			return;
		}

		connected = true;
	}
	public void Init_Value()
	{
		nextstep = MENU_STATE.NULL;
	}
	public void Set_NextStep(MENU_STATE _step)
	{
		if(loading_img == null){
			// Looks both objects up by name only when the inspector left loading_img unset.
			loading_img = GameObject.Find("02_loading_bar");
			load_sprite =GameObject.Find("01_loading_img").GetComponent<tk2dSprite>();
		}

		if(nextstep == MENU_STATE.NULL){
			//reqUseItem 패킷 전송
			ItemMenu itemMenu = new ItemMenu();
			itemMenu.UseItems(
				UseItems
				, null
				, SaveLoad.instance.shopitem_buy[0]
				, SaveLoad.instance.shopitem_buy[3]
				, SaveLoad.instance.shopitem_buy[2]
				, SaveLoad.instance.shopitem_buy[1]
				, SaveLoad.instance.shopitem_buy[6]
				, SaveLoad.instance.shopitem_buy[7]
			);

			nextstep = _step;
			startTime = Time.time;
			
			// Time.time is scaled by timeScale, so a scale of 0 would keep the delay in Update
			// from ever elapsing.
			Time.timeScale = 1f;

			if(loading_img.GetComponent<TweenRotation_Add>() == null){
				TweenRotation_Add tweenRotation = loading_img.AddComponent<TweenRotation_Add>();
				tweenRotation.from = new Vector3(0, 0, 0);
				tweenRotation.to = new Vector3(0, 0, 359);
				tweenRotation.duration = 1.0f;
				tweenRotation.style = UITweener.Style.Loop;
				tweenRotation.method = UITweener.Method.Linear;
			}
			
			// The first term gives 0, 4 or 8 and the second 1 to 4, because the upper bound is
			// exclusive, so rnd runs 1 to 12. For example, 57 % 3 = 0 and a roll of 3 gives
			// loading_3.
			int rnd = Random.Range(0, 100) % 3 * 4 + Random.Range(1, 5);

			load_sprite.SetSprite("loading_" + rnd);

			Util_Game.Move_Panel( gameObject.name , true );
		}
	}

	void Update () {
	
		if((nextstep != MENU_STATE.NULL) && ((Time.time - startTime) > nextDelayTime) && connected){
			Process_NextStep();
		}
	}
	void Process_NextStep()
	{
		switch(nextstep)
		{
			case MENU_STATE.GAME:
				mGameController.SendMessage("ChangeMode", new ChangeModeOption(ChangeModeOption.MAIN_MODE.MODE_GAME, ChangeModeOption.SUB_MODE.NULL) );
				break;
		}
		// Back to NULL so the next Set_NextStep call is accepted, and the next load waits for its
		// own booster reply. Any step other than GAME is dropped without action.
		connected = false;
		Init_Value();
	}
}
