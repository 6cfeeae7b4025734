/*
 * Coordinates app-wide checks around focus changes and login. When the app regains focus it may
 * open the pause popup in an idle game, resumes audio, and runs the notice check. Once that check
 * finishes, it re-initializes the session and then checks the device and token. The notice check
 * takes the SDK's notice list one entry at a time, showing a popup and polling a shared waiting
 * flag until a button clears it. Force-update notices, and maintenance notices for users who are
 * not whitelisted, quit the app instead of clearing the flag. A payment in progress or the public
 * login flags suppress these checks, and a failed device or token check sets isReLogin and reloads
 * the GameApp scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System;
using System.Collections.Generic;
using DG.Tweening;
using AldeLia;
using lanAdaptor = LineSDK.TridentSDKManager;
using Trident;

/// <summary>
/// Of the three public flags, only isReLogin is written in this class, by the relogin paths just
/// before they reload the scene. While any of the three flags is true, the foreground check is
/// skipped.
/// </summary>
public class AppManager : SYTARABehaviour {
    public bool isFirstLogin;
    public bool isReLogin;
    public bool isMigrateUsingGuestUserData;

    #region Singleton
    static AppManager _instance;

    static public AppManager it
	{
        get{
            if (_instance == null)
            {
                // The instance is created on first access through SYTARACommon.CreateSingleton,
                // and later reads return the cached instance.
                _instance = SYTARACommon.CreateSingleton<AppManager>("(Singleton)AppManager");
            }
            return _instance;
        }
	}
    #endregion

    /// <summary>
    /// _isCheckingLAN stops CheckLAN runs from overlapping, and _isRefreshToken does the same for
    /// ValidateUserToken. _isLaunchedTargetApp is set by OnApplicationPause and read two seconds
    /// after another app is opened by URL.
    /// </summary>
    private bool _isCheckingLAN;
    private bool _isRefreshToken;
    private bool _isLaunchedTargetApp;

    public delegate void AppManagerCallback(bool isSuccess);

    /// <summary>
    /// Whenever the callback is invoked it receives true, so callers can only use it as a
    /// completion signal. On the force-update path and the quit paths it is never reached.
    /// </summary>
    public IEnumerator CheckLAN(AppManagerCallback inCallback)
    {
        // A second call while a run is in progress reports completion at once instead of waiting,
        // so that caller continues before the first run's popups are closed.
        if (_isCheckingLAN)
        {
            if (inCallback != null)
            {
                inCallback(true);
            }

            yield break;
        }

        _isCheckingLAN = true;

        SYTARADebug.Log("[APP] Check LAN.....");
        // availablePlayGame holds the SDK result, which is logged as whether the user is
        // whitelisted; only the maintenance popup depends on it.
        bool waiting = true;
        bool availablePlayGame = true;

        LineSDK.LanNotificationInfo[] notiList = null;

        // GetNotice is asynchronous, so the coroutine polls waiting every frame until the callback
        // stores the result and the list.
        lanAdaptor.Instance.GetNotice((result, list) =>
        {
            LogManager.SendSequentialEvent(LogManager.UserInflow_ITEM.SDK_NOTICE_E);
            SYTARADebug.Log("[Trident Notice] white user ? " + result);
            availablePlayGame = result;
            waiting = false;
            notiList = list;
        });

        while (waiting) yield return null;

        if (notiList != null) {
            for (int i = 0; i < notiList.Length; i++)
            {
                // waiting is set again for each notice, and each branch clears it from a popup
                // button, quits, or clears it at once. This means only one popup is shown at a
                // time.
                waiting = true;
                var notiType = notiList[i].type;

                // Shared by the force-update and optional-update popups. It opens the store
                // through the SDK and quits, so waiting is never cleared on this path.
                void OnClickedUpdate(Hashtable data) {
                    lanAdaptor.Instance.GoToMarket();
                    Application.Quit();
                }

                if (notiType == NotificationInfo.Type.TypeForceUpdate) {
                    PopupManager.it.Alert(
                        notiList[i].title, notiList[i].content, ELocale.NAME_UPDATE.ToString().Locale(), OnClickedUpdate, PopupType.SystemPopup);
                } else if (notiType == NotificationInfo.Type.TypeUpdate) {
                    // Optional-update notices and plain notices are marked read before they are
                    // shown; force-update and maintenance notices are not.
                    lanAdaptor.Instance.SetNoticeReadMark(notiList[i].id);
                    void OnClickedCancel(Hashtable data) { waiting = false; }
                    PopupManager.it.Confirm(
                        notiList[i].title, notiList[i].content, ELocale.NAME_UPDATE.ToString().Locale(), OnClickedUpdate, ELocale.BTN_CANCEL.ToString().Locale(), OnClickedCancel, PopupType.SystemPopup);
                } else if (notiType == NotificationInfo.Type.TypeMaintenance) {
                    SYTARADebug.LogWarning("[Line] ===========================SERVER MAINTENANCE===============================");
                    SYTARADebug.LogWarning("[Line] isWhiteUser ? " + availablePlayGame);
                    // Whitelisted users get a button that clears waiting and continues the loop;
                    // all other users get a quit button.
                    var btnLabel = availablePlayGame ? "WhiteUser" : ELocale.BTN_QUIT.ToString().Locale();
                    void OnClickedMaitenance(Hashtable data) {
                        if (availablePlayGame) {
                            waiting = false;
                        } else {
                            Application.Quit();
                        }
                    }
                    PopupManager.it.Alert(
                        notiList[i].title, notiList[i].content, btnLabel, OnClickedMaitenance, PopupType.SystemPopup);
                } else if (!notiList[i].title.IsNullOrEmpty() && !notiList[i].content.IsNullOrEmpty()) {
                    lanAdaptor.Instance.SetNoticeReadMark(notiList[i].id);
                    void OnClickedNoti(Hashtable data) { waiting = false; }
                    PopupManager.it.Alert(notiList[i].title, notiList[i].content, ELocale.BTN_OK.ToString().Locale(), OnClickedNoti, PopupType.SystemPopup);
                } else {
                    waiting = false;
                }

                while (waiting) yield return null;
            }

            _isCheckingLAN = false;

            if (inCallback != null)
            {
                inCallback(true);
            }
        }
		else
		{
            // A null list takes this branch; an empty array takes the loop branch and finishes
            // without showing anything.
            _isCheckingLAN = false;
            SYTARADebug.Log("[Trident Notice] EMPTY");
			if (inCallback != null)
			{
                inCallback(true);
			}
		}
    }

    public void SetUserPushNoticicationStatus(){
        // AlertManager.pushEnabled is updated only when the SDK callback fires, not when this
        // method returns.
        lanAdaptor.Instance.GetPushNotificationStatus((enable) => {
            AlertManager.Instance.pushEnabled = enable;
        });
    }

    #region LifeCycle
    /// <summary>
    /// Losing focus pauses audio and reschedules local notifications by cancelling them all and
    /// adding them again. Regaining focus cancels them, may pause the game, resumes audio and
    /// starts the foreground check.
    /// </summary>
    void OnApplicationFocus(bool isOnFocus)
    {
        if (!isOnFocus)
        {
            SoundManager.it.PauseBGM();
            SoundManager.it.PauseAllSFX();

            NotificationManager.CancelLocalNotificationAll();
            NotificationManager.AddLocalNotifications();
        }
        else
        {
            NotificationManager.CancelLocalNotificationAll();

            // The pause popup opens only in the Game scene when a controller exists, no pause
            // popup is present, the displayed-popup count is zero and the result is still IDLE.
            if (SceneManager.GetActiveScene().name == "Game" && GameController.Instance != null
                && !PopupManager.it.ContainsPopup(typeof(PopupPause))
                && PopupManager.it.displayedPopUpCount == 0
                && GameState.result == ResultType.IDLE)
            {
                PopupManager.it.Show(typeof(PopupPause), null, SYTARACommon.Hash("controller", GameController.Instance), PopupType.BasicPopup);
            }

            SoundManager.it.ResumeBGM();
            SoundManager.it.ResumeAllSFX();

            StartCoroutine(RunAppForegroundCheck());
        }
    }

    private IEnumerator RunAppForegroundCheck() {
        // The notice check must complete before validation starts, and validation is asked to
        // reset the steady server clock.
        if (!PaymentManager.Instance.paymentInProgress && !isReLogin && !isMigrateUsingGuestUserData && !isFirstLogin) {
            bool waiting = true;

            StartCoroutine(CheckLAN((onCheck) =>
            {
                waiting = false;
            }));

            while (waiting) yield return null;

            // to check sns Lip notice, check valid device & valid token
            ValidateUserDeviceAndToken(true);
        }
    }

    /// <summary>
    /// If there is no SNS user info, or a payment, relogin or migration is in progress, the
    /// callback gets true and nothing is checked. Otherwise it checks connectivity, re-initializes
    /// the session, and compares this device's identifier with the one stored for the user. A
    /// mismatch leads to a relogin popup and a match leads to a token refresh. With no connection
    /// the callback is never invoked.
    /// </summary>
    public void ValidateUserDeviceAndToken(bool isResetLocalClock = false, AppManagerCallback inCallback = null) {
        if (Sns.Instance == null || Sns.Instance.userInfo == null || PaymentManager.Instance.paymentInProgress || isReLogin || isMigrateUsingGuestUserData) {
            if (inCallback != null) { inCallback(true); }
            return;
        }
        StartCoroutine(CheckInternetConnection((isConnected) =>
        {
            if (isConnected) {
                Server.Instance.init_session((isSuccess) => {
                    if (isResetLocalClock)
                        MonoJuggler.it.ResetSteadyServerTime();

                    if (String.Compare(SystemInfo.deviceUniqueIdentifier, ServerModel.Instance.line_user_info.device_id) != 0) {
                        SYTARADebug.Log("[App] Device Changed During Game Session!");
                        // When the pause popup is open in the Game scene, time scale is restored
                        // to 1 and a PopupPauseAlert is shown whose OK button calls Relogin.
                        // Outside that case a plain alert calls Relogin.
                        if (SceneManager.GetActiveScene().name == "Game" && PopupManager.it.ContainsPopup (typeof (PopupPause)))
                        {
                            Time.timeScale = 1f;
                            Hashtable data = SYTARACommon.Hash(
                                "title", ELocale.TTL_NOTICE.ToString().Locale(),
                                "msg", ELocale.MSG_DEVICE_CHANGED_ON_SESSION.ToString().Locale(),
                                "okLabel", ELocale.BTN_OK.ToString().Locale(),
                                "okCallback",
                                new BasePopup.Callback((Hashtable) => {Relogin(null);})
                            );
                            PopupManager.it.Show(typeof(PopupPauseAlert), null, data, PopupType.SystemPopup);
                        }
                        else
                        {
                            PopupManager.it.Alert(ELocale.MSG_DEVICE_CHANGED_ON_SESSION.ToString().Locale(), Relogin, PopupType.SystemPopup);
                        }
                    } else {
                        ValidateUserToken(inCallback);
                    }
				}, Statics.Instance.GetLocalSavedVersions());
            } else {
                SYTARADebug.Log("[App] Not connected internet, skipping session check!");
            }
        }));
    }

    /// <summary>
    /// Restores time scale, sets isReLogin so that the foreground and device checks stay off,
    /// clears popups and the loading indicator, then reloads the GameApp scene.
    /// </summary>
    private void Relogin(Hashtable data) {
        Time.timeScale = 1f;
        isReLogin = true;
        PopupManager.it.RemoveAll();
        PopupManager.it.SetLoadingVisible(false);
        SceneManager.LoadScene("GameApp");
    }

    /// <summary>
    /// Performs the same reload as Relogin but leaves Time.timeScale unchanged.
    /// </summary>
    public void ShowInvalidTokenWarning() {
        PopupManager.it.Alert(ELocale.DESC_RELOGIN_POPUP.ToString().Locale(), (data) => {
            isReLogin = true;
            PopupManager.it.RemoveAll();
            PopupManager.it.SetLoadingVisible(false);
            SceneManager.LoadScene("GameApp");
        }, PopupType.SystemPopup);
    }
    #endregion

    #region Static
    /// <summary>
    /// Resets the server model, the main event flags, and both emoji selections to new EmojiData
    /// instances.
    /// </summary>
    public static void ClearUserModel() {
        // Clear play data (server model)
        ServerModel.Instance.Dispose();
        MainEventController.Instance.ResetFlag();
        EmojiManager.it.originEmoji = new EmojiData();
        EmojiManager.it.selectEmoji = new EmojiData();
    }

    public static void ClearSNSFriend() {
        Sns.Instance.appFriends.Clear();
        Sns.Instance.noAppFriends.Clear();
        Sns.Instance.RefreshFriends();
    }

    /// <summary>
    /// Only one refresh runs at a time, and a call made during a refresh reports success
    /// immediately. If the refresh fails, the callback is never invoked and the relogin warning is
    /// shown instead.
    /// </summary>
    private void ValidateUserToken(AppManagerCallback inCallback = null)
    {
        if (_isRefreshToken)
        {
            if (inCallback != null)
            {
                inCallback(true);
            }

            return;
        }

        _isRefreshToken = true;

        lanAdaptor.Instance.Refresh((isSuccess) => {
            _isRefreshToken = false;

            if (isSuccess) {
                if (inCallback != null)
                {
                    inCallback(true);
                }
            } else {
                ShowInvalidTokenWarning();
			}
        });
    }
    #endregion

    #region TOOL
    /// <summary>
    /// inCallback must be non-null. The result reflects only whether the WWW request to the
    /// configured URL ended without an error.
    /// </summary>
    public IEnumerator CheckInternetConnection(AppManagerCallback inCallback) {
        WWW www = new WWW(Config.Instance.connection_check_url);
        yield return www;

        if (www.error != null) {
            inCallback(false);
        } else {
            inCallback(true);
        }
    }

    /// <summary>
    /// Reschedules local notifications in the same way as losing focus does, then kills the current
    /// process directly.
    /// </summary>
    public static void Quit() {
        NotificationManager.CancelLocalNotificationAll();
        NotificationManager.AddLocalNotifications();

        System.Diagnostics.Process.GetCurrentProcess().Kill();
    }
    #endregion

    #region TRIDENT
    /// <summary>
    /// Android only: it asks the package manager for the package's launch intent. A missing package
    /// gives a null intent or a logged exception, and either one leads to the install confirmation.
    /// </summary>
    public void GoToLineApp() {
        string marketUrl = "market://details?id=jp.naver.line.android";
        string packageName = "jp.naver.line.android";

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject androidActivity = jc.GetStatic<AndroidJavaObject> ("currentActivity");
        if (androidActivity == null) { return; }

        AndroidJavaObject pm = androidActivity.Call<AndroidJavaObject> ("getPackageManager");
        AndroidJavaObject intent = null;
        try {
            intent = pm.Call<AndroidJavaObject> ("getLaunchIntentForPackage", new object[] {
                packageName
            });
        } catch (Exception e) {
            Debug.Log ("[exception]" + e.Message);
        }

        if (intent == null) {
            ConfirmStore ();
        } else {
            androidActivity.Call ("startActivity", intent);
        }
    }

    /// <summary>
    /// Opens the app's URL scheme and then, two seconds later, checks whether OnApplicationPause
    /// has fired. If it has not, the app is treated as not installed and the store prompt is shown.
    /// </summary>
    private IEnumerator Co_OpenLine_IOS()
    {
        String excuteUrl = "line://";

        float openTime = Time.realtimeSinceStartup;
        _isLaunchedTargetApp = false;
		Application.OpenURL (excuteUrl);

		yield return new WaitForSeconds (2.0f);

		if (!_isLaunchedTargetApp)
		{
            ConfirmStore();
		}
    }

    /// <summary>
    /// Any pause marks the target app as launched; the flag is reset each time the app is opened by
    /// its URL scheme.
    /// </summary>
    void OnApplicationPause()
    {
        _isLaunchedTargetApp = true;
    }

    private void ConfirmStore()
    {
        // The two localized lines are joined with a newline into a single message, and confirming
        // it opens the store page.
        string message = string.Format("{0}\n{1}", ELocale.DESC_NOT_INSTALLED.ToString().Locale() , ELocale.DESC_DO_INSTALL.ToString().Locale());
        PopupManager.it.Confirm(message, GotoStore, null, PopupType.SystemPopup);
    }

    private void GotoStore(Hashtable data = null)
    {
        Application.OpenURL("market://details?id=jp.naver.line.android");
    }
    #endregion
}
