/*
 * Provides static lookups over the catalog tables in Statics.Instance and localized display text
 * for prices, quantities and item names. Payment lookups read the `payment` dictionary and keep
 * only Google-market or Google-store entries. Package lookups read `item_package`, filtering by
 * category, tag, type, line item ID, ID or sub type. Each lookup copies the dictionary keys or
 * values into a new list before scanning. GetPaymentEvent picks the payment event from user state
 * and a server event flag, and the formatting helpers turn packages and counts into strings for
 * the UI.
 */
using System;
using System.Collections.Generic;

public class ShopItemInfo : SYTARABehaviour
{
	// 상품구분
	public enum PMTShopCategory {
		// Main(cash shop)
		None = 0,
		CASH_SHOP = 1,		// 캐시상점
		GIFT_SHOP = 2,
		POPUP = 3,
		ICON_SHOP = 4,
	}

	public enum PMTType
	{
		RECV_ME = 0,
		RECV_FRIEND = 1,
		RECV_BOTH
	}

	/// <summary>
	/// ALL (-1) is a wildcard that GetPayment uses to skip event filtering.
	/// </summary>
	public enum PMTEventId {
		ALL = -1,
		NORMAL = 0,
		PLUS_30_PERCENT = 1,
		DOUBLE			= 2,

		FIRST_PURCHASE = 11,
		JOKUN = 22,

		SUBSC = 88,
		FT_SUBSC = 99,
	}

	/// <summary>
	/// The checks run in a fixed order and the first one that holds wins. Both the first-purchase
	/// case and the double case return DOUBLE, the 30% server event is checked only after them, and
	/// NORMAL is the fallback.
	/// </summary>
	public static PMTEventId GetPaymentEvent()
	{
		if (ServerModel.Instance.user_data.CanGetBOGO())
		{
			AldeLia.SYTARADebug.Log("첫 구매 가능");
			return PMTEventId.DOUBLE;
		}
		else if (ServerModel.Instance.user_data.CanGetDouble())
		{
			AldeLia.SYTARADebug.Log("2배 가능");
			return PMTEventId.DOUBLE;
		}
		else if (ServerStatic.LineGameEvent.IsValid(ServerStatic.LineGameEvent.EventID.crystal_30_bonus_event))
		{
			AldeLia.SYTARADebug.Log("30% 가능");
			return PMTEventId.PLUS_30_PERCENT;
		}

		AldeLia.SYTARADebug.Log("모든 현금 이벤트 불가능");
		return PMTEventId.NORMAL;
	}

	/// <summary>
	/// 결재 리스트를 구한다.
	/// </summary>
	public static List<ServerStatic.Payment> GetPayment(PMTShopCategory inCategory = PMTShopCategory.CASH_SHOP, PMTEventId inEventId = PMTEventId.ALL)
	{
		// The keys are copied so the loop can index by position and look each payment up in the
		// dictionary.
		List<int> _paymentKeyList = new List<int>(Statics.Instance.payment.Keys);
		List<ServerStatic.Payment> list = new List<ServerStatic.Payment>();

		for (int i = 0; i < _paymentKeyList.Count; i++)
		{
			var payment = Statics.Instance.payment[_paymentKeyList[i]];
			// Entries whose market is not "google" are dropped before the category and event
			// checks.
			if (payment.market != "google") continue;

            if (payment.category == (int)inCategory)
            {
				// An event of ALL accepts every event_id in the category; any other value must
				// match exactly.
				if (inEventId == PMTEventId.ALL || payment.event_id == (int)inEventId) {
					list.Add(payment);
                }
            }
		}
        
		return list;
	}

    /// <summary>
    /// This matches by substring, so an ID of "abc" also matches "abc_2". An empty argument matches
    /// every package.
    /// </summary>
    public static List<ServerStatic.ItemPackage> GetPackagesList(string lineItemID)
    {
        List<ServerStatic.ItemPackage> inItemList = new List<ServerStatic.ItemPackage>(Statics.Instance.item_package.Values);

        List<ServerStatic.ItemPackage> outList = new List<ServerStatic.ItemPackage>();
        for (int i = 0; i < inItemList.Count; i++)
        {
            ServerStatic.ItemPackage item = inItemList[i];
            if (item.line_item_id.Contains(lineItemID))
            {
                outList.Add(item);
            }
        }

        return outList;
    }

