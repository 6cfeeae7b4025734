// Stand-in for the LINE SDK's native layer: the billing service. Prices come from the product id; no purchase is paid unless a test sets BillingService.TestPurchasesPay.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Trident {

public class BillingService : Service {
  public delegate void GetProductInfoCallbackDelegate(bool isSuccess, BillingProductInfoList result, Error error);
  public delegate void DoPurchaseCallbackDelegate(bool isSuccess, string result, string returnParam, Error error);

  /// <summary>
  /// Test switch, off by default: while off every purchase ends as not paid (the store reports it
  /// cancelled). Only a test's own code sets it.
  /// </summary>
  public static bool TestPurchasesPay = false;

  private static int orderCount = 0;

  internal BillingService(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public override ServiceType type() {
    return ServiceType.ServiceBilling;
  }

  /// <summary>Answers every id asked: the price in yen is the last number in the id (100 when there is none).</summary>
  public void getProductInfo(StringList productIdList, GetProductInfoCallbackDelegate callback) {
    List<BillingProductInfo.Native> products = new List<BillingProductInfo.Native>();
    foreach (string productId in (List<string>)productIdList.native) {
      Match digits = Regex.Match(productId, @"(\d+)\D*$");
      int price;
      if (!digits.Success || !int.TryParse(digits.Groups[1].Value, out price) || price == 0) price = 100;
      BillingProductInfo.Native product = new BillingProductInfo.Native();
      product.productId = productId;
      product.currency = "JPY";
      product.price = price.ToString();
      product.displayPrice = string.Format("¥{0:n0}", price);
      product.storeLocation = "JP";
      products.Add(product);
    }
    callback(true, new BillingProductInfoList(NativeHandles.Of(products), true), null);
  }

  public void doPurchase(string productId, string cpId, string serviceUrl, DoPurchaseCallbackDelegate callback, string returnParam, string shopOrderId, string comment) {
    if (!TestPurchasesPay) {
      callback(false, null, null, new Error(NativeHandles.Of(new NativeError((int)BillingError.BillingAppStoreCancelError, "Purchase canceled by user")), true));
      return;
    }
    orderCount++;
    string result = string.Format("{{\"productId\":\"{0}\",\"orderId\":\"STANDIN.{1}\",\"purchaseTime\":{2}}}", productId, orderCount, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
    // The store tells the game's server (the stand-in's /store/paid) who paid for what; the client's consume then counts it.
    using (System.Net.Http.HttpClient http = new System.Net.Http.HttpClient())
      http.PostAsync(Config.SERVER_URL + "store/paid", new System.Net.Http.StringContent(string.Format("{{\"platform_id\":\"{0}\",\"product_id\":\"{1}\"}}", TridentNative.ProviderKey, productId))).Wait();
    callback(true, result, returnParam, null);
  }
}

public class BillingProductInfo : NativeProxy {
  internal class Native {
    internal string productId, currency, price, displayPrice, storeLocation;
  }

  internal BillingProductInfo(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  private Native n {
    get { return (Native)native; }
  }

  public string getProductId() { return n.productId; }
  public string getCurrency() { return n.currency; }
  public string getPrice() { return n.price; }
  public string getDisplayPrice() { return n.displayPrice; }
  public string getStoreLocation() { return n.storeLocation; }
}

public class BillingProductInfoList : NativeProxy {
  internal BillingProductInfoList(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public BillingProductInfoVector getProductList() {
    return new BillingProductInfoVector(NativeHandles.Of(native), false);
  }
}

public class BillingProductInfoVector : NativeProxy, IEnumerable<BillingProductInfo> {
  internal BillingProductInfoVector(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public IEnumerator<BillingProductInfo> GetEnumerator() {
    foreach (BillingProductInfo.Native product in (List<BillingProductInfo.Native>)native) {
      yield return new BillingProductInfo(NativeHandles.Of(product), true);
    }
  }

  IEnumerator IEnumerable.GetEnumerator() {
    return GetEnumerator();
  }
}

}
