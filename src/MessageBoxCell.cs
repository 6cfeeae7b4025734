/*
 * Renders one inbox row and handles accepting it. MessageBoxList sets msgData, boxType and
 * controller, then calls Refresh, which resets the icons, builds the text from the numeric message
 * type, picks the button label and fills the remaining-time text. On a successful accept request
 * for msgData.id, the cell applies reward or send-heart side effects, removes the message from
 * ServerModel.Instance.message_set and asks the controller to rebuild and reload the list.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MessageBoxCell : SYTARATableViewCell 
{
	/// <summary>
	/// Assigned by MessageBoxList.ResetCell before Refresh and read everywhere without a null
	/// check.
	/// </summary>
	public ServerData.Message msgData;
	public Image imgProfileDefault, imgGiftBox;
	public UrlImage imgProfile;
	public Button btnGet;
	public Text txtGet, txtMessage, txtRemainTime;

	public MessageBoxList controller;
	public MessageManager.MessageBoxType boxType;

	void Start()
	{
		btnGet.onClick.AddListener(OnAcceptMessage);
	}

	/// <summary>
	/// The gift box is shown and the profile hidden first, so GetTextMsg, which runs next, can
	/// switch heart rows to a friend's profile through SetImage. Type 2 is
	/// EMessageType.RESPONSE_HEART, whose button reads as send instead of accept.
	/// </summary>
	public void Refresh()
	{
		imgProfile.gameObject.SetActive(false);
		imgGiftBox.gameObject.SetActive(true);

		txtMessage.text = GetTextMsg(msgData.m_type);

		if(msgData.m_type.IntValue() == 2)
		{
			txtGet.text = ELocale.DESC_SEND.ToString().Locale();
		}
		else
		{
			txtGet.text = ELocale.BTN_ACCEPT.ToString().Locale();
		}

		SetExpireTime();
	}

	/// <summary>
	/// The gift box is hidden even for a null friend, which leaves both icons hidden. The profile
	/// stays hidden until the download reports success, and the null check covers a cell destroyed
	/// before the callback.
	/// </summary>
	private void SetImage(ServerData.LineFriend friend)
	{
		imgGiftBox.gameObject.SetActive(false);
		if(friend != null)
		{
			string profileURL = friend.GetProfileUrl();

			imgProfile.gameObject.SetActive(false);

			if(!profileURL.IsNullOrEmpty())
			{
				imgProfile.SetImage(profileURL, (bool isSuccess) => {

					if(imgProfile != null)
						imgProfile.gameObject.SetActive(isSuccess);
				});
			}
		}
	}

	/// <summary>
	/// Writes nothing when tm is empty, so the label keeps its previous text. The remaining value
	/// is (tm + converted expiry_date - server now) / 1000, cast to int; e.g. an end of 90,000,000
	/// and a now of 54,000,000 give 36,000. Without staticData or expiry_date, a fixed seven-day
	/// text is shown.
	/// </summary>
	private void SetExpireTime()
	{
		if(!msgData.tm.IsNullOrEmpty())
		{
			if(msgData.staticData != null && msgData.staticData.expiry_date != 0)
			{
				var _exp = msgData.tm.DoubleValue() + SyncTimeUtil.GetFullTimeStamp(msgData.staticData.expiry_date);
				var _diff = TimeManager.GetUnixTimeStampServerNow();
				var diff = (_exp - _diff) / 1000;

				// For ja, th and zh-Hant the "left" label comes first with no space; other
				// languages append it after a space.
				switch(PopupLanguage.GetUserLanguage())
				{
				case "ja":
				case "th":
				case "zh-Hant":
					{
						txtRemainTime.text = string.Format("{1}{0}", TimeManager.GetTimeString2((int)diff, 2)
							, ELocale.COMM_LEFT.ToString().Locale());
					}
					break;
				default:
					{
						txtRemainTime.text = string.Format("{0} {1}", TimeManager.GetTimeString2((int)diff, 2)
							, ELocale.COMM_LEFT.ToString().Locale());
					}
					break;
				}
			}
			else
			{
				switch(PopupLanguage.GetUserLanguage())
				{
				case "ja":
				case "th":
				case "zh-Hant":
					{
						txtRemainTime.text = string.Format("{1}7{0}", ELocale.TIME_DAY.ToString().Locale()
							, ELocale.COMM_LEFT.ToString().Locale());
					}
					break;
				default:
					{
						txtRemainTime.text = string.Format("7{0} {1}", ELocale.TIME_DAY.ToString().Locale()
							, ELocale.COMM_LEFT.ToString().Locale());
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// In the heart box, any type except RESPONSE_HEART adds hearts, so it is refused while hearts
	/// are full; RESPONSE_HEART only sends one back.
	/// </summary>
	void OnAcceptMessage()
	{
		if(boxType == MessageManager.MessageBoxType.Heart && msgData.m_type.IntValue() != 2)
		{
			if(HeartManager.IsMaxHeart())
			{
				PopupManager.it.Alert(ELocale.DESC_FULL_HEART.ToString().Locale(), PopupType.SystemPopup);
				return;
			}
		}

		PopupManager.it.SetLoadingVisible(true);
			
		Server.Instance.lineMessage_accept((bool isSuccess) => {

			PopupManager.it.SetLoadingVisible(false);

			if(isSuccess)
			{
				if(msgData.IsRewardMessage())
				{
                    msgData.SendMessageRewardGrowthy();
					ResourceTopUI.Instance.Refresh();

					// A count of 0 is shown as 1 in the toast.
					MsgQueueManager.it.push(EMsgType.Message, 
						ELocale.DESC_GET_REWARD.ToString().Locale(
							msgData.GetItemLabel(), msgData.GetCount() != 0 ? msgData.GetCount() : 1));
				}
				else if(msgData.m_type.IntValue() == 2
					&& !msgData.sender.IsNullOrEmpty()
					&& ServerModel.Instance.friend_set_by_user_id.ContainsKey(msgData.sender))
				{
					// Only RESPONSE_HEART messages from a sender in the friend map get the notice
					// and log; others are still removed below.
					var friend = ServerModel.Instance.friend_set_by_user_id[msgData.sender];
					MsgQueueManager.it.push(EMsgType.SendHeart, friend.GetUserName());
					// The platform heart is skipped for friends who block messages, but the notice
					// and social log still happen.
					if(!friend.IsLineMsgBlocked())
					{
						SnsMsgSender.SendHeart((bool isSend, string pId) => {
							
							AldeLia.SYTARADebug.Log("[LINE MSG] Send Heart, Msg_sent");
							
						}, friend.platform_id);
					}
					
					Growthy.SocialLog log = new Growthy.SocialLog();
					log.L_TAG = Growthy.SocialLog.TAG.SOCIAL;
					log.L_RSN = Growthy.SocialLog.ERsn.HELP_FRIEND;
					log.L_FRN_MID = friend.platform_id;
					LogManager.SendSocialLog( log );
					
				}

				ServerModel.Instance.message_set.Remove(msgData.id);
				controller.UpdateList(boxType);
				controller.Reload();
			}
		}, msgData.id);
	}

	/// <summary>
	/// A non-numeric type parses to 0, matches no case and returns null, as does a
	/// COLLECTION_REWARD whose event_name is set but is not share_event. Heart cases also set the
	/// row icon.
	/// </summary>
	private string GetTextMsg(string inType)
	{
		string msgValue = null;
		int msgType;
		int.TryParse(inType, out msgType);

		string itemValue = null;
		string senderName = null;

		switch(msgType)
		{
		case EMessageType.INVITE_REWARD:
			{
				itemValue =  msgData.GetItemLabel(true);

				msgValue = ELocale.MSG_INVITE_REWARD.ToString().Locale(itemValue).ConvertPostPosition();
			}
			break;
		case EMessageType.COLLECTION_REWARD:
			{
				if(!msgData.event_name.IsNullOrEmpty())
				{
					if(msgData.event_name == "share_event")
					{
						itemValue =  msgData.GetItemLabel();

						msgValue = ELocale.INBOX_SHARE_REWARD.ToString().Locale(itemValue, msgData.GetCount()).ConvertPostPosition();
					}
				}
				else
				{
					senderName = msgData.acnt;
					itemValue =  msgData.GetItemLabel();

					msgValue = msgData.staticData.msg.Locale(senderName, itemValue, msgData.GetCount());
				}
			}
			break;
		case EMessageType.DIRECT_GIFT:
		case EMessageType.GIANT_GIFT:
			{
				senderName = msgData.acnt;
				itemValue = msgData.GetItemLabel();

				msgValue = msgData.staticData.msg.Locale(senderName, itemValue, msgData.GetCount());
			}
			break;
		case EMessageType.CONNECTION_REWARD:
			{
				itemValue = msgData.GetItemLabel();
				msgValue = ELocale.INBOX_CONNECT_REWARD.ToString().Locale(itemValue, msgData.GetCount()).ConvertPostPosition();
			}
			break;
			case EMessageType.COMMEBACK_USER:
			{
				itemValue = msgData.GetItemLabel();
				msgValue = ELocale.INBOX_COMEBACK_USER_REWARD.ToString().Locale(itemValue, msgData.GetCount()).ConvertPostPosition();
			}
			break;
			case EMessageType.PRE_RESERVATION_REWARD:
			{
				itemValue = msgData.GetItemLabel();
				msgValue = ELocale.INBOX_PRE_RESERVATION_REWARD.ToString().Locale(itemValue, msgData.GetCount()).ConvertPostPosition();
			}
			break;
		case EMessageType.REQUEST_HEART:
		case EMessageType.RESPONSE_HEART:
			{
				string userName = null;

				// A known sender gets the friend's name and profile image; otherwise the stranger
				// label is used and both icons stay hidden.
				if(!msgData.sender.IsNullOrEmpty() && ServerModel.Instance.friend_set_by_user_id.ContainsKey(msgData.sender))
				{
					userName = ServerModel.Instance.friend_set_by_user_id[msgData.sender].GetUserName();
					
					userName = ELocale.MSG_SIR.ToString().Locale(userName);

					SetImage(ServerModel.Instance.friend_set_by_user_id[msgData.sender]);
				}
				else
				{
					SetImage(null);

					userName = ELocale.MSG_STRANGER.ToString().Locale();
				}

				msgValue = msgData.staticData.msg.Locale(userName);
			}
			break;
		}
		return msgValue;
	}
}
