using ServerData;
using SimpleJSON;
using UnityEngine;

// ゲームサーバーのインターフェースクラスです.
// SYTARAServerにない呼び出しと、呼び出し元の状況で決まる値を埋める短い形をここに置きます.
public class Server : SYTARAServer {

	/// <summary>The value sent as "os"; the client is the Android build.</summary>
	private const string OS = "android";

	/// <summary>Attendance rewards go to the message box.</summary>
	private const bool ATTEND_TO_MESSAGE = true;

	private static Server _instance;
	public static Server Instance {get{
			if (_instance == null) {
				_instance = new Server();
			}
			return _instance;
		}}

	/// <summary>
	/// Null or empty versions are sent as an empty v_s, which asks for every table.
	/// </summary>
	private static JSONClass ParseVersions(string versions) {
		return versions.IsNullOrEmpty() ? null : JSON.Parse(versions) as JSONClass;
	}

	//========================================================================================
	// 短い形
	//========================================================================================

	/// <summary>INIT with this device and the signed-in SNS user<summary>
	public virtual Batch init(ServerRequestManager.Callback inCallback, string versions, bool push_agree) {
		CoreInfo info = Sns.Instance.coreInfo;
		return init(inCallback, ParseVersions(versions), Config.CLIENT_VERSION, Sns.Instance.userInfo.providerKey, OS, SystemInfo.deviceUniqueIdentifier,
			info.model, info.carrier, info.localeLanguage, info.country, info.platformVersion, push_agree);
	}

	/// <summary>INIT_SESSION<summary>
	public virtual Batch init_session(ServerRequestManager.Callback inCallback, string versions) {
		return init_session(inCallback, ParseVersions(versions), Config.CLIENT_VERSION, Sns.Instance.userInfo.providerKey, OS, SystemInfo.deviceUniqueIdentifier,
			Sns.Instance.coreInfo.platformVersion);
	}

	/// <summary>LGSTZPRESENCE of the main attendance only (no event)<summary>
	public virtual Batch lgstzPresence(ServerRequestManager.Callback inCallback) {
		return lgstzPresence(inCallback, 0);
	}

	/// <summary>LGSTZPRESENCE_CHECKIN in the LINE time zone<summary>
	public virtual Batch lgstzPresence_checkin(ServerRequestManager.Callback inCallback, long attend_type) {
		return lgstzPresence_checkin(inCallback, attend_type, ATTEND_TO_MESSAGE, (long)SyncTimeUtil.GetTimeZoneOffSet(SyncTimeUtil.TimeZoneFactor.Line));
	}

	/// <summary>LGSTZPRESENCE_SPECIAL in the LINE time zone<summary>
	public virtual Batch lgstzPresence_special(ServerRequestManager.Callback inCallback, long event_id) {
		return lgstzPresence_special(inCallback, event_id, ATTEND_TO_MESSAGE, (long)SyncTimeUtil.GetTimeZoneOffSet(SyncTimeUtil.TimeZoneFactor.Line));
	}

	/// <summary>LINEMESSAGE_ACCEPT of one message<summary>
	public virtual Batch lineMessage_accept(ServerRequestManager.Callback inCallback, string msg_id) {
		return lineMessage_accept(inCallback, new string[] { msg_id }, null);
	}

	/// <summary>LINEMESSAGE_LIST of every message<summary>
	public virtual Batch lineMessage_list(ServerRequestManager.Callback inCallback, bool reset_stat) {
		return lineMessage_list(inCallback, reset_stat, 0);
	}

	/// <summary>LINEPAYMENT_PACKAGE of one package<summary>
	public virtual Batch linePayment_package(ServerRequestManager.Callback inCallback, long package_id, string shop_type) {
		return linePayment_package(inCallback, package_id, shop_type, 1);
	}

	/// <summary>LINESTAGE_ATTR_SET without clear rewards<summary>
	public virtual Batch lineStage_attr_set(ServerRequestManager.Callback inCallback, long stage, long score, long playtime, long star_cnt) {
		return lineStage_attr_set(inCallback, stage, score, playtime, star_cnt, 0, 0, 0);
	}

	/// <summary>LINEUSERATTR_CASH setting the cash total<summary>
	public virtual Batch lineUserAttr_cash(ServerRequestManager.Callback inCallback, long cash) {
		return lineUserAttr_cash(inCallback, cash, null, null);
	}

	/// <summary>LINEUSERPROFILE_UPDATE of the word only; the rest of the profile is sent as it is<summary>
	public virtual Batch lineUserProfile_update(ServerRequestManager.Callback inCallback, string my_word) {
		LineUserProfile profile = ServerModel.Instance.line_user_profile;
		return lineUserProfile_update(inCallback, profile.name, my_word, profile.img_url, profile.img_url_ex,
			profile.img_visible.IntValue(), profile.gender.IntValue(), profile.etc, profile.flag.IntValue());
	}

	//========================================================================================
	// SYTARAServerにないもの
	//========================================================================================

	/// <summary>LINEUSERATTR_SYNC of the heart total; the coin total is sent unchanged<summary>
	public virtual Batch lineUserAttr_sync_heart_only(ServerRequestManager.Callback inCallback, long heart, string heart_tm = null, bool isBatch = false) {
		return lineUserAttr_sync(inCallback, ServerModel.Instance.line_user_attr.GetCoin(), null, null, heart, heart_tm, isBatch);
	}

	/// <summary>LINEUSERATTR_SYNC of the coin total; the heart total and its time are sent unchanged<summary>
	public virtual Batch lineUserAttr_sync_coin_only(ServerRequestManager.Callback inCallback, long coin, string coin_title = null, bool isBatch = false) {
		return lineUserAttr_sync(inCallback, coin, null, coin_title, ServerModel.Instance.line_user_attr.GetHeart(), ServerModel.Instance.line_user_attr.heart_last_changed, isBatch);
	}

	/// <summary>LINEFRIEND_LIST_UPDATE removing one friend<summary>
	public virtual Batch lineFriend_list_remove(ServerRequestManager.Callback inCallback, string friend_platform_id, bool isBatch = false) {
		return lineFriend_list_update(inCallback, new string[0], new string[] { friend_platform_id }, "changed", isBatch);
	}

	/// <summary>LINEUSERFLAG_GET of a friend's flag<summary>
	public virtual Batch lineUserFriendflag_get(ServerRequestManager.Callback inCallback, string friend_id, string key, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// The friend whose flag is read; without it the server reads the user's own flag.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.FRIEND_ID, friend_id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.KEY, key);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEUSERFLAG_GET, isBatch);
	}

	/// <summary>LOGS_STATS carrying one stage log; the fields are the log's keys<summary>
	public virtual Batch SendStageLogData(ServerRequestManager.Callback inCallback, StageLogData data, bool isBatch = false) {
		return logs_stats(inCallback, StageLogData.LOGTYPE, data.EncodeToJsonClass(), isBatch);
	}
}
