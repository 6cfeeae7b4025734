/*
 * Builds the ranking table for the selected stage. UpdateList fetches the ranking with dummies,
 * sets the cell count and centers the user's row. ResetCell fetches the list again for the stored
 * stage to fill each row.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankingView : SYTARABehaviour
{
	public RankingViewController controller;
}

public class RankingViewController : SYTARATableViewController
{
	protected int _currentIndex;
	protected int _numStage;

	public void UpdateList()
	{
		List<ServerData.FriendScore> list = StageRankingManager.it.GetRankingDataWithDummyAtStage(GameState.selectStage, GameState.isEventStage);

	    _numStage = GameState.selectStage;
	    int cellCount = list.Count;
		SetTotalCellCount(cellCount);
		_currentIndex = 0;
		GameUserData data = GameUserData.it;
		bool found = false;
		for (int i = 0; i < list.Count; i++)
		{
			// The first row whose user_id parses to the user's ID is centered; with no match, row
			// 0 is used.
			if (int.Parse(list[i].user_id) == data.userID)
			{
				_currentIndex = i;
				found = true;
			}
			if (found)
			{
				break;
			}
		}
		ArrangeCell(_currentIndex, ERangeAnchor.CENTER);
	}

	protected override void ResetCell(int majorIndex, int minorIndex, ref SYTARATableViewCell inCell)
	{
		List<ServerData.FriendScore> list = StageRankingManager.it.GetRankingDataWithDummyAtStage(_numStage, GameState.isEventStage);

		RankingCell target = inCell as RankingCell;
		target.Refresh(list[majorIndex], majorIndex);
	}
}
