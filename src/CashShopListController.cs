/*
 * Feeds cash shop entries into a recycled table view. Each UpdateList overload stores one list and
 * its category. OnUpdateList then resizes the view, sets the cell count, arranges from the first
 * cell and reloads. ResetCell later binds each visible cell to the entry at its index and calls
 * the matching Refresh.
 */
using System.Collections.Generic;
using UnityEngine;
using AldeLia;

public class CashShopListController : SYTARATableViewController 
{
    public PopupCashShop shop;
    private List<ServerStatic.ItemPackage> _itemPackageList;
    private List<ServerStatic.Payment> _itemPaymentList;
    private ShopItemInfo.PKGShopCategory _pkgCategory;
    private ShopItemInfo.PMTShopCategory _pmtCategory;

    public void Resize(bool isPolicyShowing)
    {
        SYTARADebug.Log("resize");
        // The height is 360 when the policy area is shown and 423 otherwise; the width is kept
        // from _rectTransform.
        float tempY = isPolicyShowing ? 360 : 423;
        gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(_rectTransform.sizeDelta.x, tempY);
    }

    /// <summary>
    /// ItemPackageList(해외 상점)에 대한 업데이트 작업을 진행함.
    /// </summary>
    public void UpdateList(List<ServerStatic.ItemPackage> inList, ShopItemInfo.PKGShopCategory inCategory,PopupCashShop inShop)
    {
        _itemPackageList = inList;
        _pkgCategory = inCategory;
        OnUpdateList(inList.Count, inShop);
    }

    /// <summary>
    /// ItemPaymentList(실시간 상점)에 대한 업데이트 작업을 진행함.
    /// </summary>
    public void UpdateList(List<ServerStatic.Payment> inList, ShopItemInfo.PMTShopCategory inCategory,PopupCashShop inShop)
    {
        _itemPaymentList = inList;
        _pmtCategory = inCategory;
        OnUpdateList(inList.Count, inShop);
    }

    private void OnUpdateList(int numCell ,PopupCashShop inShop)
    {
        Resize(inShop.IsPolicyShowing());
        // Stored before Reload so that ResetCell can hand the shop to every cell it binds.
        shop = inShop;
        SetTotalCellCount(numCell);
        //화면을 맨 앞에서 부터 배치하겠습니다.
        ArrangeCell(0, ERangeAnchor.FRONT);
        Reload();
    }

    protected override void ResetCell(int majorIndex, int minorIndex, ref SYTARATableViewCell cell)
    {
        CashShopItemCell tempItemCell = cell as CashShopItemCell;
        tempItemCell.shop = shop;
        // Both fields are cleared first so a recycled cell does not keep an entry of the other
        // type, which would steer ConfirmPurchase.
        tempItemCell.itemPayment = null;
        tempItemCell.itemPackage = null;

        // The payment list is checked first, so it wins when both lists have been assigned.
        // majorIndex must be within the list's bounds.
        if (_itemPaymentList != null)
        {
            tempItemCell.itemPayment = _itemPaymentList[majorIndex];
            tempItemCell.Refresh(_pmtCategory);
        }
        else if (_itemPackageList != null)
        {
            tempItemCell.itemPackage = _itemPackageList[majorIndex];
            tempItemCell.Refresh(_pkgCategory);
        }
    }
}
