/*
 * Popup that shows the recommended character with its basic and special skills and offers a jump
 * to the character gacha. Initialize wires the buttons, hides every skill widget and localizes the
 * labels. PrevOpen then loads the recommended emoji and turns on only the sections whose skill
 * data is on. Closing stores the server time when the "no more today" toggle is set.
 */
using UnityEngine;
using UnityEngine.UI;

[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupRecommend")]
public class PopupRecommend : BasePopup
{
	[SerializeField] private Button btnExit;
	[SerializeField] private Button btnClose;
	[SerializeField] private Button btnShop;

	[SerializeField] private EmojiUpGradeInfo character;
	[SerializeField] private Text titleText;
	[SerializeField] private GameObject basicInfo;
	[SerializeField] private GameObject specialInfo;
    [SerializeField] private Image[] iconSkills;
    [SerializeField] private Image[] iconSkillBgs;
	[SerializeField] private Text[] skillTexts;
	[SerializeField] private Text txtShop;
	[SerializeField] private Text txtDesc;
	[SerializeField] private Text txtCancel;
	[SerializeField] private Toggle btnToggle;

	/// <summary>
	/// Reloaded from EmojiManager on every open.
	/// </summary>
	private EmojiData emojiData;
	/// <summary>
	/// Taken from the "position" open parameter when present and kept otherwise.
	/// </summary>
	private int position;

	#region core
	protected override void Initialize()
	{
		btnExit.onClick.AddListener(OnQuit);
		btnClose.onClick.AddListener(OnQuit);
		btnShop.onClick.AddListener(OnShop);

		basicInfo.SetActive(false);
		specialInfo.SetActive(false);

		foreach (var item in iconSkills)
			item.gameObject.SetActive(false);
        
        foreach (var item in iconSkillBgs)
            item.gameObject.SetActive(false);

		foreach (var item in skillTexts)
			item.gameObject.SetActive(false);
			
		Localize();
	}

	void Localize()
	{
		titleText.text = ELocale.TTL_RECOMMEND.ToString().Locale();
		txtShop.text = ELocale.DESC_CHARACTER_LIST_INFO_6.ToString().Locale();
		txtDesc.text = ELocale.DESC_NO_MORE_TODAY.ToString().Locale();
		txtCancel.text = ELocale.BTN_OK.ToString().Locale();
	}
	
	protected override void PrevOpen()
	{
		base.PrevOpen();

		// The toggle is reset on each open so an earlier choice is not carried over.
		btnToggle.isOn = false;

		emojiData = EmojiManager.it.GetRecommendEmoji();
		character.SetInfo(emojiData);

		if (_param.ContainsKey("position"))
			position = (int)_param["position"];

		// For id 0 the character info is still set above, but both skill sections stay hidden as
		// Initialize left them.
		if (emojiData.id == 0)
			return;

		// 추천 캐릭터 스킬 설정 lv1(0) 고정 수치로 하기로 함.
		var basic_skill_index = 0;
		var basic_skill_value = 0;
		var basic_skill_active = 0;
		var basic_skill_desc = string.Empty;
        var skill_active = 0;

		// Slot 0 of the icon, background and text arrays belongs to the basic skill and slot 1 to
		// the special skill, so each array needs at least two entries.
		if (emojiData.basic_skill_data.on)
		{
			basicInfo.SetActive(true);

			iconSkills[0].gameObject.SetActive(true);
		    // skill_active first holds the skill index for the icon name and is then reused for
		    // the state in the background name. Example: index 3 loads "skill_icon/icon_skill_3".
		    skill_active = (int)emojiData.basic_skill_data.skillIndex;
           
		    iconSkills[0].sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, string.Format("skill_icon/icon_skill_{0}", skill_active), true);
            
		    iconSkillBgs[0].gameObject.SetActive(true);
		    skill_active = (int)emojiData.basic_skill_data.state;
		    iconSkillBgs[0].sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, string.Format("skill_icon/icon_skill_bg_{0}", skill_active), true);

			skillTexts[0].gameObject.SetActive(true);
			basic_skill_value = emojiData.basic_skill_data.ruleValue[basic_skill_index];
			basic_skill_active = emojiData.basic_skill_data.active[basic_skill_index];
			basic_skill_desc = string.Format(emojiData.basic_skill_data.skill_desc, basic_skill_value, basic_skill_active);

            // The displayed text comes from GetSkillDesc, built from the new description, the
            // skill name and the level-1 value and active figure.
            basic_skill_desc = EmojiManager.it.GetSkillDesc(emojiData.basic_skill_data.skill_new_desc, emojiData.basic_skill_data.skill_name, basic_skill_value, basic_skill_active);

			skillTexts[0].text = basic_skill_desc;
		}

		if(emojiData.special_skill_data.on)
		{
			specialInfo.SetActive(true);

			iconSkills[1].gameObject.SetActive(true);
		    
		    skill_active = (int)emojiData.special_skill_data.skillIndex;
		    
		    iconSkills[1].sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, string.Format("skill_icon/icon_skill_{0}", skill_active), true);

		    
		    iconSkillBgs[1].gameObject.SetActive(true);
		    skill_active = (int)emojiData.special_skill_data.state;
		    iconSkillBgs[1].sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, string.Format("skill_icon/icon_skill_bg_{0}", skill_active), true);

		    
            
			skillTexts[1].gameObject.SetActive(true);
			basic_skill_value = emojiData.special_skill_data.ruleValue[basic_skill_index];
			basic_skill_active = emojiData.special_skill_data.active[basic_skill_index];
			basic_skill_desc = string.Format(emojiData.special_skill_data.skill_desc, basic_skill_value, basic_skill_active);

		    basic_skill_desc = EmojiManager.it.GetSkillDesc(emojiData.special_skill_data.skill_new_desc, emojiData.special_skill_data.skill_name, basic_skill_value, basic_skill_active);
            
            skillTexts[1].text = basic_skill_desc;
		}
	}
		
	/// <summary>
	/// Closes this popup first, which records the toggle, then opens the gacha popup dimmed with
	/// position 1.
	/// </summary>
	void OnShop()
	{
		OnQuit();
        var popupParam = SYTARACommon.Hash("isDimmed", true,
                                                       "position", 1);
        PopupManager.it.Show(typeof(PopupEmojiGacha), null, popupParam, PopupType.BasicPopup);
	}
	
	void OnQuit()
	{
        // With the toggle on, this stores the current server time as a Unix timestamp string in
        // PlayerPrefs under the DailyRecommend key.
        if(btnToggle.isOn)
        PlayerPrefs.SetString(SyncTimeUtil.PrefEventLabel.DailyRecommend.ToString(), TimeManager.GetUnixTimeStamp(ServerModel.Instance.serverTime).ToString());

        Exit(true);
	}
	#endregion
}
