// Stand-in for the Android native plug-in (not its code): Google Play games sign-in,
// achievements and leaderboards. Connect signs in at once; the other calls are recorded in Calls
// and do nothing else.
using System.Collections.Generic;
using UnityEngine;

public enum GPConnectionState
{
	STATE_DISCONNECTED,
	STATE_CONNECTED
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
	static GooglePlayConnection s_live;
	GPConnectionState m_state = GPConnectionState.STATE_DISCONNECTED;

	// the live connection's state; disconnected while there is none
	public static GPConnectionState State
	{
		get { return s_live != null && s_live.gameObject != null ? s_live.m_state : GPConnectionState.STATE_DISCONNECTED; }
	}

	void Awake()
	{
		s_live = this;
	}

	public void Connect()
	{
		m_state = GPConnectionState.STATE_CONNECTED;
	}

	public void Disconnect()
	{
		m_state = GPConnectionState.STATE_DISCONNECTED;
	}
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	// every call, with its arguments, in order
	public readonly List<string> Calls = new List<string>();

	public void ShowAchievementsUI()
	{
		Calls.Add("ShowAchievementsUI");
	}

	public void ShowLeaderBoardsUI()
	{
		Calls.Add("ShowLeaderBoardsUI");
	}

	public void UnlockAchievementById(string achievementId)
	{
		Calls.Add("UnlockAchievementById " + achievementId);
	}

	public void SubmitScoreById(string leaderboardId, int score)
	{
		Calls.Add("SubmitScoreById " + leaderboardId + " " + score);
	}
}
