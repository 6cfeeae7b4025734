/*
 * Friend entry that combines decoded server fields with the friend lists in Sns.Instance and
 * interval settings from Statics.Instance.systems. Display helpers resolve names, words and
 * profile URLs, falling back to localized text. Timing helpers compare stored millisecond
 * timestamps with TimeManager's server time. The setters stamp new times and mark
 * FriendCacheManager's friend set dirty, and PublishToFriendSet serializes the entry under its
 * platform_id.
 */
using ServerData;
using SimpleJSON;

namespace ServerData
{
public class LineFriend
{
    public string user_id;
    public string inv_cv;
    public string invite_cnt;
    public UserData user_data;

    public string invite_snd_tm;

    public string my_word;

    public string platform_id;
    public string user_key;

    public string heart_snd_tm;

    public string heart_req_tm;

    public bool IsLineMsgBlocked()
    {
        // True only when user_data exists and its msg_blocked field is exactly "1".
        if (user_data != null && user_data.msg_blocked != null && user_data.msg_blocked == "1")
        {
            return true;
        }
        return false;
    }

    public string GetUserName(bool isShorten = true)
    {
        // Looks in appFriends first, then noAppFriends, and falls back to the TTL_LINE_FRIEND
        // locale text. Names longer than NICKNAME_MAX_LENGTH are cut to that many characters plus
        // "..", so a limit of 8 turns a 10-character name into 8 characters followed by "..".
        string result = null;
        if (!ExtensionMethod.IsNullOrEmpty(platform_id))
        {
            if (Sns.Instance.appFriends.ContainsKey(platform_id))
            {
                result = Sns.Instance.appFriends[platform_id].nickname;
            }
            else if (Sns.Instance.noAppFriends.ContainsKey(platform_id))
            {
                result = Sns.Instance.noAppFriends[platform_id].nickname;
            }
        }
        else
        {
            AldeLia.SYTARADebug.Log("[LINE FRIEND] PLATFORM ID IS NULL!");
        }

        if (result == null)
        {
            result = ELocale.TTL_LINE_FRIEND.ToString().Locale();
        }

        if (isShorten && result.Length > MessageManager.NICKNAME_MAX_LENGTH)
        {
            result = string.Format("{0}..", result.Substring(0, MessageManager.NICKNAME_MAX_LENGTH));
        }

        return result;
    }

    public string GetUserWord(bool isUseDefault = true)
    {
        // A my_word of null, empty or "null" counts as missing.
        if (my_word.IsNullOrEmpty())
        {
            if (isUseDefault)
            {
                return ELocale.DESC_PROFILE_WORD.ToString().Locale();
            }
            else
            {
                return string.Empty;
            }
        }

        if(my_word.Length > PopupProfile.WORD_MAX_CHAR)
        {
            return string.Format("{0}...", my_word.Substring(0,PopupProfile.WORD_MAX_CHAR));
        }

        return my_word;
    }


    public string GetProfileUrl(bool isSmall = false)
    {
        // Returns empty when platform_id is missing or found in neither friend list; otherwise
        // returns the stored profile image URL with /small or /large appended.
        if (platform_id.IsNullOrEmpty())
            return string.Empty;

        string url = string.Empty;
        if (Sns.Instance.appFriends.ContainsKey(this.platform_id))
        {
            url = Sns.Instance.appFriends[this.platform_id].profileImageUrl;
        }
        else if (Sns.Instance.noAppFriends.ContainsKey(this.platform_id))
        {
            url = Sns.Instance.noAppFriends[this.platform_id].profileImageUrl;
        }
        else
        {
            return string.Empty;
        }

        var size = isSmall ? "small" : "large";

        return string.Format("{0}/{1}", url, size);
    }

    public bool CanSendHeartMessage(bool isRequest = false)
    {
        return isRequest ? IsAvailable(heart_req_tm, isRequest) : IsAvailable(heart_snd_tm, isRequest);
    }

