/*
 * Reads and filters the inbox messages held in ServerModel and handles a failed friend-message
 * send. The getters build new lists from the model's message dictionary, and GetMessageInBox also
 * attaches each message's static definition as it filters. OnFailSendMessage reads the error last
 * stored on ServerModel, so it must run right after the failing call.
 */
using System;
using System.Collections.Generic;

public class MessageManager
{
    public enum MessageBoxType
    {
        None = 0,
        Heart,
        Gift,
    }

    /// <summary>
    /// Public field that nothing in this class reads.
    /// </summary>
    public static int NICKNAME_MAX_LENGTH = 10;


    #region CORE

    public static void OnFailSendMessage(string platformId)
    {
        var friend = ServerModel.Instance.error;
        // Code "10000" with a receiver-not-found message leads to removing the friend; any other
        // error is only reported to Nelo.
        if (friend.code == "10000" && friend.msg != null && friend.msg.Contains("ERR_CANNOT_FIND_RECEIVER"))
        {
            if (friend.msg.Contains("ERR_CANNOT_FIND_RECEIVER"))
            {
                // The loading overlay stays up until the removal callback hides it.
                PopupManager.it.SetLoadingVisible(true);
                Server.Instance.lineFriend_list_remove(delegate(bool onUpdate)
                                                       {
                    if (ServerModel.Instance.line_friend_set.ContainsKey(platformId))
                    {
                        AldeLia.SYTARADebug.Log("[Send Message] ERR_CANNOT_FIND_RECEIVER / Removing Friend ID : " +platformId);
                        // Clears the friend's user key, then marks the friend cache dirty and
                        // rewrites it so the change is persisted. The onUpdate flag is not read,
                        // so the restart alert shows in every case.
                        ServerModel.Instance.line_friend_set[platformId].user_key = null;

                        FriendCacheManager.it.SetDirtyFriendSet(true);
                        FriendCacheManager.it.CacheFriendSet();
                    }

                    PopupManager.it.SetLoadingVisible(false);
                    
                    PopupManager.it.Alert(string.Format("{0}\n{1}", ELocale.ERR_FRIEND_DATA_CHANGED.ToString().Locale(), ELocale.ERR_RESTART_APP.ToString().Locale()), PopupType.SystemPopup);
                }, platformId, false);
            }
        }
        else
        {
            // Nelo
            LineSDK.TridentSDKManager.Instance.SendNeloLog(Trident.NeloServiceLogType.NeloServiceLogError,
                                        ENelo.ENeloPlace.SOCIAL.ToString(),
                                        ServerModel.Instance.latestErrorCode + "",
                                        ENelo.ENeloErrorMessage.LINE_SEND_GAME_FRIEND_MESSAGE_FAILED.ToString(),
                                        "FriendCell_OnClickSendHeart");
        }
    }
    #endregion


    #region ETC
    /// <summary>
    /// Sorts the caller's list in place, earliest expire time first, and returns that same list
    /// instance.
    /// </summary>
    public static List<ServerData.Message> OrderByExpireTime(List<ServerData.Message> inList)
    {
        List<ServerData.Message> messageList = inList;

        //1. 해당 리스트로 정렬하기
        messageList.Sort((ServerData.Message a, ServerData.Message b) =>
                         {
            if (a.GetExpireTime() > b.GetExpireTime())
                return 1;
            else if (a.GetExpireTime() < b.GetExpireTime())
                return -1;
            return 0;
        });
        return inList;
    }
    #endregion

    #region GET
    public static List<ServerData.Message> GetAllMessage()
    {
        // A new list, so sorting it leaves the dictionary untouched; the message objects
        // themselves are shared.
        List<ServerData.Message> messageList = new List<ServerData.Message>(ServerModel.Instance.message_set.Values);
        return messageList;
    }


    #endregion


    /// <summary>
    /// Servermodel에 존재하는 Message들을 하나씩 Statics에 있는 메세지형태와 매칭시켜 
    /// 요청한 박스 타입(하트 / 그 외)에 해당하는 메세지만 리스트로 반환한다.
    /// </summary>
    public static List<ServerData.Message> GetMessageInBox(MessageBoxType inType)
    {
        List<ServerData.Message> messageList = new List<ServerData.Message>();

        foreach(ServerData.Message message in ServerModel.Instance.message_set.Values)
        {
            // Messages with an invalid type are skipped before the static message table is indexed
            // by m_type.
            if( !message.IsValidMessageType() ) continue;

            // Stores the static definition on the message object itself, so every holder of that
            // message sees it.
            message.staticData = Statics.Instance.message[message.m_type.IntValue()];
            // The Heart box takes heart messages; None and Gift both take all the others.
            if( inType == MessageBoxType.Heart) {
                if( message.IsHeartMessage() ) {
                    messageList.Add(message);
                }
            } else {
                if( !message.IsHeartMessage() ) {
                    messageList.Add(message);
                }
            }
        }

        return messageList;
    }
}
