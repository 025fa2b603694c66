/*
 * Shows the detail and level-up window for one hero: current and next-level HP and skill values,
 * level slider, grade, name, partner pet, and a buy, level-up or maxed state. Show(int) records
 * the hero index and level, then builds the view. Update then polls that hero's purchase state and
 * saved level and rebuilds the view when either changes. The buy and level-up buttons forward the
 * hero index to the object tagged GAME_HERO_PANEL, and Close undoes the registration that Show
 * makes with androidMng.
 */
using UnityEngine;

public class Hero_Detail_Info : MonoBehaviour {
	public UISprite _herosprite;
	public UISprite _heroMainSkill_Icon;
	public UISprite _gradesprite;
	public UISprite _nameTxtSpr;
	public UISprite _levelslider;
	public UISprite _friendspet;
	public UISprite _skillicon1, _skillicon2;
	public tk2dTextMesh _hpvalue1text, _hpvalue2text, _leveltext, _skillvalue1text, _skillvalue2text;
	public UILabel _levelupprice, _buyprice;
	public UISprite _buy_Icon;
	public GameObject _buyButton, _levelupButton, _levelupDone, _levelupNextHP, _levelupNextSKILL ;

	/// <summary>
	/// Hero_index stays -1 until Show(int) sets it, which keeps Update idle; pre_state and
	/// preHero_level hold the values the view was last built from.
	/// </summary>
	int Hero_index = -1;
	int pre_state = 0;
	int preHero_level = -1;
	
	void Start () 
	{
	}

	void Update () 
	{
		if (Hero_index < 0) return;
		
		// pre_state is refreshed inside SetInfo, so a purchase triggers one rebuild; the level
		// check below stores the new level first because SetInfo reads preHero_level.
		if (pre_state != SaveLoad.instance.chr_buy[Hero_index])
		{
			SetInfo();
			return;
		}

		if (preHero_level != SaveLoad.instance.chr_level[Hero_index])
		{
			preHero_level = SaveLoad.instance.chr_level[Hero_index];
			SetInfo();
			return;
		}
	}

