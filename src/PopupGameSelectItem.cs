/*
 * An in-game popup that lets the player either spend an owned power-up or buy one and apply it at
 * once. PrevOpen reads the item package and the GameController from the popup parameters. It then
 * shows the matching icon, picks Buy or Use from the item's GameState count, and displays the
 * player's cash. Both buttons lead to OnBuy, which goes to the shop purchase flow when the count
 * is zero or less and to the controller's use call otherwise. A successful use or purchase runs
 * OnCompleteUseItem to start the item effect and record flags in _param, and then the popup exits.
 */
using System.Collections;
using Growthy;
using UnityEngine;
using UnityEngine.UI;

[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupGameSelectItem")]
public class PopupGameSelectItem : BasePopup
{
	private const int MAX_COUNT = 9999;

	[SerializeField]
	private Text txtBuy;

	[SerializeField]
	private Text txtUse;

	[SerializeField]
	private Text txtPrice;

	[SerializeField]
	private Text txtGem;

	[SerializeField]
	private Text txtItemName;

	[SerializeField]
	private Text txtItemDescription;

	[SerializeField]
	private Text txtPeri;

	[SerializeField]
	private Button btnBuy;

	[SerializeField]
	private Button btnUse;

	[SerializeField]
	private Button btnExit;

	[SerializeField]
	private GameObject imgPlus;

	[SerializeField]
	private GameObject imgSale;

	[SerializeField]
	private GameObject itemChange;

	[SerializeField]
	private GameObject itemShuffle;

	[SerializeField]
	private GameObject itemPangHammer;

	[SerializeField]
	private GameObject itemGoldHammer;

	private GameController controller;

	private ServerStatic.ItemPackage currentItem;

	protected override void Initialize()
	{
		btnBuy.onClick.AddListener(OnBuy);
		// The Use button shares the Buy handler because OnBuy picks the action from the current
		// count, not from which button was pressed.
		btnUse.onClick.AddListener(OnBuy);
		btnExit.onClick.AddListener(OnExit);
	}

	private void OnBuy()
	{
		if (currentItem == null)
		{
			return;
		}
		long itemCount = GetItemCount();
		// Unknown subtypes report a count of 0 here, so they always take the purchase path.
		if (itemCount <= 0)
		{
			OnPurchaseItem();
		}
		else
		{
			OnUseItem(false);
		}
	}

	private void SetButtonEnable(bool value)
	{
		btnBuy.interactable = value;
		btnExit.interactable = value;
		btnUse.interactable = value;
	}

	private void OnUseItem(bool isOnPurchase)
	{
		if (currentItem == null)
		{
			return;
		}
		// All three buttons stay disabled until the asynchronous use result arrives, so a second
		// tap cannot start a second use.
		SetButtonEnable(false);
		// Play is paused while the request is pending; only the failure popup's callback sets it
		// back to true.
		controller.play = false;
		ShopItemInfo.ItemSubType subType = (ShopItemInfo.ItemSubType)currentItem.GetItemSubType();
		controller.UseItem(subType, delegate(bool isSuccess)
		{
			if (!isSuccess)
			{
				ShowUseFailPopup();
			}
			else
			{
				DecreaseItemCount();
				OnCompleteUseItem();
			}
			// Exit runs on both outcomes, after either the failure alert or the item effect.
			Exit(true);
		});
	}

	private void OnCompleteUseItem(bool purchase = false)
	{
		// The same activation runs for a used item and for a freshly bought one, so the
		// owned-count refresh and sync happen in both cases.
		controller.findPossibleBlock = false;
		controller.RefreshItemCount();
		controller.SyncItemCount();
		switch ((ShopItemInfo.ItemSubType)currentItem.GetItemSubType())
		{
		case ShopItemInfo.ItemSubType.Change:
			controller.OnUseChangeItem();
			GameState.SetActiveItem(ActiveItemType.CHANGE);
			Indicator.Instance.ShowItemUseIndicator(ELocale.MSG_USE_ITEM_CHANGE.ToString().Locale());
			break;
		case ShopItemInfo.ItemSubType.Wave:
			controller.OnUseWaveItem();
			GameState.SetActiveItem(ActiveItemType.WAVE);
			Indicator.Instance.ShowItemUseIndicator(ELocale.MSG_USE_ITEM_MISSILE.ToString().Locale());
			break;
		case ShopItemInfo.ItemSubType.PangHammer:
			controller.OnUseHammerItem(ActiveItemType.PANGHAMMER);
			GameState.SetActiveItem(ActiveItemType.PANGHAMMER);
			Indicator.Instance.ShowItemUseIndicator(ELocale.MSG_USE_ITEM_HAMMER.ToString().Locale());
			break;
		case ShopItemInfo.ItemSubType.GoldHammer:
			controller.OnUseHammerItem(ActiveItemType.GOLDHAMMER);
			GameState.SetActiveItem(ActiveItemType.GOLDHAMMER);
			Indicator.Instance.ShowItemUseIndicator(ELocale.MSG_USE_ITEM_GOLD_HAMMER.ToString().Locale());
			break;
		}
		// Only the purchase path sends this log; the use path passes the default false.
		if (purchase)
		{
			controller.SendItemLog((ShopItemInfo.ItemSubType)currentItem.GetItemSubType());
		}
		// Hashtable.Add throws if a key already exists, so this method must run at most once for a
		// given parameter table.
		_param.Add("useItem", true);
		_param.Add("isPurchaseItem", true);
	}

	private void OnPurchaseItem()
	{
		// Both callbacks are handed to the shop: OnCompletePurchase gets the result, and
		// OnCloseCashShop runs when the cash shop closes so the cash label can be redrawn.
		ShopManager.ConfirmPurchase(currentItem, OnCompletePurchase, OnCloseCashShop, true);
	}

	private void OnCompletePurchase(bool isSuccess)
	{
		if (isSuccess)
		{
			GameUserData.it.SendUseMoneyLog(MoneyLog.TAG.FC, MoneyLog.EMrsn.U_BUY_ITEM, currentItem.line_item_id, true);
			ItemLogHelper.BuyItemLog(currentItem.GetItemSubType(), 1);
			// A bought item is applied straight away without calling DecreaseItemCount, so it
			// never adds to the stored count.
			OnCompleteUseItem(true);
			Exit(true);
		}
		else
		{
			PopupManager.it.Alert(ELocale.MSG_EXCHANGE_CANCEL.ToString().Locale(), PopupType.SystemPopup);
		}
	}

	private void OnCloseCashShop(Hashtable data)
	{
		RefreshPeriCount();
	}

	private void ShowUseFailPopup()
	{
		PopupManager.it.Alert(ELocale.ERR_ITEM_FAILED.ToString().Locale(), delegate(Hashtable hash)
		{
			// Play resumes only after the player dismisses the error alert.
			controller.play = true;
			OnExit();
		}, PopupType.SystemPopup);
	}

	private void DecreaseItemCount()
	{
		// Subtypes outside the four handled cases leave every count unchanged.
		switch ((ShopItemInfo.ItemSubType)currentItem.GetItemSubType())
		{
		case ShopItemInfo.ItemSubType.Change:
			GameState.changeItemCount--;
			break;
		case ShopItemInfo.ItemSubType.Wave:
			GameState.waveItemCount--;
			break;
		case ShopItemInfo.ItemSubType.PangHammer:
			GameState.pangHammerItemCount--;
			break;
		case ShopItemInfo.ItemSubType.GoldHammer:
			GameState.goldPangHammerItemCount--;
			break;
		}
	}

	private long GetItemCount()
	{
		if (currentItem == null)
		{
			return 0L;
		}
		long result = 0L;
		switch ((ShopItemInfo.ItemSubType)currentItem.GetItemSubType())
		{
		case ShopItemInfo.ItemSubType.Change:
			result = GameState.changeItemCount;
			break;
		case ShopItemInfo.ItemSubType.Wave:
			result = GameState.waveItemCount;
			break;
		case ShopItemInfo.ItemSubType.PangHammer:
			result = GameState.pangHammerItemCount;
			break;
		case ShopItemInfo.ItemSubType.GoldHammer:
			result = GameState.goldPangHammerItemCount;
			break;
		}
		return result;
	}

	private void OnExit()
	{
		Exit(true);
	}

	private void Localize()
	{
		txtBuy.text = ELocale.BTN_BUY.ToString().Locale();
		txtGem.text = ELocale.DESC_MY_GEM.ToString().Locale();
		txtUse.text = ELocale.BTN_USE_PASSIVE.ToString().Locale();
		// The price is shown as the raw cash number, without localisation.
		txtPrice.text = currentItem.cash.ToString();
		switch ((ShopItemInfo.ItemSubType)currentItem.GetItemSubType())
		{
		case ShopItemInfo.ItemSubType.Change:
			txtItemName.text = ELocale.NAME_CHANGE.ToString().Locale();
			txtItemDescription.text = ELocale.DESC_ITEM_CHANGE.ToString().Locale();
			break;
		case ShopItemInfo.ItemSubType.Wave:
			txtItemName.text = ELocale.NAME_MISSILE.ToString().Locale();
			txtItemDescription.text = ELocale.DESC_ITEM_MISSILE.ToString().Locale();
			break;
		case ShopItemInfo.ItemSubType.PangHammer:
			txtItemName.text = ELocale.NAME_PANG_HAMMER.ToString().Locale();
			txtItemDescription.text = ELocale.DESC_ITEM_PANG_HAMMER.ToString().Locale();
			break;
		case ShopItemInfo.ItemSubType.GoldHammer:
			txtItemName.text = ELocale.NAME_GOLD_PANG_HAMMER.ToString().Locale();
			txtItemDescription.text = ELocale.DESC_ITEM_GOLD_PANG_HAMMER.ToString().Locale();
			break;
		}
	}

	private void RefreshPeriCount()
	{
		GameUserData it = GameUserData.it;
		if (it == null)
		{
			return;
		}
		long cash = it.GetCash();
		// With cash of 12000, the plus image is shown, the label moves to x 66 and its text is
		// left as it was. With cash of 500, the label reads "500", the plus image is hidden and
		// the label sits at x 78.
		if (cash >= 9999)
		{
			imgPlus.gameObject.SetActive(true);
			txtPeri.transform.localPosition = new Vector3(66f, -150f);
		}
		else
		{
			txtPeri.text = cash.ToString();
			imgPlus.gameObject.SetActive(false);
			txtPeri.transform.localPosition = new Vector3(78f, -150f);
		}
	}

	protected override void PrevOpen()
	{
		base.PrevOpen();
		imgPlus.gameObject.SetActive(false);
		imgSale.gameObject.SetActive(false);
		// These casts require _param to hold "item" and "controller" entries of these types before
		// the popup opens.
		currentItem = (ServerStatic.ItemPackage)_param["item"];
		controller = (GameController)_param["controller"];
		if (currentItem == null)
		{
			// With no item, the icons and buttons keep whatever state they had, apart from the
			// plus and sale images hidden above.
			return;
		}
		Localize();
		// Icons are cleared first so that only the one chosen by the switch below is visible.
		HideAllItem();
		imgSale.gameObject.SetActive(currentItem.sale);
		long num = 0L;
		switch ((ShopItemInfo.ItemSubType)currentItem.GetItemSubType())
		{
		case ShopItemInfo.ItemSubType.Change:
			num = GameState.changeItemCount;
			itemChange.gameObject.SetActive(true);
			break;
		case ShopItemInfo.ItemSubType.Wave:
			num = GameState.waveItemCount;
			itemShuffle.gameObject.SetActive(true);
			break;
		case ShopItemInfo.ItemSubType.PangHammer:
			num = GameState.pangHammerItemCount;
			itemPangHammer.gameObject.SetActive(true);
			break;
		case ShopItemInfo.ItemSubType.GoldHammer:
			num = GameState.goldPangHammerItemCount;
			itemGoldHammer.gameObject.SetActive(true);
			break;
		}
		// For example, a count of 3 shows only Use and a count of 0 shows only Buy, the same test
		// OnBuy applies when either is tapped.
		bool active = num > 0;
		btnUse.gameObject.SetActive(active);
		btnBuy.gameObject.SetActive(!active);
		RefreshPeriCount();
	}

	private void HideAllItem()
	{
		itemChange.gameObject.SetActive(false);
		itemShuffle.gameObject.SetActive(false);
		itemPangHammer.gameObject.SetActive(false);
		itemGoldHammer.gameObject.SetActive(false);
	}
}
