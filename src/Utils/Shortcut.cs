/*
 * Asks a Java shortcut plugin to add a shortcut. It fetches the plugin's singleton, gives it the
 * current activity as its context, and queues addShortcut to run on the Android UI thread through
 * runOnUiThread.
 */
using UnityEngine;

namespace Utils
{
	class Shortcut
	{
		public static void Create()
		{
			using(AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				AndroidJavaObject activity = cls.GetStatic<AndroidJavaObject>("currentActivity");
				
				using(AndroidJavaClass clsPlugin = new AndroidJavaClass("com.lormelin.shortcutplugin.shortcutmanager"))
				{
					if(clsPlugin != null)
					{
						AndroidJavaObject shortcutmgr = clsPlugin.CallStatic<AndroidJavaObject>("Instance");
						shortcutmgr.Call("setContext", activity);
						activity.Call("runOnUiThread", new AndroidJavaRunnable(()=>
						                                                       {
							shortcutmgr.Call("addShortcut");
						}));
					}
				}
			}
		}

	}
}
