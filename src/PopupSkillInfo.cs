/*
 * Popup that describes an emoji's basic and special skills. Initialize hides every skill section,
 * icon and text. PrevOpen reads emojiData, a level offset and an optional GameController, and
 * pauses the game when a controller is given. For a nonzero emoji id it fills slot 0 for the basic
 * skill and slot 1 for the special skill, each only when on, with an icon, a background and a
 * description at a clamped level. PostClose resumes the game if a controller was passed.
 */
using AldeLia;
using UnityEngine;
using UnityEngine.UI;

[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupSkillInfo")]
public class PopupSkillInfo : BasePopup {
	
    [SerializeField] private Button btnExit;
    [SerializeField] private Text titleText;
    [SerializeField] private GameObject basicInfo;
    [SerializeField] private GameObject specialInfo;
    [SerializeField] private Image[] iconSkills;
    [SerializeField] private Image[] iconSkillBgs;
	[SerializeField] private Text[] skillTexts;

	EmojiData emojiData;
    GameController controller;
    /// <summary>
    /// Offset added to the emoji's level to pick which level's values are described.
    /// </summary>
    private int position;

    protected override void Initialize()
    {
        btnExit.onClick.AddListener(OnQuit);

        // Everything starts hidden, so only the slots of skills that are on become visible in
        // PrevOpen.
        basicInfo.SetActive(false);
        specialInfo.SetActive(false);
        for (int i = 0; i < iconSkills.Length; i++) {
            iconSkills[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < iconSkillBgs.Length; i++) {
            iconSkillBgs[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < skillTexts.Length; i++) {
            skillTexts[i].gameObject.SetActive(false);
        }
        this.Localize ();
    } // Initialize

    protected override void PrevOpen()
    {
        base.PrevOpen();

        if (_param.ContainsKey("emojiData")) {
            emojiData = (EmojiData)_param["emojiData"];
        }

        if (_param.ContainsKey("position")) 
        {
            position = (int)_param["position"];
        }

        if (_param.ContainsKey("controller"))
        {
            controller = (GameController)_param["controller"];
            // Paused here and resumed in PostClose, so these two calls must stay paired.
            controller.PauseGame ();
        }

        if (emojiData.id != 0) {
            // Level 3 with position 1 gives 4; level 9 with position 5 and a MAX_LEVEL of 10
            // clamps to 10. The ruleValue and active arrays need at least lv+1 entries.
            int lv = Mathf.Clamp(emojiData.level + position, 0, EmojiManager.MAX_LEVEL);

            int ruleValue = 0;
            int active = 0;
            string skillString = string.Empty;
            int index = 0;

            // 基本スキル補足
            if (emojiData.basic_skill_data.on) {
                basicInfo.SetActive(true);

                //0505 修正：スキルのアイコンを修正します
                iconSkills[0].gameObject.SetActive(true);
                // skillIndex selects the icon sprite, and state below selects its background
                // sprite.
                index = (int)emojiData.basic_skill_data.skillIndex;
                iconSkills[0].sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, string.Format("skill_icon/icon_skill_{0}",index), true, 1f, true);
                iconSkillBgs[0].gameObject.SetActive(true);
                index = (int)emojiData.basic_skill_data.state;
                iconSkillBgs[0].sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, string.Format("skill_icon/icon_skill_bg_{0}", index), true, 1f, true);


                skillTexts[0].gameObject.SetActive(true);
                ruleValue = emojiData.basic_skill_data.ruleValue[lv];
                active = emojiData.basic_skill_data.active[lv];
                skillString = string.Format(emojiData.basic_skill_data.skill_desc, ruleValue, active);
                //0418變更表達 from server
                skillString = EmojiManager.it.GetSkillDesc( emojiData.basic_skill_data.skill_new_desc ,
                    emojiData.basic_skill_data.skill_name,
                    ruleValue , active);
                // The shown text is the result of GetSkillDesc, built from the new description,
                // the skill name, and the rule and active values at lv.
                skillTexts[0].text = skillString;
            }

            // スペシャルスキル補足
            if (emojiData.special_skill_data.on) {
                specialInfo.SetActive(true);

                //0505 修正スキルのアイコンを修正します
                iconSkills[1].gameObject.SetActive(true);
                // The special skill uses slot 1 of each array, so every array needs at least two
                // entries.
                index = (int)emojiData.special_skill_data.skillIndex;
                iconSkills[1].sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, string.Format("skill_icon/icon_skill_{0}", index), true, 1f, true);
                iconSkillBgs[1].gameObject.SetActive(true);
                index = (int)emojiData.special_skill_data.state;
                iconSkillBgs[1].sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, string.Format("skill_icon/icon_skill_bg_{0}", index), true, 1f, true);


				skillTexts[1].gameObject.SetActive(true);

                ruleValue = emojiData.special_skill_data.ruleValue[lv];
                active = emojiData.special_skill_data.active[lv];
                skillString = string.Format(emojiData.special_skill_data.skill_desc, ruleValue, active);

                //0418表示変更 from server
                skillString = EmojiManager.it.GetSkillDesc(emojiData.special_skill_data.skill_new_desc,emojiData.special_skill_data.skill_name,ruleValue,active);
                // Built the same way as the basic text, from the special skill's values at the
                // same lv.
                skillTexts[1].text = skillString;
            }
		}
	}

    protected override void PostClose()
    {
        if (controller != null)
        {
            // Resumes only when a controller was passed, which matches the pause done in PrevOpen.
            controller.ResumeGame();
        }
    }

    void OnQuit()
    {
        Exit();
    }

    void Localize ()
    {
        this.titleText.text = ELocale.TTL_SKILL_DETAIL.ToString().Locale();
    }

} // Class
