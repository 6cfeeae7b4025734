/*
 * Holds the friend list behind the heart-messaging table and binds each row to a FriendViewCell
 * through ResetCell. UpdateList loads friends from ServerModel, sizes the table and sorts them by
 * the heart time field for the current mode; every sort ends with Reload.
 */
using UnityEngine;
using Growthy;
using System.Collections.Generic;
using System;
using System.Linq;
using AldeLia;

 
public class FriendViewController : SYTARATableViewController
{
 
    List<ServerData.LineFriend> _appFriend;
    public FriendView view;
 
    public void UpdateList(List<ServerData.LineFriend> inList = null)
    {
        if (inList == null)
        {
            // A new list is built from the dictionary's values, so sorting and replacing it leaves
            // the model's dictionary alone.
            _appFriend = new List<ServerData.LineFriend>(ServerModel.Instance.friend_set_by_user_id.Values);
        }
        SYTARADebug.Log(string.Format("셀을 {0}개 생성 ", _appFriend.Count.ToString()));
        SetTotalCellCount(_appFriend.Count);
        ArrangeCell();
        if (!Sns.Instance.isGuest)
        {
            // Guests leave the no-friends notice as it is.
            view.noFriends.SetActive((_appFriend.Count == 0));
        }

        if (_appFriend.Count > 0)
        {
            ReorderFriendsWithHeartMessageTime(view.isRequest);
        }
    }

    public string GetRandomFriendName()
    {
        if (_appFriend != null && _appFriend.Count > 0)
        {
            if (_appFriend.Count == 1)
                return _appFriend[0].GetUserName(false);
            else
            {
                // Random.Range with int arguments excludes the upper bound, so idx is always a
                // valid index.
                int idx = UnityEngine.Random.Range(0, _appFriend.Count);
                return _appFriend[idx].GetUserName(false);
            }
        }
        // Null when no list is loaded or the list is empty.
        return null;
    }

    protected override void ResetCell(int majorIndex, int minorIndex, ref SYTARATableViewCell inCell)
    {
        FriendViewCell fCell = inCell as FriendViewCell;
        // There is one cell per row, so majorIndex is the list index itself.
        fCell.friend = _appFriend[majorIndex];
        fCell.controller = this;
        fCell.Refresh();
    }

    public void ReorderFriendsWithHeartMessageTime(bool isRequest)
    {
        if (isRequest)
        {
            // Sorts ascending on the stored string field, so the order is by string comparison,
            // not by numeric value.
            _appFriend = _appFriend.OrderBy(x => x.heart_req_tm).ToList();
        }
        else
        {
            _appFriend = _appFriend.OrderBy(x => x.heart_snd_tm).ToList();
        }

        Reload();
    }
}
