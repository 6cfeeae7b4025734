/*
 * Drives the shop's purchase dialogs. Item packages priced in cash or coin are checked against the
 * user's balances. A shortfall opens an alert that can redirect to the cash shop; otherwise a
 * confirm popup, or none on the no-alert path, leads to DoPurchase, which calls the server and
 * reports through PurchaseCallback. Real-money payments go through ConfirmPayment, which hands off
 * to PaymentHandler. On success it records revenue plus a paying-user event limited to once per
 * day by a date kept in PlayerPrefs.
 */
using System.Collections;
using UnityEngine;

public static class ShopManager
{
    /// <summary>
    /// PlayerPrefs key holding the local time of the last paying-user event; SendPayUserTune writes
    /// it and CheckTune reads it.
    /// </summary>
    private const string PURCHASE_DATE = "PURCHASE_DATE";

    // 상점 구매 단계 중 Confirm 메시지 팝업 없이 바로 구매할 경우 호출
    // 보석/코인 부족으로 구매 불가능할 경우 구매 불가 팝업을 노출
    public static void ConfirmPurchaseNoAlert(ServerStatic.ItemPackage inItem, PurchaseCallback purchaseCallback = null, BasePopup.Callback closeCallback = null, Hashtable hashtable = null)
    {
        // && binds tighter than ||, so this reads (cash price above cash balance and nonzero) or
        // (coin price above coin balance and nonzero). For example, a cash price of 50 against a
        // balance of 30 alerts, while a price of 0 never alerts whatever the balance.
        if (inItem.cash > GameUserData.it.GetCash() && 0 < inItem.cash || inItem.coin > GameUserData.it.GetCoin() && 0 < inItem.coin)
        {
            //Confirm 메시지 대신 알림창 팝업
            ShowAlertNotEnoughCashOrCoin(inItem, purchaseCallback, closeCallback, hashtable);
        }
        else
        {
            // The balance suffices, so the server call starts at once with no confirm dialog.
            DoPurchase(inItem, purchaseCallback);
        }
    }

    //Confirm 메시지로 구매여부 다이로그 팝업
    public static void ConfirmPurchase(ServerStatic.ItemPackage inItem, PurchaseCallback purchaseCallback = null, BasePopup.Callback closeCallback = null, bool showDeailedInfo = true)
    {
        //빠른 구매시 넘겨지는 CallBack의 Hashtable은 모두 null 입니다.
        string title = inItem.title_text.IsNullOrEmpty() ? ELocale.NAME_ITEM.ToString().Locale() : inItem.title_text.Locale();
        string price = ShopItemInfo.GetDisplayPrice(inItem, true);
        // A package reporting zero items is shown as one.
        int count = inItem.GetItemCount() == 0 ? 1 : inItem.GetItemCount();
        string messageStr = null;
        string detailMessage = null;
        //보석/코인 부족으로 구매 불가능할 경우 구매 불가 팝업을 노출
        if (inItem.cash > GameUserData.it.GetCash() && 0 < inItem.cash || inItem.coin > GameUserData.it.GetCoin() && 0 < inItem.coin)
        {
            ShowAlertNotEnoughCashOrCoin(inItem, purchaseCallback, closeCallback);
        }
        else
        {
            // Only categories 2 and 3 yield a detail line; any other category gives null, and the
            // message stays on one line.
            detailMessage = GetDetailCount(inItem);

            if (showDeailedInfo)
            {
                messageStr = ELocale.DESC_CONFIRM_EXCHANGE_COUNT_PRICE.ToString().Locale(title, count, price).ConvertPostPosition();
                if (false == detailMessage.IsNullOrEmpty())
                    messageStr = string.Format("{0}\n{1}", messageStr, detailMessage);
            }
            else
                messageStr = ELocale.DESC_CONFIRM_PURCHASE_PACKAGE.ToString().Locale(title, price).ConvertPostPosition();

            // Confirm runs the purchase and cancel reports false to the caller; closeCallback is
            // used only on the shortfall path.
            PopupManager.it.Confirm(messageStr, (hash) =>
            {
                DoPurchase(inItem, purchaseCallback);
            }, (hash) =>
            {
                if (purchaseCallback != null)
                    purchaseCallback(false);
            }
            , PopupType.SystemPopup);
        }
    }

