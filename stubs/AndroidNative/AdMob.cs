// Stand-in for the Android native plug-in (not its code): AdMob banners and interstitials. No ad
// is shown; the calls are recorded in Calls, and an interstitial reports loaded, opened and closed
// on later frames so that the game goes on.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AndroidAdMobController : SA_Singleton<AndroidAdMobController>
{
	public event Action OnInterstitialLoaded;
	public event Action OnInterstitialOpened;
	public event Action OnInterstitialClosed;
#pragma warning disable 0067
	// no ad here offers an in-app purchase, so this never fires
	public event Action<string> OnAdInAppRequest;
#pragma warning restore 0067

	// every call, with its arguments, in order
	public readonly List<string> Calls = new List<string>();

	bool m_interstitialLoaded;

	public void Init(string bannerUnitId)
	{
		Calls.Add("Init " + bannerUnitId);
	}

	public void SetInterstisialsUnitID(string unitId)
	{
		Calls.Add("SetInterstisialsUnitID " + unitId);
	}

	public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
	{
		Calls.Add("CreateAdBanner " + anchor + " " + size);
		return new GoogleMobileAdBanner();
	}

	public void LoadInterstitialAd()
	{
		Calls.Add("LoadInterstitialAd");
		Engine.Post(() =>
		{
			m_interstitialLoaded = true;
			OnInterstitialLoaded?.Invoke();
		});
	}

	// shows the loaded interstitial (opened on the next frame, closed on the one after); without
	// one, nothing happens
	public void ShowInterstitialAd()
	{
		Calls.Add("ShowInterstitialAd");
		if (!m_interstitialLoaded) return;
		m_interstitialLoaded = false;
		Engine.Post(() =>
		{
			OnInterstitialOpened?.Invoke();
			Engine.Post(() => OnInterstitialClosed?.Invoke());
		});
	}

	public void RecordInAppResolution(GADInAppResolution resolution)
	{
		Calls.Add("RecordInAppResolution " + resolution);
	}
}

public class GoogleMobileAdBanner
{
	// whether the game asked for the banner to show (nothing is drawn)
	public bool visible { get; private set; }

	public void Show() { visible = true; }
	public void Hide() { visible = false; }
}

public enum GADBannerSize
{
	MEDIUM_RECTANGLE
}

public enum GADInAppResolution
{
	RESOLUTION_SUCCESS
}
