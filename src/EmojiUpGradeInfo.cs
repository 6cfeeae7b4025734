/*
 * Shows an emoji's portrait, two name labels and a grade badge. SetInfo first hides every part.
 * Only for a non-zero id does it load the portrait sprite from img_name with the suffix _0, fill
 * both labels, line them up against whichever label is wider, and turn on one grade image. An id
 * of 0 leaves the panel blank.
 */
using UnityEngine;
using UnityEngine.UI;

public class EmojiUpGradeInfo : UIBehaviour {
    [SerializeField]
    private GameObject gradeObject;
    public Image[] grades;
    public Image character;
    public Text nameDesc;
    public Text nameText;

    private EmojiData emojiData;

    protected override void Awake() {
        base.Awake();
        Init();
    }

    public void Init() {
    }

    public void SetInfo(EmojiData data) {
        character.gameObject.SetActive(false);
        character.enabled = false;
        nameDesc.gameObject.SetActive(false);
        nameText.gameObject.SetActive(false);
        for (int i = 0; i < grades.Length; i++) {
            grades[i].gameObject.SetActive(false);
        }

        emojiData = data;

        if (emojiData.id != 0) {
            character.gameObject.SetActive(true);
            character.enabled = true;
            character.sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, emojiData.img_name + "_0", true);
            nameDesc.gameObject.SetActive(true);
            nameDesc.text = emojiData.name;
            nameText.gameObject.SetActive(true);
            nameText.text = emojiData.name_animal;

            // Preferred widths are read after the new strings are assigned, so the half widths
            // match the text now shown.
            float halfDescW = nameDesc.preferredWidth * 0.5f;
            float halfTextW = nameText.preferredWidth * 0.5f;
            float halfGradeW = gradeObject.GetComponent<RectTransform>().sizeDelta.x * 0.5f;

            // The wider label sets the layout, and equal widths fall to the else branch. Each x is
            // reset to 0 and then set, so the wider label always ends at x = 10, and the other
            // label copies that x. The badge sits left of centre by half the wider label plus half
            // its own width. With half widths 60 and 40 and a badge 30 wide, both labels sit at x
            // = 10 and the badge at 0 - 60 - 15 = -75.
            bool isDesc = halfDescW > halfTextW ? true : false;
            if (isDesc) {
                nameDesc.transform.localPosition = new Vector2(0f, nameDesc.transform.localPosition.y);
                nameDesc.transform.localPosition = new Vector2(nameDesc.transform.localPosition.x + 10f, nameDesc.transform.localPosition.y);
                nameText.transform.localPosition = new Vector2(0f, nameText.transform.localPosition.y);
                nameText.transform.localPosition = new Vector2(nameDesc.transform.localPosition.x, nameText.transform.localPosition.y);
                gradeObject.transform.localPosition = new Vector2(0f, gradeObject.transform.localPosition.y);
                gradeObject.transform.localPosition = new Vector2(gradeObject.transform.localPosition.x - halfDescW - halfGradeW, gradeObject.transform.localPosition.y);
            } else {
                nameText.transform.localPosition = new Vector2(0f, nameText.transform.localPosition.y);
                nameText.transform.localPosition = new Vector2(nameText.transform.localPosition.x + 10f, nameText.transform.localPosition.y);
                nameDesc.transform.localPosition = new Vector2(0f, nameDesc.transform.localPosition.y);
                nameDesc.transform.localPosition = new Vector2(nameText.transform.localPosition.x, nameDesc.transform.localPosition.y);
                gradeObject.transform.localPosition = new Vector2(0f, gradeObject.transform.localPosition.y);
                gradeObject.transform.localPosition = new Vector2(gradeObject.transform.localPosition.x - halfTextW - halfGradeW, gradeObject.transform.localPosition.y);
            }

            // Grades are 1-based, so grade 1 shows grades[0]. A grade of 0 clamps to the first
            // image, and a grade past the array end clamps to the last.
            int grade = Mathf.Clamp(emojiData.grade - 1, 0, grades.Length - 1);
            grades[grade].gameObject.SetActive(true);
        }
    }
}