    //이모지 강화/조합 시 아이템 구매여부 다이로그 팝업
    public static void ConfirmPurchaseEmoji(EmojiManager.PurchaseType type, ServerStatic.ItemPackage inItem, PurchaseCallback callback = null)
    {
        //빠른 구매시 넘겨지는 CallBack의 Hashtable은 모두 null 입니다.
        string price = ShopItemInfo.GetDisplayPrice(inItem, true);
        string messageStr = string.Empty;
        // Any type other than Mix, Upgrade included, gets the power-up wording.
        switch (type)
        {
            case EmojiManager.PurchaseType.Upgrade:
            default:
                messageStr = ELocale.DESC_CONFIRM_POWERUP.ToString().Locale(price).ConvertPostPosition();
                break;
            case EmojiManager.PurchaseType.Mix:
                messageStr = ELocale.DESC_CONFIRM_MERGE.ToString().Locale(price).ConvertPostPosition();
                break;
        }

        if (inItem.cash > GameUserData.it.GetCash() && 0 < inItem.cash || inItem.coin > GameUserData.it.GetCoin() && 0 < inItem.coin)
        {
            // The flag is cleared only on the shortfall path; the confirm path leaves it
            // untouched.
            GameState.onMixUpGrade = false;
            ShowAlertNotEnoughCashOrCoin(inItem, callback);
        }
        else
        {
            PopupManager.it.Confirm(messageStr, (hash) =>
            {
                DoPurchase(inItem, callback);
            }, (hash) =>
            {
                if (callback != null)
                    callback(false);
            }
            , PopupType.SystemPopup);
        }
    }

    public static void ConfirmPayment(ServerStatic.Payment inItem, PurchaseCallback callback = null, bool isNoCount = false, string inLabel = null)
    {
        string title = null;

        if (inLabel == null)
        {
            // Names without "gem" get the cash title, names containing it get the item title.
            title = inItem.name.IndexOf("gem") == -1 ? ELocale.NAME_CASH.ToString().Locale() : ELocale.NAME_ITEM.ToString().Locale();
        }
        else
        {
            title = inLabel.Locale();
        }

        string price = ShopItemInfo.GetDisplayPrice(inItem);
        // Non-gem payments show base plus bonus plus discount counts, e.g. 100 + 10 + 5 = 115; gem
        // payments always show 1.
        int count = inItem.name.IndexOf("gem") == -1 ? inItem.count + inItem.count_bonus + inItem.dc_count : 1;
        string messageStr = null;

        string detailMessage = null;

        // isNoCount picks the package wording with no count or detail line, and it also forces the
        // NORMAL campaign below.
        if (isNoCount)
            messageStr = ELocale.DESC_CONFIRM_PURCHASE_PACKAGE.ToString().Locale(title, price).ConvertPostPosition();
        else
        {
            messageStr = ELocale.DESC_CONFIRM_PURCHASE_COUNT_PRICE.ToString().Locale(title, count, price).ConvertPostPosition();
            detailMessage = GetDetailCount(inItem);
            if (false == detailMessage.IsNullOrEmpty())
                messageStr = string.Format("{0}\n{1}", messageStr, detailMessage);
        }

        PopupManager.it.Confirm(messageStr, (hash) =>
        {
            // The loading overlay stays up through the network check and the store purchase, and
            // it is hidden first in the result callback.
            PopupManager.it.SetLoadingVisible(true);

            PaymentHandler.Instance.StartPayment((isSuccess) =>
            {
                PopupManager.it.SetLoadingVisible(false);

                if (isSuccess)
                {
                    // Revenue is recorded only when the SDK's product table holds this product_id
                    // and its price string parses as a double. Otherwise the purchase still
                    // reports success.
                    if (null != LineSDK.TridentSDKManager.Instance.billingProductInfoSet && false == inItem.product_id.IsNullOrEmpty()
                        && LineSDK.TridentSDKManager.Instance.billingProductInfoSet.ContainsKey(inItem.product_id))
                    {
                        LineSDK.ProductInfo info = LineSDK.TridentSDKManager.Instance.billingProductInfoSet[inItem.product_id];
                        double convertedPrice = 0;
                        if (double.TryParse(info.price, out convertedPrice))
                            CheckTune(TuneManager.Event_ID.purchase, convertedPrice, info.currency);
                    }

                    if (callback != null)
                    {
                        callback(true);
                        // Nulled after use so a repeat of this closure cannot report twice.
                        callback = null;
                    }
                }
                else
                {
                    "[PAYMENT] Purchase Fail".Log();
                    PopupManager.it.Alert(ELocale.MSG_UNABLE_TO_BUY.ToString().Locale(), PopupType.SystemPopup);
                }
            },
            isNoCount || !ServerModel.Instance.user_data.CanGetBOGO() ? PaymentManager.Campaign.NORMAL : PaymentManager.Campaign.bogo, inItem.id, inItem.product_id);
        }, (hash) =>
        {
            "[PAYMENT] Purchase User Cancel".Log();
            if (callback != null)
            {
                callback(false);
                callback = null;
            }
        }
        , PopupType.SystemPopup);
    }