    /// <summary>
    /// lineitemid 검색
    /// </summary>
    public static ServerStatic.ItemPackage GetItemPackageWithLineItemId(string lineItemID)
    {
        List<ServerStatic.ItemPackage> inItemList = new List<ServerStatic.ItemPackage>(Statics.Instance.item_package.Values);

        for (int i = 0; i < inItemList.Count; i++)
        {
            ServerStatic.ItemPackage item = inItemList[i];
            if (item.line_item_id == lineItemID)
            {
                return item;
            }
        }

        return null;
    }

    /// <summary>
    /// This scans the values for an equal `id` and returns null when nothing matches.
    /// </summary>
    public static ServerStatic.ItemPackage GetItemPackageWithId(int id)
    {
        List<ServerStatic.ItemPackage> inItemList = new List<ServerStatic.ItemPackage>(Statics.Instance.item_package.Values);

        for (int i = 0; i < inItemList.Count; i++)
        {
            ServerStatic.ItemPackage item = inItemList[i];
            if (item.id == id)
            {
                return item;
            }
        }

        return null;
    }

    #region ItemPackage
    /// <summary>
    /// 상품구분
    /// </summary>
    public enum PKGType
    {
        Hidden = 0,
        Normal = 1,
        Event = 2,
    }

    /// <summary>
    /// 상품구분
    /// </summary>
    public enum PKGShopCategory
    {
        None = 0,
        Cash = 1,
        Coin = 2,
        Heart = 3,
        Gift = 4,
        Ready = 5,
        Etc = 6,
        Special = 7,
        InGame = 8,
        Gacha = 9,
    }

    /// <summary>
    /// 지불 타입
    /// </summary>
    public enum PKGItemType
    {
        NONE = 0,
        CASH = 1,
        COIN = 2,
        ITEM = 3,
        ANIMAL = 4,
        HEART = 5,
        BOMUL = 6,
    }

    /// <summary>
    /// These numbers are compared with ItemPackage.GetItemSubType(). GetItemLocale checks the same
    /// codes 11–14 and 51–54 as literals, so changing a value here means updating it there too.
    /// </summary>
    public enum ItemSubType
    {
        None = 0,

        PangHammer = 11,
        Change = 12,
        Wave = 13,
        GoldHammer = 14,

        GoldRush = 54,
        ScoreHunter = 53,
        EasyMode = 52,
        AddTurn = 51,

        Material_2001 = 2001,
        Material_2002 = 2002,
        Material_2003 = 2003,
        Material_2004 = 2004,
        Material_2005 = 2005,
        Material_2006 = 2006,
        Material_2007 = 2007,
        Material_2008 = 2008,
        Material_2009 = 2009,
        Material_2010 = 2010,

        NormalGacha = 4001,
        PremiumGacha = 4002,
        PremiumGacha5 = 4003,

        PassiveGacha = 134488,

        InGame_AddTurn = 91,
        InGame_NormalHammer = 92,
    }

    /// <summary>
    /// 상품 리스트를 구한다.
    /// </summary>
    public static List<ServerStatic.ItemPackage> GetPackages(PKGShopCategory inCategory, string inTag = "n", PKGType inType = PKGType.Normal)
    {
        var package_keyList = new List<int>(Statics.Instance.item_package.Keys);

        List<ServerStatic.ItemPackage> list = new List<ServerStatic.ItemPackage>();

        for (var i = 0; i < package_keyList.Count; i++)
        {
            var package = Statics.Instance.item_package[package_keyList[i]];
            if (package.category == (int)inCategory
                && package.tag == inTag
                && package.type == (int)inType)
            {
                list.Add(package);
            }
        }

        return list;
    }

    /// <summary>
    /// These are tag strings of the kind GetPackages compares against `package.tag`.
    /// </summary>
    private const string TAG_NORMAL = "n";
    private const string TAG_SALE_30 = "s30";
    private const string TAG_BOGO = "1+1";
    private const string TAG_SPECIAL = "sp";
    private const string TAG_DOUBLE = "x2";
    private const string TAG_FIRST = "f";
    private const string TAG_STARTER = "s";
    private const string TAG_GOLD = "gold";
    private const string TAG_GIFT = "gift";

    /// <summary>
    /// A null list means the whole package catalog is searched. It returns the first package with
    /// the sub type, or null.
    /// </summary>
    public static ServerStatic.ItemPackage GetSubItem(ItemSubType inSubType, List<ServerStatic.ItemPackage> inList = null)
    {
        List<ServerStatic.ItemPackage> list;
        if (inList == null)
        {
            list = new List<ServerStatic.ItemPackage>(Statics.Instance.item_package.Values);
        }
        else
        {
            list = inList;
        }

        for (int i = 0; i < list.Count; i++)
        {
            ServerStatic.ItemPackage item = list[i];
            if (item.GetItemSubType() == (int)inSubType)
            {
                return item;
            }
        }

        return null;
    }

