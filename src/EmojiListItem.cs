/*
 * Builds one section of an emoji list popup. SetListItem titles the section by list type and
 * splits the given emojis into gold, silver and bronze groups. It clones a template row for each
 * emoji into a two-column grid, stacked gold first, and sizes a tinted background behind each
 * group. It returns the total background height so the caller can stack sections. For the Event
 * type with event data, it also starts a once-per-second coroutine that rewrites the title with
 * the time left until the event's finish time, stopping once the time string comes back empty.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EmojiListItem : UIBehaviour
{
    /// <summary>
    /// 제목 텍스트
    /// </summary>
    [SerializeField]
    private Text titleText;
    /// <summary>
    /// 설명 텍스트
    /// </summary>
    [SerializeField]
    private Text descText;
    /// <summary>
    /// Template row cloned for every emoji; its RectTransform height sets the row height, and each
    /// clone must carry an EmojiGachaEggItem and a Text component.
    /// </summary>
    [SerializeField]
    private GameObject itemObject;
    [SerializeField]
    private Image content_bg;
    /// <summary>
    /// Group backgrounds, one per grade; each is enabled and resized only when its group has at
    /// least one emoji, otherwise it is left as it was.
    /// </summary>
    [SerializeField]
    private Image bronze_inner_bg;
    [SerializeField]
    private Image silver_inner_bg;
    [SerializeField]
    private Image gold_inner_bg;

    /// <summary>
    /// Horizontal offset of each column from the content centre; it is static, so a change applies
    /// to every instance. With 100 and a background 510 wide, the columns sit at x 155 and 395.
    /// </summary>
    public static int ItemStartX = 100;


    /// <summary>
    /// Running sum of row heights over all three groups; SetListItem adds one row height per pair
    /// of items and bases the returned height on it.
    /// </summary>
    private float containerHeight;    // 컨테이너 높이 총량
    private ServerStatic.LineGameEvent _eventData;

    /// <summary>
    /// Name text colors for bronze, silver and gold rows respectively.
    /// </summary>
    Color32 bronzeTextColor = new Color32(0x5d, 0x44, 0x41, 255);
    Color32 silverTextColor = new Color32(0x4f, 0x51, 0x51, 255);
    Color32 goldTextColor = new Color32(0x82, 0x3f, 0x06, 255);

    private List<EmojiData> emojiList = new List<EmojiData>();
    private bool onEvent = true;

    /// <summary>
    /// Returns the content background height in pixels: the summed row height plus 100, plus 20 for
    /// each non-empty group.
    /// </summary>
    public int SetListItem(ServerStatic.LineGameEvent eventData, PopupEmojiList.ListType type, List<EmojiData> list)
    {
        _eventData = eventData;
        emojiList.Clear();
        int posY = 0;
        titleText.gameObject.SetActive(true);

        switch (type)
        {
            case PopupEmojiList.ListType.Event:
                titleText.text = "Event";
                onEvent = true;
                if (_eventData != null)
                {
                    // Started by name so the coroutine can end itself with StopCoroutine by the
                    // same name; Unity only stops a coroutine started by string when it is stopped
                    // by that string.
                    StartCoroutine("Co_RemainGachaEventTimer");
                }
               
                break;
            case PopupEmojiList.ListType.Normal:
                titleText.text = ELocale.DESC_CHARACTER_NORMALGACHA.ToString().Locale().Replace("\n", string.Empty);
                break;
            case PopupEmojiList.ListType.Special:
                titleText.text = ELocale.DESC_CHARACTER_PREMIUMGACHA.ToString().Locale().Replace("\n", string.Empty);
                break;
            case PopupEmojiList.ListType.Limit:
                titleText.text = "Limited";
                break;
        }

        // Rows are one template height apart, and the first row sits its own height plus 40 below
        // the top, e.g. height 60 gives startY -100.
        Vector2 itemSize = itemObject.GetComponent<RectTransform>().sizeDelta;
		int height = (int)itemSize.y;
        int startY = -(int)(itemSize.y + 40);

        Vector2 bgSize = content_bg.GetComponent<RectTransform>().sizeDelta;
        // Centre of the content background, used as the midpoint between the two columns.
        float startX = bgSize.x / 2;

        // Sorts the caller's list in place, highest grade first; the grouping below keeps whatever
        // order this leaves within a grade.
        list.Sort((a, b) =>
        {
            if (a.grade > b.grade)
                return -1;
            else if (a.grade < b.grade)
                return 1;
            else
                return 0;
        });

        List<EmojiData> bronze = new List<EmojiData>();
        List<EmojiData> silver = new List<EmojiData>();
        List<EmojiData> gold = new List<EmojiData>();

        // Only grades 1, 2 and 3 are placed; null entries and any other grade are dropped.
        for (int i = 0; i < list.Count; i++)
        {
            EmojiData data = list[i];

            if (data != null)
            {
                if (data.grade == 1)
                    bronze.Add(data);
                else if (data.grade == 2)
                    silver.Add(data);
                else if (data.grade == 3)
                    gold.Add(data);
            }
        }

        int bronzeHeight = 0;
        int silverHeight = 0;
        int goldHeight = 0;

        int countSum = 0;
        int goldCount = 0;
        int silverCount = 0;
        int bronzeCount = 0;

        float posX;
        float posY_Gold = 0;
        float posY_Silver = 0;
        float posY_Bronze = 0;
        float goldFinalPosy = 0;
        float silverFinalPosy = 0;
        float bronzeFinalPosy = 0;


		for(int i=0; i < gold.Count; ++i)
        {
            // Two items share a row, so each even index opens a new row: 3 gold items make 2 rows.
            if(i % 2 == 0)
            {
                containerHeight += height;
                goldCount++;
            }

            GameObject item = Instantiate(itemObject);
            item.name = type.ToString() + "_gold_" + i.ToString();
            item.SetActive(true);
			item.transform.SetParent(transform);
			item.transform.localScale = Vector3.one;

            EmojiGachaEggItem maskitem = item.GetComponent<EmojiGachaEggItem>();
            Image[] img = maskitem.grades;
            // Grade minus one picks the badge image, clamped into the array so a grade outside the
            // range shows the first or last badge.
            int grade = Mathf.Clamp(gold[i].grade - 1, 0, img.Length - 1);
            for (int j = 0; j < img.Length; j++)
            {
                img[j].gameObject.SetActive(false);
            }
            img[grade].gameObject.SetActive(true);

            item.GetComponent<Text>().text = string.Format("{0} {1}", gold[i].name, gold[i].name_animal);
            item.GetComponent<Text>().color = goldTextColor;
            // Odd indices go in the right column and even ones in the left; the right column gets
            // an extra 40 of gap.
            posX = i % 2 != 0 ? ItemStartX + 40 + startX : -ItemStartX + startX;
            posY_Gold = startY - ((i / 2) * height);

            // The first row's y anchors the group background.
            if (i == 0)
            {
                goldFinalPosy = posY_Gold;
            }

            item.transform.localPosition = new Vector2(posX, posY_Gold);
        }
        if (gold.Count > 0)
        {
            // countSum holds the height used by earlier groups plus a 30 gap each, and later
            // groups subtract it from their y. E.g. row height 60 and 3 gold items give goldHeight
            // 120 and countSum 150, so the first silver row sits at -100 - 150 = -250.
            goldHeight = goldCount * height;
            countSum += goldHeight + 30;
            gold_inner_bg.enabled = true;
            gold_inner_bg.GetComponent<RectTransform>().sizeDelta = new Vector2(gold_inner_bg.GetComponent<RectTransform>().sizeDelta.x, goldHeight + 10);
            // The background is 10 taller than its rows and starts 30 above the first row's y.
            gold_inner_bg.transform.localPosition = new Vector2(15, goldFinalPosy + 30);
        }
        for (int i = 0; i < silver.Count; ++i)
        {
            if (i % 2 == 0)
            {
                containerHeight += height;
                silverCount++;
            }

            GameObject item = Instantiate(itemObject);
            item.name = type.ToString() + "_silver_" + i.ToString();
            item.SetActive(true);
            item.transform.SetParent(transform);
            item.transform.localScale = Vector3.one;

            EmojiGachaEggItem maskitem = item.GetComponent<EmojiGachaEggItem>();
            Image[] img = maskitem.grades;
            int grade = Mathf.Clamp(silver[i].grade - 1, 0, img.Length - 1);
            for (int j = 0; j < img.Length; j++)
            {
                img[j].gameObject.SetActive(false);
            }
            img[grade].gameObject.SetActive(true);

            item.GetComponent<Text>().text = string.Format("{0} {1}", silver[i].name, silver[i].name_animal);
            item.GetComponent<Text>().color = silverTextColor;
            posX = i % 2 != 0 ? ItemStartX + 40 + startX : -ItemStartX + startX;
            posY_Silver = startY - ((i / 2) * height) - countSum;

            if (i == 0)
            {
                silverFinalPosy = posY_Silver;
            }

            item.transform.localPosition = new Vector2(posX, posY_Silver);
        }
        if (silver.Count > 0)
        {
            silverHeight = silverCount * height;
            countSum += silverHeight + 30;
            silver_inner_bg.enabled = true;
            silver_inner_bg.GetComponent<RectTransform>().sizeDelta = new Vector2(silver_inner_bg.GetComponent<RectTransform>().sizeDelta.x, silverHeight + 10);
            silver_inner_bg.transform.localPosition = new Vector2(15, silverFinalPosy + 30);
        }
        for (int i = 0; i < bronze.Count; ++i)
        {
            if (i % 2 == 0)
            {
                containerHeight += height;
                bronzeCount++;
            }

            GameObject item = Instantiate(itemObject);
            item.name = type.ToString() + "_bronze_" + i.ToString();
            item.SetActive(true);
            item.transform.SetParent(transform);
            item.transform.localScale = Vector3.one;

            EmojiGachaEggItem maskitem = item.GetComponent<EmojiGachaEggItem>();
            Image[] img = maskitem.grades;
            int grade = Mathf.Clamp(bronze[i].grade - 1, 0, img.Length - 1);
            for (int j = 0; j < img.Length; j++)
            {
                img[j].gameObject.SetActive(false);
            }
            img[grade].gameObject.SetActive(true);

            item.GetComponent<Text>().text = string.Format("{0} {1}", bronze[i].name, bronze[i].name_animal);
            item.GetComponent<Text>().color = bronzeTextColor;
            posX = i % 2 != 0 ? ItemStartX + 40 + startX : -ItemStartX + startX;
            posY_Bronze = startY - ((i / 2) * height) - countSum;

            if (i == 0)
            {
                bronzeFinalPosy = posY_Bronze;
            }

            item.transform.localPosition = new Vector2(posX, posY_Bronze);
        }
        if (bronze.Count > 0)
        {
            bronzeHeight = bronzeCount * height;
            countSum += bronzeHeight + 30;
            bronze_inner_bg.enabled = true;
            bronze_inner_bg.GetComponent<RectTransform>().sizeDelta = new Vector2(bronze_inner_bg.GetComponent<RectTransform>().sizeDelta.x, bronzeHeight + 10);
            bronze_inner_bg.transform.localPosition = new Vector2(15, bronzeFinalPosy + 30);
        }

        // Example with containerHeight starting at 0: height 60, three gold and two silver items
        // give 2 + 1 rows, so 180 + 100 + 20 + 20 = 320.
        float bgHeight = containerHeight + 100;
        if (gold.Count > 0)
        {
            bgHeight += 20;
        }

        if (silver.Count > 0)
        {
            bgHeight += 20;
        }

        if (bronze.Count > 0)
        {
            bgHeight += 20;
        }

        // Width is fixed at 510 whatever the template's width.
        content_bg.GetComponent<RectTransform>().sizeDelta = new Vector2(510, bgHeight);

        return (int)bgHeight;
    }
    IEnumerator Co_RemainGachaEventTimer()
    {
        while (true)
		{
			// Current server time, shifted by the KO_JP zone offset before conversion to a
			// DateTime.
			double nowStp = TimeManager.GetUnixTimeStampServerNow() + SyncTimeUtil.GetTimeZoneOffSet(SyncTimeUtil.TimeZoneFactor.KO_JP);
			System.DateTime nowDT = GameService.Misc.GetTimeFromUnixTimeStamp(nowStp);

			System.DateTime targetDT;
			// If parsing fails, targetDT is left as default(DateTime).
			System.DateTime.TryParse(_eventData.finish_at, out targetDT);

			// Both times go through GetUnixTimeStamp, and the difference is divided by 1000 before
			// the cast to int that GetTimeString2 receives.
			double remainTime = ((double)TimeManager.GetUnixTimeStamp(targetDT) - (double)TimeManager.GetUnixTimeStamp(nowDT)) / 1000d;

			string time = TimeManager.GetTimeString2((int)remainTime, 2);
			// An empty time string ends the countdown: the title falls back to plain Event and the
			// loop is stopped by name.
			if (time == string.Empty)
			{
                onEvent = false;
                titleText.text = "Event";
                StopCoroutine("Co_RemainGachaEventTimer");
			}
			else
			{
                var lang = PopupLanguage.GetUserLanguage();
                if(lang != null)
                {
                    // These three languages put the localized left word before the time; every
                    // other language, and a null language, put it after.
                    switch(lang)
                    {
                        case "ja":
                        case "th":
                        case "zh-Hant":
                            titleText.text = string.Format("Event {1} {0}", time, ELocale.COMM_LEFT.ToString().Locale());
                            break;
                        default:
                            titleText.text = string.Format("Event {0} {1}", time, ELocale.COMM_LEFT.ToString().Locale());
                            break;
                        }
                }
                else
                {
                    titleText.text = string.Format("Event {0} {1}", time, ELocale.COMM_LEFT.ToString().Locale());
                }
		    }

         	// Refreshes the title once per second.
         	yield return new WaitForSeconds(1f);
		}
    }
}