    /// <summary>
    /// Records the purchase revenue on every call. It then sends the paying-user event when no date
    /// is stored, or when the stored date falls on a different day-of-year from now.
    /// </summary>
    private static void CheckTune(TuneManager.Event_ID id, double revenue, string currency)
    {
        string.Format("[Tune] tune Purchase Event : {0} {1}", revenue, currency).Log();

        TuneManager.MeasurePurhcaseEvent(id, revenue, currency);

        string date = PlayerPrefs.GetString(PURCHASE_DATE);

        if (date.IsNullOrEmpty())
        {
            SendPayUserTune();
        }
        else
        {
            // Reads the string that SendPayUserTune wrote with DateTime.ToString; both calls use
            // the current culture.
            System.DateTime beforeDate = System.DateTime.Parse(date);
            System.DateTime now = System.DateTime.Now;

            int beforeIntDate = beforeDate.DayOfYear;
            int currentIntDate = now.DayOfYear;

            // Example: stored day 45 and now day 45 returns with no event; now day 46 sends the
            // event and overwrites the date.
            if (beforeDate.DayOfYear == now.DayOfYear)
                return;

            SendPayUserTune();
        }
    }

    private static void SendPayUserTune()
    {
        TuneManager.MeasureEvent(TuneManager.Event_ID.Pay_User);
        // Storing now makes later purchases with the same day-of-year skip the event in CheckTune.
        PlayerPrefs.SetString(PURCHASE_DATE, System.DateTime.Now.ToString());

        ("PURCHASE DATE : " + System.DateTime.Now.ToString()).Log();
    }

