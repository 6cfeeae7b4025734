/*
 * Wraps the TridentSDKManager singleton behind the ISnsData and ILineSnsData interfaces, covering
 * login, guest login, token refresh, profile and friend retrieval, link messages and timeline
 * posts. Most operations store the caller's Sns.Callback in a field, start an asynchronous SDK
 * call, and invoke the stored callback from its completion handler. Login and LoginGuest both end
 * in GetLocalUser. On success, GetLocalUser starts the growth tracker and marks the session logged
 * in; on failure, it clears cached files and logs out through Sns.Instance. Friend lists pushed in
 * through OnRefreshedFriends fill two dictionaries keyed by provider key, and RefreshFriends
 * merges their keys into allFriendsIds, which GetFriendState diffs against a previously known
 * list.
 */
using UnityEngine;
using System.Collections.Generic;
using AldeLia;
using SimpleJSON;
using System.Collections;

/// <summary>
/// Sns data line.
/// </summary>
public class SnsDataLine : ISnsData, ILineSnsData
{
    #region Enum
    /// <summary>
    /// Values start at 0 and rise by one in declaration order, so EN is 0 and ID is 6.
    /// </summary>
    public enum LanguageType
    {
        EN = 0,
        JP,
        CN,
        TW,
        TH,
        ES,
        ID, //인도네시아
    }

    /// <summary>
    /// StageAllClear is pinned to 3, so ScoreNo1 becomes 4 and Stage3StarClear 5; PostAction sends
    /// this integer as a string to the server, for example "4" for ScoreNo1.
    /// </summary>
    public enum PostType
    {
        StageAllClear = 3,  // 라인 core storyType 3번인 월드 클리어 보스트
        ScoreNo1,
        Stage3StarClear,
    }
    #endregion

    #region Constants
    /// <summary>
    /// Base names for cache files; SaveJsonNode and ClearCachedLogin hash a name with MD5 to build
    /// the file name under the documents path.
    /// </summary>
    private const string FRIENDS_LOCAL_SAVE_FN = "SnsFriendsInfo";
    private const string USER_LOCAL_SAVE_FN = "LocalUser";
    /// <summary>
    /// PlayerPrefs key read by isFirstLogin; a missing key reads as 0, which counts as a first
    /// login.
    /// </summary>
    private const string LOGIN_COMPLETE_FLAG = "OnLoginComplete";

    // MigrationFailed_user: Line 계정 생성 시 실패한 게스트 계정 키값을 입력할 수 있는 Payload 내 키
    public const string MIGRATION_FAILED_USER = "migrationFiledUser";
    #endregion

    #region Members

    /// <summary>
    /// Set by RefreshToken and invoked from OnAuthorized with the refresh result.
    /// </summary>
    private Sns.Callback _refreshCallback;
    private bool _isLogin;
    /// <summary>
    /// True after a successful refresh; lets Login skip the SDK login and go straight to the
    /// profile fetch.
    /// </summary>
    private bool _isAuthorized;

    private Sns.Callback _unregisterCallback;

    private Sns.Callback _logoutCallback;

    private Sns.Callback _loginCallback;

    /// <summary>
    /// Set only after a successful SDK guest login, and cleared at the start of Login and
    /// LoginGuest and after OnLocalUserComplete; GetLocalUser uses it to decide whether to ask the
    /// server about an existing account.
    /// </summary>
    private bool _isGuestLoginWithNoRefresh = false;

    /// <summary>
    /// Held across the asynchronous profile fetch; on the login paths it is the same delegate as
    /// _loginCallback.
    /// </summary>
    private Sns.Callback _getLocalUserCallback;

    private Sns.Callback _getFriendsCallback;

    private JSONClass _sendLinkMessageFormat = new JSONClass();
    private Sns.Callback _sendLinkMessageCallback;

    /// <summary>
    /// Replaced on each PostAction call and invoked with the server's result.
    /// </summary>
    private Sns.Callback _postToLineStroyCallback;
    #endregion

    #region Properties
    /// <summary>
    /// Keyed by provider key; Dictionary.Add throws if the same key is added twice.
    /// </summary>
    public Dictionary<string, SnsFriend> noAppFriends { get; set; }

    public Dictionary<string, SnsFriend> appFriends { get; set; }

    /// <summary>
    /// Rebuilt by RefreshFriends with app-friend keys first, then non-app keys; stays null until
    /// the first rebuild, and GetFriendState then returns false.
    /// </summary>
    public string[] allFriendsIds { get; set; }

