/*
 * Shows one friend in the invite grid: a profile image, a name and an invite button whose icon is
 * a heart or, during the invite gem event, a gem. Refresh picks the icon pair, loads the image and
 * sets the button from IsAvailableInvite; when inviting is unavailable, a countdown runs and calls
 * Refresh when it ends. A click checks the daily limit and the reward animation, then asks for
 * confirmation. OnConfirmSendInvite then waits for connectivity and sends the SNS invite. On
 * success, it sends the server invite and the attribute update together in one lineBatch call,
 * then updates the UI, the logs and the reward controller.
 */
using AldeLia;
using UnityEngine;
using UnityEngine.UI;
using Growthy;
using System.Collections;
using System.Collections.Generic;
using System;

public class InviteFriendCell : SYTARATableViewCell
{
    public InviteFriendListController controller;
    public UrlImage profileImage;
    public Text nickname;
   
    public Button btnInvite;
    public Image btnDisabledImage;
    public Image iconDisabled;
    public Image iconEnabled;
    public Image heartDisabled;
    public Image heartEnabled;
    public Image gemDisabled;
    public Image gemEnabled;
    public Text inviteBtnTxt;
    public Text inviteBtnTxtDisabled;
    
    public ServerData.LineFriend friendData;
    string _loadedImgUrl;
    /// <summary>
    /// Set by the connectivity checks; OnConfirmSendInvite polls it every frame and clears it once
    /// past the wait.
    /// </summary>
    bool _isConnected = false;
    void Start()
    {
        btnInvite.onClick.AddListener(OnInviteBtnClick);
    }

    void OnDisable()
    {
        // Returns the pooled image when the cell is disabled, so a hidden cell does not hold it.
        ClearProfile();
        profileImage.gameObject.SetActive(false);
    }

    public void Refresh(bool isDelayLoadProfileImage = false)
    {       
        profileImage.gameObject.SetActive(false);
        bool isGemEvent = ServerStatic.LineGameEvent.IsValid(ServerStatic.LineGameEvent.EventID.invite_gem_event);
        heartDisabled.gameObject.SetActive(!isGemEvent);
        heartEnabled.gameObject.SetActive(!isGemEvent);
        gemDisabled.gameObject.SetActive(isGemEvent);
        gemEnabled.gameObject.SetActive(isGemEvent);
        // iconDisabled and iconEnabled are pointed at the heart or the gem pair so SetButton
        // toggles the right one; the unused pair stays hidden by the lines above.
        iconDisabled = !isGemEvent ? heartDisabled : gemDisabled;
        iconEnabled = !isGemEvent ? heartEnabled : gemEnabled;
        SetProfile();
        nickname.text = friendData.GetUserName(true);
        // IsAvailableInvite decides between the live button and the countdown.
        SetButton(friendData.IsAvailableInvite());

     
    }
    private void SetProfile()
    {
        ClearProfile();
        _loadedImgUrl =  friendData.GetProfileUrl(true);
        profileImage.gameObject.SetActive(false);
         // The image stays hidden unless the load succeeds; the null check covers a cell destroyed
         // before the callback runs.
         if (!_loadedImgUrl.IsNullOrEmpty())
            profileImage.SetImage(_loadedImgUrl, (isSuccess) =>
            {
                if (profileImage != null) profileImage.gameObject.SetActive(isSuccess);
            });
    }
        
    void ClearProfile()
    {
        if (!string.IsNullOrEmpty(_loadedImgUrl))
        {
            UrlImageLoader.it.ReturnToPool(_loadedImgUrl);
            // Clearing the field stops a later ClearProfile, such as the one in OnDisable, from
            // returning the same URL twice.
            _loadedImgUrl = null;
        }


    }

