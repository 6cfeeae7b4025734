/*
 * Fills a skill panel for an emoji at its current level or a preview level, and opens a skill info
 * popup when its button is pressed. SetInfo has two modes chosen by resultUse. When false, it
 * shows a title, a level gauge and short skill descriptions; when true, it shows a bracketed level
 * label and full descriptions that include the skill name. In both modes, slot 0 of each icon,
 * background and text array belongs to the basic skill and slot 1 to the special skill. The shown
 * level indexes each skill's ruleValue and active arrays.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class EmojiUpGradeSkill : UIBehaviour {
    public Button button;
    public Text titleText;
    public Text levelText;

    public Image[] iconSkills;
    public Image[] iconSkillBgs;
    public Text[] skillTexts;
    public Image[] gauges;
    public Text gaugeText;

    private EmojiData emojiData;
    /// <summary>
    /// Level offset from SetInfo, kept so OnSkill can pass it on to the popup.
    /// </summary>
    private int position;

    /// <summary>
    /// Selects the SetInfo mode, so it must be set before SetInfo is called.
    /// </summary>
    public bool resultUse;

    protected override void Awake() {
        base.Awake();
    }

    private void Init() {
    }

    /// <summary>
    /// pos is added to the emoji's level, so 0 means its current level.
    /// </summary>
    public void SetInfo(EmojiData data, int pos) {
        int idx = 0;

        position = pos;

        if (!resultUse) {
            // pos 0 gets the TTL_NOW title, and any other value gets TTL_AFTER.
            titleText.text = pos == 0 ? AppExtensionMethod.Locale(ELocale.TTL_NOW.ToString()) : AppExtensionMethod.Locale(ELocale.TTL_AFTER.ToString());

            // Every icon, background, text and gauge is hidden first. A skill that is off, or an
            // id of 0, therefore leaves its slot empty.
            for (int i = 0; i < iconSkills.Length; i++) {
                iconSkills[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < iconSkillBgs.Length; i++) {
                iconSkillBgs[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < skillTexts.Length; i++) {
                skillTexts[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < gauges.Length; i++) {
                gauges[i].gameObject.SetActive(false);
            }

            gaugeText.text = "+0";

            emojiData = data;

            if (emojiData.id != 0) {
                int applyValue = 0;
                int isbackground = 0;
                string destText = string.Empty;
                // The shown level is clamped. Level 2 with pos 1 shows 3, while an emoji already
                // at MAX_LEVEL with pos 1 stays at MAX_LEVEL.
                int level = Mathf.Clamp((emojiData.level + pos), 0, EmojiManager.MAX_LEVEL);

                if (level > 0) {
                    // The first level gauges are switched on, so gauges must hold at least
                    // MAX_LEVEL images. Level 3 lights gauges 0 to 2 and prints +3.
                    for (int i = 0; i < level; i++) {
                        gauges[i].gameObject.SetActive(true);
                    }
                }
                gaugeText.text = string.Format("+{0}", level);

                // The icon sprite path uses skillIndex, and the background sprite path uses state,
                // both written as numbers.
                if (emojiData.basic_skill_data.on) {
                    iconSkills[0].gameObject.SetActive(true);
                    idx = (int)emojiData.basic_skill_data.skillIndex;
                    iconSkills[0].sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, string.Format("skill_icon/icon_skill_{0}", idx), true);

                    iconSkillBgs[0].gameObject.SetActive(true);
                    idx = (int)emojiData.basic_skill_data.state;
                    iconSkillBgs[0].sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, string.Format("skill_icon/icon_skill_bg_{0}", idx), true);

                    skillTexts[0].gameObject.SetActive(true);
                    // Both arrays are read at the shown level, so each needs MAX_LEVEL + 1 entries
                    // to cover every level from 0 to MAX_LEVEL.
                    applyValue = emojiData.basic_skill_data.ruleValue[level];
                    isbackground = emojiData.basic_skill_data.active[level];

                    destText = string.Format(emojiData.basic_skill_data.skill_desc_short, applyValue, isbackground);
                    // The shown text is built by EmojiManager.GetSkillDescShort from the rule
                    // value and the active flag.
                    destText = EmojiManager.it.GetSkillDescShort(emojiData.basic_skill_data.skill_new_desc_short, applyValue, isbackground);
                    skillTexts[0].text = destText;
                }

                // The special skill repeats the same steps in slot 1.
                if (emojiData.special_skill_data.on) {
                    iconSkills[1].gameObject.SetActive(true);
                    idx = (int)emojiData.special_skill_data.skillIndex;
                    iconSkills[1].sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, string.Format("skill_icon/icon_skill_{0}", idx), true);

                    iconSkillBgs[1].gameObject.SetActive(true);
                    idx = (int)emojiData.special_skill_data.state;
                    iconSkillBgs[1].sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, string.Format("skill_icon/icon_skill_bg_{0}", idx), true);

                    skillTexts[1].gameObject.SetActive(true);
                    applyValue = emojiData.special_skill_data.ruleValue[level];
                    isbackground = emojiData.special_skill_data.active[level];

                    destText = string.Format(emojiData.special_skill_data.skill_desc_short, applyValue, isbackground);
                    destText = EmojiManager.it.GetSkillDescShort(emojiData.special_skill_data.skill_new_desc_short, applyValue, isbackground);
                    skillTexts[1].text = destText;
                }

                // Clearing listeners before adding OnSkill keeps repeated SetInfo calls from
                // stacking handlers.
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(OnSkill);
            }
        } else {
            // Result mode hides icons, backgrounds and texts but leaves the gauges and gaugeText
            // untouched.
            for (int i = 0; i < iconSkills.Length; i++) {
                iconSkills[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < iconSkillBgs.Length; i++) {
                iconSkillBgs[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < skillTexts.Length; i++) {
                skillTexts[i].gameObject.SetActive(false);
            }

            emojiData = data;

            if (emojiData.id != 0) {
                int level = Mathf.Clamp(emojiData.level + pos, 0, EmojiManager.MAX_LEVEL);
                // The level is shown in brackets, as in (+3).
                levelText.text = string.Format("(+{0})", level);

                int applyValue = 0;
                int isbackground = 0;
                string destText = string.Empty;

                if (emojiData.basic_skill_data.on) {
                    iconSkills[0].gameObject.SetActive(true);
                    idx = (int)emojiData.basic_skill_data.skillIndex;
                    iconSkills[0].sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, string.Format("skill_icon/icon_skill_{0}", idx), true);

                    iconSkillBgs[0].gameObject.SetActive(true);
                    idx = (int)emojiData.basic_skill_data.state;
                    iconSkillBgs[0].sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, string.Format("skill_icon/icon_skill_bg_{0}", idx), true);

                    skillTexts[0].gameObject.SetActive(true);
                    applyValue = emojiData.basic_skill_data.ruleValue[level];
                    isbackground = emojiData.basic_skill_data.active[level];

                    destText = string.Format(emojiData.basic_skill_data.skill_desc, applyValue, isbackground);
                    // The full description from GetSkillDesc also takes the skill name.
                    destText = EmojiManager.it.GetSkillDesc(emojiData.basic_skill_data.skill_new_desc, emojiData.basic_skill_data.skill_name, applyValue, isbackground);
                    skillTexts[0].text = destText;
                }

                if (emojiData.special_skill_data.on) {
                    iconSkills[1].gameObject.SetActive(true);
                    idx = (int)emojiData.special_skill_data.skillIndex;
                    iconSkills[1].sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, string.Format("skill_icon/icon_skill_{0}", idx), true);

                    iconSkillBgs[1].gameObject.SetActive(true);
                    idx = (int)emojiData.special_skill_data.state;
                    iconSkillBgs[1].sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, string.Format("skill_icon/icon_skill_bg_{0}", idx), true);

                    skillTexts[1].gameObject.SetActive(true);
                    applyValue = emojiData.special_skill_data.ruleValue[level];
                    isbackground = emojiData.special_skill_data.active[level];

                    destText = string.Format(emojiData.special_skill_data.skill_desc, applyValue, isbackground);
                    destText = EmojiManager.it.GetSkillDesc(emojiData.special_skill_data.skill_new_desc, emojiData.special_skill_data.skill_name, applyValue, isbackground);
                    skillTexts[1].text = destText;
                }

                // Cleared for the same reason as in the other mode, so handlers never stack.
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(OnSkill);
            }
        }
    }

    /// <summary>
    /// An id of 0 can reach here when a button wired by an earlier SetInfo outlives a later call
    /// with empty data, because emojiData is replaced before the id check. In that case it logs and
    /// opens nothing.
    /// </summary>
    private void OnSkill() {
        if (emojiData.id == 0) {
            AldeLia.SYTARADebug.Log("성장하기 불가!!! 데이터 셋팅 안됨!!!");
            return;
        }

        // The popup receives the emoji data and the level offset under the keys emojiData and
        // position.
        Hashtable data = SYTARACommon.Hash("emojiData", emojiData, "position", position);

        PopupManager.it.Show(typeof(PopupSkillInfo), null, data, PopupType.BasicPopup);
    }
}
