/*
 * Shows one shop item package in a table cell and buys it through ShopManager. SetItem stores the
 * package, picks its localized name by subtype and shows its price with a cash or coin icon. The
 * buy button, wired once in Awake, starts the purchase. On success, the cell announces it, records
 * coin spending and refreshes the resource display.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Class : ItemShopCell
/// Desc  : 샵에 판매하는 아이템의 Cell Class
/// Date  : 2016.11.14
/// </summary>

public class ItemShopCell : SYTARATableViewCell
{
    public Button BtnBuy;
    public GameObject btnCashIcon;
    public GameObject btnCoinIcon;
    public Text txtPrice;

    ServerStatic.ItemPackage _item = null;
    ELocale _itemName;

    protected override void Awake()
    {
        base.Awake();
        BtnBuy.onClick.AddListener(ConfirmPurchase);
    }

    public void SetItem(ServerStatic.ItemPackage item, ShopItemInfo.ItemSubType inItemType)
    {
        _item = item;
        // Both icons are hidden first so that at most one shows; a package with both prices shows
        // the cash price.
        btnCashIcon.SetActive(false);
        btnCoinIcon.SetActive(false);

        GameUserData user = GameUserData.it;

        // A subtype outside these four keeps the previous name.
        switch (inItemType)
        {
            case ShopItemInfo.ItemSubType.PangHammer:
                _itemName = ELocale.NAME_PANG_HAMMER;
                break;
            case ShopItemInfo.ItemSubType.Change:
                _itemName = ELocale.NAME_CHANGE;
                break;
            case ShopItemInfo.ItemSubType.Wave:
                _itemName = ELocale.NAME_MISSILE;
                break;
            case ShopItemInfo.ItemSubType.GoldHammer:
                _itemName = ELocale.NAME_GOLD_PANG_HAMMER;
                break;
        }
		
        if (item.cash > 0)
        {
            txtPrice.text = item.cash.ToString();
            btnCashIcon.SetActive(true);
        }
        else if (item.coin > 0)
        {
            txtPrice.text = item.coin.ToString();
            btnCoinIcon.SetActive(true);
        }
        else
        {
            // When neither price is set, the cell shows $0 with no icon.
            txtPrice.text = "$0";
        }
    }

    // 버튼 클릭했을 때 실행되는 부분
    #region 버튼 클릭
    void ConfirmPurchase()
    {
        ShopManager.ConfirmPurchaseNoAlert(_item, OnBuyPackage);
    }

    void OnBuyPackage(bool isSuccess)
    {
        if (isSuccess)
        {
            SoundManager.it.PlayVoice(SoundManager.VOICE_PLUSTURN_GO);

            MsgQueueManager.it.push(EMsgType.Purchase, string.Format("{0},{1}", _itemName.ToString().Locale(), _item.GetItemCount()));

            // Only coin purchases count toward the ResourceUse part-time mission, which receives
            // the coin price.
            if (!(_item.IsPurchaseWithCash()))
            {
                PartTimeManager.it.IncreasePartTimeCount(PartTimeManager.MissionType.ResourceUse, 1, _item.coin);
            }

            ResourceTopUI.Instance.Refresh();

			PopupItemShop shop = (PopupItemShop)PopupManager.it.GetPopup(typeof(PopupItemShop));

			if(shop != null)
			{
				// After a purchase, the item shop popup is closed only when it is showing gold
				// hammers.
				if(shop.itemType == ShopItemInfo.ItemSubType.GoldHammer)
				{
					shop.Exit(true);
				}
			}
        }
    }
    #endregion
}
