/*
 * Runs the end-of-round result screen. Show_Result scores the round with level, character and pet
 * bonuses, adds experience and may level the player up, fills the result panel, applies and saves
 * gold bonuses, unlocks GPGS achievements and sends the result to the server. Update_Score and
 * Update_Exp write _totalScore, _isnew and _expValue, which Show_Score, the server callback and
 * Update read later, so their call order matters. Update then counts the gold and experience
 * labels up to their final values while the panel sits at local x 0. Leaving goes through
 * OKButtonClick or Set_MainMenu to DisAppear, which returns to the main menu and may show an
 * interstitial ad.
 */
using System;
using UnityEngine;


public class game_result : MonoBehaviour
{
	private void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			this.share_waiting.SetActive(false);
		}
		else
		{
			this.share_waiting.SetActive(false);
		}
	}

	private void Start()
	{
		// Looks up shared scene objects once and zeroes the count-up values. Show_Gold and
		// Update_Exp later set them to the pre-bonus amounts the count-up starts from.
		this.m_ObjloadingIcon = GameObject.FindGameObjectWithTag("LOADING_ICON");
		this.result_detail = GameObject.Find("02_result_detail");
		this._baseGold = 0;
		this._baseExp = 0;
	}

	private void Set_Shared()
	{
		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_SELECT);
		Util_Game.Shared_picture();
	}

	private void Set_FBShared()
	{
		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_SELECT);
		Util_Game.FBShared_ScreenShot();
	}

	private void OKButtonClick()
	{
		BaseGame.sound.Play_OneShot(CM_SOUND.SOUND_SELECT);
		this.Set_MainMenu();
	}

	/// <summary>
	/// Shows the loading icon and leaves the screen. Show_Result registers this method as the
	/// cancel action.
	/// </summary>
	private void Set_MainMenu()
	{
		Util_Game.Move_Panel(this.m_ObjloadingIcon, true);
		this.DisAppear();
	}

	private void DisAppear()
	{
		// Clears every cancel action registered with androidMng and resets the game state, so the
		// Escape check in Update stops firing.
		this.mGameController.SendMessage("ChangeMode", new ChangeModeOption(ChangeModeOption.MAIN_MODE.MODE_TITLE, ChangeModeOption.SUB_MODE.SUBMODE_MAINMENU));
		androidMng.Instance.DeleteAll_ProcCancel();
		BaseGame.game_state = Definition_DataType.GAME_STATE.NULL;
		// While a review prompt is pending, the ad step is skipped entirely.
		if (BaseGame.openReview)
		{
			BaseGame.openReview = true;
			return;
		}
		// An interstitial is shown only past level 5, and then only if a new best or level-up
		// happened this round (isAdmobView) or playCount has reached 3.
		if (SaveLoad.instance.Get_Level() > 5)
		{
			if (this.isAdmobView)
			{
				Singleton<AdmobManager>.Instance.interstitialShow();
			}
			else if (BaseGame.playCount >= 3)
			{
				Singleton<AdmobManager>.Instance.interstitialShow();
			}
		}
	}

	public void Init()
	{
		// DisAppear later sends ChangeMode to the controller found here, so Init must run before
		// the screen is left.
		this.mGameController = GameObject.FindGameObjectWithTag("GameController");
		androidMng.Instance.Insert_ProcCancel(base.gameObject, "OKButtonClick");
	}

	private void Check_GPGS()
	{
		// PreLevel trails Level, so this block runs once per level gain. Check_LevelUp sets
		// PreLevel to the old level, and PreLevel is brought up to date below so the same level is
		// not reported twice.
		if (SaveLoad.instance.Get_PreLevel() < SaveLoad.instance.Get_Level())
		{
			int level = SaveLoad.instance.Get_Level();
			switch (level)
			{
			// The level achievement unlocks only when the new level is exactly one of these
			// values.
			case 5:
			case 10:
			case 15:
			case 30:
			case 50:
				androidMng.Instance.GPGS_Achievement_Unlock(1, level);
				break;
			}
			SaveLoad.instance.Set_PreLevel(SaveLoad.instance.Get_Level());
		}
		if (SaveLoad.instance.Get_PreTotalBreakBlock() < SaveLoad.instance.Get_TotalBreakBlock())
		{
			int blocks = SaveLoad.instance.Get_TotalBreakBlock();
			// Rounds down to whole thousands. For example, 3456 becomes 3000 and matches the 3000
			// milestone, while 2999 becomes 2000 and matches none.
			blocks /= 1000;
			blocks *= 1000;
			switch (blocks)
			{
			case 1000:
			case 3000:
			case 10000:
			case 30000:
			case 50000:
				androidMng.Instance.GPGS_Achievement_Unlock(0, blocks);
				break;
			}
			SaveLoad.instance.Set_PreTotalBreakBlock(SaveLoad.instance.Get_TotalBreakBlock());
		}
		// The best score is submitted every time, whether or not it changed this round.
		androidMng.Instance.GPGS_Leaderboard_Submit(SaveLoad.instance.Get_CurMaxScore());
	}

	public void Show_Result()
	{
		// Update_Score must run before Show_Result_Detail because Show_Score reads _totalScore and
		// _isnew. Update_Exp must run before Check_GPGS and sendserverGameresult, so a level-up is
		// reported and the new level and progress are sent.
		this.Update_Score();
		this.Update_Exp();
		Util_Game.Move_Panel(GameObject.FindGameObjectWithTag("GAME_RESULT_PANEL").name, true);
		// The old block total is saved before this round's blocks are added, so Check_GPGS sees
		// Pre below Total whenever any block was broken.
		SaveLoad.instance.Set_PreTotalBreakBlock(SaveLoad.instance.Get_TotalBreakBlock());
		SaveLoad.instance.Add_TotalBreakBlockNum(SaveLoad.instance.Get_BreakBlockNum());
		this.Show_Result_Detail();
		this.Check_GPGS();
		// From here on, the cancel action leaves the screen through Set_MainMenu.
		androidMng.Instance.Insert_ProcCancel(base.gameObject, "Set_MainMenu");
		this.sendserverGameresult();
		// Per-round boosts and the bonus stage are reset so the next round starts without them.
		BaseGame.useAngryHunter = false;
		BaseGame.useAngryHunter_time = 5;
		BaseGame.boardcontrol.bisBonusStage = false;
		GameObject.Find("30_bonus_shoot_effect").SetActive(false);
	}

	private string getPlayTiem(float t)
	{
		// Builds minutes and a zero-padded seconds part, with hours split off first and not
		// included. For example, 3725 s gives 1 h, 2 min and 5 s and returns "2:05", while 75 s
		// returns "1:15".
		int totalSeconds = (int)t;
		int hours = totalSeconds / 3600;
		int minutes = (totalSeconds - 3600 * hours) / 60;
		int seconds = (totalSeconds - 3600 * hours) % 60;
		string time = string.Format("{0:0}:{0:00}:{0:00}", hours, minutes, seconds);
		if (minutes < 10)
		{
			if (seconds < 10)
			{
				time = minutes + ":0" + seconds;
			}
			else
			{
				time = minutes + ":" + seconds;
			}
		}
		else if (seconds < 10)
		{
			time = minutes + ":0" + seconds;
		}
		else
		{
			time = minutes + ":" + seconds;
		}
		return time;
	}

	private void Show_Result_Detail()
	{
		// Shows the detail view and fills the score and gold labels. Show_Gold also applies and
		// saves the gold bonuses.
		this.result_detail.SetActive(true);
		string playTiem = this.getPlayTiem(BaseGame.gamecontrol.playTime);
		this.Show_Exp();
		this.Show_Score();
		this.Show_Gold();
	}

	private void Update_Score()
	{
		// The level bonus is a truncated percentage of the raw score. For example, 1234 points at
		// 5% gives 61, and a zero score leaves the bonus at 0. It is stored in BaseGame before
		// Save_GameScore adds it into the total.
		this._pecent = Util_Game.Get_LevelBonus(SaveLoad.instance.Get_Level());
		BaseGame.SetPlayScoreBonus(0);
		if (BaseGame.GetPlayScore() != 0)
		{
			BaseGame.SetPlayScoreBonus((int)((float)BaseGame.GetPlayScore() * this._pecent / 100f));
		}
		this._isnew = this.Save_GameScore();
	}

	private void Show_Score()
	{
		tk2dTextMesh bestScoreText = GameObject.Find("05_result_best_score").GetComponent<tk2dTextMesh>();
		tk2dTextMesh scoreText = GameObject.Find("03_result_score").GetComponent<tk2dTextMesh>();
		tk2dTextMesh bonusText = GameObject.Find("05_result_get_level_box_text").GetComponent<tk2dTextMesh>();
		// This format groups thousands and always shows at least one digit, e.g. 1234567 shows as
		// 1,234,567 under a comma-grouping culture.
		scoreText.text = string.Format("{0:###,###,###,##0}", this._totalScore);
		scoreText.Commit();
		bonusText.text = string.Format("{0:###,###,###,##0}", BaseGame.GetPlayScoreBonus()) + "(" + this._pecent + "%)";
		bonusText.Commit();
		UISprite newBestSprite = GameObject.Find("10_result_best_text").GetComponent<UISprite>();
		// On a new best, the ranking level, character and pet are saved, the nickname is sent, and
		// an ad is allowed when leaving.
		if (this._isnew)
		{
			newBestSprite.enabled = true;
			SaveLoad.instance.Set_RankLevel(SaveLoad.instance.Get_Level());
			SaveLoad.instance.Set_RankChar(SaveLoad.instance.selectchr);
			SaveLoad.instance.Set_RankPet(SaveLoad.instance.selectpet);
			GameUserData gameUserData = new GameUserData();
			gameUserData.NickNameSend(new Base.onCallBackBaseResult(this.onSendNickName), null, JalreTia.RalrevikPacket.Instance.m_MyUserInfo.getNickname(), "null");
			this.isAdmobView = true;
		}
		else
		{
			newBestSprite.enabled = false;
		}
		UISprite heroSprite = GameObject.Find("10_result_chr").GetComponent<UISprite>();
		// Sprite names are one-based while selectchr is zero-based, so selectchr 2 shows hero_3.
		heroSprite.spriteName = "hero_" + (SaveLoad.instance.selectchr + 1);
		heroSprite.MakePixelPerfect();
		bestScoreText.text = string.Format("{0:###,###,###,##0}", SaveLoad.instance.Get_CurMaxScore());
		bestScoreText.Commit();
	}

	private void onSendNickName(int resultcode)
	{
	}

	private void Update()
	{
		// Nothing runs unless this object's local x is exactly 0. At any other x the labels stay
		// as they are and Escape is ignored.
		if (base.transform.localPosition.x != 0f)
		{
			return;
		}
		int playGold = BaseGame.GetPlayGold();
		// Far from the target, each frame adds 1, then steps of 10^m_nGoldFrame down to 10,
		// clamping to the target when a step would reach it. m_nGoldFrame grows when the counter
		// lands on a multiple of 10. For example, counting from 9 toward 500: 9 becomes 10, the
		// power becomes 1 and +10 gives 20, then the next frames give 31, 41 and so on.
		if (this._baseGold < playGold - 20)
		{
			this._baseGold++;
			if (this._baseGold % 10 == 0)
			{
				this.m_nGoldFrame++;
			}
			int power = this.m_nGoldFrame;
			while (power > 0)
			{
				int step = (int)Math.Pow(10.0, (double)(power--));
				if (this._baseGold + step < playGold)
				{
					this._baseGold += step;
				}
				else
				{
					this._baseGold = playGold;
					break;
				}
			}
		}
		else if (this._baseGold < playGold)
		{
			// Within 20 of the target the value rises by 1 per frame, so the count ends exactly on
			// the target.
			this._baseGold++;
		}
		tk2dTextMesh goldText = GameObject.Find("05_result_get_coin").GetComponent<tk2dTextMesh>();
		goldText.text = string.Format("{0:###,###,###,##0}", this._baseGold) + string.Empty;
		goldText.Commit();
		// Experience uses the same count-up, with m_nExpFrame and the _expValue target.
		if (this._baseExp < this._expValue - 20)
		{
			this._baseExp++;
			if (this._baseExp % 10 == 0)
			{
				this.m_nExpFrame++;
			}
			int power = this.m_nExpFrame;
			while (power > 0)
			{
				int step = (int)Math.Pow(10.0, (double)(power--));
				if (this._baseExp + step < this._expValue)
				{
					this._baseExp += step;
				}
				else
				{
					this._baseExp = this._expValue;
					break;
				}
			}
		}
		else if (this._baseExp < this._expValue)
		{
			this._baseExp++;
		}
		tk2dTextMesh expText = GameObject.Find("05_result_get_level").GetComponent<tk2dTextMesh>();
		expText.text = string.Format("{0:###,###,###,##0}", this._baseExp) + string.Empty;
		expText.Commit();
		// Escape acts as the OK button only while the state is still GAMERESULT. DisAppear clears
		// that state, so a second press does nothing.
		if (Input.GetKeyUp(KeyCode.Escape) && BaseGame.game_state == Definition_DataType.GAME_STATE.GAMERESULT)
		{
			this.OKButtonClick();
		}
	}

	public bool Save_GameScore()
	{
		// Total = raw score + level bonus + the pet 4 bonus + the character 1 or 7 bonus, each
		// bonus a truncated percentage of the raw score. For example, 1000 points with a 100 level
		// bonus and a 5% pet stat gives 1000 + 100 + 50 = 1150.
		int playScore = BaseGame.GetPlayScore();
		int extra = 0;
		if (SaveLoad.instance.selectpet == 4 && SaveLoad.instance.pet_level[4] > 0)
		{
			float percent = DataManager.instance.Get_PetStat(4, SaveLoad.instance.pet_level[4]);
			int bonus = (int)((float)playScore * (percent / 100f));
			extra += bonus;
		}
		if (SaveLoad.instance.selectchr == 1)
		{
			float percent = DataManager.instance.get_MainSkill(1, SaveLoad.instance.chr_level[1]);
			int bonus = (int)((float)playScore * (percent / 100f));
			extra += bonus;
		}
		else if (SaveLoad.instance.selectchr == 7)
		{
			float percent = DataManager.instance.get_SubSkill4_value(7, SaveLoad.instance.chr_level[7]);
			int bonus = (int)((float)playScore * (percent / 100f));
			extra += bonus;
		}
		this._totalScore = playScore + BaseGame.GetPlayScoreBonus() + extra;
		// A new best is judged against UserRank's rank point, not against the saved max. The old
		// max is kept as PreMaxScore.
		if (UserRank.Instance.myRank.getPoint() < this._totalScore)
		{
			SaveLoad.instance.Set_PreMaxScore(SaveLoad.instance.Get_CurMaxScore());
			SaveLoad.instance.Set_CurMaxScore(this._totalScore);
			return true;
		}
		return false;
	}

	private void Update_Exp()
	{
		// Experience is one more than the blocks broken. The label and _baseExp show this base
		// value, so Update counts up through the bonuses added below.
		this._expValue = BaseGame.GetPlayBlockBreak() + 1;
		this._baseExp = this._expValue;
		tk2dTextMesh expText = GameObject.Find("05_result_get_level").GetComponent<tk2dTextMesh>();
		expText.text = string.Format("{0:###,###,###,##0}", this._baseExp) + string.Empty;
		expText.Commit();
		// Each result uses up one unit of shop item 2 to double experience, e.g. 40 blocks gives
		// 41, then 82.
		if (SaveLoad.instance.shopitem_buy[2] > 0)
		{
			this._expValue = this._expValue * 2;
			SaveLoad.instance.shopitem_buy[2]--;
		}
		// Each nonzero bonus icon is placed at the next slot, left to right: x = -120, -40, 40.
		int iconX = -120;
		if (SaveLoad.instance.selectchr == 3)
		{
			// Character and pet bonuses are percentages of the undoubled base value, so the shop
			// doubling does not raise them.
			float percent = DataManager.instance.get_MainSkill(3, SaveLoad.instance.chr_level[3]);
			int bonus = (int)((float)this._baseExp * (percent / 100f));
			this._expValue += bonus;
			if (bonus > 0)
			{
				this.coinhero12.gameObject.SetActive(true);
				this.coinhero12.spriteName = "hero_" + (SaveLoad.instance.selectchr + 1);
				this.coinhero12.MakePixelPerfect();
				Vector3 localPosition = this.coinhero12.transform.parent.localPosition;
				localPosition.x = (float)iconX;
				this.coinhero12.transform.parent.localPosition = localPosition;
				iconX += 80;
			}
		}
		if (SaveLoad.instance.selectchr == 1 && SaveLoad.instance.chr_skill4_level[1] > 1)
		{
			float percent = DataManager.instance.get_SubSkill4_value(1, SaveLoad.instance.chr_skill4_level[1]);
			int bonus = (int)((float)this._baseExp * (percent / 100f));
			this._expValue += bonus;
			if (bonus > 0)
			{
				this.coinhero12.gameObject.SetActive(true);
				this.coinhero12.spriteName = "hero_" + (SaveLoad.instance.selectchr + 1);
				this.coinhero12.MakePixelPerfect();
				Vector3 localPosition = this.coinhero12.transform.parent.localPosition;
				localPosition.x = (float)iconX;
				this.coinhero12.transform.parent.localPosition = localPosition;
				iconX += 80;
			}
		}
		if (SaveLoad.instance.selectchr == 0 && SaveLoad.instance.selectpet == 1)
		{
			int bonus = this._baseExp * 0;
			this._expValue += bonus;
		}
		if (SaveLoad.instance.selectpet == 6 && SaveLoad.instance.pet_level[6] > 0)
		{
			float percent = DataManager.instance.Get_PetStat(6, SaveLoad.instance.pet_level[6]);
			int bonus = (int)((float)this._baseExp * (percent / 100f));
			this._expValue += bonus;
			if (bonus > 0)
			{
				this.coinpet12.gameObject.SetActive(true);
				this.coinpet12.spriteName = "pet_" + 7;
				this.coinpet12.MakePixelPerfect();
				Vector3 localPosition = this.coinpet12.transform.parent.localPosition;
				localPosition.x = (float)iconX;
				this.coinpet12.transform.parent.localPosition = localPosition;
				iconX += 80;
			}
		}
		SaveLoad.instance.level_value += this._expValue;
		if (SaveLoad.instance.Get_Level() >= 50)
		{
			SaveLoad.instance.level_value = 0;
		}
		// A level-up opens the level-up panel, sets the play ruby to 1 and allows the ad. At
		// levels 3, 6 or 9, when PlayerPrefs review is not 1, it flags the review prompt that
		// DisAppear checks.
		if (this.Check_LevelUp())
		{
			GameObject.FindGameObjectWithTag("GAME_LEVELUP_PANEL").SendMessage("Show_LevelUp");
			BaseGame.SetPlayRuby(1);
			this.isAdmobView = true;
			int review = PlayerPrefs.GetInt("review");
			if (review != 1 && (SaveLoad.instance.Get_Level() == 3 || SaveLoad.instance.Get_Level() == 6 || SaveLoad.instance.Get_Level() == 9))
			{
				BaseGame.openReview = true;
			}
			else
			{
				BaseGame.openReview = false;
			}
		}
		GameObject.FindGameObjectWithTag("ITEM_TABLE").SendMessage("Init_SetTop");
	}

	private void setShowTimeNumber()
	{
		JalreTia.RalrevikPacket.Instance.sendUserItemSetShowTime(null, SaveLoad.instance.shopitem_buy[5]);
	}

	private void GameResultSendCallBack(int resultcode)
	{
		// On success, a new best is sent to the ranking with hero and pet codes padded to three
		// digits (selectchr 2 gives Hero_003). The cached ranks are then cleared and refetched,
		// and data is saved. On failure, a popup offers a resend, and nothing is saved.
		if (resultcode == (int)JalreTia.Ralrevik_Error.E_SUCCESS_NON_ERROR)
		{
			if (this._isnew)
			{
				UserRank.Instance.StartSetRank(null, this.m_ObjloadingIcon, SaveLoad.instance.Get_CurMaxScore(), string.Format("Hero_{0:000}", SaveLoad.instance.selectchr + 1), string.Format("Pet_{0:000}", SaveLoad.instance.selectpet + 1), SaveLoad.instance.Get_Level());
				UserRank.Instance.WorldrankData.Clear();
				UserRank.Instance.GetAllRank(null, null);
				JalreTia.RalrevikPacket.Instance.m_MyRank = null;
			}
			SaveLoad.instance.Save_Data();
			return;
		}
		popup.Popmessage.Popup(new popup_confirm.onConfirmCallback(this.sendserverGameresult), Textmanager.Instance.getText(Textmanager.TEXTINDEX._SENDGAMERESULT_ERROR));
	}

	private void sendserverGameresult()
	{
		GameUserData gameUserData = new GameUserData();
		// Sends level progress, level and this round's gold as BaseGame reports it after
		// Show_Gold's bonuses.
		gameUserData.GameResultSend(new Base.onCallBackBaseResult(this.GameResultSendCallBack), this.m_ObjloadingIcon, SaveLoad.instance.level_value, SaveLoad.instance.Get_Level(), BaseGame.GetPlayGold(), 0);
	}

	private void Show_Exp()
	{
	}

	private bool Check_LevelUp()
	{
		// Raises the level by exactly one once progress reaches the Util_Game.Check_MaxStetLv
		// threshold, and resets progress to 0 so any excess is dropped. For example, 130 progress
		// against 100 needed gives one level and 0 progress. BaseGame.isReview is set on reaching
		// 3, 10 or 15 while review is 0.
		bool result = false;
		int level = SaveLoad.instance.Get_Level();
		int needed = Util_Game.Check_MaxStetLv(level);
		if (SaveLoad.instance.level_value >= needed)
		{
			SaveLoad.instance.Set_PreLevel(level);
			SaveLoad.instance.Set_Level(level + 1);
			SaveLoad.instance.level_value = 0;
			result = true;
			if (SaveLoad.instance.Get_Level() == 3 && SaveLoad.instance.review == 0)
			{
				BaseGame.isReview = true;
			}
			if (SaveLoad.instance.Get_Level() == 10 && SaveLoad.instance.review == 0)
			{
				BaseGame.isReview = true;
			}
			if (SaveLoad.instance.Get_Level() == 15 && SaveLoad.instance.review == 0)
			{
				BaseGame.isReview = true;
			}
		}
		return result;
	}

	private void Show_Gold()
	{
		// The label and the count-up start show gold before bonuses. Each bonus goes to
		// BaseGame.AddPlayGold and is computed from that same starting amount, so bonuses do not
		// compound: 200 gold with a 10% hero and 5% pet adds 20 and 10.
		tk2dTextMesh goldText = GameObject.Find("05_result_get_coin").GetComponent<tk2dTextMesh>();
		int playGold = BaseGame.GetPlayGold();
		this._baseGold = playGold;
		goldText.text = string.Format("{0:###,###,###,##0}", playGold) + string.Empty;
		goldText.Commit();
		int bonus = 0;
		int iconX = -120;
		if (SaveLoad.instance.selectchr == 2)
		{
			float percent = DataManager.instance.get_MainSkill(2, SaveLoad.instance.chr_level[SaveLoad.instance.selectchr]);
			bonus = (int)((float)playGold * (percent / 100f));
			BaseGame.AddPlayGold(bonus);
			if (bonus > 0)
			{
				this.coinhero11.gameObject.SetActive(true);
				this.coinhero11.spriteName = "hero_" + (SaveLoad.instance.selectchr + 1);
				this.coinhero11.MakePixelPerfect();
				Vector3 localPosition = this.coinhero11.transform.parent.localPosition;
				localPosition.x = (float)iconX;
				this.coinhero11.transform.parent.localPosition = localPosition;
				iconX += 80;
			}
		}
		if (SaveLoad.instance.selectchr == 0 && SaveLoad.instance.chr_skill4_level[0] > 1)
		{
			// Character 0's sub skill adds a flat amount, looked up at one below its skill level,
			// rather than a percentage.
			float amount = DataManager.instance.get_SubSkill4_value(0, SaveLoad.instance.chr_skill4_level[0] - 1);
			bonus = (int)amount;
			BaseGame.AddPlayGold(bonus);
			if (bonus > 0)
			{
				this.coinhero11.gameObject.SetActive(true);
				this.coinhero11.spriteName = "hero_" + (SaveLoad.instance.selectchr + 1);
				this.coinhero11.MakePixelPerfect();
				Vector3 localPosition = this.coinhero11.transform.parent.localPosition;
				localPosition.x = (float)iconX;
				this.coinhero11.transform.parent.localPosition = localPosition;
				iconX += 80;
			}
		}
		else if (SaveLoad.instance.selectchr == 3 && SaveLoad.instance.chr_skill4_level[3] > 1)
		{
			float percent = DataManager.instance.get_SubSkill4_value(3, SaveLoad.instance.chr_skill4_level[3]);
			bonus = (int)((float)playGold * (percent / 100f));
			BaseGame.AddPlayGold(bonus);
			if (bonus > 0)
			{
				this.coinhero11.gameObject.SetActive(true);
				this.coinhero11.spriteName = "hero_" + (SaveLoad.instance.selectchr + 1);
				this.coinhero11.MakePixelPerfect();
				Vector3 localPosition = this.coinhero11.transform.parent.localPosition;
				localPosition.x = (float)iconX;
				this.coinhero11.transform.parent.localPosition = localPosition;
				iconX += 80;
			}
			if (SaveLoad.instance.selectpet == 12)
			{
				bonus = playGold * 0;
				BaseGame.AddPlayGold(bonus);
			}
		}
		else if (SaveLoad.instance.selectchr == 5)
		{
			float percent = DataManager.instance.get_MainSkill(5, SaveLoad.instance.chr_level[5]);
			bonus = (int)((float)playGold * (percent / 100f));
			BaseGame.AddPlayGold(bonus);
			if (bonus > 0)
			{
				this.coinhero11.gameObject.SetActive(true);
				this.coinhero11.spriteName = "hero_" + (SaveLoad.instance.selectchr + 1);
				this.coinhero11.MakePixelPerfect();
				Vector3 localPosition = this.coinhero11.transform.parent.localPosition;
				localPosition.x = (float)iconX;
				this.coinhero11.transform.parent.localPosition = localPosition;
				iconX += 80;
			}
		}
		if (SaveLoad.instance.selectpet == 5 && SaveLoad.instance.pet_level[5] > 0)
		{
			float percent = DataManager.instance.Get_PetStat(5, SaveLoad.instance.pet_level[5]);
			bonus = (int)((float)playGold * (percent / 100f));
			BaseGame.AddPlayGold(bonus);
			if (bonus > 0)
			{
				this.coinpet11.gameObject.SetActive(true);
				this.coinpet11.spriteName = "pet_" + (SaveLoad.instance.selectpet + 1);
				this.coinpet11.MakePixelPerfect();
				Vector3 localPosition = this.coinpet11.transform.parent.localPosition;
				localPosition.x = (float)iconX;
				this.coinpet11.transform.parent.localPosition = localPosition;
				iconX += 80;
			}
		}
		// This runs last so the saved gold includes every bonus added above.
		this.Save_GameGold();
	}

	private void Save_GameGold()
	{
		// Adds this round's gold, read after the bonuses, onto the stored total.
		SaveLoad.instance.Save_Gold(SaveLoad.instance.Load_Gold() + BaseGame.GetPlayGold());
	}

	private void Set_ResultEnd()
	{
	}

	private GameObject mGameController;

	private GameObject result_detail;

	public GameObject share_waiting;

	/// <summary>
	/// Level bonus percent, shown beside the bonus score.
	/// </summary>
	private float _pecent;

	/// <summary>
	/// Set by Save_GameScore and read by Show_Score and the server callback.
	/// </summary>
	private bool _isnew;

	/// <summary>
	/// Final experience the label counts up to.
	/// </summary>
	private int _expValue;

	/// <summary>
	/// Set on a new best or a level-up, and lets DisAppear show an interstitial.
	/// </summary>
	private bool isAdmobView;

	/// <summary>
	/// Values currently shown by the count-up in Update.
	/// </summary>
	private int _baseGold;

	private int _baseExp;

	private int _totalScore;

	/// <summary>
	/// Power of ten of the largest count-up step.
	/// </summary>
	private int m_nGoldFrame;

	private int m_nExpFrame;

	/// <summary>
	/// Bonus icons: the 11 pair is for gold, the 12 pair for experience.
	/// </summary>
	public UISprite coinhero11;

	public UISprite coinhero12;

	public UISprite coinpet11;

	public UISprite coinpet12;

	public GameObject _shareBtn;

	public GameObject _FBshareBtn;

	private GameObject m_ObjloadingIcon;
}
