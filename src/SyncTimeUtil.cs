/*
 * Provides day-boundary checks and timestamp conversions around the server clock. Timestamps are
 * shifted by a zone offset in milliseconds, chosen by TimeZoneFactor. They are then turned into
 * DateTime values, and the calendar day decides whether a stored moment counts as today. Daily
 * checks read their stamp from PlayerPrefs under the PrefEventLabel name, and the country-based
 * offset comes from the static time zone table.
 */
using System;
using System.Globalization;
using AldeLia;
using UnityEngine;

public class SyncTimeUtil : SYTARABehaviour
{
	public enum PrefEventLabel
	{
		DailySendHeart = 0,
		DailyRecommend = 1,
	}

	public enum TimeZoneFactor
	{
		None,
		Line,
		Local,
		KO_JP
	};

	public static string DATE_TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";

	/// <summary>
	/// ParseExact throws for null or for text that does not match DATE_TIME_FORMAT.
	/// </summary>
	public static System.DateTime GetDate(string inTime)
	{
		return DateTime.ParseExact(inTime, DATE_TIME_FORMAT, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Returns true unless the stored stamp falls on today's date in the default zone. An empty
	/// value, a value containing '/', and a value that does not parse as a number all give true.
	/// </summary>
	public static bool CanShowDailyLineTimeZone(PrefEventLabel inLabel)
	{
		string inPrefStr = PlayerPrefs.GetString (inLabel.ToString ());
		
		if (inPrefStr.IsNullOrEmpty () || inPrefStr.IndexOf("/") != -1)
			return true;

		if (IsToday (inPrefStr)) {
			return false;
		} else {
			return true;
		}
	}

	public static DateTime GetDateTimeNowTimeZone(TimeZoneFactor tzFactor = TimeZoneFactor.Line, double inSrcTimeStamp = -1)
	{
		double nowTime = 0;
		
		// A negative source stamp, including the default -1, means the current server time is
		// used.
		if (inSrcTimeStamp < 0) {
			nowTime = TimeManager.GetUnixTimeStampServerNow() + GetTimeZoneOffSet(tzFactor);
		} else {
			nowTime = inSrcTimeStamp + GetTimeZoneOffSet(tzFactor);
		}

		DateTime date = GameService.Misc.GetTimeFromUnixTimeStamp(nowTime);
		
		return date;
	}

	/// <summary>
	/// Both stamps get the same offset before conversion, so the day boundary moves to that zone's
	/// midnight. For example, the 9 hour offset adds 32,400,000 ms to both stamps before their
	/// dates are compared.
	/// </summary>
	public static bool IsToday(string inUTCTimeStamp, TimeZoneFactor tzFactor = TimeZoneFactor.Line)
	{
		double recordedTime = 0;
		
		if (inUTCTimeStamp.IsNullOrEmpty () || !double.TryParse(inUTCTimeStamp, out recordedTime))
		{
			return false;
		}

		recordedTime += GetTimeZoneOffSet(tzFactor);

		double nowTime = TimeManager.GetUnixTimeStampServerNow() + GetTimeZoneOffSet(tzFactor);
		DateTime date1 = GameService.Misc.GetTimeFromUnixTimeStamp(recordedTime);
		DateTime date2 = GameService.Misc.GetTimeFromUnixTimeStamp(nowTime);

		if (IsTheSameDay(date1, date2))
		{
			SYTARADebug.Log("[SyncUtil] TODAY!");
			
			return true;
		}
		
		SYTARADebug.Log("[SyncUtil] IS NOT TODAY!");
		
		return false;
	}

	public static bool IsTodayOrAfter(string inUTCTimeStamp, TimeZoneFactor tzFactor = TimeZoneFactor.Line)
	{
		double recordedTime = 0;
		
		if (inUTCTimeStamp.IsNullOrEmpty () || !double.TryParse(inUTCTimeStamp, out recordedTime))
		{
			return false;
		}
		
		recordedTime += GetTimeZoneOffSet(tzFactor);
		
		double nowTime = TimeManager.GetUnixTimeStampServerNow() + GetTimeZoneOffSet(tzFactor);
		DateTime date1 = GameService.Misc.GetTimeFromUnixTimeStamp(recordedTime);
		DateTime date2 = GameService.Misc.GetTimeFromUnixTimeStamp(nowTime);

		// A shifted record that is later than now, on another day, also counts, so future stamps
		// pass.
		if (IsTheSameDay(date1, date2) || date1 > date2)
		{
			SYTARADebug.Log("[SyncUtil] TODAY Or Afer!");
			
			return true;
		}
		
		SYTARADebug.Log("[SyncUtil] IS NOT TODAY & After!");
		
		return false;
	}

	public static double GetTimeZoneOffSet(TimeZoneFactor tzFactor)
	{
		double result = 0;

		// None must return here, because the switch's default branch would otherwise look up a
		// country offset.
		if(tzFactor == TimeZoneFactor.None)
			return 0;

		switch (tzFactor) {
		case TimeZoneFactor.KO_JP:
			result += ( 9 * 60 * 60 * 1000 );
			break;

		case TimeZoneFactor.Local:
		{
		  	TimeZone localZone = TimeZone.CurrentTimeZone;
			// Only the whole hours of the local offset are kept, so a +5:30 zone yields 5 hours,
			// or 18,000,000 ms.
			result = localZone.GetUtcOffset (System.DateTime.Now).Hours * 60 * 60 * 1000;
		}
			break;

		default:
			// Line, and any other factor without its own case, uses the hour offset for the
			// country code in Sns core info, converted to milliseconds.
			result = GetOffsetWithCountryCode(Sns.Instance.coreInfo.country) * 60 * 60 * 1000;
			break;
		}
		return result;
	}

	static bool IsTheSameDay(DateTime date1, DateTime date2)
	{
		return (date1.Year == date2.Year && date1.DayOfYear == date2.DayOfYear);
	}

	public static int WeekOfTheYear(TimeZoneFactor tzFactor = TimeZoneFactor.Line)
	{
		double nowTime = TimeManager.GetUnixTimeStampServerNow() + GetTimeZoneOffSet(tzFactor);
		DateTime date = GameService.Misc.GetTimeFromUnixTimeStamp(nowTime);
		Calendar calendar = new System.Globalization.GregorianCalendar (GregorianCalendarTypes.Localized);

		// With FirstDay and Monday, week 1 is the partial week holding the first day of the year.
		// In a year that starts on a Sunday, week 2 begins the next day.
		int weekOfYear = calendar.GetWeekOfYear(date, CalendarWeekRule.FirstDay, DayOfWeek.Monday);
		SYTARADebug.Log (string.Format("[Time] Week {0} of this year!", weekOfYear));

		return weekOfYear;
	}

	public static int GetOffsetWithCountryCode(string inCode)
	{
		foreach (ServerStatic.TimeZone t in Statics.Instance.time_zone.Values)
		{
			// The code match ignores case and the first matching entry wins. With no match, the
			// offset falls back to 9 hours.
			if(string.Compare(inCode, t.code, true) == 0)
			{
				return t.offset;
			}
		}

		return 9;
	}

	public static double GetFullTimeStamp(double inTime)
	{
		// Converts days to milliseconds: 1 day gives 86,400,000.
		return inTime * 24 * 60 * 60 * 1000;
	}

	public static string GetFullTimeStamp(string inTime)
	{
		double time;
		
		// Unparseable text leaves time at 0, so the result is "0".
		double.TryParse(inTime, out time);
		
		return (time * 24 * 60 * 60 * 1000).ToString();
	}

	public static string GetDayTimeStampTodayTimeZone(TimeZoneFactor tz = TimeZoneFactor.Line)
	{
		// Returns the whole number of days in the shifted stamp, truncated by the int cast. For
		// example, 200,000,000 ms gives 2.
		return ((int)((TimeManager.GetUnixTimeStampServerNow() + GetTimeZoneOffSet (tz)) / 24 / 60 / 60 / 1000)).ToString ();
	}

	public static bool IsPassedTime(string inTargetTimeString, TimeZoneFactor tzFactor, double inSrcTimeStamp = -1)
	{
		DateTime nowTime = GetDateTimeNowTimeZone (tzFactor, inSrcTimeStamp);
		// The target is read as wall-clock text and compared with the zone-shifted now, so both
		// must refer to the same zone.
		DateTime targetTime = GetDate (inTargetTimeString);

		return (nowTime >= targetTime);
	}

	
}
