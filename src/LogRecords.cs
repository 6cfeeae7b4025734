/*
 * Defines log record types whose public fields hold the logged values. Each struct converts itself
 * to JSON text through JsonParseObject.EncodeToJsonClass. SocialLogData instead fills its fields
 * in its constructor from enum names and the server clock.
 */
using UnityEngine;

public struct ConnectLogData
{
	public string L_LOGTYPE;
	public string L_TAG;
	public string L_MID;
	public string L_ULV;
	public float L_PCASH;
	public float L_FCASH;
	public float L_PGOLD;
	public float L_FGOLD;
	public float L_FPNT;
	public float L_APNT;
	public string L_INPATH;
	public string L_CDT;
	
	/// <summary>
	/// Returns an unchanged copy, since returning this from a struct method copies the struct.
	/// </summary>
	public ConnectLogData Reset()
	{
		return this;
	}
	
	public string JSONstringify()
	{
		return JsonParseObject.EncodeToJsonClass(this).ToString();
	}
}

public struct ItemLogData
{
	public string L_LOGTYPE;
	public string L_TAG;
	public string L_MID;
	public string L_ULV; 
	public string L_ITEM;
	public string L_ILV;
	public float L_ITEM_C;
	public string L_EVT;
	public string L_CDT;
	
	public string JSONstringify()
	{
		return JsonParseObject.EncodeToJsonClass(this).ToString();
	}
}

public struct MoneyLogData
{
	public string L_LOGTYPE;
	public string L_TAG;
	public string L_MID;
	public string L_ULV;
	public string L_MRSN;
	public string L_MRSN_DTL;
	public string L_EVT;
	public float L_PMONEY_C;
	public float L_FMONEY_C;
	public float L_PMONEY_A;
	public float L_FMONEY_A;
	public string L_CDT;
	
	private int _prvPaidCash;
	private int _prvFreeCash;
	private int _afterPaidMoney;
	private int _afterFreeMoney;
	
	private ESytaraMoneyLog_Tag _tag;
	
	public string JSONstringify()
	{
		return JsonParseObject.EncodeToJsonClass(this).ToString();
	}
}

public struct PlayedLogData
{
	public const string MODE_EVENT_STAGE = "1";
	public const string MODE_BONUS_STAGE = "2";
	public const string MODE_NORMAL_STAGE = "3";
	
	public string L_LOGTYPE;
	public string L_TAG;
	public string L_MID;
	public string L_ULV;
	public string L_ULV_S;
	public string L_GMOD;
	public float L_SCR;
	public float L_CASH_G;
	public float L_GOLD_G;
	public float L_EXPR_G;
	public float L_PTM;
	public string L_STG;
	public string L_PWIN;
	public string L_CDT;
	
	public string JSONstringify()
	{
		return JsonParseObject.EncodeToJsonClass(this).ToString();
	}
}

public struct ProfileData
{
	public string L_MID;
	public string L_ULV;
	public float L_PCASH;
	public float L_FCASH;
	public float L_PGOLD;
	public float L_FGOLD;
	public float L_FPNT;
	public float L_APNT;
	public float L_FRN;
	public string L_TUTORIAL;
	public string L_CDT;

	public string JSONstringify()
	{
		return JsonParseObject.EncodeToJsonClass(this).ToString();
	}

	/// <summary>
	/// Always returns true without inspecting any field.
	/// </summary>
	public bool IsUpated ()
	{
		return true;
	}
}

public class SocialLogData : ILogData
{
    /// <summary>
    /// None comes first, so it is the default value of a TAG.
    /// </summary>
    public enum TAG
    {
        None,
        Invite,
        SendHeart,
        RequestHeart,
        SendKey,
        RequestKey,
        WakeUp,
        SendSnsMsg,
    }

    public enum CATEGORY
    {
        GAME_MSG,
        SNS_MSG
    }

	public enum PATH // SNS 메시지가 발생한 경로
	{
        none,

		friends_popup,
		friends_popup_force,

		episode_unlock,

		world_map_friend_profile,
        stage_ready_friend_profile,

		heart_shop,

		inbox,
		inbox_reply,

		invite,

        comp_score,
        comp_stage,

		gift_cash,

		send_heart,
		request_heart,

		request_unlock,
		send_unlock,

		wakeup,

        heart_lack,
	}

    /// <summary>
    /// Always "SOCIAL" for this class, set in its only constructor.
    /// </summary>
    public string LOGTYPE;
    public string L_CATEGORY;
    public string L_TAG;
    public string L_PATH;
    public string L_CDT;

    /// <summary>
    /// Each enum is logged by its member name through ToString. Renaming a TAG, CATEGORY or PATH
    /// member changes the logged text, while reordering members does not. L_CDT takes the
    /// server-clock timestamp at construction.
    /// </summary>
    public SocialLogData(TAG tag, CATEGORY category, PATH path)
    {
        LOGTYPE = "SOCIAL";
        L_CDT = TimeManager.GetUnixTimeStampServerNow().ToString();
        L_TAG = tag.ToString();
        L_PATH = path.ToString();
        L_CATEGORY = category.ToString();
    }
}
