/*
 * Displays one selected emoji in a mix slot, or an empty placeholder. SetEmojiData stores the
 * item, shows its sprite, names and grade badge, and lays the labels out. Tapping the slot's
 * button calls SelectCancel, which deselects the item and empties the slot.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class EmojiMixItem : UIBehaviour
{
    /// <summary>
    /// 선택 버튼
    /// </summary>
    public Button button;  
    /// <summary>
    /// 글자 오브젝트
    /// </summary>
    [SerializeField] GameObject gradeObject;  
    /// <summary>
    /// B, S, G
    /// </summary>
    public Image[] grades;

    /// <summary>
    /// 캐릭터 종류
    /// </summary>
    public Text nameDesc;
    /// <summary>
    /// 캐릭터 이름
    /// </summary>    
    public Text nameText;
    /// <summary>
    /// 캐릭터 없을 시 표시용
    /// </summary>
    public GameObject noneCharacterObject;
    public Image character;

    public EmojiItem emojiItem;

    protected override void Awake()
    {
        base.Awake();
        button.onClick.AddListener(SelectCancel);
    }

    public void SetEmojiData(EmojiItem item, Vector2 pos)
    {
        Visible(false);

        character.gameObject.SetActive(false);
        character.enabled = false;
        button.gameObject.SetActive(false);

        nameDesc.gameObject.SetActive(false);
        nameText.gameObject.SetActive(false);

        emojiItem = item;

        // A null item, or one whose data id is 0, counts as empty, leaving only the placeholder
        // showing.
        if (emojiItem == null || emojiItem.emojiData.id == 0)
        {
           
            return;
        }

        Visible(true);
        character.sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, emojiItem.emojiData.img_name + "_0", true, 1f, true);

        nameDesc.text = emojiItem.emojiData.name;
        nameText.text = emojiItem.emojiData.name_animal;


        // Layout uses half the preferred width of each name, and the wider one decides where the
        // grade badge goes.
        float nameDescWidth = nameDesc.preferredWidth * 0.5f;
        float nameTextWidth = nameText.preferredWidth * 0.5f;
        float gradeWidth = gradeObject.GetComponent<RectTransform>().sizeDelta.x * 0.5f;

        bool isDescLarge = nameDescWidth > nameTextWidth ? true : false;

        if (isDescLarge)
        {
            // Each x is zeroed and then offset, so the result does not depend on the old position:
            // the wider label goes to x 10 and the other lines up with it.
            nameDesc.transform.localPosition = new Vector2(0, nameDesc.transform.localPosition.y);
            nameDesc.transform.localPosition = new Vector2(nameDesc.transform.localPosition.x + 10, nameDesc.transform.localPosition.y);
            nameText.transform.localPosition = new Vector2(0, nameText.transform.localPosition.y);
            nameText.transform.localPosition = new Vector2(nameDesc.transform.localPosition.x, nameText.transform.localPosition.y);

            gradeObject.transform.localPosition = new Vector2(0, gradeObject.transform.localPosition.y);
            // Example: name widths 120 and 80 and a badge 30 wide give halves of 60, 40 and 15, so
            // the badge moves to 0 - 60 - 15 + 5 = -70.
            gradeObject.transform.localPosition = new Vector2(gradeObject.transform.localPosition.x - nameDescWidth - gradeWidth + 5, gradeObject.transform.localPosition.y);            
        }
        else
        {
            nameText.transform.localPosition = new Vector2(0, nameText.transform.localPosition.y);
            nameText.transform.localPosition = new Vector2(nameText.transform.localPosition.x + 10, nameText.transform.localPosition.y);

            nameDesc.transform.localPosition = new Vector2(0, nameDesc.transform.localPosition.y);
            nameDesc.transform.localPosition = new Vector2(nameText.transform.localPosition.x, nameDesc.transform.localPosition.y);

            gradeObject.transform.localPosition = new Vector2(0, gradeObject.transform.localPosition.y);
            gradeObject.transform.localPosition = new Vector2(gradeObject.transform.localPosition.x - nameTextWidth - gradeWidth + 5, gradeObject.transform.localPosition.y);         
        }

        // Grades 1 to 3 map to badges 0 to 2, clamped into the array.
        int grade = Mathf.Clamp(emojiItem.emojiData.grade - 1, 0, grades.Length - 1);
        // 그레이드 초기화
        for (int i = 0; i < grades.Length; i++)
        {
            grades[i].gameObject.SetActive(false);
        }
        grades[grade].gameObject.SetActive(true);

    }

    void Visible(bool view)
    {
        // Placeholder and content are shown as opposites; hiding also turns off every grade badge,
        // while showing leaves the badge choice to SetEmojiData.
        noneCharacterObject.gameObject.SetActive(!view);

        character.gameObject.SetActive(view);
        character.enabled = view;
        button.gameObject.SetActive(view);

        nameDesc.gameObject.SetActive(view);
        nameText.gameObject.SetActive(view);

        if(!view)
        {
            for (int i = 0; i < grades.Length; i++)
            {
                grades[i].gameObject.SetActive(false);
            }
        }
    }

    void SelectCancel()
    {        
        if (emojiItem == null || emojiItem.emojiData.id == 0)
        {
            return;
        }

        // Tells the item it is no longer selected, then drops the reference and shows the
        // placeholder, which also hides this button.
        emojiItem.OnSelect(false);
        emojiItem = null;
        Visible(false);
        AldeLia.SYTARADebug.Log("캐릭터 장착해제!!!!!");
    }
}
