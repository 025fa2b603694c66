/*
 * Shows Android AdMob banner and interstitial ads and Unity Ads rewarded video through one
 * singleton. init must run first: it wires the interstitial callbacks, creates the banner, starts
 * the first interstitial load and restores the last rewarded-video timestamp from PlayerPrefs. A
 * finished interstitial load sets the ready flag, and opening one clears it. Closing one starts
 * the next load. A failed, skipped or finished rewarded video stores the current time, which
 * adsTime turns into a cooldown countdown.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdmobManager : Singleton<AdmobManager>
{
	public GoogleMobileAdBanner banner;
	public bool isBannerLoaded;
	public bool IsInterstisialsAdReady;
	public string LEADERBOARD_ID = "YOUR_LEADERBOARD_ID";
	private const string MY_BANNERS_AD_UNIT_ID = "YOUR_BANNER_AD_UNIT_ID";
	private const string MY_INTERSTISIALS_AD_UNIT_ID = "YOUR_INTERSTITIAL_AD_UNIT_ID";
	[SerializeField]
	private string gameID = "YOUR_UNITY_ADS_GAME_ID";
	private int unityAdsDelayTime = 1800;
	public bool unityAdsReady;
	/// <summary>
	/// Time of the last rewarded-video result, in curTimeToInt seconds, saved under the
	/// "unityAdsTime" key so the cooldown survives restarts.
	/// </summary>
	private int unityAdsTime;

	public void init()
	{
		SA_Singleton<AndroidAdMobController>.instance.Init(MY_BANNERS_AD_UNIT_ID);
		SA_Singleton<AndroidAdMobController>.instance.SetInterstisialsUnitID(MY_INTERSTISIALS_AD_UNIT_ID);
		SA_Singleton<AndroidAdMobController>.instance.OnInterstitialLoaded += OnInterstisialsLoaded;
		SA_Singleton<AndroidAdMobController>.instance.OnInterstitialOpened += OnInterstisialsOpen;
		SA_Singleton<AndroidAdMobController>.instance.OnInterstitialClosed += OnInterstitialClose;
		SA_Singleton<AndroidAdMobController>.instance.OnAdInAppRequest += OnInAppRequest;
		this.banner = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.UpperCenter, GADBannerSize.MEDIUM_RECTANGLE);
		SA_Singleton<AndroidAdMobController>.instance.LoadInterstitialAd();
		// With no saved key this reads 0, so adsTime returns 0 at once.
		this.unityAdsTime = PlayerPrefs.GetInt("unityAdsTime");
		Advertisement.Initialize(this.gameID, true);
	}

	private void OnInterstisialsLoaded()
	{
		this.IsInterstisialsAdReady = true;
	}

	private void OnInterstisialsOpen()
	{
		this.IsInterstisialsAdReady = false;
	}

	private void OnInterstitialClose()
	{
		// Reloading here matters because only OnInterstitialLoaded sets the ready flag again.
		BaseGame.playCount = 0;
		SA_Singleton<AndroidAdMobController>.instance.LoadInterstitialAd();
	}

	private void OnInAppRequest(string productId)
	{
		// Every in-app request is reported as resolved successfully, whatever productId holds.
		SA_Singleton<AndroidAdMobController>.instance.RecordInAppResolution(GADInAppResolution.RESOLUTION_SUCCESS);
	}

	public void bannerShow()
	{
		this.banner.Show();
	}

	public void bannerHide()
	{
		this.banner.Hide();
	}

	public void interstitialShow()
	{
		UnityEngine.Debug.Log("interstitialShow");
		// If nothing has loaded since the last interstitial opened, the call only logs.
		if (IsInterstisialsAdReady)
		SA_Singleton<AndroidAdMobController>.instance.ShowInterstitialAd();
	}

	public void showUnityAds()
	{
		Advertisement.Show("rewardedVideoZone", new ShowOptions { resultCallback = AdCallbackhandler });
	}

	private void AdCallbackhandler(ShowResult result)
	{
		// A failed show starts the cooldown but leaves unityAdsReady unchanged. Skip and finish
		// both log analytics, and only a finished view requests the reward.
		if (result != ShowResult.Failed)
		{
			if (result != ShowResult.Finished)
			{
				if (result == ShowResult.Skipped)
				{
					this.unityAdsReady = false;
					this.unityAdsTime = this.curTimeToInt();
					PlayerPrefs.SetInt("unityAdsTime", this.unityAdsTime);
					SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("UnityAds", androidMng.Instance.GetCountryCode(), "skip", 1L);
				}
			}
			else
			{
				this.unityAdsReady = false;
				this.unityAdsTime = this.curTimeToInt();
				PlayerPrefs.SetInt("unityAdsTime", this.unityAdsTime);
				SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("UnityAds", androidMng.Instance.GetCountryCode(), "finish", 1L);
				EventData.Instance.GetAdsEvent(new Base.onCallBackBaseResult(this.callBackEventResult), GameObject.FindGameObjectWithTag("LOADING_ICON"));
			}
		}
		else
		{
			this.unityAdsTime = this.curTimeToInt();
			PlayerPrefs.SetInt("unityAdsTime", this.unityAdsTime);
		}
	}

	private void callBackEventResult(int code)
	{
		// Any code but success leaves the item table as it was.
		if (code != (int)JalreTia.Ralrevik_Error.E_SUCCESS_NON_ERROR)
		{
			return;
		}
		GameObject.FindGameObjectWithTag("ITEM_TABLE").SendMessage("Init_SetTop");
	}

	private void Update()
	{
	}

	public int adsTime()
	{
		// Example: delay 1800, stamp 1000, now 1500 gives 1300. A clock set behind the stamp would
		// go over 1800 and is capped.
		int secondsLeft = this.unityAdsDelayTime + this.unityAdsTime - this.curTimeToInt();
		if (secondsLeft < 0)
		{
			secondsLeft = 0;
		}
		if (secondsLeft > this.unityAdsDelayTime)
		{
			secondsLeft = this.unityAdsDelayTime;
		}
		return secondsLeft;
	}

	public int curTimeToInt()
	{
		// Seconds since a fixed UTC moment, cast to int so PlayerPrefs.SetInt can store them.
		DateTime d = new DateTime(0x7e0, 4, 1, 12, 0, 0, DateTimeKind.Utc);
		return (int)(DateTime.UtcNow - d).TotalSeconds;
	}
}
