/*
 * Supplies the inbox table view with the messages of one box and runs the accept-all flow.
 * UpdateList fetches the box from MessageManager, toggles the accept-all button, drops type-0
 * messages, orders them and trims the box to MAX_MSG_COUNT_PER_BOX by deleting messages on the
 * server. ResetCell then binds each row. AcceptAllMessage starts a coroutine that sends accept
 * requests and finishes in OnCompleteGetAllMsg, which refreshes the resources bar, shows a toast
 * and rebuilds the box. The popup must set msgBox before UpdateList runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using ServerData;
using AldeLia;

public class MessageBoxList : SYTARATableViewController
{
	/// <summary>
	/// Rebuilt by every UpdateList; ResetCell indexes it by majorIndex, so the cell count must be
	/// set from this same list.
	/// </summary>
	private List<ServerData.Message> _messages;
	public PopupMessageBox msgBox;

	private MessageManager.MessageBoxType _msgBoxType;
	private static int MAX_MSG_COUNT_PER_BOX = 100;

	/// <summary>
	/// The accept-all button is enabled only when CanGetHeart finds a message other than type 0 or
	/// RESPONSE_HEART, for either box.
	/// </summary>
	public void UpdateList(MessageManager.MessageBoxType inType)
	{
		_msgBoxType = inType;
		
		//메세지 리스트 가져오기
		_messages = MessageManager.GetMessageInBox( inType );

		if(_messages.Count > 0)
		{
			// 하트 버튼 켜기
			if(CanGetHeart(_messages))
			{
				msgBox.SetGetAllButtonState(true);
			}
			else
			{
				msgBox.SetGetAllButtonState(false);
			}
			// 리스트 정렬
            _messages = ReorderByExpireTime(_messages);
			// 정해진 메세지 갯수 넘어가면 그 이후 메세지 지우기
			if(_messages.Count > MAX_MSG_COUNT_PER_BOX)
			{
				_messages = RemoveOverLimitMessage(_messages);
			}
		}
		else
		{
			msgBox.SetGetAllButtonState(false);
		}

		// Guests see the login prompt instead of the empty-box notice when the box is empty.
		if(Sns.Instance.isGuest)
		{
			msgBox.NoMsgObject.SetActive(false);
			msgBox.loginNeeded.SetActive(_messages.Count == 0);
		}
		else
		{
			msgBox.NoMsgObject.SetActive(_messages.Count <= 0);
		}
		SYTARADebug.Log(string.Format("셀을 {0}개 생성 ", _messages.Count.ToString()));
		//tableview에 총 셀갯수 보내기
		SetTotalCellCount(_messages.Count);
		//Top부터 배치
		ArrangeCell();
	}

	protected override void ResetCell (int majorIndex, int minorIndex, ref SYTARATableViewCell inCell)
	{
		var msgCell = (inCell as MessageBoxCell);
		msgCell.msgData = _messages[majorIndex];
		msgCell.boxType = _msgBoxType;
		msgCell.controller = this;
		msgCell.Refresh();
	}

	/// <summary>
	/// The default of -1 selects the gift path; any value of 0 or more is treated as a heart total
	/// and reported in the toast.
	/// </summary>
	private void OnCompleteGetAllMsg(int heartCount = -1)
	{
		SYTARADebug.Log(string.Format("Get all Messages Complete (heart count : {0})", heartCount));
		PopupManager.it.SetLoadingVisible(false);
		ResourceTopUI.Instance.Refresh();
		if(heartCount >= 0)
		{
			MsgQueueManager.it.push(EMsgType.Message, 
				ELocale.DESC_GET_REWARD.ToString().Locale(ELocale.NAME_HEART.ToString().Locale(), heartCount));

			UpdateList(MessageManager.MessageBoxType.Heart);
		}
		else
		{
			MsgQueueManager.it.push(EMsgType.Plain, 
				ELocale.MSG_GET_ALL_GIFT_BOX.ToString().Locale());

			UpdateList(MessageManager.MessageBoxType.Gift);
		}

		SetTotalCellCount(_messages.Count);
		Reload();
	}

	public void AcceptAllMessage()
	{
		StartCoroutine(AcceptMsgOneByOne());
	}

	/// <summary>
	/// The completion handler runs from the callback of the request flagged last, even when that
	/// request fails.
	/// </summary>
	private void GetNonHeartMessage(ServerData.Message inMsg, bool isLast)
	{
		Server.Instance.lineMessage_accept((bool isSuccess) => {

			if(isSuccess)
			{
				inMsg.SendMessageRewardGrowthy();

				SYTARADebug.Log(string.Format("Removing message id : {0})", inMsg.id));

				ServerModel.Instance.message_set.Remove(inMsg.id);
			}

			if(isLast)
				OnCompleteGetAllMsg();
		}, inMsg.id);
	}

	/// <summary>
	/// Only reward messages are processed. In the gift box, one request is fired per frame without
	/// waiting for replies. In the heart box, requests run strictly one at a time.
	/// </summary>
	IEnumerator AcceptMsgOneByOne()
	{
		PopupManager.it.SetLoadingVisible(true);

		bool isWait = false;
		List<string> ids = new List<string>();

		// Filter Targets
		List<ServerData.Message> targetMsgs = ExcludeNonRewardMessage(_messages);

		if(targetMsgs.Count == 0)
		{
			PopupManager.it.SetLoadingVisible(false);
			yield break;
		}

		if(_msgBoxType == MessageManager.MessageBoxType.Gift)
		{
			for(int i = 0 ; i < targetMsgs.Count ; i++)
			{
				GetNonHeartMessage(targetMsgs[i], (i+1) == targetMsgs.Count);
				yield return null;
			}
		}
		else if(_msgBoxType == MessageManager.MessageBoxType.Heart)
		{
			if(HeartManager.IsMaxHeart())
			{
				PopupManager.it.SetLoadingVisible(false);
				
				PopupManager.it.Alert(
					ELocale.DESC_FULL_HEART.ToString().Locale(), 
					PopupType.SystemPopup);

				yield break;
			}

			int heartIncCount = 0;
			int myHeartCount = ServerModel.Instance.line_user_attr.GetHeart();
			int maxCount = Statics.Instance.systems["heart_max"].intValue;


			// The cap is checked before a message is added, so the total can pass it: with 3
			// hearts and a max of 5, a REQUEST_HEART gives 4, a gift worth 2 gives 6, and the
			// third message stops the loop with heartIncCount 3.
			for(int i = 0 ; i < targetMsgs.Count ; i++)
			{
				if(myHeartCount < maxCount)
				{
					if(targetMsgs[i].m_type.IntValue() == EMessageType.REQUEST_HEART)
					{
						heartIncCount = heartIncCount + 1;
						myHeartCount = myHeartCount + 1;

						// Growthy Log
						if(!targetMsgs[i].sender.IsNullOrEmpty() 
							&& ServerModel.Instance.friend_set_by_user_id.ContainsKey(targetMsgs[i].sender))
						{
							Growthy.SocialLog log = new Growthy.SocialLog();
							log.L_TAG = Growthy.SocialLog.TAG.SOCIAL;
							log.L_RSN = Growthy.SocialLog.ERsn.GET_HELP;
							log.L_FRN_MID = ServerModel.Instance.friend_set_by_user_id[targetMsgs[i].sender].platform_id;
							LogManager.SendSocialLog( log );
						}
						// end
					}
					else
					{
						heartIncCount = heartIncCount + targetMsgs[i].GetCount();
						myHeartCount = myHeartCount + targetMsgs[i].GetCount();
					}
					
					// The callback reads targetMsgs[i], and waiting for it keeps i from advancing
					// before the callback runs.
					isWait = true;

					Server.Instance.lineMessage_accept((bool isSuccess) => {

						isWait = false;

						if(isSuccess)
						{
							targetMsgs[i].SendMessageRewardGrowthy();
							ServerModel.Instance.message_set.Remove(targetMsgs[i].id);
						}

						if(targetMsgs.Count == (i+1) )
						{
							SYTARADebug.Log(string.Format("Get All Heart Messages! Incresed: {0})", heartIncCount));
							OnCompleteGetAllMsg(heartIncCount);
						}
							
					}, targetMsgs[i].id);

					while(isWait)
					{
						yield return new WaitForEndOfFrame();
					}
				}
				else
				{
					SYTARADebug.Log(string.Format("Cannot get heart anymore! Incresed: {0})", heartIncCount));

					OnCompleteGetAllMsg(heartIncCount);
					yield break;
				}
			}
		}
	}

	List<ServerData.Message> ExcludeNonRewardMessage(List<ServerData.Message> inList)
	{
		List<ServerData.Message> resultMsgs = new List<ServerData.Message>();

		for(int i = 0 ; i < inList.Count ; i++)
		{
			if(inList[i].IsRewardMessage())
				resultMsgs.Add(inList[i]);
		}
			
		return resultMsgs;
	}

	/// <summary>
	/// Walks from the front of the ordered list and deletes only messages with expiry_date &gt; 0
	/// until the surplus is gone. For example, 103 messages delete the first three such messages.
	/// Messages without an expiry are never deleted, so the list can stay above the limit.
	/// </summary>
	List<ServerData.Message> RemoveOverLimitMessage(List<ServerData.Message> inList)
	{
		int needToDelete = inList.Count - MAX_MSG_COUNT_PER_BOX;
		SYTARADebug.Log(string.Format("Number of Messages to Delete: {0})", needToDelete));

		for(int i = 0 ; i < inList.Count ; i++)
		{
			if(inList[i].staticData.expiry_date > 0)
			{
				inList[i].isRemove = true;

				if(ServerModel.Instance.message_set.ContainsKey(inList[i].id))
					ServerModel.Instance.message_set.Remove(inList[i].id);

				// A local copy is captured so each log callback reports its own message rather
				// than whatever inList[i] refers to later.
				var removedMsg = inList[i];
				Server.Instance.lineMessage_delete((bool isSuccess) => {
					SYTARADebug.Log(string.Format("Removed Message Exceed MAX COUNT (ID: {0}, TM: {1})"
						, removedMsg.id
						, removedMsg.tm));
				}, inList[i].id);

				needToDelete--;

				if(needToDelete <= 0)
					break;
			}
		}

		// Iterates backwards so that RemoveAt does not shift indices that are still to be visited.
		for(int i = inList.Count - 1 ; i >= 0 ; i--)
		{
			if(inList[i].isRemove)
			{
				inList.RemoveAt(i);
			}
		}

		return inList;
	}

	private bool CanGetHeart(List<ServerData.Message> inList)
	{
		int temp = 0;
		for(int i = 0 ; i < inList.Count ; i++)
		{
			if(inList[i].m_type.IntValue() == 0
				|| inList[i].m_type.IntValue() == EMessageType.RESPONSE_HEART)
				continue;

			temp = temp + 1;
		}
		
		return temp > 0;
	}

	/// <summary>
	/// Type-0 messages are dropped. RESPONSE_HEART messages come first and all others follow, with
	/// each group passed to MessageManager.OrderByExpireTime separately.
	/// </summary>
	private List<ServerData.Message> ReorderByExpireTime(List<ServerData.Message> inList)
	{
        List<ServerData.Message> temp_req_heart = new List<Message>();
        List<ServerData.Message> temp_rest_gift = new List<Message>();

        for (int i = 0; i < inList.Count; i++)
        {
            // 라인 메시지가 없는것은 건너뜀
            if(inList[i].m_type.IntValue() == 0)
                continue;

            if (inList[i].m_type.IntValue() == EMessageType.RESPONSE_HEART)
            {
                temp_req_heart.Add(inList[i]);
            }
            else 
            {
                temp_rest_gift.Add(inList[i]);
            }
        }

        if (temp_req_heart.Count > 0)
            MessageManager.OrderByExpireTime(temp_req_heart);
        if (temp_rest_gift.Count > 0)
            MessageManager.OrderByExpireTime(temp_rest_gift);

        inList = temp_req_heart.Concat(temp_rest_gift).ToList();

		return inList;
	}
}
