// Stand-in for the Android native plug-in (not its code): Google Analytics. The calls are
// recorded in Calls and sent nowhere.
using System.Collections.Generic;

public class AndroidGoogleAnalytics : SA_Singleton<AndroidGoogleAnalytics>
{
	// every call, with its arguments, in order
	public readonly List<string> Calls = new List<string>();

	public void StartTracking()
	{
		Calls.Add("StartTracking");
	}

	public void SetTrackerID(string trackerId)
	{
		Calls.Add("SetTrackerID " + trackerId);
	}

	public void SendEvent(string category, string action, string label, long value)
	{
		Calls.Add("SendEvent " + category + " " + action + " " + label + " " + value);
	}
}