    public string error { get; set; }

    public SnsUser userInfo { get; set; }
    public CoreInfo coreInfo { get; set; }

    /// <summary>
    /// Reads the SDK's current access token on every get; the setter discards the assigned value.
    /// </summary>
    public string token { get { return LineSDK.TridentSDKManager.Instance.accessToken; } set { } }

    public bool isGuest { get; set; }

    public bool supportInviteAPI { get { return true; } }
    #endregion

    #region Public Methods

    /// <summary>
    /// Starts with empty friend maps and logged-out state; allFriendsIds and userInfo stay null
    /// until filled.
    /// </summary>
    public SnsDataLine()
    {
        noAppFriends = new Dictionary<string, SnsFriend>();
        appFriends = new Dictionary<string, SnsFriend>();

        isLogin = false;
    }

    /// <summary>
    /// Concatenates the keys of both maps into one string array, for example appFriends keys {a, b}
    /// and noAppFriends keys {c} give [a, b, c]; a key present in both maps appears twice.
    /// </summary>
    public void RefreshFriends()
    {
        ArrayList friendsList = new ArrayList(appFriends.Keys);

        friendsList.AddRange(noAppFriends.Keys);
        allFriendsIds = friendsList.ToArray(typeof(string)) as string[];
    }

    /// <summary>
    /// messageBlocked is always false here; providerKey is the value GetLocalUser later sends to
    /// the server for the existing-account check.
    /// </summary>
    SnsUser ToSnsUser(Trident.UserProfile inData)
    {
        SnsUser temp = new SnsUser();
        temp.nickName = inData.getDisplayName();
        temp.userId = inData.getUserKey();
        temp.profileImageUrl = inData.getPictureUrl();
        temp.messageBlocked = false;
        temp.providerKey = inData.getProviderKey();
        return temp;
    }

    SnsFriend ToSnsFriend(Trident.UserProfile inData, bool isGameFriend)
    {
        SnsFriend temp = new SnsFriend();
        temp.nickname = inData.getDisplayName();
        temp.userid = inData.getUserKey();
        temp.profileImageUrl = inData.getPictureUrl();

        temp.messageBlocked = false;
        temp.providerKey = inData.getProviderKey();

        return temp;
    }

    /// <summary>
    /// Always reports that no cached friend list was loaded.
    /// </summary>
    public bool LoadFriendsList()
    {
        return false;
    }

    /// <summary>
    /// Stores the current UTC time of day in minutes (0 up to 1440) under a PlayerPrefs key, then
    /// writes the list to a per-user file named from the base name plus userInfo.userId, so
    /// userInfo must be set first.
    /// </summary>
    void SaveFriendsList(JSONNode root)
    {
        string key = "FreindListSaveTime";
        PlayerPrefs.SetFloat(key, (float)TimeManager.GetUtcNow().TimeOfDay.TotalMinutes);
        SaveJsonNode(FRIENDS_LOCAL_SAVE_FN + userInfo.userId, root);
    }

    void SaveJsonNode(string key, JSONNode root)
    {
        SYTARADebug.Log(" [SnsDataLine] SaveJsonNode");
        // A null key or root writes nothing.
        if ((key == null) || (root == null)) return;

        // The file name is the MD5 of the key, so any key maps to a fixed-length name.
        string fn = string.Format("{0}/{1}", PathManager.GetDocumentsPath(), key.MD5());

        // When Config.Deploy is 0, an uncompressed copy is also written under the raw key name and
        // logged; the cast to JSONClass expects the root to be an object node.
        if (Config.Deploy == 0)
        {
            SYTARADebug.Log(" [SnsDataLine] SaveJsonNode\n key : " + key + " => " + (root as JSONClass).ToString());
			SYTARADebug.Log(" [SnsDataLine] Path : " + fn);
            FileManager.FileWriteAllText(string.Format("{0}/{1}", PathManager.GetDocumentsPath(), key), (root as JSONClass).ToString());
        }

        // The compressed file is written in every build, after the optional debug copy.
        root.SaveToCompressedFile(fn);
    }

