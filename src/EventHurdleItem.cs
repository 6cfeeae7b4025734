/*
 * Shows the stage-treasure event as a title, a reward picture and a live countdown. Init sets the
 * localized title and makes the button open the PopupEventReward popup. SetEventData looks up the
 * event, keeps its start and finish strings, and picks an emoji sprite or a generic reward image
 * from the event's condition value. It then starts a coroutine that rewrites the remaining time
 * once per second until the countdown string comes back empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EventHurdleItem : SYTARABehaviour
{
    [SerializeField]
    private Button          button;

    [SerializeField]
    private Text            titleText;

    [SerializeField]
    private Text            remainTimeText;

    [SerializeField]
    private Image           imgCharacter;

    [SerializeField]
    private Image           img_Reward;

    private ServerStatic.LineGameEvent  eventData;
    private string          start_at;
    private string          finish_at;

    /// <summary>
    /// Set true when event data is found, and false once the countdown has ended.
    /// </summary>
    private bool onEvent = true;

    public void Init()
    {
        Localize();

        button.onClick.AddListener(ShowInfo);
    }

    /// <summary>
    /// If no event data exists, the time strings stay empty, the images keep their state and no
    /// countdown starts.
    /// </summary>
    public void SetEventData( string timeText = "" )
    {
        start_at = string.Empty;
        finish_at = string.Empty;

        eventData = ServerStatic.LineGameEvent.GetEventData( ServerStatic.LineGameEvent.EventID.event_stage_treasure );
        if( eventData != null )
        {
            start_at = eventData.start_at;
            finish_at = eventData.finish_at;

            imgCharacter.enabled = false;
            img_Reward.enabled = false;

            // Only the first comma-separated entry is used, read as three colon-separated numbers:
            // "3:1001:1" gives type 3 and item id 1001.
            var itemArray = eventData.condition_value.Split(new char[] { ',' });
            
           
            // Split returns at least one element even for an empty string, so this test passes
            // whenever condition_value is not null.
            int num = itemArray.Length;
            if (num > 0)
            {
                int type = GetItemElement(itemArray[0], 0);
                int itemId = GetItemElement(itemArray[0], 1);
                // Only an emoji whose id lies in the event emoji range shows its character sprite.
                // Any other entry, including one that gives -1, shows the generic reward image.
                if (type == (int)ITEM_INDEX.EMOJI && (itemId >= EmojiManager.EMOJI_ITEM_ID && itemId <= EmojiManager.EMOJI_EVENT_ITEM_ID_MAX))
                {
                    imgCharacter.enabled = true;
                    EmojiData emojiData = EmojiManager.it.GetEmoji(itemId);
                    if (emojiData != null)
                        imgCharacter.sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, $"{emojiData.img_name}_0");
                }
                else
                {
                    img_Reward.enabled = true;
                }
            }
            onEvent = true;
            StartCoroutine("Co_RemainEventTimer");
        }
    }
    /// <summary>
    /// Returns part index of an entry with exactly three parts, else -1. For "3:1001", the result
    /// is -1. int.Parse throws on a non-numeric part.
    /// </summary>
    private static int GetItemElement(string ids, int index)
    {
        if (!string.IsNullOrEmpty(ids))
        {
            var ia = ids.Split(new char[] { ':' });
            if (ia.Length == 3)    // must be 3 elements
                return int.Parse(ia[index]);
        }
        return -1;
    }

    IEnumerator Co_RemainEventTimer()
    {
        while (true)
        {
            double nowStp = TimeManager.GetUnixTimeStampServerNow() + SyncTimeUtil.GetTimeZoneOffSet(SyncTimeUtil.TimeZoneFactor.KO_JP);
            System.DateTime nowTime = GameService.Misc.GetTimeFromUnixTimeStamp(nowStp);
            // The TryParse result is ignored. On failure, targetDateTime is DateTime.MinValue.
            System.DateTime.TryParse(finish_at, out System.DateTime targetDateTime);
            // The difference is divided by 1000 below, so these timestamps are treated as
            // milliseconds and remainTime is in seconds.
            ulong targetTime = TimeManager.GetUnixTimeStamp(targetDateTime);
            // The timestamps are ulong, so they are subtracted as doubles and a finish time
            // already past counts as zero.
            double remainTime = System.Math.Max(0.0, ((double)targetTime - (double)TimeManager.GetUnixTimeStamp(nowTime)) / 1000f);

            string remain = TimeManager.GetTimeString2((int)remainTime);
            // An empty string from GetTimeString2 is taken to mean the event is over.
            if (Equals(remain, string.Empty))
            {
                onEvent = false;
                remainTimeText.text = ELocale.DESC_EVENT_FINISH.ToString().Locale();
                StopCoroutine("Co_RemainEventTimer");
            }
            else
            {
                var lang = PopupLanguage.GetUserLanguage();
                if (lang != null)
                {
                    // Each listed language maps to 0, so the default case puts the "left" label
                    // before the time. Other languages put it after.
                    var langOrderDic = new Dictionary<string, int>(3) 
                    {
                        { "ja", 0},
                        { "th", 0},
                        { "zh-Hant", 0} 
                    }; // 입력 순서

                    if (langOrderDic.TryGetValue(lang, out int val))
                    {
                        switch (val)
                        {
                            default:
                                remainTimeText.text = string.Format("{1} {0}", remain, ELocale.COMM_LEFT.ToString().Locale());
                                break;
                        }
                    }
                    else
                    {
                        remainTimeText.text = $"{remain} {ELocale.COMM_LEFT.ToString().Locale()}";
                    }
                }
                else
                {
                    remainTimeText.text = $"{remain} {ELocale.COMM_LEFT.ToString().Locale()}";
                }

            }

            // Each pass waits one second, which sets the countdown's refresh rate.
            yield return new WaitForSeconds(1.0f);
        }
    }

    private void Localize()
    {
        titleText.text = ELocale.DESC_EVENT_FINISH_TIME.ToString().Locale();
    }

    private void ShowInfo()
    {
        PopupManager.it.Show(typeof(PopupEventReward));
    }
}