    private void SetButton(bool canInvite)
    {
        SYTARADebug.Log("[INVITE] Cell SetButton: ");
        // A disabled button keeps its place but takes no clicks, unlike FriendViewCell, which
        // hides its button.
        btnInvite.interactable = canInvite;
        btnDisabledImage.gameObject.SetActive(!canInvite);
        iconEnabled.gameObject.SetActive(canInvite);
        iconDisabled.gameObject.SetActive(!canInvite);

        if (canInvite)
        {
            SYTARADebug.Log("[INVITE] Cell CAN INVITE!");
            inviteBtnTxt.text = ELocale.BTN_INVITE.ToString().Locale().SetTextColor("335E10FF");
            inviteBtnTxtDisabled.text = string.Empty;
        }
        else
        {
            SYTARADebug.Log("[INVITE] Cell ROLLING TIME!");

            inviteBtnTxt.text = string.Empty;

            // The countdown text goes into inviteBtnTxtDisabled while inviteBtnTxt stays blank.
            StartCoroutine(SetRemainTime());
        }
    }

    
    IEnumerator SetRemainTime()
    {
        SYTARADebug.Log("[INVITE] Cell ROLLING TIME! : "+friendData.invite_snd_tm);
        // INTERVAL is read in hours and turned into ms, and invite_snd_tm goes through
        // double.Parse, so it must hold a number. With 24 hours and 3600000 ms elapsed, 86400000 -
        // 3600000 = 82800000 ms remain, so sec = 82800.
        double remains = Statics.Instance.systems[InviteManager.INTERVAL].value.DoubleValue() * 3600f * 1000f - (TimeManager.GetUnixTimeStampServerNow() - double.Parse(friendData.invite_snd_tm));
     
        int sec = (int)remains / 1000;
        inviteBtnTxtDisabled.text = TimeManager.GetTimeString(sec);

        // Ticks once per second down to 0, then Refresh reads IsAvailableInvite again.
        while (sec >= 0)
        {
            inviteBtnTxtDisabled.text = TimeManager.GetTimeString(sec--);
            yield return new WaitForSeconds(1.0f);
        }

        Refresh();
    }

    void OnInviteBtnClick()
    {
        
        // The daily cap is checked first: reaching DAILY_MAX shows an alert and no confirmation.
        if (InviteManager.Instance.GetTodayInviteCount() >= Statics.Instance.systems[InviteManager.DAILY_MAX].intValue)
        {
            PopupManager.it.Alert(ELocale.DESC_EXCESS_INVITE_TODAY.ToString().Locale(),PopupType.SystemPopup);
            return;
        }

        // Clicks are ignored while the reward controller is animating a check mark.
        if (controller.rewardController.isAnimateCheckMark)
            return;

        PopupManager.it.Confirm(
            ELocale.MSG_CONFIRM_INVITE.ToString().Locale(ELocale.MSG_SIR.ToString().Locale(friendData.GetUserName(true))), 
            (result) =>
            {
                // Runs as a coroutine on this cell so it can wait across frames for connectivity.
                StartCoroutine(OnConfirmSendInvite());
            });
    }

    void CheckNetwork()
    {
        // Retry path: each failed check shows an alert, and closing it calls CheckNetwork again
        // until a check succeeds and sets _isConnected.
        _isConnected = false;

        StartCoroutine(AppManager.it.CheckInternetConnection((isSuccess) =>
        {
            if (isSuccess)
            {
                _isConnected = true;
            }
            else
            {
                PopupManager.it.Alert(String.Format("{0}\n{1}", ELocale.ERR_NOT_CONNECTED.ToString().Locale(), ELocale.ERR_CHECK_NETWORK_AND_RETRY.ToString().Locale()), (hash) =>
                {
                    CheckNetwork();
                });
            }
        }));   
    }

