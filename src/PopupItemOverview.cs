/*
 * Shows details for a single item passed in as the "itemInfo" string parameter. PrevOpen checks
 * whether that id is an emoji. If it is, ShowEmojiInfo fills the grade medal, name and skill
 * panels and the item container is hidden. Otherwise ShowItemInfo fills the name and description
 * and picks an image, and the emoji container is hidden. Without an "itemInfo" entry, neither
 * container is filled or hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[Popup(prefab_path="Common_Asset/Prefab/Popup/PopupItemOverview")]
public class PopupItemOverview : BasePopup 
{
    public Text txtTitle;
    public Button btnExit;

	public Image backLight;
    public Image mainImage;
    /// <summary>
    /// This is the RectTransform that SetItemImage moves when a dedicated info picture is used.
    /// </summary>
    public RectTransform mainImgaeRect;
    public GameObject ItemContainer;
    public Text txtItemLabel;
    public Text txtItemDesc;
    
    public GameObject EmojiContainer;
    public Image imgGold;
    public Image imgSilver;
    public Image imgBronze;
    public Text txtSkillInfo;
    public Text txtEmojiDesc;
    public Text txtEmojiName;

    public Image imgSkill_01_BG;
    public Image imgSkill_02_BG;
    public Image imgSkill_01;
    public Image imgSkill_02;
    public Text txtSkill_01;
    public Text txtSkill_02;

    protected override void PrevOpen()
    {
        // The exit listener and title are set before base.PrevOpen.
        btnExit.onClick.AddListener(() => Exit());
        txtTitle.text = ELocale.TTL_ITEM_INFO.ToString().Locale();
        base.PrevOpen();  
        
		if(_param.Contains("itemInfo"))
        {
            string iteminfo = (string)_param["itemInfo"];
            if( ItemInfoHandler.IsEmojiItem(iteminfo))
            {
                ShowEmojiInfo(iteminfo);
                ItemContainer.SetActive(false);
            }
            else
            {
			    ShowItemInfo(iteminfo);
                EmojiContainer.SetActive(false);
            }
		}
    }

    void ShowEmojiInfo( string inIds )
    {
        txtSkillInfo.text = ELocale.TTL_EMOJI_SKILL_INFO.ToString().Locale();

        // The emoji's data is looked up by the type that ItemInfoHandler derives from the id
        // string. The sprite name is img_name with "_0" added.
        EmojiData data = EmojiManager.it.GetEmoji( ItemInfoHandler.GetItemType( inIds ) );
        mainImage.sprite = AssetManager.it.GetSprite( AssetManager.TYPE.EMOJI, data.img_name + "_0", true );
        txtEmojiDesc.text = data.name.Locale();
        txtEmojiName.text = data.name_animal.Locale();

        imgBronze.gameObject.SetActive( false );
        imgSilver.gameObject.SetActive( false );
        imgGold.gameObject.SetActive( false );
        // The grade is shifted to a 0-based value: grade 1 shows bronze, 2 silver and 3 gold. Any
        // other grade leaves all three medals hidden.
        switch(data.grade - 1)
        {
            case 0: imgBronze.gameObject.SetActive( true ); break;
            case 1: imgSilver.gameObject.SetActive( true ); break;
            case 2: imgGold.gameObject.SetActive( true ); break;
            default:
                break;
        }
        
        Sprite spt = null;
        //1번 스킬
        if( data.basic_skill_data.on)
        {
            spt = ItemInfoHandler.GetSkillSpriteBGWithType( data.basic_skill_data );
            if( spt != null )
                imgSkill_01_BG.sprite = spt;

            spt = ItemInfoHandler.GetSkillSpriteWithType( data.basic_skill_data );
            if( spt != null )
                imgSkill_01.sprite = spt;

            txtSkill_01.text = ItemInfoHandler.GetBasicSkillInfo( data );
        }

        //2번 스킬
        if( data.special_skill_data.on)
        {
            spt = ItemInfoHandler.GetSkillSpriteBGWithType( data.special_skill_data );
            if( spt != null )
                imgSkill_02_BG.sprite = spt;

            spt = ItemInfoHandler.GetSkillSpriteWithType( data.special_skill_data );
            if( spt != null )
                imgSkill_02.sprite = spt;
            
            txtSkill_02.text = ItemInfoHandler.GetSpecialSkillInfo( data );
        }
    }

    void ShowItemInfo( string inIds )
    {
        ServerStatic.Item item = ItemInfoHandler.GetItemWithIds(inIds);
        // An id with no matching item leaves both texts empty, but the image lookup still runs.
        txtItemLabel.text = item == null ? string.Empty : item.name.Locale();
        txtItemDesc.text = item == null ? string.Empty : item.desc.Locale();

        SetItemImage( inIds );
    }

    private void SetItemImage(string inIds)
    {
        bool isIconImage = false;
        Sprite spt = ItemInfoHandler.GetItemInfoSpriteWithId(inIds);

        // Without a dedicated info sprite, the method falls back to the item's icon and marks it
        // for fixed sizing. The backlight and position are left as they are.
        if (spt == null)
        {
            spt = ItemInfoHandler.GetItemSpriteWithId(inIds, true, true);
            isIconImage = true;
        }
        else
        {
            // A dedicated info picture hides the backlight and moves the image to y = 0.
            backLight.gameObject.SetActive(false);
            mainImgaeRect.localPosition = new Vector2(mainImgaeRect.localPosition.x, 0 );
        }

        if (spt != null)
        {
            mainImage.gameObject.SetActive(true);
            mainImage.sprite = spt;

            if (isIconImage == true)
            {
                // Icons are forced to 150 by 150 pixels, while info pictures keep their native
                // size.
                mainImage.GetComponent<RectTransform>().sizeDelta = new Vector2(150, 150);
            }
            else
            {
                mainImage.SetNativeSize();
            }            
        }
        else
        {
            // If neither sprite exists, the main image is hidden rather than showing a blank.
            mainImage.gameObject.SetActive(false);
        }
    }
}
