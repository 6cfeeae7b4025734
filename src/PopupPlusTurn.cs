/*
 * Shows the offer to buy extra moves after a failed stage, plus a hammer bonus when the offered
 * package includes one. PrevOpen takes the GameController from _param and loads the in-game
 * add-turn packages. Refresh then uses GameState.retryCountToSameStage to pick which package to
 * offer, and closes the popup if none fits. Buying goes through ShopManager. A successful purchase
 * raises the retry count, sets the remaining turns to 3, and either resumes play, applies the
 * bonus hammer at once, or grants it to the inventory when it can't be used now. Closing without
 * buying marks the stage as failed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupPlusTurn")]
public class PopupPlusTurn : BasePopup
{
    [SerializeField] Button btnContinue;
    [SerializeField] Button btnExit;
    [SerializeField] Text txtTitle;
    [SerializeField] Text txtDesc;
    [SerializeField] Text txtGem;
    [SerializeField] Text txtBtnUse;
    [SerializeField] Text txtPrice;
    [SerializeField] Text txtGemCount;
    [SerializeField] GameObject objPlus;
    [SerializeField] GameObject objBonus;
    [SerializeField] GameObject objPangHammer;
    [SerializeField] GameObject objGoldHammer;

    /// <summary>
    /// Package offered right now. SetItemPackage sets it on every Refresh, and null means there is
    /// nothing to sell, so the popup closes itself.
    /// </summary>
    private ServerStatic.ItemPackage currentItem = null;
    private ShopItemInfo.ItemSubType subItemType = ShopItemInfo.ItemSubType.None;
    /// <summary>
    /// Add-turn packages filtered out of _totalItemList, in list order. The retry count is used as
    /// an index into this list, so the order decides the price offered on each retry.
    /// </summary>
    private List<ServerStatic.ItemPackage> _itemList = null;
    private List<ServerStatic.ItemPackage> _totalItemList = null;
    private GameController controller;
    /// <summary>
    /// Handles the Escape key, which is the Android back button. It only acts when back is allowed,
    /// no loading screen is up and this popup is the front one.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!enableBackKey || PopupManager.it.isSkipBackKey || PopupManager.it.IsLoading()) return;

            if (PopupManager.it.frontPopUp != this)
                return;

            // Disabling the component stops Update, so holding or repeating the key can't call
            // OnExit twice.
            enabled = false;
            OnExit();
        }
    }

    /// <summary>
    /// Listeners are added here and not in PrevOpen, so each button gets its handler only once.
    /// </summary>
    protected override void Initialize()
    {
        Localize();
        btnContinue.onClick.AddListener(ConfirmPurchase);
        btnExit.onClick.AddListener(() => { OnExit(); });
    }

    private void Localize()
    {
        txtTitle.text   = ELocale.TTL_USE_PLUS_MOVES.ToString().Locale();
        txtDesc.text    = ELocale.DESC_USE_PLUS_MOVES.ToString().Locale();
        txtGem.text     = ELocale.DESC_MY_GEM.ToString().Locale();
        txtBtnUse.text  = ELocale.NAME_PLUS_MOVES.ToString().Locale();
    }

    protected override void PrevOpen()
    {
        // Both package lists are rebuilt on every open, so the offer reflects the shop data
        // current at that moment.
        controller = (GameController)_param["controller"];
        _totalItemList = ShopItemInfo.GetPackages(ShopItemInfo.PKGShopCategory.InGame, "_sp", ShopItemInfo.PKGType.Normal);
        _itemList = ShopItemInfo.GetSubItemsInList(ShopItemInfo.PKGShopCategory.InGame, ShopItemInfo.ItemSubType.InGame_AddTurn, _totalItemList);
        Refresh();
    }

    public void Refresh()
    {
        // If no package is found, the popup closes with OnExit, which also records a failed stage.
        SetItemPackage();
        if (currentItem == null)
        {
            OnExit();
            return;
        }
        // All bonus objects are hidden first, so at most one hammer icon is visible after the
        // switch below runs.
        HideBonus();
        RefreshCount();
        subItemType = GetItemSubType();
        if (subItemType != ShopItemInfo.ItemSubType.None)
        {
            GameItemButton.InGameItemType type = ConvertItemSubType(subItemType);
            switch (type)
            {
                case GameItemButton.InGameItemType.PangHammer:
                    objBonus.gameObject.SetActive(true);
                    objPangHammer.gameObject.SetActive(true);
                    break;
                case GameItemButton.InGameItemType.GoldHammer:
                    objBonus.gameObject.SetActive(true);
                    objGoldHammer.gameObject.SetActive(true);
                    break;
            }
        }
    }

    //gem count
    void RefreshCount()
    {
        if (currentItem == null)
        {
            return;
        }
        if (GameUserData.it != null)
        {
            long cashNum = GameUserData.it.GetCash();

            // Balances of 9999 or more are shown as 9999 with a plus marker, and the text moves
            // left from x 61 to 52 to make room. For example, 12000 gems shows as "9999" with the
            // plus marker.
            if (cashNum >= 9999L)
            {
                cashNum = 9999L;
                objPlus.gameObject.SetActive(true);
                txtGemCount.transform.localPosition = new Vector3(52f, -148);
            }
            else
            {
                objPlus.gameObject.SetActive(false);
                txtGemCount.transform.localPosition = new Vector3(61f, -148);
            }
            txtGemCount.text = cashNum.ToString();                
        }

        txtPrice.text = currentItem.cash.ToString();
    }

    /// <summary>
    /// Chooses the package by retry count. With three packages, retries 0, 1 and 2 get packages 0,
    /// 1 and 2, and any count of 3 or more reuses the last one. With only two packages, a retry
    /// count of 2 leaves currentItem null.
    /// </summary>
    private void SetItemPackage()
    {
        currentItem = null;
        if (GameState.retryCountToSameStage >= 3) // 이미 0,1,2번째 구매한 상태
        {
            if (_itemList.Count <= 0)
                return;
            currentItem = _itemList[_itemList.Count - 1];
            return;
        }

        // Also covers a count that is past the end of a short list, so the index below never goes
        // out of range.
        if (_itemList.Count <= 0 || _itemList.Count <= GameState.retryCountToSameStage)
            return;

        currentItem = _itemList[GameState.retryCountToSameStage];
    }    

    private ShopItemInfo.ItemSubType GetItemSubType()
    {
        if (currentItem == null)
            return ShopItemInfo.ItemSubType.None;

        // A type value at or below None means the package has no extra item, so no bonus is shown
        // or applied.
        int typeValue = (int)currentItem.GetItemType(3);       
        if (typeValue <= (int)ShopItemInfo.ItemSubType.None)
            return ShopItemInfo.ItemSubType.None;

        return (ShopItemInfo.ItemSubType)currentItem.GetItemSubType(3);
    }

    /// <summary>
    /// Maps the two hammer subtypes to in-game button types. Any other subtype gives NONE, which
    /// shows no bonus icon and matches no case in Refresh.
    /// </summary>
    private GameItemButton.InGameItemType ConvertItemSubType(ShopItemInfo.ItemSubType type)
    {
        GameItemButton.InGameItemType result;
        switch (subItemType)
        {
            case ShopItemInfo.ItemSubType.PangHammer:
                result = GameItemButton.InGameItemType.PangHammer;
                break;
            case ShopItemInfo.ItemSubType.GoldHammer:
                result = GameItemButton.InGameItemType.GoldHammer;
                break;
            default:
                result = GameItemButton.InGameItemType.NONE;
                break;
        }
        return result;
    }

    private void HideBonus()
    {
        objBonus.gameObject.SetActive(false);
        objPangHammer.gameObject.SetActive(false);
        objGoldHammer.gameObject.SetActive(false);
    }

    /// <summary>
    /// The purchase result comes back through OnPurchase. A cancel goes to OnCancelPurchase.
    /// </summary>
    private void ConfirmPurchase()
    {
        ShopManager.ConfirmPurchaseNoAlert(currentItem, OnPurchase, OnCancelPurchase);
    }

    /// <summary>
    /// Reads the gem balance and price again, since they may have changed while the purchase flow
    /// was open.
    /// </summary>
    private void OnCancelPurchase(Hashtable data)
    {
        RefreshCount();
    }

    private void OnPurchase(bool isSuccess)
    {
        PopupManager.it.SetLoadingVisible(false);
        if (isSuccess)
        {
            GameUserData.it.SendUseMoneyLog(Growthy.MoneyLog.TAG.FC, Growthy.MoneyLog.EMrsn.U_BUY_CONTINUE, currentItem.line_item_id);

			// Sets a flag in _param so that whoever reads the popup's parameters can tell that
			// moves were bought.
			_param.Add("isPurchase", true);
			// The count is raised and then capped at 3. The next Refresh on this stage therefore
			// offers the next package, and from the fourth purchase on, the last one.
			GameState.retryCountToSameStage++;

			if (GameState.retryCountToSameStage >= 3)
				GameState.retryCountToSameStage = 3;

			SoundManager.it.PlayVoice (SoundManager.VOICE_PLUSTURN_GO);

			// Each purchase sets the remaining turns to exactly 3; it does not add to what was
			// left. The top bar is updated to match.
			GameState.remainTurn = 3;
			controller.topUI.turnLeft = GameState.remainTurn;

			GameState.showPlusTurnEffect = true;
			SoundManager.it.ResumeBGM();
            if (controller != null)
            {
                subItemType = GetItemSubType();
                // A package with no bonus item just resumes play. Exit(true) is used on this path
                // only.
                if (subItemType == ShopItemInfo.ItemSubType.None)
                {
                    controller.ResumeGame();
                    Exit (true);
                    return;
                }

                // The bonus is logged as bought before anyone checks whether it can be used. This
                // means it is logged even when it ends up granted to the inventory instead.
                ItemLogHelper.BuyPackageItemLog(currentItem.GetItemSubType(), 1, Growthy.ItemLog.ERsnDtl.PACKAGE_PRODUCT);
                
                GameItemButton.InGameItemType type = ConvertItemSubType(subItemType);
                // When the board can't take the hammer right now, the player is told, and the item
                // is granted to the inventory from the alert's callback.
                if (controller.CheckAvailableUseItem(type) == false)
                {
                    ShowAlert (subItemType);
                    return;
                }

                UseItem(subItemType);
                Exit();
            }
        }
        else
        {
            if (controller != null)
            {
                // A failed purchase keeps the game paused and leaves the popup open, so the player
                // can retry or exit.
                controller.PauseGame();
            }
        }
    }

    /// <summary>
    /// Applies the bonus hammer to the board at once: it syncs the item counts, sets the hammer as
    /// the active item, and shows its usage hint.
    /// </summary>
    private void UseItem(ShopItemInfo.ItemSubType type)
    {
        // find possible block states false.
        controller.findPossibleBlock = false;
        controller.RefreshItemCount ();
        controller.SyncItemCount();

        // Stays 0 for any subtype other than the two hammers, so no usage log is sent for them.
        int itemType = 0;
        switch (type)
        {
            case ShopItemInfo.ItemSubType.PangHammer:
                {
                    itemType = 11;
                    controller.OnUseHammerItem(ActiveItemType.PANGHAMMER);
                    GameState.SetActiveItem(ActiveItemType.PANGHAMMER);
                    Indicator.Instance.ShowItemUseIndicator(ELocale.MSG_USE_ITEM_HAMMER.ToString().Locale());
                    break;
                }
            case ShopItemInfo.ItemSubType.GoldHammer:
                {
                    itemType = 14;
                    controller.OnUseHammerItem(ActiveItemType.GOLDHAMMER);
                    GameState.SetActiveItem(ActiveItemType.GOLDHAMMER);
                    Indicator.Instance.ShowItemUseIndicator(ELocale.MSG_USE_ITEM_GOLD_HAMMER.ToString().Locale());
                    break;
                }
        }

        if (itemType > 0)
        {
            ItemLogHelper.UseItemLog(itemType, 1);
        }
        Exit();
    }

    /// <summary>
    /// The alert's callback always grants the item, whichever way the alert is closed.
    /// </summary>
    private void ShowAlert(ShopItemInfo.ItemSubType subItemType)
    {
        PopupManager.it.Alert(ELocale.ERR_ITEM_NOTUSED.ToString().Locale(), data =>
        {
            PurchaseItem(subItemType);
        }, PopupType.SystemPopup);
    }

    /// <summary>
    /// Builds a body of the form {"&lt;subtype number&gt;": {"count": "1"}}, which adds one of that
    /// item to the player's inventory.
    /// </summary>
    private void PurchaseItem(ShopItemInfo.ItemSubType subItemType)
    {
        int subTypeValue = (int)subItemType;
        string subTypeString = subTypeValue.ToString();
        SimpleJSON.JSONClass jsonData = new SimpleJSON.JSONClass();

        // Item Data
        SimpleJSON.JSONClass item = new SimpleJSON.JSONClass();
        jsonData.Add(subTypeString, item);

        // Item Count
        item.Add("count", new SimpleJSON.JSONData("1"));
		// The callback ignores isSuccess. It logs the free item, resumes the game and closes the
		// popup either way.
		Server.Instance.lineItem_add(isSuccess =>
		{
            ItemLogHelper.FreeItemLog(subTypeValue, Growthy.ItemLog.ERsnDtl.CONTINUE_FREE_ITEM, 1);
                
			controller.ResumeGame ();
			Exit ();
		}, jsonData, false);
    }

    /// <summary>
    /// Closing without buying sets the stage result to FAIL before play resumes, so the game goes
    /// on to its failure handling.
    /// </summary>
    private void OnExit()
    {
        GameState.result = ResultType.FAIL;
        if (controller != null)
            controller.ResumeGame();

        Exit();
    }
}
