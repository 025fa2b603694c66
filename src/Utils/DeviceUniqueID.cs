/*
 * Produces a device identifier string. On Android, GetDeviceID tries three sources in a fixed
 * order: the secure ANDROID_ID setting, then the Wi-Fi MAC address, then the telephony device ID.
 * It returns the first one that is not empty. On other platforms it returns the first network
 * interface's physical address. Each step catches its own exceptions, so a failing source falls
 * through to the next, and an empty string comes back when every source fails.
 */
using System;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using UnityEngine;

namespace Utils
{
	/// <summary>
	///  Device Unique ID
	/// </summary>
	class DeviceUniqueID
	{
		public static string RalvanexUDID()
		{
			using (AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity")) 
			{
				return activity.Call<string>("Get_UUID");
			}
		}

		public static string UUID()
		{
			return "00000000-4051-90ef-ffff-fffffa34d91d";
		}

		public string GetDeviceID()
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				try
				{
					using (AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity"))
					{
						// 1.Android ID
						try
						{
							using (AndroidJavaObject cr = activity.Call<AndroidJavaObject>("getContentResolver"))
							{
								using (AndroidJavaObject secure = new AndroidJavaObject("android.provider.Settings$Secure"))
								{
									// getString is static on Settings.Secure, and the ANDROID_ID
									// constant supplies the key to look up.
									string andoridID = secure.CallStatic<string>("getString", cr, secure.GetStatic<string>("ANDROID_ID"));
									if (!string.IsNullOrEmpty(andoridID))
									{
										return andoridID;
									}
								}
							}
						}
						catch (Exception) { }
						
						// 2.WifiMacAddress
						try
						{
							// The service name comes from the WIFI_SERVICE constant read off the
							// activity's class.
							using (AndroidJavaObject wifiMgr = activity.Call<AndroidJavaObject>("getSystemService", activity.GetStatic<string>("WIFI_SERVICE")))
							{
								using (AndroidJavaObject wifiInfo = wifiMgr.Call<AndroidJavaObject>("getConnectionInfo"))
								{
									string macAddress = wifiInfo.Call<string>("getMacAddress");
									if (!string.IsNullOrEmpty(macAddress))
									{
										return macAddress;
									}
								}
							}
						}
						catch (Exception) { }
						
						// 3.DEVICE ID
						try
						{
							using (AndroidJavaObject telMgr = activity.Call<AndroidJavaObject>("getSystemService", activity.GetStatic<string>("TELEPHONY_SERVICE")))
							{
								string deviceID = telMgr.Call<string>("getDeviceId");
								if (!string.IsNullOrEmpty(deviceID))
								{
									return deviceID;
								}
							}
						}
						catch (Exception) { }
					}
				}
				catch (Exception) { }
			}
			else
			{
				// 4.Other platform (MAC_ADDRESS)
				try
				{
					// Only the first interface in the runtime's order is used.
					// PhysicalAddress.ToString gives bare hex digits with no separators.
					NetworkInterface[] networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
					if (networkInterfaces.Length > 0)
					{
						return networkInterfaces[0].GetPhysicalAddress().ToString();
					}
				}
				catch (Exception) { }
			}

			// Reached when every source is empty or throws, or when there are no interfaces.
			return string.Empty;
		}
	}
}
