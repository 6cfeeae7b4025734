/// <summary>
/// Defines two ILogData records that hold a log type and a state string set by their constructors,
/// plus static strings named for the type and state values. ADLog always sets LOGTYPE to "AD" and
/// keeps the passed type as L_TYPE.
/// </summary>
public class ADLog : ILogData
{
	public string LOGTYPE;
	public string L_TYPE;
	public string L_STATE;

	public ADLog (string type, string state)
	{
		LOGTYPE = "AD";
		L_TYPE = type;
		L_STATE = state;
	}

	/// <summary>
	/// These are static fields rather than const, so code can reassign them at runtime.
	/// </summary>
	public static string TYPE_WORLD = "world";
	public static string TYPE_ITEM1 = "item1";
	public static string TYPE_ITEM2 = "item2";
	public static string TYPE_ITEM3 = "item3";
	public static string TYPE_COIN = "coin";
	public static string TYPE_HEART = "heart";
	public static string TYPE_APPLEGEM = "gem";
	public static string TYPE_HURDLE = "hurdle";

	public static string STATE_START = "start";
	public static string STATE_FINISH = "finish";

}

public class FacebookLog : ILogData
{
	public string LOGTYPE;
	public string L_STATE;

	/// <summary>
	/// Unlike ADLog, the type argument goes into LOGTYPE, so TYPE_LOGIN gives LOGTYPE
	/// "FACEBOOK_LOGIN".
	/// </summary>
	public FacebookLog (string type, string state)
	{
		LOGTYPE = type;
		L_STATE = state;
	}

	public static string TYPE_LOGIN = "FACEBOOK_LOGIN";
	public static string TYPE_REQUEST = "FACEBOOK_REQUEST";

	public static string STATE_LOGIN_TITLE = "title";
	public static string STATE_LOGIN_MSG = "msg";
	public static string STATE_LOGIN_SHOP = "shop";
	public static string STATE_LOGIN_RANK = "rank";
	public static string STATE_LOGIN_OPTION = "option";

	public static string STATE_SEND_INVITE = "send_invite";
	public static string STATE_SEND_HEART = "send_heart";
}
