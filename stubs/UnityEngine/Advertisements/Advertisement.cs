// Stand-in for Unity Ads (not its code): initialising and showing are recorded in Calls; no ad is
// shown. A shown ad's result reaches its callback on a later frame: Skipped (nothing was watched)
// unless a test's own call sets TestResult.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		// every call, with its arguments, in order
		public static readonly List<string> Calls = new List<string>();

		// Skipped: every ad ends unwatched. Only a test's own call may set it.
		public static ShowResult TestResult = ShowResult.Skipped;

		public static void Initialize(string gameId, bool testMode)
		{
			Calls.Add("Initialize " + gameId + " " + testMode);
		}

		public static void Show(string zoneId, ShowOptions options)
		{
			Calls.Add("Show " + zoneId);
			ShowResult result = TestResult;
			Engine.Post(() =>
			{
				if (options != null && options.resultCallback != null) options.resultCallback(result);
			});
		}
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}
}
