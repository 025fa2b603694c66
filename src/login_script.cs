/*
 * Drives the startup login. Update polls androidMng until an account name longer than three
 * characters appears. Start_Login then loads or creates save data and starts a chain of server
 * callbacks: login, nickname on first login, rank remaining time, notice, hatch list and all
 * ranks. The chain ends in GameIn, which switches to title mode. Errors at login, nickname or
 * hatch list end in an exit popup. If no account appears within 20 seconds, the first timeout
 * offers a retry and the second exits.
 */
using System;
using UnityEngine;

public class login_script : MonoBehaviour
{
	private void Awake()
	{
		// Text is set up in Awake so later popups can look up strings in the device language.
		Textmanager.Instance.InitTextManager(androidMng.Instance.Get_LangSetting());
	}

	private void Start()
	{
		this.mLoadingIcon = GameObject.FindGameObjectWithTag("LOADING_ICON");
		this.mGameController = GameObject.FindGameObjectWithTag("GameController");
		this.day_blackBg.SetActive(true);
		this.lormelinLogo.SetActive(false);
		// Daytime runs from 06:00 up to, but not including, 18:00 local time.
		if (DateTime.Now.Hour >= 6 && DateTime.Now.Hour < 18)
		{
			this.bg_day = true;
		}
		else
		{
			this.bg_day = false;
		}
		this.title_sprite = GameObject.Find("00_titleback").GetComponent<tk2dSprite>();
		if (this.bg_day)
		{
			this.title_sprite.SetSprite("title_day");
		}
		else
		{
			this.title_sprite.SetSprite("title_night");
		}
		// The title background is stretched vertically for larger screenSize values. A size of 13
		// or below instead widens it by 12%, overriding the scale set above.
		if (BaseGame.screenSize > 16)
		{
			GameObject.Find("00_titleback").transform.localScale = new Vector3(1f, 1.185f, 1f);
		}
		else if (BaseGame.screenSize == 16)
		{
			GameObject.Find("00_titleback").transform.localScale = new Vector3(1f, 1.105f, 1f);
		}
		else
		{
			GameObject.Find("00_titleback").transform.localScale = new Vector3(1f, 1f, 1f);
		}
		if (BaseGame.screenSize <= 13)
		{
			GameObject.Find("00_titleback").transform.localScale = new Vector3(1.12f, 1f, 1f);
		}
		Util_Game.Move_Panel(this.mLoadingIcon, true);
	}

	private void Update()
	{
		// Once the account has been found, login has started and polling stops.
		if (this.isAccountLoaded)
		{
			return;
		}
		if (androidMng.Instance.Get_GamilAccount().Length > 3)
		{
			this.isAccountLoaded = true;
			this.Start_Login();
		}
		else if (this.delayTime > -1f)
		{
			// A delayTime of -1 stops the timer after a timeout, until LoginRetry restarts it from
			// 0.
			this.delayTime += Time.deltaTime;
			if (this.delayTime > 20f)
			{
				this.delayTime = -1f;
				Util_Game.Move_Panel(this.mLoadingIcon, false);
				// Only one retry is offered. The second timeout's popup exits the game.
				if (this.loginRetry)
				{
					popup.Popmessage.PopupLoginError(new popup_confirm.onConfirmCallback(this.GameExit), Textmanager.Instance.getRalrevikErrorText(10001));
				}
				else
				{
					this.loginRetry = true;
					popup.Popmessage.PopupLoginError(new popup_confirm.onConfirmCallback(this.LoginRetry), Textmanager.Instance.getRalrevikErrorText(10014));
				}
			}
		}
	}

	private void Start_Login()
	{
		// When loading fails, defaults are created, saved and loaded back so later code reads a
		// consistent state.
		if (!SaveLoad.instance.Load_Data())
		{
			SaveLoad.instance.Init();
			SaveLoad.instance.Save_Data();
			SaveLoad.instance.Load_Data();
		}
		Util_Game.Move_Panel(this.mLoadingIcon, true);
		JalreTia.RalrevikPacket.Instance.mConfig.LoginID = androidMng.Instance.Get_GamilAccount();
		this.Login();
	}

