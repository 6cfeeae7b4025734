/*
 * Drives one egg in the gacha result popup. Init clones the egg prefab under this object, keeps it
 * hidden, fills its sprites from the rolled emoji, and makes the whole item a transparent button.
 * OpenEgg runs from a tap, or from a bulk open with all set. It reveals the name and grade, moves
 * those labels under the shared target parent, and plays the opening animation. StopOpenEgg then
 * plays the reward sound and loops the idle animation. Each egg opens only once and adds itself to
 * the popup's openCount.
 */
using UnityEngine;
using UnityEngine.UI;
using AldeLia;
using System.Collections;

public class EmojiGachaResultItem : SYTARABehaviour 
{
    private GameObject              obj;
    public bool                     open = false;

    private EmojiData               resultData;

    private int                     resultID;
    
    private Transform               _targetParent;

    private AnimationController     _controller;

    private PopupEmojiGachaResult   rootPopup;

    private bool allPlay;
    private bool lastPlay;

    void Awake(){
    }

    public void Init(PopupEmojiGachaResult popup, EmojiData data, GameObject eggObject, Transform targetParent)
    {
        rootPopup = popup;
        resultData = data;
        _targetParent = targetParent;

        obj = Instantiate(eggObject);
        obj.name = "eggObject";
        obj.SetActive(false);
        obj.transform.SetParent (gameObject.transform);
        obj.transform.localPosition = Vector2.zero;
        obj.transform.localScale = Vector3.one;

        // The image is fully transparent. It gives the Button a graphic, so taps register anywhere
        // on the item.
        gameObject.AddComponent<Image> ();
        Image img = gameObject.GetComponent<Image> ();
        if (img != null) {
            img.sprite = null;
            img.color = new Color (0f, 0f, 0f, 0f);
        }

        gameObject.AddComponent<Button> ();
        var btn = gameObject.GetComponent<Button> ();
        if (btn != null) {
            btn.onClick.AddListener (() => {
                OpenEgg();
            });
        }

        EmojiGachaEggItem item = obj.GetComponent<EmojiGachaEggItem> ();
        for (int i = 0; i < item.resultObject.Length; i++) 
        {

            // Each result object i gets the sprite named img_name + "_" + i, e.g. img_name "cat"
            // with i 2 gives "cat_2".
            string name = resultData.img_name + "_" + i.ToString();
            item.resultObject[i].GetComponent<SpriteRenderer>().sprite = 
                AssetManager.it.GetSprite( AssetManager.TYPE.EMOJI,  name , true);
        }

        _controller = obj.GetComponent<AnimationController>();
        if (_controller != null) 
        {
            // The animator is switched off and stopped so the egg stays still until OpenEgg plays
            // it.
            _controller.animator.enabled = false;
            _controller.InitCallBack();
            _controller.Stop();
        }
    }

    public void OpenEgg(bool all = false, bool last = false){
        // The open flag makes a second tap or a later bulk open do nothing for this egg.
        if (open) {
            return;
        }

        open = true;
        allPlay = all;
        lastPlay = last;

        // In a bulk open the shine sound is skipped for every egg.
        if (!allPlay)
        {
            SoundManager.it.PlaySFX ("sfx_gacha_shine", false);
        }

        rootPopup.openCount++;

        // Once five eggs are open, the popup's button text changes to OK.
        if (rootPopup.openCount >= 5) {
            rootPopup.btnText.text = ELocale.BTN_OK.ToString ().Locale ();
        }

        transform.localScale = Vector3.one;
        gameObject.GetComponent<SpriteRenderer> ().sprite = null;

        var item = obj.GetComponent<EmojiGachaEggItem> ();
        item.nameDesc.text = resultData.name;
        // The labels move under the shared target parent before they are positioned.
        item.nameDesc.gameObject.transform.SetParent(_targetParent);

        item.nameText.text = resultData.name_animal;
        item.nameText.gameObject.transform.SetParent(_targetParent);

        item.nameDesc.gameObject.SetActive (true);
        item.nameText.gameObject.SetActive (true);


        // Grades are 1-based here: grade 1 uses index 0, anything below 1 also uses 0, and
        // anything past the end uses the last badge.
        int gradeIndex = Mathf.Clamp (resultData.grade - 1, 0, item.grades.Length-1);

        for (int i = 0; i < item.grades.Length; i++) {
            item.grades [i].gameObject.SetActive (false);
        }

        item.grades [gradeIndex].gameObject.transform.SetParent(_targetParent);
        item.grades [gradeIndex].gameObject.SetActive (true);

        // The wider of the two names sets the layout. Both names shift 10 to the right, onto the
        // same x. The grade badge moves left by half that name's width plus half the badge width.
        // For example, a 200-wide name and a 40-wide badge move the badge left by 120.
        float halfNameDescWidth = item.nameDesc.preferredWidth * 0.5f;
        float halfNameTextWidth = item.nameText.preferredWidth * 0.5f;
        float halfGradeWidth = item.gradeObject.GetComponent<RectTransform> ().sizeDelta.x * 0.5f;

        bool nameDescWide = (halfNameDescWidth > halfNameTextWidth)?true:false;
        if (nameDescWide) {
            item.nameDesc.transform.localPosition = new Vector2 (item.nameDesc.transform.localPosition.x+10f, item.nameDesc.transform.localPosition.y);
            item.nameText.transform.localPosition = new Vector2 (item.nameDesc.transform.localPosition.x, item.nameText.transform.localPosition.y);

            item.grades [gradeIndex].transform.localPosition = new Vector2 (item.grades [gradeIndex].transform.localPosition.x - halfNameDescWidth - halfGradeWidth,
                item.grades [gradeIndex].transform.localPosition.y);
        } else {
            item.nameText.transform.localPosition = new Vector2 (item.nameText.transform.localPosition.x+10f, item.nameText.transform.localPosition.y);
            item.nameDesc.transform.localPosition = new Vector2 (item.nameText.transform.localPosition.x, item.nameDesc.transform.localPosition.y);

            item.grades [gradeIndex].transform.localPosition = new Vector2 (item.grades [gradeIndex].transform.localPosition.x - halfNameTextWidth - halfGradeWidth, 
                item.grades [gradeIndex].transform.localPosition.y);
        }

        obj.SetActive (true);

        // StopOpenEgg runs when the opening animation finishes.
        _controller.Stop();
        _controller.Play( "Capsule_Open_1", StopOpenEgg, null, null);
    }

    private void StopOpenEgg (AnimationController controller, Hashtable data){
        // In a bulk open, only the egg flagged last plays the reward sound. A single tapped egg
        // always plays it.
        if (allPlay && lastPlay) {
            SoundManager.it.PlaySFX ("sfx_get_special_reward", false);
        } else if (!allPlay) {
            SoundManager.it.PlaySFX ("sfx_get_special_reward", false);
        }

        _controller.Play( "Capsule_Idle_1", null, null);
    }
}
