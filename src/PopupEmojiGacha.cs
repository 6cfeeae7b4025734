/*
 * Lists the emoji gacha products in a vertical column, giving each row its reward rates, coupon
 * count, shop package and event flags. PrevOpen reads the caller's parameters, loads and sorts the
 * gacha_normal and gacha_premium shop packages, then calls Init. Init collects the position 1
 * rewards from the static table, detects a sale event and builds the rows through
 * CreateGachaItems. A rate-up event writes boosted rates straight into the shared reward objects,
 * and originalRates keeps the values they replaced. RestoreRates puts those values back before
 * every rebuild and when the popup closes.
 */
using UnityEngine;
using System.Collections.Generic;
using AldeLia;
using UnityEngine.UI;

/// <summary>
/// 인벤토리 -> 뽑기 팝업.
/// </summary>
[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupEmojiGacha")]
public class PopupEmojiGacha : BasePopup 
{
	/// <summary>
	/// 이모지 뽑기 팝업.
	/// 프로퍼티
	/// </summary>
    private PopupEmoji rootPopup;

    /// <summary>
    /// Holds rewards from Statics.Instance.gacha_reward with position 1, in the order of the
    /// table's keys. These are the same objects the static table holds, so any change to their
    /// rates is seen by everything else that reads the table.
    /// </summary>
    private List<ServerStatic.GachaReward> gachaRewards = new List<ServerStatic.GachaReward>();
    /// <summary>
    /// Maps each boosted reward to a copy of its rates from before the boost. A reward is added at
    /// most once between restores, so the copy keeps the pre-event values.
    /// </summary>
    private Dictionary<ServerStatic.GachaReward, ServerStatic.GachaReward> originalRates = new Dictionary<ServerStatic.GachaReward, ServerStatic.GachaReward>();

    /// <summary>
    /// Read from the position parameter in PrevOpen.
    /// </summary>
    private EmojiManager.RatePosition position;
    public List<EmojiGachaItem> gachaItemList = new List<EmojiGachaItem>();

    [SerializeField]
    private Button btnExit;
    [SerializeField]
    private Button btnList;

    [SerializeField]
    private GameObject ScrollSnap;
    [SerializeField]
    private GameObject page;
    [SerializeField]
    private GameObject itemObject;

    [SerializeField]
    private Text titleText;
    [SerializeField]
    private Text descText1;
    [SerializeField]
    private Text descText2;
    [SerializeField]
    private Image descIcon;
    [SerializeField]
    private Text listText;

    private ScrollSnapRect snap;

    private TreeMapManager manager;
    /// <summary>
    /// Ends up as the last row built, because CreateGachaItems overwrites it for every row.
    /// </summary>
    public GameObject tutorialItem;

    /// <summary>
    /// Set in Init only when the sale event is valid and its data exists, so saleEventData is
    /// non-null whenever this is true.
    /// </summary>
    private bool gachaSaleEvent = false;
    /// <summary>
    /// Set in CreateGachaItems whenever the rate-up event is valid, even if its data cannot be
    /// fetched.
    /// </summary>
    private bool goldUpEvent = false;
    private ServerStatic.LineGameEvent saleEventData;

    /// <summary>
    /// Sum of the built rows' heights, used as the scroll page height.
    /// </summary>
    private float containerHeight;
    /// <summary>
    /// Holds the gacha_normal and gacha_premium packages sorted by line_item_id in descending
    /// order; GetPackage returns the first match in this order.
    /// </summary>
    private List<ServerStatic.ItemPackage> itemPackageAll = new List<ServerStatic.ItemPackage>();


    /// <summary>
    /// Filled in PostOpen with the items container that CreateGachaItems made.
    /// </summary>
    public Transform itemContainer;
    /// <summary>
    /// 프로퍼티 끝.
    /// </summary>

    protected override void Initialize()
    {
        // 버튼 이벤트 연결. 
        btnExit.onClick.AddListener(OnQuit);
        btnList.onClick.AddListener(OnList);

        // Only the fixed labels are set here; the rows are built from PrevOpen.
        Localize();
    }


    //
    // private method.
    //
    private void Init()
    {
        // The scroller is added at runtime. Init only gathers the reward list and event state;
        // CreateGachaItems does the layout.
        ScrollSnap.AddComponent<ScrollSnapRect>();
        snap = ScrollSnap.GetComponent<ScrollSnapRect>();

        gachaRewards.Clear();
        List<int> keys = new List<int>(Statics.Instance.gacha_reward.Keys);
        for (int i = 0; i < keys.Count; i++)
        {
            ServerStatic.GachaReward data = Statics.Instance.gacha_reward[keys[i]];
            if(data != null)
            {
                // Only rewards at position 1 enter the list; null entries are skipped.
                if(data.position == 1)
                {
                    gachaRewards.Add(data);
                }
            }
        }

        gachaSaleEvent = false;
        if (ServerStatic.LineGameEvent.IsValid(ServerStatic.LineGameEvent.EventID.gacha_item_sale_event))
        {
            saleEventData = ServerStatic.LineGameEvent.GetEventData(ServerStatic.LineGameEvent.EventID.gacha_item_sale_event);
            if (saleEventData != null)
            {
                gachaSaleEvent = true;                
            }
        }

        CreateGachaItems();
    }

    /// <summary>
    /// 특수 이벤트.
    /// </summary>
    /// <param name="eventID"></param>
    /// <returns></returns>
    private bool CheckEventOn(int eventID)
    {

        // Returns true when eventID equals the first colon-separated field of any comma-separated
        // entry in the special gacha event's sub string. For example, sub
        // 12:900:700:20,15:900:700:20 with eventID 15 matches the second entry. Returns false when
        // the event is not valid or has no data.
        if (ServerStatic.LineGameEvent.IsValid(ServerStatic.LineGameEvent.EventID.event_special_gacha))
        {
            ServerStatic.LineGameEvent el = ServerStatic.LineGameEvent.GetEventData(ServerStatic.LineGameEvent.EventID.event_special_gacha);
            if (el != null)
            {
                string[] subs = el.sub.Split(','); // 코스튬 할인 ID 리스트.
                if (subs.Length > 0)
                {
                    for (int i = 0; i < subs.Length; i++)
                    {
                        string[] temps = subs[i].Split(':'); // 할인 ID,가격,할인가격,퍼센트

                        int tempLen = temps.Length;

                        if (tempLen > 0)
                        {
                            if (eventID == temps[0].ToInt())
                            {
                                return true;
                            }
                        }
                        
                    }
                }

            }


        }
        return false;
    }

    public void CreateGachaItems()
    {
        // Rates from a previous build are restored first, so the next boost saves the real
        // pre-event values and never stacks on an already boosted one.
        RestoreRates();
        containerHeight = 0;
        gachaItemList.Clear();

        Vector2 itemObjectSize = itemObject.GetComponent<RectTransform>().sizeDelta;

        // The old items container is destroyed and a new empty one is made under page; rows are
        // placed relative to its origin.
        Transform container = page.transform.FindChild("items");
        if (container != null)
        {
            Object.Destroy(container.gameObject);
        }
        GameObject temp = new GameObject();
        temp.name = "items";
        temp.transform.SetParent(page.transform);
        temp.transform.localPosition = Vector2.zero;
        temp.transform.localScale = Vector3.one;

        goldUpEvent = false;
        List<ServerStatic.GachaReward> goldUpGachaRewards = new List<ServerStatic.GachaReward>();
        // Each comma-separated entry of the rate-up sub string must have exactly four colon
        // fields: product id, bronze, sliver and gold rate. Other entries are ignored, and
        // int.Parse throws on a field that is not an integer.
        if (ServerStatic.LineGameEvent.IsValid(ServerStatic.LineGameEvent.EventID.event_gacha_rate_up))
        {
            goldUpEvent = true;
            ServerStatic.LineGameEvent el = ServerStatic.LineGameEvent.GetEventData(ServerStatic.LineGameEvent.EventID.event_gacha_rate_up);
            if (el != null)
            {
                string[] goldUpItems = el.sub.Split(',');
                for(int goldUpItemIdx = 0; goldUpItemIdx < goldUpItems.Length; ++goldUpItemIdx)
                {
                    string[] temps = goldUpItems[goldUpItemIdx].Split(':');
                    if (temps.Length == 4)
                    {
                        ServerStatic.GachaReward item = new ServerStatic.GachaReward();
                        item.product_id = int.Parse(temps[0]);
                        item.bronze_rate = int.Parse(temps[1]);
                        item.sliver_rate = int.Parse(temps[2]);
                        item.gold_rate = int.Parse(temps[3]);
                        goldUpGachaRewards.Add(item);
                    }
                }
            }
        }

        for (int i = 0; i < gachaRewards.Count; ++i)
        {
            ServerStatic.GachaReward gachaReward = gachaRewards[i];
            if (gachaReward != null)
            {
                GameObject newItemObject = Object.Instantiate(itemObject);

                newItemObject.name = "item_" + i;
                newItemObject.SetActive(true);
                newItemObject.transform.SetParent(temp.transform);
                newItemObject.transform.localScale = Vector3.one;

                // Rows stack downward by the template's height; with a 120-high template, row i 2
                // sits at y -240. A null reward keeps its index, leaving a gap.
                newItemObject.transform.localPosition = new Vector2(0, -(i * itemObjectSize.y));


                int haveAmount = 0;
                EmojiManager.ProductID id = (EmojiManager.ProductID)gachaReward.product_id;

                bool goldUp = false;
                if(goldUpEvent == true)
                {
                    // Takes the first rate-up entry whose product id matches this reward and marks
                    // the row as goldUp.
                    for(int k = 0; k < goldUpGachaRewards.Count; ++k)
                    {
                        var item = goldUpGachaRewards[k];
                        if(item != null)
                        {
                            if(gachaReward.product_id == item.product_id)
                            {
                                // The boosted rates are written into the GachaReward held in
                                // gachaRewards; the original rates are put back on rebuild or close.
                                if (!originalRates.ContainsKey(gachaReward))
                                {
                                    ServerStatic.GachaReward orig = new ServerStatic.GachaReward();
                                    orig.bronze_rate = gachaReward.bronze_rate;
                                    orig.sliver_rate = gachaReward.sliver_rate;
                                    orig.gold_rate = gachaReward.gold_rate;
                                    originalRates.Add(gachaReward, orig);
                                }
                                gachaReward.bronze_rate = item.bronze_rate;
                                gachaReward.sliver_rate = item.sliver_rate;
                                gachaReward.gold_rate = item.gold_rate;
                                goldUp = true;
                                break;
                            }
                        }
                    }
                }
                // Only the three paid product ids have coupons. Their owned coupon count, parsed
                // from the line item's string count, becomes haveAmount; other products keep 0.
                int couponProductID = 0;
                switch(id)
                {
                    case EmojiManager.ProductID.PRIMIUM5:
                        couponProductID = EmojiManager.PREMIUM5_COUPON;
                        break;
                    case EmojiManager.ProductID.PRIMIUM:
                        couponProductID = EmojiManager.PREMIUM_COUPON;
                        break;
                    case EmojiManager.ProductID.NORMAL:
                        couponProductID = EmojiManager.NORMAL_COUPON;
                        break;
                }
                if (couponProductID > 0)
                {
                    ServerData.LineItem couponItem = EmojiManager.it.GetEmojiLineItem(couponProductID, true);
                    if (couponItem != null)
                    {
                        haveAmount = int.Parse(couponItem.count);
                    }                    
                }

                // Picks the shop package name for the product id; ids not listed here keep an
                // empty name.
                string name = string.Empty;
                switch (id)
                {
                    case EmojiManager.ProductID.EVENT5:
                        name = "gacha_premium5_event";
                        break;
                    case EmojiManager.ProductID.EVENT:
                        name = "gacha_premium1_event";
                        break;
                    case EmojiManager.ProductID.PRIMIUM5:
                        name = "gacha_premium5";
                        break;
                    case EmojiManager.ProductID.PRIMIUM:
                    case EmojiManager.ProductID.PRIMIUM_FREE:
                        name = "gacha_premium1";
                        break;
                    case EmojiManager.ProductID.NORMAL:
                    case EmojiManager.ProductID.NORMAL_FREE:
                        name = "gacha_normal1";
                        break;
                }

                // 할인 아이템 체크.
                bool sale = false;
                // When the sale event lists name plus _sale as one of its comma-separated entries,
                // the sale package is used instead. For example, gacha_normal1 with an entry
                // gacha_normal1_sale becomes gacha_normal1_sale and sets sale.
                if (gachaSaleEvent)
                {
                    string[] subs = saleEventData.sub.Split(','); // 뽑기 할인 ID 리스트.
                    if (subs.Length > 0)
                    {
                        for (int j = 0; j < subs.Length; j++)
                        {
                            string temp_name = string.Format("{0}_sale", name);
                            if (temp_name == subs[j])
                            {
                                name = string.Format("{0}_sale", name);
                                sale = true;
                                break;
                            }
                        }
                    }
                }

                tutorialItem = newItemObject;
                // Each row gets the inventory popup, this popup, the reward with any boosted
                // rates, the coupon count, the package found by name (null when none matches) and
                // the two event flags.
                newItemObject.GetComponent<EmojiGachaItem>().Init(rootPopup, this, gachaReward, haveAmount, GetPackage(name), goldUp, sale);
                gachaItemList.Add(newItemObject.GetComponent<EmojiGachaItem>());

                containerHeight += newItemObject.GetComponent<RectTransform>().sizeDelta.y;
            }
        }
        // The scroll page gets a fixed width of 550 and the total row height, and is moved back to
        // its origin.
        page.GetComponent<RectTransform>().sizeDelta = new Vector2(550, containerHeight);
        page.transform.localPosition = Vector2.zero;
    }

    /// <summary>
    /// Copies each saved rate triple back into its reward object and empties the map, so a second
    /// call in a row changes nothing.
    /// </summary>
    private void RestoreRates()
    {
        foreach (KeyValuePair<ServerStatic.GachaReward, ServerStatic.GachaReward> pair in originalRates)
        {
            pair.Key.bronze_rate = pair.Value.bronze_rate;
            pair.Key.sliver_rate = pair.Value.sliver_rate;
            pair.Key.gold_rate = pair.Value.gold_rate;
        }
        originalRates.Clear();
    }

    /// <summary>
    /// 이름으로 상품 정보 가져오기.
    /// </summary>
    /// <param name="name">상품 이름.</param>
    /// <returns></returns>
    private ServerStatic.ItemPackage GetPackage(string name)
    {
        // Linear search returning the first package whose line_item_id equals name, or null when
        // none does.
        for (int i = 0; i < itemPackageAll.Count; i++)
        {
            ServerStatic.ItemPackage item = itemPackageAll[i];
            if (item != null)
            {
                if (item.line_item_id == name)
                {
                    return item;
                }
            }
        }

        return null;
    }

    // 이전 팝업 오픈시 호출.
    protected override void PrevOpen()
    {
        base.PrevOpen();

        // Parameters are read before Init, because CreateGachaItems passes rootPopup to every row.
        if (_param.ContainsKey("rootPopup"))
        {
            rootPopup = (PopupEmoji)_param["rootPopup"];
        }

        if (_param.ContainsKey("position"))
        {
            // The value is unboxed as int before the cast, so the caller must pass an int, such as
            // the 1 that PopupEmoji.OnGacha sends.
            position = (EmojiManager.RatePosition)(int)_param["position"];
        }

        if (_param.ContainsKey("manager"))
        {
            manager = (TreeMapManager)_param["manager"];
        }

        // Packages are reloaded on every open, before Init, because CreateGachaItems looks them up
        // by name. Comparing i2 against i1 gives descending order.
        itemPackageAll.Clear();

        List<ServerStatic.ItemPackage> normalPackage = ShopItemInfo.GetPackagesList("gacha_normal");
        List<ServerStatic.ItemPackage> premiumPackage = ShopItemInfo.GetPackagesList("gacha_premium");

        itemPackageAll.AddRange(normalPackage);
        itemPackageAll.AddRange(premiumPackage);

        itemPackageAll.Sort((ServerStatic.ItemPackage i1, ServerStatic.ItemPackage i2) => { return i2.line_item_id.CompareTo(i1.line_item_id); });


        Init();
    }

    protected override void PostOpen()
    {
        base.PostOpen();

        // Picks up the items container built during PrevOpen.
        itemContainer = page.transform.FindChild("items");
        
        // When the stored tutorial step is the gacha step, the tutorial popup opens with this
        // popup as its target.
        if (PlayerPrefs.GetInt("TutorialKind") == (int)PopupTutorial.TutorialKind.GachaIng)
        {
            var param = SYTARACommon.Hash(
                "kind", PopupTutorial.TutorialKind.GachaIng,
                "popupEmojiGacha", this
                );
            PopupManager.it.Show(typeof(PopupTutorial), null, param, PopupType.BasicPopup);
        }
    }

    // 로컬라이징.
    private void Localize()
    {
        titleText.text = AppExtensionMethod.Locale(ELocale.TTL_CHARACTER_GACHA.ToString());
        descText1.text = AppExtensionMethod.Locale(ELocale.DESC_CHARACTER_LIST_INFO_1.ToString());
        descText2.text = AppExtensionMethod.Locale(ELocale.DESC_CHARACTER_WARNING2.ToString());
        listText.text = AppExtensionMethod.Locale(ELocale.BTN_CHARACTER_LIST.ToString());
    }

    // 닫기 시작할 때 호출.
    protected override void PostClose()
    {
        // Boosted rates are undone on close so the shared reward objects return to their static
        // values. The equip tutorial follows only when a TreeMapManager was passed in, and it
        // receives that manager's worldPause.
        RestoreRates();
        if (manager != null)
        {
            if (PlayerPrefs.GetInt("TutorialKind") == (int)(PopupTutorial.TutorialKind.Equip))
            {
                var param = SYTARACommon.Hash(
                        "kind", PopupTutorial.TutorialKind.Equip,
                        "worldPause", manager.worldPause
                        );
                PopupManager.it.Show(typeof(PopupTutorial), null, param, PopupType.BasicPopup);
            }
        }
    }

    // 닫기 버튼 클릭.
    public void OnQuit()
    {
        Exit();
    }

    // 목록 버튼 클릭.
    public void OnList()
    {
        // The list popup receives this gacha popup as its rootPopup.
        var param = SYTARACommon.Hash(
                "rootPopup", this
            );
        PopupManager.it.Show(typeof(PopupEmojiList), null, param, PopupType.BasicPopup);
    }
}
