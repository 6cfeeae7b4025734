/*
 * Holds one notice record, builds language-specific image links and decides whether a notice
 * should be shown. GetImageLink and GetSmallImageLink insert a language suffix before the link's
 * last dot and remember the result, which LoadedImageLink and LoadedSmallImageLink return later,
 * so a Get call must come first or those return an empty string. CheckEvent looks a notice up by
 * id in Statics.Instance.line_game_notice, applies the per-day skip stored by RegistDontShowAgain,
 * and then runs the enabled, os, version, time and country checks, reusing LineGameEvent's
 * validators.
 */
using SimpleJSON;
using AldeLia;
using System;
using UnityEngine;

namespace ServerStatic
{
	public class LineGameNotice
    {
        public int id;

        public int enabled;

        public int show_tmrw;

        public string country;

        public string start_at;

        public string finish_at;

        public string os;

        public string c_ver;

        public int chk_ver_type;

        public string image_link;

        public string s_image_link;

        public string bt_link;

        public string updated;

        /// <summary>
        /// Null until a Get call stores a link; the Loaded methods turn that null into an empty
        /// string.
        /// </summary>
        string _loadedImageLink;
        string _loadedSmallImageLink;

        public string LoadedImageLink()
        {
            return (_loadedImageLink != null) ? _loadedImageLink : string.Empty;
        }

        public string GetImageLink(bool isDefault = false)
        {
            if (isDefault)
            {
                return _loadedImageLink = image_link;
            }

            // With no dot, LastIndexOf gives -1 and Insert throws for any non-null prefix. A link
            // such as "a/notice.png" with Japanese selected becomes "a/notice.ja.png".
            int dotIndex = image_link.LastIndexOf(".");
            string localPrefix = GetLocaleImagePrefix();
            if (localPrefix == null)
            {
                return _loadedImageLink = image_link;
            }

            return _loadedImageLink = image_link.Insert(dotIndex, localPrefix);
        }

        public string LoadedSmallImageLink()
        {
            return (_loadedSmallImageLink != null) ? _loadedSmallImageLink : string.Empty;
	    }

        public string GetSmallImageLink(bool isDefault = false)
        {
            if (isDefault)
            {
                return _loadedSmallImageLink = s_image_link;
            }

            int dotIndex = s_image_link.LastIndexOf(".");
            string localPrefix = GetLocaleImagePrefix();
            if (localPrefix == null)
            {
                return _loadedSmallImageLink = s_image_link;
            }

            return _loadedSmallImageLink = s_image_link.Insert(dotIndex, localPrefix);
        }

        /// <summary>
        /// Maps the user language to a file suffix for ko, ja, th and zh-Hant (shortened to .zh);
        /// any other language returns null, and the callers then keep the link unchanged.
        /// </summary>
        string GetLocaleImagePrefix()
        {
            string prefix = null;
            switch (PopupLanguage.GetUserLanguage())
            {
                case "ko":
                    prefix = ".ko";
                    break;
                case "ja":
                    prefix = ".ja";
                    break;
                case "th":
                    prefix = ".th";
                    break;
                case "zh-Hant":
                    prefix = ".zh";
                    break;
                default:
                    break;
            }

            return prefix;
        }

        /// <summary>
        /// 오늘 더이상 보지 않기
	    /// 이벤트 검사 여부를 판단하는 기준시간을 Refresh 한다...
        /// </summary>
        /// <param name="event_id"></param>
        public static void RegistDontShowAgain(int event_id)
        {
            // Stores only the UTC day of the year, so the skip lasts until that day number
            // changes, and the same day number in a later year matches again.
            PlayerPrefs.SetInt("Notice_" + event_id, TimeManager.GetUtcNow().DayOfYear);
        }

        /// <summary>
        /// Returns true only when every check passes; with isCheckShowToday false the stored skip
        /// day is ignored. An id missing from Statics.Instance.line_game_notice returns false
        /// instead of throwing.
        /// </summary>
        public static bool CheckEvent(int event_id, bool isCheckShowToday)
        {
            if (isCheckShowToday == true)
            {
                // An unset key reads as 0 while DayOfYear is at least 1, so a notice that was
                // never registered is not skipped.
                if (PlayerPrefs.GetInt("Notice_" + event_id) == TimeManager.GetUtcNow().DayOfYear)
                    return false;
            }

            if (Statics.Instance.line_game_notice.ContainsKey(event_id) == false)
                return false;

            LineGameNotice notice = Statics.Instance.line_game_notice[event_id];

            if (notice.enabled == 0) return false;
            // Only the exact value "ios" is rejected; any other os text passes, unlike
            // LineGameEvent.IsVaild, which requires "google".
            if (notice.os == "ios") return false;
            if (LineGameEvent.IsValidVersion(notice.chk_ver_type, notice.c_ver) != true) return false;
            if (LineGameEvent.IsValidTime(notice.start_at, notice.finish_at) != true) return false;

            // 국가 검사
            if (Sns.Instance.coreInfo.country.IsNullOrEmpty() || !LineGameEvent.IsValidCountry(notice.country))
            {
                // Reached when the device country is empty or the notice's country text does not
                // allow it.
                SYTARADebug.Log("[GameEvent] Country checking : Failed");
                return false;
            }

            return true;
        }
    }
}