    JSONNode LoadJsonNode(string key)
    {
        SYTARADebug.Log(" [SnsDataLine] LoadJsonNode");

        string fn = string.Format("{0}/{1}", PathManager.GetDocumentsPath(), key.MD5());

        // Returns null when nothing was saved under this key, so callers must check before using
        // the node.
        if (FileManager.FileExists(fn) == false)
        {
            SYTARADebug.Log(" [SnsDataLine] FileExists Fail " + fn);
            return null;
        }

        SYTARADebug.Log(" [SnsDataLine] LoadJsonNode " + fn);


				// Parses the compressed file once for the log line; the return below parses it
				// again.
				SYTARADebug.Log(" [SnsDataLine] LoadJsonNode\nkey : " + key + " => " + (JSON.LoadFromCompressedFile(fn) as JSONClass).ToString());
			
        return JSON.LoadFromCompressedFile(fn);
    }

    #region ISnsData Methods
    public void Init(Sns.Callback callback)
    {
        SYTARADebug.Log(" [SnsDataLine] Init");
        // The SDK's init result is passed through unchanged to the callback.
        LineSDK.TridentSDKManager.Instance.Init((bool result) =>
        {
            if (result == true)
            {
                callback(true);
            }
            else
            {
                callback(false);
            }
        });
    }

    public void RefreshToken(Sns.Callback callback)
    {
        // Start and end events bracket the SDK refresh so the inflow log records its duration and
        // order.
        LogManager.SendSequentialEvent(LogManager.UserInflow_ITEM.SDK_VERIFY_S);
        _refreshCallback = callback;

        LineSDK.TridentSDKManager.Instance.Refresh((bool result) =>
        {
            LogManager.SendSequentialEvent(LogManager.UserInflow_ITEM.SDK_VERIFY_E);
            // The result goes through OnAuthorized, which records _isAuthorized and calls the
            // stored refresh callback.
            OnAuthorized(result);
        });
    }

    public bool isLogin
    {
        get { return _isLogin; }
        set { _isLogin = value; }
    }

    void OnAuthorized(bool inAuthorized)
    {
        SYTARADebug.Log(" [SnsDataLine] OnAuthorized " + inAuthorized);
        _isAuthorized = inAuthorized;

        if (inAuthorized == true)
        {
            if (_refreshCallback != null)
                _refreshCallback(true);
        }
        else
        {
            // A failed refresh deletes the cached user and friend files before reporting false.
            ClearCachedLogin();

            if (_refreshCallback != null)
                _refreshCallback(false);
        }
    }

    public bool isFirstLogin { get { return PlayerPrefs.GetInt(LOGIN_COMPLETE_FLAG) == 0; } }

    public void Unregister(Sns.Callback callback)
    {
        // Reports failure immediately without any SDK call.
        callback(false);
    }

    public void Logout(Sns.Callback callback)
    {
        SYTARADebug.Log(" [SnsDataLine] Logout");

        _logoutCallback = callback;

        // The SDK logout is not awaited; local state is reset right away through OnLogoutComplete.
        LineSDK.TridentSDKManager.Instance.Logout();
        OnLogoutComplete();
    }

    void OnLogoutComplete()
    {
        // Writes 0 to the LoginSns file, so IsLoginSns reads 0 afterwards.
        SetLoginSns(0);
        _isLogin = false;
        _isAuthorized = false;

        ClearCachedLogin();

        if (_logoutCallback != null)
            _logoutCallback(true);
    }

    public void Login(Sns.Callback callback)
    {
        _isGuestLoginWithNoRefresh = false;
        SYTARADebug.Log(" [SnsDataLine] Login");

        _loginCallback = callback;

        LogManager.SendSequentialEvent(LogManager.UserInflow_ITEM.SDK_LOGIN_S);
        // A re-login requested by AppManager drops cached authorization so the full SDK login runs
        // again.
        if (AppManager.it.isReLogin)
        {
            _isAuthorized = false;
        }

        // With authorization still valid, the SDK login is skipped and only the profile is
        // fetched.
        if (_isAuthorized == true)
        {
            GetLocalUser(_loginCallback);
            return;
        }

        LineSDK.TridentSDKManager.Instance.Login((bool result) =>
        {
            LogManager.SendSequentialEvent(LogManager.UserInflow_ITEM.SDK_LOGIN_E);
            if (result == true)
            {
                OnLoginComplete();
            }
            else
            {
                onLoginError();
            }
        }, OnDataMigrationHandler);
    }   