    public bool IsAvailable(string inTime, bool isRequest)
    {
        // Null or "null" means no time was ever stored, so the action is allowed. Requests use
        // heart_request_interval when that setting exists and otherwise heart_send_interval.
        if (inTime == null || inTime == "null")
        {
            return true;
        }

        double hour = 0;

        if (isRequest)
        {
            if (Statics.Instance.systems.ContainsKey("heart_request_interval"))
            {
                hour = Statics.Instance.systems["heart_request_interval"].value.DoubleValue();
            }
            else
            {
                hour = Statics.Instance.systems["heart_send_interval"].value.DoubleValue();
            }
        }
        else
        {
            hour = Statics.Instance.systems["heart_send_interval"].value.DoubleValue();
        }

        // Both times are in milliseconds, so dividing by 3,600,000 gives hours, and the elapsed
        // time must strictly exceed the interval: 7,200,000 ms against an interval of 2 gives
        // false. A stored time that can't be parsed reads as 0, which makes the elapsed hours very
        // large, so the check passes.
        double hoursPassed = (TimeManager.GetUnixTimeStampServerNow() - ExtensionMethod.DoubleValue(inTime)) / (1000 * 3600);
        return hoursPassed > hour;
    }

    public void SetSendHeartMessageTime(bool isRequest)
    {
        // Stores the current server time in the field that CanSendHeartMessage reads for the same
        // isRequest value.
        if (isRequest)
        {
            heart_req_tm = TimeManager.GetUnixTimeStampServerNow().ToString();
        }
        else
        {
            heart_snd_tm = TimeManager.GetUnixTimeStampServerNow().ToString();
        }

        FriendCacheManager.it.SetDirtyFriendSet(true);
    }

    public double GetInviteSendTime()
    {
        // Returns 0 when invite_snd_tm is missing or not a number.
        double time = 0;
        double.TryParse(invite_snd_tm, out time);

        return time;

    }

    public bool IsAvailableInvite()
    {
        // Checks run in this order. A non-empty user_id blocks the invite, and an invite time that
        // was never stored allows it. A stored campaign version that differs from
        // invite_campaign_version (0 when absent) also allows it; otherwise the re-invite interval
        // decides. inv_cv goes through int.Parse, so non-numeric text throws.
        if (!user_id.IsNullOrEmpty())
        {
            return false;
        }

        if (string.IsNullOrEmpty(invite_snd_tm))
        {
            return true;
        }

        int iv = !string.IsNullOrEmpty(inv_cv) ? int.Parse(inv_cv) : 0;

        int cv = Statics.Instance.systems.ContainsKey("invite_campaign_version") ? Statics.Instance.systems["invite_campaign_version"].intValue : 0;

        if (iv != cv)
        {
            return true;
        }

        return IsReInviteTimePassed();
    }

    private bool IsReInviteTimePassed()
    {
        double hoursPassed = (TimeManager.GetUnixTimeStampServerNow() - ExtensionMethod.DoubleValue(invite_snd_tm)) / (1000 * 3600);
        double hours_interval = 24;
        // TryParse assigns hours_interval even when it fails, so unparsable text yields an
        // interval of 0.
        double.TryParse(Statics.Instance.systems[InviteManager.INTERVAL].value, out hours_interval);
        AldeLia.SYTARADebug.Log(string.Format("Can RE-Invite friend: [Hours Passed: {0} > Interval: {1}], {2}", (int)hoursPassed, hours_interval, hoursPassed > hours_interval));

        return hoursPassed > hours_interval;
    }

    public void SetInviteTime()
    {
        // Records the campaign version ("0" when the setting is absent) along with the send time,
        // so IsAvailableInvite allows a new invite once the version changes.
        inv_cv = !Statics.Instance.systems.ContainsKey(InviteManager.CAMPAIGN_VERSION) ? "0" : Statics.Instance.systems[InviteManager.CAMPAIGN_VERSION].value;
        invite_snd_tm = TimeManager.GetUnixTimeStampServerNow().ToString();
        FriendCacheManager.it.SetDirtyFriendSet(true);
    }

    public JSONClass PublishToFriendSet(string excludeProperty = null)
    {
        JSONClass result = new JSONClass();



        // Wraps the encoded fields in an object keyed by platform_id; EncodeToJsonClass leaves
        // user_data out because it is not a primitive or string field.
        result.Add(this.platform_id, this.EncodeToJsonClass(excludeProperty));

        return result;
    }
}
}
