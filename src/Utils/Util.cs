using System;
using System.Globalization;
using UnityEngine;

namespace Utils
{
	public class Util
	{
		public static int CalcWeek(DateTime logintime)
		{
			DateTime temp = logintime.AddDays(-1);
			CalendarWeekRule rule = CultureInfo.CurrentCulture.DateTimeFormat.CalendarWeekRule;
			DayOfWeek dayOfWeek = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
			return CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(temp, rule, dayOfWeek);
		}
	}
}
