/*
 * Builds the list of materials an emoji needs for its next upgrade and lays them out in a row.
 * SetInfo replaces the resourceItems container under bgObject. For a non-zero id, CreateResources
 * then parses upgrade_req, reads held counts from EmojiManager, fills itemList, spawns one
 * EmojiUpGradeItem per entry and reads the cost for the current level into upGradeCost.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EmojiResourceData {
    public int id;
    public int haveCount;
    public int needCount;
}

public class EmojiUpGradeResource : UIBehaviour {
    public static readonly int ITEM_GAPX = 80;

    public GameObject bgObject;
    public Text titleText;
    public GameObject itemObject;

    private EmojiData emojiData;

    public int[] haveRecourceCounts;
    public List<EmojiResourceData> itemList = new List<EmojiResourceData>();
    private int _upGradeCost;
    public int upGradeCost {
        get { return _upGradeCost; }
    }

    protected override void Awake() {
        base.Awake();
    }

    private void Init() {
    }

    public void SetInfo(EmojiData data, bool maxLevel = false) {
        // Destroy takes effect at the end of the frame, so the old container and the new one
        // briefly share the same name.
        Transform tran = bgObject.transform.FindChild("resourceItems");
        if (tran != null) {
            Destroy(tran.gameObject);
        }

        GameObject items = new GameObject();
        items.name = "resourceItems";
        items.transform.SetParent(bgObject.transform);
        items.transform.localScale = Vector3.one;
        items.transform.localPosition = Vector2.zero;

        // The array is reset to zeros with MAX_RESOURCE_COUNT entries. Nothing in this class fills
        // it.
        haveRecourceCounts = new int[EmojiManager.MAX_RESOURCE_COUNT];
        emojiData = data;

        // With an id of 0, the new container stays empty, and itemList and upGradeCost keep their
        // previous values.
        if (emojiData.id != 0) {
            CreateResources(items);
        }
    }

    private void CreateResources(GameObject items) {
        itemList.Clear();

        int currLevel = Mathf.Clamp(emojiData.level, 0, EmojiManager.MAX_LEVEL);

        // upgrade_req is comma separated: a count N, then N fields of id:base:perLevel, then a
        // final colon-separated list of costs per level. For example,
        // 2,101:5:2,102:3:1,100:200:300 at level 1 needs 5 + 1 * 2 = 7 of 101 and 3 + 1 = 4 of
        // 102, and costs 200.
        string[] resources = emojiData.upgrade_req.Split(',');
        int size = int.Parse(resources[0]);

        for (int i = 0; i < size; i++) {
            string[] resourceStr = resources[1 + i].Split(':');

            EmojiResourceData resourceData = new EmojiResourceData();
            resourceData.id = int.Parse(resourceStr[0]);
            resourceData.haveCount = 0;

            // A material with no line item counts as 0 held. Otherwise the string count is parsed.
            ServerData.LineItem lineItem = EmojiManager.it.GetEmojiLineItem(resourceData.id);
            if (lineItem != null) {
                resourceData.haveCount = int.Parse(lineItem.count);
            }

            resourceData.needCount = int.Parse(resourceStr[1]) + (currLevel * int.Parse(resourceStr[2]));

            itemList.Add(resourceData);
        }

        if (itemList.Count == 1) {
            var item = Instantiate(itemObject);
            item.SetActive(true);
            item.layer = LayerMask.NameToLayer("UI");
            item.name = "item_0";
            item.transform.SetParent(items.transform);
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = new Vector2(0f, 8f);
            item.GetComponent<EmojiUpGradeItem>().SetInfo(itemList[0]);
        } else {
            // isEvent is true for an odd count. For even counts every offset shifts by ITEM_GAPX /
            // 2 - ITEM_GAPX = -40 to keep the row centred. Two items land at x = -40 and 40, four
            // at -120, -40, 40 and 120, and three at -80, 0 and 80.
            bool isEvent = (itemList.Count % 2) == 1 ? true : false;
            int centerIndex = (int)Mathf.Ceil(itemList.Count / 2f) - 1;
            int endIndex = (int)(itemList.Count / 2);

            for (int i = 0; i < itemList.Count; i++) {
                var item = Instantiate(itemObject);
                item.SetActive(true);
                item.layer = LayerMask.NameToLayer("UI");
                item.name = "item_" + i;
                item.transform.SetParent(items.transform);
                item.transform.localScale = Vector3.one;
                item.GetComponent<EmojiUpGradeItem>().SetInfo(itemList[i]);

                int posx = 0;
                if (i == centerIndex) {
                    posx = !isEvent ? (ITEM_GAPX / 2) - ITEM_GAPX : 0;
                    item.transform.localPosition = new Vector3(posx, 8f);
                } else if (i < centerIndex) {
                    posx = (((centerIndex - i) * ITEM_GAPX) - (!isEvent ? (ITEM_GAPX / 2) - ITEM_GAPX : 0));
                    item.transform.localPosition = new Vector3(-posx, 8f);
                } else {
                    posx = (((i - centerIndex) * ITEM_GAPX) + (!isEvent ? (ITEM_GAPX / 2) - ITEM_GAPX : 0));
                    item.transform.localPosition = new Vector3(posx, 8f);
                }
            }
        }

        // The cost comes from the last field at index currLevel, and only below MAX_LEVEL. At max
        // level, upGradeCost keeps its earlier value.
        string[] upgradeCosts = resources[(resources.Length - 1)].Split(':');
        if (emojiData.level < EmojiManager.MAX_LEVEL) {
            _upGradeCost = int.Parse(upgradeCosts[currLevel]);
        }
    }
}
