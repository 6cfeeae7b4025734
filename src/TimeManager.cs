using System;
using System.Text;
using AldeLia;

/// <summary>
/// Time helpers. Unix time stamps are in milliseconds; server now is the steady server time kept
/// by MonoJuggler from ServerModel's "_stm".
/// </summary>
public static class TimeManager
{
	private static readonly DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	public static double GetUnixTimeStampServerNow()
	{
		return MonoJuggler.it.steadyServerTime;
	}

	/// <summary>
	/// The clock value of t is used as it is, whatever its Kind.
	/// </summary>
	public static ulong GetUnixTimeStamp(DateTime t)
	{
		return (ulong)(t - UNIX_EPOCH).TotalMilliseconds;
	}

	public static double ConvertToUnixTime(DateTime t)
	{
		return (t - UNIX_EPOCH).TotalMilliseconds;
	}

	public static DateTime GetTimeFromUnixTimeStamp(double unixTime)
	{
		return UNIX_EPOCH.AddMilliseconds(unixTime);
	}

	public static DateTime GetNow()
	{
		return DateTime.Now;
	}

	public static DateTime GetUtcNow()
	{
		return DateTime.UtcNow;
	}

	/// <summary>
	/// "HH:MM:SS" with the hours not wrapped at a day; a negative time shows as 00:00:00.
	/// </summary>
	public static string GetTimeString(int seconds)
	{
		if (seconds < 0)
		{
			seconds = 0;
		}
		return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, (seconds / 60) % 60, seconds % 60);
	}

	/// <summary>
	/// Up to count units (day, hour, minute, second), from the largest one that is not zero, each
	/// as the number followed by its localized unit, for example "2d 5h". Empty when seconds is 0
	/// or less.
	/// </summary>
	public static string GetTimeString2(int seconds, int count = 3)
	{
		if (seconds <= 0)
		{
			return string.Empty;
		}

		int[] values = new int[] { seconds / 86400, (seconds / 3600) % 24, (seconds / 60) % 60, seconds % 60 };
		ELocale[] units = new ELocale[] { ELocale.TIME_DAY, ELocale.TIME_HOUR, ELocale.TIME_MINUTE, ELocale.TIME_SECOND };

		StringBuilder sb = new StringBuilder();
		int first = 0;
		while (values[first] == 0)
		{
			first++;
		}
		for (int i = first; i < values.Length && i < first + count; i++)
		{
			if (sb.Length > 0)
			{
				sb.Append(" ");
			}
			sb.Append(values[i]).Append(units[i].ToString().Locale());
		}
		return sb.ToString();
	}
}