    /// <summary>
    /// This returns every package with the sub type, or an empty list. A passed-in list is only
    /// read, never changed.
    /// </summary>
    public static List<ServerStatic.ItemPackage> GetSubItemsInList(ItemSubType inSubType, List<ServerStatic.ItemPackage> inList = null)
    {
        List<ServerStatic.ItemPackage> list;
        if (inList == null)
        {
            list = new List<ServerStatic.ItemPackage>(Statics.Instance.item_package.Values);
        }
        else
        {
            list = inList;
        }

        List<ServerStatic.ItemPackage> itemlist = new List<ServerStatic.ItemPackage>();
        for (int i = 0; i < list.Count; i++)
        {
            ServerStatic.ItemPackage item = list[i];
            if (item.GetItemSubType() == (int)inSubType)
            {
                itemlist.Add(item);
            }
        }

        return itemlist;
    }

    public static List<ServerStatic.ItemPackage> GetSubItemsInList(PKGShopCategory inCategory, ItemSubType inSubType, List<ServerStatic.ItemPackage> inList = null)
    {
        List<ServerStatic.ItemPackage> list;
        if (inList == null)
        {
            list = new List<ServerStatic.ItemPackage>(Statics.Instance.item_package.Values);
        }
        else
        {
            list = inList;
        }

        List<ServerStatic.ItemPackage> itemlist = new List<ServerStatic.ItemPackage>();
        for (int i = 0; i < list.Count; i++)
        {
            ServerStatic.ItemPackage item = list[i];
            // Unlike the overload above, this passes the category to GetItemSubType, so the sub
            // type compared here is the one resolved for that category.
            if (item.GetItemSubType((int)inCategory) == (int)inSubType)
            {
                itemlist.Add(item);
            }
        }

        return itemlist;
    }

    /// <summary>
    /// The string must split on ':' into exactly three parts, otherwise it returns -1. For "3:11:5"
    /// with index 1 it returns 11. An index outside 0–2 or a non-numeric part throws instead of
    /// returning -1.
    /// </summary>
    public static int GetItemElement(string ids, int index)
    {
        if (!string.IsNullOrEmpty(ids))
        {
            string[] splitIds = ids.Split(':');
            if (splitIds.Length == 3)
            {
                return int.Parse(splitIds[index]);
            }
        }

        return -1;
    }

    public static string GetDisplayPrice(ServerStatic.ItemPackage inItem, bool addText = true)
    {
        string displayPrice = string.Empty;
        // Cash packages show `cash` and all others show `coin`. A package that is neither is still
        // shown as a coin price.
        if (inItem.IsPurchaseWithCash())
        {
            if (addText)
            {
                // The amount is formatted to a string before it is inserted. Because of that, the
                // n1 specifier adds no grouping or decimals: a cash of 100 gives "100" followed by
                // the localized cash name.
                displayPrice = string.Format("{1:n1} {0}", "NAME_CASH".Locale(), string.Format("{0}", inItem.cash));
            }
            else
            {
                displayPrice = string.Format("{0}", inItem.cash);
            }
        }
        else
        {
            if (addText)
            {
                displayPrice = string.Format("{1:n1} {0}", "NAME_COIN".Locale(), string.Format("{0}", inItem.coin));
            }
            else
            {
                displayPrice = string.Format("{0}", inItem.coin);
            }
        }

        return displayPrice;
    }

    public static string GetOriginDisplayPrice(ServerStatic.ItemPackage inItem)
    {
        return inItem.GetLocalDisplayPrice();
    }

    public static string GetDisplayPrice(ServerStatic.Payment inItem)
    {
        string displayPrice;

        // The store's price from billing product info is used only when that set is loaded, the
        // product ID is non-empty and the set has that ID. Otherwise the price stored in the
        // static table is shown.
        if (LineSDK.TridentSDKManager.Instance.billingProductInfoSet != null && !ExtensionMethod.IsNullOrEmpty(inItem.product_id) && LineSDK.TridentSDKManager.Instance.billingProductInfoSet.ContainsKey(inItem.product_id))
        {
            displayPrice = LineSDK.TridentSDKManager.Instance.billingProductInfoSet[inItem.product_id].displayPrice;
        }
        else
        {
            displayPrice = inItem.GetLocalDisplayPrice();
            AldeLia.SYTARADebug.Log("[ProductInfo] using Static Info");
        }

        return displayPrice;
    }

