/*
 * Feeds the special attendance reward list into the table view. UpdateList stores the item id
 * strings, sets the cell count and centers the view on the index equal to the attended count.
 * ResetCell gives each recycled cell the popup and its day's data.
 */
using UnityEngine;
using System.Collections.Generic;
using AldeLia;

public class AttendSpecialListController : SYTARATableViewController
{
	private List<string> _rewards;

	public PopupAttendSpecial popup;

	public void UpdateList(List<string> inRewards) {
		_rewards = inRewards;
        SetTotalCellCount(_rewards.Count);
		int today = ServerModel.Instance.line_special_attend.times.IntValue();
		ArrangeCell(today, SYTARATableViewController.ERangeAnchor.CENTER);
	}

	protected override void ResetCell(int majorIndex, int minorIndex, ref SYTARATableViewCell inCell)
	{
		// Cells may be reset before UpdateList has stored the list; they are left unchanged then.
		if (_rewards == null) {
			return;
		}
		
		AttendSpecialCell custom = inCell as AttendSpecialCell;
		custom.popup = popup;
		custom.Refresh(_rewards[majorIndex], majorIndex, _rewards.Count == (majorIndex + 1));
	}
}