    /// <summary>
    /// Returns true only for code -162, whose alert quits the app when closed; the caller can use
    /// the return value to stop further flow.
    /// </summary>
    public bool ShowLoginError(int errorCode, string errorMsg)
    {
        bool result = false;

        // cancel 처리
        if (errorMsg != null)
        {
            // Every error whose message is not a user cancel is sent to the SDK's log service with
            // its code and message.
            if (errorMsg.Contains("canceled by user") == false)
            {
                LineSDK.TridentSDKManager.Instance.SendNeloLog(Trident.NeloServiceLogType.NeloServiceLogError, ENelo.ENeloPlace.SNS_DATA_LINE.ToString(), errorCode.ToString(), errorMsg, Utillity.GetCurrentMethod());
            }
        }

        string msg = null; 
        // Codes not listed here leave msg null, so no popup appears unless a text check below sets
        // one.
        switch (errorCode)
        {
            case -3842:
                {
                    msg = string.Format("{0}\n{1}", AppExtensionMethod.Locale(ELocale.ERR_LOGIN_FAILED.ToString()), AppExtensionMethod.Locale(ELocale.ERR_CHECK_NETWORK.ToString()));
                }
                break;
            case -61985:
                {
                    msg = string.Format("{0}\n{1}", AppExtensionMethod.Locale(ELocale.DESC_FACEBOOK_LOGIN_FAIL.ToString()), AppExtensionMethod.Locale(ELocale.ERR_TRYAGAIN.ToString()));
                    // Code -61985 also logs out through Sns.Instance.
                    Sns.Instance.Logout(null);
                }
                break;
            case -62080:
                {
                    msg = string.Format("{0}\n{1}", AppExtensionMethod.Locale(ELocale.ERR_LOGIN_FAILED.ToString()), AppExtensionMethod.Locale(ELocale.ERR_CHECK_PASSWORD.ToString()));
                }
                break;
            case -162:
                {
                    msg = string.Format("{0}", AppExtensionMethod.Locale(ELocale.ERR_DETECT_ABNORMAL_PLAY.ToString()));
                    result = true;
                }
                break;
        }

        // These text checks run after the switch and override it: "invalid message(1)" replaces
        // the message, and a cancel clears it, so a cancel wins when both texts appear.
        if (errorMsg != null)
        {
            if (errorMsg.Contains("invalid message(1)") == true)
            {
                msg = AppExtensionMethod.Locale(ELocale.ERR_LINE_INVALID_DATE.ToString());
            }
            if (errorMsg.Contains("canceled by user") == true)
            {
                msg = null;
            }
        }

        if (msg != null)
        {
            // For example, code -162 with a non-cancel message shows the abnormal-play alert and
            // quits on close; the same code with a cancel message shows nothing but still returns
            // true.
            if (result)
            {
                PopupManager.it.Alert(msg, (Hashtable data) => { AppManager.Quit();  }, PopupType.SystemPopup);
            }
            else
            {
                PopupManager.it.Alert(msg, PopupType.SystemPopup);
            }
        }
        return result;
    }

    /// <summary>
    /// Offers loading existing account data or migrating the current guest data, each leading to a
    /// confirmation. Cancel in that confirmation reopens this dialog, so the SDK handler is called
    /// only once the user confirms one option.
    /// </summary>
    void OnDataMigrationHandler(Trident.AuthManager.AuthUserDataMigrationHandlerCallbackDelegate dataMigrationHandler)
    {
        PopupManager.it.ConfirmWideButton(AppExtensionMethod.Locale(ELocale.TTL_WARNING.ToString()),
                        AppExtensionMethod.Locale(ELocale.DESC_GUEST_LOGIN_GL.ToString()),
                        AppExtensionMethod.Locale(ELocale.BTN_GUEST_LOGIN_GL_EX.ToString()),
                        (Hashtable Hashtable) =>
                        {
                            ShowAlerWithMigrationOption(dataMigrationHandler, Trident.AuthUserDataMigrationOption.AuthLoadExistingUserData);
                        }, AppExtensionMethod.Locale(ELocale.BTN_GUEST_LOGIN_GL_NEW.ToString()),
                        (Hashtable Hashtable) =>
                        {
                            ShowAlerWithMigrationOption(dataMigrationHandler, Trident.AuthUserDataMigrationOption.AuthMigrateCurrentUserData);
                        }, false, PopupType.SystemPopup);
    }

