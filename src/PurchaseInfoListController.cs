/*
 * Builds a table of the user's paid and free balances. Start goes through every ITEMS value and
 * keeps those for which GetItem returns data. It then sets the cell count, arranges cells from the
 * first one and reloads. ResetCell fills each row from that list and hides the divider on the last
 * row.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PurchaseInfoListController : SYTARATableViewController
{
    enum ITEMS
    {
        NONE = 0,
        CASH = 1,
        COIN = 2,
        HEART = 3,
        HAMER = 4,
        CHANGE = 5,
        WAVE = 6,
        GOLD_HAMMER = 7,
        PLUS_MOVES = 8,
        EASY_MODE = 9,
        SCORE_HUNTER = 10,
        GOLD_RUSH = 11
    }

    private List<PurchaseInfoData> _itemInfos;

	void Start ()
    {
        _itemInfos = getData();
        SetTotalCellCount(_itemInfos.Count);
        ArrangeCell(0, ERangeAnchor.FRONT, 0f, false);
        Reload();
	}

    protected override void ResetCell(int majorIndex, int minorIndex, ref SYTARATableViewCell cell)
    {
        PurchaseInfoCell target = cell as PurchaseInfoCell;
        // The line is hidden only on the last row, e.g. with 2 rows only index 1.
        target.Refresh(_itemInfos[majorIndex], (majorIndex == _itemInfos.Count - 1) ? true : false);
    }

    private List<PurchaseInfoData> getData()
    {
        List<PurchaseInfoData> ret = new List<PurchaseInfoData>();

        PurchaseInfoData temp = null;
        foreach (ITEMS item in Enum.GetValues(typeof(ITEMS)))
        {
            temp = GetItem(item);
            
            if (temp != null)
                ret.Add(temp);
        }
        return ret;
    }

    private PurchaseInfoData GetItem(ITEMS inItem)
    {
        PurchaseInfoData ret = null;

        // Only CASH and COIN produce a row; every other value returns null and getData skips it,
        // so the list holds two entries.
        switch (inItem)
        {
            case ITEMS.CASH:
                // The free count adds both free sources; the item_ids string is later passed to
                // the sprite lookup in PurchaseInfoCell.
                ret = GetInfo(ELocale.NAME_CASH, GameUserData.it.GetPayCash(), GameUserData.it.GetFreeCash() + GameUserData.it.GetCPFreeCash(), "1:0:0");
                break;
            case ITEMS.COIN:
                ret = GetInfo(ELocale.NAME_COIN, GameUserData.it.GetPayCoin(), GameUserData.it.GetFreeCoin() + GameUserData.it.GetCPFreeCoin(), "2:0:0");
                break;
        }
        return ret;
    }

    private PurchaseInfoData GetInfo(ELocale inLocale, long inPay, long inFree, string inItem_ids)
    {
        PurchaseInfoData ret = new PurchaseInfoData();
        ret.label = inLocale.ToString().Locale();
        ret.payCount = inPay.ToString();
        ret.freeCount = inFree.ToString();
        ret.item_ids = inItem_ids;
        return ret;
    }
}
