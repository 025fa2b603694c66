// Stand-in for Unity Ads (not its code): initialising is recorded in Calls; no ad is shown.
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		// every call, with its arguments, in order
		public static readonly List<string> Calls = new List<string>();

		public static void Initialize(string gameId, bool testMode)
		{
			Calls.Add("Initialize " + gameId + " " + testMode);
		}
	}

	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}
}
