/*
 * Shows one emoji as a friend entry with its portrait, a name label with its level, and up to two
 * skill slots. Init first hides every widget so that nothing from a previously shown emoji stays
 * visible. It then fills in only the parts the given EmojiData supports. Skill text comes from
 * EmojiManager, using the values stored for the emoji's clamped level.
 */
using UnityEngine;
using UnityEngine.UI;

public class EmojiFirendItem : UIBehaviour 
{
    public Image[] grades;

    public Image     character;
    public Text      nameText;

    public Image[]   iconSkills;
    public Image[]   iconSkillBgs;
    public Text[]    skillTexts;

    public EmojiData emojiData;

    public void Init(EmojiData data){
        
        // All widgets start hidden. Calling Init again on a reused item therefore leaves only the
        // current emoji's parts enabled.
        character.gameObject.SetActive (false);
        character.enabled = false;

        nameText.gameObject.SetActive (false);

        for (int i = 0; i < grades.Length; i++) 
        {
            grades[i].gameObject.SetActive (false);
        }
        for (int i = 0; i < iconSkills.Length; i++) 
        {
            iconSkills[i].gameObject.SetActive (false);
        }
        for (int i = 0; i < iconSkillBgs.Length; i++) 
        {
            iconSkillBgs[i].gameObject.SetActive (false);
        }
        for (int i = 0; i < skillTexts.Length; i++) 
        {
            skillTexts[i].gameObject.SetActive (false);
        }

        emojiData = data;

        // An id of 0 leaves the whole item blank. The data is still kept in emojiData.
        if (emojiData.id != 0) 
        {
            character.gameObject.SetActive (true);
            character.enabled = true;

            character.sprite = AssetManager.it.GetSprite( AssetManager.TYPE.EMOJI, "icon/" + emojiData.img_name + "_on", true);

            // The clamped level both labels the name and indexes the ruleValue and active arrays,
            // so those arrays need MAX_LEVEL + 1 entries. For example, level 12 with MAX_LEVEL 10
            // shows "(+10)" and reads index 10.
            int _level = Mathf.Clamp (emojiData.level, 0, EmojiManager.MAX_LEVEL);

            System.Text.StringBuilder _sb = new System.Text.StringBuilder ();

            _sb.AppendFormat ("{0} {1}(+{2})", emojiData.name, emojiData.name_animal, _level.ToString ());

            nameText.gameObject.SetActive (true);
            nameText.text = _sb.ToString ();

            int value = 0;
            int active = 0;
            string desc = string.Empty;
            // st is reused within each skill block: first for the skill icon index, then for the
            // background state index.
            int st     = 0;

            // Slot 0 of the icon, background and text arrays holds the basic skill. A skill whose
            // on flag is false leaves its slot hidden.
            if (emojiData.basic_skill_data.on) 
            {
                iconSkills [0].gameObject.SetActive (true);
                st = (int)emojiData.basic_skill_data.skillIndex;
                iconSkills[0].sprite = AssetManager.it.GetSprite( AssetManager.TYPE.EMOJI, string.Format("skill_icon/icon_skill_{0}", st), true); 

                iconSkillBgs [0].gameObject.SetActive (true);
                st = (int)emojiData.basic_skill_data.state;
                iconSkillBgs [0].sprite = AssetManager.it.GetSprite (AssetManager.TYPE.EMOJI, string.Format ("skill_icon/icon_skill_bg_{0}", st), true); 

                skillTexts[0].gameObject.SetActive(true);

                value = emojiData.basic_skill_data.ruleValue [_level];
                active = emojiData.basic_skill_data.active [_level];

                desc = string.Format (emojiData.basic_skill_data.skill_desc_short, value, active);                
                // The text that is shown comes from EmojiManager.GetSkillDescShort, filled with
                // the rule value and active value for the clamped level.
                desc = EmojiManager.it.GetSkillDescShort (emojiData.basic_skill_data.skill_new_desc_short, value, active);

                skillTexts[0].text = desc;                                
            }

            // Slot 1 holds the special skill and follows the same steps as slot 0.
            if (emojiData.special_skill_data.on) 
            {
                iconSkills [1].gameObject.SetActive (true);
                st = (int)emojiData.special_skill_data.skillIndex;
                iconSkills[1].sprite = AssetManager.it.GetSprite( AssetManager.TYPE.EMOJI, string.Format("skill_icon/icon_skill_{0}", st), true); 

                iconSkillBgs[1].gameObject.SetActive(true);
                st   = (int)emojiData.special_skill_data.state;
                iconSkillBgs[1].sprite = AssetManager.it.GetSprite( AssetManager.TYPE.EMOJI, string.Format("skill_icon/icon_skill_bg_{0}", st), true); 

                skillTexts[1].gameObject.SetActive(true);

                value  = emojiData.special_skill_data.ruleValue [_level];
                active = emojiData.special_skill_data.active [_level];

                desc = string.Format (emojiData.special_skill_data.skill_desc_short, value, active);                
                desc = EmojiManager.it.GetSkillDescShort (emojiData.special_skill_data.skill_new_desc_short, value, active);

                skillTexts[1].text = desc;
            }
        }
    }
}
