/*
 * Thin wrapper that sends Growthy analytics through TridentSDKManager. Each typed log is
 * serialised with a fixed server name and a local timestamp, then tracked under its own key such
 * as "ITEM" or "MONEY". It also reports startup progress steps and the player's current stage.
 */
using System;
using UnityEngine;
using LineSDK;

public class LogManager
{
	/// <summary>
	/// Startup steps in order, numbered upward from SPLASH = 0. Each _S/_E pair marks the start and
	/// end of one step.
	/// </summary>
	public enum UserInflow_ITEM
	{
		SPLASH = 0,
		SDK_INIT_S = 1,
		SDK_INIT_E,
		SDK_LOGIN_S,
		SDK_LOGIN_E,
		SDK_NOTICE_S,
		SDK_NOTICE_E,
		CDN_DOWNLOAD_S,
		CDN_DOWNLOAD_E,
		SDK_VERIFY_S,
		SDK_VERIFY_E,
		SDK_PROFILE_S,
		SDK_PROFILE_E,
		GAME_LOGIN_S,
		GAME_LOGIN_E,
		SDK_GET_FRIENDS_S,
		SDK_GET_FRIENDS_E,
		INTRO_S,
		INTRO_E
	};

	private const string SERVER_NAME = "null";
	
	private const string INFLOW_SEQUENTIAL = "INFLOW_SEQUENTIAL";
	
	public static void SendSequentialEvent(UserInflow_ITEM userInflowEvent)
	{
		// Concatenating with "" sends the enum member's name, such as "SDK_LOGIN_S", rather than
		// its number.
		TridentSDKManager.Instance.Growthy_SequentialEvent(userInflowEvent + "", INFLOW_SEQUENTIAL);
	}
	
	public static void SendAchievementLog(Growthy.AchievementLog log)
	{
		TridentSDKManager.Instance.Growthy_TrackCustomKey("ACHIEVEMENT", 
			log.JSONstringify(SERVER_NAME, GetCDT()));
	}
	
	public static void SendSocialLog(Growthy.SocialLog log)
	{
		TridentSDKManager.Instance.Growthy_TrackCustomKey("SOCIAL", 
			log.JSONstringify(SERVER_NAME, GetCDT()));
	}

	public static void SendPlayendLog(Growthy.PlayendLog log)
	{
		TridentSDKManager.Instance.Growthy_TrackCustomKey("PLAYEND", 
			log.JSONstringify(SERVER_NAME, GetCDT()));
	}
	
	public static void SendItemLog(Growthy.ItemLog log)
	{
		TridentSDKManager.Instance.Growthy_TrackCustomKey("ITEM", 
			log.JSONstringify(SERVER_NAME, GetCDT()));
	}
	
	public static void SendMoneyLog(Growthy.MoneyLog log)
	{
		TridentSDKManager.Instance.Growthy_TrackCustomKey("MONEY", 
			log.JSONstringify(SERVER_NAME, GetCDT()));
	}
	
	public static void SendProfile(Growthy.UserInfo info, bool isUpdated)
	{
		TridentSDKManager.Instance.Growthy_Profile(
			info.JSONstringify(SERVER_NAME, Sns.Instance.userInfo.providerKey, GetCDT(), isUpdated), isUpdated);
	}
	
	/// <summary>
	/// Uses device-local time, formatted as eight date digits, a space, then six 24-hour time
	/// digits.
	/// </summary>
	static string GetCDT()
	{
		return DateTime.Now.ToString("yyyyMMdd HHmmss");
	}
	
	public static string GetUserLevel()
	{
		// Falls back to "0" when no current stage is set.
		if (!string.IsNullOrEmpty(ServerModel.Instance.stage_info.current_stage)) {
			return ServerModel.Instance.stage_info.current_stage;
		}
		
		return "0";
	}
}
