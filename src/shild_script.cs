/*
 * Runs the worm shield power-up. While idle, the worm patrols left and right, taking one step
 * after each move clip. initShild makes it jump up by a tween and play its shield clip; only when
 * that clip ends are the collider and BaseGame.inShildTime enabled. Update counts the shield time
 * down during GAME state, shows whole seconds, flashes the worm red near the end and calls init to
 * go back to patrol, unless first-stage mode is set.
 */
using UnityEngine;

public class shild_script : MonoBehaviour
{
	private float timer=0f;
	public GameObject back;
	tk2dSpriteAnimator worm;
	private	bool bFirstStage;

	private int direction=1;
	
	private	bool bPlayShield;

	private	int	RemainTime;
	tk2dTextMesh mRemainTime;

	void	Start()
	{
		worm=GameObject.Find("worm_ani").GetComponent<tk2dSpriteAnimator>();
		collider.enabled=false;
		back.SetActive(false);
		worm.Sprite.color=new Color(1,1,1,0);

		mRemainTime=	GameObject.Find("shieldRemainTime").GetComponent<tk2dTextMesh>();
		mRemainTime.renderer.enabled	=	false;
		mRemainTime.text		=	string.Empty;
		mRemainTime.renderer.enabled	=	true;
		mRemainTime.Commit();
	}
	
	void	Update()
	{
		if	(BaseGame.game_state	!=	Definition_DataType.GAME_STATE.GAME)	return;

		if (bPlayShield)
		{
			timer	-= 	Time.deltaTime;
			// The label lags the timer: after setTime(10), a timer of 9.98 gives 9, so the label
			// shows 10 and RemainTime becomes 9; it shows 9 once the timer falls below 9.
			if	(RemainTime	!=	(int)timer)
			{
				mRemainTime.text	=	string.Empty	+	RemainTime;
				mRemainTime.renderer.enabled	=	true;
				mRemainTime.Commit();
				RemainTime	=	(int)timer;
			}

			// While in first stage the countdown keeps running, but neither flashing nor expiry
			// happens.
			if (!bFirstStage)
			{
				// Below 2.7 seconds the worm switches between a red tint and white every 0.3
				// seconds; at 0 it turns white and init ends the shield.
				if (timer <= 0)
				{
					back.SetActive(false);
					worm.Sprite.color=new Color(1,1,1,1);
					init();
				}
				else	if (timer <  0.3f) worm.Sprite.color=new Color(1,0.5f,0.5f,1);
				else	if (timer <  0.6f) worm.Sprite.color=new Color(1,1,1,1);
				else	if (timer <  0.9f) worm.Sprite.color=new Color(1,0.5f,0.5f,1);
				else	if (timer <  1.2f) worm.Sprite.color=new Color(1,1,1,1);
				else	if (timer <  1.5f) worm.Sprite.color=new Color(1,0.5f,0.5f,1);
				else	if (timer <  1.8f) worm.Sprite.color=new Color(1,1,1,1);
				else	if (timer <  2.1f) worm.Sprite.color=new Color(1,0.5f,0.5f,1);
				else	if (timer <  2.4f) worm.Sprite.color=new Color(1,1,1,1);
				else	if (timer <  2.7f) worm.Sprite.color=new Color(1,0.5f,0.5f,1);
				else	worm.Sprite.color=new Color(1,1,1,1);
			}
		}
	}

	void    init()
	{
		mRemainTime.renderer.enabled	=	false;
		bPlayShield			=	false;
		BaseGame.inShildTime=false;
		
		worm.transform.localPosition=new Vector3(0,-1.771769f,0.1f);
		worm.Sprite.color=new Color(1,1,1,1);
		collider.enabled=false;
		
		worm.AnimationCompleted = wormAni_CompleteDelegate;
		// Without useShild the worm object is deactivated instead of patrolling.
		if(BaseGame.useShild==false){
			GameObject go=GameObject.Find("worm_ani");
			go.SetActive(false);
		}else{
			worm.Play("worm_move");	       //0632
		}
	}
	
	void    initShild()
	{
		worm.Play("worm_jump");		//0616
		
		GameObject go=GameObject.Find("worm_ani");
		TweenPosition pos=go.AddComponent<TweenPosition>();
		pos.from=go.transform.localPosition;
		pos.to=new Vector3(0,0.6f,0.1f);
		
		pos.duration=0.3f;
		pos.method=UITweener.Method.Linear;
		pos.onFinished= delegate(UITweener tween)
		{
			Complete_WormMove();
			GameObject.Destroy(tween);
		};		

		int		addSec	=	10;
		// The shield lasts 10 seconds, or 14 with selectchr 6 and selectpet 17.
		if (SaveLoad.instance.selectchr == 6 && SaveLoad.instance.selectpet == 17) addSec	=	addSec + 4;

		setTime(addSec);
		
		bPlayShield=true;
	}

	void    resetShild()    //0632
	{
		timer=0;
		collider.enabled=false;
		init();
	}

	void    Complete_WormMove()     //0611
	{
		BaseGame.sound.Play_MultySound(CM_SOUND.SFX_INCHWORM);

		worm.AnimationCompleted = shild_init;
		worm.Play("worm_shild");		//0616
	}
	
	void    initAni()
	{
	}

	private void wormAni_CompleteDelegate( tk2dSpriteAnimator ani, tk2dSpriteAnimationClip clip)
	{
		if (direction == 1)
			worm.transform.localPosition=new Vector3(worm.transform.localPosition.x-0.062f,worm.transform.localPosition.y,worm.transform.localPosition.z);
		else
			worm.transform.localPosition=new Vector3(worm.transform.localPosition.x+0.062f,worm.transform.localPosition.y,worm.transform.localPosition.z);

		worm.Play("worm_move");		//0632	
		worm.AnimationCompleted = wormAni_CompleteDelegate;

		// Each completed move clip shifts the worm 0.062 units; once it passes x -0.28 or 0.35 it
		// turns around by flipping its x scale.
		if (worm.transform.localPosition.x<-0.28)
		{
			direction=-1;
			worm.transform.localScale=new Vector3(-1,1,1);
		}
		if (worm.transform.localPosition.x>0.35)
		{
			direction=1;
			worm.transform.localScale=new Vector3(1,1,1);
		}
	}

	private void shild_init( tk2dSpriteAnimator ani, tk2dSpriteAnimationClip clip)
	{
		BaseGame.inShildTime=true;
		collider.enabled=true;
		worm.Sprite.color=new Color(1,1,1,1);
	}

	void	setTime(int t)
	{
		// Only extends the shield: a time shorter than what is left is ignored.
		if	(RemainTime	<	t)
		{
			timer=t;
			RemainTime	=	t;
		}
	}

	void	SetFirstStage(bool _isFirst)
	{
		// When the flag was already set, the timer is raised to at least 3 seconds, which covers
		// the whole 2.7-second flash sequence.
		if (bFirstStage)
			if	(timer	< 3)	timer=3;
		
		bFirstStage=_isFirst;
	}
}
