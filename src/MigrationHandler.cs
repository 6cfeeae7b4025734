/*
 * Runs a full relogin that replaces the current account. It logs in through SNS, clears the user
 * model and popups, migrates guest data, then awaits each LoginManager step in turn before loading
 * the TreeMap scene. The steps run strictly in sequence because each coroutine is awaited with
 * yield return, and the loading overlay stays up throughout. AppManager.it flags mark the relogin
 * and the pending migration while it runs.
 */
using System.Collections;
using System.Collections.Generic;
using AldeLia;
using LineSDK;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MigrationHandler : SYTARABehaviour
{
    private bool _isCompleteLogin;
    private bool _isFailedLogin;

    public void Login()
    {
        // These flags are set before any request so that LoginManager's failure reporting sees a
        // relogin in progress; ReLogin clears them on both of its exit paths.
        AppManager.it.isReLogin = true;
        AppManager.ClearSNSFriend();
        AppManager.it.isMigrateUsingGuestUserData = true;

        StartCoroutine(ReLogin());
    }

    private IEnumerator ReLogin()
    {
        SYTARADebug.Log($"[ReLogin] Login!!");

        PopupManager.it.SetLoadingVisible(true);

        yield return StartCoroutine(LoginSNS());

        // A failed SNS login, or one without a provider key, aborts before the user model is
        // cleared: the overlay hides and every flag set by Login is reset.
        if (_isFailedLogin || Sns.Instance.userInfo == null || Sns.Instance.userInfo.providerKey.IsNullOrEmpty())
        {
            PopupManager.it.SetLoadingVisible(false);
            _isFailedLogin = false;
            AppManager.it.isReLogin = false;
            AppManager.it.isMigrateUsingGuestUserData = false;
            yield break;
        }

        AppManager.ClearUserModel();
        PopupManager.it.RemoveAll();
        PopupManager.it.SetLoadingVisible(true);

        // The flag is cleared before migrating, so the migration runs at most once per relogin.
        if (AppManager.it.isMigrateUsingGuestUserData)
        {
            AppManager.it.isMigrateUsingGuestUserData = false;
            yield return StartCoroutine(LoginManager.Instance.MigrateUsingGuestUserData());
        }

        LogManager.SendSequentialEvent(LogManager.UserInflow_ITEM.GAME_LOGIN_S);

        yield return StartCoroutine(LoginManager.Instance.InitializeGame());

        LogManager.SendSequentialEvent(LogManager.UserInflow_ITEM.GAME_LOGIN_E);

        DataManager.it.SyncStatics();

        yield return StartCoroutine(LoginManager.Instance.GetMyStage());
        yield return StartCoroutine(LoginManager.Instance.GetMyEpisode());
        yield return StartCoroutine(LoginManager.Instance.LoadSNSFriends());
        yield return StartCoroutine(LoginManager.Instance.SetupGameServiceServerModel());
        yield return StartCoroutine(LoginManager.Instance.GetFriendStage());

        SYTARADebug.Log($"[ReLogin] Reloading World.....");

        // The server stage becomes both the previous and the selected stage, and the current
        // episode is derived from it.
        float curStage = 1;
        float.TryParse(ServerModel.Instance.stage_info.current_stage, out curStage);
        GameState.beforeStage = (int)curStage;
        GameState.selectStage = (int)curStage;
        GameState.currentEpisode = DataManager.CheckEpisode(GameState.selectStage);
        EmojiManager.it.CreateEmojiList(true);
        LoginManager.Instance.SendGrowthyProfile();

        PopupManager.it.SetLoadingVisible(false);
        SYTARADebug.Log($"[ReLogin] Success");

        AppManager.it.isReLogin = false;

        SceneManager.LoadScene("TreeMap");
    }

    private IEnumerator LoginSNS()
    {
        LoginManager.Instance.LoginSNS(isSuccess =>
        {
            if (isSuccess)
            {
                _isCompleteLogin = true;
            }
            else
            {
                SYTARADebug.Log($"[ReLogin] SNS Login Failed. See Trident Error code!");
                _isFailedLogin = true;
            }
        });

        // Polls until the SNS callback sets one of the two flags; on failure it exits with
        // _isFailedLogin still true, for ReLogin to read and reset.
        while (!_isCompleteLogin)
        {
            if (_isFailedLogin)
            {
                yield break;
            }

            yield return new WaitForEndOfFrame();
        }

        // Reset so that a later relogin waits again.
        _isCompleteLogin = false;
    }
}
