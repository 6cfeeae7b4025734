/*
 * Helpers for the attendance screens. They pick reward rows of one type from the static table and
 * decide whether a reward can be claimed from the last claim time. They also choose the weekly
 * main attendance type, split an event's JSON reward list into strings, and build localized "time
 * left" text. Every time check goes through SyncTimeUtil or TimeManager with the Line time-zone
 * factor, and both left-time methods share one formatting rule that puts the "left" label first
 * for some languages.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

public class AttendInfo
{

    /// <summary>
    /// Scans every value of the static attend_reward table and returns a new list. The list is
    /// empty when no row has this attend_type, and its order follows the table's enumeration order.
    /// </summary>
    public static List<ServerStatic.AttendReward> GetRewardWithType(Int64 inType)
    {
        List<ServerStatic.AttendReward> ret = new List<ServerStatic.AttendReward>();

        foreach (ServerStatic.AttendReward each in Statics.Instance.attend_reward.Values)
        {
            if (each.attend_type == inType)
            {
                ret.Add(each);
            }
        }
        return ret;
    }

    public static bool CanGetAttendReward(string inLastTime)
    {
        double val = 0;
        // If parsing fails, val stays 0, and that 0 is what gets normalized and compared.
        double.TryParse(inLastTime, out val);
        val = SyncTimeUtil.GetFullTimeStamp(val);
        // A last claim that falls today or later in the Line zone blocks the claim; anything
        // earlier allows it.
        if (SyncTimeUtil.IsTodayOrAfter(val.ToString(), SyncTimeUtil.TimeZoneFactor.Line))
        {
            return false;
        }
        return true;
    }

    public static int GetValidMainAttendTypeToday()
    {
        int val = SyncTimeUtil.WeekOfTheYear(SyncTimeUtil.TimeZoneFactor.Line);
        // Odd week numbers give type 1 and even ones give type 2; for example, week 7 gives 1 and
        // week 8 gives 2.
        return (val % 2 == 1) ? 1 : 2;
    }

    public static string GetAttendLeftTime(string inAttendEndDay)
    {
        double unixTimeMilliSecs;
        double.TryParse(inAttendEndDay, out unixTimeMilliSecs);

        // Server now and the end stamp are both divided by 1000, so both are taken as milliseconds
        // and leftSec is in seconds; the Line zone offset is then removed in seconds too.
        double remainSec = TimeManager.GetUnixTimeStampServerNow() / 1000d;
        double endTime = (SyncTimeUtil.GetFullTimeStamp(unixTimeMilliSecs) / 1000f);
        double leftSec = endTime - remainSec;
        leftSec -= (SyncTimeUtil.GetTimeZoneOffSet(SyncTimeUtil.TimeZoneFactor.Line) / 1000d);
        string RemainingCount = string.Empty;
        if (leftSec < 0d)
        {
            leftSec = 0d;
            RemainingCount = AppExtensionMethod.Locale(ELocale.DESC_CLOSING_ATTEND.ToString());
        }
        else
        {
            // For ja, th and zh-Hant the "left" label comes before the time text; every other
            // language puts it after.
            switch (PopupLanguage.GetUserLanguage())
            {
                case "ja":
                case "th":
                case "zh-Hant":
                    RemainingCount = string.Format("{1} {0}", TimeManager.GetTimeString2((int)leftSec, 2), AppExtensionMethod.Locale(ELocale.COMM_LEFT.ToString()));
                    break;
                default:
                    RemainingCount = string.Format("{0} {1}", TimeManager.GetTimeString2((int)leftSec, 2), AppExtensionMethod.Locale(ELocale.COMM_LEFT.ToString()));
                    break;
            }
        }

        return RemainingCount;
    }

    public static List<string> GetAttendSpecialRewards(ServerStatic.LineGameEvent inData)
    {
        SimpleJSON.JSONNode node = null;
        node = SimpleJSON.JSON.Parse(inData.sub);

        SimpleJSON.JSONArray rawData = node.AsArray;
        List<string> ret = new List<string>();
        string tmpData = null;

        // Each element's string form loses all double quotes and backslashes, so an element
        // written as "\"abc\"" is added as abc.
        foreach (object obj in rawData)
        {
            tmpData = obj.ToString().Replace("\"", string.Empty).Replace("\\", string.Empty);
            ret.Add(tmpData);
        }

        return ret;
    }

    public static string GetAttendSpecialLeftTime(string inEndDate)
    {
        if (ExtensionMethod.IsNullOrEmpty(inEndDate))
        {
            return string.Empty;
        }

        DateTime endDate = SyncTimeUtil.GetDate(inEndDate);
        DateTime nowDate = SyncTimeUtil.GetDateTimeNowTimeZone(SyncTimeUtil.TimeZoneFactor.Line);

        double endTime = TimeManager.ConvertToUnixTime(endDate);
        double nowTime = TimeManager.ConvertToUnixTime(nowDate);

        // Both instants come from ConvertToUnixTime and the difference is divided by 1000 to get
        // seconds. No zone offset is subtracted here, because "now" is already taken in the Line
        // zone.
        double leftSec = (endTime - nowTime) / 1000d;
        string RemainingCount = string.Empty;
        if (leftSec < 0d)
        {
            leftSec = 0d;
            RemainingCount = AppExtensionMethod.Locale(ELocale.DESC_CLOSING_ATTEND.ToString());
        }
        else
        {
            switch (PopupLanguage.GetUserLanguage())
            {
                case "ja":
                case "th":
                case "zh-Hant":
                    RemainingCount = string.Format("{1} {0}", TimeManager.GetTimeString2((int)leftSec, 2), AppExtensionMethod.Locale(ELocale.COMM_LEFT.ToString()));
                    break;
                default:
                    RemainingCount = string.Format("{0} {1}", TimeManager.GetTimeString2((int)leftSec, 2), AppExtensionMethod.Locale(ELocale.COMM_LEFT.ToString()));
                    break;
            }
        }
        return RemainingCount;
    }


}