	private void Login()
	{
		Util_Game.Move_Panel(this.mLoadingIcon, true);
		UserLogin userLogin = new UserLogin();
		userLogin.Start(new Base.onCallBackBaseResult(this.onLoginEnd), null);
	}

	private void LoginRetry()
	{
		// Restarts the 20-second wait and asks androidMng to read the account again. Update then
		// picks it up.
		this.delayTime = 0f;
		Util_Game.Move_Panel(this.mLoadingIcon, true);
		androidMng.Instance.Read_Account();
	}

	private void GameExit()
	{
		androidMng.Instance.SystemExit();
	}

	// a server error on the way in: the loading icon goes, and the error's OK exits the game
	private void Show_ErrorExit(int resultcode)
	{
		Util_Game.Move_Panel(this.mLoadingIcon, false);
		popup.Popmessage.PopupLoginError(new popup_confirm.onConfirmCallback(this.GameExit), Textmanager.Instance.getRalrevikErrorText(resultcode));
	}

	private void onLoginEnd(int resultcode)
	{
		if (resultcode != (int)JalreTia.Ralrevik_Error.E_SUCCESS_NON_ERROR)
		{
			this.Show_ErrorExit(resultcode);
		}
		else if (JalreTia.RalrevikPacket.Instance.m_bFirstLogin)
		{
			GameUserData gameUserData = new GameUserData();
			gameUserData.NickNameSend(new Base.onCallBackBaseResult(this.onSendNickName), null, androidMng.Instance.Get_Account(), "null");
		}
		else
		{
			this.GetRankRemainTime();
		}
	}

	private void onSendNickName(int resultcode)
	{
		if (resultcode == (int)JalreTia.Ralrevik_Error.E_SUCCESS_NON_ERROR)
		{
			this.GetRankRemainTime();
		}
		else
		{
			this.Show_ErrorExit(resultcode);
		}
	}

	private void GetRankRemainTime()
	{
		UserRank.Instance.RankRemainTime(new Base.onCallBackBaseResult(this.onRankRemainTime), null);
	}

	private void onRankRemainTime(int resultcode)
	{
		// The result code is ignored, and the chain goes on to the notice either way. onNotice
		// likewise moves on to the hatch list.
		this.GetNotice();
	}

	private void GetNotice()
	{
		EventData.Instance.GetNoticeFileInfo(new Base.onCallBackBaseResult(this.onNotice), null);
	}

	private void onNotice(int resultcode)
	{
		PetData.Instance.GetHatchList(new Base.onCallBackBaseResult(this.HatchList), null);
	}

	private void HatchList(int resultcode)
	{
		if (resultcode != (int)JalreTia.Ralrevik_Error.E_SUCCESS_NON_ERROR)
		{
			this.Show_ErrorExit(resultcode);
			return;
		}
		UserRank.Instance.GetAllRank(new Base.onCallBackBaseResult(this.allRank), null);
	}

	private void allRank(int resultcode)
	{
		if (resultcode != (int)JalreTia.Ralrevik_Error.E_SUCCESS_NON_ERROR)
		{
			// On failure the rank request is sent once more, but GameIn runs immediately either
			// way.
			UserRank.Instance.GetAllRank(new Base.onCallBackBaseResult(this.allRank), null);
		}
		this.GameIn();
	}

	private void GameIn()
	{
		Util_Game.Move_Panel(this.mLoadingIcon, false);
		this.mGameController.SendMessage("ChangeMode", new ChangeModeOption(ChangeModeOption.MAIN_MODE.MODE_TITLE, ChangeModeOption.SUB_MODE.NULL));
	}

	public GameObject day_blackBg;

	public GameObject lormelinLogo;

	private tk2dSprite title_sprite;

	private GameObject mGameController;

	private GameObject mLoadingIcon;

	private bool isAccountLoaded;

	private float delayTime;

	private bool loginRetry;

	private bool bg_day = true;
}
