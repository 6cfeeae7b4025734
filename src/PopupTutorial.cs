/*
 * Runs an in-game tutorial as an overlay popup, one stage per TutorialKind, where each stage is a
 * sequence of numbered steps read from tutorialObject.step. PrevOpen takes the stage and the
 * screens it drives (the world pause screen or one of the emoji popups) from the open parameters,
 * and PostOpen calls the single Set...State method for that stage. A step either shows a talking
 * character or balloon, or lifts a real UI element under bgObject, points an arrow at it and swaps
 * its click listener for a handler in this class. That handler puts the element and its original
 * listener back, usually saves the next stage under the PlayerPrefs key "TutorialKind", closes
 * this popup and performs the action the player tapped, so a later tutorial popup continues from
 * the saved stage.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupTutorial")]
public class PopupTutorial : BasePopup
{

    public static int TUTORIAL_EMOJI_ID = 5008;
    public static int TUTORIAL_MIX_EMOJI_ID_1 = 5003;
    public static int TUTORIAL_MIX_EMOJI_ID_2 = 5004;
    public static int TUTORIAL_MIX_RESULT_ID = 5006;

    /// <summary>
    /// Holds the current step number and draws the character, balloon and arrow; every Set...State
    /// method reads its step at the start, so advancing the step without calling the matching
    /// method again changes nothing on screen.
    /// </summary>
    [SerializeField]
    private TutorialObject tutorialObject;
    /// <summary>
    /// Set only from the worldPause open parameter; the Gacha and Equip stages move its btnGacha
    /// and btnEmoji buttons and need it to be non-null.
    /// </summary>
    private WorldPause worldPause;

    /// <summary>
    /// Parent that highlighted elements are moved under while a step points at them; an element
    /// placed at sibling index 0 renders before, and so behind, the other children of this object.
    /// </summary>
    [SerializeField]
    private GameObject bgObject;

    //가챠 튜토리얼
    private PopupEmojiGacha popupEmojiGacha;
    //장착 튜토리얼
    private PopupEmoji popupEmoji;
    //조합 튜토리얼
    private PopupEmojiMix popupEmojiMix;

    /// <summary>
    /// Used only by the UpgradeIng stage; like the other popup references it comes from the open
    /// parameters and stays unset when its key is absent.
    /// </summary>
    private PopupEmojiUpGrade popupEmojiUpGrade;

    /// <summary>
    /// Copy of tutorialObject.step taken at the top of each Set...State call; the click handlers
    /// advance tutorialObject.step, not this field.
    /// </summary>
    private int step = 0;


    //튜토리얼 종류
    public enum TutorialKind
    {
        /// <summary>
        /// Values are saved as ints under the PlayerPrefs key "TutorialKind", so changing a number
        /// changes how stored progress is read. PostOpen has branches for Gacha, GachaIng, Equip,
        /// EquipIng, Mix, Upgrade, UpgradeIng and End only.
        /// </summary>
        None = 0,
        Gacha = 1,             //가챠튜토리얼(안내)
        GachaIng = 2,          //가챠튜토리얼(가챠실행)
        GachaResult = 3,       //가챠튜토리얼(결과)
        Equip = 4,             //장착튜토리얼(안내)
        EquipIng = 5,          //장착튜토리얼(장착실행)
        Mix = 6,               //조합튜토리얼(안내)
        Upgrade = 7,           //업그레이드튜토리얼(안내)
        UpgradeIng = 8,        //업그레이드튜토리얼(실행)
        End = 9,               //튜토리얼종료
        Finish = 10            //튜토리얼완료
    }

    /// <summary>
    /// Selects the stage; every Set...State method returns at once unless this equals its own kind,
    /// so calling the wrong one does nothing.
    /// </summary>
    public TutorialKind tutorialKind;

    //말풍선 방향
    public enum BalloonDir
    {
        Up = 0,
        Down = 1
    }

    //캐릭터 표정
    public enum CharacterKind
    {
        Normal = 0,
        Wink = 1,
        Angry = 2
    }

    protected override void Initialize()
    {

    }

    private void OnExit()
    {
        Exit(true);
    }

    private void Localize()
    {

    }

    //가챠안내 튜토리얼 상태 처리함수
    public void SetGachaState()
    {
        if (this.tutorialKind != TutorialKind.Gacha)
        {
            return;
        }

        step = tutorialObject.step;

        // Step 0 shows the intro line, step 1 waits on the gacha button, and step 2 is reached
        // only through OnGacha.
        switch (step)
        {
            case 0:
                string talk = "TUTO_GACHA_INDUCE_1".Locale();
                tutorialObject.ShowMonkey(talk, CharacterKind.Wink);
                break;
            case 1:
                tutorialObject.HideBalloon();

                // The button leaves worldPause for the tutorial overlay, and its listeners are
                // replaced so the tap runs OnGacha instead of opening the gacha directly.
                worldPause.btnGacha.transform.SetParent(bgObject.transform);
                worldPause.btnGacha.onClick.RemoveAllListeners();
                worldPause.btnGacha.onClick.AddListener(OnGacha);

                // ignoreTouch is raised while a step waits on a highlighted button; it is not
                // lowered here because step 2 closes the popup.
                tutorialObject.ignoreTouch = true;

                // localPosition is read after SetParent, which keeps the world position by
                // default, so it is already relative to bgObject; the arrow sits 80 units above,
                // e.g. a button at (200, -600) gives (200, -520).
                Vector2 arrowPos = new Vector2(worldPause.btnGacha.transform.localPosition.x, worldPause.btnGacha.transform.localPosition.y + 80);
                tutorialObject.ShowArrow(arrowPos);
                break;
            case 2:
                tutorialObject.HideArrow();
                // The button is returned to worldPause with worldPause.OnGacha as its listener
                // before the popup closes, so later taps behave normally.
                worldPause.btnGacha.transform.SetParent(worldPause.transform);
                worldPause.btnGacha.onClick.RemoveAllListeners();
                worldPause.btnGacha.onClick.AddListener(worldPause.OnGacha);

                // The tutorial closes before worldPause.OnGacha opens the draw screen. The stored
                // kind moves to GachaIng first, which is the stage the next tutorial popup resumes
                // from.
                this.Exit(true);
                PlayerPrefs.SetInt("TutorialKind", (int)TutorialKind.GachaIng);
                worldPause.OnGacha();
                break;
        }
    }

    private void OnGacha()
    {
        // Moves to step 2 and reruns the state method at once, so the real gacha opens on the same
        // tap.
        tutorialObject.step++;
        SetGachaState();
    }

    //가챠실행 튜토리얼 상태 처리 함수
    public void SetGachaIngState()
    {
        if (this.tutorialKind != TutorialKind.GachaIng)
        {
            return;
        }

        step = tutorialObject.step;

        // Steps 0 and 1 are talk only; step 2 targets popupEmojiGacha.tutorialItem, which must
        // have been passed in.
        switch (step)
        {
            case 0:
                string talk = "TUTO_GACHA_INDUCE_2".Locale();
                tutorialObject.ShowMonkey(talk, CharacterKind.Normal);
                break;
            case 1:
                talk = "TUTO_GACHA_INDUCE_3".Locale();
                tutorialObject.ShowMonkey(talk, CharacterKind.Wink);
                break;
            case 2:

                tutorialObject.HideBalloon();
                popupEmojiGacha.tutorialItem.transform.SetParent(bgObject.transform);

                // The offsets are taken from the item's size: for a 600 x 200 item, width = 470
                // and height = 70, so an item at (0, 100) puts the arrow at (470, 30).
                float width = popupEmojiGacha.tutorialItem.GetComponent<RectTransform>().sizeDelta.x - 130;
                float height = popupEmojiGacha.tutorialItem.GetComponent<RectTransform>().sizeDelta.y / 2 - 30;
                Vector2 arrowPos = new Vector2(popupEmojiGacha.tutorialItem.transform.localPosition.x + width, popupEmojiGacha.tutorialItem.transform.localPosition.y - height);
                tutorialObject.ShowArrow(arrowPos);

                // The buy button's listeners are replaced so the purchase goes through OnGachaIng.
                popupEmojiGacha.tutorialItem.GetComponent<EmojiGachaItem>().btnBuy.onClick.RemoveAllListeners();
                popupEmojiGacha.tutorialItem.GetComponent<EmojiGachaItem>().btnBuy.onClick.AddListener(OnGachaIng);
                break;
        }

    }

    private void OnGachaIng()
    {
        // Runs the purchase the player tapped: the kind becomes GachaResult first, the buy
        // listener is put back to EmojiGachaItem.OnBuy, OnBuy is called once directly, and the
        // item returns to itemContainer, where SetParent appends it as the last child, before the
        // popup closes.
        tutorialObject.HideArrow();
        PlayerPrefs.SetInt("TutorialKind", (int)TutorialKind.GachaResult);
        popupEmojiGacha.tutorialItem.GetComponent<EmojiGachaItem>().btnBuy.onClick.RemoveAllListeners();
        popupEmojiGacha.tutorialItem.GetComponent<EmojiGachaItem>().btnBuy.onClick.AddListener(popupEmojiGacha.tutorialItem.GetComponent<EmojiGachaItem>().OnBuy);
        popupEmojiGacha.tutorialItem.GetComponent<EmojiGachaItem>().OnBuy();
        popupEmojiGacha.tutorialItem.transform.SetParent(popupEmojiGacha.itemContainer);

        this.Exit(true);
    }

    //장착 튜토리얼 처리 함수
    public void SetEquipState()
    {
        if (this.tutorialKind != TutorialKind.Equip)
        {
            return;
        }

        step = tutorialObject.step;

        // Steps 0 and 1 are talk, step 2 waits on the emoji button, and step 3 is reached only
        // through OnEmoji.
        switch (step)
        {
            case 0:
                string talk = "TUTO_EQUIP_INDUCE_1".Locale();
                tutorialObject.ShowMonkey(talk, CharacterKind.Angry);
                break;
            case 1:
                talk = "TUTO_EQUIP_INDUCE_2".Locale();
                tutorialObject.ShowMonkey(talk, CharacterKind.Wink);
                break;
            case 2:
                tutorialObject.HideBalloon();

                // Same lift-and-rewire as the gacha button, with OnEmoji as the temporary
                // listener.
                worldPause.btnEmoji.transform.SetParent(bgObject.transform);
                worldPause.btnEmoji.onClick.RemoveAllListeners();
                worldPause.btnEmoji.onClick.AddListener(OnEmoji);

                tutorialObject.ignoreTouch = true;

                Vector2 arrowPos = new Vector2(worldPause.btnEmoji.transform.localPosition.x, worldPause.btnEmoji.transform.localPosition.y + 80);
                tutorialObject.ShowArrow(arrowPos);
                break;
            case 3:
                tutorialObject.HideArrow();

                // Restores EmojiManager.it.OnEmoji as the listener, then closes and stores
                // EquipIng before opening the emoji screen, the same order as the gacha hand-off.
                worldPause.btnEmoji.transform.SetParent(worldPause.transform);
                worldPause.btnEmoji.onClick.RemoveAllListeners();
                worldPause.btnEmoji.onClick.AddListener(EmojiManager.it.OnEmoji);

                this.Exit(true);
                PlayerPrefs.SetInt("TutorialKind", (int)TutorialKind.EquipIng);
                EmojiManager.it.OnEmoji();
                break;
        }
    }

    private void OnEmoji()
    {
        // Moves to step 3, which restores the button and opens the emoji screen on the same tap.
        tutorialObject.step++;
        SetEquipState();
    }

    //장착실행 튜토리얼 처리 함수
    public void SetEquipIngState()
    {
        if (this.tutorialKind != TutorialKind.EquipIng)
        {
            return;
        }

        Vector2 arrowPos = Vector2.zero;

        step = tutorialObject.step;

        // Steps 1 to 3 lift the info, list and button areas of popupEmoji one at a time and put
        // the previous one back; steps 6 to 9 are talk only.
        switch (step)
        {
            case 0:
                string talk = "TUTO_CHARACTER_BUMPER".Locale();

                tutorialObject.ShowMonkey(talk, CharacterKind.Normal);
                break;

            case 1:
                tutorialObject.HideBalloon();
                // SetSiblingIndex(0) keeps the lifted panel behind bgObject's other children.
                popupEmoji.infoObject.transform.SetParent(bgObject.transform);
                popupEmoji.infoObject.transform.SetSiblingIndex(0);

                talk = "TUTO_EQUIP_INFO_1".Locale();

                arrowPos = new Vector2(0, -145);
                tutorialObject.ShowBalloon(talk, BalloonDir.Up, arrowPos);
                break;
            case 2:
                popupEmoji.infoObject.transform.SetParent(popupEmoji.infoPosObject.transform);
                popupEmoji.listObject.transform.SetParent(bgObject.transform);
                popupEmoji.listObject.transform.SetSiblingIndex(0);

                talk = "TUTO_EQUIP_INFO_2".Locale();

                arrowPos = new Vector2(0, 140);
                tutorialObject.ShowBalloon(talk, BalloonDir.Down, arrowPos);
                break;
            case 3:
                // index is one below the button's current index: with the button at 4, the list is
                // inserted at 3 and the button shifts to 5, so the list lands before the buttons
                // instead of being appended after them.
                int index = popupEmoji.buttonTransform.transform.GetSiblingIndex() - 1;
                popupEmoji.listObject.transform.SetParent(popupEmoji.bgObject.transform);
                popupEmoji.listObject.transform.SetSiblingIndex(index);
                popupEmoji.buttonTransform.SetParent(bgObject.transform);
                popupEmoji.buttonTransform.SetSiblingIndex(0);

                talk = "TUTO_EQUIP_INFO_3".Locale();

                arrowPos = new Vector2(0, -240);
                tutorialObject.ShowBalloon(talk, BalloonDir.Down, arrowPos);

                break;

            case 4:
                // The button goes right after the list: a list at index 3 gives index1 = 4.
                int index1 = popupEmoji.listObject.transform.GetSiblingIndex() + 1;
                popupEmoji.buttonTransform.SetParent(popupEmoji.bgObject.transform);
                popupEmoji.buttonTransform.SetSiblingIndex(index1);

                talk = "TUTO_EQUIP_INDUCE_3".Locale();
                tutorialObject.ShowMonkey(talk, CharacterKind.Normal);
                break;

            case 5:
                tutorialObject.HideBalloon();
                popupEmoji.tutorialItem.transform.SetParent(bgObject.transform);
                tutorialObject.ignoreTouch = true;

                // The arrow sits half the item's height plus 50 above its position: a 160-high
                // item at (0, -300) gives (0, -170).
                float height = popupEmoji.tutorialItem.GetComponent<RectTransform>().sizeDelta.y / 2 + 50;
                arrowPos = new Vector2(popupEmoji.tutorialItem.transform.localPosition.x, popupEmoji.tutorialItem.transform.localPosition.y + height);
                tutorialObject.ShowArrow(arrowPos);

                popupEmoji.snap.startingPage = popupEmoji.tutorialPageNum;

                // The item's tap is routed to OnEquipIng, which continues this stage rather than
                // closing it.
                popupEmoji.tutorialItem.GetComponent<EmojiItem>().button.onClick.RemoveAllListeners();
                popupEmoji.tutorialItem.GetComponent<EmojiItem>().button.onClick.AddListener(OnEquipIng);
                break;

            case 6:
                talk = "TUTO_COMBINE_INDUCE_1".Locale();
                tutorialObject.ShowMonkey(talk, CharacterKind.Wink);
                break;

            case 7:
                talk = "TUTO_COMBINE_INDUCE_2".Locale();
                tutorialObject.ShowMonkey(talk, CharacterKind.Angry);
                break;

            case 8:
                talk = "TUTO_COMBINE_INDUCE_3".Locale();
                tutorialObject.ShowMonkey(talk, CharacterKind.Normal);
                break;

            case 9:
                talk = "TUTO_COMBINE_INDUCE_4".Locale();
                tutorialObject.ShowMonkey(talk, CharacterKind.Wink);
                break;

            case 10:
                tutorialObject.HideBalloon();

                tutorialObject.ignoreTouch = true;

                // Only btnMix is lifted; its tap goes to OnMix, which ends this stage.
                popupEmoji.btnMix.transform.SetParent(bgObject.transform);

                arrowPos = new Vector2(popupEmoji.btnMix.transform.localPosition.x, popupEmoji.btnMix.transform.localPosition.y + 80);
                tutorialObject.ShowArrow(arrowPos);

                popupEmoji.btnMix.onClick.RemoveAllListeners();
                popupEmoji.btnMix.onClick.AddListener(OnMix);
                break;
        }
    }

    private void OnEquipIng()
    {
        // Unlike the other click handlers, this one keeps the popup open: it selects the item
        // once, leaves a listener that selects it on later taps, returns the item to
        // tutorialTransform, lowers ignoreTouch and continues to step 6.
        tutorialObject.HideArrow();

        popupEmoji.tutorialItem.GetComponent<EmojiItem>().button.onClick.RemoveAllListeners();
        popupEmoji.tutorialItem.GetComponent<EmojiItem>().button.onClick.AddListener(() => {
            popupEmoji.tutorialItem.GetComponent<EmojiItem>().OnSelect(false);   
        });
                
        popupEmoji.tutorialItem.GetComponent<EmojiItem>().OnSelect(false);
                
        popupEmoji.tutorialItem.transform.SetParent(popupEmoji.tutorialTransform);

        tutorialObject.ignoreTouch = false;

        tutorialObject.step++;
        SetEquipIngState();
    }

    private void OnMix()
    {
        // Restores popupEmoji.OnMix, returns btnMix into buttonTransform, closes and stores Mix,
        // then opens the mix screen, so a popup opened with kind Mix resumes in SetMixState.
        tutorialObject.HideArrow();

        popupEmoji.btnMix.onClick.RemoveAllListeners();
        popupEmoji.btnMix.onClick.AddListener(popupEmoji.OnMix);

        popupEmoji.btnMix.transform.SetParent(popupEmoji.buttonTransform);

        this.Exit(true);

        PlayerPrefs.SetInt("TutorialKind", (int)TutorialKind.Mix);
        popupEmoji.OnMix();
    }

    //믹스 튜토리얼 처리 함수
    public void SetMixState()
    {
        if (this.tutorialKind != TutorialKind.Mix)
        {
            return;
        }

        Vector2 arrowPos = Vector2.zero;
        step = tutorialObject.step;

        // Mirrors SetEquipIngState for popupEmojiMix: steps 1 to 3 lift the info, list and button
        // areas, steps 6 and 8 wait on the first and second entries of emojiMixTutorialItemList,
        // which therefore needs at least two items, and step 11 waits on the mix button.
        switch (step)
        {
            case 0:
                string talk = "TUTO_CHARACTER_BUMPER".Locale();

                tutorialObject.ShowMonkey(talk, CharacterKind.Normal);
                break;

            case 1:
                tutorialObject.HideBalloon();
                popupEmojiMix.infoObject.transform.SetParent(bgObject.transform);
                popupEmojiMix.infoObject.transform.SetSiblingIndex(0);

                talk = "TUTO_COMBINE_INFO_1".Locale();

                arrowPos = new Vector2(0, -145);
                tutorialObject.ShowBalloon(talk, BalloonDir.Up, arrowPos);
                break;
            case 2:
                popupEmojiMix.infoObject.transform.SetParent(popupEmojiMix.infoPosObject.transform);
                popupEmojiMix.listObject.transform.SetParent(bgObject.transform);
                popupEmojiMix.listObject.transform.SetSiblingIndex(0);

                talk = "TUTO_COMBINE_INFO_2".Locale();

                arrowPos = new Vector2(0, 140);
                tutorialObject.ShowBalloon(talk, BalloonDir.Down, arrowPos);
                break;
            case 3:
                // Same sibling restore as in SetEquipIngState, placing the list one below the
                // button's current index.
                int index = popupEmojiMix.buttonTransform.transform.GetSiblingIndex() - 1;
                popupEmojiMix.listObject.transform.SetParent(popupEmojiMix.bgObject.transform);
                popupEmojiMix.listObject.transform.SetSiblingIndex(index);
                popupEmojiMix.buttonTransform.SetParent(bgObject.transform);
                popupEmojiMix.buttonTransform.SetSiblingIndex(0);

                talk = "TUTO_COMBINE_INFO_3".Locale();

                arrowPos = new Vector2(0, -240);
                tutorialObject.ShowBalloon(talk, BalloonDir.Down, arrowPos);

                break;

            case 4:
                int index1 = popupEmojiMix.listObject.transform.GetSiblingIndex() + 1;
                popupEmojiMix.buttonTransform.SetParent(popupEmojiMix.bgObject.transform);
                popupEmojiMix.buttonTransform.SetSiblingIndex(index1);

                talk = "TUTO_COMBINE_INDUCE_5".Locale();
                tutorialObject.ShowMonkey(talk, CharacterKind.Wink);
                break;
            case 5:
                talk = "TUTO_COMBINE_INDUCE_6".Locale();
                tutorialObject.ShowMonkey(talk, CharacterKind.Normal);
                break;
            case 6:
                tutorialObject.HideBalloon();
                popupEmojiMix.emojiMixTutorialItemList[0].transform.SetParent(bgObject.transform);
                tutorialObject.ignoreTouch = true;

                float height = popupEmojiMix.emojiMixTutorialItemList[0].GetComponent<RectTransform>().sizeDelta.y / 2 + 50;
                arrowPos = new Vector2(popupEmojiMix.emojiMixTutorialItemList[0].transform.localPosition.x, popupEmojiMix.emojiMixTutorialItemList[0].transform.localPosition.y + height);
                tutorialObject.ShowArrow(arrowPos);
                
                // Each item tap goes through OnMixSelect with its list index, which advances to
                // step 7 for index 0 or step 9 for index 1.
                popupEmojiMix.emojiMixTutorialItemList[0].GetComponent<EmojiItem>().button.onClick.RemoveAllListeners();
                popupEmojiMix.emojiMixTutorialItemList[0].GetComponent<EmojiItem>().button.onClick.AddListener(() => {
                    OnMixSelect(0);
                });            
                break;

            case 7:
                tutorialObject.HideArrow();
                talk = "TUTO_COMBINE_INDUCE_7".Locale();
                tutorialObject.ShowMonkey(talk, CharacterKind.Normal);
                break;

            case 8:
                tutorialObject.HideBalloon();
                popupEmojiMix.emojiMixTutorialItemList[1].transform.SetParent(bgObject.transform);
                tutorialObject.ignoreTouch = true;

                float height1 = popupEmojiMix.emojiMixTutorialItemList[1].GetComponent<RectTransform>().sizeDelta.y / 2 + 50;
                arrowPos = new Vector2(popupEmojiMix.emojiMixTutorialItemList[1].transform.localPosition.x, popupEmojiMix.emojiMixTutorialItemList[1].transform.localPosition.y + height1);
                tutorialObject.ShowArrow(arrowPos);

                popupEmojiMix.emojiMixTutorialItemList[1].GetComponent<EmojiItem>().button.onClick.RemoveAllListeners();
                popupEmojiMix.emojiMixTutorialItemList[1].GetComponent<EmojiItem>().button.onClick.AddListener(() => {
                    OnMixSelect(1);
                });
                break;

            case 9:
                tutorialObject.HideArrow();
                talk = "TUTO_COMBINE_INDUCE_8".Locale();
                tutorialObject.ShowMonkey(talk, CharacterKind.Wink);
                break;
            case 10:
                talk = "TUTO_COMBINE_INDUCE_9".Locale();
                tutorialObject.ShowMonkey(talk, CharacterKind.Normal);
                break;
            case 11:
                tutorialObject.HideBalloon();
                tutorialObject.ignoreTouch = true;

                // The whole buttonTransform is lifted, while the arrow reads btnMix's
                // localPosition, which stays relative to buttonTransform.
                popupEmojiMix.buttonTransform.SetParent(bgObject.transform);

                arrowPos = new Vector2(popupEmojiMix.btnMix.transform.localPosition.x, popupEmojiMix.btnMix.transform.localPosition.y + 80);
                tutorialObject.ShowArrow(arrowPos);

                popupEmojiMix.btnMix.onClick.RemoveAllListeners();
                popupEmojiMix.btnMix.onClick.AddListener(OnMixRun);
                break;
        }
    }

    private void OnMixSelect(int index)
    {
        // The tapped item is moved under this popup's own transform at index 0, not back into
        // popupEmojiMix, then selected with OnSelect(true); ignoreTouch drops and the step
        // advances so the next talk step shows.
        popupEmojiMix.emojiMixTutorialItemList[index].transform.SetParent(this.transform);
        popupEmojiMix.emojiMixTutorialItemList[index].transform.SetSiblingIndex(0);
        popupEmojiMix.emojiMixTutorialItemList[index].OnSelect(true);
        tutorialObject.ignoreTouch = false;
        tutorialObject.step++;

        SetMixState();
    }

    private void OnMixRun()
    {
        // Starts the mix through OnMixTutorial and closes; unlike the earlier hand-offs it writes
        // no TutorialKind itself.
        tutorialObject.HideArrow();
        popupEmojiMix.OnMixTutorial();

        this.Exit(true);
    }

    //업그레이드 튜토리얼 처리 함수
    public void SetUpGradeState()
    {
        if (this.tutorialKind != TutorialKind.Upgrade)
        {
            return;
        }

        Vector2 arrowPos = Vector2.zero;
        step = tutorialObject.step;

        // Steps 0 and 1 are talk; step 2 works on popupEmoji, not popupEmojiUpGrade, so this stage
        // needs the popupEmoji parameter.
        switch (step)
        {
            case 0:
                string talk = "TUTO_UPGRADE_INDUCE_1".Locale();
                tutorialObject.ShowMonkey(talk, CharacterKind.Angry);
                break;

            case 1:
                talk = "TUTO_UPGRADE_INDUCE_2".Locale();
                tutorialObject.ShowMonkey(talk, CharacterKind.Normal);
                break;
            case 2:
                // tutorialItem is selected first, with the same call OnEquipIng uses, before the
                // info panel is lifted.
                popupEmoji.tutorialItem.GetComponent<EmojiItem>().OnSelect(false);
                tutorialObject.HideBalloon();
                popupEmoji.infoObject.transform.SetParent(bgObject.transform);
                tutorialObject.ignoreTouch = true;

                // The arrow uses a fixed offset rather than one measured from an element.
                arrowPos = new Vector2(170, 150);
                tutorialObject.ShowArrow(arrowPos);

                // The info panel's button is routed to OnUpGrade.
                popupEmoji.infoObject.GetComponent<EmojiInfo>().button.onClick.RemoveAllListeners();
                popupEmoji.infoObject.GetComponent<EmojiInfo>().button.onClick.AddListener(OnUpGrade);
                break;
        }
    }

    private void OnUpGrade()
    {
        // Puts the info panel and its EmojiInfo.OnSelect listener back, stores UpgradeIng, runs
        // OnSelect once for the tap that was intercepted, then closes.
        tutorialObject.HideArrow();

        tutorialObject.ignoreTouch = false;
        popupEmoji.infoObject.transform.SetParent(popupEmoji.infoPosObject.transform);
        popupEmoji.infoObject.GetComponent<EmojiInfo>().button.onClick.RemoveAllListeners();
        popupEmoji.infoObject.GetComponent<EmojiInfo>().button.onClick.AddListener(popupEmoji.infoObject.GetComponent<EmojiInfo>().OnSelect);
        PlayerPrefs.SetInt("TutorialKind", (int)TutorialKind.UpgradeIng);
        popupEmoji.infoObject.GetComponent<EmojiInfo>().OnSelect();

        this.Exit(true);
    }

    //업그레이드 튜토리얼 처리 함수
    public void SetUpGradeIngState()
    {
        if (this.tutorialKind != TutorialKind.UpgradeIng)
        {
            return;
        }

        Vector2 arrowPos = Vector2.zero;
        step = tutorialObject.step;

        // Walks popupEmojiUpGrade's info, resource, skill and button areas in turn, returning each
        // to its position object or sibling slot before lifting the next; step 7 waits on
        // btnUpGrade.
        switch (step)
        {
            case 0:
                string talk = "TUTO_CHARACTER_BUMPER".Locale();

                tutorialObject.ShowMonkey(talk, CharacterKind.Normal);
                break;

            case 1:
                tutorialObject.HideBalloon();
                popupEmojiUpGrade.infoObject.transform.SetParent(bgObject.transform);
                popupEmojiUpGrade.infoObject.transform.SetSiblingIndex(0);

                talk = "TUTO_UPGRADE_INFO_1".Locale();

                arrowPos = new Vector2(0, -145);
                tutorialObject.ShowBalloon(talk, BalloonDir.Up, arrowPos);
                break;
            case 2:
                popupEmojiUpGrade.infoObject.transform.SetParent(popupEmojiUpGrade.infoPosObject.transform);
                popupEmojiUpGrade.resourceInfo.transform.SetParent(bgObject.transform);
                popupEmojiUpGrade.resourceInfo.transform.SetSiblingIndex(0);

                talk = "TUTO_UPGRADE_INFO_2".Locale();

                arrowPos = new Vector2(0, 135);
                tutorialObject.ShowBalloon(talk, BalloonDir.Down, arrowPos);
                break;
            case 3:
                popupEmojiUpGrade.resourceInfo.transform.SetParent(popupEmojiUpGrade.resourcePosObject.transform);
                popupEmojiUpGrade.skillObject.transform.SetParent(bgObject.transform);
                popupEmojiUpGrade.skillObject.transform.SetSiblingIndex(0);

                talk = "TUTO_UPGRADE_INFO_3".Locale();
                arrowPos = new Vector2(0, 10);
                tutorialObject.ShowBalloon(talk, BalloonDir.Down, arrowPos);
                break;

            case 4:
                // skillObject goes back just after resourceInfo: resourceInfo at index 2 gives
                // index 3.
                int index = popupEmojiUpGrade.resourceInfo.transform.GetSiblingIndex() + 1;
                popupEmojiUpGrade.skillObject.transform.SetParent(popupEmojiUpGrade.bgObject.transform);
                popupEmojiUpGrade.skillObject.transform.SetSiblingIndex(index);
                popupEmojiUpGrade.buttonTransform.SetParent(bgObject.transform);
                popupEmojiUpGrade.buttonTransform.SetSiblingIndex(0);

                talk = "TUTO_UPGRADE_INFO_4".Locale();

                arrowPos = new Vector2(0, -240);
                tutorialObject.ShowBalloon(talk, BalloonDir.Down, arrowPos);

                break;

            case 5:
                // The button area goes back just after skillObject, by the same +1 rule.
                int index1 = popupEmojiUpGrade.skillObject.transform.GetSiblingIndex() + 1;
                popupEmojiUpGrade.buttonTransform.SetParent(popupEmojiUpGrade.bgObject.transform);
                popupEmojiUpGrade.buttonTransform.SetSiblingIndex(index1);
                talk = "TUTO_UPGRADE_INDUCE_3".Locale();
                tutorialObject.ShowMonkey(talk, CharacterKind.Angry);
                break;

            case 6:
                talk = "TUTO_UPGRADE_INDUCE_4".Locale();
                tutorialObject.ShowMonkey(talk, CharacterKind.Normal);
                break;
            case 7:
                tutorialObject.HideBalloon();

                tutorialObject.ignoreTouch = true;

                popupEmojiUpGrade.btnUpGrade.transform.SetParent(bgObject.transform);

                arrowPos = new Vector2(popupEmojiUpGrade.btnUpGrade.transform.localPosition.x, popupEmojiUpGrade.btnUpGrade.transform.localPosition.y + 80);
                tutorialObject.ShowArrow(arrowPos);

                popupEmojiUpGrade.btnUpGrade.onClick.RemoveAllListeners();
                popupEmojiUpGrade.btnUpGrade.onClick.AddListener(OnUpGradeIng);
                break;
        }
    }

    private void OnUpGradeIng()
    {
        tutorialObject.HideArrow();
        // Starts the upgrade through OnUpGradeTutorial and closes without storing a kind here.
        popupEmojiUpGrade.OnUpGradeTutorial();

        this.Exit(true);
    }


    public void SetEndState()
    {
        if (this.tutorialKind != TutorialKind.End)
        {
            return;
        }

        step = tutorialObject.step;

        // Step 0 is the closing line; step 1 closes and stores Finish, for which PostOpen has no
        // branch.
        switch (step)
        {
            case 0:
                string talk = "TUTO_UPGRADE_INDUCE_5".Locale();
                tutorialObject.ShowMonkey(talk, CharacterKind.Wink);
                break;
            case 1:

                this.Exit(true);
                PlayerPrefs.SetInt("TutorialKind", (int)TutorialKind.Finish);
                break;
        }
    }


    protected override void PrevOpen()
    {
        // Each parameter is optional and a missing key leaves its field unchanged. Stages need:
        // Gacha and Equip worldPause, GachaIng popupEmojiGacha, EquipIng and Upgrade popupEmoji,
        // Mix popupEmojiMix, UpgradeIng popupEmojiUpGrade, and End none of them.
        base.PrevOpen();
        if(_param.ContainsKey("kind"))
        {
            // kind is unboxed as int and then cast, so an int outside the enum is kept as is and
            // matches no Set...State method.
            tutorialKind = (TutorialKind)(int)_param["kind"];
        }
        if (_param.ContainsKey("worldPause"))
        {
            worldPause = (WorldPause)_param["worldPause"];
        }

        if (_param.ContainsKey("popupEmojiGacha"))
        {
            popupEmojiGacha = (PopupEmojiGacha)_param["popupEmojiGacha"];
        }
        if (_param.ContainsKey("popupEmoji"))
        {
            popupEmoji = (PopupEmoji)_param["popupEmoji"];
        }
        if (_param.ContainsKey("popupEmojiMix"))
        {
            popupEmojiMix = (PopupEmojiMix)_param["popupEmojiMix"];
        }
        if(_param.ContainsKey("popupEmojiUpGrade"))
        {
            popupEmojiUpGrade = (PopupEmojiUpGrade)_param["popupEmojiUpGrade"];
        }
    }

    protected override void PostOpen()
    {
        base.PostOpen();

        // Starts the stage at whatever tutorialObject.step currently holds; None, GachaResult and
        // Finish fall through with nothing shown.
        switch (tutorialKind)
        {
            case TutorialKind.Gacha:
                SetGachaState();
                break;
            case TutorialKind.GachaIng:
                SetGachaIngState();
                break;            
            case TutorialKind.Equip:
                SetEquipState();
                break;
            case TutorialKind.EquipIng:
                SetEquipIngState();
                break;         
            case TutorialKind.Mix:
                SetMixState();
                break;            
            case TutorialKind.Upgrade:
                SetUpGradeState();
                break;
            case TutorialKind.UpgradeIng:
                SetUpGradeIngState();
                break;
            case TutorialKind.End:
                SetEndState();
                break;
        }
    }

}
