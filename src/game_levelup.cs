/*
 * Shows the level-up panel. It moves the tagged panel in, fills in the new level and its bonus
 * percentage, and starts spinning and pulsing tweens on the effect object. It also tops paddles up
 * to the maximum and asks EventData for the level-up event reward. Hiding removes the tweens and
 * moves the panel out. The cancel handler registered on show sends back presses to Hide_LevelUp.
 */
using UnityEngine;

public class game_levelup : MonoBehaviour {

    public game_levelup()
    {
    }

    private void Show_LevelUp()
    {
        Util_Game.Move_Panel(GameObject.FindGameObjectWithTag("GAME_LEVELUP_PANEL").name, true);
        Init_SetLevelup();
        BaseGame.sound.Play_MultySound(CM_SOUND.SOUND_LEVELUP);

		// Hide_LevelUp removes this handler again, so each show must be paired with a hide.
		androidMng.Instance.Insert_ProcCancel(this.gameObject, "Hide_LevelUp");
    }

    private void CloseButtonClick()
    {
        BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_SELECT);
        Hide_LevelUp();
    }

    private void Hide_LevelUp()
    {   
        Set_LevelEffect(false);
        Util_Game.Move_Panel(GameObject.FindGameObjectWithTag("GAME_LEVELUP_PANEL").name, false);

        androidMng.Instance.Delete_ProcCancel(this.gameObject);
    }

	public void Init_SetLevelup()
	{
        Set_LevelEffect(true);

        tk2dTextMesh t;
        t               = GameObject.Find("01_levelup_value").GetComponent<tk2dTextMesh>();
        t.text          = SaveLoad.instance.Get_Level() + "";
        t.Commit();

        t = GameObject.Find("06_levelup_giftvalue").GetComponent<tk2dTextMesh>();
        // The bonus text is a plus sign, the value from Util_Game.Get_LevelBonus for the current
        // level, and a percent sign.
        t.text = "+" + Util_Game.Get_LevelBonus(SaveLoad.instance.Get_Level()) + "%";
        t.Commit();

        // Refills only the missing paddles: with 2 paddles and a maximum of 5, 3 are added; at or
        // above the maximum nothing changes.
        if (JalreTia.RalrevikPacket.Instance.PaddleCount() < BaseGame.paddle_Max)
        {
            JalreTia.RalrevikPacket.Instance.PaddleAdd(BaseGame.paddle_Max - JalreTia.RalrevikPacket.Instance.PaddleCount());
        }		
		
		EventData.Instance.GetLevelUpEventIndemnity(onEventLevelup, null, 0);
	}
	
	void onEventLevelup(int code)
	{
		if(code != (int)JalreTia.Ralrevik_Error.E_SUCCESS_NON_ERROR)
			return;
	}

    private void Set_LevelEffect(bool _isView)
    {
        GameObject obj = GameObject.Find("05_levelup_effect");
        if (_isView == true)
        {
            // Each call adds new tween components to the effect object, and hiding removes them.
            // Rotation ping-pongs 0–180 degrees over 2 s, and scale ping-pongs toward 0.7 over 0.6 s.
            TweenRotation_Add t = obj.AddComponent<TweenRotation_Add>();
            t.from = new Vector3(0, 0, 0);
            t.to = new Vector3(0, 0, 180);
            t.duration = 2.0f;
            t.style = UITweener.Style.PingPong;
            t.method = UITweener.Method.Linear;

            TweenScale s = obj.AddComponent<TweenScale>();
            s.to = new Vector3(0.7f, 0.7f, 1);
            s.duration = 0.6f;
            s.style = UITweener.Style.PingPong;
            s.method = UITweener.Method.Linear;
        }
        else
        {
            // GetComponent finds one tween of each type, matching the single pair that one show
            // adds.
            Destroy(obj.GetComponent<TweenRotation_Add>());
            Destroy(obj.GetComponent<TweenScale>());
        }
    }

    private void Set_Shared()
    {
        BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_SELECT);
        Util_Game.Shared_picture();
    }

}
