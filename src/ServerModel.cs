using System;
using System.Collections.Generic;
using ServerData;

/// <summary>
/// The game's server model: SYTARAServerModel plus the lookups and error details its callers
/// read.
/// </summary>
public class ServerModel : SYTARAServerModel
{
	private static ServerModel _instance;
	public static ServerModel Instance {get{
			if (_instance == null) {
				_instance = new ServerModel();
			}
			return _instance;
		}}

	/// <summary>
	/// The friends of line_friend_set keyed by their game user id; rebuilt after every parse.
	/// </summary>
	public Dictionary<string, LineFriend> friend_set_by_user_id = new Dictionary<string, LineFriend>();

	/// <summary>
	/// Code and message of the last error, from a reply's "error" or from a failed request
	/// (code -1). They are kept until the next error.
	/// </summary>
	public int latestErrorCode;
	public string latestErrorMessage;

	/// <summary>
	/// The last server time ("_stm", in ms) as a UTC DateTime.
	/// </summary>
	public DateTime serverTime
	{
		get { return TimeManager.GetTimeFromUnixTimeStamp(_stm); }
	}

	public override bool ParseServerResponse(EServerMethod api, string jsonString)
	{
		bool result = base.ParseServerResponse(api, jsonString);

		if (result && error != null)
		{
			latestErrorCode = error.code.IntValue();
			latestErrorMessage = error.msg;
		}

		// The user's flags hold the saved emoji selection: it is restored (and the emoji list
		// built) as soon as they are loaded.
		if (result && error == null && api == EServerMethod.LINEUSERFLAG)
		{
			EmojiManager.it.CheckSelectEmoji();
		}

		friend_set_by_user_id.Clear();
		foreach (LineFriend friend in line_friend_set.Values)
		{
			if (!friend.user_id.IsNullOrEmpty())
			{
				friend_set_by_user_id[friend.user_id] = friend;
			}
		}

		return result;
	}

	public LineFriend GetFriendWithProviderKey(string providerKey)
	{
		foreach (LineFriend friend in line_friend_set.Values)
		{
			if (friend.platform_id == providerKey)
			{
				return friend;
			}
		}
		return null;
	}

	/// <summary>
	/// Drops the model; the next Instance starts empty.
	/// </summary>
	public void Dispose()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}
}
