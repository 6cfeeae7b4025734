/*
 * Fills a detail panel for one emoji character and turns the panel's buttons into popups. SetInfo
 * first hides every optional element. When the data is present with a nonzero id, it then shows
 * the character frames, names, grade badge, level gauges, upgrade button look and up to two skill
 * rows; otherwise it shows only the empty-slot object. The data and the PopupEmoji given to
 * SetInfo are kept in fields, and the click handlers wired in Awake read them later, so the
 * handlers only log or fall back until SetInfo has received a real character.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class EmojiInfo : UIBehaviour
{
    public Button characterButton;
    public Button button;

    public Button btnInfo;

    [SerializeField] private Button btnSkill;

    [SerializeField] private GameObject gradeObject;
    public Image[] grades;

    public GameObject noneCharacterObject;
    public GameObject characterObject;
    public Image[] characters;

    public Text nameDesc;
    public Text nameText;
    public Text levelText;
    public Text skillText;
    public Text upgradeText;
    public Text upgradeMaxText;

    public Image[] gauges;
    public Image[] iconSkills;
    public Image[] iconSkillBgs;
    public Text[] skillTexts;

    public Sprite normalBtnImg;
    public Sprite maxBtnImg;

    /// <summary>
    /// Overwritten by every SetInfo call, even with null; all four handlers treat null or id 0 as
    /// no character shown.
    /// </summary>
    private EmojiData emojiData;

    /// <summary>
    /// Updated only when SetInfo receives a real character, so after an empty call it still holds
    /// the earlier popup; OnSelect hands it to the upgrade popup.
    /// </summary>
    private PopupEmoji rootPopup;

    protected override void Awake()
    {
        base.Awake();

        // Init runs once per Awake; because AddListener stacks listeners, calling Init again would
        // make each button fire its handler twice.
        Init();
    }

    public void Init()
    {
        button.onClick.AddListener(OnSelect);
        btnInfo.onClick.AddListener(OnInfo);
        btnSkill.onClick.AddListener(OnSkill);
        characterButton.onClick.AddListener(OnCharacterSelect);
    }

    /// <summary>
    /// Resets the whole panel before filling it, so a reused panel never keeps sprites, badges or
    /// skill rows from the previous character; pass null or id 0 to show the empty slot.
    /// </summary>
    public void SetInfo(EmojiData data, PopupEmoji popupEmoji)
    {    
        skillText.text = ((ELocale.DESC_CHARACTER_STORAGE_SKILL).ToString()).Locale();
        upgradeText.text = ((ELocale.BTN_CHARACTER_STORAGE_POWERUP).ToString()).Locale();
        noneCharacterObject.SetActive(false);
        characterObject.SetActive(false);

        // Callbacks are reset and playback stopped before new frames are loaded; the select
        // animation is restarted further down only for a real character.
        characterObject.GetComponent<AnimationController>().InitCallBack();
        characterObject.GetComponent<AnimationController>().Stop();

        for (int i = 0; i < characters.Length; i++)
        {
            characters[i].gameObject.SetActive(false);
            characters[i].enabled = false;
        }

        nameDesc.gameObject.SetActive(false);
        nameText.gameObject.SetActive(false);

        for (int i = 0; i < this.grades.Length; i++)
        {
            this.grades[i].gameObject.SetActive(false);
        }

        for(int i = 0; i < iconSkills.Length; i++)
        {
            iconSkills[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < iconSkillBgs.Length; i++)
        {
            iconSkillBgs[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < skillTexts.Length; i++)
        {
            skillTexts[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < gauges.Length; i++)
        {
            gauges[i].gameObject.SetActive(false);
        }

        emojiData = data;

        if (emojiData != null && emojiData.id != 0)
        {
            rootPopup = popupEmoji;

            characterObject.SetActive(true);

            int index = 0;
            for (index = 0; index < characters.Length; index++)
            {
                characters[index].gameObject.SetActive(true);
                characters[index].enabled = true;
                // Each frame is looked up by image name plus its array position, e.g. img_name
                // "abc" with three character images loads abc_0, abc_1 and abc_2.
                characters[index].sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, string.Format("{0}_{1}", emojiData.img_name, index));
            }
            characterObject.GetComponent<AnimationController>().Play("Ch_Select_Action");

            nameDesc.gameObject.SetActive(true);
            nameDesc.text = emojiData.name;
            nameText.gameObject.SetActive(true);
            nameText.text = emojiData.name_animal;

            // The wider name label decides the layout: both labels end at x = 10 and the grade
            // badge is placed left of x = 0 by half that width plus half its own width. E.g.
            // widths 200 and 120 with a 40-wide badge give a badge x of -100 - 20 = -120.
            float nameDescWidth = nameDesc.preferredWidth * 0.5f;
            float nametextWidth = nameText.preferredWidth * 0.5f;
            float gradeObjectWidth = gradeObject.GetComponent<RectTransform>().sizeDelta.x * 0.5f;
            if (nameDescWidth > nametextWidth)
            {
                // Zeroing x and then adding 10 leaves x at exactly 10 whatever it was before; the
                // second label then copies that x so both line up.
                nameDesc.transform.localPosition = new Vector2(0f, nameDesc.transform.localPosition.y);
                nameDesc.transform.localPosition = new Vector2(nameDesc.transform.localPosition.x + 10f, nameDesc.transform.localPosition.y);
                nameText.transform.localPosition = new Vector2(0f, nameText.transform.localPosition.y);
                nameText.transform.localPosition = new Vector2(nameDesc.transform.localPosition.x, nameText.transform.localPosition.y);

                gradeObject.transform.localPosition = new Vector2(0f, gradeObject.transform.localPosition.y);
                gradeObject.transform.localPosition = new Vector2(gradeObject.transform.localPosition.x - nameDescWidth - gradeObjectWidth, gradeObject.transform.localPosition.y);
            }
            else
            {
                nameText.transform.localPosition = new Vector2(0f, nameText.transform.localPosition.y);
                nameText.transform.localPosition = new Vector2(nameText.transform.localPosition.x + 10f, nameText.transform.localPosition.y);
                nameDesc.transform.localPosition = new Vector2(0f, nameDesc.transform.localPosition.y);
                nameDesc.transform.localPosition = new Vector2(nameText.transform.localPosition.x, nameDesc.transform.localPosition.y);

                gradeObject.transform.localPosition = new Vector2(0f, gradeObject.transform.localPosition.y);
                gradeObject.transform.localPosition = new Vector2(gradeObject.transform.localPosition.x - nametextWidth - gradeObjectWidth, gradeObject.transform.localPosition.y);
            }
                

            // Grade is 1-based and clamped into the badge array, e.g. grade 0 shows badge 0 and
            // grade 9 with five badges shows badge 4.
            int gradeIndex = Mathf.Clamp(emojiData.grade - 1, 0, grades.Length - 1);
            grades[gradeIndex].gameObject.SetActive(true);


            // One gauge image is shown per clamped level, so gauges needs at least MAX_LEVEL
            // entries.
            int level = Mathf.Clamp(emojiData.level, 0, EmojiManager.MAX_LEVEL);
            if (level > 0)
            {
                for (int i = 0; i < level; i++)
                {
                    gauges[i].gameObject.SetActive(true);
                }
            }

            btnSkill.gameObject.SetActive(true);
            button.gameObject.SetActive(true);

            levelText.text = (ELocale.DESC_LEVEL.ToString()).Locale(level);

            // At max level the power-up caption is swapped for the max caption and the button gets
            // maxBtnImg; OnSelect also refuses to open the upgrade popup in that case.
            if (level >= EmojiManager.MAX_LEVEL)
            {
                upgradeText.gameObject.SetActive(false);
                upgradeMaxText.gameObject.SetActive(true);
                this.button.GetComponent<Image>().sprite = maxBtnImg;
            }
            else
            {
                upgradeText.gameObject.SetActive(true);
                upgradeMaxText.gameObject.SetActive(false);
                this.button.GetComponent<Image>().sprite = normalBtnImg;
            }

            int skillvalue = 0;
            int skillprobibility = 0;
            string skillText = string.Empty;
            int stateindex = 0;

            // Slot 0 of the skill arrays is the basic skill and slot 1 the special one; each row
            // appears only when its on flag is set.
            if (emojiData.basic_skill_data.on)
            {
                iconSkills[0].gameObject.SetActive(true);
                stateindex = (int)emojiData.basic_skill_data.skillIndex;
                // The icon file is chosen by skillIndex and the background file by state, both
                // used as int suffixes.
                iconSkills[0].sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, string.Format("skill_icon/icon_skill_{0}", stateindex));

                iconSkillBgs[0].gameObject.SetActive(true);
                stateindex = (int)emojiData.basic_skill_data.state;
                iconSkillBgs[0].sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, string.Format("skill_icon/icon_skill_bg_{0}", stateindex));

                skillTexts[0].gameObject.SetActive(true);

                // Values are read at the clamped level, so ruleValue and active need at least
                // MAX_LEVEL + 1 entries; the text shown is the one GetSkillDescShort builds from
                // these two numbers.
                skillvalue = emojiData.basic_skill_data.ruleValue[level];
                skillprobibility = emojiData.basic_skill_data.active[level];
                skillText = string.Format(emojiData.basic_skill_data.skill_desc_short, skillvalue, skillprobibility);
                skillText = EmojiManager.it.GetSkillDescShort(emojiData.basic_skill_data.skill_new_desc_short, skillvalue, skillprobibility);

                skillTexts[0].text = skillText;
            }

            if (emojiData.special_skill_data.on)
            {
                iconSkills[1].gameObject.SetActive(true);
                stateindex = (int)emojiData.special_skill_data.skillIndex;
                iconSkills[1].sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, string.Format("skill_icon/icon_skill_{0}", stateindex));

                iconSkillBgs[1].gameObject.SetActive(true);
                stateindex = (int)emojiData.special_skill_data.state;
                iconSkillBgs[1].sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, string.Format("skill_icon/icon_skill_bg_{0}", stateindex));

                skillTexts[1].gameObject.SetActive(true);

                skillvalue = emojiData.special_skill_data.ruleValue[level];
                skillprobibility = emojiData.special_skill_data.active[level];
                skillText = string.Format(emojiData.special_skill_data.skill_desc_short, skillvalue, skillprobibility);
                skillText = EmojiManager.it.GetSkillDescShort(emojiData.special_skill_data.skill_new_desc_short, skillvalue, skillprobibility);
                skillTexts[1].text = skillText;
            }
        }
        else
        {
            // Only the placeholder is shown here, and rootPopup keeps whatever it held before.
            noneCharacterObject.SetActive(true);
        }
    }

    /// <summary>
    /// Opens the upgrade popup with rootPopup under the key "rootPopup"; it only logs when no
    /// character is set or the unclamped level is already at or above MAX_LEVEL.
    /// </summary>
    public void OnSelect()
    {
        if (emojiData == null || emojiData.id == 0)
        {
            AldeLia.SYTARADebug.Log("성장하기 불가!!! 데이터 셋팅 안됨!!!");
            return;
        }

        if (emojiData.level >= EmojiManager.MAX_LEVEL)
        {
            AldeLia.SYTARADebug.Log("성장하기 불가!!! 최대레벨!!!");
            return;
        }

        AldeLia.SYTARADebug.Log("성장하기 버튼누름 성장하기 팝업 출력!!!");
        Hashtable ht = SYTARACommon.Hash("rootPopup", rootPopup);
        PopupManager.it.Show(typeof(PopupEmojiUpGrade), null, ht);
    }

    /// <summary>
    /// Always opens the character info popup; without a character it falls back to the image name
    /// mongi_0.
    /// </summary>
    void OnInfo()
    {
        if (emojiData != null && emojiData.id != 0)
        {
            Hashtable ht = SYTARACommon.Hash("img_name", emojiData.img_name);
            PopupManager.it.Show(typeof(PopupCharacterInfo), null, ht);
        }
        else
        {
            Hashtable ht = SYTARACommon.Hash("img_name", "mongi_0");
            PopupManager.it.Show(typeof(PopupCharacterInfo), null, ht);
        }
    }

    /// <summary>
    /// Passes the whole EmojiData to the skill info popup; it only logs when no character is set.
    /// </summary>
    void OnSkill()
    {
        if (emojiData == null || emojiData.id == 0)
        {
            AldeLia.SYTARADebug.Log("성장하기 불가!!! 데이터 셋팅 안됨!!!");
            return;
        }

        Hashtable ht = SYTARACommon.Hash("emojiData", emojiData);
        PopupManager.it.Show(typeof(PopupSkillInfo), null, ht);
    }

    /// <summary>
    /// Tapping the character replays the select animation, but only while a real character is
    /// shown.
    /// </summary>
    void OnCharacterSelect()
    {
        if (emojiData == null || emojiData.id == 0)
            return;

        characterObject.GetComponent<AnimationController>().Play("Ch_Select_Action");
    }
}
