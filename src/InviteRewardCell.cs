/*
 * Shows one invite-count milestone reward: an icon, a count or a name, and a check mark once it is
 * claimed. SetRewardCell splits the colon-separated id string; for the last reward it may show an
 * emoji or an item name instead of a count. SetGetReward switches the backgrounds and the colour
 * of the invite-count text, and the info button opens an item overview for the stored ids.
 */
using AldeLia;
using UnityEngine;
using UnityEngine.UI;
using Growthy;


public class InviteRewardCell : SYTARABehaviour
{
    public Image rewardImage;
    public Text rewardCount;
    public Image checkMark;

    public Text txtInviteCount;
    public Text txtRewardCount;
    public Image imgBgOff;
    public Image imgBgOn;

    public Button btnItemInfo;

    /// <summary>
    /// The invite count needed for this reward, kept as text for SetTextInviteCount.
    /// </summary>
    private string _numInvite;
    private string _itemIds;

    void Awake()
    {
        btnItemInfo.onClick.AddListener(ShowItemInfo);
    }

    public void SetRewardCell(string inIds, int inCount,bool isLastReward)
    {
        _itemIds = inIds;
        // inIds is read as type:id:count, and every branch that prints a count uses temp[2].
        string[] temp = inIds.Split(':');
        _numInvite = inCount.ToString();
        bool isShowImage = true;

        if (isLastReward)
        {
            // For type 3 on the last reward: an id in the emoji id range shows an emoji, an id in
            // the item table shows the item name, and any other id shows the count.
            if (temp[0] == "3")
            {
                string itemId = temp[1];
                if (itemId.IntValue() >= EmojiManager.EMOJI_ITEM_ID && itemId.IntValue() <= EmojiManager.EMOJI_EVENT_ITEM_ID_MAX)
                {
                    SetEmojiReward(temp[1]);
                    isShowImage = false;
                }
                else if (Statics.Instance.item.ContainsKey(int.Parse(itemId)))
                {
                    var itemData = Statics.Instance.item[int.Parse(itemId)];
                    rewardCount.text = itemData.name.Locale();
                }
                else
                {
                    rewardCount.text = string.Format("x {0}", temp[2]);
                }
                              
            }
                       
            else if (temp[0] == "4")
            {
                // On the last reward, type 4 always goes to the emoji display.
                SetEmojiReward(temp[1]);
                isShowImage = false;
            }
            else
            {
                rewardCount.text = string.Format("x {0}", temp[2]);
            }
        }

        else 
        {
            rewardCount.text = string.Format("x {0}", temp[2]);
           
        }

        // Emoji rewards set their own sprite in SetEmojiReward, so the generic item sprite is
        // skipped for them.
        if (isShowImage)
        {
            var itemSprite = ItemInfoHandler.GetItemSpriteWithId(inIds);
            rewardImage.sprite = itemSprite;
        }
    }

    void ShowItemInfo()
    {
        if (!_itemIds.IsNullOrEmpty())
        {
            var hash = SYTARACommon.Hash("itemInfo", _itemIds);
            PopupManager.it.Show(typeof(PopupItemOverview), null, hash, PopupType.BasicPopup);
        }
    }

    private void SetEmojiReward(string inId)
    {
        var emoji = EmojiManager.it.GetEmoji(inId.IntValue());
        string txtEmojiName = null;
        if (emoji != null && !emoji.img_name.IsNullOrEmpty())
        {
            string iconName = emoji.img_name + "_0";
            var sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, iconName);
            // A sprite named none falls back to the default emoji item image.
            if (sprite.name == "none")
            {
                ShowDefaultEmoji();
                txtEmojiName = ELocale.TTL_CHARACTER_STORAGE.ToString().Locale();
            }
            else
            {
                rewardImage.sprite = sprite;
            }
            txtEmojiName = string.Format("{0}\n{1}", emoji.name.Locale(), emoji.name_animal.Locale());
        }
        else
        {
            txtEmojiName = ELocale.TTL_CHARACTER_STORAGE.ToString().Locale();
            ShowDefaultEmoji();
        }
        
        txtRewardCount.text = txtEmojiName;
        // Emoji sprites are always sized to 100 by 100.
        rewardImage.rectTransform.sizeDelta = new Vector2(100, 100);
    }

    private void ShowDefaultEmoji()
    {
        rewardImage.sprite = AssetManager.it.
                        GetSprite(AssetManager.TYPE.DEFAULT, "emoji_item");
    }

    public void SetGetReward(bool isGet)
    {
        checkMark.gameObject.SetActive(isGet);
        // Claimed rewards show the off background and the check mark; unclaimed ones show the on
        // background.
        imgBgOff.gameObject.SetActive(isGet);
        imgBgOn.gameObject.SetActive(!isGet);
        SetTextInviteCount(isGet);
    }
    
    private void SetTextInviteCount(bool isGet)
    {
        string col = !isGet ? "631110FF" : "6C6C6CFF";
        txtInviteCount.text = string.Format("{0}{1}", _numInvite, ELocale.COMM_PERSONS.ToString().Locale()).SetTextColor(col);

    }

}
