/*
 * Shows one gacha product in the gacha popup and runs its purchase flow. Init sets the event
 * badges, background, cost label and grade range from the reward data. OnBuy pays in one of three
 * ways: with a free coupon, by buying the package through ShopManager, or with no payment when
 * EmojiManager.FREE_USE is set. A successful payment leads to OnCompleteUseCoupon, which rolls the
 * results, groups them by emoji id and sends them with lineItem_add. OnCompleteGachaResult then
 * logs each roll, rebuilds the emoji list and opens PopupEmojiGachaResult. Init must run before
 * OnBuy, because the flow reads productID, package, couponCount, minGrade and maxGrade, which Init
 * sets.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using SimpleJSON;
using AldeLia;

public class EmojiGachaItem : UIBehaviour 
{
    public Button       btnBuy;

    public GameObject[] bgs;
    public GameObject   best;

    public GameObject[] firstGrade;
    public GameObject[] secondGrade;
    public GameObject[] btnTypeObject;

    public Text         titleText;
    public Text         secondText;
    public Text         costText;

    [SerializeField]
    private GameObject  goldUpEventImage;
    [SerializeField]
    private GameObject  gachaSaleEventImage;

    private PopupEmoji              _rootPopup;
    private PopupEmojiGacha         _gachaPopup;
    /// <summary>
    /// Emojis rolled by the latest purchase, one entry per roll with duplicates kept. This list is
    /// what the result popup receives.
    /// </summary>
    private List<EmojiData>         resultData = new List<EmojiData>();
    /// <summary>
    /// resultData grouped by emoji id with a count, rebuilt on every purchase and used only to
    /// build the server request.
    /// </summary>
    private List<EmojiAddData>      resultAddData = new List<EmojiAddData>();
    private ServerStatic.GachaReward rewardData;

    private EmojiManager.ProductID  productID;

    /// <summary>
    /// Lowest and highest grade with a nonzero rate. Both are set in Init and passed to every roll.
    /// </summary>
    private EmojiManager.Grade      minGrade;
    private EmojiManager.Grade      maxGrade;

    private int                     cashCost;
    private int                     coinCost;
    /// <summary>
    /// Free coupons held for this product. Above zero, the button spends a coupon instead of
    /// showing a price.
    /// </summary>
    private int                     couponCount;
    private ServerStatic.ItemPackage package;

    private bool _useCoupon      = false;
    
    protected override void Awake () 
    {
        base.Awake ();

        btnBuy.onClick.AddListener (OnBuy);
    }

    public void Init(PopupEmoji popup, PopupEmojiGacha gachaPopup, ServerStatic.GachaReward data, int freeCouponCount, ServerStatic.ItemPackage itemPackage, bool goldUpOn = false, bool saleOn = false)
    {
        _rootPopup = popup;
        _gachaPopup = gachaPopup;
        rewardData = data;

        // Each badge is switched off first and turned on only when its flag is set, so a repeated
        // Init reflects the current flags.
        gachaSaleEventImage.SetActive(false);

        if(saleOn)
        {
            gachaSaleEventImage.SetActive(true);
        }

        goldUpEventImage.SetActive (false);

        if (goldUpOn)
        {
            goldUpEventImage.SetActive (true);

            // With both badges on, the gold-up badge moves right by its own width so it sits
            // beside the sale badge rather than over it.
            if (saleOn) {
                float xPos = goldUpEventImage.transform.localPosition.x+goldUpEventImage.GetComponent<RectTransform>().sizeDelta.x;
                float yPos = goldUpEventImage.transform.localPosition.y;

                goldUpEventImage.transform.localPosition = new Vector2(xPos,yPos);
            }            
        }

        // With a null reward, Init sets no cost, grades or product, and OnBuy returns at once.
        if (rewardData != null) 
        {
            couponCount = freeCouponCount;
            package = itemPackage;

            productID = (EmojiManager.ProductID)(data.product_id);

            switch (productID) {
            case EmojiManager.ProductID.PRIMIUM5:
                bgs [0].gameObject.SetActive (true);
                break;
            case EmojiManager.ProductID.PRIMIUM:
            case EmojiManager.ProductID.PRIMIUM_FREE:
                bgs [1].gameObject.SetActive (true);
                break;
            case EmojiManager.ProductID.NORMAL:
            case EmojiManager.ProductID.NORMAL_FREE:
                bgs [2].gameObject.SetActive (true);
                break;
            }

            // With coupons, the label shows the coupon count and a coupon icon. Premium products
            // use button slot 3 and normal products use slot 2.
            if (couponCount > 0) {
                switch (productID) {
                case EmojiManager.ProductID.PRIMIUM5:
                    btnTypeObject [3].gameObject.SetActive (true); 
                    btnTypeObject[3].GetComponent<Image>().sprite = AssetManager.it.GetSprite (AssetManager.TYPE.ITEM, "3:" + EmojiManager.PREMIUM_COUPON.ToString (), true);
                    break;
                case EmojiManager.ProductID.PRIMIUM:
                case EmojiManager.ProductID.PRIMIUM_FREE:
                    btnTypeObject [3].gameObject.SetActive (true); 
                    btnTypeObject[3].GetComponent<Image>().sprite = AssetManager.it.GetSprite (AssetManager.TYPE.ITEM, "3:" + EmojiManager.PREMIUM_COUPON.ToString (), true);
                    break;
                case EmojiManager.ProductID.NORMAL:
                case EmojiManager.ProductID.NORMAL_FREE:
                    btnTypeObject [2].gameObject.SetActive (true); 
                    btnTypeObject[2].GetComponent<Image>().sprite = AssetManager.it.GetSprite (AssetManager.TYPE.ITEM, "3:" + EmojiManager.NORMAL_COUPON.ToString (), true);
                    break;
                }

                costText.text = couponCount.ToString ();
            } 
            else 
            {
                // pay_num must split into exactly two parts on ':'. Only the first part, the pay
                // type, is read here, and the shown cost comes from the package. Type 1 shows
                // package.cash and any other type shows package.coin. The button slot is the type
                // minus one, so type 1 lights slot 0 and type 2 lights slot 1.
                string[] payNum = rewardData.pay_num.Split (':');
                if (payNum.Length == 2) 
                {
                    int payType = int.Parse (payNum [0]);
                    if (payType == 1) 
                    {
                        cashCost = package.cash;
                        costText.text = cashCost.ToString ();
                    } 
                    else 
                    {
                        coinCost  = package.coin;
                        costText.text = coinCost.ToString ();
                    }

                    btnTypeObject [payType - 1].gameObject.SetActive (true);
                }
            }

            Localize();

            // Rates are listed in grade order, so a list index cast to EmojiManager.Grade gives
            // the matching grade.
            List<int> gradeRate = new List<int> ();
            gradeRate.Add (rewardData.bronze_rate);
            gradeRate.Add (rewardData.sliver_rate);
            gradeRate.Add (rewardData.gold_rate);

            // minGrade is the first nonzero rate counting up and maxGrade the first counting down.
            // For example, rates 0, 70, 30 give indices 1 and 2. If every rate is zero, both stay
            // BRONZE.
            minGrade = EmojiManager.Grade.BRONZE;
            for (int i = 0; i < gradeRate.Count; i++) 
            {
                int rate = gradeRate [i];
                if (rate > 0) {
                    minGrade = (EmojiManager.Grade)i;
                    break;
                }
            }

            maxGrade = EmojiManager.Grade.BRONZE;
            // The downward scan stops before index 0 because BRONZE is already the default.
            for (int i = gradeRate.Count - 1; i > 0; i--) 
            {
                int rate = gradeRate [i];
                if (rate > 0) {
                    maxGrade = (EmojiManager.Grade)i;
                    break;
                }
            }

            // The two grade objects mark the low and high ends of the range this product can roll.
            firstGrade [(int)minGrade].SetActive (true);
            secondGrade [(int)maxGrade].SetActive (true);
        }
    }

    /// <summary>
    /// Picks one of three payment paths. Each path that succeeds continues in OnCompleteUseCoupon.
    /// </summary>
    public void OnBuy(){
        if (rewardData == null) {
            return;
        }

        GameUserData gameUserData = GameUserData.it;
        if (!EmojiManager.FREE_USE)
        {
            // Coupon path: sends lineItem_use for one coupon of the product's type. The loading
            // indicator shown here is hidden again in OnCompleteUseCoupon.
            if (couponCount > 0) 
            {
                string couponID = EmojiManager.NORMAL_COUPON.ToString ();

                switch (productID) {
                case EmojiManager.ProductID.PRIMIUM5:
                    couponID = EmojiManager.PREMIUM5_COUPON.ToString ();
                    break;
                case EmojiManager.ProductID.PRIMIUM:
                case EmojiManager.ProductID.PRIMIUM_FREE:
                    couponID = EmojiManager.PREMIUM_COUPON.ToString ();
                    break;
                case EmojiManager.ProductID.NORMAL:
                case EmojiManager.ProductID.NORMAL_FREE:
                    couponID = EmojiManager.NORMAL_COUPON.ToString ();
                    break;
                }

                JSONClass jsonCoupon = new JSONClass ();
                jsonCoupon.Add (couponID, "1");

                PopupManager.it.SetLoadingVisible (true);
                Server.Instance.lineItem_use (
                    (bool inSuccess) => { 
                        OnCompleteUseCoupon (inSuccess, true, couponID);
                    }, 
                    0, 
                    jsonCoupon, 
                    false);
            } 
            else 
            {
                // Without a package there is nothing to buy, so the error is logged and the
                // purchase stops.
                if (package == null) {
                    SYTARADebug.LogError ("_itemPackage is NULL!");
                    LineSDK.TridentSDKManager.Instance.SendNeloLog (Trident.NeloServiceLogType.NeloServiceLogError, ENelo.ENeloPlace.EMOJI.ToString (), 7004.ToString (), ENelo.ENeloErrorMessage.EMOJI_ITEM_PACKAGE_IS_NULL.ToString (), "EmojiGachaItem_OnBuy");
                    return;
                }

                // On a confirmed purchase, one coupon of the product's type is logged as bought
                // and then passed on as used. A paid purchase is therefore recorded as buying one
                // coupon and spending it. A failed purchase does nothing more.
                ShopManager.ConfirmPurchase (package, (bool inSuccess) => {
                    if (inSuccess) 
                    {
                        var couponID = EmojiManager.NORMAL_COUPON.ToString ();

                        switch (productID) {
                        case EmojiManager.ProductID.PRIMIUM5:
                            couponID = EmojiManager.PREMIUM5_COUPON.ToString ();
                            break;
                        case EmojiManager.ProductID.PRIMIUM:
                        case EmojiManager.ProductID.PRIMIUM_FREE:
                            couponID = EmojiManager.PREMIUM_COUPON.ToString ();
                            break;
                        case EmojiManager.ProductID.NORMAL:
                        case EmojiManager.ProductID.NORMAL_FREE:
                            couponID = EmojiManager.NORMAL_COUPON.ToString ();
                            break;
                        }

                        ItemLogHelper.BuyItemLog (ExtensionMethod.IntValue(couponID), 1);

                        // Money-log tag: PRIMIUM5 and PRIMIUM log FC and NORMAL logs SC. The free
                        // product ids keep None.
                        var _tag = Growthy.MoneyLog.TAG.None;

                        switch (productID) {
                        case EmojiManager.ProductID.PRIMIUM5:
                        case EmojiManager.ProductID.PRIMIUM:
                            _tag = Growthy.MoneyLog.TAG.FC;
                            break;
                        case EmojiManager.ProductID.NORMAL:
                            _tag = Growthy.MoneyLog.TAG.SC;
                            break;
                        }

                        gameUserData.SendUseMoneyLog ( _tag, Growthy.MoneyLog.EMrsn.U_USE_GACHA, package.line_item_id, true);

                        OnCompleteUseCoupon (inSuccess, true, couponID);
                    }

                }, null, true);
            }
        } else {
            // With FREE_USE on, results are rolled with no payment, no coupon log and no rebuild
            // of the gacha items.
            OnCompleteUseCoupon (true);
        }
    }

    /// <summary>
    /// Runs only after a successful payment. When a coupon was spent, it logs the coupon use and
    /// calls CreateGachaItems on the gacha popup before rolling.
    /// </summary>
    private void OnCompleteUseCoupon(bool isSuccess, bool useCoupon = false, string couponID = ""){
        PopupManager.it.SetLoadingVisible (false);
        if (isSuccess) {
            ResourceTopUI.Instance.Refresh ();
            if (useCoupon) {
                _useCoupon  = true;

                ItemLogHelper.UseItemLog (ExtensionMethod.IntValue(couponID), 1);
                _gachaPopup.CreateGachaItems ();
            }

            resultData.Clear();
            resultAddData.Clear();

            // GetGachaResult returns a new list, so the result from an earlier purchase is
            // replaced rather than added to.
            resultData = GetGachaResult ();

            // During tutorial step 3, the step moves to 4 and the rolls are replaced by the single
            // tutorial emoji.
            if (PlayerPrefs.GetInt ("TutorialKind") == 3) {
                PlayerPrefs.SetInt ("TutorialKind", 4);
                resultData.Clear ();
                resultData.Add (EmojiManager.it.GetEmoji (PopupTutorial.TUTORIAL_EMOJI_ID));
            }

            // Groups rolls by id. For example, ids 7, 7, 3 become entries {7, count 2} and {3,
            // count 1}. Each entry keeps the level of the first roll with that id, and null rolls
            // are skipped.
            for (int i = 0; i < resultData.Count; i++) {
                bool find = false;
                var result = resultData [i];
                if (result != null) {
                    for (int j = 0; j < resultAddData.Count; j++) {
                        var addResult = resultAddData [j];
                        if (addResult != null && result.id == addResult.id) {
                            addResult.count++;
                            find = true;
                        }
                    }

                    if (!find) {
                        var _result = new EmojiAddData ();
                        _result.id = result.id;
                        _result.count = 1;
                        _result.level = result.level;
                        resultAddData.Add (_result);
                    }
                }
            }

            // Request shape: one key per emoji id, holding "count" and "data" (the level) as
            // strings, e.g. "7": {"count": "2", "data": "1"}.
            JSONClass json = new JSONClass ();
            for (int i = 0; i < resultAddData.Count; i++) {
                int _id = resultAddData [i].id;
                int _count = resultAddData [i].count;
                int _level = resultAddData [i].level;

                JSONClass _jsonAdd = new JSONClass ();
                json.Add (_id.ToString (), _jsonAdd);
                _jsonAdd.Add ("count", _count.ToString ());
                _jsonAdd.Add ("data", _level.ToString ());
            }

            // With no rolls, no request is sent, so the result popup never opens.
            if (json.Count > 0) {
                PopupManager.it.SetLoadingVisible (true);
                Server.Instance.lineItem_add (OnCompleteGachaResult, json, false);
            }
        }
    }

    /// <summary>
    /// Runs after the server accepted the additions. The popup is shown only if at least one emoji
    /// was rolled.
    /// </summary>
    private void OnCompleteGachaResult(bool isSuccess){
        PopupManager.it.SetLoadingVisible (false);

        if (isSuccess && resultData.Count > 0) {

            // Logs each roll separately rather than each group, so five identical rolls produce
            // five log entries.
            for (int i = 0; i < resultData.Count; i++) {
                var data = resultData [i];
                if (data != null) {
                    var _itemID = data.id;
                    var _tag = Growthy.ItemLog.ERsnDtl.None;

                    // The free product ids fall through the switch and keep the None tag.
                    switch (productID) {
                    case EmojiManager.ProductID.PRIMIUM5:
                        _tag = Growthy.ItemLog.ERsnDtl.PRIMIUM_GACHA_5;
                        break;
                    case EmojiManager.ProductID.PRIMIUM:
                        _tag = Growthy.ItemLog.ERsnDtl.PRIMIUM_GACHA;
                        break;
                    case EmojiManager.ProductID.NORMAL:
                        _tag = Growthy.ItemLog.ERsnDtl.NORMAL_GACHA;
                        break;
                    }

                    ItemLogHelper.CharacterGachaLog (_itemID, _tag, 1);
                }
            }

            // Rebuilds the emoji list after the additions succeed, then opens the result popup
            // with the raw rolls, duplicates included.
            EmojiManager.it.CreateEmojiList (true);

            var hash = SYTARACommon.Hash (
                           "rootPopup", _rootPopup,
                           "productID", (int)productID,
                           "resultData", resultData,"enableBackKey", false);

            PopupManager.it.Show (typeof(PopupEmojiGachaResult), null, hash, PopupType.BasicPopup);

            GameUserData.it.UpdateCharacterInfoLog (resultData);
        }
    }

    /// <summary>
    /// Rolls five times for PRIMIUM5 and once for every other product. A null roll is dropped, so
    /// the list can be shorter than the roll count, or empty.
    /// </summary>
    private List<EmojiData> GetGachaResult(){
        List<EmojiData> resultList = new List<EmojiData> ();

        int count = 1;
        if (productID == EmojiManager.ProductID.PRIMIUM5) 
        {
            count = 5;
        }

        for (int i = 0; i < count; i++) 
        {
            EmojiData data = EmojiManager.it.GetGachaResultID ( minGrade, maxGrade, rewardData);
            if (data != null)
            {
                resultList.Add (data);
            }
        }

        return resultList;
    }

    private void SetEmojiResult(List<EmojiData> resultData){
    }

    // Layout Setting
    private void Localize(){
        this.titleText.text       = rewardData.name.ToString().Locale();
        this.secondText.text      = string.Format("{0}", ELocale.DESC_CHARACTER_GRADE.ToString().Locale());
    }
}
