/*
 * Shows the wave-clear banner and pays its rewards. Show_WavePanel finds the panel objects once,
 * plays the panel clip, awards score and pet gold, and slides the panel in. A wave_end event in
 * that clip hides the panel and, during a bonus stage, advances the board's bonus effect.
 * Destroy_Combopanel unhooks the event and drops the cached animator, so the next show looks the
 * objects up again.
 */
using UnityEngine;

public class wavebonus_script : MonoBehaviour
{
	private tk2dSpriteAnimator m_panel_ani;
	private tk2dSprite m_bonus_sprite;
	private UISprite m_icon_sprite;
	
	void	Start()
	{
	
	}
	
	void	Update()
	{

	}
	
	// Combopanel 초기화
	public void Init_Combopanel()
	{
		// Objects are looked up only while the animator is unset, which also keeps the event from
		// being subscribed twice.
		if(m_panel_ani == null) {
			m_panel_ani = GameObject.Find("00_wave_panel").GetComponent<tk2dSpriteAnimator>();
			m_panel_ani.AnimationEventTriggered = Delegate_WavePanelAniEvent;
			
			m_bonus_sprite = GameObject.Find("01_wave_bonus_score").GetComponent<tk2dSprite>();
			m_icon_sprite = GameObject.Find("02_wave_bonus_icon").GetComponent<UISprite>();
		}
	}
	
	public void Destroy_Combopanel()
	{
		if(m_panel_ani != null) {
			m_panel_ani.AnimationEventTriggered = null;
			m_panel_ani = null;
		}

	}
	
	public void Show_WavePanel()
	{
		Init_Combopanel();
		Set_WavePanelAction(true);
	}

	public void Set_WavePanelAction(bool _isStart)
	{
		if(_isStart == true) {
			m_panel_ani.Play("game_wave_panel");
			
			m_icon_sprite.spriteName = "hero_" + (SaveLoad.instance.selectchr + 1);
			m_icon_sprite.MakePixelPerfect();
			
			int wavelevel = BaseGame.GetPlaywavelevel();
			// Wave levels above 11 use the wave_11 sprite and score, so the bonus is capped at
			// 100000.
			if	(wavelevel > 11)	wavelevel =	11;
			m_bonus_sprite.SetSprite("wave_" + wavelevel);
			// Wave 5 gives (5-1)*10000 = 40000; with selectchr 7 and selectpet 7 it becomes 44000.
			int bonus_score = ((wavelevel - 1)) * 10000;
			
			// wormio 추가보너스(10%) 
			if	(SaveLoad.instance.selectchr == 7 && SaveLoad.instance.selectpet == 7)
			{
				bonus_score	=	bonus_score + (bonus_score	*	10	/	100);		
			}
			
			BaseGame.gamecontrol.Set_PlusGameScore(bonus_score);
			
			// Pets 1 and 2 at a level above 0 add their stat as flat score or gold, truncated to
			// an integer.
			if	(SaveLoad.instance.selectpet == 1 && SaveLoad.instance.pet_level[1] > 0)
			{
				float	stat	=	DataManager.instance.Get_PetStat(1, SaveLoad.instance.pet_level[1]);
				BaseGame.gamecontrol.Set_PlusGameScore((int)stat);																	
			}
			
			//펫 : 웨이브를 성공하면 골드 증가
			if	(SaveLoad.instance.selectpet == 2 && SaveLoad.instance.pet_level[2] > 0)
			{
				float	stat	=	DataManager.instance.Get_PetStat(2, SaveLoad.instance.pet_level[2]);
				BaseGame.gamecontrol.Set_PlusGameGold((int)stat);																	
			}
			
			Vector3[] pos	=	new Vector3[2];
			pos[0]	=	new Vector3(0, 600, 0);
			pos[1]	=	new Vector3(0, 130, 0);
			

			// This object is placed at world y 600, while the panel child tweens its local
			// position to y 130 over 0.7 seconds; the tween component removes itself when
			// finished.
			transform.position = pos [0];
	        TweenPosition tp = m_panel_ani.gameObject.AddComponent<TweenPosition>();
	        tp.from			= m_panel_ani.gameObject.transform.localPosition;
	        tp.to			= pos[1];
	        
	        tp.duration		= 0.7f;
	        tp.method		= UITweener.Method.BounceIn;
	        
	        tp.onFinished	= delegate(UITweener tween)
	        {
	            GameObject.Destroy(tween);
	        };        				
			
			
			ObjectTools.Show_ChildRenderer (gameObject, true);
			m_icon_sprite.enabled = true;
		}
		else {
			m_panel_ani.Stop();
			ObjectTools.Show_ChildRenderer(gameObject, false);
			m_icon_sprite.enabled = false;
			
			// Only in a bonus event that is also a bonus stage does hiding move BOMB to ANI1. In
			// that case ANI3 is also finished: bonus items are cleared, both flags are reset and
			// elapsedTime is restored from Old_Hp.
			if(BaseGame.boardcontrol.bisBonusEvent == true && BaseGame.boardcontrol.bisBonusStage == true) {
				if(BaseGame.boardcontrol.m_effecttype == Definition_DataType.BONUS_EFFECT.BOMB) {
					BaseGame.boardcontrol.Effect_Change_State(Definition_DataType.BONUS_EFFECT.ANI1);
				}
				
				if(BaseGame.boardcontrol.m_effecttype == Definition_DataType.BONUS_EFFECT.ANI3) {		//0722
					BaseGame.boardcontrol.Effect_Change_State(Definition_DataType.BONUS_EFFECT.ANI4);
					BaseGame.boardcontrol.Clear_BonusItem();
					
					BaseGame.boardcontrol.bisBonusEvent = false;
					BaseGame.boardcontrol.bisBonusStage = false;
					BaseGame.gamecontrol.elapsedTime = BaseGame.boardcontrol.Old_Hp;
				}			
			}
		}
	}
	
	// 애니메이션 이벤트 델리게이트들
    private void Delegate_WavePanelAniEvent( tk2dSpriteAnimator ani, tk2dSpriteAnimationClip clip, int frameNum )
    {
        switch (clip.GetFrame(frameNum).eventInfo)
        {
            case "wave_end":
                Set_WavePanelAction(false);
            break;
        }
    }
	
}
