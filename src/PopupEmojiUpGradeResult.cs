/*
 * Shows the result of an emoji upgrade. PrevOpen reads the emoji, resource list, parent popups and
 * tutorial flag from the popup parameters, raises the effect renderers above the popup canvas, and
 * fills in sprites, names and skill info. PostOpen plays the upgrade animation with its sound, and
 * the animation's callback reveals the grade badge, name, skill and buttons. Initialize collects
 * the SpriteRenderers and ParticleSystems under the background so their sorting can be set later.
 * One button returns to the upgrade popup for another round; the other closes both popups and
 * refreshes the root emoji popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupEmojiUpGradeResult")]
public class PopupEmojiUpGradeResult : BasePopup
{
    [SerializeField]
    private Button btnGoUpGrade;
    
    [SerializeField]
    private Button btnGoList;

    [SerializeField]
    private Text upGradeText;

    [SerializeField]
    private Text goListText;

    [SerializeField]
    private GameObject upGradeObject;

    [SerializeField]
    private GameObject[] resourceObjects;

    [SerializeField]
    private GameObject[] characterObjects;

    public Image[] resources;

    /// <summary>
    /// CheckExistComponent fills this from the background hierarchy, and PrevOpen sets the sorting
    /// order of each entry.
    /// </summary>
    private List<ParticleSystem> particleList = new List<ParticleSystem>();
    
    private List<SpriteRenderer> spriteRendererList = new List<SpriteRenderer>();
    
    [SerializeField]
    private Canvas btnCanvas;

    [SerializeField]
    private GameObject singleNameObject;

    [SerializeField]
    private Canvas singleNameCanvas;

    [SerializeField]
    private GameObject gradeObject;

    [SerializeField]
    private Image[] grades;

    [SerializeField]
    private Text nameDesc;

    [SerializeField]
    private Text nameText;

    [SerializeField]
    private EmojiUpGradeSkill skill;
    
    public List<EmojiResourceData> itemList = new List<EmojiResourceData>();
    
    private EmojiData emojiData;
    
    private PopupEmojiUpGrade upGradePopup;
    private PopupEmoji rootPopup;

    /// <summary>
    /// Set from the tutorial parameter. It hides the continue button and lets OnList open the
    /// tutorial end popup.
    /// </summary>
    private bool tutorial;

    protected override void Initialize()
    {
        
        this.ResetAnimation();
        
        btnGoUpGrade.onClick.AddListener(this.OnUpGrade);
        btnGoList.onClick.AddListener(this.OnList);
        
        Localize();

        // Only the background's children are walked, and CheckExistComponent recurses from each
        // one, so the background object itself is not scanned.
        int count = _bg.transform.childCount;

        for (int i = 0; i < count; i++)
        {
            Transform trans = _bg.transform.GetChild(i);
            CheckExistComponent(trans.gameObject);
        }
    }

    /// <summary>
    /// Depth-first walk that adds the SpriteRenderer and ParticleSystem found on this object and on
    /// all its descendants; one object can land in both lists.
    /// </summary>
    void CheckExistComponent(GameObject child)
    {
        if (child != null)
        {
            SpriteRenderer renderer = child.GetComponent<SpriteRenderer>();
            if (renderer != null)
            {
                spriteRendererList.Add(renderer);
            }
            ParticleSystem particle = child.GetComponent<ParticleSystem>();

            if (particle != null)
            {
                particleList.Add(particle);
            }

            int count = child.transform.childCount;
            for (int i = 0; i < count; i++)
            {
                Transform trans = child.transform.GetChild(i);
                CheckExistComponent(trans.gameObject);
            }
        }
    }

    protected override void PostOpen()
    {
        base.PostOpen();

        RunUpGrade();
        
    }

    private void RunUpGrade()
    {
        SoundManager.it.PlaySFX("sfx_character_powerup");
        this.upGradeObject.GetComponent<AnimationController>().Stop();
        this.upGradeObject.GetComponent<AnimationController>().Play("Unit_Level_start_1", this.StopUpGrade);
    }

    /// <summary>
    /// RunUpGrade passes this to Play as the callback. It stops the powerup sound before starting
    /// the reward sound so the two do not overlap.
    /// </summary>
    private void StopUpGrade(AnimationController controller, Hashtable data)
    {
        SoundManager.it.StopSFX();
        SoundManager.it.PlaySFX("sfx_get_special_reward");
        this.ShowButton();
    }

    private void ShowButton()
    {
        this.singleNameObject.gameObject.SetActive(true);
        // Grade is 1-based: grade 1 picks index 0, and values below 1 or past the array length
        // clamp to the first or last badge. SetData hid every badge, so only this one shows.
        int gradeNum = Mathf.Clamp(emojiData.grade - 1, 0, grades.Length - 1);
        grades[gradeNum].gameObject.SetActive(true);
        nameDesc.gameObject.SetActive(true);
        nameText.gameObject.SetActive(true);
        skill.gameObject.SetActive(true);
        
        // At max level, or in the tutorial, only the list button shows, moved to x = 0; otherwise
        // both buttons show in their prefab positions.
        if (this.emojiData.level >= EmojiManager.MAX_LEVEL || tutorial)
        {
            this.btnGoList.gameObject.SetActive(true);
            this.btnGoList.transform.localPosition = new Vector2(0, this.btnGoList.transform.localPosition.y);
        }
        else
        {
           
            this.btnGoUpGrade.gameObject.SetActive(true);
            this.btnGoList.gameObject.SetActive(true);
        }
    }
    
    protected override void PrevOpen()
    {
        // Each parameter is optional, and a missing key leaves the field as it was. SetData below
        // still needs emojiData to be set.
        if (this._param.ContainsKey("rootPopup"))
        {
            this.rootPopup = (PopupEmoji) this._param["rootPopup"];
        }
        
        if (this._param.ContainsKey("upGradePopup"))
        {
            this.upGradePopup = (PopupEmojiUpGrade) this._param["upGradePopup"];
        }
        
        if (this._param.ContainsKey("emojiData"))
        {
            this.emojiData = (EmojiData) this._param["emojiData"];
        }
        
        if (this._param.ContainsKey("resourceList"))
        {
            this.itemList = (List<EmojiResourceData>) this._param["resourceList"];
        }

        if (this._param.ContainsKey("enableBackKey"))
        {
            this.enableBackKey = (bool)this._param["enableBackKey"];
        }

        if (this._param.ContainsKey("tutorial"))
        {
            this.tutorial = (bool)this._param["tutorial"];
        }
        if (_canvas != null)
        {

            // Effects draw one step above the popup canvas, and the button and name canvases one
            // step above that. For example, canvas order 10 gives 11 for sprites and particles and
            // 12 for the buttons and name.
            int order = this._canvas.sortingOrder + 1;

            for (int i = 0; i < this.spriteRendererList.Count; i++)
            {
                SpriteRenderer renderer = this.spriteRendererList[i];
                renderer.sortingOrder = order;
            }

            for (int j = 0; j < this.particleList.Count; j++)
            {
                ParticleSystem particle = this.particleList[j];

                Renderer particleRenderer = particle.GetComponent<Renderer>();
                if (particleRenderer != null)
                {
                    // Particles also move to the BasicPopup sorting layer; sprite renderers keep
                    // their layer and only get the order.
                    particleRenderer.sortingLayerName = "BasicPopup";
                    particleRenderer.sortingOrder = order;
                }
            }

            btnCanvas.sortingOrder = order + 1;
            singleNameCanvas.sortingOrder = order + 1;
        }

        this.SetData();
    }
    
    private void SetData()
    {
        // Slots 0 and 1 get the _0 image and slots 2 and 3 the _2 image, so characterObjects needs
        // at least four entries, each with a SpriteRenderer.
        string imgName = emojiData.img_name + "_0";
        
        characterObjects[0].GetComponent<SpriteRenderer>().sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, imgName,true);
        
        imgName = emojiData.img_name + "_0";
        
        characterObjects[1].GetComponent<SpriteRenderer>().sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, imgName,true);
        
        
        imgName = emojiData.img_name + "_2";
        
        characterObjects[2].GetComponent<SpriteRenderer>().sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, imgName,true);
        
        imgName = emojiData.img_name + "_2";
        
        characterObjects[3].GetComponent<SpriteRenderer>().sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, imgName,true);

        for (int i = 0; i < itemList.Count; i++)
        {
            EmojiResourceData resource = itemList[i];
            if (resource != null)
            {
                int id = 0;

                // Maps a resource id to a slot in resources: id RESOURCE_START_ID + 1 gives 0, the
                // next id gives 1, and ids outside the range clamp to the first or last image.
                // resourceObjects is indexed by list position, so it needs an entry for every item
                // in itemList.
                id = Mathf.Clamp(resource.id - EmojiManager.RESOURCE_START_ID - 1, 0, resources.Length - 1);

                resourceObjects[i].GetComponent<SpriteRenderer>().sprite = this.resources[id].sprite;
            }
        }

        nameDesc.text = emojiData.name;
        nameText.text = emojiData.name_animal;

        float nameDescPreferred = nameDesc.preferredWidth * 0.5f;
        float nameTextPreferred = nameText.preferredWidth * 0.5f;

        float gradeSize = gradeObject.GetComponent<RectTransform>().sizeDelta.x * 0.5f;

        // The wider of the two texts decides the layout. Both texts go to x = 10, and the grade
        // badge moves left by half that text's width plus half its own width. For example, half
        // widths of 100 and 60 with a 40-wide badge put the badge at x = -120.
        if(nameDescPreferred > nameTextPreferred)
        {
            nameDesc.transform.localPosition = new Vector2(0, nameDesc.transform.localPosition.y);
            nameDesc.transform.localPosition = new Vector2(nameDesc.transform.localPosition.x + 10, nameDesc.transform.localPosition.y);

            nameText.transform.localPosition = new Vector2(0, nameText.transform.localPosition.y);
            nameText.transform.localPosition = new Vector2(nameDesc.transform.localPosition.x, nameText.transform.localPosition.y);

            gradeObject.transform.localPosition = new Vector2(0, gradeObject.transform.localPosition.y);
            gradeObject.transform.localPosition = new Vector2(gradeObject.transform.localPosition.x - nameDescPreferred - gradeSize, gradeObject.transform.localPosition.y);
        }
        else
        {
            nameText.transform.localPosition = new Vector2(0, nameText.transform.localPosition.y);
            nameText.transform.localPosition = new Vector2(nameText.transform.localPosition.x + 10, nameText.transform.localPosition.y);

            nameDesc.transform.localPosition = new Vector2(0, nameDesc.transform.localPosition.y);
            nameDesc.transform.localPosition = new Vector2(nameText.transform.localPosition.x, nameDesc.transform.localPosition.y);

            gradeObject.transform.localPosition = new Vector2(0, gradeObject.transform.localPosition.y);
            gradeObject.transform.localPosition = new Vector2(gradeObject.transform.localPosition.x - nameTextPreferred - gradeSize, gradeObject.transform.localPosition.y);
        }
       

        // All badges start hidden; ShowButton turns on the one matching the grade after the
        // animation.
        for(int j=0; j<grades.Length; j++)
        {
            grades[j].gameObject.SetActive(false);
        }

        skill.SetInfo(emojiData, 0);
    }
    
    private void Localize()
    {
        this.upGradeText.text = ((ELocale.BTN_CHARACTER_POWERUP_CONTINUE).ToString()).Locale();

        this.goListText.text = ((ELocale.BTN_OK).ToString()).Locale();
    }

    private void ResetAnimation()
    {
        // Turns off the animator, clears its stored callbacks and stops it. This runs at init and
        // before each exit so the next RunUpGrade starts from a stopped state.
        this.upGradeObject.GetComponent<AnimationController>().animator.enabled = false;
        this.upGradeObject.GetComponent<AnimationController>().InitCallBack();
        this.upGradeObject.GetComponent<AnimationController>().Stop();
    }

    private void OnUpGrade()
    {
        
        this.ResetAnimation();
        
        // Hands control back to the upgrade popup with RefreshData(false) so another upgrade can
        // start, then closes only this result popup.
        this.upGradePopup.RefreshData(false);
        this.Exit(false);
    }

    private void OnList()
    {
        
        this.ResetAnimation();

        // Closes the upgrade popup as well, and refreshes the root emoji popup on this emoji's id
        // before this popup closes.
        this.upGradePopup.Exit(true);

        if (this.emojiData != null)
        {
            this.rootPopup.RefreshData(this.emojiData.id);
        }

        this.Exit(false);

        // The tutorial end popup opens only in a tutorial run where the stored TutorialKind is
        // PERI_ENHANCEMENT, and it receives the root popup.
        if (tutorial && PlayerPrefs.GetInt("TutorialKind") == (int)TutorialBP.TutorialKind.PERI_ENHANCEMENT)
        {
            Hashtable hash = SYTARACommon.Hash("kind", PopupTutorial.TutorialKind.End, "popupEmoji", this.rootPopup);

            PopupManager.it.Show(typeof(PopupTutorial), null, hash);
        }
    }
}
