/*
 * Shows one friend row in a heart-messaging list, in send mode or request mode as set by
 * controller.view.isRequest. Refresh fills in the name, word and profile image from friend, then
 * ShowButton shows either the heart button or a disabled state with a countdown. A click opens a
 * confirmation; OnConfirmSendItem then stamps the friend's time locally and posts the message to
 * the server. OnSendMessage handles the reply: it queues a notice, sends an SNS message unless
 * blocked, logs, pushes the friend's attributes and reorders the list. When the countdown ends it
 * reloads the controller, which refreshes the cells.
 */
using AldeLia;
using UnityEngine;
using UnityEngine.UI;
using Growthy;
using System.Collections;
using System;

public class FriendViewCell : SYTARATableViewCell
{
    /// <summary>
    /// Set by FriendViewController.ResetCell before Refresh; its view.isRequest chooses send or
    /// request mode everywhere in this cell.
    /// </summary>
    public FriendViewController controller;
    public ServerData.LineFriend friend;
    public UrlImage thumbnail;
    public Text nickname;
    public Text userWord;

    public Button btnSendHeart;
    public Image iconHeartSend;
    public Image iconHeartRequest;
    public Image iconHeartSendOneGetOne;
    public Image deactivatedBtn;
    public Image deactivatedHeart;
    public Text remainTime;

    /// <summary>
    /// URL last requested for thumbnail, kept so Refresh can return it to UrlImageLoader's pool
    /// before a reused cell loads the next friend's image.
    /// </summary>
    string _loadedImgUrl;
    /// <summary>
    /// Handle to the running countdown, so ShowButton can stop it before starting another one.
    /// </summary>
    Coroutine _remainTimeRoutine;

    void Start()
    {
        btnSendHeart.onClick.AddListener(OnClickSendHeart);
    }

    public void Refresh()
    {
        nickname.text = friend.GetUserName(true);
        userWord.text = friend.GetUserWord(true);

        // A reused cell still holds the previous friend's URL, so that image is returned to the
        // pool first.
        if (!_loadedImgUrl.IsNullOrEmpty())
            UrlImageLoader.it.ReturnToPool(_loadedImgUrl);
        _loadedImgUrl = friend.GetProfileUrl(false);
        // Hidden until the load callback reports success, so an empty or failed URL shows no stale
        // picture; the null check covers a cell destroyed before the load ends.
        thumbnail.gameObject.SetActive(false);
        if (!_loadedImgUrl.IsNullOrEmpty())
        {
            thumbnail.SetImage(_loadedImgUrl, (isSuccess) => { 
                if (thumbnail != null) thumbnail.gameObject.SetActive(isSuccess); 
            });
        }

        // CanSendHeartMessage is checked for the current mode; false shows the countdown instead
        // of the button.
        ShowButton(friend.CanSendHeartMessage(controller.view.isRequest));
    }
  

    void OnClickSendHeart()
    {
        // Request and send modes use different confirmation texts, and both embed the friend's
        // name formatted through MSG_SIR.
        ELocale titleType = controller.view.isRequest ? ELocale.MSG_CONFIRM_HEART_PLZ : ELocale.MSG_CONFIRM_HEART;
        PopupManager.it.Confirm(
            titleType.ToString().Locale(ELocale.MSG_SIR.ToString().Locale(friend.GetUserName(true))),
            (result) =>
            {
                // The callback goes straight on to the send without looking at result.
                OnConfirmSendItem();
            });
    }

    void OnConfirmSendItem()
    {
        // The time is stamped on the local friend before the server call, so the later reorder and
        // CanSendHeartMessage already see it.
        friend.SetSendHeartMessageTime(controller.view.isRequest);

        string[] rcvIds = { friend.user_id };
        
         
        SimpleJSON.JSONClass triggerVar = new SimpleJSON.JSONClass();

        if (!controller.view.isRequest && ServerStatic.LineGameEvent.IsValid(ServerStatic.LineGameEvent.EventID.send_one_get_one_heart_event))
        {
            // Only in send mode during the send-one-get-one event does the trigger flag go to the
            // server; request mode never adds it.
            triggerVar.Add("send_one_get_one_heart_event", "1");
        }
        // The loading overlay stays up until OnSendMessage hides it.
        PopupManager.it.SetLoadingVisible(true);
        // The message type is 1 for sending a heart and 2 for requesting one.
        Server.Instance.lineMessage_send(this.OnSendMessage, rcvIds, !controller.view.isRequest ? 1 : 2, triggerVar);
    }

