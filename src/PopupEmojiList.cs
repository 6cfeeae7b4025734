/*
 * Builds a scrolling list of collectible emojis grouped by how they can be obtained. Each PrevOpen
 * runs Init, which first works out the lowest and highest grade each gacha product can give from
 * the static reward table. CreateListItem then sorts the emoji manager's list into event, ended,
 * normal and special groups. It stacks the info page and one list item for each non-empty normal
 * or special group under a new "list" object, and sets Container's height to the running total.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupEmojiList")]
public class PopupEmojiList : BasePopup
{
    /// <summary>
    /// Section kinds passed to EmojiListItem.SetListItem.
    /// </summary>
    public enum ListType
    {
        Event,
        Normal,
        Special,
        Limit,
    }

    [SerializeField]
    Button btnExit;

    [SerializeField]
    GameObject Container;

    [SerializeField]
    GameObject infoPage;

    [SerializeField]
    GameObject listItem;

    [SerializeField]
    Text titleText;
    
    [SerializeField]
    Text descText;

    /// <summary>
    /// Last special-gacha event record read by CheckEventOn.
    /// </summary>
    private ServerStatic.LineGameEvent eventData;
    
    /// <summary>
    /// Running height of the stacked content. CreateListItem adds to it and does not reset it.
    /// </summary>
    private float containerHeight = 0;

    /// <summary>
    /// One grade range for each product ID, rebuilt on each Init.
    /// </summary>
    private List<GachaGrade> gachaGradeList = new List<GachaGrade>();

    protected override void Initialize()
    {
        btnExit.onClick.AddListener(OnQuit);
        Localize();
    }

    protected override void PrevOpen()
    {
        base.PrevOpen();
        Init();
    }

    void Localize()
    {
        titleText.text = ELocale.TTL_CHARACTER_LIST.ToString().Locale();
        descText.text = ELocale.DESC_CHARACTER_LIST_INFO_2.ToString().Locale();
    }

    void Init()
    {
        InitGachaGrade();
        CreateListItem();
    }

    /// <summary>
    /// Keys are copied into a list before indexing the reward table. Only rows with position 1
    /// count. Each row's three rates go in bronze, silver, gold order, so a list index matches the
    /// grade enum value.
    /// </summary>
    void InitGachaGrade()
    {
        gachaGradeList.Clear();
        List<int> keys = new List<int>(Statics.Instance.gacha_reward.Keys);
        for (int i = 0; i < keys.Count; i++)
        {
            ServerStatic.GachaReward data = Statics.Instance.gacha_reward[keys[i]];
            if(data != null)
            {
                if (data.position == 1)
                {
                    List<int> gradeList = new List<int>();
                    gradeList.Add(data.bronze_rate);
                    gradeList.Add(data.sliver_rate);
                    gradeList.Add(data.gold_rate);

                    // The lowest grade is the first one with a positive rate. With rates 0, 30, 70
                    // it is index 1; it stays BRONZE when no rate is positive.
                    EmojiManager.Grade minGrade = EmojiManager.Grade.BRONZE;
                    for (int j = 0; j < gradeList.Count; j++)
                    {
                        int grade = gradeList[j];
                        if (grade > 0)
                        {
                            minGrade = (EmojiManager.Grade)(j);
                            break;
                        }
                    }

                    // The highest grade is found scanning down to index 1. With rates 70, 30, 0 it
                    // is index 1; if only bronze is positive, the BRONZE default stands.
                    EmojiManager.Grade maxGrade = EmojiManager.Grade.BRONZE;
                    for (int j = gradeList.Count - 1; j > 0; j--)
                    {
                        int grade = gradeList[j];
                        if (grade > 0)
                        {
                            maxGrade = (EmojiManager.Grade)(j);
                            break;
                        }
                    }

                    GachaGrade gacha = new GachaGrade();
                    gacha.id = (EmojiManager.ProductID)data.product_id;
                    gacha.min = minGrade;
                    gacha.max = maxGrade;
                    gachaGradeList.Add(gacha);
                }
            }
        }
    }

    /// <summary>
    /// Returns the first range for the product, or null when none exists. CreateListItem then adds
    /// nothing to that product's group.
    /// </summary>
    GachaGrade GetMinMaxGrade(EmojiManager.ProductID id)
    {
        for (int i = 0; i < gachaGradeList.Count; i++)
        {
            if(id == gachaGradeList[i].id)
            {
                return gachaGradeList[i];
            }
        }
        return null;
    }

    void CreateListItem()
    {
        GameObject root = new GameObject();
        root.name = "list";
        root.transform.SetParent(Container.transform);
        root.transform.localPosition = Vector2.zero;
        root.transform.localScale = Vector3.one;
        
        // The info page's height sets where the groups start.
        Vector2 item_size = infoPage.GetComponent<RectTransform>().sizeDelta;

        List<EmojiData> list = EmojiManager.it.emojiList;
        List<EmojiData> eventList = new List<EmojiData>();
        List<EmojiData> bronzeList = new List<EmojiData>();
        List<EmojiData> specialList = new List<EmojiData>();
        List<EmojiData> endList = new List<EmojiData>();
        
        GachaGrade normalGachaGrade = GetMinMaxGrade(EmojiManager.ProductID.NORMAL);
        GachaGrade premiumGachaGrade = GetMinMaxGrade(EmojiManager.ProductID.PRIMIUM);

        for (int i = 0; i < list.Count; i++)
        {
            EmojiData data = new EmojiData();
            data = list[i];
            if (data != null)
            {
                // Emojis tied to an event go to the event or ended list by CheckEventOn. Others
                // count only below the event item ID threshold.
                if (data.event_list > 0)
                {
                    bool eventOn = CheckEventOn(data.event_list);
                    if (eventOn)
                    {
                        eventList.Add(data);
                    }
                    else
                    {
                        endList.Add(data);
                    }
                }
                else
                {
                    if (data.id < EmojiManager.EMOJI_EVENT_ITEM_ID_MIN)
                    {
                        // One emoji can go into both groups when its grade falls in both products'
                        // inclusive ranges. A data grade of 2 is SILVER, so it lands in both lists
                        // if normal covers BRONZE to SILVER and premium covers SILVER to GOLD.
                        EmojiManager.Grade grade = (EmojiManager.Grade)(data.grade - 1);
                        if (normalGachaGrade != null && grade >= normalGachaGrade.min && grade <= normalGachaGrade.max)
                        {
                            bronzeList.Add(data);
                        }
                        if (premiumGachaGrade != null && grade >= premiumGachaGrade.min && grade <= premiumGachaGrade.max)
                        {
                            specialList.Add(data);
                        }
                    }
                }
            }
        }

        // Each block sits under the one before it. The info page is at y 0, the normal list at
        // -(height), and the special list a further normal height plus 20 lower. SetListItem
        // returns a section's height, and 20 is added as a gap.
        float height = item_size.y + 40f;

        infoPage.SetActive(true);
        infoPage.transform.SetParent(root.transform);
        infoPage.transform.localScale = Vector3.one;
        infoPage.transform.localPosition = new Vector2(0, 0);
        containerHeight += height;

        int normalOffset = 0;
        int normaloffsetY = 0;
        int specialOffsetY = 0;
        if (bronzeList.Count > 0)
        {
            GameObject item = GameObject.Instantiate(listItem);
            item.name = "normalListItem";
            item.SetActive(true);
            item.transform.SetParent(root.transform);
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = new Vector2(0, -(height + normalOffset));
            normaloffsetY = item.GetComponent<EmojiListItem>().SetListItem(null, ListType.Normal, bronzeList) + 20;
            containerHeight += normaloffsetY;

        }
        if (specialList.Count > 0)
        {
            GameObject item = GameObject.Instantiate(listItem);
            item.name = "speciallistItem";
            item.SetActive(true);
            item.transform.SetParent(root.transform);
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = new Vector2(0, -(height + normalOffset + normaloffsetY));
            specialOffsetY = item.GetComponent<EmojiListItem>().SetListItem(null, ListType.Special, specialList) + 20;
            containerHeight += specialOffsetY;
        }
        
        // The container width is fixed at 510, and its height is the accumulated total.
        Container.GetComponent<RectTransform>().sizeDelta = new Vector2(510, containerHeight);
        Container.transform.localPosition = Vector2.zero;
    }

    /// <summary>
    /// Returns true only while the special-gacha event is valid and its comma-separated sub list
    /// has an entry whose first colon field equals eventID; an entry "7:x" matches 7. Also stores
    /// the event record in eventData.
    /// </summary>
    bool CheckEventOn(int eventID)
    {
        
        if (ServerStatic.LineGameEvent.IsValid(ServerStatic.LineGameEvent.EventID.event_special_gacha))
        {
            eventData = ServerStatic.LineGameEvent.GetEventData(ServerStatic.LineGameEvent.EventID.event_special_gacha);
            if (eventData != null)
            {
                string[] eventItemList = eventData.sub.Split(',');
                if (eventItemList.Length > 0)
                {
                    for (int j = 0; j < eventItemList.Length; j++)
                    {
                        string[] eventItem = eventItemList[j].Split(':');
                        int eventItemLength = eventItem.Length;
                        if (eventItemLength > 0)
                        {
                            if (eventID == eventItem[0].ToInt())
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

    /// <summary>
    /// Returns the part at the given index of a three-part colon string, or -1 for null, empty or
    /// any other part count. A non-numeric part makes int.Parse throw, and an index outside 0–2
    /// throws.
    /// </summary>
    static int GetItemElement(string ids, int index)
    {
        if (!string.IsNullOrEmpty(ids))
        {
            string[] split = ids.Split(':');
            if (split.Length == 3)
                return int.Parse(split[index]);
        }
        return -1;
    }

    /// <summary>
    /// Stops the coroutine named "Co_RemainGachaEventTimer" before exiting.
    /// </summary>
    public void OnQuit()
    {
        StopCoroutine("Co_RemainGachaEventTimer");
        Exit(true);
    }
}

/// <summary>
/// Inclusive grade range a gacha product can give, built by InitGachaGrade.
/// </summary>
public class GachaGrade
{
    public EmojiManager.ProductID id;
    public EmojiManager.Grade min;
    public EmojiManager.Grade max;
}