    void ShowAlerWithMigrationOption(Trident.AuthManager.AuthUserDataMigrationHandlerCallbackDelegate dataMigrationHandler, Trident.AuthUserDataMigrationOption inOption)
    {
        // Only the load-existing path sets AppManager.it.isMigrateUsingGuestUserData to false; the
        // migrate path leaves it as it was.
        if (inOption == Trident.AuthUserDataMigrationOption.AuthLoadExistingUserData)
        {
            PopupManager.it.Confirm(AppExtensionMethod.Locale(ELocale.TTL_WARNING.ToString()),
                                        AppExtensionMethod.Locale(ELocale.DESC_GUEST_LOGIN_GL2_EX.ToString()),
                                        AppExtensionMethod.Locale(ELocale.BTN_OK.ToString()),
                                        (Hashtable Hashtable) =>
                                        {
                                            AppManager.it.isMigrateUsingGuestUserData = false;
                                            dataMigrationHandler(Trident.AuthUserDataMigrationOption.AuthLoadExistingUserData);
                                        }, AppExtensionMethod.Locale(ELocale.BTN_CANCEL.ToString()),
                                        (Hashtable Hashtable) =>
                                        {
                                            OnDataMigrationHandler(dataMigrationHandler);
                                        }, PopupType.SystemPopup);
        }
        else
        {
            PopupManager.it.Confirm(AppExtensionMethod.Locale(ELocale.TTL_WARNING.ToString()),
                                        AppExtensionMethod.Locale(ELocale.DESC_GUEST_LOGIN_GL2_NEW.ToString()),
                                        AppExtensionMethod.Locale(ELocale.BTN_OK.ToString()),
                                        (Hashtable Hashtable) =>
                                        {
                                            dataMigrationHandler(Trident.AuthUserDataMigrationOption.AuthMigrateCurrentUserData);
                                        }, AppExtensionMethod.Locale(ELocale.BTN_CANCEL.ToString()),
                                        (Hashtable Hashtable) =>
                                        {
                                            OnDataMigrationHandler(dataMigrationHandler);
                                        }, PopupType.SystemPopup);

        }
    }

    public void LoginGuest(Sns.Callback callback)
    {
        _isGuestLoginWithNoRefresh = false;
        SYTARADebug.Log(" [SnsDataLine] LoginGuest");

        _loginCallback = callback;

        // Unlike Login, this shortcut checks _isLogin rather than _isAuthorized.
        if (_isLogin == true)
        {
            GetLocalUser(_loginCallback);
            return;
        }

        LineSDK.TridentSDKManager.Instance.LoginGuest((bool result) =>
        {
            if (result == true)
            {
                // Marks this session for the existing-account check in GetLocalUser.
                _isGuestLoginWithNoRefresh = true;
                OnLoginComplete();
            }
            else
            {
                onLoginError();
            }
        }, OnResetGuestHandler);
    }

    void OnResetGuestHandler(Trident.AuthManager.AuthResetGuestUserHandlerCallbackDelegate resetGuestUserHandler)
    {
        // Answers false to the SDK's reset-guest prompt without showing any UI.
        resetGuestUserHandler(false);
    }

    void OnLoginComplete()
    {
        SYTARADebug.Log(" [SnsDataLine] OnLoginComplete");
        GetLocalUser(_loginCallback);
    }

    void onLoginError()
    {
        _isLogin = false;

        ClearCachedLogin();

        // _loginCallback is assigned by both login methods before their SDK call, so it is set
        // whenever this runs.
        _loginCallback(false);
    }

    public void GetLocalUser(Sns.Callback callback)
    {
        SYTARADebug.Log(" [SnsDataLine] GetLocalUser");
        _getLocalUserCallback = callback;
        LogManager.SendSequentialEvent(LogManager.UserInflow_ITEM.SDK_PROFILE_S);
        LineSDK.TridentSDKManager.Instance.GetProfile((bool result) =>
        {
            LogManager.SendSequentialEvent(LogManager.UserInflow_ITEM.SDK_PROFILE_E);
            if (result == true)
            {
                // After a guest login whose userInfo already carries a provider key, asks the
                // server whether that key has a game account; if it does, an alert is shown first.
                // Both outcomes end in OnLocalUserComplete.
                if ((_isGuestLoginWithNoRefresh == true) && (Sns.Instance.userInfo.providerKey.IsNullOrEmpty() == false))
                {
                    SYTARADebug.Log(" [SnsDataLine] User Login by Guest login Button");
                    Server.Instance.lineInit_exists_platform((bool isSuccess) =>
                        {
                            // Reads ServerModel.Instance.success rather than the isSuccess
                            // argument.
                            if (ServerModel.Instance.success == true)
                            {
                                SYTARADebug.Log(string.Format("[SnsDataLine] User Exist! GS_ID : {0} (for key : {1}", ServerModel.Instance.exist_attr.id, Sns.Instance.userInfo.providerKey));
                                PopupManager.it.Alert(AppExtensionMethod.Locale(ELocale.DESC_GUEST_LOGIN_GG.ToString()),
                                        (Hashtable Hashtable) =>
                                        {
                                            OnLocalUserComplete();
                                        }, PopupType.SystemPopup);
                            }
                            else
                            {
                                OnLocalUserComplete();
                            }

                        }, Sns.Instance.userInfo.providerKey, false);
                }
                else
                {
                    OnLocalUserComplete();
                }
            }
            else
            {
                OnLocalUserError();
            }
        });
    }

