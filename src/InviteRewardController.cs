/*
 * Shows the user's total invites and today's invites against the daily cap, and claims invite
 * rewards one at a time. CheckCanGetReward takes the first entry from GetAllRewardSorted whose
 * required count is reached and whose id is not in the server's received list, then asks the
 * server to claim it. On success a check mark plays on the matching cell, an alert follows, and
 * closing the alert runs the check again, so each reachable tier is claimed in turn. When nothing
 * is left to claim, every cell is marked received or not. SetReward fills the greeting and the
 * cells when the view first opens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AldeLia;
using UnityEngine;
using UnityEngine.UI;

public class InviteRewardController : UIBehaviour
{
    public InviteRewardCell[] allReward;

    public Text inviteCount;
    public Text txtTodayInvite;
    public Text txtGreeting;
    public GameObject checkAnim;

    /// <summary>
    /// Set true while the check-mark coroutine waits, and cleared once the alert is raised; no code
    /// in this class reads it.
    /// </summary>
    public bool isAnimateCheckMark = false;

    public void CheckCanGetReward()
    {
        RefreshGauge();

        // Received ids are converted to int so they can be matched against rewardDatas[i].id
        // below.
        List<int> myReceivedReward = new List<int>();
        for (int i = 0; i < ServerModel.Instance.invite_reward_id_list.Count; i++)
        {
            SYTARADebug.Log("[INVITE] Received reward id: " + ServerModel.Instance.invite_reward_id_list[i].id);
            myReceivedReward.Add(ServerModel.Instance.invite_reward_id_list[i].id.IntValue());
        }

        List<ServerStatic.InviteReward> rewardDatas = InviteManager.Instance.GetAllRewardSorted();

        // Stays -1 when no tier can be claimed. The loop stops at the first match, so with tiers
        // needing 1, 3 and 5 invites, 4 invites and only the first tier received, index 1 is
        // chosen and the 5-invite tier is never reached.
        int shouldGetRewardCellIndex = -1;
        int myInviteCount = ServerModel.Instance.user_data.GetInviteCount();
        for (int i = 0; i < rewardDatas.Count; i++)
        {
            if (myInviteCount >= rewardDatas[i].invite_count && !myReceivedReward.Contains(rewardDatas[i].id))
            {
                SYTARADebug.Log("[INVITE] Should reward index: " + i);
                shouldGetRewardCellIndex = i;
                break;
            }
        }

        if (shouldGetRewardCellIndex >= 0)
        {
             // The loading overlay stays up until the server callback hides it, whether the claim
             // succeeds or not.
             PopupManager.it.SetLoadingVisible(true);

             SYTARADebug.Log("[INVITE] Claim reward id: " + rewardDatas[shouldGetRewardCellIndex].id);
             // The lambda captures the index and the list, so the animation plays on allReward at
             // that same position; cells and sorted rewards must line up by index. On failure
             // nothing else happens.
             Server.Instance.lineReward_invite_campaign((bool isSuccess) =>
             {
                 PopupManager.it.SetLoadingVisible(false);
                    if (isSuccess)
                    {
                        StartCoroutine(StartRewardAnimation(shouldGetRewardCellIndex, rewardDatas[shouldGetRewardCellIndex])); 
                    }
                }, rewardDatas[shouldGetRewardCellIndex].id);

        }
        else
        {
            SYTARADebug.Log("No invite reward for now...");
            // Cells are refreshed only on this branch, so after a chain of claims the checks
            // update once no claimable tier remains.
            RefreshRewardChecked(myReceivedReward);
        }
    }

    /// <summary>
    /// Parents a check-mark instance under the chosen cell's reward image, waits two seconds, then
    /// raises the completion alert.
    /// </summary>
    IEnumerator StartRewardAnimation(int idx, ServerStatic.InviteReward inReward)
    {
        isAnimateCheckMark = true;
        GameObject gameObj = Instantiate(checkAnim);

        // Passing false keeps the prefab's local position and scale under the new parent.
        gameObj.transform.SetParent(allReward[idx].rewardImage.transform, false);

        Animator check = gameObj.GetComponent(typeof(Animator)) as Animator;
        yield return new WaitForSeconds(2f);

        OnCompleteAnimation(inReward);
        gameObj.transform.parent = null;
    }

    
    void OnCompleteAnimation(ServerStatic.InviteReward inReward)
    {
        // The message is formatted with the tier's invite count. OnCompleteGetReward runs when the
        // alert closes and loops back into CheckCanGetReward.
        PopupManager.it.Alert(ELocale.DESC_GET_INVITE_REWARD.ToString().Locale(inReward.invite_count), OnCompleteGetReward, PopupType.SystemPopup);
        isAnimateCheckMark = false;
    }

    void OnCompleteGetReward(Hashtable data)
    {
        CheckCanGetReward();
    }
    
    public void SetReward()
    {
        string bigReward = ELocale.ETC_BIG_REWARD.ToString().Locale().SetTextColor("ECE740FF");
        string friendInvite = ELocale.ETC_FRIEND_INVITE.ToString().Locale().SetTextColor("ECE740FF");
        object[] param = { friendInvite, bigReward };
        // The localized template receives the highlighted friend-invite phrase first and the
        // big-reward phrase second.
        txtGreeting.text = string.Format(ELocale.DESC_INVITE_GREETING.ToString().Locale(param));

        // 내가 받은 인벤 리워드
        List<int> myReward = new List<int>(ServerModel.Instance.invite_reward_id_list.Count);
        for (int i = 0; i < ServerModel.Instance.invite_reward_id_list.Count; i++)
        {
            myReward.Add(ServerModel.Instance.invite_reward_id_list[i].id.IntValue());
        }

        RefreshGauge( true );
        RefreshRewardChecked(myReward);
    }

    /// <summary>
    /// Pairs cell i with the i-th sorted reward, and only the last cell gets true as the third
    /// argument. The reward list must hold at least as many entries as allReward.
    /// </summary>
    void RefreshRewardChecked(List<int> myReward)
    {
        List<ServerStatic.InviteReward> rewardDatas = InviteManager.Instance.GetAllRewardSorted();
        for (int i = 0; i < allReward.Length; i++)
        {
            allReward[i].SetRewardCell(rewardDatas[i].item_ids, rewardDatas[i].invite_count, (i + 1) == allReward.Length);
            allReward[i].SetGetReward(myReward.Contains(rewardDatas[i].id));
        }
    }

    void RefreshGauge( bool isInitialize = false )
    {
        int InvitedCount = ServerModel.Instance.user_data.GetInviteCount();
        // The daily cap comes from the system table under InviteManager.DAILY_MAX and is shown as
        // "today / max".
        int inviteMaxCount = Statics.Instance.systems[InviteManager.DAILY_MAX].intValue;
        txtTodayInvite.text = string.Format("{0} : <color=#D9A547FF>{1} / {2}</color>", ELocale.DESC_INVITE_TODAY.ToString().Locale(), InviteManager.Instance.GetTodayInviteCount(), inviteMaxCount);

        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        // Total invites, followed by the localized unit for persons.
        builder.AppendFormat("{0} : <color=#FFDC4CFF>{1}{2}</color>", 
            ELocale.DESC_INVITE_COUNT.ToString().Locale(),
            InvitedCount,
            ELocale.COMM_PERSONS.ToString().Locale());
        inviteCount.text = builder.ToString();
    }
}
