/*
 * Displays one cash shop entry in a recycled table cell and runs its purchase. The list controller
 * assigns either itemPackage or itemPayment and then calls the matching Refresh overload. Refresh
 * sets the label, product sprite, quantity, detail text, ribbons and price. The buy button calls
 * ConfirmPurchase, which routes by whichever of the two fields is set. OnComplete then reports the
 * result, refreshes the resource UI, reloads the shop's Cash products and sends money logs.
 * _itemLabel and _quantity are written by Refresh and read by OnComplete, so a cell must be
 * refreshed before its purchase completes.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using AldeLia;

public class CashShopItemCell : SYTARATableViewCell 
{
    /// <summary>
    /// Chooses which ribbon ShowRibbon turns on; NORMAL leaves the ribbons and their text
    /// unchanged.
    /// </summary>
    public enum CellType
    {
        NORMAL,
        HOT,
        BARGAIN
    }

    /// <summary>
    /// Fixed ribbon texts for payment event ids, shown without localization.
    /// </summary>
    private const string Event_30 = "Event";
    private const string Event_DOUBLE = "x2 Event";

    /// <summary>
    /// Rich-text colors used by SetDetailInfo: brown for the base amount and yellow for the bonus
    /// part.
    /// </summary>
    public const string COLOR_BROWN = "#63330FFF";
    public const string COLOR_YELLOW = "#EE9628FF";
    public const string COLOR_PINK = "#F05BA2FF";
    public PopupCashShop shop;
    public Image imgProduct;
    public Button btnBuy;
    public Image imgCash;
    public Text txtPrice;
    public Text txtMonetaryUnit;
    public Image ribbonBargain;
    public Image ribbonHit;
    public Text txtRibbon;
    public GameObject ribbonEvent;
    public Text txtQuantity;
    public ServerStatic.ItemPackage itemPackage;
    public ServerStatic.Payment itemPayment;
    public GameObject detailInfoBG;
    public Text txtDetailInfo;

    /// <summary>
    /// Both are set by Refresh and read later by OnComplete to build the purchase success message.
    /// </summary>
    private string _itemLabel;
    private int _quantity;
    /// <summary>
    /// Local Y of txtQuantity, captured on the first Heart refresh of this cell so later refreshes
    /// offset from the same base instead of moving another 20 each time.
    /// </summary>
    private float? _quantityBaseY;

    void Start()
    {
        // The listener is added once per cell instance; the cell's content changes through
        // Refresh, and ConfirmPurchase reads the item fields at click time.
        btnBuy.onClick.AddListener(ConfirmPurchase);
    }

    /// <summary>
    /// Shares txtRibbon with SetEventRibbon, so whichever of the two runs last decides the ribbon
    /// text.
    /// </summary>
    public void ShowRibbon(CellType inType)
    {
        if (inType == CellType.BARGAIN)
        {
            ribbonBargain.gameObject.SetActive(true);
            ribbonHit.gameObject.SetActive(false);
            txtRibbon.text = ELocale.SHOP_TAG_BARGAIN.ToString().Locale();
        }
        else if (inType == CellType.HOT)
        {
            ribbonBargain.gameObject.SetActive(false);
            ribbonHit.gameObject.SetActive(true);
            txtRibbon.text = ELocale.SHOP_TAG_HOT.ToString().Locale();
        }
    }

    /// <summary>
    /// Builds a two-part rich-text line: the base count in brown, then "+", a bonus label and the
    /// summed bonus in yellow. Example: numBasic 100, numBonus 10 and numEvent 5 give brown "100"
    /// followed by yellow "+", the event and bonus labels, and "15". With numEvent 0 the label is
    /// only the bonus text and the number is numBonus; the yellow part is appended even when its
    /// total is 0.
    /// </summary>
    private void SetDetailInfo(int numBasic, int numBonus = 0, int numEvent = 0)
    {
        StringBuilder builder = new StringBuilder();
        builder.AppendFormat("<color={0}>{1}</color>", COLOR_BROWN, numBasic);
        string bonus = null;
        int total = 0;
        if (numEvent > 0)
        {
            bonus = ELocale.DESC_OPTION_EVENT.ToString().Locale()+ ELocale.DESC_BONUS.ToString().Locale();
            total = numBonus + numEvent;
        }
        else
        {
            bonus = ELocale.DESC_BONUS.ToString().Locale();
            total = numBonus;
        }
        builder.AppendFormat("<color={0}>+{1}{2}</color>", COLOR_YELLOW, bonus, total);
        string totalInfo = builder.ToString();
        txtDetailInfo.text = totalInfo;
    }

    /// <summary>
    /// Picks the ribbon by event_id: 1 shows Event_30, 2 and 11 show Event_DOUBLE, and any other id
    /// hides the ribbon. It writes into txtRibbon, replacing any text set by ShowRibbon.
    /// </summary>
    private void SetEventRibbon(ServerStatic.Payment inItem)
    {
        if(ribbonEvent == null)
        {
            return;
        }
        const int EVENT_30 = 1;
        const int EVENT_DOUBLE = 2;
        const int EVENT_DOUBLE_GAMPOEVENT = 11;

        switch(inItem.event_id)
        {
            case EVENT_30:
                ribbonEvent.SetActive(true);
                txtRibbon.text = Event_30;
                break;

            case EVENT_DOUBLE:
            case EVENT_DOUBLE_GAMPOEVENT:
                ribbonEvent.SetActive(true);
                txtRibbon.text = Event_DOUBLE;
                break;

            default:
                ribbonEvent.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// ItemPackage(해외 상점)에 대한 갱신 작업을 진행함.
    /// </summary>
    public void Refresh(ShopItemInfo.PKGShopCategory inCategory)
    {
        // Hidden first because package entries never set an event ribbon, while a recycled cell
        // may still show one from an earlier payment entry.
        if(ribbonEvent != null)
        {
            ribbonEvent.SetActive(false);
        }

        //방어 코드 : 타이밍 상 ItemPackage가 NULL일 수 있음
        if(itemPackage == null)
        {
            SYTARADebug.LogError("_itemPackage is NULL!");

            LineSDK.TridentSDKManager.Instance.SendNeloLog(Trident.NeloServiceLogType.NeloServiceLogError,
                                                           ENelo.ENeloPlace.SHOP.ToString(),
                                                           7001.ToString(),
                                                           ENelo.ENeloErrorMessage.ITEM_PACKAGE_IS_NULL.ToString(),
                                                           "CashShopItemCell_Refresh_PKG");
            return;
        }

        switch(inCategory)
        {
            case ShopItemInfo.PKGShopCategory.Coin:
                _itemLabel = ELocale.NAME_COIN.ToString().Locale();

                if (imgCash != null)
                    imgCash.gameObject.SetActive(true);

                // Splits GetItemCount into a base part and a bonus part of size dc_percent.
                // Example: a count of 110 with dc_percent 10 shows base 100 and bonus 10.
                this.SetDetailInfo(itemPackage.GetItemCount() - itemPackage.dc_percent, itemPackage.dc_percent);
                break;

            case ShopItemInfo.PKGShopCategory.Heart:
                _itemLabel = ELocale.NAME_HEART.ToString().Locale();

                if (imgCash != null)
                    imgCash.gameObject.SetActive(true);

                // Heart entries show no detail line, so its background and text are hidden.
                this.detailInfoBG.SetActive(false);
                this.txtDetailInfo.gameObject.SetActive(false);
                // A Heart refresh places the quantity text 20 below its original position.
                if (_quantityBaseY == null)
                    _quantityBaseY = this.txtQuantity.gameObject.transform.localPosition.y;
                // Only the Y changes; X is kept from the current position, and Z becomes 0 because
                // a two-argument Vector3 is built.
                this.txtQuantity.gameObject.transform.localPosition = new Vector3(this.txtQuantity.gameObject.transform.localPosition.x, _quantityBaseY.Value - 20);
                break;
        }

        // 상품 이미지가 있다면? 가져와서 표시함.
        if(itemPackage.name != null)
        {
            Sprite sprite = AssetManager.it.GetSprite(AssetManager.TYPE.ITEM_SHOP, itemPackage.name, true);
            imgProduct.sprite = sprite;
        }

        // 현재 상품 개수를 얻어옴.
        _quantity = itemPackage.GetItemCount();

        // The quantity is the full GetItemCount, including any bonus split out above. The presence
        // of ribbonBargain selects the format: without it the text reads like "x 110", with it
        // just "110".
        if(ribbonBargain == null)
        {
            txtQuantity.text = string.Format("x {0}", _quantity.ToString());
        }
        else
        {
            txtQuantity.text = _quantity.ToString();
        }

        //여기서 부터 가격 정보... 
        //가격을 표시
        string formattedPrice = string.Empty;
        // Package prices are the raw cash value followed by two spaces, with the cash icon
        // standing in for a currency unit.
        formattedPrice = itemPackage.cash.ToString();

        //[해외상점] Price + " " + PriceLabel
        txtPrice.text = formattedPrice + "  ";
        // Hidden because package prices carry no monetary unit text.
        txtMonetaryUnit.gameObject.SetActive(false);

        if(imgCash != null)
        {
            imgCash.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Payment(실시간 상점)에 대한 갱신 작업을 진행함.
    /// </summary>
    public void Refresh(ShopItemInfo.PMTShopCategory inCategory)
    {
        //방어 코드 : 타이밍 상 ItemPackage가 NULL일 수 있음
        if (itemPayment == null)
        {
            SYTARADebug.LogError("_itemPackage is NULL!");

            LineSDK.TridentSDKManager.Instance.SendNeloLog(Trident.NeloServiceLogType.NeloServiceLogError,
                                                           ENelo.ENeloPlace.SHOP.ToString(),
                                                           7001.ToString(),
                                                           ENelo.ENeloErrorMessage.ITEM_PACKAGE_IS_NULL.ToString(),
                                                           "CashShopItemCell_Refresh_PMT");

            return;
        }

        switch (inCategory)
        {
            // Cash shop payments hide the cash icon, since their price shows a real currency unit
            // set further down.
            case ShopItemInfo.PMTShopCategory.CASH_SHOP:
                _itemLabel = ELocale.NAME_CASH.ToString().Locale();

                if (imgCash != null)
                    imgCash.gameObject.SetActive(false);
                break;
        }

        // 상품 이미지가 있다면? 가져와서 표시함.
        if (itemPayment.icon_image != null)
        {
            Sprite sprite = AssetManager.it.GetSprite(AssetManager.TYPE.ITEM_SHOP, itemPayment.icon_image, true);
            imgProduct.sprite = sprite;
        }

        // 현재 상품 개수를 얻어옴.
        _quantity = itemPayment.count + itemPayment.count_bonus + itemPayment.dc_count;
        // The quantity sums base count, bonus and dc_count, and the detail line shows the same
        // three parts, with dc_count passed in the event slot. Example: 100, 10 and 5 give a
        // quantity of 115.
        SetDetailInfo(itemPayment.count, itemPayment.count_bonus, itemPayment.dc_count);

        // SetEventRibbon also checks ribbonEvent for null itself, so this outer check only skips
        // the call.
        if(ribbonEvent != null)
        {
            SetEventRibbon(itemPayment);
        }

        if (ribbonBargain == null)
        {
            txtQuantity.text = string.Format("x {0}", _quantity.ToString());
        }
        else
        {
            txtQuantity.text = _quantity.ToString();
        }

        //여기서 부터 가격 정보...

        //가격을 표시
        string displayPrice = ShopItemInfo.GetDisplayPrice(itemPayment);

        //가격을 숫자와 화폐단위로 분리
        string price = this.GetPrice(displayPrice);
        // GetPrice and GetMonetaryUnit both cut displayPrice at its first digit. Example: "$1.99"
        // gives price "1.99" and unit "$"; "1,200 won" starts with a digit, so the unit is empty
        // and the price is the whole string.
        string monetaryUnit = this.GetMonetaryUnit(displayPrice);

        //[해외상점] Price + " " + PriceLabel
        txtPrice.text = price;
        txtMonetaryUnit.gameObject.SetActive(true);
        txtMonetaryUnit.text  = monetaryUnit;
    }

    /// <summary>
    /// displayPrice에서 화폐단위만을 분리합니다.
    /// </summary>
    private string GetMonetaryUnit(string displayPrice)
    {
        // Returns everything before the first character that int.TryParse accepts on its own,
        // which here means a single digit. The result is empty when no digit exists or when the
        // string starts with one. displayPrice must not be null because its Length is read
        // directly.
        char tempCharacter;
        int convertedInt;

        int priceStart = -1;

        //숫자가 나올 때 까지 문자열을 비교.
        for (int indexer = 0; indexer < displayPrice.Length; indexer++)
        {
            tempCharacter = displayPrice[indexer];

            //숫자인지 아닌지를 검사함.
            bool isNumber = int.TryParse(tempCharacter.ToString(), out convertedInt);

            //숫자이면
            if (isNumber)
            {
                //숫자의 위치를 기록하고 루프 break
                priceStart = indexer;
                break;
            }
        }

        //숫자가 없다면 빈 문자열 반환.
        if (priceStart == -1)
        {
            return string.Empty;
        }

        return displayPrice.Substring(0, priceStart);
    }

    /// <summary>
    /// displayPrice에서 순수 가격만을 분리합니다.
    /// </summary>
    private string GetPrice(string displayPrice)
    {
        // Returns the text from the first digit to the end, so decimal points, separators and any
        // trailing unit stay in the price. The result is empty when no digit is found.
        char tempCharacter;
        int convertedInt;

        int priceStart = -1;

        //숫자가 나올 때 까지 문자열을 비교.
        for(int indexer = 0; indexer < displayPrice.Length; indexer++)
        {
            tempCharacter = displayPrice[indexer];

            //숫자인지 아닌지를 검사함.
            bool isNumber = int.TryParse(tempCharacter.ToString(), out convertedInt);

            //숫자이면
            if (isNumber)
            {
                //숫자의 위치를 기록하고 루프 break
                priceStart = indexer;
                break;
            }
        }

        //숫자가 없다면 빈 문자열 반환.
        if (priceStart == -1)
        {
            return string.Empty;
        }

        //숫자의 위치부터 끝까지의 부분문자열을 반환
        return displayPrice.Substring(priceStart, displayPrice.Length - priceStart);
    }

    /// <summary>
    /// Payment takes precedence, so the package is ignored whenever itemPayment is set. ResetCell
    /// clears both fields before setting one, so normally only one is present.
    /// </summary>
    void ConfirmPurchase()
    {
        // ItemPackage인지 아닌지로 판별한다.

        if(itemPayment != null)
        {
            ShopManager.ConfirmPayment(itemPayment, OnComplete);
        }
        else
        {
            ShopManager.ConfirmPurchase(itemPackage, OnComplete);
        }
    }

    /// <summary>
    /// Sets the user's cash to the current cash plus this payment's full quantity, then refreshes
    /// the resource top UI in the callback. It needs itemPayment to be set.
    /// </summary>
    void IncreaseGemForDev()
    {
        var cash = GameUserData.it.GetCash();
        Server.Instance.lineUserAttr_cash((bool onCashed) => ResourceTopUI.Instance.Refresh(), this.itemPayment.count + this.itemPayment.count_bonus + this.itemPayment.dc_count + (int)cash);
    }

    /// <summary>
    /// ConfirmPurchase의 콜백 함수인 OnComplete임.
    /// </summary>
    void OnComplete(bool isSuccess)
    {
        if (isSuccess)
        {
            SYTARADebug.Log("[PAYMENT] Purchase Success");

            // The payload is the label and the quantity from the last Refresh, joined by a comma.
            MsgQueueManager.it.push(EMsgType.Purchase, string.Format("{0},{1}", _itemLabel.ToString().Locale(), _quantity));

            // Refresh Resource top UI
            ResourceTopUI.Instance.Refresh();

            SoundManager.it.PlaySFX("sfx_shopcomplete");

            if (itemPayment != null)
            {
                // For event_id 2, the Cash product reload waits until the server call storing the
                // current server timestamp under LAST_PURCHASED_DOUBLE_EVENT returns; other
                // payments reload at once. Package purchases skip this reload.
                if(itemPayment.event_id == 2)
                {
                    Server.Instance.lineUserflag_update((bool isUpdate) =>
                    {
                        SYTARADebug.Log("[PAYMENT] Doule Event Time recorded ");
                        if(shop != null)
                        {
                            shop.GetProduct(ShopItemInfo.PKGShopCategory.Cash);
                        }
                    },
                    "LAST_PURCHASED_DOUBLE_EVENT", TimeManager.GetUnixTimeStampServerNow().ToString());
                }
                else if(shop != null)
                {
                    shop.GetProduct(ShopItemInfo.PKGShopCategory.Cash);
                }
            }
            
            // Payment purchases log their product id; package purchases derive their log tags from
            // the exchange type below.
            if (itemPayment != null)
            {
                GameUserData.it.SendGetMoneyLog(Growthy.MoneyLog.TAG.FC, Growthy.MoneyLog.EMrsn.G_BUY_AT_SHOP, itemPayment.product_id);
            }
            else if (itemPackage != null)
            {
                Growthy.MoneyLog.TAG taxTAG = Growthy.MoneyLog.TAG.None;
                Growthy.MoneyLog.EMrsn taxEmrsn = Growthy.MoneyLog.EMrsn.None;

                Growthy.MoneyLog.TAG taggingSourceTAG = Growthy.MoneyLog.TAG.None;
                Growthy.MoneyLog.EMrsn taggingSourceEmrsn = Growthy.MoneyLog.EMrsn.None;

                StringBuilder exchangeTypeSb = new StringBuilder();

                // Joins exchange_items and item_ids with a comma, using whichever are non-empty;
                // if both are empty, the string is empty.
                if (!string.IsNullOrEmpty(itemPackage.exchange_items))
                {
                    if (!string.IsNullOrEmpty(itemPackage.item_ids))
                    {
                        exchangeTypeSb.AppendFormat("{0},{1}", itemPackage.exchange_items, itemPackage.item_ids);
                    }
                    else
                    {
                        exchangeTypeSb.AppendFormat("{0}", itemPackage.exchange_items);
                    }
                }
                else
                {
                    exchangeTypeSb.AppendFormat("{0}", itemPackage.item_ids);
                }

                // Only the text before the first ':' decides the type. Example: "2:500,7:1" splits
                // into "2", "500,7" and "1", so type 2 is used. Type 2 tags SC with the gold
                // reason and 5 tags AP; any other type leaves all four tags None but still sends
                // the log.
                string[] exchangeTypeIndex = exchangeTypeSb.ToString().Split(':');

                if(exchangeTypeIndex != null && exchangeTypeIndex.Length > 0)
                {
                    switch (exchangeTypeIndex[0].IntValue())
                    {
                        case 2:
                            {
                                taxTAG = Growthy.MoneyLog.TAG.SC;
                                taggingSourceTAG = Growthy.MoneyLog.TAG.FC;

                                taxEmrsn = Growthy.MoneyLog.EMrsn.G_BUY_BY_1ST;
                                taggingSourceEmrsn = Growthy.MoneyLog.EMrsn.U_BUY_GOLD;
                            }
                            break;
                        case 5:
                            {
                                taxTAG = Growthy.MoneyLog.TAG.AP;
                                taggingSourceTAG = Growthy.MoneyLog.TAG.FC;

                                taxEmrsn = Growthy.MoneyLog.EMrsn.G_BUY_BY_1ST;
                                taggingSourceEmrsn = Growthy.MoneyLog.EMrsn.U_BUY_AP;
                            }
                            break;

                    }

                    GameUserData.it.SendTotalMoneyLog(taxTAG, taxEmrsn, taggingSourceTAG, taggingSourceEmrsn, itemPackage.line_item_id);
                }
            }
        }
        else
        {
            SYTARADebug.Log("[PAYMENT] Purchase Fail");

            // The cancel message depends on the entry type: a buy cancel for payments, an exchange
            // cancel for packages.
            if (itemPayment != null)
            {
                PopupManager.it.Alert(ELocale.MSG_BUY_CANCEL.ToString().Locale(), PopupType.SystemPopup);
            }
            else
            {
                PopupManager.it.Alert(ELocale.MSG_EXCHANGE_CANCEL.ToString().Locale(), PopupType.SystemPopup);
            }
        }
    }
}
