/*
 * Runs the server steps of a login as coroutines that a caller such as MigrationHandler chains
 * with yield return. Each step issues one Server or Sns request whose callback sets a private
 * bool, polls that bool once per frame, and resets it afterwards so the same step can be awaited
 * again. Server initialization has extra branches: a changed device triggers a re-init,
 * registration or user-key errors trigger a guest-data migration and a retry, and other failures
 * show a quit alert and send an error log. It also builds the Growthy profile and the notification
 * flags from the loaded user data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AldeLia;
using DG.Tweening;
using Growthy;
using LineSDK;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoginManager : SYTARABehaviour
{
    /// <summary>
    /// Largest number of friend ids, added and removed together, sent in one friend-list update
    /// request.
    /// </summary>
    private const int PER_LIMIT = 100;
	/// <summary>
	/// PlayerPrefs key that stores the user id whose Growthy profile was last sent.
	/// </summary>
	private const string GROWTHY_PROFILE_OWNER_KEY = "GROWTHY_PROFILE_OWNER";

    private static LoginManager _instance;
    /// <summary>
    /// Created lazily on first access through SYTARACommon.CreateSingleton under a fixed object
    /// name; later accesses return the same instance.
    /// </summary>
    public static LoginManager Instance {get{
            if (_instance == null) {
                _instance = SYTARACommon.CreateSingleton<LoginManager>("(Singleton)LoginManager");
            }
            return _instance;
        }}

    public delegate void LoginCallback(bool isSuccess);
    /// <summary>
    /// Forwards the Sns login result to inCallback; a null callback is allowed, and the result is
    /// then only logged.
    /// </summary>
    public void LoginSNS(LoginCallback inCallback)
    {
        Sns.Instance.Login((bool isSuccess) =>
        {
            SYTARADebug.Log($"[LoginHandler] LoginSNS - result : {isSuccess}");

            if (inCallback != null)
            {
                inCallback(isSuccess);
            }
        });
    }

    /// <summary>
    /// Set only by OnInitializedGame after a successful login with a matching device, which is what
    /// InitializeGame waits for.
    /// </summary>
    private bool _isLoginToGameServiceServer;
    public IEnumerator InitializeGame(string inVersion = null, bool isResetStatics = false)
    {
        if (isResetStatics)
        {
            inVersion = null;
        }

        // With isResetStatics a null version is sent; otherwise a given inVersion is used, and
        // with none the locally saved versions are sent. For example, InitializeGame("x", true)
        // sends null and InitializeGame() sends the saved versions.
        Server.Instance.init(OnInitializedGame, inVersion != null || isResetStatics ? inVersion : Statics.Instance.GetLocalSavedVersions(), false);

        // If initialization fails, the flag stays false and this loop keeps waiting while the
        // migration retry or the quit alert takes over.
        while (!_isLoginToGameServiceServer)
        {
            yield return new WaitForEndOfFrame();
        }

        // Reset so the next call waits for its own login result.
        _isLoginToGameServiceServer = false;
    }

    /// <summary>
    /// Runs the guest-data migration. On success it repeats server initialization with the saved
    /// versions so OnInitializedGame gets a second try. On failure it logs, sends an error log and
    /// shows an alert whose button quits the app.
    /// </summary>
    private void UserMigrate()
    {
        StartCoroutine(MigrateUsingGuestUserData(delegate (bool isMigrated)
        {
            if (isMigrated == true)
            {
                SYTARADebug.Log($"[Handling NEED_MIGRATE_ERROR] Migration succeed. Retry Server Init!");
                Server.Instance.init(OnInitializedGame, Statics.Instance.GetLocalSavedVersions(), false);
            }
            else
            {
                SYTARADebug.Log($"[[Handling NEED_MIGRATE_ERROR] Migration Failed!");
                var msg = $"{ELocale.ERR_LOGIN_FAILED.ToString().Locale()}\n{ELocale.ERR_FORCE_QUIT.ToString().Locale()}\n[{ServerModel.Instance.latestErrorCode}]";
                SYTARADebug.LogError(msg);
                TridentSDKManager.Instance.SendNeloLog(Trident.NeloServiceLogType.NeloServiceLogError, ENelo.ENeloPlace.GAME_APP.ToString(),
                        ServerModel.Instance.latestErrorCode.ToString(), "Migration Failed <====== E_CANNOT_REGISTER_USER", "lineInit_guest_migrate");
                PopupManager.it.Alert(msg, (Hashtable) => { Application.Quit(); }, PopupType.SystemPopup);
            }
        }));
    }

    private void OnInitializedGame(bool isSuccess)
    {
        if (isSuccess)
        {
            // A device id that differs from the one the server has on record re-initializes with
            // an empty version and the third flag set. OnReinitializedServer then re-enters this
            // method with success.
            if (String.Compare(SystemInfo.deviceUniqueIdentifier, ServerModel.Instance.line_user_info.device_id) != 0)
            {
                SYTARADebug.Log("device changed!");
                Server.Instance.init(OnReinitializedServer, string.Empty, true);
            }
            else
            {
                // registered marks a new registration, which is reported here as a Tune
                // registration event.
                if (ServerModel.Instance.registered)
                    TuneManager.MeasureEvent(TuneManager.Event_ID.registration);

                _isLoginToGameServiceServer = true;

                SYTARADebug.Log("Server Logged in!");
            }
        }
        else
        {
            // Only a 500 carrying one of the two registration or key errors starts migration; any
            // other error goes to the login failure handling below.
            if (ServerModel.Instance.error.code == "500" && ServerModel.Instance.error.msg != null &&
                (ServerModel.Instance.error.msg.Contains("E_CANNOT_REGISTER_USER") || ServerModel.Instance.error.msg.Contains("E_MISMATCH_USER_KEY")))
            {
                if (ServerModel.Instance.error.msg.Contains("E_CANNOT_REGISTER_USER") ||
                ServerModel.Instance.error.msg.Contains("E_MISMATCH_USER_KEY"))
                {
                    SYTARADebug.LogWarning("[ERROR] Cannot Login : " + ServerModel.Instance.error.msg);
                    UserMigrate();
                }
            }
            else
            {
                var msg = $"{ELocale.ERR_LOGIN_FAILED.ToString().Locale()}\n{ELocale.ERR_FORCE_QUIT.ToString().Locale()}\n[{ServerModel.Instance.latestErrorCode}]";

                if (ServerModel.Instance.error != null)
                {
                    // The alert, whose only action quits the app, is skipped when the message
                    // carries ServerRequestManager.AUTH_401_5000; the error is still logged and
                    // reported below.
                    if (ServerModel.Instance.error.msg == null || !ServerModel.Instance.error.msg.Contains(ServerRequestManager.AUTH_401_5000))
                        PopupManager.it.Alert(msg, (Hashtable) => { Application.Quit(); }, PopupType.SystemPopup);
                }

                SYTARADebug.LogError(msg);

                var place = ENelo.ENeloPlace.GAME_APP.ToString();
                var group = ServerModel.Instance.latestErrorCode.ToString();
                var type = ELocale.ERR_LOGIN_FAILED.ToString();
                // The log body tells a relogin failure apart from a first-login failure, using
                // AppManager.it.isReLogin.
                var body = (!AppManager.it.isReLogin) ? "GameApp_OnInitializedGame" : "ReloginManager_OnInitializedGame";
                TridentSDKManager.Instance.SendNeloLog(Trident.NeloServiceLogType.NeloServiceLogError, place, group, type, body);
            }
        }


    }

    /// <summary>
    /// Only success is acted on; a failed re-init leaves InitializeGame waiting.
    /// </summary>
    private void OnReinitializedServer(bool isSuccess)
    {
        if (isSuccess)
        {
            OnInitializedGame(true);
        }
    }

    private bool _isGetMyStageData;
    public IEnumerator GetMyStage()
    {
        SYTARADebug.Log("[INIT_STEP] Get My Stage Data...");

        Server.Instance.lineStage_all(OnGetMyStageData, 0, DataManager.it.stageDatas.Count, false);

        while (!_isGetMyStageData)
        {
            yield return new WaitForEndOfFrame();
        }

        _isGetMyStageData = false;
    }

        
    /// <summary>
    /// The flag is set whatever the result, so a failed stage fetch still lets the login sequence
    /// continue.
    /// </summary>
    private void OnGetMyStageData(bool inSuccess)
    {
        _isGetMyStageData = true;
    }

    private bool _isGetMyEpisodeData;
    public IEnumerator GetMyEpisode()
    {
        SYTARADebug.Log("[INIT_STEP] Get My Episode Data...");

        // An empty current_stage counts as stage 1; otherwise the server value is parsed. The
        // stage is then mapped to its episode, which is the episode requested.
        int curStage = !ServerModel.Instance.stage_info.current_stage.IsNullOrEmpty() ? int.Parse(ServerModel.Instance.stage_info.current_stage) : 1;
        GameState.currentEpisode = DataManager.CheckEpisode(curStage);

        Server.Instance.lineEpisode(OnGetMyEpisodeData, GameState.currentEpisode, false);

        while (!_isGetMyEpisodeData)
        {
            yield return new WaitForEndOfFrame();
        }

        _isGetMyEpisodeData = false;
    }

    private void OnGetMyEpisodeData(bool isSuccess)
    {
        _isGetMyEpisodeData = true;

        // Keys are copied into a list so the dictionary can be indexed by key. complete holds a
        // bool as text, such as "true", and the flag keeps the value of the last entry visited.
        List<string> ks = new List<string>(ServerModel.Instance.episode_set.Keys);
        for (int i = 0; i < ks.Count; i++)
        {
            var episode = ServerModel.Instance.episode_set[ks[i]];
            GameState.currentEpisodeUnLock = bool.Parse(episode.complete);
        }
    }

    private bool _waiting;
    public IEnumerator LoadSNSFriends()
    {
        // Set before the request so that a callback running synchronously clears it and the loop
        // below is skipped, instead of the flag being set true afterwards and never cleared.
        _waiting = true;

        Sns.Instance.GetFriends((bool isSuccess) =>
        {
            _waiting = false;
        });

        while (_waiting)
        {
            yield return null;
        }
    }

    private bool _isUpdatedFriendSet;
    public IEnumerator SetupGameServiceServerModel()
    {
        // Guest accounts have no SNS friends to sync, so the flag is set directly and the wait
        // ends at once.
        if (!Sns.Instance.isGuest)
        {
            SYTARADebug.Log("[INIT_STEP] Updating Friend Set...(SetupGameServiceServerModel)");

            UpdateFriendSet((bool inSuccess) =>
            {
                _isUpdatedFriendSet = true;
            });
        }
        else
        {
            _isUpdatedFriendSet = true;
        }

        while (!_isUpdatedFriendSet)
        {
            yield return new WaitForEndOfFrame();
        }

        _isUpdatedFriendSet = false;
    }
        
    /// <summary>
    /// Decides which friend ids to send. It sends none when the SNS friend list is empty, the whole
    /// list as added when no cached friend set loads from file, and otherwise only the difference
    /// between the cached set and the current SNS friends. inOnComplete runs after the last
    /// request, or immediately when nothing is sent.
    /// </summary>
    private void UpdateFriendSet(ServerRequestManager.Callback inOnComplete)
    {
        if (Sns.Instance.allFriendsIds.Length == 0)
        {
            SYTARADebug.LogWarning($"[FRIEND] No SNS Friend!!!!! : STOP UPDATE FRIEND LIST");
            inOnComplete.Invoke(true);
        }
        else
        {
            if (FriendCacheManager.it.LoadFriendSetFromFile() == false)
            {
                SYTARADebug.Log($"[FRIEND] Can not Load From File (friends count = {(Sns.Instance.allFriendsIds == null ? "null" : Sns.Instance.allFriendsIds.Length.ToString())})");
                UpdateFriendListLimitCount(inOnComplete, Sns.Instance.allFriendsIds, null);
            }
            else
            {
                // Maps each cached friend key to its user key so GetFriendState can compare the
                // cache with the current SNS list and return the added and removed ids.
                var ks = new List<string>(ServerModel.Instance.line_friend_set.Keys);

                var userKeys = new Dictionary<string, string>();
                for (int i = 0; i < ks.Count; i++)
                {
                    userKeys.Add(ks[i], ServerModel.Instance.line_friend_set[ks[i]].user_key);
                }

                string[] added;
                string[] removed;
                ((SnsDataLine)Sns.Instance).GetFriendState(userKeys, out added, out removed);

                // No differences means there is nothing to send, and the step completes with
                // success.
                if ((added.Length + removed.Length) > 0)
                {
                    SYTARADebug.Log("[FRIEND] Added SNS friend(s) : " + (string.Join(",", added)));
                    SYTARADebug.Log("[FRIEND] Removed SNS friend(s) : " + (string.Join(",", removed)));
                    UpdateFriendListLimitCount(inOnComplete, added, removed);
                }
                else
                {
                    inOnComplete.Invoke(true);
                }
            }
        }
    }

    /// <summary>
    /// Sends friend changes in requests of at most PER_LIMIT ids and recurses on what is left.
    /// Example: 150 removed and 30 added make 180. The first request takes 100 removed ids and is
    /// tagged "added". Then 50 removed and 30 added, 80 in total, go in one final request tagged
    /// "all", and that request calls inOnComplete.
    /// </summary>
    private void UpdateFriendListLimitCount(ServerRequestManager.Callback inOnComplete, string[] added, string[] removed)
    {
        // A null array, as for removed on a first full upload, becomes an empty queue.
        var addedQueue = added == null ? new Queue<string>() : new Queue<string>(added);
        var removedQueue = removed == null ? new Queue<string>() : new Queue<string>(removed);
        List<string> addedSmallList = new List<string>();
        List<string> removedSmallList = new List<string>();

        //전체 잘라서 보내고 있다가 일부만 잘려서 가면 반대쪽 리스트에도 다른사람이 있는경우 기존 유저 정보와 충돌 생길 수 있음.
        if (addedQueue.Count + removedQueue.Count > PER_LIMIT)
        {
            // Removed ids are taken before added ones, so a batch holds added ids only after every
            // removed id has been sent.
            for(int i=0; i<PER_LIMIT; i++)
            {
                if (removedQueue.Count > 0)
                    removedSmallList.Add(removedQueue.Dequeue());
                else if (addedQueue.Count > 0)
                    addedSmallList.Add(addedQueue.Dequeue());
                else
                    break;
            }

            Server.Instance.lineFriend_list_update((bool isSuccess) =>
            {
                // The batch result is not checked; the remaining ids are sent whatever it was.
                UpdateFriendListLimitCount(inOnComplete, addedQueue.ToArray(), removedQueue.ToArray());

            }, addedSmallList.ToArray(), removedSmallList.ToArray() ,"added", false);
        }
        else
        {
            Server.Instance.lineFriend_list_update(inOnComplete, addedQueue.ToArray(), removedQueue.ToArray(), "all", false);
        }
    }


    private bool _isGetFriendStage;
    public IEnumerator GetFriendStage()
    {
        SYTARADebug.Log("[INIT_STEP] Get Friend Stage...");

        Server.Instance.lineStage_friend_stage(OnGetStageFriend, false);

        while (!_isGetFriendStage)
        {
            yield return new WaitForEndOfFrame();
        }

        _isGetFriendStage = false;
    }

    /// <summary>
    /// The flag is set whatever the result, so a failed friend-stage fetch does not stall the
    /// login.
    /// </summary>
    private void OnGetStageFriend(bool inSuccess)
    {
        _isGetFriendStage = true;
    }


	public void SendGrowthyProfile()
	{
		// Without a logged-in SNS user id there is no profile owner, so nothing is sent.
		if (Sns.Instance == null || Sns.Instance.userInfo == null || Sns.Instance.userInfo.userId.IsNullOrEmpty())
		{
			SYTARADebug.Log("[GROWTHY PROFILE] USER INFO IS NULL");
			return;
		}

        // For a newly registered user, each currency that is already above zero (cash, coin and
        // heart) is reported as a first-use reward money log.
        if (ServerModel.Instance.registered)
        {
            if (GameUserData.it.GetCash() > 0)
            {
                GameUserData.it.SendGetMoneyLog(MoneyLog.TAG.FC, MoneyLog.EMrsn.G_FIRST_USE_REWARD, string.Empty, true);
            }

            if (GameUserData.it.GetCoin() > 0)
            {
                GameUserData.it.SendGetMoneyLog(MoneyLog.TAG.SC, MoneyLog.EMrsn.G_FIRST_USE_REWARD, string.Empty, true);
            }

            if (GameUserData.it.GetHeart() > 0)
            {
                GameUserData.it.SendGetMoneyLog(MoneyLog.TAG.AP, MoneyLog.EMrsn.G_FIRST_USE_REWARD, string.Empty, true);
            }
        }

        var gud = GameUserData.it;
        // A missing key cannot equal the non-empty user id checked above, so a first send counts
        // as a different user.
        bool isSameUser = PlayerPrefs.GetString(GROWTHY_PROFILE_OWNER_KEY) == Sns.Instance.userInfo.userId;
        var userInfo = new UserInfo();  
        userInfo.L_PCASH = gud.GetPayCash().ToString();
        // Free amounts include the CP-granted free balance; for example, 30 free and 20 CP-free
        // cash give an L_FCASH of 50. Paid amounts are reported separately.
        userInfo.L_FCASH = (gud.GetFreeCash() + gud.GetCPFreeCash()).ToString();
        userInfo.L_PGOLD = gud.GetPayCoin().ToString();
        userInfo.L_FGOLD = (gud.GetFreeCoin() + gud.GetCPFreeCoin()).ToString();
        userInfo.L_APNT = gud.GetHeart().ToString();

        // L_FRN counts app and non-app friends together, and L_LFRN counts only friends who have
        // the app. Both stay unset when allFriendsIds is null.
        if (Sns.Instance.allFriendsIds != null)
        {
            int appFriendsCount = Sns.Instance.appFriends.Count;
            int notAppFriendsCount = Sns.Instance.noAppFriends.Count;
            userInfo.L_FRN = (appFriendsCount + notAppFriendsCount).ToString();
            userInfo.L_LFRN = appFriendsCount.ToString();
        }

        LogManager.SendProfile(userInfo, isSameUser);

		// The owner is saved after sending, so later calls for the same user pass isSameUser as
		// true.
		if (!isSameUser)
		{
			PlayerPrefs.SetString(GROWTHY_PROFILE_OWNER_KEY, Sns.Instance.userInfo.userId);
		}
	}

	/// <summary>
	/// The push status arrives through a callback. The message flag comes from user_data: a
	/// msg_blocked of 0 enables messages, and any other value disables them.
	/// </summary>
	public void SetNotification()
    {
        TridentSDKManager.Instance.GetPushNotificationStatus(enable =>
        {
            AlertManager.Instance.pushEnabled = enable;
        });

        bool msgEnable = ServerModel.Instance.user_data.msg_blocked.IntValue() == 0;
        
        AlertManager.Instance.messageEnabled = msgEnable;

        AppManager.it.SetUserPushNoticicationStatus();
    }

    /// <summary>
    /// The first yield defers the request by one frame. The request passes providerKey and userId
    /// from the SNS user info. inCallback, if given, receives the server result before the wait
    /// below ends.
    /// </summary>
    public IEnumerator MigrateUsingGuestUserData(LoginCallback inCallback = null)
    {
        yield return null;

        SYTARADebug.Log($"[USER] Migration Start ===> Deleting Existing Data On User : {Sns.Instance.userInfo.providerKey}, Migrating Data With UserKey : {Sns.Instance.userInfo.userId}");

        Server.Instance.lineInit_guest_migrate((bool isSuccess) =>
        {
            _isMigrate = true;

            if (inCallback != null)
            {
                inCallback(isSuccess);
            }
        }, Sns.Instance.userInfo.providerKey, Sns.Instance.userInfo.userId, false);

        while (!_isMigrate)
        {
            yield return new WaitForEndOfFrame();
        }

        _isMigrate = false;
    }

    /// <summary>
    /// Completion flag for MigrateUsingGuestUserData, reset after each wait.
    /// </summary>
    private bool _isMigrate;
}