    void OnLocalUserComplete()
    {
        // Starts the growth tracker before flagging login and invoking the callback.
        StartGrowthy();

        SYTARADebug.Log(" [SnsDataLine] OnLocalUserComplete");

        _isLogin = true;

        if (_getLocalUserCallback != null)
            _getLocalUserCallback(true);

        // Cleared after the callback so a later profile fetch skips the server check.
        _isGuestLoginWithNoRefresh = false;
    }
    public void StartGrowthy()
    {
        LineSDK.TridentSDKManager.Instance.Growthy_Start();
    }

    void OnLocalUserError()
    {
        _isLogin = false;

        ClearCachedLogin();
        SYTARADebug.LogWarning(" [SnsDataLine] OnLocalUserComplete/Get Profile Failed");
        // The callback reports false only after Sns.Instance.Logout completes.
        Sns.Instance.Logout((bool isSuccess) =>
            {
                if (_getLocalUserCallback != null)
                    _getLocalUserCallback(false);
            });
    }

    public void GetFriends(Sns.Callback callback)
    {
        LogManager.SendSequentialEvent(LogManager.UserInflow_ITEM.SDK_GET_FRIENDS_S);
        _getFriendsCallback = callback;


        // Only the SDK result is reported here; the friend data itself arrives through
        // OnRefreshedFriends.
        LineSDK.TridentSDKManager.Instance.GetFriendList((bool result) =>
        {
            LogManager.SendSequentialEvent(LogManager.UserInflow_ITEM.SDK_GET_FRIENDS_E);
            _getFriendsCallback(result);
        });
    }

    public void SendLinkMessage(Sns.Callback callback, string templateId, string receiverIds, string imagePath,
                                        string executeUrl = "", Dictionary<string, string> metaInfo = null)
    {
        _sendLinkMessageCallback = callback;
        SYTARADebug.Log(string.Format("[LINE] sendLinkMessage templateId({0}), receiverId({1}), imagePath({2}), excuteUrl({3}), metaInfo(count {4})", templateId, receiverIds, imagePath, executeUrl, metaInfo == null ? 0 : metaInfo.Count));

        // The graph event type is derived from the template id, and the SDK result goes straight
        // to the callback argument.
        LineSDK.TridentSDKManager.Instance.SendLineMessage((bool result) =>
        {   
            callback(result);
        }, templateId, GetGraphEventType(templateId), receiverIds, metaInfo);
    }

    /// <summary>
    /// Matches by substring in the order Invite, PassBoast, SendHeart, so for example
    /// "FriendInvite_01" gives GraphEventInvitation; any other id logs a warning and returns
    /// GraphEventReservedMax.
    /// </summary>
    Trident.GraphEventType GetGraphEventType(string templateId)
    {
        if (templateId.LastIndexOf("Invite") != -1)
        {
            return Trident.GraphEventType.GraphEventInvitation;
        }
        else if (templateId.LastIndexOf("PassBoast") != -1)
        {
            return Trident.GraphEventType.GraphEventBrags;
        }
        else if (templateId.LastIndexOf("SendHeart") != -1)
        {
            return Trident.GraphEventType.GraphEventPresent;
        }
        else
        {
            SYTARADebug.LogWarning("[ SnsDataLine ] Invailid templateID : " + templateId);
            LineSDK.TridentSDKManager.Instance.SendNeloLog(Trident.NeloServiceLogType.NeloServiceLogWarn, ENelo.ENeloPlace.MANAGER.ToString(), ((int)ENelo.ENeloErrorCode.INVALID_DATA).ToString(), ENelo.ENeloErrorMessage.INVALID_DATA.ToString() + "_" + templateId, "SnsDataLine_GetGraphEventType");
            return Trident.GraphEventType.GraphEventReservedMax;   
        }
    }
    void onSendImageMessageComplete()
    {
        if (_sendLinkMessageCallback != null)
        {
            _sendLinkMessageCallback(true);
        }
    }

