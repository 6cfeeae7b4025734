/*
 * Fills a table view with item packages taken from a PopupItemShop, choosing the list by item
 * subtype and handing each row's package to an ItemShopCell.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Class : ItemShopListController
/// Desc  : 샵에 판매하는 아이템 리스트 컨트롤러 Class
///         ( 판매처에서 받은 정보를 셀에 넣어준다 )
/// Date  : 2016.11.14
/// </summary>

public class ItemShopListController : SYTARATableViewController
{
    #region Data
    protected int _currentIndex;

	PopupItemShop _shop;
    List<ServerStatic.ItemPackage> _itemList;
    ShopItemInfo.ItemSubType _itemType;
    #endregion

	public void UpdateList (ShopItemInfo.ItemSubType itemType, PopupItemShop inShop)
	{
		_shop = inShop;

		_itemType = itemType;

		switch(_itemType)
		{
		case ShopItemInfo.ItemSubType.PangHammer:
			_itemList =  _shop._itemListPangHammer;
			break;
		case ShopItemInfo.ItemSubType.Change: 
			_itemList = _shop._itemListShuffle;
			break;
		case ShopItemInfo.ItemSubType.Wave: 
			_itemList = _shop._itemListChange;
			break;
		case ShopItemInfo.ItemSubType.GoldHammer: 
			_itemList = _shop._itemListGoldHammer;
			break;
		}

		// A null list leaves the table's cell count and layout unchanged.
		if(_itemList == null) return;



        SetTotalCellCount(_itemList.Count);

        _currentIndex = 0;
        // Lays the cells out again from the first row.
        ArrangeCell(_currentIndex);
	}

    protected override void ResetCell (int majorIndex, int minorIndex, ref SYTARATableViewCell cell)
	{
        ItemShopCell currentCell = cell as ItemShopCell;
        // majorIndex is used directly as the list index, so cells must be ItemShopCell instances
        // within the count set above.
        currentCell.SetItem(_itemList[majorIndex], _itemType);
	}
}
