using System.Security.Cryptography;
using UnityEngine;

namespace Utils
{
	class DevicePath
	{
		public static string writeableDataPath
		{
			get
			{
				string path = null;
#if UNITY_IOS || UNITY_ANDROID
				path = Application.persistentDataPath;
#endif
				return path;
			}
		}
		
		public static string writeableCachePath
		{
			get
			{
				string path = null;
#if UNITY_IOS || UNITY_ANDROID
				path = Application.temporaryCachePath;
#endif
				return path;
			}
		}
	}
		
}