    /// <summary>
    /// Stores a formatted error, then looks up the status as an integer in the server's
    /// error-message table; if CheckError handles it the callback is skipped, otherwise the
    /// callback receives false.
    /// </summary>
    void onSendImageMessageError(string status, string message)
    {
        error = ParseErrorMsg(status, message);
        int strStatus = status.IntValue();

        if (Statics.Instance.error_msgs.ContainsKey(strStatus))
        {
            if (CheckError((ServerStatic.ErrorMsgs.Type)Statics.Instance.error_msgs[strStatus].type,
                    Statics.Instance.error_msgs[strStatus].msg, _sendLinkMessageCallback))
            {
                return;
            }
        }

        if (_sendLinkMessageCallback != null)
        {
            _sendLinkMessageCallback(false);
        }
    }

    public void PostAction(Sns.Callback callback, PostType type, string postText)
    {
        _postToLineStroyCallback = callback;
        JSONClass postData = null;

        // Each post type builds timeline content with a story number equal to its enum value (3, 4
        // or 5), and the same value is sent to the server as a string.
        switch (type)
        {
            case PostType.ScoreNo1:
                postData = LineSDK.TridentSDKManager.Instance.Timeline_GetContent_ScoreNo1(4, postText);
                break;
            case PostType.StageAllClear:
                postData = LineSDK.TridentSDKManager.Instance.Timeline_GetContent_StageAllClear(3, postText);
                break;
            case PostType.Stage3StarClear:
                postData = LineSDK.TridentSDKManager.Instance.Timeline_GetContent_Stage3SatrClearBoast(5, postText);
                break;
        }

        // A type outside the three cases leaves postData null, and the server call is still made.
        Server.Instance.lineMessage_timeline((bool isSuccess) =>
        {
            _postToLineStroyCallback(isSuccess);
        }, ((int)type).ToString(), postData, false);
    }

    void ClearCachedLogin()
    {
        // Deletes the files named by the MD5 of the bare base names.
        FileManager.DeleteFile(string.Format("{0}/{1}", PathManager.GetDocumentsPath(), USER_LOCAL_SAVE_FN.MD5()));
        FileManager.DeleteFile(string.Format("{0}/{1}", PathManager.GetDocumentsPath(), FRIENDS_LOCAL_SAVE_FN.MD5()));
    }

    public void SetCoreInfo()
    {
        coreInfo = LineSDK.TridentSDKManager.Instance.GetCoreInfo();
    }

    public void OnRefreshedLocalUser(Trident.UserProfile inData)
    {
        userInfo = ToSnsUser(inData);
        // Guest status comes from the profile's provider id, not from which login method ran.
        isGuest = inData.getProviderId() == Trident.AuthProvider.AuthProviderGuest;
    }

    public void OnRefreshedLocalUser(SnsUser inData, bool inIsGuest)
    {
        SYTARADebug.Log(" [SnsDataLine] OnRefreshedLocalUser " + inData.Obj2String());
        userInfo = inData;
        isGuest = inIsGuest;
    }

    /// <summary>
    /// With clearList false, new profiles are appended to the existing map, so results can arrive
    /// in several batches; allFriendsIds is rebuilt after every batch.
    /// </summary>
    public void OnRefreshedFriends(Trident.UserProfileList inData, bool isGameFriend, bool clearList)
    {
        if (isGameFriend == true)
        {
            if (clearList == true)
            {
                appFriends.Clear();
            }

            foreach (Trident.UserProfile item in inData)
            {
                // A provider key repeated across batches without clearing makes Add throw.
                appFriends.Add(item.getProviderKey(), ToSnsFriend(item, isGameFriend));
            }
        }
        else
        {
            if (clearList == true)
            {
                noAppFriends.Clear();

            }

            foreach (Trident.UserProfile item in inData)
            {
                noAppFriends.Add(item.getProviderKey(), ToSnsFriend(item, isGameFriend));
            }

        }

        RefreshFriends();
    }

    /// <summary>
    /// Always replaces the chosen map entirely with the given list before rebuilding allFriendsIds.
    /// </summary>
    public void OnRefreshedFriends(List<SnsFriend> inData, bool isGameFriend)
    {
        SYTARADebug.Log(" [SnsDataLine] OnRefreshedFriends" + inData.Count);
        if (isGameFriend == true)
        {
            appFriends.Clear();

            foreach (SnsFriend item in inData)
            {
                appFriends.Add(item.providerKey, item);

            }
        }
        else
        {
            noAppFriends.Clear();

            foreach (SnsFriend item in inData)
            {
                noAppFriends.Add(item.providerKey, item);

            }
        }

        RefreshFriends();
    }

