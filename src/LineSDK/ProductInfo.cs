/*
 * Plain holder of five string fields for a product, including price.
 */
namespace LineSDK
{
    public class ProductInfo
    {
        public string productId;
        public string currency;
        public string price;
        public string displayPrice;
        public string storeLocation;  

    }
}
