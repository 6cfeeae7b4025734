/*
 * Social popup with a friends tab and an invite tab. PrevOpen loads both views from Resources
 * under the popup background and starts on the friends tab. It reads the heart-send count and date
 * strings from the open parameters and passes them to friendView.Load, then opens the invite tab
 * when asked. The invite tab swaps in only after the server's invite-status call succeeds; the
 * reward controller and friend list are filled at that point. gogoSOC is the static entry point:
 * it reads the "sentHeart" user flag, splits it into date and count, drops the count when the date
 * is not today, and opens the popup with that data.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using AldeLia;

[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupSocial/PopupSocial")]
class PopupSocial : BasePopup
{
    public enum BTN
    {
        Friend,
        Invite,
    }

    /// <summary>
    /// Label colours for the unselected and selected tab.
    /// </summary>
    private const string NORMAL_COLOR = "A86F43FF";
    private const string HIGHLIGHT_COLOR = "FFF943FF";

    public Text titleLabel;

    public Button btnClose;
    public Button btnFriend;
    public Image friendSelected;
    public Button btnInvite;
    public Image inviteSelected;

    public FriendView friendView;
    public InviteView inviteView;

    public Text friendBtnLabel;
    public Text inviteBtnLabel;

    protected override void PrevOpen()
    {
        base.PrevOpen();

        AppManager.it.ValidateUserDeviceAndToken();

        titleLabel.text = ELocale.TTL_SOCIAL.ToString().Locale();

        btnClose.onClick.AddListener(OnClose);
        btnFriend.onClick.AddListener(OnClickLineFriend);
        btnInvite.onClick.AddListener(OnClickInvite);

        // Both views must exist before the tab state below is set, because the click handlers
        // toggle them.
        Object obj = Resources.Load("Common_Asset/Prefab/Popup/PopupSocial/FriendView");
        GameObject tempObj = Instantiate(obj) as GameObject;
        tempObj.transform.SetParent(_bg, false);
        friendView = tempObj.GetComponent(typeof(FriendView)) as FriendView;

        obj = Resources.Load("Common_Asset/Prefab/Popup/PopupSocial/InviteView");
        tempObj = Instantiate(obj) as GameObject;
        tempObj.transform.SetParent(_bg, false);
        inviteView = tempObj.GetComponent(typeof(InviteView)) as InviteView;

        // BtnSelected has no side effect and its result is discarded here; the tab state is set
        // explicitly below.
        BtnSelected(BTN.Friend);
        ChangeTextColor(friendBtnLabel, HIGHLIGHT_COLOR, ELocale.TTL_LINE_FRIEND.ToString().Locale());
        ChangeTextColor(inviteBtnLabel, NORMAL_COLOR, ELocale.TTL_FRIEND_INVITE.ToString().Locale());

        friendSelected.gameObject.SetActive(true);
        friendView.gameObject.SetActive(true);

        inviteSelected.gameObject.SetActive(false);
        inviteView.gameObject.SetActive(false);

        int sendHeartRewardCount = Statics.Instance.systems["heart_send_reward_count"].intValue;

#region from server
        //하트보낸 횟수
        string heartSendCountString = (_param.ContainsKey("sendHeartCount")) ? (string)_param["sendHeartCount"] : string.Empty;
        int heartSendCount;
        int.TryParse(heartSendCountString, out heartSendCount);

        //보낸시간 (timestamp, epoch second)
        string lastHeartsendDate = (_param.ContainsKey("sendHeartDate")) ? (string)_param["sendHeartDate"] : string.Empty;
        int heartSendDate;
        int.TryParse(lastHeartsendDate, out heartSendDate);        
#endregion
		
        bool isRequest = false;
        if (_param.ContainsKey("isRequest"))
        {
            // The cast requires a bool to be stored under this key.
            isRequest = (bool)_param["isRequest"];
        }

        bool isInvite = false;
        if (_param.ContainsKey("isInvite"))
        {
            isInvite = (bool)_param["isInvite"];
        }

        friendView.Load(heartSendDate, heartSendCount, sendHeartRewardCount, isRequest);

        // The friends view is loaded first. OnClickInvite passes its BtnSelected check because
        // inviteSelected was just hidden.
        if (isInvite)
            OnClickInvite();

        if (!Sns.Instance.isGuest)
            ShowSocialProfileWarning();
    }

    private void ChangeTextColor(Text inText, string inColorCode, string inDesc)
    {
        inText.text = inDesc.SetTextColor(inColorCode);
    }

    private void OnClickLineFriend()
    {
        // True only while the friends marker is hidden, so clicking the tab that is already active
        // does nothing.
        if (BtnSelected(BTN.Friend))
        {
            SYTARADebug.Log(string.Format("[{0}] Show Firend", name));

            ChangeTextColor(friendBtnLabel, HIGHLIGHT_COLOR, ELocale.TTL_LINE_FRIEND.ToString().Locale());
            ChangeTextColor(inviteBtnLabel, NORMAL_COLOR, ELocale.TTL_FRIEND_INVITE.ToString().Locale());

            friendSelected.gameObject.SetActive(true);
            friendView.gameObject.SetActive(true);

            inviteSelected.gameObject.SetActive(false);
            inviteView.gameObject.SetActive(false);

            friendView.friendViewController.Reload();
        }
    }

    private void OnClickInvite()
    {
        // Labels are recoloured before the request; the views and selection markers change only in
        // the callback, and only on success.
        if(BtnSelected(BTN.Invite))
        {
            ChangeTextColor(friendBtnLabel, NORMAL_COLOR, ELocale.TTL_LINE_FRIEND.ToString().Locale());
            ChangeTextColor(inviteBtnLabel, HIGHLIGHT_COLOR, ELocale.TTL_FRIEND_INVITE.ToString().Locale());
            PopupManager.it.SetLoadingVisible(true);
            Server.Instance.lineReward_invite_campaign_status(OnServerCallbackRewardInvite);
        }
    }

    void OnServerCallbackRewardInvite(bool isSuccess)
    {
        PopupManager.it.SetLoadingVisible(false);
        if(isSuccess)
        {
            SYTARADebug.Log( string.Format( "[{0}] Show Invite, Status(received reword count = {1}", name, ServerModel.Instance.invite_reward_id_list.Count ));
            friendSelected.gameObject.SetActive(false);
            friendView.gameObject.SetActive(false);

            inviteSelected.gameObject.SetActive(true);
            inviteView.gameObject.SetActive(true);
            // Rewards and the friend list are filled first, and the reward controller is handed to
            // the friend list before Reload.
            inviteView.rewardController.SetReward();
            inviteView.friendList.UpdateList();
            inviteView.friendList.rewardController = inviteView.rewardController;
            inviteView.friendList.Reload();
        }

    }

    /// <summary>
    /// Selection state comes from whether each marker image is active, not from a separate field.
    /// </summary>
    private bool BtnSelected(BTN inBtn)
    {
        if (inBtn == BTN.Friend && !friendSelected.IsActive())
            return true;
        else if (inBtn == BTN.Invite && !inviteSelected.IsActive())
            return true;
        else
            return false;
    }

    private void OnClose()
    {
        Exit(true);
    }

    public static bool IsShowInvite()
    {
        // With no "ios_check_invite" entry, the invite tab is always allowed.
        if(!Statics.Instance.systems.ContainsKey("ios_check_invite"))
            return true;

        string invite = Statics.Instance.systems["ios_check_invite"].value.ToString();

        // The value is "flag:version". When the flag is "1", strOS[1] must exist, and the tab is
        // hidden unless CompareVersionLessThan(client, server) returns true. Empty versions keep
        // it shown.
        string[] strOS = invite.Split(':');

        if (strOS[0] == "1")
        {
            string serverVersion = strOS[1];
            string clientVersion = Config.CLIENT_VERSION.ToString();

            if(!serverVersion.IsNullOrEmpty() && !clientVersion.IsNullOrEmpty() && !SYTARACommon.CompareVersionLessThan(clientVersion, serverVersion) )
                return false;
        }
        return true;
    }

    /// <summary>
    /// Hides the invite button, moves the friends button to x = 0 and makes it non-interactable.
    /// </summary>
    private void CheckIOSInviteStatus()
    {
        if (!IsShowInvite())
        {
            btnInvite.gameObject.SetActive(false);
            btnFriend.transform.localPosition = new Vector2(0f, btnFriend.transform.localPosition.y);
            btnFriend.interactable = false;
        }
    }

    /// <summary>
    /// 친구 정보 표시에 대한 경고
    /// </summary>
    void ShowSocialProfileWarning()
    {
        bool isRead = false;
        // The whole flag list is scanned for the "readSocialWarning" key.
        for (int i = 0; i < ServerModel.Instance.line_user_flag_list.Count; i++)
        {
            if (ServerModel.Instance.line_user_flag_list[i].key == "readSocialWarning")
                isRead = true;
        }

        if(isRead == false)
        {
            // The warning shows until the flag exists. It is stored with the value "True", and the
            // update result is not checked because the callback is null.
            PopupManager.it.Alert(ELocale.DESC_FRIEND_INFO_WARNING.ToString().Locale(), PopupType.SystemPopup);

            //flag저장
            Server.Instance.lineUserflag_update(null, "readSocialWarning", true.ToString());
        }
    }

    public static void gogoSOC(TreeMapManager manager = null, EventTreeMapManager eventManager = null)
    {
        // Does nothing before loading completes or while the map character moves; isEventStage
        // decides which manager is checked.
        if (!GameState.loadComplete)
            return;

        if (!GameState.isEventStage)
        {
            //에피소드 노말 스테이지에서는 TreeMapManager존재
            if (manager != null && manager.pinkyMove)
                return;
        } else
        {
            //이벤트 스테이지에서는 EventTreeMapManager존재
            if (eventManager != null && eventManager.pinkyMove)
                return;
        }

        //팝업노출 전 서버에서 날짜확인한다.
        PopupManager.it.SetLoadingVisible(true);
        // These stay null when the flag is missing or empty, and then data is null as well.
        string sendHeartCount = null;
        string sendHeartDate = null;
        Hashtable data = null;

        Server.Instance.lineUserflag_get((bool isSuccess) =>
        {
            PopupManager.it.SetLoadingVisible(false);

            if (ServerModel.Instance.line_user_flag != null &&
                ServerModel.Instance.line_user_flag.key == "sentHeart" &&
                !ServerModel.Instance.line_user_flag.value.IsNullOrEmpty())
            {
                string[] values = ServerModel.Instance.line_user_flag.value.Split(',');

                // The value format is "date,count". With fewer than two parts, both stay null
                // before the date is checked.
                if (values.Length > 1)
                {
                    //날짜와 횟수 분리하기
                    sendHeartDate = values[0];
                    sendHeartCount = values[1];
                }

                //timestamp를 fullstamp 포멧으로 바꾼다 2016-06-20 07:13:12
                string fullDateString = SyncTimeUtil.GetFullTimeStamp(sendHeartDate);

                //오늘 보냈는지 판단, 오늘이 아니면 카운트를 리셋한다.
                if (!SyncTimeUtil.IsToday(fullDateString, SyncTimeUtil.TimeZoneFactor.Line))
                {
                    // For example "<seconds>,3" from an earlier day keeps the date but drops the
                    // count, so PrevOpen parses a count of 0.
                    sendHeartCount = null;
                }

                data = SYTARACommon.Hash(
                                "sendHeartCount", sendHeartCount,
                                "sendHeartDate", sendHeartDate);
            }

            // The popup opens whether or not the flag request succeeded.
            PopupManager.it.Show(typeof(PopupSocial), null, data);

        }, "sentHeart");

    }
}