    /// <summary>
    /// Diffs the current friend ids against a previously known list and mutates friendList,
    /// removing matched ids so that only vanished ids remain. For example, previous [a, b] and
    /// current [b, c] give added [c], removed [a], and return true.
    /// </summary>
    public bool GetFriendState(List<string> friendList, out string[] added, out string[] removed)
    {
        int i = 0;
        added = null;
        removed = null;

        // A null previous list means every current id counts as added.
        if (friendList == null)
        {
            added = allFriendsIds;
            return true;

        }

        // Without a current list there is nothing to compare, so both outputs stay null and false
        // is returned.
        if (allFriendsIds == null) return false;

        List<string> result = new List<string>();
        bool isFind = false;
        for (i = 0; i < allFriendsIds.Length; i++)
        {

            isFind = false;
            if (friendList.Contains(allFriendsIds[i]))
            {

                friendList.Remove(allFriendsIds[i]);
                isFind = true;
            }

            if (isFind == false)
            {
                result.Add(allFriendsIds[i]);
            }
        }

        removed = friendList.ToArray();
        added = result.ToArray();

        if ((removed != null && removed.Length > 0) || (added != null && added.Length > 0))
            return true;
        else
            return false;
    }

    /// <summary>
    /// Same diff as the list version, but an app friend counts as unchanged only if its userid
    /// equals the stored value, while non-app friends match by key alone. For example, stored {k1:
    /// u1} and app friend k1 with userid u2 put k1 in both added and removed.
    /// </summary>
    public bool GetFriendState(Dictionary<string, string> friendDict, out string[] added, out string[] removed)
    {
        int i = 0;
        added = null;
        removed = null;

        if (friendDict == null)
        {
            added = allFriendsIds;
            return true;

        }

        if (allFriendsIds == null) return false;

        List<string> result = new List<string>();
        bool isFind = false;
        SnsFriend user = null;
        for (i = 0; i < allFriendsIds.Length; i++)
        {
            
            isFind = false;
            if (friendDict.ContainsKey(allFriendsIds[i]))
            {
                if (appFriends.ContainsKey(allFriendsIds[i]))
                {
                    user = appFriends[allFriendsIds[i]];
                    if (user != null && user.userid.IsNullOrEmpty() == false && friendDict[allFriendsIds[i]] != null
                        && user.userid == friendDict[allFriendsIds[i]])
                    {

                        friendDict.Remove(allFriendsIds[i]);
                        isFind = true;
                    }
                }
                else if (noAppFriends.ContainsKey(allFriendsIds[i]))
                {
                    friendDict.Remove(allFriendsIds[i]);
                    isFind = true;
                }
            }

            if (isFind == false)
            {
                result.Add(allFriendsIds[i]);
            }
        }

        // Keys the loop did not remove from friendDict are reported as removed.
        List<string> removeList = new List<string>();
        foreach (string key in friendDict.Keys)
        {
            removeList.Add(key);
        }
        removed = removeList.ToArray();
        added = result.ToArray();

        if ((removed != null && removed.Length > 0) || (added != null && added.Length > 0))
            return true;
        else
            return false;
    }
    #endregion
    #endregion

    /// <summary>
    /// A missing file reads as 0; otherwise the file text is parsed as an integer.
    /// </summary>
    public int IsLoginSns()
    {
        string fn = string.Format("{0}/LoginSns", PathManager.GetDocumentsPath());
        if (FileManager.FileExists(fn) == false)
        {
            return 0;
        }
        return FileManager.FileReadAllText(fn).IntValue();
    }

    public void SetLoginSns(int intValue)
    {
        string fn = string.Format("{0}/LoginSns", PathManager.GetDocumentsPath());
        FileManager.FileWriteAllText(fn, intValue.ToString());
    }

    public void ShowMessageBlockDialog(Sns.Callback callback)
    {
    }


    string ParseErrorMsg(string status, string message)
    {
        // For example, status "500" and message "fail" give "Status : 500\nMessage : fail".
        return string.Format("Status : {0}\nMessage : {1}", status, message);
    }

    /// <summary>
    /// Always returns false, so onSendImageMessageError falls through to its callback.
    /// </summary>
    bool CheckError(ServerStatic.ErrorMsgs.Type eMsgType, string content, Sns.Callback callback)
    {

        return false;
    }

    /// <summary>
    /// Always reports that no cached user was loaded.
    /// </summary>
    public bool LoadLocalUser()
    {
        return false;
    }
}
