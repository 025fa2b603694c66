/*
 * Maps a language tag or a two-letter country code to a game language code. It does this through a
 * chain of exact, case-sensitive comparisons checked from top to bottom. Lowercase entries are
 * language tags and uppercase entries are country codes, so either form can be passed in. Input
 * that matches nothing falls back to "en".
 */
using UnityEngine;

namespace Utils
{
	class GameLanguage
	{
		/// <summary>
		/// The first matching branch wins, so codes listed in two groups resolve to the earlier
		/// one: "BE" returns "fr", not "du", and "GW" returns "fr", not "es". code must not be
		/// null.
		/// </summary>
		public static string GetLanguage(string code)
		{
			if (code.Equals("ko") || code.Equals("kr") || code.Equals("KR"))
			{
				return "kr";
			} 
			else if (code.Equals("ja") || code.Equals("jp") || code.Equals("JP"))
			{
				return "jp";
			} 
			else if (code.Equals("zh") || code.Equals("zh-Hans") || code.Equals("zh-Hant") || code.Equals("CN") || code.Equals("TW") || code.Equals("HK"))
			{
				// Chinese returns "cn" here, whereas DeviceLanguage.GetLanguageCode returns "zh".
				return "cn";
			}
			else if (code.Equals("fr") || code.Equals("CD") || code.Equals("FR") || code.Equals("CA") ||
			         code.Equals("MG") || code.Equals("CM") || code.Equals("CI") || code.Equals("BF") ||
			         code.Equals("NE") || code.Equals("SN") || code.Equals("ML") || code.Equals("BE") ||
			         code.Equals("GN") || code.Equals("RW") || code.Equals("TD") || code.Equals("HT") ||
			         code.Equals("BI") || code.Equals("SZ") || code.Equals("TG") || code.Equals("CF") ||
			         code.Equals("CG") || code.Equals("GA") || code.Equals("KM") || code.Equals("GW") ||
			         code.Equals("DJ") || code.Equals("JU") || code.Equals("VU") || code.Equals("SC") || code.Equals("MO"))
			{
				return "fr";
			}
			else if (code.Equals("de") || code.Equals("AT") || code.Equals("LI") || code.Equals("DE") ||
			         code.Equals("CH") || code.Equals("BE") || code.Equals("RO"))
			{
				// German returns "du" here, whereas DeviceLanguage.GetLanguageCode returns "de".
				return "du";
			}
			else if (code.Equals("es") || code.Equals("ES") || code.Equals("MX") || code.Equals("CR") || 
			         code.Equals("SV") || code.Equals("GT") || code.Equals("HN") || code.Equals("NI") || 
			         code.Equals("PA") || code.Equals("CU") || code.Equals("PR") || code.Equals("DM") || 
			         code.Equals("AR") || code.Equals("BO") || code.Equals("CL") || code.Equals("CO") || 
			         code.Equals("EC") || code.Equals("PY") || code.Equals("PE") || code.Equals("UY") || 
			         code.Equals("VE") || code.Equals("GW"))
			{
				return "es";
			}
			else if (code.Equals("ru") || code.Equals("RU") || code.Equals("EE") || code.Equals("LV") || 
			         code.Equals("LT") || code.Equals("MD") || code.Equals("BY") || code.Equals("UA") || 
			         code.Equals("UZ") || code.Equals("KZ") || code.Equals("KG") || code.Equals("TM") || 
			         code.Equals("TJ") || code.Equals("GE") || code.Equals("AM") || code.Equals("AZ"))
			{
				return "ru";
			}
			else if (code.Equals("pt") || code.Equals("pt-PT") || code.Equals("PT") || code.Equals("BR"))
			{
				return "pt";
			}
			else if (code.Equals("it") || code.Equals("IT"))
			{
				return "it";
			}
			else if (code.Equals("en") || code.Equals("US"))
			{
				// This branch and the final fallback both give "en".
				return "en";
			}
			
			return "en";

		}
	}
}