    /// <summary>
    /// This filters on `store_code` rather than the `market` field used by GetPayment. Duplicate
    /// product IDs in the table are kept.
    /// </summary>
    public static string[] GetPaymentProductIds()
    {
        List<string> productIds = new List<string>();

        string store_code = "google";
		foreach (var each in Statics.Instance.payment.Values)
		{
            if (each.store_code == store_code)
            {
                productIds.Add(each.product_id);
            }
		}
        return productIds.ToArray();
    }

    public static string GetDetailItemQuantityText(int buyCount, int bonusCount, int eventCount = 0)
    {
        var ss = new System.Text.StringBuilder();
        // The number string is passed as a format string. Digits contain no braces, so it is
        // appended unchanged.
        ss.AppendFormat(buyCount.ToString());

        string tmp = null;
        int count = 0;
        // Event bonus counts are added to the regular bonus. For buy 10, bonus 2 and event 3, the
        // text is "10+" then the event and bonus labels, then 5. With no event it is "10+" then
        // the bonus label, then 2.
        if (eventCount > 0)
        {
            tmp = string.Format("{0}{1}", "DESC_OPTION_EVENT".Locale(), "DESC_BONUS".Locale());
            count = bonusCount + eventCount;
        }
        else
        {
            tmp = "DESC_BONUS".Locale();
            count = bonusCount;
        }
        ss.AppendFormat("+{0}{1}", tmp, count);
        // The text is wrapped in rich-text size and color tags. The event version uses size 20
        // instead of 24, since its label is longer.
        return string.Format("<size={0}><color={1}>[{2}]</color></size>", (eventCount > 0 ? "20" : "24"), "#EE9628FF", ss);
    }

    /// <summary>
    /// CASH, COIN and HEART map straight to a name, and ITEM is resolved by subType. NONE, ANIMAL,
    /// BOMUL and any unmatched subType return an empty string.
    /// </summary>
    public static string GetItemLocale(PKGItemType type, int subType = -1)
    {
        string itemLocale = string.Empty;

        switch (type)
        {
            case PKGItemType.CASH:
                itemLocale = "NAME_CASH".Locale();
                break;
            case PKGItemType.COIN:
                itemLocale = "NAME_COIN".Locale();
                break;
            case PKGItemType.HEART:
                itemLocale = "NAME_HEART".Locale();
                break;
            case PKGItemType.ITEM:
                if (subType == 11)
                {
                    itemLocale = "NAME_PANG_HAMMER".Locale();
                }
                else if (subType == 12)
                {
                    itemLocale = "NAME_CHANGE".Locale();
                }
                else if (subType == 13)
                {
                    itemLocale = "NAME_MISSILE".Locale();
                }
                else if (subType == 14)
                {
                    itemLocale = "NAME_GOLD_PANG_HAMMER".Locale();
                }
                else if (subType == 51)
                {
                    itemLocale = "NAME_PLUS_MOVES".Locale();
                }
                else if (subType == 52)
                {
                    itemLocale = "NAME_EASY_MODE".Locale();
                }
                else if (subType == 53)
                {
                    itemLocale = "NAME_SCORE_HUNTER".Locale();
                }
                else if (subType == 54)
                {
                    itemLocale = "NAME_GOLD_RUSH".Locale();
                }
                else if (subType == EmojiManager.NORMAL_COUPON)
                {
                    itemLocale = "NAME_COUPON1".Locale();
                }
                else if (subType == EmojiManager.PREMIUM_COUPON)
                {
                    itemLocale = "NAME_COUPON2".Locale();
                }
                else if (subType == EmojiManager.PREMIUM5_COUPON)
                {
                    itemLocale = "NAME_COUPON3".Locale();
                }
                else if (subType > EmojiManager.RESOURCE_START_ID && subType < EmojiManager.RESOURCE_END_ID)
                {
                    itemLocale = "NAME_MATERIAL".Locale();
                }
                else if (subType > EmojiManager.EMOJI_ITEM_ID && subType <= EmojiManager.EMOJI_EVENT_ITEM_ID_MAX)
                {
                    itemLocale = "TTL_CHARACTER_STORAGE".Locale();
                }
                break;
            default:
            break;
        }

        return itemLocale;
    }
#endregion ItemPackage
}
