/*
 * Drives the pet show-time gauge. showtimeProgressStart fills the slider and starts a countdown.
 * While play is running, Update drains it by elapsed game time. When it empties, the progress bar
 * hides and the mover_pet renderer comes back. For pet 17, the gauge also swaps the mover_pet
 * renderer for a separate looping animation while it runs.
 */
using UnityEngine;

public class showtimebtn_script : MonoBehaviour
{
	public UISprite showtime_slider;		// 스프라이트
	public GameObject progressbar;
	
	/// <summary>
	/// The count starts at 1 and the maximum at 50 until showtimeProgressStart resets them.
	/// </summary>
	private float   bar_showtime_count= 1.0f;
	private float   bar_showtime_Maxcount= 50.0f;
		
	private	int		m_pet;
	tk2dSpriteAnimator	ani_pet;
	
	void Start()
	{
		if (showtime_slider == null)
		{
			showtime_slider = GetComponent<UISprite>();
		}
		
		showtime_slider.fillAmount = 0;
		progressbar.SetActive(false);

		m_pet=SaveLoad.instance.selectpet;
		
		if (ani_pet	==	null)	ani_pet=	GameObject.Find("mover_pet").transform.Find("moverpet_animation").gameObject.GetComponent<tk2dSpriteAnimator>();
	}
	
	void Update()
	{
		if(BaseGame.game_state != Definition_DataType.GAME_STATE.GAME) {    //0610
			return;
		}

		if	(BaseGame.isPause)	return;

		// 보너스 이펙트 일때 종료
		if ( BaseGame.boardcontrol.isBonusEffect==true ) 	return;
		if ( BaseGame.boardcontrol.bisBonusEvent==true ) 	return;
		
		// The gauge only advances while this object's renderer is on.
		if(GetComponent<Renderer>().enabled==false)
			return;

		
		bar_showtime_count += Time.deltaTime;								// 현재 게임시간을 증가
		// fillAmount falls linearly: with a maximum of 50, it reads 0.5 after 25 seconds.
		showtime_slider.fillAmount =	1F-  bar_showtime_count / bar_showtime_Maxcount;
		
		if (showtime_slider.fillAmount == 0)
		{
			progressbar.SetActive(false);
			
			if (m_pet == 17)
			{
				ani_pet.Stop();
				ani_pet.GetComponent<Renderer>().enabled	=	false;
			}
			
			{
			GameObject go=  	GameObject.Find("mover_pet");
			go.GetComponent<Renderer>().enabled=true;
			}
		}
		else
		if (progressbar.activeSelf)	StartPetAni();
	}

	void	OnDisable()
	{
		progressbar.SetActive(false);
	}
	
	
	public void showtimeProgressStart()
	{
		if	(m_pet == 17)
		{
			// For pet 17 the duration is 50 minus the pet stat, then cut by 20% for selectchr 2: a
			// stat of 10 gives 40, then 32 seconds.
			bar_showtime_Maxcount	=	50.0f	-	DataManager.instance.Get_PetStat(m_pet, SaveLoad.instance.pet_level[m_pet]);
			if	(SaveLoad.instance.selectchr == 2)	bar_showtime_Maxcount	-=	bar_showtime_Maxcount	*	20	/	100;
		}
		
		showtime_slider.fillAmount = 1; 
		bar_showtime_count 	= 0;
		progressbar.SetActive(true);
	}
	
	void	StartPetAni()
	{
		if	(m_pet != 17)	return;
		GameObject go=  	GameObject.Find("mover_pet");
		if	(go.GetComponent<Renderer>().enabled==false)	return;

		go.GetComponent<Renderer>().enabled	=	false;

		if	(ani_pet	==	null)	ani_pet=	GameObject.Find("mover_pet").transform.Find("moverpet_animation").gameObject.GetComponent<tk2dSpriteAnimator>();
		if	(ani_pet.IsPlaying("pet_18_ani"))	return;

		ani_pet.Play("pet_18_ani");
		ani_pet.GetComponent<Renderer>().enabled	=	true;
		ani_pet.transform.localPosition	=	new Vector3(5,0,ani_pet.transform.localPosition.z);
	}

	public	void	Show(bool _isView)
	{
		// Show can only hide the bar; showing it is left to showtimeProgressStart.
		if	(!_isView)	progressbar.SetActive(_isView);
	}
}
