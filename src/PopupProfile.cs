/*
 * Shows the profile card for either the local player or a LINE friend, chosen by the isMe,
 * friendData and profileItemCell values in _param. SetFriend fills in the name, status word,
 * profile image, star count, current stage and selected emoji, taking friend data from ServerModel
 * and an extra server request for the emoji flag. For friends, one button sends a heart or
 * requests one, and its look follows LineFriend.CanSendHeartMessage. The server callbacks then
 * hide the loading overlay, send the SNS message, update the friend attributes and redraw the
 * button. For the local player, the status word can be edited on the touch keyboard; input loses
 * its emoji and is cut to WORD_MAX_CHAR characters before being sent.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using ServerData;
using Growthy;
using AldeLia;

[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupProfile")]
public class PopupProfile : BasePopup
{
	private enum BTN_STATUS
    {
        SEND,            // 하트전송
        REQUEST,         // 하트요청
        DISABLED,        // 비활성화
    }

    /// <summary>
    /// Sprites swapped in by SetBtnCanSendState as the button's override sprite, so the heart
    /// button looks enabled or greyed out.
    /// </summary>
    public Sprite imgBtn_ON;
    public Sprite imgBtn_OFF;

    public Text txtTitle;           // 팝업 타이틀
    public Button btnClose;         // 팝업 닫기버튼
        
    public Button btnSkill;
    
    public Text txtWordTitle;       // "상태메세지" 타이틀
    public Text txtMaxChar;

    public Text txtLastSeenTime;    // 접속 날짜 정보
	/// <summary>
	/// Used for both the max-length label and the cut applied to edited input, so changing it keeps
	/// the two in step.
	/// </summary>
	public static int WORD_MAX_CHAR = 18;

    public UrlImage imgProfile;         // Line 프로필
    public Image imgMeFrame;            // 프로필 프레임 이미지
    public Image imgFriendFrame;
    public Text txtUserName;            // Line 이름
    public Text txtStarCount;           // STAR 개수
    public Text txtStageNumber;         // 단계
    public Button btnSendHeart;

    public Image imgHeartSend;          // 하트 전송 가능 마크
    public Image imgHeartRequest;       // 하트 전송 요청 마크
    public Image imgHeartAlreadySent;   // 하트를 전송했음
    
    public Text txtWord;            // 나의 단어
    public Button btnEditWord;      // 단어 편집버튼

    private LineFriend _friendData;
    private ProfileItemCell _profileItemCell;

    private int emojiLevel ;
    [SerializeField]
    private EmojiFirendItem emojiData;
    /// <summary>
    /// These callbacks are static and created on first use. After that, every popup instance reuses
    /// them, and all they do is write a debug log.
    /// </summary>
    private static SnsMsgSender.Callback _messageCB_request;
    private static SnsMsgSender.Callback _messageCB_heart;
    private EmojiData emoji = new EmojiData();
    
    #region UI event

    /// <summary>
    /// Keeps the button's clickability and its sprite in step.
    /// </summary>
    private void SetBtnCanSendState(bool isOn)
    {
        btnSendHeart.interactable = isOn;
        if (isOn)
            btnSendHeart.image.overrideSprite = imgBtn_ON;
        else
            btnSendHeart.image.overrideSprite = imgBtn_OFF;
    }

    protected override void PrevOpen()
    {
        // Every key is optional. A missing isMe counts as a friend profile, and a missing
        // profileItemCell simply skips the list-cell update after sending a heart.
        bool isMe           = _param.ContainsKey("isMe") && (bool)_param["isMe"];
        _friendData 		= _param.ContainsKey("friendData") ? (LineFriend)_param["friendData"] : null;
        _profileItemCell 	= _param.ContainsKey("profileItemCell") ? (ProfileItemCell)_param["profileItemCell"] : null;

        txtTitle.text 		= isMe ? ELocale.TTL_MY_PROFILE.ToString().Locale() : ELocale.TTL_FRIEND_PROFILE.ToString().Locale();

        // 닫기 버튼
        btnClose.onClick.AddListener(OnClose);
        btnSkill.onClick.AddListener(OnSkill);
        btnEditWord.onClick.AddListener(OnEditWord);
        btnSendHeart.onClick.AddListener(OnSendHeart);

        // set visible
        imgMeFrame.gameObject.SetActive(false);
        imgFriendFrame.gameObject.SetActive(false);

        // View Type Setting
        SetFriend(isMe, _friendData);
        base.PrevOpen();
    }
    /// <summary>
    /// Sending a heart takes priority over requesting one. When neither is allowed, the click does
    /// nothing; SetHeartSendStatus also makes the button non-interactable in that state. The send
    /// time is stored locally before the server call goes out.
    /// </summary>
    private void OnSendHeart()
    {
        if(_friendData.CanSendHeartMessage(false)) // Heart 보내기
        {
            _friendData.SetSendHeartMessageTime(false);

            PopupManager.it.SetLoadingVisible(true);
            string[] userList = new string[] { _friendData.user_id };

            SimpleJSON.JSONClass jsonSend = new SimpleJSON.JSONClass();

            // The event marker is added to the request only while the send-one-get-one event is
            // active.
            if (ServerStatic.LineGameEvent.IsValid(ServerStatic.LineGameEvent.EventID.send_one_get_one_heart_event))
            {
                jsonSend.Add("send_one_get_one_heart_event", "1");
            }

            // Sending uses message type 1L and requesting uses 2L. The result arrives in the
            // matching callback, which hides the loading overlay shown above.
            Server.Instance.lineMessage_send(OnSendHeartMessage, userList, 1L, jsonSend, false);
        }
        else if(_friendData.CanSendHeartMessage(true)) // Heart 요청하기
        {
            _friendData.SetSendHeartMessageTime(true);

            PopupManager.it.SetLoadingVisible(true);
            string[] userList = new string[] { _friendData.user_id };

            SimpleJSON.JSONClass jsonSend = new SimpleJSON.JSONClass();

            Server.Instance.lineMessage_send(OnSendRequestMessage, userList, 2L, jsonSend, false);
        }
    }

    /// <summary>
    /// 하트 요청하기
    /// </summary>
    /// <param name="isSuccess"></param>
    void OnSendRequestMessage(bool isSuccess)
    {
        PopupManager.it.SetLoadingVisible(false);
        if (isSuccess)
        {
            MsgQueueManager.it.push(EMsgType.RequestHeart, _friendData.GetUserName(true));

            if (_messageCB_request == null)
            {
                _messageCB_request = (isSend, pId) =>
                {
                    SYTARADebug.Log("[LINE MSG] Request Heart, Msg_sent");
                };
            }
            // Send message
            SnsMsgSender.RequestHeart(_messageCB_request, _friendData.platform_id);
            // Send is requested
            Server.Instance.lineFriend_attr_update(null, _friendData.PublishToFriendSet("my_word"), "changed", false);
            SetHeartSendStatus(_friendData);
        }
        else
        {
            MessageManager.OnFailSendMessage(_friendData.platform_id);
        }
    }
    
    /// <summary>
    /// 하트 보내기
    /// </summary>
    /// <param name="isSuccess"></param>
    void OnSendHeartMessage(bool isSuccess)
    {
        PopupManager.it.SetLoadingVisible(false);
        if (isSuccess)
        {
            ResourceTopUI.Instance.Refresh();
            MsgQueueManager.it.push(EMsgType.SendHeart, _friendData.GetUserName(true));

            if (_friendData.IsLineMsgBlocked() == false)
            {
                #region IS_ALLOWED

                if (_messageCB_heart == null)
                {
                    _messageCB_heart = (isSend, pId) =>
                    {
                        SYTARADebug.Log("[LINE MSG] Send Heart Message!");
                    };
                }
                // Send message
                SnsMsgSender.SendHeart(_messageCB_heart, _friendData.platform_id);
                #endregion
            }
            Growthy.SocialLog socailLog = new Growthy.SocialLog();
            socailLog.L_TAG = Growthy.SocialLog.TAG.SOCIAL;
            socailLog.L_RSN = Growthy.SocialLog.ERsn.HELP_FRIEND;
            socailLog.L_FRN_MID = _friendData.platform_id;
            LogManager.SendSocialLog(socailLog);

            // Set to FriendData
            Server.Instance.lineFriend_attr_update(null, _friendData.PublishToFriendSet("my_word"), "changed", false);

            SetHeartSendStatus(_friendData);

            // Profile cell bars
            if (_profileItemCell != null)
            {
                _profileItemCell.SetHeartSendImage();
            }
        }
        else
        {
            MessageManager.OnFailSendMessage(_friendData.platform_id);
        }
    }
    /// <summary>
    /// A null label text is replaced with an empty string before it is passed to the keyboard as
    /// its starting text.
    /// </summary>
    private void OnEditWord()
    {
        if (txtWord.text == null)
        {
            txtWord.text = string.Empty;
        }

    	TouchScreenKeyboard kb = TouchScreenKeyboard.Open(txtWord.text, TouchScreenKeyboardType.Default);
        if (kb != null)
        {
            // The keyboard works asynchronously, so a coroutine checks it every frame instead of
            // blocking here.
            StartCoroutine(CheckInputText(kb));
        }
        else
        {
             SYTARADebug.Log("[Keyboard] IS NULL");
        }
    }

    /// <summary>
    /// Waits one frame at a time until the keyboard is done and not cancelled, then sends the
    /// cleaned input as the new status word.
    /// </summary>
    private IEnumerator CheckInputText(TouchScreenKeyboard kb)
    {
        while (kb.wasCanceled || !kb.done)
        {
            yield return null;
        }

        if (kb.done)
        {
            if (kb.text != null)
            {
                PopupManager.it.SetLoadingVisible(true);
                string userInput = kb.text.RemoveEmoji();

                SYTARADebug.Log("[Keyboard] Input My Word" + userInput + "  LENGTH = " + userInput.Length);


                // For example, a 25-character entry keeps only its first 18 characters; shorter
                // input is sent as it is.
                if (userInput.Length > WORD_MAX_CHAR)
                {
                    userInput = userInput.Substring(0, WORD_MAX_CHAR);
                }

                // The label is cleared while the update is pending. It is then filled from
                // GameUserData's stored word whether or not the call succeeded, so it shows what
                // is stored, not what was typed.
                txtWord.text = string.Empty;
                Server.Instance.lineUserProfile_update((isSuccess) =>
                {
                    PopupManager.it.SetLoadingVisible(false);
                    txtWord.text = GameUserData.it.myWord;
                }, userInput);
            }
            else
            {
                SYTARADebug.Log("[Keyboard] TEXT IS NULL");
            }
        }
    }

    #endregion


    #region 버튼 상태

    /// <summary>
    /// Exactly one of the three heart marks is shown. The order of the checks matches OnSendHeart:
    /// send if possible, otherwise request, otherwise the already-sent state with a disabled
    /// button.
    /// </summary>
    private void SetHeartSendStatus(LineFriend inData)
    {
        if(inData.CanSendHeartMessage(false))
        {
            #region Button 전송
            SetBtnCanSendState(true);
            imgHeartSend.gameObject.SetActive(true);
            imgHeartRequest.gameObject.SetActive(false);
            imgHeartAlreadySent.gameObject.SetActive(false);
            #endregion
        }
        else if (inData.CanSendHeartMessage(true))
        {
            #region Button 요청
            SetBtnCanSendState(true);
            imgHeartSend.gameObject.SetActive(false);
            imgHeartRequest.gameObject.SetActive(true);
            imgHeartAlreadySent.gameObject.SetActive(false);
            #endregion
        }
        else
        {
            #region Button 보낸거
            SetBtnCanSendState(false);
            imgHeartSend.gameObject.SetActive(false);
            imgHeartRequest.gameObject.SetActive(false);
            imgHeartAlreadySent.gameObject.SetActive(true);
            #endregion
        }
    }

    #endregion


    #region Profile

    /// <summary>
    /// Everything shown is built from either GameUserData and ServerModel for the local player, or
    /// from the LineFriend and ServerModel's friend tables for a friend.
    /// </summary>
    private void SetFriend(bool isMe, LineFriend inData)
    {
        btnSendHeart.gameObject.SetActive(!isMe);                   // 보내기
        if (!isMe)
        {
            // Send heart status
            SetHeartSendStatus(inData);                             // 보내진 시간 별로 조정
        }

        txtWordTitle.text = isMe ? ELocale.DESC_MY_STATUS.ToString().Locale() : ELocale.DESC_FRIEND_STATUS.ToString().Locale();
        txtMaxChar.text = ELocale.TTL_MAX_CHAR.ToString().Locale(WORD_MAX_CHAR);

        // fit text position
        float bounus = txtWordTitle.transform.localPosition.x + txtWordTitle.preferredWidth + 5;
        txtMaxChar.transform.localPosition = new Vector2(bounus, txtMaxChar.transform.localPosition.y);
        txtLastSeenTime.gameObject.SetActive(!isMe);
        txtLastSeenTime.gameObject.SetActive(false);
        
        btnEditWord.gameObject.SetActive(isMe);                     // 상태바꾸기 보여주기

        if (!isMe)
            SetLastSeenText(inData);                              // 서버시간
         
        txtUserName.text 	= isMe ? GameUserData.it.MyName(true) : inData.GetUserName(true); // 이름
        txtWord.text 		= isMe ? GameUserData.it.myWord : inData.GetUserWord(true);       // 단어
        
        string profileImage = isMe ? GameUserData.it.GetProfileUrl(false) : inData.GetProfileUrl(false);
        // Set profile Image
        imgProfile.gameObject.SetActive(false);
        if (profileImage.IsNullOrEmpty() == false)
        {
            imgProfile.SetImage(profileImage, isSuccess => {
                if (imgProfile != null)
                    imgProfile.gameObject.SetActive(isSuccess);
            });
        }

        if (isMe)
            imgMeFrame.gameObject.SetActive(true);
        else
            imgFriendFrame.gameObject.SetActive(true);

        // Star Count
        int starCount = 0;
        int currentStageNum = 1;
        if(isMe)
        {
            // My Status
            if (ServerModel.Instance.stage_info != null)
            {
                starCount = ServerModel.Instance.stage_info.GetStarCount();
                int.TryParse(ServerModel.Instance.stage_info.current_stage, out currentStageNum);
            }
        }
        else
        {
            // Friend Status
            if (ServerModel.Instance.friend_stage_set.ContainsKey(inData.platform_id))
            {
                FriendStage fs = ServerModel.Instance.friend_stage_set[inData.platform_id];
                starCount = fs.GetStarCount();
                int.TryParse(fs.current_stage, out currentStageNum);
            }
        }
        txtStarCount.text       = starCount.ToString();
        txtStageNumber.text     = currentStageNum.ToString();

        // Emoji
		emojiData.gameObject.SetActive (false);
		if (isMe) {
			EmojiManager.it.CheckSelectEmoji ();

			// An id of 0 means no emoji is selected, so the emoji view stays hidden.
			if (EmojiManager.it.selectEmoji.id > 0) {
				emojiData.gameObject.SetActive (true);
				emojiData.Init (EmojiManager.it.selectEmoji);
			}

		} else {
			Server.Instance.lineUserFriendflag_get ((bool bSuccess) => {

				if (bSuccess) {

					LineUserFlag flag = ServerModel.Instance.line_user_flag;


					if (flag !=null) {
                        // The flag value has the form "id:level". For example, "7:2" gives emoji 7
                        // at level 2, while "7" alone gives level 0. A part that is not a number
                        // makes int.Parse throw.
                        var value = flag.value.Split(':');
                        int id = int.Parse(value[0]);
                        if (id > 0) {
                            emoji = EmojiManager.it.GetEmoji(int.Parse(value[0]));
                            if (emoji != null)
                            {
                                emojiData.gameObject.SetActive(true);
                                
                                emoji.level = 0;
                                if (value.Length == 2)
                                {
                                    emoji.level = int.Parse(value[1]);
                                }

                                emojiData.Init(emoji);
                            }
                            } 
					}
				}			
			}, inData.user_id, "SelectEmojiID");
		}

    }

    /// <summary>
    /// sess_tm holds a time in Unix seconds, and the server clock is in milliseconds, so it is
    /// divided by 1000. For example, a server time of 5,000,000 ms and a sess_tm of "4400" give 600
    /// seconds.
    /// </summary>
    private void SetLastSeenText(LineFriend inData)
    {
        if (inData.user_data != null && inData.user_data.sess_tm.IsNullOrEmpty() == false)
        {

            int sessionTime = 0;
            if (int.TryParse(inData.user_data.sess_tm, out sessionTime))
            {
                sessionTime = (int)(TimeManager.GetUnixTimeStampServerNow() / 1000d) - sessionTime;
            }
            else
            {
                // A session time that can't be parsed is shown as 1 second.
                sessionTime = 1;
            }

            string lastSeenString = TimeManager.GetTimeString2(sessionTime);
            txtLastSeenTime.text = ELocale.DESC_LAST_SEEN.ToString().Locale(lastSeenString);
        }
        else
        {
            txtLastSeenTime.text = "...";
        }
    }

    #endregion
    void OnClose()
    {
        Exit();
    }
    /// <summary>
    /// Opens the skill info popup for the emoji shown in the card, at position 0. An id of 0 means
    /// no emoji is loaded, so it only logs and returns.
    /// </summary>
    void OnSkill()
    {
        if (emojiData.emojiData.id  == 0)
        {
            SYTARADebug.Log("이모지하기 불가!!! 아이디 적용 안됨!!!");
            return;
        }

        Hashtable param = SYTARACommon.Hash(
                               "emojiData",    emojiData.emojiData,
                               "position",      0);

        PopupManager.it.Show(typeof(PopupSkillInfo), null, param, PopupType.BasicPopup);
    }
}