    private IEnumerator OnConfirmSendInvite()
    {
        PopupManager.it.SetLoadingVisible(true);

        StartCoroutine(AppManager.it.CheckInternetConnection((isSuccess) =>
        {
            if (isSuccess)
            {
                _isConnected = true;
            }
            else
            {
                PopupManager.it.Alert(String.Format("{0}\n{1}", ELocale.ERR_NOT_CONNECTED.ToString().Locale(), ELocale.ERR_CHECK_NETWORK_AND_RETRY.ToString().Locale()), (hash) =>
                {
                    CheckNetwork();
                });
            }
        }));

        // Waits frame by frame with the loading overlay still up; only a successful check, here or
        // in a CheckNetwork retry, ends the wait.
        while (!_isConnected)
        {
            yield return new WaitForEndOfFrame();
        }

        // Reset so the next invite must pass its own check.
        _isConnected = false;

        // The server calls run only after the SNS invite reports success; otherwise the overlay is
        // hidden and a failure alert shown.
        SnsMsgSender.Invite((isSuccess, pId) =>
        {
            if (isSuccess)
            {
                SimpleJSON.JSONClass reqArr = new SimpleJSON.JSONClass();
                SimpleJSON.JSONClass triggerVar = new SimpleJSON.JSONClass();

                if (ServerStatic.LineGameEvent.IsValid(ServerStatic.LineGameEvent.EventID.invite_gem_event))
                {
                    triggerVar.Add("invite_gem_event", "1");
                }

                // Both requests are built with a trailing true, and their JSON is collected in
                // reqArr so lineBatch sends them together.
                reqArr.Add(Server.Instance.lineFriend_invite(null, friendData.platform_id, 0, triggerVar, true).PublishToJsonClass());

                // The invite time is stamped on the local friend between the two requests, ahead
                // of PublishToFriendSet.
                friendData.SetInviteTime();
                reqArr.Add(Server.Instance.lineFriend_attr_update(null,friendData.PublishToFriendSet("my_word"), "changed", true).PublishToJsonClass());

                Server.Instance.lineBatch((isSuccess_batch) =>
                {
                    // A failed batch hides the loading overlay and shows the invite-failed alert.
                    if (isSuccess_batch)
                    {
                        // Marks the cached friend set as dirty once the batch succeeds.
                        FriendCacheManager.it.SetDirtyFriendSet(true);
                        PopupManager.it.SetLoadingVisible(false);
                        MsgQueueManager.it.push(EMsgType.SendInvite, friendData.GetUserName(true));   
                        ResourceTopUI.Instance.Refresh();
                        controller.rewardController.CheckCanGetReward();
                        Refresh();
                        
                        SocialLog slog = new SocialLog();
                        slog.L_TAG = SocialLog.TAG.SOCIAL;
                        slog.L_RSN = SocialLog.ERsn.SEND_INVITE;
                        slog.L_FRN_MID = friendData.platform_id;

                        LogManager.SendSocialLog(slog);

                        // The money log tag is FC during the invite gem event and AP otherwise,
                        // matching the gem or heart icon that Refresh chose.
                        MoneyLog.TAG tag = MoneyLog.TAG.None;

                         if (ServerStatic.LineGameEvent.IsValid(ServerStatic.LineGameEvent.EventID.invite_gem_event))
                        {
                            tag = MoneyLog.TAG.FC;
                        }
                        else
                        {
                            tag = MoneyLog.TAG.AP;
                        }
                         
                        GameUserData.it.SendGetMoneyLog(tag, MoneyLog.EMrsn.G_SOCIAL_REWARD, String.Empty,true);
                    }
                    else
                    {
                        PopupManager.it.SetLoadingVisible(false);
                        PopupManager.it.Alert(ELocale.DESC_INVITE_FAILED.ToString().Locale(ELocale.MSG_SIR.ToString().Locale(friendData.GetUserName(true))),PopupType.SystemPopup);
                    }
                }, reqArr);

                
            }
            else
            {
                PopupManager.it.SetLoadingVisible(false);
                PopupManager.it.Alert(ELocale.DESC_INVITE_FAILED.ToString().Locale(ELocale.MSG_SIR.ToString().Locale(friendData.GetUserName(true))),PopupType.SystemPopup);
            }

        }, friendData.platform_id);
    }
}
