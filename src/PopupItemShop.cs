/*
 * Shows a three-tier shop for one item kind and buys the tier the player taps. The caller passes a
 * "type" and, except for GoldHammer, a "root" PopupGameStart through _param. PrevOpen reads these
 * values and splits every static item package into per-kind lists. It then shows the matching item
 * visual and fills three price and count labels. Each purchase button takes index 0, 1 or 2 from
 * the list for the current itemType into _currentItemPackage and hands it to
 * ShopManager.ConfirmPurchaseNoAlert. OnBuyPackage reads that same field when the result arrives,
 * so it reports whichever package was selected last.
 */
using Growthy;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AldeLia;

[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupItemShop")]
public class PopupItemShop : BasePopup
{
     
    [SerializeField] private Text title = null;
    //팝업 아이템 프리팹들
    [SerializeField] private GameObject itemPangHammer = null;
    /// <summary>
    /// itemShuffle is the visual shown for the Wave subtype. Initialize hides all four item
    /// visuals, and PrevOpen turns on only the one that matches itemType.
    /// </summary>
    [SerializeField] private GameObject itemShuffle = null;
    [SerializeField] private GameObject itemChange = null;
    [SerializeField] private GameObject itemGoldHammer = null;

    [SerializeField] private Button btnClose = null;
    /// <summary>
    /// Button N buys the package at index N-1 of the list chosen by itemType.
    /// </summary>
    [SerializeField] private Button btnPurchase1 = null;
    [SerializeField] private Button btnPurchase2 = null;
    [SerializeField] private Button btnPurchase3 = null;

    [SerializeField] private Text txtDescPangHammer = null;
    [SerializeField] private Text txtDescShuffle = null;
    [SerializeField] private Text txtDescChange = null;
    [SerializeField] private Text txtDescGoldHammer = null;
    /// <summary>
    /// These value and price texts are shared by all four kinds. They show each tier's item count
    /// and the package's cash field for tiers 1 to 3.
    /// </summary>
    [SerializeField] private Text txtItemValue1 = null;
    [SerializeField] private Text txtItemValue2 = null;
    [SerializeField] private Text txtItemValue3 = null;
    [SerializeField] private Text txtItemPrice1 = null;
    [SerializeField] private Text txtItemPrice2 = null;
    [SerializeField] private Text txtItemPrice3 = null;

    /// <summary>
    /// Chooses which per-kind list the labels and purchase buttons use. It is PangHammer until
    /// PrevOpen overwrites it from _param["type"].
    /// </summary>
    public ShopItemInfo.ItemSubType itemType = ShopItemInfo.ItemSubType.PangHammer;

    /// <summary>
    /// These lists are rebuilt on every PrevOpen. The order returned by
    /// ShopItemInfo.GetSubItemsInList decides which package is tier 1, 2 or 3.
    /// </summary>
    public List<ServerStatic.ItemPackage> _itemListPangHammer;
    public List<ServerStatic.ItemPackage> _itemListShuffle;
    public List<ServerStatic.ItemPackage> _itemListChange;
    public List<ServerStatic.ItemPackage> _itemListGoldHammer;

    private PopupGameStart _controller;
    private ItemShopListController _listContoller;
    /// <summary>
    /// Holds the package picked by the last purchase button. OnBuyPackage reads it for logs and
    /// messages once the purchase completes.
    /// </summary>
    private ServerStatic.ItemPackage _currentItemPackage = null;

    /// <summary>
    /// Wires the close button and the three purchase buttons, and hides every item visual so that
    /// PrevOpen can show just one.
    /// </summary>
    protected override void Initialize()
    {
        Localize();

        btnClose.onClick.AddListener(() => { Exit(); });
        btnPurchase1.onClick.AddListener(OnPurchase1);
        btnPurchase2.onClick.AddListener(OnPurchase2);
        btnPurchase3.onClick.AddListener(OnPurchase3);

        itemShuffle.SetActive(false);
        itemChange.SetActive(false);
        itemPangHammer.SetActive(false);
        itemGoldHammer.SetActive(false);
    }

    private void Localize()
    {
        // The title starts as the start-game label. PrevOpen replaces it with the item name for
        // each of the four handled subtypes.
        title.text = ELocale.BTN_START_GAME.msg();
        txtDescPangHammer.text = ELocale.DESC_ITEM_PANG_HAMMER.msg();
        txtDescShuffle.text = ELocale.DESC_ITEM_MISSILE.msg();
        txtDescChange.text = ELocale.DESC_ITEM_CHANGE.msg();
        txtDescGoldHammer.text = ELocale.DESC_ITEM_GOLD_PANG_HAMMER.msg();
    }

    protected override void PrevOpen()
    {
        base.PrevOpen();

        // _param must carry "type" as a ShopItemInfo.ItemSubType, or this cast throws.
        itemType = (ShopItemInfo.ItemSubType)_param["type"];

        if(itemType == ShopItemInfo.ItemSubType.GoldHammer)
        {
            _controller = null;
        }
        else
        {
            // For every type except GoldHammer, _param must also hold "root" as a PopupGameStart.
            // GoldHammer opens without it, and _controller stays null.
            _controller = (PopupGameStart)_param["root"];
        }

        // Copies the values of the static item_package dictionary into one list, which all four
        // subtype filters below then read.
        List<ServerStatic.ItemPackage> itemList = new List<ServerStatic.ItemPackage>(Statics.Instance.item_package.Values);

        _itemListPangHammer = ShopItemInfo.GetSubItemsInList(ShopItemInfo.ItemSubType.PangHammer, itemList);
        _itemListChange = ShopItemInfo.GetSubItemsInList(ShopItemInfo.ItemSubType.Change, itemList);
        // The Wave subtype fills _itemListShuffle, which pairs with the itemShuffle visual.
        _itemListShuffle = ShopItemInfo.GetSubItemsInList(ShopItemInfo.ItemSubType.Wave, itemList);
        _itemListGoldHammer = ShopItemInfo.GetSubItemsInList(ShopItemInfo.ItemSubType.GoldHammer, itemList);

        switch (itemType)
        {
            case ShopItemInfo.ItemSubType.PangHammer:
                itemPangHammer.SetActive(true);
                title.text = ELocale.NAME_PANG_HAMMER.msg();
                // Labels are filled only when the list has at least three packages. With two
                // packages, all six price and count texts keep their earlier contents.
                if (_itemListPangHammer != null && _itemListPangHammer.Count >= 3)
                {
                    txtItemPrice1.text = _itemListPangHammer[0].cash.ToString();
                    txtItemPrice2.text = _itemListPangHammer[1].cash.ToString();
                    txtItemPrice3.text = _itemListPangHammer[2].cash.ToString();
                    // GetItemCount is passed as the argument of the COMM_PCS message, so each
                    // value text shows how many items that tier holds.
                    txtItemValue1.text = ELocale.COMM_PCS.msg(_itemListPangHammer[0].GetItemCount());
                    txtItemValue2.text = ELocale.COMM_PCS.msg(_itemListPangHammer[1].GetItemCount());
                    txtItemValue3.text = ELocale.COMM_PCS.msg(_itemListPangHammer[2].GetItemCount());
                }
                break;
            case ShopItemInfo.ItemSubType.GoldHammer:
                itemGoldHammer.SetActive(true);
                title.text = ELocale.NAME_GOLD_PANG_HAMMER.msg();
                if (_itemListGoldHammer != null && _itemListGoldHammer.Count >= 3)
                {
                    txtItemPrice1.text = _itemListGoldHammer[0].cash.ToString();
                    txtItemPrice2.text = _itemListGoldHammer[1].cash.ToString();
                    txtItemPrice3.text = _itemListGoldHammer[2].cash.ToString();
                    txtItemValue1.text = ELocale.COMM_PCS.msg(_itemListGoldHammer[0].GetItemCount());
                    txtItemValue2.text = ELocale.COMM_PCS.msg(_itemListGoldHammer[1].GetItemCount());
                    txtItemValue3.text = ELocale.COMM_PCS.msg(_itemListGoldHammer[2].GetItemCount());
                }
                break;
            case ShopItemInfo.ItemSubType.Wave:
                itemShuffle.SetActive(true);
                title.text = ELocale.NAME_MISSILE.msg();
                if (_itemListShuffle != null && _itemListShuffle.Count >= 3)
                {
                    txtItemPrice1.text = _itemListShuffle[0].cash.ToString();
                    txtItemPrice2.text = _itemListShuffle[1].cash.ToString();
                    txtItemPrice3.text = _itemListShuffle[2].cash.ToString();
                    txtItemValue1.text = ELocale.COMM_PCS.msg(_itemListShuffle[0].GetItemCount());
                    txtItemValue2.text = ELocale.COMM_PCS.msg(_itemListShuffle[1].GetItemCount());
                    txtItemValue3.text = ELocale.COMM_PCS.msg(_itemListShuffle[2].GetItemCount());
                }
                break;
            case ShopItemInfo.ItemSubType.Change:
                itemChange.SetActive(true);
                title.text = ELocale.NAME_CHANGE.msg();
                if (_itemListChange != null && _itemListChange.Count >= 3)
                {
                    txtItemPrice1.text = _itemListChange[0].cash.ToString();
                    txtItemPrice2.text = _itemListChange[1].cash.ToString();
                    txtItemPrice3.text = _itemListChange[2].cash.ToString();
                    txtItemValue1.text = ELocale.COMM_PCS.msg(_itemListChange[0].GetItemCount());
                    txtItemValue2.text = ELocale.COMM_PCS.msg(_itemListChange[1].GetItemCount());
                    txtItemValue3.text = ELocale.COMM_PCS.msg(_itemListChange[2].GetItemCount());
                }
                break;
        }
    }
        
    /// <summary>
    /// If itemType matched none of the four cases, no package is selected and nothing is bought.
    /// </summary>
    private void OnPurchase1()
    {
        SetItemPackage(0);
        if(_currentItemPackage == null) { return; }
        ShopManager.ConfirmPurchaseNoAlert(_currentItemPackage, OnBuyPackage);
    }

    private void OnPurchase2()
    {
        SetItemPackage(1);
        if (_currentItemPackage == null) { return; }
        ShopManager.ConfirmPurchaseNoAlert(_currentItemPackage, OnBuyPackage);
    }
    private void OnPurchase3()
    {
        SetItemPackage(2);
        if (_currentItemPackage == null) { return; }
        ShopManager.ConfirmPurchaseNoAlert(_currentItemPackage, OnBuyPackage);
    }

    /// <summary>
    /// First clears _currentItemPackage, then takes the package at index from the list for
    /// itemType. It stays null only when itemType is none of the four handled subtypes.
    /// </summary>
    private void SetItemPackage(int index)
    {
        _currentItemPackage = null;
        switch (itemType)
        {
            case ShopItemInfo.ItemSubType.PangHammer:
                _currentItemPackage = _itemListPangHammer[index];
                break;
            case ShopItemInfo.ItemSubType.GoldHammer:
                _currentItemPackage = _itemListGoldHammer[index];
                break;
            case ShopItemInfo.ItemSubType.Wave:
                _currentItemPackage = _itemListShuffle[index];
                break;
            case ShopItemInfo.ItemSubType.Change:
                _currentItemPackage = _itemListChange[index];
                break;
        }
    }

	/// <summary>
	/// Runs with the result of ShopManager's purchase attempt. A failure does nothing. On success
	/// it plays a voice, logs the spend with line_item_id, queues a message and refreshes the
	/// resource bar.
	/// </summary>
	private void OnBuyPackage(bool isSuccess)
	{
		if(isSuccess)
        {
			SoundManager.it.PlayVoice(SoundManager.VOICE_PLUSTURN_GO);
            GameUserData.it.SendUseMoneyLog(MoneyLog.TAG.FC, MoneyLog.EMrsn.U_BUY_ITEM, _currentItemPackage.line_item_id,true);
			// The message is the localized title, a comma and the count, so a title "Hammer" with
			// count 3 gives "Hammer,3".
			MsgQueueManager.it.push(EMsgType.Purchase, string.Format("{0},{1}", _currentItemPackage.title_text.msg(),_currentItemPackage.GetItemCount()));
			//구매요청 카운트 추가 
			if (!_currentItemPackage.IsPurchaseWithCash ()) {
				// A package not bought with cash adds one to the ResourceUse part-time mission,
				// passing along the package's coin value.
				PartTimeManager.it.IncreasePartTimeCount (PartTimeManager.MissionType.ResourceUse, 1,_currentItemPackage.coin);
			}
            ResourceTopUI.Instance.Refresh();
        } 
	}
}
