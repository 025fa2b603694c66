/*
 * Maps the device's default Java locale, read through Unity's Android bridge, to the short
 * language codes the game uses. GetLanguage and GetCountry each query java.util.Locale.getDefault.
 * GetLanguage passes the language through GetLanguageCode, while GetCountry only lowercases the
 * country. UnitySystemLanguage instead returns the name of Unity's SystemLanguage enum value.
 */
using UnityEngine;

namespace Utils
{
	class DeviceLanguage
	{
		/// <summary>
		/// Matching is exact and case-sensitive, and lang must not be null. Anything unlisted, such
		/// as "nl" or "ko-KR" with a hyphen, falls back to "en". Korean gives "kr" and Japanese
		/// gives "jp".
		/// </summary>
		public static string GetLanguageCode(string lang)
		{
			string sLang = "en";
			if (lang.Equals("ko") || lang.Equals("ko_KR"))
			{
				sLang = "kr";
			}
			else if (lang.Equals("ja") || lang.Equals("ja_JP"))
			{
				sLang = "jp";
			}
			else if (lang.Equals("zh") || lang.Equals("zh_CN") || lang.Equals("zh_TW"))
			{
				sLang = "zh";
			}
			else if (lang.Equals("fr") || lang.Equals("fr_FR"))
			{
				sLang = "fr";
			}
			else if (lang.Equals("de") || lang.Equals("de_DE"))
			{
				sLang = "de";
			}
			else if (lang.Equals("es") || lang.Equals("es_ES"))
			{
				sLang = "es";
			}
			else if (lang.Equals("ru") || lang.Equals("ru_RU"))
			{
				sLang = "ru";
			}
			else if (lang.Equals("pt") || lang.Equals("pt_PT") || lang.Equals("pt_BR"))
			{
				sLang = "pt";
			}
			else if (lang.Equals("it") || lang.Equals("it_IT"))
			{
				sLang = "it";
			}

			return sLang;
		}

		public static string GetLanguage()
		{
			using (AndroidJavaClass cls_Locale = new AndroidJavaClass("java.util.Locale"))
			{
				using (AndroidJavaObject locale = cls_Locale.CallStatic<AndroidJavaObject>("getDefault"))
				{
					// Locale.getLanguage returns only the language part, such as "ko".
					string lang = locale.Call<string>("getLanguage");
					return GetLanguageCode(lang);
				}
			}
		}

		public static string UnitySystemLanguage()
		{
			return Application.systemLanguage.ToString();
		}

		public static string GetCountry()
		{
			using (AndroidJavaClass cls_Locale = new AndroidJavaClass("java.util.Locale"))
			{
				using (AndroidJavaObject locale = cls_Locale.CallStatic<AndroidJavaObject>("getDefault"))
				{
					string country = locale.Call<string>("getCountry");
					// The country is lowercased, so "KR" becomes "kr".
					return country.ToLower();
				}
			}
		}

	}
}
