/*
 * Contract for a social-network backend. It holds friend dictionaries keyed by string, along with
 * the token, the error text and the user data. It exposes callback-based init, login, logout,
 * friend, messaging and posting operations that report through Sns.Callback.
 */
using System.Collections.Generic;
public interface ISnsData
{
	Dictionary<string, SnsFriend> noAppFriends { get; set; }

	Dictionary<string, SnsFriend> appFriends { get; set; }

	string token { get; set; }

	string error { get; set; }

	string[] allFriendsIds { get; set; }

	SnsUser userInfo { get; set; }

	bool isGuest { get; }

	bool isLogin { get; set; }

	bool isFirstLogin { get; }

	bool supportInviteAPI { get; }

	CoreInfo coreInfo { get; set; }

	bool LoadFriendsList();

	bool LoadLocalUser();

	void Init(Sns.Callback callback);

	void LoginGuest(Sns.Callback callback);

	void Login(Sns.Callback callback);

	void Logout(Sns.Callback callback);

	void Unregister(Sns.Callback callback);

	void GetLocalUser(Sns.Callback callback);

	void GetFriends(Sns.Callback callback);

	/// <summary>
	/// When callers omit them, executeUrl defaults to an empty string and metaInfo to null.
	/// </summary>
	void SendLinkMessage(Sns.Callback callback, string templateId, string receiverId, string imagePath, string executeUrl = "", Dictionary<string, string> metaInfo = null);

	void PostAction(Sns.Callback callback, SnsDataLine.PostType type, string postText);

	void ShowMessageBlockDialog(Sns.Callback callback);

	/// <summary>
	/// Login state is read and written as an int, through this method paired with SetLoginSns.
	/// </summary>
	int IsLoginSns();

	void SetLoginSns(int intValue);

	/// <summary>
	/// Reports friend changes through two out arrays, added and removed, along with a bool result.
	/// </summary>
	bool GetFriendState(List<string> friendList, out string[] added, out string[] removed);

	void RefreshFriends();
}