    private static void ShowAlertNotEnoughCashOrCoin(ServerStatic.ItemPackage inItem, PurchaseCallback purchaseCallback = null, BasePopup.Callback closeCallback = null, Hashtable hashtable = null)
    {
        // A cash-priced item always gets the gem wording and the Cash shop category; only an item
        // with no cash price gets the coin wording.
        if (0 < inItem.cash ? true : false)
        {
            //보석 부족 팝업노출
            PopupManager.it.Confirm(ELocale.DESC_SHORT_GOODS.ToString().Locale(ELocale.NAME_CASH.ToString().Locale()).ConvertPostPosition(), (hash) =>
            {
                //보석 부족 팝업확인시
                CloseShopPopup();
                // Any open shop popup is closed first, then the cash shop opens on the Cash
                // category and is handed closeCallback.
                Hashtable shopHash = SYTARACommon.Hash("type", ShopItemInfo.PKGShopCategory.Cash);
                PopupManager.it.Show(typeof(PopupCashShop), closeCallback, shopHash, PopupType.BasicPopup);
            }, (hash) =>
            {
                //보석 부족 팝업취소시
                if (purchaseCallback != null)
                    purchaseCallback(false);
            }
            , PopupType.SystemPopup);
        }
        else
        {
            //코인 부족 팝업노출
            PopupManager.it.Confirm(ELocale.DESC_SHORT_GOODS.ToString().Locale(ELocale.NAME_COIN.ToString().Locale()).ConvertPostPosition(), (hash) =>
            {
                //코인 부족 팝업확인시
                CloseShopPopup();
                // Same flow as the gem branch, opening the shop on the Coin category.
                Hashtable shopHash = SYTARACommon.Hash("type", ShopItemInfo.PKGShopCategory.Coin);
                PopupManager.it.Show(typeof(PopupCashShop), closeCallback, shopHash, PopupType.BasicPopup);
            }, (hash) =>
            {
                //코인 부족 팝업 취소시
                if (purchaseCallback != null)
                    purchaseCallback(false);
            }
            , PopupType.SystemPopup);
        }
    }

    /// <summary>
    /// Removes the cash shop if it is open, otherwise the heart shop, so at most one popup is
    /// removed per call.
    /// </summary>
    private static void CloseShopPopup()
    {
        BasePopup popup = PopupManager.it.GetPopup(typeof(PopupCashShop));
        if (popup != null)
            PopupManager.it.Remove(popup);
        else
        {
            popup = PopupManager.it.GetPopup(typeof(PopupHeartShop));

            if (popup != null)
                PopupManager.it.Remove(popup);
        }
    }

    private static string GetDetailCount(ServerStatic.Payment itemPayment)
    {
        // Only category 1 payments get a breakdown of base, bonus and discount counts.
        if (itemPayment != null && itemPayment.category == 1)
        {
            return ShopItemInfo.GetDetailItemQuantityText(itemPayment.count, itemPayment.count_bonus, itemPayment.dc_count);
        }

        return null;
    }

    private static string GetDetailCount(ServerStatic.ItemPackage itemPackage)
    {
        if (itemPackage != null)
        {
            if (itemPackage.category == 2 || itemPackage.category == 3)
            {
                // Splits the total into item count minus dc_percent and dc_percent, e.g. 12 items
                // with dc_percent 2 passes 10 and 2.
                return ShopItemInfo.GetDetailItemQuantityText(itemPackage.GetItemCount() - itemPackage.dc_percent, itemPackage.dc_percent);
            }
        }

        return null;
    }

    // 상점 구매 처리
    private static void DoPurchase(ServerStatic.ItemPackage inItem, PurchaseCallback callback = null)
    {
        PopupManager.it.SetLoadingVisible(true);

        // OTHER items are exchanged by line_item_id. Every other type buys the package by id and
        // category, sending the category as its decimal string.
        if (inItem.GetItemType() == ItemType.OTHER)
        {
            Server.Instance.lineUserAttr_exchange((success) =>
            {
                // The overlay is hidden before the caller hears the result, on success and on
                // failure alike.
                PopupManager.it.SetLoadingVisible(false);
                if (callback != null)
                    callback(success);
            }, inItem.line_item_id);
        }
        else
        {
            Server.Instance.linePayment_package((success) =>
            {
                PopupManager.it.SetLoadingVisible(false);
                if (callback != null)
                    callback(success);
            }, inItem.id, inItem.category.ToString());
        }
    }
    //상점 구매 완료 CallBack
    public delegate void PurchaseCallback(bool isSuccess);
}
