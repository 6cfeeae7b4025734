/*
 * Shop popup for the category passed in the "type" parameter. PrevOpen reads that category and an
 * optional cancel callback, loads the products, shows the matching roof banner and hooks the two
 * terms buttons. Non-cash categories read their packages and show them at once. The cash category
 * reads payments and runs a coroutine that waits for platform product info, requesting it when no
 * info set is cached, before showing them. Showing puts the third-from-last item in the HOT cell,
 * the last item in the BARGAIN cell and the rest in the list controller.
 */
using LineSDK;
using ServerStatic;
using AldeLia;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ショップ画面
/// </summary>
[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupCashShop")]
public class PopupCashShop : BasePopup
{
    /// <summary>
    /// Featured cells filled from fixed positions near the end of the product list by ShowProduct.
    /// </summary>
    public CashShopItemCell hit01Item;
    public CashShopItemCell hit02Item;

    [SerializeField] private GameObject roofGem;
    [SerializeField] private GameObject roofCoin;
    [SerializeField] private GameObject roofHeart;

    [SerializeField] private Button btnClose;

    [SerializeField] private CashShopListController controller;
    public Button btnFSM;
    public Button btnSCTL;
    public Text txtFSM;
    public Text txtSCTL;

    public ShopItemInfo.PKGShopCategory category;
    // Cancel時処理
    BasePopup.Callback cancelCallback;

    /// <summary>
    /// Set by OnGetProductInfo; GetPlatformProductInfo polls it every frame before showing
    /// payments.
    /// </summary>
    bool _isGetProductInfo;

    protected override void Initialize()
    {
        ResourceTopUI.Instance.Refresh();
        Localize();
        btnClose.onClick.AddListener(OnClose);
    }

    private void Localize ()
    {
        txtFSM.text = ELocale.BTN_FSM.ToString ().Locale ();
        txtSCTL.text = ELocale.BTN_SCTL.ToString ().Locale ();
    }

    /// <summary>
    /// When no product info set is cached, the featured cells are hidden and info for all payment
    /// product IDs is requested. Otherwise the handler is called directly, so the wait loop ends at
    /// once.
    /// </summary>
    IEnumerator GetPlatformProductInfo(ShopItemInfo.PMTShopCategory category, List<Payment> inProductList )
    {
        if ( TridentSDKManager.Instance.billingProductInfoSet == null )
        {
            hit01Item.gameObject.SetActive( false );
            hit02Item.gameObject.SetActive( false );

            PopupManager.it.SetLoadingVisible( true );
            TridentSDKManager.Instance.Purchase_GetProductInfo( OnGetProductInfo, ShopItemInfo.GetPaymentProductIds() );
        }
        else
        {
            OnGetProductInfo( true, null );
        }

        // Waits frame by frame until OnGetProductInfo has set the flag.
        while ( !_isGetProductInfo )
        {
            yield return new WaitForEndOfFrame();
        }

        ShowProduct( inProductList, category );
    }

    /// <summary>
    /// result and productInfoList are only logged; the cells are shown again, the flag is set and
    /// loading is hidden in either case.
    /// </summary>
    void OnGetProductInfo( bool result, Dictionary<string, ProductInfo> productInfoList )
    {
        hit01Item.gameObject.SetActive( true );
        hit02Item.gameObject.SetActive( true );

        _isGetProductInfo = true; 
        SYTARADebug.Log( string.Format( "TRIDENT get product info : {0}, \ninfoList: {1}", result,  productInfoList == null ? "no data" : productInfoList.Count.ToString() ) );
        PopupManager.it.SetLoadingVisible( false );
    }

    protected override void PrevOpen()
    {
        base.PrevOpen();

        // A missing "type" key makes this unboxing cast throw, so callers must always pass it.
        var type = (ShopItemInfo.PKGShopCategory)_param[ "type" ];
        category = type;

        if (_param.ContainsKey("cancelCallback")) 
        {
            cancelCallback = (BasePopup.Callback) _param["cancelCallback"];
		}

        GetProduct( type );

        // All roofs are hidden first, so only Cash, Coin and Heart show one, and any other
        // category shows none.
        roofGem.SetActive(false);
        roofCoin.SetActive(false);
        roofHeart.SetActive(false);

        switch (type) {
            case ShopItemInfo.PKGShopCategory.Cash:
                roofGem.SetActive(true);
                break;
            case ShopItemInfo.PKGShopCategory.Coin:
                roofCoin.SetActive(true);
                break;
            case ShopItemInfo.PKGShopCategory.Heart:
                roofHeart.SetActive(true);
                break;
        }

        // Listeners are attached on every PrevOpen.
        btnSCTL.onClick.AddListener(OnTouchSCTL);
        btnFSM.onClick.AddListener(OnTouchFSM);
    }

    void OnTouchSCTL()
    {
        TridentSDKManager.Instance.ShowSCTLTerms();
    }

    void OnTouchFSM()
    {
        TridentSDKManager.Instance.ShowFSMTerms();
    }

    void ShowPolicy() 
    {
        // The terms buttons are shown only when the user language is exactly "ja".
        var isPolicyShow = (PopupLanguage.GetUserLanguage() == "ja");
        SetShopPolicyState( isPolicyShow );
    }

    public bool IsPolicyShowing()
    {
        // Both terms buttons are always toggled together, so the FSM button's state stands for
        // both.
        return btnFSM.IsActive();
    }

    void SetShopPolicyState( bool isShow )
    {
        btnFSM.gameObject.SetActive(isShow);
        btnSCTL.gameObject.SetActive(isShow);
    }

    public void GetProduct(ShopItemInfo.PKGShopCategory inCategory)
    {
        ShowPolicy();

        // Cash goes through the coroutine because payments need platform product info; the other
        // categories are shown synchronously.
        if ( inCategory != ShopItemInfo.PKGShopCategory.Cash )
        {
            List<ItemPackage> products = ShopItemInfo.GetPackages( inCategory, "n", ShopItemInfo.PKGType.Normal );
            ShowProduct( products, inCategory );
        }
        else
        {
            var products = ShopItemInfo.GetPayment(ShopItemInfo.PMTShopCategory.CASH_SHOP, ShopItemInfo.GetPaymentEvent() );
            StartCoroutine( GetPlatformProductInfo( ShopItemInfo.PMTShopCategory.CASH_SHOP, products) );
        }
    }

    /// <summary>
    /// With 5 items, index 2 goes to HOT, index 4 to BARGAIN, and 0, 1 and 3 to the list. With 2
    /// items, count-3 is -1, so index 1 goes to BARGAIN and HOT keeps whatever it held before.
    /// </summary>
    void ShowProduct(List<ItemPackage> inList, ShopItemInfo.PKGShopCategory inCategory)
    {
        hit01Item.gameObject.SetActive( true );
        hit02Item.gameObject.SetActive( true );
        List<ItemPackage> normalList = new List<ItemPackage>();
        for (int i = 0; i < inList.Count; i++) {
            if (i == inList.Count - 3) {
                hit01Item.itemPackage = inList[i];
                hit01Item.ShowRibbon(CashShopItemCell.CellType.HOT);
                hit01Item.Refresh(inCategory);
            } else if (i == inList.Count - 1) {
                hit02Item.itemPackage = inList[i];
                hit02Item.ShowRibbon(CashShopItemCell.CellType.BARGAIN);
                hit02Item.Refresh(inCategory);
            } else {
                normalList.Add(inList[i]);
            }
        }
        controller.UpdateList(normalList, inCategory, this);
    }

    /// <summary>
    /// Same split as the package overload, but the controller is also reloaded after the update.
    /// </summary>
    void ShowProduct(List<Payment> inList, ShopItemInfo.PMTShopCategory inCategory)
    {
        hit01Item.gameObject.SetActive( true );
        hit02Item.gameObject.SetActive( true );
        List<Payment> normalList = new List<Payment>();
        for (int i = 0; i < inList.Count; i++) {
            if (i == inList.Count - 3) {
                hit01Item.itemPayment = inList[i];
                hit01Item.ShowRibbon(CashShopItemCell.CellType.HOT);
                hit01Item.Refresh(inCategory);
            } else if (i == inList.Count - 1) {
                hit02Item.itemPayment = inList[i];
                hit02Item.ShowRibbon(CashShopItemCell.CellType.BARGAIN);
                hit02Item.Refresh(inCategory);
            } else {
                normalList.Add(inList[i]);
            }
        }
        controller.UpdateList(normalList, inCategory, this);
        controller.Reload();
    }

    /// <summary>
    /// The cancel callback runs with null before the popup exits, and only when one was passed in.
    /// </summary>
    public void OnClose()
    {
        if (cancelCallback != null)
        {
            this.cancelCallback(null);
        }

        if (PopupManager.it.ContainsPopup(typeof(PopupGameStart)))
        {
            var start = (PopupGameStart)PopupManager.it.GetPopup(typeof(PopupGameStart));
            start.SelectCancelPassiveItem();
        }

        Exit();

    } // OnClose
} // Class
