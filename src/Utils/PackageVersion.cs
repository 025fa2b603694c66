/*
 * Reads the running Android app's own package info through Unity's Java bridge. From the current
 * activity it gets the package name and the PackageManager, then looks up PackageInfo with flags
 * 0. It returns either the versionName string or the integer versionCode field, and each Java
 * proxy is disposed as the method leaves.
 */
using UnityEngine;

namespace Utils
{
	/// <summary>
	/// Package Version
	/// </summary>
	class PackageVersion
	{
		public static string GetVersion()
		{
			using (var UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) { 		
				using (var currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
					string packageName = currentActivity.Call<string>("getPackageName");
					using (var pm = currentActivity.Call<AndroidJavaObject>("getPackageManager")) { 
						// Flags 0 asks for no optional data; the version fields are filled in
						// either way.
						using (var packageInfo = pm.Call<AndroidJavaObject>("getPackageInfo", packageName, 0)) {
							return packageInfo.Get<string>("versionName");
						}
					}
				}
			}
		}

		public static int GetVersionCode()
		{			
			using (var UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) { 		
				using (var currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
					string packageName = currentActivity.Call<string>("getPackageName");
					using (var pm = currentActivity.Call<AndroidJavaObject>("getPackageManager")) { 
						using (var packageInfo = pm.Call<AndroidJavaObject>("getPackageInfo", packageName, 0)) {
							return packageInfo.Get<int>("versionCode");
						}
					}
				}
			}
		}
	}
}
