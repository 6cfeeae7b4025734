/*
 * Builds invite-related views of the friend and reward data held by the server model and the
 * static tables. GetInviteFriends matches friends outside the app with their server friend records
 * and orders them for an invite list. GetAllRewardSorted orders the reward table by invite count,
 * and GetTodayInviteCount counts invites sent today. The class keeps no state of its own beyond
 * its single instance, so every call reads the shared singletons afresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InviteManager
{
    private static InviteManager _instance;
    /// <summary>
    /// Created on first access and reused afterwards.
    /// </summary>
    public static InviteManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new InviteManager();
            }
            return _instance;
        }
    }

    #region PUBLIC
    /// <summary>
    /// String keys exposed to other code; nothing in this class reads them.
    /// </summary>
    internal static string INTERVAL = "invite_friend_interval";
    internal static string CAMPAIGN_VERSION = "invite_campaign_version";
    internal static string DAILY_MAX = "invite_friend_daily_max";
    #endregion

    #region GET
    public List<ServerData.LineFriend> GetInviteFriends()
    {
        List<ServerData.LineFriend> canInviteFriend = new List<ServerData.LineFriend>();
        List<ServerData.LineFriend> alreadyInvitedFriend = new List<ServerData.LineFriend>();
        // Only friends who do not have the app are candidates, and each is matched to its server
        // record by provider key.
        foreach (SnsFriend noAppFriend in Sns.Instance.noAppFriends.Values)
        {
            ServerData.LineFriend friend = ServerModel.Instance.GetFriendWithProviderKey(noAppFriend.providerKey);
            // A friend is kept only if the server knows them, they have a platform id and they
            // have no user id yet.
            if (friend != null && friend.platform_id != null && friend.user_id.IsNullOrEmpty())
            {
                if (friend.IsAvailableInvite())
                {
                    canInviteFriend.Add(friend);
                }
                else
                {
                    alreadyInvitedFriend.Add(friend);
                }
            }
        }
        AldeLia.SYTARADebug.Log("[INVITE] CAN Invite list Friends Count: " + canInviteFriend.Count);
        // Previously invited friends go after the invitable ones, oldest send time first. The
        // result is invitable friends in dictionary order, then those invited longest ago.
        if (alreadyInvitedFriend.Count > 1)
        {
            alreadyInvitedFriend.Sort((ServerData.LineFriend x, ServerData.LineFriend y) =>
            {
                return x.GetInviteSendTime().CompareTo(y.GetInviteSendTime());
            });
        }
        if (alreadyInvitedFriend.Count > 0)
        {
            canInviteFriend.AddRange(alreadyInvitedFriend);
        }
        AldeLia.SYTARADebug.Log("[INVITE] Already Invited list Friends Count: " + alreadyInvitedFriend.Count);

        return canInviteFriend;
    }


    public List<ServerStatic.InviteReward> GetAllRewardSorted()
    {
        List<ServerStatic.InviteReward> rewards = new List<ServerStatic.InviteReward>(Statics.Instance.invite_reward.Values);
        // Ascending by invite_count, so counts 5, 1, 3 become 1, 3, 5. List.Sort is not stable, so
        // rewards with equal counts may come in any order.
        rewards.Sort((ServerStatic.InviteReward a, ServerStatic.InviteReward b) => {
            if(a.invite_count > b.invite_count)
                return 1;
            else if(a.invite_count < b.invite_count)
                return -1;
            return 0;
        });//rewardlist
        return rewards;
    }


    public int GetTodayInviteCount()
    {
        int count = 0;
        List<ServerData.LineFriend> inviteFriends = new List<ServerData.LineFriend>(ServerModel.Instance.line_friend_set.Values);
        for (int i = 0; i < inviteFriends.Count; i++)
        {
            // Counts friends whose invite send time falls on today under the Line time-zone
            // factor.
            if (inviteFriends[i].invite_snd_tm.IsNullOrEmpty()) continue;//not invited yet pass
            if (SyncTimeUtil.IsToday(inviteFriends[i].invite_snd_tm, SyncTimeUtil.TimeZoneFactor.Line))
            {
                count++; //Today's Invite
            }
        }
        return count;
    }
    #endregion
}