    void OnSendMessage(bool isSuccess)
    {
        PopupManager.it.SetLoadingVisible(false);
        // The overlay is hidden and the top resource bar refreshed on both success and failure.
        ResourceTopUI.Instance.Refresh();

        if (isSuccess)
        {
            if (!controller.view.isRequest)
            {
                MsgQueueManager.it.push(EMsgType.SendHeart, friend.GetUserName(true));
            }
            else
            {
                MsgQueueManager.it.push(EMsgType.RequestHeart, friend.GetUserName(true));
            }

            // The LINE message goes out only when the friend does not block messages; its
            // callbacks only log.
            if (!friend.IsLineMsgBlocked())
            {
                if (controller.view.isRequest)
                {
                    SnsMsgSender.RequestHeart((isSend, pId) =>
                    {
                        SYTARADebug.Log("[LINE MSG] Request Heart, Msg_sent");
                    }, friend.platform_id);
                }
                else
                {
                    SnsMsgSender.SendHeart((isSend, pId) =>
                    {
                        SYTARADebug.Log("[LINE MSG] Send Heart, Msg_sent");
                    }, friend.platform_id);
                }
            }

            // The social log, the sent-count increase and the event money log apply to sending
            // only, not to requesting.
            if (!controller.view.isRequest)
            {
                SocialLog slog = new SocialLog();
                slog.L_TAG = SocialLog.TAG.SOCIAL;
                slog.L_RSN = SocialLog.ERsn.HELP_FRIEND;
                slog.L_FRN_MID = friend.platform_id;

                LogManager.SendSocialLog(slog);

                controller.view.IncreaseHeartSentCount();

                if (ServerStatic.LineGameEvent.IsValid(ServerStatic.LineGameEvent.EventID.send_one_get_one_heart_event))
                {
                    GameUserData.it.SendGetMoneyLog(MoneyLog.TAG.AP, MoneyLog.EMrsn.G_SOCIAL_REWARD, String.Empty, true);
                }
            }

            // Pushes the friend's updated attribute set to the server with no callback.
            Server.Instance.lineFriend_attr_update(null, friend.PublishToFriendSet("my_word"), "changed");
            controller.ReorderFriendsWithHeartMessageTime(controller.view.isRequest);

            // Updates the button and countdown for the friend this cell now holds; the reorder above
            // reloads the table, which may reuse the cell for another friend.
            ShowButton(friend.CanSendHeartMessage(controller.view.isRequest));
        }
        else
        {
            MessageManager.OnFailSendMessage(friend.platform_id);
        }
    }
   
    IEnumerator SetRemainTime()
    {
        double sendTime = 0;

        // Send mode counts from heart_snd_tm and request mode from heart_req_tm; a value that
        // fails to parse leaves sendTime at 0.
        string src = !controller.view.isRequest ? friend.heart_snd_tm : friend.heart_req_tm;

        double.TryParse(src, out sendTime);

        double interval = 0;

        // Request mode uses heart_request_interval when the system table has it, else falls back
        // to heart_send_interval.
        if (controller.view.isRequest)
        {
            if (Statics.Instance.systems.ContainsKey("heart_request_interval"))
                interval = Statics.Instance.systems["heart_request_interval"].value.DoubleValue();
            else
                interval = Statics.Instance.systems["heart_send_interval"].value.DoubleValue();
        }
        else
        {
            interval = Statics.Instance.systems["heart_send_interval"].value.DoubleValue();
        }

        // The interval is in hours and the timestamps in milliseconds: an interval of 1 with
        // 600000 ms elapsed gives 3600000 - 600000 = 3000000 ms left.
        double remains = (interval * 3600f * 1000f) - (TimeManager.GetUnixTimeStampServerNow() - sendTime);

        // The cast comes before the division, so this is integer division: 3000000 ms gives sec =
        // 3000.
        int sec = (int)remains / 1000;

        remainTime.text = TimeManager.GetTimeString(sec);

        // Counts down once per second, showing sec down to 0; a negative start skips the loop and
        // reloads at once.
        while (sec >= 0)
        {
            remainTime.text = TimeManager.GetTimeString(sec--);
            yield return new WaitForSeconds(1.0f);
        }

        // Reloading the table runs ResetCell again, which calls Refresh and so ShowButton with the
        // new availability.
        controller.Reload();
    }
    
    void ShowButton(bool canSendHeart)
    {
        btnSendHeart.gameObject.SetActive(canSendHeart);
        if (canSendHeart)
        {
            // Request mode shows only the request icon; in send mode the block below picks between
            // the plain and the send-one-get-one icon.
            iconHeartSend.gameObject.SetActive(!controller.view.isRequest);
            iconHeartRequest.gameObject.SetActive(controller.view.isRequest);
            iconHeartSendOneGetOne.gameObject.SetActive(!controller.view.isRequest);

            if (!controller.view.isRequest)
            {
                bool isSendOneGetOne = ServerStatic.LineGameEvent.IsValid(ServerStatic.LineGameEvent.EventID.send_one_get_one_heart_event);

                iconHeartSend.gameObject.SetActive(!isSendOneGetOne);
                iconHeartSendOneGetOne.gameObject.SetActive(isSendOneGetOne);
            }
        }

        // The disabled images and the countdown text show exactly when the button is hidden.
        deactivatedBtn.gameObject.SetActive(!canSendHeart);
        deactivatedHeart.gameObject.SetActive(!canSendHeart);
        remainTime.gameObject.SetActive(!canSendHeart);

        if (_remainTimeRoutine != null)
        {
            StopCoroutine(_remainTimeRoutine);
            _remainTimeRoutine = null;
        }

        if (!canSendHeart)
        {
            // Any earlier countdown on this cell is stopped above, so only one runs at a time.
            _remainTimeRoutine = StartCoroutine(SetRemainTime());
        }
    }
}
