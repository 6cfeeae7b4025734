/*
 * Feeds a list of notices to the table view. UpdateList stores the list, sets the cell count and
 * arranges from the first row. ResetCell fills each reused cell from the entry at its majorIndex.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AldeLia;

public class EventNoticeList : SYTARATableViewController
{
    List<ServerStatic.LineGameNotice> _listData;

    public void UpdateList(List<ServerStatic.LineGameNotice> inList)
    {
        _listData = inList;
        SYTARADebug.Log(string.Format("셀을 {0}개 생성 ", inList.Count.ToString()));
        SetTotalCellCount(inList.Count);
        ArrangeCell(0);
    }

    #region SYTARATableViewController Virtual Functions
    protected override void ResetCell(int majorIndex, int minorIndex, ref SYTARATableViewCell inCell)
    {
        EventNoticeCell tempCell = inCell as EventNoticeCell;
        tempCell.Refresh(_listData[majorIndex]);
    }
    #endregion
}
