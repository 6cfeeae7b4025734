/*
 * Serves as a device-only ISnsData backend that always reports a guest and needs no network. Login
 * builds a guest record from the device identifiers, writes it as compressed JSON under
 * Application.persistentDataPath, sets a PlayerPrefs flag, and then reads the file back into
 * userInfo before calling back. Logout and Unregister remove both the flag and that file, so the
 * next Login rebuilds the record. Friend, posting and messaging calls finish at once, mostly with
 * an empty result or false.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using AldeLia;
using SimpleJSON;

public class SnsDataStandAlone : ISnsData
{

    /// <summary>
    /// Key for the saved guest record. The file name is its MD5() form, and LoadJsonNode,
    /// SaveJsonNode and ClearCachedLogin must all build that path the same way.
    /// </summary>
    private const string USER_LOCAL_SAVE_FN = "LocalUser_alone";
    /// <summary>
    /// PlayerPrefs key that holds 1 after a login has finished and 0 after it is cleared.
    /// </summary>
    private const string LOGIN_COMPLETE_FLAG = "OnLoginComplete_alone";

    /// <summary>
    /// JSON field names shared by the writer in OnLoginComplete and the reader in
    /// SetLocalUserFromJSON; renaming one side alone breaks the round trip.
    /// </summary>
    private string C_userId = "user_id";
    private string C_nickName = "nickname";
    private string C_profileImageUrl = "profile_image_url";
    private string C_hashedTalkUserId = "hashed_talk_user_id";
    private string C_messageBlocked = "message_blocked";
    private string C_verified = "verified";
    private string C_countryIso = "country_iso";
    private string C_timeZone = "time_zone";

    public static string GUEST_NICKNAME = "ME";
    
    /// <summary>
    /// Kept by Login so that OnLoginComplete can answer the caller after the record has been saved
    /// and reloaded.
    /// </summary>
    private Sns.Callback _loginCallback;

    public SnsDataStandAlone()
    {
        // The dictionaries and id array start empty rather than null, so RefreshFriends and
        // callers can use them without null checks.
        isLogin = false;
        noAppFriends = new Dictionary<string, SnsFriend>();
        appFriends = new Dictionary<string, SnsFriend>();
        allFriendsIds = new string[0];
    }

    public void Clear()
    {
        // Only resets the server-side user info. The saved file and login flag remain until Logout
        // or Unregister.
        ServerModel.Instance.line_user_info = new ServerData.LineUserInfo();
    }

    public void LoadUser(Sns.Callback callback = null)
    {
        return;
    }

    public Dictionary<string, SnsFriend> noAppFriends { get; set; }
    public Dictionary<string, SnsFriend> appFriends { get; set; }
    public string[] allFriendsIds { get; set; }

    public bool isGuest
    {
        // Always a guest; assignments are ignored.
        get { return true; }
        set { }
    }

    public SnsUser userInfo{ get; set; }

    public string error { get; set; }

    public string token { get; set; }

    public bool isLogin { get; set; }

    public CoreInfo coreInfo { get; set; }

    public bool LoadFriendsList()
    {
        return true;
    }

    /// <summary>
    /// Returns false when no saved file exists or the stored user_id is empty. True means userInfo
    /// holds a usable id.
    /// </summary>
    public bool LoadLocalUser()
    {
        JSONNode localUserInfo = null;
        localUserInfo = LoadJsonNode(USER_LOCAL_SAVE_FN);

        if (localUserInfo == null)
            return false;

        SetLocalUserFromJSON(localUserInfo);

        if (string.IsNullOrEmpty(userInfo.userId))
        {
            return false;
        }

        return true;
    }

    private void SetLocalUserFromJSON(JSONNode root)
    {
        if (root == null)
            return;

        // Fields are filled only when no user is cached yet, so a later load keeps the existing
        // userInfo instead of overwriting it.
        if (this.userInfo == null)
        {
            this.userInfo = new SnsUser();

            this.userInfo.userId = root[C_userId].Value;
            this.userInfo.nickName = root[C_nickName].Value;
            this.userInfo.profileImageUrl = root[C_profileImageUrl].Value;
            this.userInfo.hashedTalkUserId = root[C_hashedTalkUserId].Value;
            this.userInfo.messageBlocked = root[C_messageBlocked].AsBool;
            this.userInfo.verified = root[C_verified].AsBool;
            this.userInfo.countryIso = root[C_countryIso].Value;
        }
    }

    private void SaveLocalUser(JSONNode root)
    {
        // Dumps the record through SYTARADebug.Log, which stays silent in a service deploy unless
        // IS_LOG_ON_SERVICE is set. root must be a JSONClass here, or the cast yields null.
        SYTARADebug.Log((root as JSONClass).ToString());

        SaveJsonNode(USER_LOCAL_SAVE_FN, root);
    }
    
    private void SaveJsonNode(string key, JSONNode root)
    {
        // A null key or node writes nothing and raises no error.
        if (key == null || root == null)
            return;

        root.SaveToCompressedFile(string.Format("{0}/{1}", Application.persistentDataPath, key.MD5()));

    }

    private JSONNode LoadJsonNode(string key)
    {
        string path = string.Format("{0}/{1}", Application.persistentDataPath, key.MD5());

        // A missing file yields null, which LoadLocalUser treats as no saved user.
        if (!File.Exists(path))
        {
            return null;
        }

        return JSONNode.LoadFromCompressedFile(path);
    }

    public void Init(Sns.Callback callback)
    {
        // There is no remote setup: the method marks the session logged in and reports success
        // right away.
        isLogin = true;
        if (callback != null)
            callback(true);
    }

    public bool isFirstLogin
    {
        // True when LOGIN_COMPLETE_FLAG is 1, which holds after OnLoginComplete and before
        // ClearCachedLogin. It is false when the key was never set.
        get { return PlayerPrefs.GetInt(LOGIN_COMPLETE_FLAG, 0) == 1; }
    }

    public void Login(Sns.Callback callback)
    {
        _loginCallback = callback;
        OnLoginComplete();
    }

    private void OnLoginComplete()
    {
        JSONClass loginInfo = new JSONClass();

        // The id is "ME" followed by the two device identifiers. For example, graphicsDeviceID
        // 4318 and unique id "abc" give "ME4318abc".
        loginInfo[C_userId] = string.Format("{0}{1}{2}", GUEST_NICKNAME, SystemInfo.graphicsDeviceID, SystemInfo.deviceUniqueIdentifier);
        loginInfo[C_nickName] = GUEST_NICKNAME;
        loginInfo[C_profileImageUrl] = string.Empty;
        loginInfo[C_hashedTalkUserId] = GUEST_NICKNAME;
        
        loginInfo[C_messageBlocked].AsBool = true;
        loginInfo[C_verified].AsBool = true;
        // Uses coreInfo.country when a caller has set coreInfo; otherwise uses the SystemLanguage
        // enum name, such as "Korean".
        loginInfo[C_countryIso] = coreInfo == null ? Application.systemLanguage.ToString() : coreInfo.country;

        // The record is saved, the flag is set, and the file is then read back, so userInfo is
        // filled from the file rather than from loginInfo.
        SaveLocalUser(loginInfo);

        PlayerPrefs.SetInt(LOGIN_COMPLETE_FLAG, 1);

        // If reading back fails, neither branch runs and the caller's callback is never invoked.
        if (LoadLocalUser())
        {
            if (_loginCallback != null)
                _loginCallback(true);
            else
                GetLocalUser(_loginCallback);
        }
    }

    public void GetLocalUser(Sns.Callback callback)
    {
        if (callback != null)
            callback(true);
    }

    public void Logout(Sns.Callback callback)
    {
        ClearCachedLogin();
        // The callback is invoked without a null check, unlike in Init and GetLocalUser, so
        // callers here and in the methods below must pass one.
        callback(true);
    }

    public void Unregister(Sns.Callback callback)
    {
        ClearCachedLogin();
        callback(true);
    }

    public void GetFriends(Sns.Callback callback)
    {
        callback(true);
    }

    public void PostToKakaoStroy(Sns.Callback callback, string message, string imagePath, string executeUrl)
    {
        // Posting is not supported here and always reports failure.
        callback(false);
    }

    public void ShowMessageBlockDialog(Sns.Callback callback)
    {
        callback(false);
    }

    public void SetCoreInfoFromJSON(JSONNode root)
    {
    }

    public void OnRefreshedLocalUser(JSONNode root)
    {
    }

    public void OnRefreshedFriends(JSONNode root)
    {
    }

    /// <summary>
    /// Resets the flag and deletes the same MD5()-named file that LoadJsonNode reads, so
    /// LoadLocalUser returns false afterwards.
    /// </summary>
    private void ClearCachedLogin()
    {
        PlayerPrefs.SetInt(LOGIN_COMPLETE_FLAG, 0);

        string path = string.Format("{0}/{1}", Application.persistentDataPath, USER_LOCAL_SAVE_FN.MD5());

        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }

    public bool GetFriendState(List<string> friendList, out string[]  added, out string[] removed)
    {
        // Reports no change: both outputs are null and the result is false.
        added = null;
        removed = null;

        return false;
    }

    public void RefreshFriends()
    {
        appFriends.Clear();
        noAppFriends.Clear();
    }

    /// <summary>
    /// Copies five fields into a new SnsFriend. providerId and providerKey are not carried over,
    /// and the nickname passes through RemoveEmoji again via the setter.
    /// </summary>
    private SnsFriend ToSNSFriend(SnsFriend inData)
    {
        SnsFriend snsFriend = new SnsFriend();

        snsFriend.nickname = inData.nickname;
        snsFriend.userid = inData.userid;
        snsFriend.profileImageUrl = inData.profileImageUrl;
        snsFriend.messageBlocked = inData.messageBlocked;
        snsFriend.supportedDevice = inData.supportedDevice;

        return snsFriend;
    }

    public void SendLinkMessage(Sns.Callback callback, string templateId, string receiverId, string imagePath, string executeUrl = "",
                                Dictionary<string, string> metaInfo = null)
    {
        callback(false);
    }

    public int IsLoginSns()
    {
        return 0;
    }

    public void SetLoginSns(int intValue)
    {
    }

    public bool supportInviteAPI
    {
        get { return false; }
    }
    
    /// <summary>
    /// Does nothing and never calls back.
    /// </summary>
    public void LoginGuest(Sns.Callback callback) { }


    public void PostAction(Sns.Callback callback, SnsDataLine.PostType type, string postText)
    {
    }
}
