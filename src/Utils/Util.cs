/*
 * CalcWeek returns the week-of-year number for the day before logintime, using the current
 * culture's calendar, week rule and first day of the week.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace Utils
{
	public class Util
	{
		public static int CalcWeek(DateTime logintime)
		{
			// Stepping back one day shifts the week boundary. With Sunday as the first day, a
			// Sunday login still counts in the previous week, so weeks effectively run Monday to
			// Sunday.
			DateTime dayBefore = logintime.AddDays(-1);
			CalendarWeekRule rule = CultureInfo.CurrentCulture.DateTimeFormat.CalendarWeekRule;
			DayOfWeek dayOfWeek = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
			return CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(dayBefore, rule, dayOfWeek);
		}
	}
}