	public void SetInfo()
	{
        _leveltext.text = preHero_level.ToString();
        _leveltext.Commit();
		// Uses the same fill fractions per level as the list rows; levels outside 1 to 8 keep the
		// previous fill.
		if (preHero_level == 1)
			_levelslider.fillAmount = 0.13f;
		else if (preHero_level == 2)
			_levelslider.fillAmount = 0.26f;
		else if (preHero_level == 3)
			_levelslider.fillAmount = 0.38f;
		else if (preHero_level == 4)
			_levelslider.fillAmount = 0.5f;
		else if (preHero_level == 5)
			_levelslider.fillAmount = 0.63f;
		else if (preHero_level == 6)
			_levelslider.fillAmount = 0.76f;
		else if (preHero_level == 7)
			_levelslider.fillAmount = 0.89f;
		else if (preHero_level == 8)
			_levelslider.fillAmount = 1f;

		// Hero 0 never shows the next skill value, and the owned branch below applies the same
		// rule.
		if (Hero_index == 0) _levelupNextSKILL.SetActive(false);
		else _levelupNextSKILL.SetActive(true);
		_skillvalue1text.text = heroMainSkillValue(preHero_level);
        _hpvalue1text.text = DataManager.instance.Get_CharHP(Hero_index, preHero_level).ToString() + "";
        pre_state = SaveLoad.instance.chr_buy[Hero_index];
		switch(pre_state)
		{
		case 0:
			_buyButton.SetActive(true);
			_levelupButton.SetActive(false);
			_levelupDone.SetActive(false);
			_levelupNextHP.SetActive(false);
			_levelupNextSKILL.SetActive(false);

			// Hero index 6 is priced in gold with a coin icon, while every other unowned hero is
			// priced in ruby.
			if (Hero_index == 6)
			{
				_buy_Icon.spriteName = "coin_sm_1";
				_buyprice.text = string.Format("{0:#,#}", DataManager.instance.Get_CharPrice_gold(Hero_index));
			}
			else
			{
				_buy_Icon.spriteName = "ruby_sm_1";
				_buyprice.text = string.Format("{0:#,#}", DataManager.instance.Get_CharPrice(Hero_index));
			}

			break;
		case 1:
			_buyButton.SetActive(false);
			// Above level 7, that is at level 8, the window shows the done mark instead of a
			// level-up price. Otherwise the second HP and skill texts preview the next level, so
			// level 3 previews level 4.
			if (preHero_level > 7)
			{
				_levelupButton.SetActive(false);
				_levelupDone.SetActive(true);
				_levelupNextHP.SetActive(false);
				_levelupNextSKILL.SetActive(false);
			}
			else
			{
                _levelupprice.text = string.Format("{0:#,#}", DataManager.instance.Get_CharLevelUpPrice(Hero_index));
				_levelupNextHP.SetActive(true);
				_levelupNextSKILL.SetActive(Hero_index != 0);
				_levelupButton.SetActive(true);
        
				_levelupDone.SetActive(false); 
				_skillvalue2text.text = heroMainSkillValue(preHero_level + 1);
				_hpvalue2text.text = DataManager.instance.Get_CharHP(Hero_index, preHero_level + 1).ToString() + "";
			}
			break;
		}

		_skillicon1.spriteName = DataManager.instance.Get_heroSkillicon( Hero_index);
		_skillicon1.MakePixelPerfect();
		_skillicon2.spriteName = DataManager.instance.Get_heroSkillicon(Hero_index);
		_skillicon2.MakePixelPerfect();

		// tk2dTextMesh applies new text only on Commit, so every text set above is committed here.
		_hpvalue1text.Commit();
		_hpvalue2text.Commit();
		_skillvalue1text.Commit();
		_skillvalue2text.Commit();

		_herosprite.spriteName = "hero_"+(Hero_index+1);
		_herosprite.MakePixelPerfect();
		_gradesprite.spriteName = "grade_sm_"+DataManager.instance.Get_CharGrade(Hero_index);
		_gradesprite.MakePixelPerfect();
		_heroMainSkill_Icon.spriteName = "txt_hero_skillexp_"+(Hero_index+1)+"_kr";
		_heroMainSkill_Icon.MakePixelPerfect();
		_nameTxtSpr.spriteName = "hero_"+(Hero_index+1)+"_1_en";
		_nameTxtSpr.MakePixelPerfect();
		// The partner pet sprite is built from the first column of HeroMain_partnerpet for this
		// hero, plus one.
		_friendspet.spriteName = "pet_"+(DataManager.instance.HeroMain_partnerpet[Hero_index, 0]+1);
		_friendspet.MakePixelPerfect();
	}

	public void Show()
	{
		Util_Game.Move_Panel(this.gameObject, true);
		// Registers Close against this object with androidMng; Close removes the registration with
		// Delete_ProcCancel, so the two calls stay paired.
		androidMng.Instance.Insert_ProcCancel(this.gameObject, "Close");
	}
	public void Show(int intex)
	{
		Show();

		// The index and level must both be set before SetInfo, which reads them.
		Hero_index = intex;

		preHero_level = SaveLoad.instance.chr_level[Hero_index];
		
		SetInfo();
	}
	
	public void Close()
	{
		Util_Game.Move_Panel(this.gameObject, false);
		androidMng.Instance.Delete_ProcCancel(this.gameObject);
	}
	
	void CloseButtonClick()
	{
		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_SELECT);
		Close();
	}
	
	void HeroBuy()
	{
		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_SELECT);
		
		GameObject.FindGameObjectWithTag("GAME_HERO_PANEL").SendMessage("Set_PopupBuyHero", Hero_index);
	}
	
	void LevelUp()
	{
		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_SELECT);
		
		GameObject.FindGameObjectWithTag("GAME_HERO_PANEL").SendMessage("Set_SelectLevelUp", Hero_index);
	}
	
	string heroMainSkillValue(int level)
	{
		var skillString = string.Empty;
		
		// Every case, default included, returns get_MainSkill(Hero_index, level) as text, so the
		// groupings all give the same result.
		switch(Hero_index)
		{
		case 0: // 해적선장
		case 4: // 산타
		case 5: // 캡틴
		default:
			skillString = DataManager.instance.get_MainSkill(Hero_index, level).ToString();			
			break;
		case 1: // 격파왕
		case 2: // 아츄
		case 3: // 갤럭시
			skillString = DataManager.instance.get_MainSkill(Hero_index, level).ToString();			
			break;
		}
		
		return skillString;
	}
}
