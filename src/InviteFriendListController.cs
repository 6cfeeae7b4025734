/*
 * Feeds the invite grid from InviteManager.GetInviteFriends and binds each grid slot to an
 * InviteFriendCell.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Timers;
using Growthy;
using System;
using AldeLia;
using System.Collections.Generic;

public class InviteFriendListController : SYTARATableViewController
{
    public InviteRewardController rewardController;

    List<ServerData.LineFriend> _friends;
    public InviteView view;

    public void UpdateList()
    {
        _friends = InviteManager.Instance.GetInviteFriends();

        SetTotalCellCount(_friends.Count);
        ArrangeCell();

        if (!Sns.Instance.isGuest)
        {
            view.noFriends.SetActive((_friends.Count == 0));
        }

        SYTARADebug.Log(string.Format("셀을 {0}개 생성 ", _friends.Count));
    }

    protected override void ResetCell(int majorIndex, int minorIndex, ref SYTARATableViewCell inCell)
    {
        // Cells can be reset before UpdateList has loaded _friends; in that case they are left as
        // they are.
        if (_friends == null)
        {
            return;
        }

        InviteFriendCell iCell = inCell as InviteFriendCell;
        // The grid has three cells per row, so row 2, column 1 maps to index 2*3 + 1 = 7.
        iCell.friendData = _friends[majorIndex*3 + minorIndex];
        iCell.controller = this;
        iCell.Refresh();
    }
}
