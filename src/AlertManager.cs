/*
 * Holds serializable records for friends and invite targets, plus a lazily created holder of two
 * alert switches. FriendInfo packs its push and message-block options as bits of one int flag and
 * stores its coin amount as a string. It returns nickname, image URL and note after passing them
 * through Decode. NeedToUpdate compares a stored timestamp against a day interval read from
 * Statics, and ResetUpdateStamp renews that timestamp from GameService.Misc.Now.
 */
using System;

[Serializable]
public class FriendInfo
{
    // P:B 이후로는 Friends SDK 의 기능을 받아오지 않고 자체 처리하여 관리한다.
    public string user_id = string.Empty;
    public string platform_id = string.Empty;
    public string nickname = string.Empty;
    public string img_url = string.Empty;
	public bool img_visible = true; // 사진 보여주기 옵션

	/// <summary>
	/// Bit values combined in flag: PushEnabled is bit 0 and MessageBlocked is bit 1, so flag 3
	/// means both are set.
	/// </summary>
	public enum FlagType
	{
		None = 0,
        PushEnabled = 1 << 0, // Push 알림 옵션	0000 0000 0000 0001
		MessageBlocked = 1 << 1, // 메시지 차단 상태	0000 0000 0000 0010
		All = 0x7fffffff
	}
	
    public string note = string.Empty;
    public string updatedTime = string.Empty; // 최근 업데이트시간
    public int flag = 0;
    public string _coin="";

    /// <summary>
    /// Starts with flag 1 (push on, not blocked) and _coin holding the text of 0.
    /// </summary>
    public FriendInfo()
    {
        push_enabled = true;
        messageBlocked = false;
        Coin = 0;
    }

    public long Coin {
    	get {
    		return this._coin.ToLong();
    	}
    	set {
    		this._coin = value.ToString();
    	}
    }

    /// <summary>
    /// Setting false clears only bit 0 and keeps the other bits, so flag 3 becomes 2.
    /// </summary>
    public bool push_enabled {
        get {
            return (flag & (int)FlagType.PushEnabled) > 0;
        }
        set {
            if (value) {
                flag |= (int)FlagType.PushEnabled;
            } else {
                flag &= ~(int)FlagType.PushEnabled;
            }
        }
    }

    public bool messageBlocked {
        get {
            return (flag & (int)FlagType.MessageBlocked) > 0;
        }
        set {
            if (value) {
                flag |= (int)FlagType.MessageBlocked;
            } else {
                flag &= ~(int)FlagType.MessageBlocked;
            }
        }
    }

    public bool IsMyInfo() {
        return user_id.Equals(ServerModel.Instance.line_user_info.id);
    }

    public string Nickname {
        get {
            return nickname.Decode();
        }
    }

    /// <summary>
    /// Returns an empty string while img_visible is false, whatever img_url holds.
    /// </summary>
    public string ProfileImageUrl {
        get {
            return img_visible ? img_url.Decode() : string.Empty;
        }
    }

    public string Note {
        get {
            return note.Decode();
        }
    }

    // 업데이트 주기가 지났는지 검사
    public bool NeedToUpdate() {
        // A record with no stamp gets one set to now and is reported as not due, so its first
        // check starts the interval.
        if (updatedTime.IsNullOrEmpty()) {
            ResetUpdateStamp();
            return false;
        }
        int intervalDays = Statics.Instance.systems["friend_info_update_interval"].intValue;
        // Example: a stamp on day 1 with an interval of 7 gives a due moment on day 8, and true is
        // returned only once the current time is past it.
        DateTime nextUpdate = DateTime.Parse(updatedTime) + TimeSpan.FromDays(intervalDays);
        return DateTime.Now.CompareTo(nextUpdate) > 0;
    }

    public void ResetUpdateStamp() {
        updatedTime = GameService.Misc.Now();
    }
}

[Serializable]
public class InviteFriendInfo
{
    public string user_name = string.Empty; // 사용자 아이디
    public string profile_url = string.Empty; // 캐릭터 이미지
}

public class AlertManager
{
    static AlertManager _instance;

    bool _pushEnabled = true;
    bool _messageEnabled = true;

    public bool pushEnabled {
        get { return _pushEnabled; }
        set { _pushEnabled = value; }
    }

    public bool messageEnabled {
        get { return _messageEnabled; }
        set { _messageEnabled = value; }
    }

    public static AlertManager Instance {
        get {
            if (_instance == null) {
                _instance = new AlertManager();
            }
            return _instance;
        }
    }
}
