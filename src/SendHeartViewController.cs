using UnityEngine;
using System.Collections.Generic;

public class SendHeartViewController : SYTARATableViewController
{
    //	Data
    #region Data
    protected int _currentIndex;
    protected int _numStage;
    #endregion


    //	Load cycle
    #region Load cycle
    protected override void Awake()
    {
        base.Awake();

        UpdateList();
    }
    #endregion


    //	public - 객체 제어
    #region public - 객체 제어
    /// <summary>
    /// 모두 전송 버튼을 눌러 모든 셀의 체크버튼이 체크와 언체크 사이를 토글할 때 셀들을 리프래시
    /// </summary>
    public void RefreshSelectAll()
    {
        // The keys are copied into a list first, so the dictionary is never enumerated directly
        // while cells refresh.
        List<int> enabledCellDicKeys = new List<int>(_enabledCellDic.Keys);

        for (int i = 0; i < enabledCellDicKeys.Count; i++)
        {
            var loopList = _enabledCellDic[enabledCellDicKeys[i]];

            for (int j = 0; j < loopList.Count; j++)
            {
                // Cells that are not SendHeartCell are skipped, so mixed cell types in a group are
                // tolerated.
                var loopCell = loopList[j] as SendHeartCell;
                if (loopCell == null) continue;

                loopCell.Refresh();
            }
        }
    }

    public void UpdateList()
    {
    }

    protected override void ResetCell(int majorIndex, int minorIndex, ref SYTARATableViewCell cell)
    {
    }
    #endregion
}
