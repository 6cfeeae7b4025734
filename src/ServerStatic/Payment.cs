/*
 * Holds one payment record with per-country prices and formats the price to display for the
 * device's country code.
 */
using AldeLia;

namespace ServerStatic
{    
    public class Payment
    {
        public int id;

        public string market;

        public string store_code;

        public string product_id;

        public string icon_image;

        public int event_id;

        public int type;

        public int category;

        public int order;

        public string name;

        public int price;

        public int price_KR;

        public float price_US;

        public int price_JP;

        public float price_TW;

        public float price_TH;

        public float price_ID;

        public float price_es;

        public float price_CN;

        public int count;

        public int count_bonus;
        
        public int dc_count;

        public int item_package_id;

        /// <summary>
        /// 상점에서 국가별 결제 정보 상품 가격을 보여준다.
        /// </summary>
        public string GetLocalDisplayPrice()
        {
            SYTARADebug.Log(string.Format("Country Code for price : {0}", Sns.Instance.coreInfo.countryCode));
            
            // Only "kr", "jp" and "jpn" get local prices; every other code, including an empty
            // one, falls back to price_US with a USD label.
            switch (Sns.Instance.coreInfo.countryCode)
            {
                case "kr":
                    // ToString runs before formatting, so {0:n0} receives a string and adds no
                    // grouping or rounding; e.g. 12000 prints as "KRW 12000" and a price_US of
                    // 0.99 prints as "USD 0.99".
                    return string.Format("KRW {0:n0}", price_KR.ToString()); 
                case "jp":
                case "jpn":
                    return string.Format("JPN {0:n0}", price_JP.ToString()); 
                default:
                    return string.Format("USD {0:n0}", price_US.ToString()); 
            }
        }

    }
}
