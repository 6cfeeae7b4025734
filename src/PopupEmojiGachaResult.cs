/*
 * Shows the result of an emoji gacha pull as a chain of animations and then a button that opens
 * the eggs or closes the popup. PrevOpen reads the caller's parameters, puts the collected sprite
 * and particle renderers just above the popup canvas, and SetData picks egg sprites by grade. For
 * a five-pull it also clones one hidden egg per result. PostOpen then starts RunGacha5 or
 * RunGacha. Animation callbacks carry control from there: RunTrans, then StopGacha, then
 * ShowButton for a single pull, or StopGacha5 and then ShowButton after a delay for a five-pull.
 * OnList and Close end the flow by restoring the music volume and refreshing the popup that opened
 * this one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupEmojiGachaResult")]
public class PopupEmojiGachaResult : BasePopup
{
    /// <summary>
    /// Does one of two things when clicked: it opens the five cloned eggs, or it closes the popup
    /// (see OnList).
    /// </summary>
    [SerializeField]
    Button btnGoList;


    public Text btnText;


    /// <summary>
    /// Index 0 holds the five-pull animation object and index 1 the single-pull one; the animation
    /// code reads both slots.
    /// </summary>
    [SerializeField]
    GameObject[] openObjects;

    [SerializeField]
    GameObject[] eggObjects;

    /// <summary>
    /// Indexed by grade minus one, so it needs one entry for every grade value the data can carry.
    /// </summary>
    [SerializeField]
    GameObject[] eggSprites;

    /// <summary>
    /// Template egg slots matched to results by index, so there must be at least as many slots as
    /// five-pull results.
    /// </summary>
    [SerializeField]
    GameObject[] primium5ResultEggs;

    [SerializeField]
    GameObject premiumResult;

    [SerializeField]
    GameObject premiumEgg;

    [SerializeField]
    GameObject normalResult;

    [SerializeField]
    GameObject normalEgg;

    [SerializeField]
    Canvas btnCanvas;

    [SerializeField]
    GameObject singleNameObject;

    [SerializeField]
    Canvas singleNameCanvas;

    [SerializeField]
    GameObject multipleNameObject;

    [SerializeField]
    Canvas multipleNameCanvas;

    [SerializeField]
    private EmojiUpGradeSkill skill;

    private EmojiManager.ProductID productID;

    /// <summary>
    /// OnList closes the popup once this reaches the number of cloned result eggs.
    /// </summary>
    public int openCount = 0;

    private int resultID;

    private EmojiManager.Grade resultGrade;

    private GameObject resultObject;

    private bool premium = false;
    private PopupEmoji rootPopup;

    /// <summary>
    /// Hidden clones of the template eggs made by SetData for a five-pull, shown by StopGacha5.
    /// </summary>
    private List<GameObject> resultObjects = new List<GameObject>();

    private List<EmojiData> resultData = new List<EmojiData>();

    private List<ParticleSystem> particleList = new List<ParticleSystem>();

    private List<SpriteRenderer> spriteRendererList = new List<SpriteRenderer>();

    /// <summary>
    /// Set by RunGacha from the result grade and played by RunTrans. It is a field, so it keeps its
    /// value from an earlier run when no grade case matches.
    /// </summary>
    private string aniName = string.Empty;

    bool premium5Open = false;

    /// <summary>
    /// Set by RunGacha to the premium or normal result item; ShowButton reads it for single pulls,
    /// so RunGacha must run first.
    /// </summary>
    EmojiGachaEggItem item;

    /// <summary>
    /// Stops every open and egg animation, scans the whole _bg tree into the renderer and particle
    /// lists that PrevOpen re-sorts, and wires the list button.
    /// </summary>
    protected override void Initialize()
    {
        ResetAnimation();
        Transform trans;
        Transform bg = _bg.transform;
        for (int i = 0; i < bg.childCount; i++)
        {
            trans = bg.GetChild(i);
            CheckExistComponent(trans.gameObject);
        }
        btnGoList.onClick.AddListener(OnList);
    }

    /// <summary>
    /// Walks the hierarchy depth-first. It appends each SpriteRenderer and ParticleSystem it finds,
    /// with no check for entries already in the lists.
    /// </summary>
    void CheckExistComponent(GameObject child)
    {
        if (child != null)
        {
            SpriteRenderer sr = child.GetComponent<SpriteRenderer>();
            if (sr != null)
            {
                spriteRendererList.Add(sr);
            }
            ParticleSystem particle = child.GetComponent<ParticleSystem>();
            if (particle != null)
            {
                particleList.Add(particle);
            }
            Transform trans;
            Transform child_tf = child.transform;
            for (int i = 0; i < child_tf.childCount; i++)
            {
                trans = child_tf.GetChild(i);
                CheckExistComponent(trans.gameObject);
            }
        }
    }
    /// <summary>
    /// Lowers the music to 0.2 for the reveal. Close sets it back to 1.
    /// </summary>
    void RunGacha5()
    {
        
        SoundManager.it.SetVolumeBGM(0.2f);
        resultObject = openObjects[0];
        if (resultObject != null)
        {
            if (resultData.Count > 0)
            {
                resultObject.SetActive(true);
                resultObject.GetComponent<AnimationController>().Stop();
                // StopGacha5 runs as the completion callback, and it is reached only when there is
                // at least one result.
                resultObject.GetComponent<AnimationController>().Play("Premium_5_Start_1", StopGacha5);
            }
        }
    }

    /// <summary>
    /// Rescans _bg after the start animation, then loops the idle animation. Each clone is drawn
    /// one order higher, placed at its template slot's position and scale, and shown. The button
    /// comes 0.5 s later; Invoke finds ShowButton by its string name.
    /// </summary>
    void StopGacha5(AnimationController controller, Hashtable data)
    {
        Transform trans;
        Transform bg = _bg.transform;
        for (int i = 0; i < bg.childCount; i++)
        {
            trans = bg.GetChild(i);
            CheckExistComponent(trans.gameObject);
        }

        resultObject.GetComponent<AnimationController>().Play("Premium_5_Idle_1");

        for (int i = 0; i < resultObjects.Count; i++)
        {
            int order = resultObjects[i].GetComponent<Renderer>().sortingOrder + 1;
            resultObjects[i].GetComponent<Renderer>().sortingOrder = order;
            resultObjects[i].transform.localPosition = primium5ResultEggs[i].transform.localPosition;
            resultObjects[i].transform.localScale = primium5ResultEggs[i].transform.localScale;
            resultObjects[i].SetActive(true);
        }

        Invoke("ShowButton", 0.5f);
    }

    void OpenEgg()
    {

    }

    void RunGacha()
    {
        
        SoundManager.it.SetVolumeBGM(0.2f);

        resultObject = null;
        // Both premium and normal products use the single-pull object in slot 1; the premium flag
        // chooses the result item and the intro animation. Any other product leaves resultObject
        // null, and nothing plays.
        switch (productID)
        {
            case EmojiManager.ProductID.PRIMIUM:
            case EmojiManager.ProductID.PRIMIUM_FREE:
                premium = true;
                resultObject = openObjects[1];
                break;
            case EmojiManager.ProductID.NORMAL:
            case EmojiManager.ProductID.NORMAL_FREE:
                premium = false;
                resultObject = openObjects[1];
                break;
        }
        if (resultObject != null)
        {
            if (resultData.Count > 0)
            {
                EmojiData resultData = this.resultData[0];
                if (resultData != null)
                {
                    resultObject.SetActive(true);
                    // Data grades start at 1, so subtracting one gives the enum index; grade 3
                    // becomes index 2.
                    resultGrade = (EmojiManager.Grade)(resultData.grade - 1);
                    resultID = resultData.id;

                    string path = string.Empty;
                    float boundRight = 0;
                    float boundLeft = 0;
                    float border = 0;
                    bool larger = false;
                    int age = 0;

                    if (premium)
                    {
                        item = premiumResult.GetComponent<EmojiGachaEggItem>();

                        path = resultData.img_name + "_0";
                        item.resultObject[0].GetComponent<SpriteRenderer>().sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, path, true, 1, true);
                        path = resultData.img_name + "_0";
                        item.resultObject[1].GetComponent<SpriteRenderer>().sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, path, true, 1, true);
                        path = resultData.img_name + "_2";
                        item.resultObject[2].GetComponent<SpriteRenderer>().sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, path, true, 1, true);
                        // The names stay hidden during the animation; ShowButton turns them on.
                        item.nameDesc.gameObject.SetActive(false);
                        item.nameText.gameObject.SetActive(false);
                        item.nameDesc.text = resultData.name;
                        item.nameText.text = resultData.name_animal;

                        // Puts the wider of the two name texts at x = 10, lines the other one up
                        // with it, and places the grade icon to the left. Example: name widths 200
                        // and 120 give halves of 100 and 60, and a 40-wide icon gives a border of
                        // 20. Both texts go to x = 10 and the icon to 0 - 100 - 20 = -120.
                        boundRight = item.nameDesc.preferredWidth * 0.5f;
                        boundLeft = item.nameText.preferredWidth * 0.5f;
                        border = item.gradeObject.GetComponent<RectTransform>().sizeDelta.x * 0.5f;

                        larger = boundRight > boundLeft ? true : false;
                        if (larger)
                        {
                            item.nameDesc.transform.localPosition = new Vector2(0, item.nameDesc.transform.localPosition.y);
                            item.nameDesc.transform.localPosition = new Vector2(item.nameDesc.transform.localPosition.x + 10, item.nameDesc.transform.localPosition.y);
                            item.nameText.transform.localPosition = new Vector2(0, item.nameText.transform.localPosition.y);
                            item.nameText.transform.localPosition = new Vector2(item.nameDesc.transform.localPosition.x, item.nameText.transform.localPosition.y);
                            item.gradeObject.transform.localPosition = new Vector2(0, item.gradeObject.transform.localPosition.y);
                            item.gradeObject.transform.localPosition = new Vector2(item.gradeObject.transform.localPosition.x - boundRight - border, item.gradeObject.transform.localPosition.y);
                        }
                        else
                        {
                            item.nameText.transform.localPosition = new Vector2(0, item.nameText.transform.localPosition.y);
                            item.nameText.transform.localPosition = new Vector2(item.nameText.transform.localPosition.x + 10, item.nameText.transform.localPosition.y);
                            item.nameDesc.transform.localPosition = new Vector2(0, item.nameDesc.transform.localPosition.y);
                            item.nameDesc.transform.localPosition = new Vector2(item.nameText.transform.localPosition.x, item.nameDesc.transform.localPosition.y);
                            item.gradeObject.transform.localPosition = new Vector2(0, item.gradeObject.transform.localPosition.y);
                            item.gradeObject.transform.localPosition = new Vector2(item.gradeObject.transform.localPosition.x - boundLeft - border, item.gradeObject.transform.localPosition.y);
                        }

                        // The clamp keeps the index in range: grade 5 with three grade icons gives
                        // Clamp(4, 0, 2) = 2. Every icon is hidden here, and ShowButton turns on
                        // the chosen one.
                        age = Mathf.Clamp(resultData.grade - 1, 0, item.grades.Length - 1);
                        for (int i = 0; i < item.grades.Length; i++)
                        {
                            item.grades[i].gameObject.SetActive(false);
                        }
                        item.grades[age].gameObject.SetActive(false);
                    }
                    else
                    {
                        item = normalResult.GetComponent<EmojiGachaEggItem>();

                        path = resultData.img_name + "_0";
                        item.resultObject[0].GetComponent<SpriteRenderer>().sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, path, true, 1, true);
                        path = resultData.img_name + "_0";
                        item.resultObject[1].GetComponent<SpriteRenderer>().sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, path, true, 1, true);
                        path = resultData.img_name + "_2";
                        item.resultObject[2].GetComponent<SpriteRenderer>().sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, path, true, 1, true);
                        item.nameDesc.gameObject.SetActive(false);
                        item.nameText.gameObject.SetActive(false);
                        item.nameDesc.text = resultData.name;
                        item.nameText.text = resultData.name_animal;

                        boundRight = item.nameDesc.preferredWidth * 0.5f;
                        boundLeft = item.nameText.preferredWidth * 0.5f;
                        border = item.gradeObject.GetComponent<RectTransform>().sizeDelta.x * 0.5f;

                        larger = boundRight > boundLeft ? true : false;
                        if (larger)
                        {
                            item.nameDesc.transform.localPosition = new Vector2(0, item.nameDesc.transform.localPosition.y);
                            item.nameDesc.transform.localPosition = new Vector2(item.nameDesc.transform.localPosition.x + 10, item.nameDesc.transform.localPosition.y);
                            item.nameText.transform.localPosition = new Vector2(0, item.nameText.transform.localPosition.y);
                            item.nameText.transform.localPosition = new Vector2(item.nameDesc.transform.localPosition.x, item.nameText.transform.localPosition.y);
                            item.gradeObject.transform.localPosition = new Vector2(0, item.gradeObject.transform.localPosition.y);
                            item.gradeObject.transform.localPosition = new Vector2(item.gradeObject.transform.localPosition.x - boundRight - border, item.gradeObject.transform.localPosition.y);
                        }
                        else
                        {
                            item.nameText.transform.localPosition = new Vector2(0, item.nameText.transform.localPosition.y);
                            item.nameText.transform.localPosition = new Vector2(item.nameText.transform.localPosition.x + 10, item.nameText.transform.localPosition.y);
                            item.nameDesc.transform.localPosition = new Vector2(0, item.nameDesc.transform.localPosition.y);
                            item.nameDesc.transform.localPosition = new Vector2(item.nameText.transform.localPosition.x, item.nameDesc.transform.localPosition.y);
                            item.gradeObject.transform.localPosition = new Vector2(0, item.gradeObject.transform.localPosition.y);
                            item.gradeObject.transform.localPosition = new Vector2(item.gradeObject.transform.localPosition.x - boundLeft - border, item.gradeObject.transform.localPosition.y);
                        }

                        age = Mathf.Clamp(resultData.grade - 1, 0, item.grades.Length - 1);
                        for (int i = 0; i < item.grades.Length; i++)
                        {
                            item.grades[i].gameObject.SetActive(false);
                        }
                        item.grades[age].gameObject.SetActive(false);
                        
                    }

                    // Picks the transform animation for the grade. A grade outside these three
                    // cases leaves aniName as it was.
                    switch (resultGrade)
                    {
                        case EmojiManager.Grade.BRONZE:
                            aniName = "Unit_B_Trans_1";
                            break;
                        case EmojiManager.Grade.SILVER:
                            aniName = "Unit_S_Trans_1";
                            break;
                        case EmojiManager.Grade.GOLD:
                            aniName = "Unit_G_Trans_1";
                            break;
                    }

                    // When aniName is empty, nothing plays, so RunTrans and ShowButton are never
                    // reached on this path.
                    if (aniName != string.Empty)
                    {
                        resultObject.GetComponent<AnimationController>().Stop();
                        if (premium)
                        {
                            resultObject.GetComponent<AnimationController>().Play("Unit_P_gacha", RunTrans);
                        }
                        else
                        {
                            resultObject.GetComponent<AnimationController>().Play("Unit_G_gacha", RunTrans);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Runs when the premium or normal intro finishes. It plays the grade animation chosen in
    /// RunGacha and hands the end of that animation to StopGacha.
    /// </summary>
    void RunTrans(AnimationController controller, Hashtable data)
    {

        resultObject.GetComponent<AnimationController>().Stop();
        resultObject.GetComponent<AnimationController>().Play(aniName, StopGacha);
        SoundManager.it.PlaySFX("sfx_gacha_shine");
    }

    void TriggerGacha(AnimationController controller, int state, Hashtable data)
    {
    }

    /// <summary>
    /// Rescans _bg after the grade animation, swaps the sound effects, and shows the result at once
    /// with no delay.
    /// </summary>
    void StopGacha(AnimationController controller, Hashtable data)
    {

        Transform trans;
        Transform bg = _bg.transform;
        for (int i = 0; i < bg.childCount; i++)
        {
            trans = bg.GetChild(i);
            CheckExistComponent(trans.gameObject);
        }
        
        SoundManager.it.StopSFX();
        SoundManager.it.PlaySFX("sfx_get_special_reward");
        ShowButton();
    }

    /// <summary>
    /// For a five-pull, relabels the button (replacing the OK text set by Localize) and shows the
    /// shared name panel. Otherwise it shows the clamped grade icon, the names and the skill from
    /// the item that RunGacha set.
    /// </summary>
    void ShowButton()
    {
        if(productID == EmojiManager.ProductID.PRIMIUM5)
        {
            btnText.text = ELocale.BTN_GACHA_PRIMIUM_5.ToString().Locale();
            multipleNameObject.gameObject.SetActive(true);
        }
        else
        {
            int grade = Mathf.Clamp(resultData[0].grade - 1, 0, item.grades.Length - 1);
            item.grades[grade].gameObject.SetActive(true);
            item.nameDesc.gameObject.SetActive(true);
            item.nameText.gameObject.SetActive(true);
            skill.gameObject.SetActive(true);
            singleNameObject.gameObject.SetActive(true);
            skill.gameObject.SetActive(true);
        }

        btnGoList.gameObject.SetActive(true);

    }

    /// <summary>
    /// Picks the animation path from the product read in PrevOpen.
    /// </summary>
    protected override void PostOpen()
    {
        base.PostOpen();
        if (productID == EmojiManager.ProductID.PRIMIUM5)
        {
            RunGacha5();
        }
        else
        {
            RunGacha();
        }
    }

    /// <summary>
    /// Every parameter is optional; a missing key leaves that field with its default or earlier
    /// value.
    /// </summary>
    protected override void PrevOpen()
    {
        if (_param.ContainsKey("rootPopup"))
        {
            rootPopup = ((PopupEmoji)_param["rootPopup"]);
        }

        if (_param.ContainsKey("productID"))
        {
            productID = (EmojiManager.ProductID)((int)_param["productID"]);
        }

        if (_param.ContainsKey("resultData"))
        {
            resultData = (List<EmojiData>)_param["resultData"];
        }
        if (_param.ContainsKey("enableBackKey"))
        {
            enableBackKey = (bool)_param["enableBackKey"];
        }

        Localize();

        // Sprites and particles draw one above the popup canvas, and particles move to the
        // "BasicPopup" layer. The button and name canvases sit one higher again, so text stays
        // above the effects.
        if (_canvas != null)
        {
            int order = _canvas.sortingOrder + 1;

            SpriteRenderer sr;
            for (int i = 0; i < spriteRendererList.Count; i++)
            {
                sr = spriteRendererList[i];
                sr.sortingOrder = order;
            }
            ParticleSystem particle;
            Renderer render;
            for (int i = 0; i < particleList.Count; i++)
            {
                particle = particleList[i];
                render = particle.GetComponent<Renderer>();
                if (render != null)
                {
                    render.sortingLayerName = "BasicPopup";
                    render.sortingOrder = order;
                }
            }

            btnCanvas.sortingOrder = order + 1;
            singleNameCanvas.sortingOrder = order + 1;
            multipleNameCanvas.sortingOrder = order + 1;
        }

        SetData();
    }

    /// <summary>
    /// For a five-pull, each result sets its template egg's sprite by grade and raises the
    /// template's sorting order by one. It then clones the template, so each clone starts at that
    /// raised order. Single pulls set only the egg sprite and the skill info from the first result.
    /// </summary>
    void SetData()
    {
        switch (productID)
        {
            case EmojiManager.ProductID.PRIMIUM5:
                for (int i = 0; i < resultData.Count; i++)
                {
                    EmojiData resultData = this.resultData[i];
                    if (resultData != null)
                    {
                        int grade = resultData.grade - 1;
                        primium5ResultEggs[i].GetComponent<SpriteRenderer>().sprite = eggSprites[grade].GetComponent<SpriteRenderer>().sprite;
                        int order = primium5ResultEggs[i].GetComponent<Renderer>().sortingOrder + 1;
                        primium5ResultEggs[i].GetComponent<Renderer>().sortingOrder = order;

                        // The clone is parented to the popup with a unit scale. It gets an
                        // EmojiGachaResultItem bound to the egg animation for its grade and to the
                        // multiple-name panel, and it stays hidden until StopGacha5.
                        GameObject result = (GameObject)Instantiate(primium5ResultEggs[i]);
                        result.name = "result_" + i;
                        result.transform.SetParent(this.transform);
                        result.transform.localScale = Vector3.one;
                        result.AddComponent<EmojiGachaResultItem>();
                        result.GetComponent<EmojiGachaResultItem>().Init(this, resultData, eggObjects[grade], multipleNameObject.transform);
                        result.SetActive(false);
                        resultObjects.Add(result);
                    }
                }
                break;
            case EmojiManager.ProductID.PRIMIUM:
            case EmojiManager.ProductID.PRIMIUM_FREE:
                // Single-pull paths read the first element without a count check, so the result
                // list must not be empty.
                EmojiData premiumData = this.resultData[0];
                if (premiumData != null)
                {
                    int grade = premiumData.grade - 1;
                    premiumEgg.GetComponent<SpriteRenderer>().sprite = eggSprites[grade].GetComponent<SpriteRenderer>().sprite;
                    skill.SetInfo(premiumData, 0);
                }
                break;
            case EmojiManager.ProductID.NORMAL:
            case EmojiManager.ProductID.NORMAL_FREE:
                EmojiData normalData = this.resultData[0];
                if (normalData != null)
                {
                    int grade = normalData.grade - 1;
                    normalEgg.GetComponent<SpriteRenderer>().sprite = eggSprites[grade].GetComponent<SpriteRenderer>().sprite;
                    skill.SetInfo(normalData, 0);
                }
                break;
        }
    }

    void Localize()
    {
        btnText.text = ELocale.BTN_OK.ToString().Locale();
    }

    /// <summary>
    /// Turns off the animator, resets the callbacks and stops every open and egg object, so no
    /// animation plays until RunGacha or RunGacha5 starts one.
    /// </summary>
    void ResetAnimation()
    {
        for (int i = 0; i < openObjects.Length; i++)
        {
            openObjects[i].GetComponent<AnimationController>().animator.enabled = false;
            openObjects[i].GetComponent<AnimationController>().InitCallBack();
            openObjects[i].GetComponent<AnimationController>().Stop();
        }
        for (int i = 0; i < eggObjects.Length; i++)
        {
            eggObjects[i].GetComponent<AnimationController>().animator.enabled = false;
            eggObjects[i].GetComponent<AnimationController>().InitCallBack();
            eggObjects[i].GetComponent<AnimationController>().Stop();
        }
    }

    /// <summary>
    /// The premium5Open flag is set and cleared within this one call. Opening the eggs flags only
    /// the last one: with five clones, only index 4 gets true.
    /// </summary>
    void OnList()
    {
        if (productID == EmojiManager.ProductID.PRIMIUM5)
        {
            if (premium5Open)
            {
                return;
            }
            premium5Open = true;
            if (openCount >= resultObjects.Count)
            {
                Close();
            }
            else
            {
                for (int i = 0; i < resultObjects.Count; i++)
                {
                    resultObjects[i].GetComponent<EmojiGachaResultItem>().OpenEgg(true, i + 1 == resultObjects.Count ? true : false);
                }
                SoundManager.it.PlaySFX("sfx_gacha_shine");
                premium5Open = false;
            }
        }
        else
        {
            Close();
        }
    }
    
    /// <summary>
    /// Restores the music volume lowered by the run methods and asks the opening popup to refresh
    /// before exiting.
    /// </summary>
    void Close()
    {
        SoundManager.it.SetVolumeBGM(1f);
        if (rootPopup != null)
        {
            rootPopup.RefreshData(0);
        }
        Exit(false);
    }
}
