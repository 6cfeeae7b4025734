/*
 * Holds one package record and reads its item strings, which are comma-separated entries of three
 * colon-separated integers. GetItemElement picks the first exchange_items entry, or the whole
 * item_ids text when exchange_items is empty, and the type, sub-type and count getters index into
 * that triple. GetPurchasingItemInPackage joins exchange_items before item_ids into one token
 * list, and the money-item checks convert tokens through IntValue and compare them with
 * RewardData.ERewardType codes.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text;

namespace ServerStatic
{
    public class ItemPackage
    {
        public int id;

        public string line_item_id;

        public string name;

        public int type;

        public int category;

        public int order;

        public string tag;

        public string title_text;

        public int dc_percent;

        public string country;

        public string available_time;

        public int available_count;

        public string exchange_items;

        public string item_ids;

        public int cash;

        public int coin;

        public bool sale;

        public string GetLocalDisplayPrice()
        {
            return "jp";
        }

        /// <summary>
        /// 해당 아이템이 현금(real money)으로 구매해야 하는 아이템인지 판별한다.
        /// </summary>
        /// <returns>true : 현금 구매</returns>
        public bool IsPurchaseWithCash()
        {
            // Any positive cash counts as a real-money item; 0 or a negative value does not.
            return cash > 0;
        }

        /// <summary>
        /// 패키지 내의 수량을 리턴
        /// </summary>
        public int GetItemCount()
        {
            // GetItemElement returns -1 when there is no usable three-part entry, so the count is
            // clamped to 0; e.g. "3:12:5" gives 5, while an empty package gives 0.
            return GetItemElement(2) <= 0 ? 0 : GetItemElement(2);
        }

        /// <summary>
        /// Middle number of the first entry, or -1 when that entry is missing or not exactly three
        /// parts.
        /// </summary>
        public int GetItemSubType()
        {
            return GetItemElement(1);
        }

        /// <summary>
        /// Scans every comma entry of the chosen text for one whose first number equals inCategory
        /// and returns its middle number, or -1 when none matches.
        /// </summary>
        public int GetItemSubType(int inCategory)
        {
            return GetItemElement(inCategory, 1);
        }

        /// <summary>
        /// 패키지 내의 아이템 타입을 리턴. item_1 타입을 기준으로 한다. 
        /// </summary>
        public int GetItemType()
        {
            // Returns -1 when the chosen text is empty or its first entry does not split into
            // exactly three parts.
            return GetItemElement(0);
        }

        /// <summary>
        /// Because index 0 is the very number compared with inCategory, this returns inCategory
        /// itself when a matching entry exists, and -1 otherwise.
        /// </summary>
        public int GetItemType(int inCategory)
        {
            return GetItemElement(inCategory, 0);
        }

        /// <summary>
        /// Reads one of the three numbers of the package's first item entry. A non-empty
        /// exchange_items wins and only its first comma entry is used; otherwise the whole item_ids
        /// text is used and split on ':' alone, so item_ids "3:1:2,3:4:5" yields five parts and
        /// returns -1. int.Parse throws if the chosen part is not a number.
        /// </summary>
        private int GetItemElement(int index)
        {
            StringBuilder builder = new StringBuilder();
            if (String.IsNullOrEmpty(exchange_items) == false)
            {
                string[] values = exchange_items.Split(',');
                if (values.Length > 0)
                {
                    builder.AppendFormat("{0}", values[0]);
                }
            }
            else
            {
                // A null item_ids formats as nothing, so the builder stays empty and the method
                // returns -1.
                builder.AppendFormat("{0}", item_ids);
            }

            if (String.IsNullOrEmpty(builder.ToString()) == false)
            {
                string[] values = builder.ToString().Split(':');
                // Only an entry with exactly three parts is read; e.g. "3:12:5" with index 1 gives
                // 12.
                if (values.Length == 3)
                {
                    return int.Parse(values[index]);
                }
            }

            return -1;
        }

        /// <summary>
        /// Uses the same choice of source text as the one-argument overload but splits it on ','
        /// and scans each entry. Because exchange_items contributes only its first entry, the
        /// search covers several entries only when the item_ids branch is taken.
        /// </summary>
        private int GetItemElement(int inCategory, int index)
        {
            StringBuilder builder = new StringBuilder();
            if (String.IsNullOrEmpty(exchange_items) == false)
            {
                string[] values = exchange_items.Split(',');
                if (values.Length > 0)
                {
                    builder.AppendFormat("{0}", values[0]);
                }
            }
            else
            {
                builder.AppendFormat("{0}", item_ids);
            }

            if (String.IsNullOrEmpty(builder.ToString()) == false)
            {
                string[] values = builder.ToString().Split(',');
                if (values == null || values.Length <= 0)
                    return -1;

                for (int i = 0; i < values.Length; ++i)
                {
                    string[] items = values[i].Split(':');

                    // Entries with one or two parts pass this check, so they must still hold the
                    // requested index or the lookup below throws.
                    if (items == null || items.Length <= 0 || items.Length > 3)
                        continue;

                    int category = int.Parse(items[0]);

                    // The first entry with a matching category wins; later entries with the same
                    // category are never read.
                    if (category != inCategory)
                        continue;

                    return int.Parse(items[index]);
                }
            }

            return -1;
        }

        /// <summary>
        /// Builds the list of raw entry strings, exchange_items first, then item_ids; e.g.
        /// "2:0:500" and "3:7:1" give ["2:0:500", "3:7:1"]. A package with neither field set still
        /// returns one empty string, because splitting "" gives a single element.
        /// </summary>
        public List<string> GetPurchasingItemInPackage()
        {
            StringBuilder builder = new StringBuilder();
            if (String.IsNullOrEmpty(exchange_items) == false)
            {
                if (String.IsNullOrEmpty(item_ids) == false)
                    builder.AppendFormat("{0},{1}", exchange_items, item_ids);
                else
                    builder.AppendFormat("{0}", exchange_items);
            }
            else
            {
                builder.AppendFormat("{0}", item_ids);
            }

            string[] values = builder.ToString().Split(',');

            List<string> m_items = new List<string>();
            for (int i = 0; i < values.Length; ++i)
            {
                m_items.Add(values[i]);
            }

            return m_items;
        }

        /// <summary>
        /// Classifies the main package item. Without a token it uses the first list entry, which
        /// comes from exchange_items whenever that is set; with a token it takes the text before
        /// its first ':'. Codes CASH, COIN and HEART map to the matching PKGItemType, and any other
        /// value gives NONE.
        /// </summary>
        public ShopItemInfo.PKGItemType MoneyItemTypeForPackageMainItem(string inToken = null)
        {
            var items = GetPurchasingItemInPackage();

            string value = null;
            if (inToken == null)
                value = GetPurchasingItemInPackage()[0];
            else
                value = inToken.Split(':')[0];

            switch (value.IntValue())
            {
                case (int)RewardData.ERewardType.CASH:
                    return ShopItemInfo.PKGItemType.CASH;
                case (int)RewardData.ERewardType.COIN:
                    return ShopItemInfo.PKGItemType.COIN;
                case (int)RewardData.ERewardType.HEART:
                    return ShopItemInfo.PKGItemType.HEART;
            }

            return ShopItemInfo.PKGItemType.NONE;
        }

        /// <summary>
        /// Looks only at the entries after the first and returns true as soon as one converts to a
        /// CASH, COIN or HEART code; a package with a single entry returns false.
        /// </summary>
        public bool HasMoneyItemIn_Sub_PackageItem()
        {
            List<string> items = GetPurchasingItemInPackage();
            if(items.Count > 1) {
                string value = null;
                for(int i = 1; i < items.Count; i++) {
                    value = items[i];
                    if(value.IntValue() == (int)RewardData.ERewardType.CASH || 
                       value.IntValue() == (int)RewardData.ERewardType.COIN || 
                       value.IntValue() == (int)RewardData.ERewardType.HEART) {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
