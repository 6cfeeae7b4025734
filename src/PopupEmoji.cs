/*
 * Shows the emoji inventory as pages of eight icons in a horizontal snap scroller. Alongside the
 * grid are an info panel for the selected emoji, page dots, an owned/total count, and buttons that
 * open the mix and gacha popups. Initialize settles which emoji is selected in EmojiManager, then
 * Init adds the ScrollSnapRect and builds the info panel and the grid. RefreshData rebuilds the
 * grid later and depends on Init having created snap and emojiInfo. CreateEmojiList drives each
 * build: CreatePage makes the pages, CreateEmoji fills their slots and picks the starting page,
 * and CreatePageIcon lays out the dots.
 */
using UnityEngine;
using System.Collections.Generic;
using AldeLia;
using UnityEngine.UI;

/// <summary>
/// 인벤토리 -> 이모지 팝업.
/// </summary>
[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupEmoji")]
public class PopupEmoji : BasePopup
{   
    // 원본 x좌표가 35
    public static readonly int PAGE_EMOJI_COUNT = 8;
    /// <summary>
    /// Horizontal spacing in local units between neighbouring page dots in CreatePageIcon;
    /// PAGE_EMOJI_COUNT is the number of list entries assigned to each page when CreateEmoji
    /// computes an index.
    /// </summary>
    public static readonly int ICON_GAPX  = 35;

    /// <summary>
    /// 프로퍼티
    /// </summary>
    
    [SerializeField]
    private Button btnExit;
	public Button btnMix;
    [SerializeField]
	private Button btnGacha;

    public GameObject bgObject;
    [SerializeField]
    private GameObject ScrollSnap;
    [SerializeField]
    private GameObject container;
    public GameObject infoObject;
    public GameObject infoPosObject;
    public GameObject listObject;
    [SerializeField]
    private GameObject pageObject;
    [SerializeField]
    private GameObject emojiIconObject;
    [SerializeField]
    private GameObject leftButtonObject;
    [SerializeField]
    private GameObject rightButtonObject;
    [SerializeField]
    private GameObject icon;


    [SerializeField]
    private Text titleText;
    [SerializeField]
    private Text collectText;
    [SerializeField]
    private Text pageText;
    [SerializeField]
    private Text mixText;
    [SerializeField]
    private Text gachaText;

    [SerializeField]
    private Image unselectedPage;
    [SerializeField]
    private Image selectedPage;

    public EmojiInfo    emojiInfo;                  // 선택된 이모지 정보.
    public ScrollSnapRect snap;                     // 페이저.
    public List<EmojiItem> emojiItemList = new List<EmojiItem>();   // 이모지 리스트.

    private int         totalEmojiCount = 0;        // 이모지 총 개수.
    /// <summary>
    /// Never below 1, because CreatePage treats an empty emoji list as one emoji so there is always
    /// one page.
    /// </summary>
    private int         totalPageCount = 0;         // 이모지 총 페이지수.
    /// <summary>
    /// Reset to zero on each CreateEmojiList and incremented in CreateEmoji for every listed emoji
    /// with haveCount above zero; shown in collectText.
    /// </summary>
    private int         haveCount = 0;              // 소유한 이모지 개수.
    /// <summary>
    /// These tutorial fields are set by CreateEmoji to the icon, parent page and page number of the
    /// emoji with PopupTutorial.TUTORIAL_EMOJI_ID; when that emoji is not listed they keep whatever
    /// value they had.
    /// </summary>
    public GameObject tutorialItem;
    public Transform tutorialTransform;         // 튜토리얼 위치 (target으로 쓰일 오브젝트의 상위 오브젝트)
    public Transform buttonTransform;

    public int tutorialPageNum;                 // 튜토리얼 페이지 넘버.

    public GameObject tutorialUpGradeItem;      // 뽑기 튜토리얼(업그레이드 버튼) 대상물
    /// <summary>
    /// Passed in through the popupGameStart parameter; when present, OnQuit asks it to refresh its
    /// character image before exiting.
    /// </summary>
    private PopupGameStart popupGameStart;

    /// <summary>
    /// 프로퍼티 끝.
    /// </summary>

    protected override void Initialize()
    {
        // 버튼 이벤트 연결.
        btnExit.onClick.AddListener(OnQuit);
		btnMix.onClick.AddListener(OnMix);
		btnGacha.onClick.AddListener (OnGacha);

        // An originEmoji with an id above zero takes priority: it becomes the selection and is
        // reset to an empty EmojiData, so it is applied only once.
        if (EmojiManager.it.originEmoji.id > 0)
        {
            EmojiManager.it.selectEmoji = EmojiManager.it.originEmoji;
            EmojiManager.it.originEmoji = new EmojiData();
        }
        else if(EmojiManager.it.selectEmoji.id > 0)
        {
            // A remembered selection the player no longer owns is cleared before Init builds the
            // info panel and grid from it.
            if (EmojiManager.it.selectEmoji.haveCount <= 0)
            {
                EmojiManager.it.selectEmoji = new EmojiData();
            }
        }
        // Init must run after the selection is settled, because CreateEmojiInfo and CreateEmoji
        // both read EmojiManager.it.selectEmoji.
        Init();

        // During the equip tutorial the scroller is forced back to page 0 and re-initialised, then
        // the selection is cleared; since this runs after Init, it overrides the starting page
        // Init chose.
        if (PlayerPrefs.GetInt("TutorialKind") == (int)(PopupTutorial.TutorialKind.EquipIng))
        {
            
            snap.startingPage = 0;
            snap.Init(true);
            SetPageText(snap._currentPage + 1, snap._pageCount);
            EmojiManager.it.selectEmoji = new EmojiData();

        }
		
	}


    //
    // private method.
    //
    // EmojiInfo 초기화.
    // 그리드 초기화.
    private void Init()
    {
        // The scroller component is added at runtime and wired to the left and right arrow buttons
        // before any page exists.
        ScrollSnap.AddComponent<ScrollSnapRect>();
        snap = ScrollSnap.GetComponent<ScrollSnapRect>();
        snap.prevBtn = leftButtonObject.GetComponent<Button>();
        snap.nextBtn = rightButtonObject.GetComponent<Button>();

        // The manager's emoji list is rebuilt before the grid, since CreatePage and CreateEmoji
        // index into EmojiManager.it.emojiList.
        EmojiManager.it.CreateEmojiList(true);

        CreateEmojiInfo();
        CreateEmojiList();
    }

    /// <summary>
    /// Rebuilds the grid in refresh mode; getID names the emoji whose page should be shown first,
    /// looked up through EmojiManager.it.GetEmoji. Requires Init to have created snap and
    /// emojiInfo.
    /// </summary>
    public void RefreshData(int getID = 0)
    {
        CreateEmojiList(true, getID);
    }

    // 이모지 정보 생성.
    private void CreateEmojiInfo()
    {
        emojiInfo = infoObject.GetComponent<EmojiInfo>();
        emojiInfo.SetInfo(EmojiManager.it.selectEmoji, this);
    }

    //이모지 리스트 생성.
    private void CreateEmojiList(bool refresh = false, int getID = 0)
    {
        // Every build starts from an empty item list and owned count, because CreateEmoji appends
        // icons and counts owned emojis as it goes.
        emojiItemList.Clear();
        haveCount = 0;
        // The previous page container is destroyed and a fresh one with the same name becomes the
        // ScrollRect content, so pages do not pile up across refreshes.
        Transform containerTransform = snap.transform.FindChild("Container");
        if (containerTransform != null)
        {
            Destroy(containerTransform.gameObject);
        }
        GameObject container = new GameObject();
        container.name = "Container";
        container.transform.SetParent(ScrollSnap.transform);
        container.transform.localScale = Vector3.one;
        container.AddComponent<RectTransform>();
        container.GetComponent<RectTransform>().sizeDelta = new Vector2(470, 250);
        ScrollSnap.GetComponent<ScrollRect>().content = container.GetComponent<RectTransform>();

        EmojiData selectEmojiData = null;
        // In refresh mode the info panel is redrawn for the current selection. The emoji found by
        // getID becomes resultData, which CreateEmoji uses instead of the selection to choose the
        // starting page.
        if (refresh)
        {
            //합성이나 뽑기후에 바로 선택하도록 하자.
            emojiInfo.SetInfo(EmojiManager.it.selectEmoji, this);
            selectEmojiData = EmojiManager.it.GetEmoji(getID);
        }

        CreatePage(container.transform, selectEmojiData);

        // The page dots are rebuilt the same way, in a new container under bgObject at a fixed
        // local position below the grid.
        Transform pageIconTransform = bgObject.transform.FindChild("pageSelectionIcons");
        if (pageIconTransform != null)
        {
            Destroy(pageIconTransform.gameObject);
        }
        GameObject pageSelectionIcons = new GameObject();
        pageSelectionIcons.name = "pageSelectionIcons";
        pageSelectionIcons.transform.SetParent(bgObject.transform);
        pageSelectionIcons.transform.localScale = Vector3.one;
        pageSelectionIcons.transform.localPosition = new Vector2(0, -359);
        CreatePageIcon(pageSelectionIcons);

        // Must come after CreatePage, because haveCount and totalEmojiCount are only filled in
        // while the pages are built.
        collectText.text = AppExtensionMethod.Locale(ELocale.DESC_CHARACTER_STORAGE_NUM.ToString(), haveCount.ToString(), totalEmojiCount.ToString());

        // snap.Init runs last so it sees the finished pages, the dot container and the
        // startingPage set in CreateEmoji; the page label adds one to the scroller's zero-based
        // current page.
        snap.Init(refresh);
        SetPageText(snap._currentPage + 1, snap._pageCount);
    }

    // 페이지 텍스트 설정.
    public void SetPageText(int currentPage, int maxPage)
    {
        pageText.text = AppExtensionMethod.Locale(ELocale.DESC_CHARACTER_STORAGE_PAGE.ToString(), currentPage, maxPage);
    }

    // 페이지 생성.
    private void CreatePage(Transform container, EmojiData resultData = null)
    {
        // Example: 17 emojis give ceil(17 / 8) = 3 pages, 16 give 2, and an empty list is counted
        // as 1 and gives 1 page.
        totalEmojiCount = EmojiManager.it.emojiList.Count;
        if (totalEmojiCount <= 0)
        {
            totalEmojiCount = 1;
        }
        totalPageCount = Mathf.CeilToInt((float)totalEmojiCount / (float)PAGE_EMOJI_COUNT);

        SYTARADebug.Log("totalPageCount ==== " + totalPageCount);
        for (int pageIdx = 0; pageIdx < totalPageCount; pageIdx++)
        {

            GameObject page = Object.Instantiate(pageObject);
            page.SetActive(true);
            page.layer = LayerMask.NameToLayer("UI");
            page.name = "page_" + pageIdx;

            // Icons are filled in before the page is parented to the container.
            CreateEmoji(page.transform, pageIdx, resultData);

            page.transform.SetParent(container.transform);
            page.transform.localScale = Vector3.one;
        }
    }

    // 이모지 생성.
    private void CreateEmoji(Transform parent, int pageNum, EmojiData resultData = null)
    {
        // Slot positions come from children of the pageObject template whose names contain pos;
        // each slot receives one icon placed at that slot's local position.
        Transform[] posTransformArray = pageObject.GetComponentsInChildren<Transform>();
        List<Transform> posTransformList = new List<Transform>();

        foreach (Transform item in posTransformArray)
        {
            if (item.name.Contains("pos"))
            {
                posTransformList.Add(item);
            }
        }
   
        // 위치값.
        for (int emojiIdx = 0; emojiIdx < posTransformList.Count; emojiIdx++)
        {
            Vector3 pos = posTransformList[emojiIdx].localPosition;
            // 생성.
            GameObject emojiIconValue = Object.Instantiate(emojiIconObject);
            if (emojiIconValue != null)
            {
                EmojiData tempEmoji = null;
                // Maps page and slot to a list index with eight entries per page, e.g. page 2 slot
                // 3 gives 2 * 8 + 3 = 19. An index past the end leaves tempEmoji null, and the
                // icon is still created as an empty slot.
                int idx = pageNum * PAGE_EMOJI_COUNT + emojiIdx;
                if (idx < EmojiManager.it.emojiList.Count)
                {
                    tempEmoji = EmojiManager.it.emojiList[idx];
                }

                // Without resultData, the starting page is the one holding the selected emoji's
                // id. With resultData, it is the page holding that exact object, compared by
                // reference. If several slots match, the last one visited wins.
                if (resultData == null)
                {
                    if (tempEmoji != null && EmojiManager.it.selectEmoji.id == tempEmoji.id)
                    {
                        snap.startingPage = pageNum;
                    }
                }
                else if ((object)resultData == (object)tempEmoji)
                {
                    snap.startingPage = pageNum;
                }

                // EmojiItem.Init receives this popup and the emoji, which is null for an empty
                // slot.
                emojiIconValue.GetComponent<EmojiItem>().Init(this, null, tempEmoji);

                if (tempEmoji != null)
                {
                    if (tempEmoji.haveCount > 0)
                    {
                        haveCount++;
                    }

                    if (tempEmoji.id == PopupTutorial.TUTORIAL_EMOJI_ID)
                    {
                        tutorialItem = emojiIconValue;
                        tutorialTransform = parent;
                        tutorialPageNum = pageNum;
                    }
                }

                emojiIconValue.SetActive(true);
                emojiIconValue.name = "icon" + emojiIdx;
                emojiIconValue.transform.SetParent(parent);
                emojiIconValue.transform.localPosition = pos;
                emojiItemList.Add(emojiIconValue.GetComponent<EmojiItem>());


            }
            
        }
    }

    // 페이지 아이콘 생성.
    private void CreatePageIcon(GameObject pageSelectionIcons)
    {
        snap.unselectedPage = unselectedPage.sprite;
        snap.selectedPage = selectedPage.sprite;

        // A single page gets one centred dot. Otherwise dots are spaced ICON_GAPX apart around the
        // middle index mid = ceil(n / 2) - 1, and Even is true when the page count is odd.
        if (totalPageCount == 1)
        {
            GameObject newIcon = Object.Instantiate(icon);
            newIcon.SetActive(true);
            newIcon.layer = LayerMask.NameToLayer("UI");
            newIcon.name = "icon_" + 0;
            newIcon.transform.SetParent(pageSelectionIcons.transform);
            newIcon.transform.localScale = Vector3.one;
            newIcon.transform.localPosition = Vector3.zero;
        }
        else
        {
            bool Even = (totalPageCount % 2 == 1) ? true : false;
            int mid = Mathf.CeilToInt(totalPageCount / 2f) -1;

            // instantiate and initialize the icons
            for (int i = 0; i < totalPageCount; i++)
            {

                GameObject newIcon = Object.Instantiate(icon);
                newIcon.SetActive(true);
                newIcon.layer = LayerMask.NameToLayer("UI");
                newIcon.name = "icon_" + i;
                newIcon.transform.SetParent(pageSelectionIcons.transform);
                newIcon.transform.localScale = Vector3.one;

                int iconGabX = 0;
                if (i == mid)
                {
                    // For an even page count the shift is 35 / 2 - 35 = 17 - 35 = -18 with integer
                    // division; for an odd count it is 0. With 3 pages, mid is 1 and the dots sit
                    // at -35, 0, 35. With 4 pages, mid is 1 and the dots sit at -53, -18, 17, 52.
                    iconGabX = (Even == false ? ICON_GAPX / 2 - (ICON_GAPX) : 0);
                    newIcon.transform.localPosition = new Vector3(iconGabX, 0);
                }
                else if (i < mid)
                {
                    // Dots left of mid use the negated distance, so subtracting the shift here and
                    // adding it on the right keeps every gap at ICON_GAPX.
                    iconGabX = ((mid - i) * ICON_GAPX) - (Even == false ? ICON_GAPX / 2 - (ICON_GAPX) : 0);
                    newIcon.transform.localPosition = new Vector3(-iconGabX, 0);
                }
                else
                {
                    iconGabX = ((i - mid) * ICON_GAPX) + (Even == false ? ICON_GAPX / 2 - (ICON_GAPX) : 0);
                    newIcon.transform.localPosition = new Vector3(iconGabX, 0);
                }

            }
        }
        // Handed to the scroller together with the two dot sprites assigned at the top of this
        // method.
        snap.pageSelectionIcons = pageSelectionIcons.transform;
    }

    // 모든 이모지 선택 해제.
    public void UnSelectEmojiItem()
    {
        // Clears the selection on every icon built by the last CreateEmojiList.
        for (int i = 0; i < emojiItemList.Count; i++)
        {
            emojiItemList[i].UnSelect();
        }
    }


    protected override void PrevOpen()
    {
        base.PrevOpen();

        // The game start popup is optional; without it, OnQuit only exits.
        if (_param.ContainsKey("popupGameStart"))
        {
            popupGameStart = (PopupGameStart)_param["popupGameStart"];
        }

        // 로컬라이징 업데이트.
        Localize();
    }

    protected override void PostOpen()
    {
        base.PostOpen();

        // Reads the stored tutorial step from PlayerPrefs; the equip and upgrade steps each open
        // PopupTutorial with this popup as its target once the popup is open.
        if (PlayerPrefs.GetInt("TutorialKind") == (int)PopupTutorial.TutorialKind.EquipIng)
        {
            var param = SYTARACommon.Hash(
                "kind", PopupTutorial.TutorialKind.EquipIng,
                "popupEmoji", this
                );
            PopupManager.it.Show(typeof(PopupTutorial), null, param, PopupType.BasicPopup);
        }
        if (PlayerPrefs.GetInt("TutorialKind") == (int)PopupTutorial.TutorialKind.Upgrade)
        {
            var param = SYTARACommon.Hash(
                "kind", PopupTutorial.TutorialKind.Upgrade,
                "popupEmoji", this
                );
            PopupManager.it.Show(typeof(PopupTutorial), null, param, PopupType.BasicPopup);
        }
    }

    // 로컬라이징.
    private void Localize()
    {
        titleText.text = AppExtensionMethod.Locale(ELocale.TTL_CHARACTER_STORAGE.ToString());
        mixText.text = AppExtensionMethod.Locale(ELocale.BTN_MERGE.ToString());
        gachaText.text = AppExtensionMethod.Locale(ELocale.BTN_GACHA.ToString());
    }

    // 합성 버튼 클릭.
    public void OnMix()
    {
        SYTARADebug.Log("합성버튼!!!");
        var param = SYTARACommon.Hash(
            "rootPopup", this
            );
        // The mix popup receives this popup as its rootPopup.
        PopupManager.it.Show(typeof(PopupEmojiMix), null, param, PopupType.BasicPopup);
    }

    // 뽑기 버튼 클릭.
    private void OnGacha()
    {
        SYTARADebug.Log("뽑기버튼!!!");
        // The gacha popup receives this popup and the int 1, which PopupEmojiGacha reads back as
        // an EmojiManager.RatePosition.
        var param = SYTARACommon.Hash(

            "rootPopup", this,
            "position", 1
            );
        PopupManager.it.Show(typeof(PopupEmojiGacha), null, param, PopupType.BasicPopup);
    }

    // 닫기 버튼 클릭.
    public void OnQuit()
    {
        // The selection is sent to the server as id:level under the SelectEmojiID key. The popup
        // exits only inside the callback, whatever isUpdate reports, after the game start popup
        // (if given) refreshes its character image. With no selection it exits at once.
        if (EmojiManager.it.selectEmoji != null)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.AppendFormat("{0}:{1}", EmojiManager.it.selectEmoji.id, EmojiManager.it.selectEmoji.level);
            Server.Instance.lineUserflag_update(delegate (bool isUpdate)
            {
                if(popupGameStart != null) {
                    popupGameStart.SetCharacterImage();
                }
                Exit();
            }, "SelectEmojiID", sb.ToString());
        }
        else
        {
            Exit();
        }
    }
}
