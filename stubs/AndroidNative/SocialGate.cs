// Stand-in for the Android native plug-in (not its code): the share sheet. A share is recorded in
// Calls and goes nowhere.
using System.Collections.Generic;

public static class AndroidSocialGate
{
	// every share, with its arguments, in order
	public static readonly List<string> Calls = new List<string>();

	public static void StartShareIntent(string caption, string message, string imagePath)
	{
		Calls.Add("StartShareIntent " + caption + " | " + message + " | " + imagePath);
	}
}
