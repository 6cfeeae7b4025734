/*
 * Builds and runs the scrolling event stage map. Awake sets the music and event mode, then calls
 * init, which clears the layout lists and builds records for every chapter: backgrounds, map
 * objects, stage items, hurdles and friend profiles. It then sizes the scroll panel, places pinky,
 * sets the scroll position and starts the cloud reveal. Each record keeps a y position in one
 * shared layout space. Every frame, checkBGVisible turns the ScrollRect's normalized value into
 * that space, pops pooled or loaded objects for records inside a window and returns or destroys
 * those that leave it; maxPos.y is both the panel height and the divisor between the two scales.
 * The event button closes the clouds, asks the server for stage data and on success loads
 * GameLoading with TreeMap as the next scene.
 */
using DG.Tweening;
using AldeLia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class EventTreeMapManager : SYTARABehaviour
{
    #region ASSET_PATH_STRING       //에셋 패쓰 (PREFAB)
    /// <summary>
    /// Prefix for map-object prefabs; checkBGVisible appends bg_event_{bgNum}_{index}_prefab to it
    /// when a map object scrolls into view.
    /// </summary>
    private const string ASSETBUNDLE_BUILD_PATH = "AssetBundle/Prefab/World/build/";    //번들 빌드 된 것들
    private const string SPINE_PATH = "AssetBundle/Spine/World/";                       //스파인 한 애니들
    #endregion

    public Canvas mainUICanvas;                 //캐릭터가 붙는 메인 UI캔버스
    /// <summary>
    /// _treeObject parents the chapter backgrounds, the pooled stage, hurdle, profile and cloud
    /// items and the info item; _buildObject parents the map objects loaded in checkBGVisible. Both
    /// are moved under panel after the build, so they scroll with it.
    /// </summary>
    private GameObject _treeObject;             //나무 오브젝트
    private GameObject _buildObject;            //빌드 오브젝트
    public PinkyManager pinkyManager;           //핑키 매니저
    public ScrollRect scrollView;               //스크롤 뷰
    public GameObject panel;                    //패널
    [SerializeField]
    private GameObject pinkyButton;             //핑키 버튼
    [SerializeField]
    private WorldPause worldPause;              //월드 일시정지

    /// <summary>
    /// Holds the instance of pinkyButton made in initPinkyButton; the character on the map itself
    /// is driven through pinkyManager.
    /// </summary>
    private GameObject pinky;                   //핑키 (캐릭터)
    /// <summary>
    /// pinkyShow tracks whether the button is slid in (x 270) or out (x 370); pinkyReturn is set by
    /// a button press and cleared by checkReturnPinkyPos after 0.5 s, and the two timers drive that
    /// scroll.
    /// </summary>
    private bool pinkyShow;                     //핑키 보임 판별
    private bool pinkyReturn;                   //핑키 회귀 판별
    private float pinkyLerpTimer;               //핑키 이동 타이머
    private float pinkyCompleteTimer;           //핑키 이동 완료 타이머
    /// <summary>
    /// Backs lastStageNum, which createStageItem raises to the highest stage number it creates;
    /// initCamPos clamps the selected stage to it.
    /// </summary>
    private int _lastStageNum;                  //마지막 스테이지 번호
    /// <summary>
    /// While true, Update pins the scroll view to pinkyManager's position every frame; initCamPos
    /// sets it from the result of checkMovePosition.
    /// </summary>
    public bool pinkyMove;                      //핑키 이동 판별
    public bool savePinkyMove;                  //저장 핑키 이동 판별
    private bool _fadeInCloud;                  //구름이 지나가는 판별
    /// <summary>
    /// Total scroll height: setMaxPos writes it, the panel's height is set from it, and every
    /// normalized scroll value is a layout y divided by its y.
    /// </summary>
    private Vector2 _maxPos;                    //맥스 포지션
    /// <summary>
    /// Running counter that gives each map-object record a distinct obj_N name, which
    /// checkBGVisible later uses to find and destroy the loaded object.
    /// </summary>
    private int bgObjectCount;                  //배경 오브젝트 숫자
    private bool pinkyButtonOn;                 //핑키 버튼을 사용중인가?
    private bool naviButtonOn = false;          //네비버튼 사용 여부
    private float treemapGapX;                  //트리맵 x갭
    private float treemapGapY;                  //트리맵 y갭
    private float chapterGapY;                  //챕터 y갭

    private GameObject cloudTop;                //상단 구름
    private GameObject cloudBottom;             //하단 구름

    public ObjectPool<StageItem> stageItemPool;         //스테이지 아이템 풀
    public ObjectPool<HurdleItem> hurdleItemPool;       //장애물 아이템 풀
    public ObjectPool<HurdleBG> hurdleBgPool;           //장애물 배경 풀
    public ObjectPool<CloudItem> cloudPool;             //구름 풀
    public ObjectPool<ProfileItem> profilePool;         //프로필 풀

    /// <summary>
    /// Set by OnEvent to reject repeat presses; it is cleared again by initEventButton or by a
    /// failed OnCompleteChangeMap.
    /// </summary>
    private bool mapChange;                             //맵 변형
    public Sequence stageItemAction;                    //스테이지 아이템 시퀀스 액션
    /// <summary>
    /// Normalized scroll value at mouse press; Update compares it on release to tell a drag from a
    /// tap.
    /// </summary>
    private float startTouchPos;                         //터치하기 시작한 Y값
    #region STAGE_LOCAL_POSITION        // 스테이지 로컬 포지션
    /// <summary>
    /// Row i is the x,y of stage i+1 within its chapter before the chapter's vertical offset is
    /// added; there are 15 rows, one per CHAPTER_STAGE_COUNT stage.
    /// </summary>
    private int[,] stageLocalPosition = { {221, 231}, {152, 317}, {170, 408}, {252, 463}, {346, 492},
                                          {444, 520}, {523, 574}, {541, 664}, {493, 742}, {394, 779},
                                          {294, 807}, {203, 847}, {153, 920}, {176, 1012}, {245, 1075} };
    #endregion

    #region INTRO_LOCAL_POSITION        // 인트로 로컬 포지션
    private int[,] introLocalPosition = { {304, 140} };                                                                       
    #endregion

    #region OBJECT_LOCAL_POSITION        // 오브젝트 로컬 포지션
    /// <summary>
    /// Three x,y offsets, one per map-object record that createBG adds for each chapter.
    /// </summary>
    private int[,] objectLocalPosition = { {356, 847},
                                           {78, 536},
                                           {270, 243} };
    #endregion

    private int testMaxStageNum = 60;                       //테스트 맥스 스테이지 넘버
    /// <summary>
    /// Decremented after each chapter background and each hurdle background, so each gets a lower
    /// sorting order than those built before it: chapter 0 at -2, chapter 1 at -3, its hurdle
    /// background at -4.
    /// </summary>
    private int sortingOrderCount = -2;                     //소팅 오더 카운트
    public static readonly int HURDLE_STAGE_GAP = 15;       //장애물 스테이지 갭
    /// <summary>
    /// eventLastStage stores event stages offset by this value; subtracting it gives the map's
    /// 1-based stage number, so 100007 becomes stage 7.
    /// </summary>
    public static readonly int EVENT_STAGE_START_NUM = 100000;       //이벤트 스테이지 시작 번호
    /// <summary>
    /// Chapters per episode: EPISODE_GAP is added once per CHAPTER_COUNT chapters, and each
    /// CHAPTER_COUNT-th chapter ends with an episode hurdle instead of a chapter hurdle.
    /// </summary>
    public static readonly int CHAPTER_COUNT = 2;           //챕터 숫자
    public static readonly int CHAPTER_STAGE_COUNT = 15;    //챕터 스테이지 숫자
    /// <summary>
    /// Extra height between episodes. A chapter's base y is chapterNum*1136 +
    /// EPISODE_GAP*(chapterNum/CHAPTER_COUNT) with integer division, so chapters 0 and 1 get no gap
    /// and chapters 2 and 3 get 383.
    /// </summary>
    public static readonly int EPISODE_GAP = 383;           //에피소드 갭
    #region GETTER_SETTER               //게터세터 처리
    public int lastStageNum { get { return _lastStageNum; } set { _lastStageNum = value; } }
    public bool fadeInCloud { get { return _fadeInCloud; } set { _fadeInCloud = value; } }
    public Vector2 maxPos { get { return _maxPos; } set { _maxPos = value; } }
    #endregion

    #region OBJECT_SCREEN_INFO          //스크린에 묶여있는 오브젝트들 (MAX 4개)
    /// <summary>
    /// Each object kind uses three lists: all layout records, the records or items now on screen,
    /// and a hide list. The hide list collects leavers for the last pass of the frame, which
    /// returns pooled kinds to their pool and empties the list. bgSprites caches loaded background
    /// sprites named by bgNum.
    /// </summary>
    private List<Sprite> bgSprites = new List<Sprite>();
    private List<GameObjectInfo> bgListObjectInfo = new List<GameObjectInfo>();
    public List<GameObjectInfo> showBgList = new List<GameObjectInfo>();
    public List<GameObjectInfo> hideBgList = new List<GameObjectInfo>();

    //맵오브젝트 - 나무나 (스파인)
    private List<GameObject> mapObjectsList = new List<GameObject>();
    private List<ObjectInfo> mapObjectListObjectInfo = new List<ObjectInfo>();
    public List<ObjectInfo> showMapObjectList = new List<ObjectInfo>();
    public List<ObjectInfo> hideMapObjectList = new List<ObjectInfo>();

    //스테이지 아이템
    public List<ObjectInfo> stageItemListObjectInfo = new List<ObjectInfo>();
    public List<StageItem> showStageItemList = new List<StageItem>();
    public List<StageItem> hideStageItemList = new List<StageItem>();

    //장애물들
    public List<ObjectInfo> hurdleItemListObjectInfo = new List<ObjectInfo>();
    public List<HurdleItem> showHurdleItemList = new List<HurdleItem>();
    public List<HurdleItem> hideHurdleItemList = new List<HurdleItem>();

    //장애물 배경
    private List<ObjectInfo> hurdleBgListObjectInfo = new List<ObjectInfo>();
    public List<HurdleBG> showHurdleBgList = new List<HurdleBG>();
    public List<HurdleBG> hideHurdleBgList = new List<HurdleBG>();

    //구름
    public List<ObjectInfo> cloudListObjectInfo = new List<ObjectInfo>();
    public List<CloudItem> showCloudList = new List<CloudItem>();
    public List<CloudItem> hideCloudList = new List<CloudItem>();

    //프로필 아이템
    public List<ObjectInfo> profileItemListObjectInfo = new List<ObjectInfo>();
    public List<ProfileItem> showprofileItemList = new List<ProfileItem>();
    public List<ProfileItem> hideprofileItemList = new List<ProfileItem>();
    #endregion

    #region AWAKE_INIT_FUNCTION         //이닛에 관련된 함수들
    /// <summary>
    /// Switches the music and sets GameState.mode to EVENT before the map is built through init.
    /// </summary>
    void Awake()
    {
        SoundManager.it.StopBGM();
        SoundManager.it.EventTreeMapBGM();

        GameState.mode = GameModeType.EVENT;
        init();
    }

    //초기화 인잇 함수- (어웨이크나 게임을 처음으로 들어가는 곳에 넣어라)
    public void init()
    {
        // Written so that it can run again to rebuild: the running stage-item sequence is killed,
        // the layout and show/hide lists are cleared, and initTreeMap rebuilds everything.
        // GameState.loadComplete stays false until treeMapOpen runs at the end of the cloud
        // reveal.
        if (stageItemAction != null)
            stageItemAction.Kill();
        stageItemAction = null;

        // Registers the ResourceTopUI found in the shared top bar prefab as the global instance;
        // if the prefab or the component is missing, the previous instance is left as it was.
        GameObject ResourceTopUIObject = AssetManager.it.GetGameObject("Common_Asset/Prefab/World/ResourceTopUI");

        if(ResourceTopUIObject != null)
        {
            ResourceTopUI resourceTopUI = ResourceTopUIObject.GetComponentInChildren<ResourceTopUI>();
            if(resourceTopUI != null)
                ResourceTopUI.Instance = resourceTopUI;    
        }

        fadeInCloud = false;            //구름이 지나가는 처리
        GameState.loadComplete = false;

        // The event button is wired before the map is built, but OnEvent ignores presses while
        // fadeInCloud is true, which createCloud sets for the opening reveal.
        initEventButton();              //이벤트 버튼

        bgSprites.Clear();              //배경 스프라이트 초기화
        bgListObjectInfo.Clear();       //배경 리스트 오브젝트 초기화
        showBgList.Clear();             //로드했던 배경 리스트 초기화
        hideBgList.Clear();             //사라진 배경 리스트 초기화

        #region MAP_INIT                //맵 처리
        mapObjectsList.Clear();         //맵 오브젝트들 초기화
        mapObjectListObjectInfo.Clear();//맵 오브젝트 정보 리스트를 초기화
        showMapObjectList.Clear();      //로드한 맵 리스트 초기화
        hideMapObjectList.Clear();      //사라진 맵 리스트 초기화
        #endregion

        #region STAGE_INIT              //스테이지 처리

        stageItemListObjectInfo.Clear();      //스테이지 리스트 오브젝트 초기화
        showStageItemList.Clear();            //로드한 스테이지 리스트 초기화
        hideStageItemList.Clear();            //사라진 스테이지 리스트 초기화
        #endregion

        #region HURDLE_INIT             //장애물 처리
        hurdleItemListObjectInfo.Clear();    //장애물 리스트 오브젝트 초기화
        showHurdleItemList.Clear();          //로드한 장애물 리스트 초기화
        hideHurdleItemList.Clear();          //사라진 장애물 리스트 초기화        

        hurdleBgListObjectInfo.Clear();      //장애물 배경 리스트 오브젝트 초기화
        showHurdleBgList.Clear();            //로드한 장애물 배경 리스트 초기화
        hideHurdleBgList.Clear();            //사라진 장애물 배경 리스트 초기화
        #endregion

        #region CLOUD_INIT              //구름 인잇
        cloudListObjectInfo.Clear();         //구름 리스트 오브젝트 초기화
        showCloudList.Clear();               //로드한 구름 리스트 초기화
        hideCloudList.Clear();               //사라진 구름 리스트 초기화        
        #endregion

        #region PROFILE_INIT            //프로필 인잇
        profileItemListObjectInfo.Clear();   //프로필 리스트 오브젝트 초기화
        showprofileItemList.Clear();         //로드한 프로필 리스트 초기화
        hideprofileItemList.Clear();         //사라진 프로필 리스트 초기화
        #endregion

        // initTreeMap runs the whole build; the pinky button is created afterwards, and only when
        // pinkyButtonOn is set.
        initTreeMap();                          //트리맵 초기화
        initPinkyButton();                      //핑키 버튼 초기화

        worldPause.Localize();
    }

    //에니메이션 컨트롤로 생성을 한다.
    private AnimationController CreateAnimationController(string path)
    {
        // Loads the prefab from Resources, instantiates it, parks it at GameState.HIDE_POS and
        // parents it to this manager; the result is the AnimationController on the root object, or
        // null if the root has none.
        GameObject go = Instantiate(Resources.Load(path)) as GameObject;
        AnimationController spineObj = go.GetComponent<AnimationController>();  //스파인 오브젝트 한 에니메이션 확인
        go.transform.localPosition = GameState.HIDE_POS;                   //처음에 넣을 포지션은 HIDE_POS
        go.transform.SetParent(transform);                                      //부모 오브젝트를 된 스크립트 오브젝트로 초기화
        return spineObj;
    }

    //나무 오브젝트를 준다
    public GameObject treeObject()
    {
        return _treeObject;
    }
    #endregion

    #region PINKY_FUNCTION               //핑키 처리
    //핑키 버튼 초기화 처리
    private void initPinkyButton()
    {
        // Does nothing unless pinkyButtonOn is set. Otherwise it resets the return state and
        // places a new button under the main canvas at x 370, the off-side position
        // checkReturnPinkyPos uses; 270 is its shown position.
        if (!pinkyButtonOn) return;

        pinkyShow = false;
        pinkyReturn = false;
        pinkyLerpTimer = 0;
        pinkyCompleteTimer = 0;
        pinky = Instantiate(pinkyButton);
        pinky.name = "pinky";

        pinky.transform.SetParent(mainUICanvas.transform);
        pinky.transform.localPosition = new Vector3(370, 0, 0);
        // A press starts the scroll back to pinky through selectPinkyButton.
        pinky.GetComponent<Button>().onClick.AddListener(selectPinkyButton);
    }

    //핑키버튼을 중앙에 불러옴
    private void selectPinkyButton()
    {
        // Ignored while pinky walks, because Update already follows it then, or while a return
        // scroll is running; otherwise it starts the return and slides the button back out to x
        // 370.
        if (pinkyMove || pinkyReturn) return;

        pinkyReturn = true;
        pinkyLerpTimer = 0;
        pinkyCompleteTimer = 0;
        pinky.transform.DOKill();
        pinky.transform.DOLocalMoveX(370f, 0.3f).SetEase(Ease.InBack);
    }
    //핑키 위치를 체크해서 이동함
    private void checkReturnPinkyPos()
    {
        // Per-frame helper; skipped when the button feature is off or pinky is walking, since
        // Update drives the scroll in that case.
        if (!pinkyButtonOn) return;

        if (pinkyMove)
            return;

        float curPos = scrollView.verticalNormalizedPosition;
        if (pinkyReturn)
        {
            // Return target: pinky's y minus 568 (half of 1136, the same offset initCamPos uses),
            // floored at 0 and divided by maxPos.y. For example, pinky at 2568 with maxPos.y 4000
            // gives 0.5.
            float pinkyPosY = pinkyManager.transform.localPosition.y - 568f;
            if (pinkyPosY < 0)
                pinkyPosY = 0;
            float posClampY = pinkyPosY / maxPos.y;

            // The timer grows by deltaTime/0.5, so the lerp factor reaches 1 after half a second;
            // lerping from the current value each frame makes the move ease out.
            // pinkyCompleteTimer ends the return after the same 0.5 s.
            pinkyLerpTimer += Time.deltaTime / 0.5f;
            float lerpPos = Mathf.Lerp(curPos, posClampY, pinkyLerpTimer);

            scrollView.verticalNormalizedPosition = lerpPos;

            pinkyCompleteTimer += Time.deltaTime;
            if (pinkyCompleteTimer >= 0.5f)
            {
                pinkyLerpTimer = 0;
                pinkyCompleteTimer = 0;
                pinkyReturn = false;
            }

            return;
        }

        // Pinky counts as on screen while the normalized scroll lies between (y-1236)/maxPos.y and
        // (y+100)/maxPos.y. Pinky at 3000 with maxPos.y 5000 gives 0.3528 to 0.62. Outside that
        // range the button slides in to x 270 once; inside it, the button slides back to 370. The
        // pinkyShow flag keeps each tween from restarting every frame.
        if (pinkyManager != null)
        {
            float posY = pinkyManager.transform.localPosition.y - 1236f;
            if (posY < 0)
                posY = 0;

            float minPos = posY / maxPos.y;

            posY = pinkyManager.transform.localPosition.y + 100f;

            float maxPosY = posY / maxPos.y;

            if (curPos < minPos || curPos > maxPosY)
            {
                if (!pinkyShow)
                {
                    pinkyShow = true;
                    pinky.transform.DOKill();
                    pinky.transform.DOLocalMoveX(270f, 0.3f).SetEase(Ease.OutBack);
                }
            }
            else
            {
                if (pinkyShow)
                {
                    pinkyShow = false;
                    pinky.transform.DOKill();
                    pinky.transform.DOLocalMoveX(370f, 0.3f).SetEase(Ease.InBack);
                }
            }
        }
    }
    #endregion

    #region EVENT_BUTTON                //이벤트 버튼
    /// <summary>
    /// RemoveAllListeners before AddListener keeps repeated init calls from stacking OnEvent
    /// handlers; mapChange is reset here so the button works after a rebuild.
    /// </summary>
    public void initEventButton()
    {
        mapChange = false;

        worldPause.btnEvent.gameObject.SetActive(true);
        worldPause.txtEventRemainTime.enabled = false;
        worldPause.btnEvent.onClick.RemoveAllListeners();
        worldPause.btnEvent.onClick.AddListener(OnEvent);
    }

    //이벤트 버튼 선택
    private void OnEvent()
    {
        // OnEvent is blocked during the cloud transition and after one press, so the server stage
        // request is sent only once; a failed change lets the button work again.
        if (fadeInCloud) return;            //구름이 지나갈 때는 넘김

        if (mapChange) return;              //맵 체인지 상태는 넘김

        // Set before the cloud tween starts, so presses during the one-second close are rejected
        // too.
        mapChange = true;

        SoundManager.it.PlaySFX("sfx_bonus_world_icon");

        // The server request happens in the tween's OnComplete, once the clouds cover the map.
        MoveCloudToCenter();
    }

    //내 스테이지를 읽어옴
    private void GetMyStage()
    {
        // Requests stage data from 0 up to DataManager's NumOfStage count; the answer arrives in
        // OnCompleteChangeMap.
        Server.Instance.lineStage_all(OnCompleteChangeMap, 0, DataManager.it.NumOfStage(), false);
    }

    //서버에서 연결이 되었을 때
    private void OnCompleteChangeMap(bool isSuccess)
    {
        // On success the game leaves event mode: the current stage from the server becomes both
        // the previous and the selected stage, its episode is computed, and the loading scene is
        // told to open TreeMap next.
        if (isSuccess)
        {
            GameState.mode = GameModeType.SCENARIO;

            float tempBeforeStage = 1;
            // A value such as "12" gives 12. TryParse sets the output to 0 when the text cannot be
            // parsed, and the int cast truncates any fraction.
            float.TryParse(ServerModel.Instance.stage_info.current_stage, out tempBeforeStage);
            GameState.beforeStage = (int)tempBeforeStage;
            GameState.selectStage = (int)tempBeforeStage;
            GameState.firstClear = false;
            GameState.currentEpisode = DataManager.CheckEpisode(GameState.selectStage);
            SoundManager.it.StopBGM();
            GameState.nextSceneName = "TreeMap";
            Application.LoadLevel("GameLoading");
        }
        else
        {
            // On failure the covering clouds are stopped and hidden instead of animated back out,
            // and the event map stays as it is.
            SYTARADebug.Log("map change failed!!![event -> normal]");
            cloudTop.transform.DOKill();
            cloudBottom.transform.DOKill();
            cloudTop.SetActive(false);
            cloudBottom.SetActive(false);
            mapChange = false;
        }
    }
    #endregion

    #region TREEMAP_FUNCTION            //트리맵 처리
    //트리맵 초기화
    private void initTreeMap()
    {
        createTreeMap();    //트리맵 생성
    }

    //트리맵 생성
    private void createTreeMap()
    {
        // Both roots start at the world origin on the panel's layer and are parented to panel only
        // after all children are built. The item factories parent to _treeObject, so it must exist
        // before createMapObject sets up the pools.
        _treeObject = new GameObject();
        _treeObject.name = "treeObject";
        _treeObject.transform.position = Vector3.zero;
        _treeObject.layer = panel.layer;

        _buildObject = new GameObject();
        _buildObject.name = "buildObject";
        _buildObject.transform.position = Vector3.zero;
        _buildObject.layer = panel.layer;

        createMapObject();                              //맵 오브젝트까지 같이 초기화

        // Chapters come from whole groups of CHAPTER_STAGE_COUNT event stages: 45 stages give 3
        // chapters, and 50 stages also give 3, leaving the last 5 without a chapter. Only the
        // final chapter is flagged lastChapter.
        int max = testMaxStageNum;                      //에피소드 숫자
        max = DataManager.it.NumOfEventStage();
        int numOfChapter = max / CHAPTER_STAGE_COUNT;
        for (int i = 0; i < numOfChapter; i++)          //각 에피소드 별로 실행 
        {
            createChapter(i, (i + 1 == numOfChapter));  //각 에피소드 생성
        }

        // The order of these calls matters. CreateInfoItem needs the hurdle list that the chapters
        // fill, createPinky must place pinky before initCamPos reads its position, and setMaxPos
        // must run before initCamPos divides by maxPos.y.
        CreateInfoItem();

        setMaxPos();                                    //맥스 포지션
        _treeObject.transform.SetParent(panel.transform);   //나무오브젝트의 부모를 패널로 설정
        _buildObject.transform.SetParent(panel.transform);  //빌드오븝젝트의 부모 - 패널로 설정
        createPinky(_treeObject);                       //핑키 생성
        initCamPos();                                   //캠 포지션
        // createCloud starts the reveal that ends in treeMapOpen.
        createCloud();                                  //구름 생성
    }

    #region MAP_FUNCTION                //맵 생성 / 처리
    //맵오브젝트까지 생성
    private void createMapObject()
    {
        GameObject tempParent = new GameObject();       //맵 오브젝트를 생성할 임시 부모
        tempParent.name = "createMapObject";
        tempParent.SetActive(false);

        float max = testMaxStageNum;                    //최대 스테이지 수
        max = DataManager.it.NumOfEventStage();

        int episodecount = Mathf.CeilToInt(max / (CHAPTER_COUNT * CHAPTER_STAGE_COUNT));        //에피소드 숫자
        // treemapGapX is the x of every chapter background and of the info item; treemapGapY is
        // added to each chapter background's y and subtracted again in the visibility tests in
        // checkBGVisible.
        treemapGapX = 320f;
        treemapGapY = 862f;                             //에피소드 기본 갭

        string prefabPath = "Common_Asset/Prefab/World/";

        //스테이지 아이템 생성
        int size = 20;
        // Each pool gets an initial size, a prefab path and a factory. The factories below load
        // the prefab through AssetManager, park the object under _treeObject at HIDE_POS and name
        // it *_not_use until checkBGVisible renames it on Pop.
        stageItemPool = new ObjectPool<StageItem>(size, prefabPath + "stage_item", CreateStageItemObject);

        //장애물 생성
        size = 2;
        hurdleItemPool = new ObjectPool<HurdleItem>(size, prefabPath + "event_box_hurdle_item", CreateHurdleItemObject);

        //장애물 배경 생성
        size = 2;
        hurdleBgPool = new ObjectPool<HurdleBG>(size, prefabPath + "hurdle_bg", CreateHurdleBgObject);

        //구름 생성
        size = 2;
        cloudPool = new ObjectPool<CloudItem>(size, prefabPath + "world_cloud", CreateCloudItemObject);

        //프로필 아이템 생성
        size = 20;
        profilePool = new ObjectPool<ProfileItem>(size, prefabPath + "world_profile_item", CreateProfileItemObject);
    }

    //스테이지 아이템을 생성한다
    private StageItem CreateStageItemObject(string path)
    {
        // Precondition: the prefab must load and carry a StageItem; the hurdle, hurdle background,
        // cloud and profile factories below follow the same pattern with their own component.
        StageItem go = AssetManager.it.GetGameObject(path).GetComponent<StageItem>();
        go.name = "stage_item_not_use";
        go.transform.localPosition = GameState.HIDE_POS;
        go.transform.SetParent(_treeObject.transform);
        return go;
    }

    //장애물 아이템을 생성한다
    private HurdleItem CreateHurdleItemObject(string path)
    {
        HurdleItem go = AssetManager.it.GetGameObject(path).GetComponent<HurdleItem>();
        go.name = "hurdle_item_not_use";
        go.transform.localPosition = GameState.HIDE_POS;
        go.transform.SetParent(_treeObject.transform);
        return go;
    }

    //장애물 배경을 생성한다
    private HurdleBG CreateHurdleBgObject(string path)
    {
        HurdleBG go = AssetManager.it.GetGameObject(path).GetComponent<HurdleBG>();
        go.name = "hurdle_bg_not_use";
        go.transform.localPosition = GameState.HIDE_POS;
        go.transform.SetParent(_treeObject.transform);
        return go;
    }

    //구름 아이템을 생성한다
    private CloudItem CreateCloudItemObject(string path)
    {
        CloudItem go = AssetManager.it.GetGameObject(path).GetComponent<CloudItem>();
        go.name = "cloud_not_use";
        go.transform.localPosition = GameState.HIDE_POS;
        go.transform.SetParent(_treeObject.transform);
        return go;
    }

    //프로필 아이템을 생성한다.
    private ProfileItem CreateProfileItemObject(string path)
    {
        ProfileItem go = AssetManager.it.GetGameObject(path).GetComponent<ProfileItem>();
        go.name = "profile_not_use";
        go.transform.localPosition = GameState.HIDE_POS;
        go.transform.SetParent(_treeObject.transform);
        return go;
    }

	//챕터를 생성
    private void createChapter(int chapterNum, bool lastChapter = false)
    {
        // The background, stage items and three map-object records come first. Odd chapter numbers
        // (1, 3, ...) close an episode of CHAPTER_COUNT chapters and get an episode hurdle with
        // its own background; even chapter numbers get a chapter hurdle.
        createBG(_treeObject, chapterNum, lastChapter); //배경 생성

        //마지막 단원일 때 아이템 생성 -> 장애물 아이템 생성
        if ((chapterNum + 1) % CHAPTER_COUNT == 0)
        {
            createEpisodeHurdleItem(_treeObject, chapterNum, lastChapter);      //에피소드 별 장애물 아이템 생성    
        }
        else
        {
            createChapterHurdleItem(_treeObject, chapterNum, lastChapter);      //챕터 별 장애물 아이템 생성
        }
    }

    //배경 생성
    private void createBG(GameObject episodeObject, int chapterNum, bool lastChapter = false)
    {
        // Stage item records are added here, before the chapter's background record, rather than
        // in createChapter.
        createStageItem(episodeObject, chapterNum);                 //스테이지 아이템 생성
        ObjectInfo objectInfo;
        StringBuilder objectName;

        int bgNum = chapterNum + 1;
        // index stays 0, so each background's bgNum is 0; checkBGVisible therefore loads
        // event_bg_middle_0 for every chapter, and all chapters share one cached sprite.
        int index = 0;
        GameObject layerObj = null;
        // Backgrounds are real GameObjects with an empty SpriteRenderer, created up front; only
        // the sprite is loaded and cleared as the chapter scrolls in and out.
        layerObj = new GameObject();                            //새로운 게임오브젝트 생성
        layerObj.layer = episodeObject.layer;                   //부모로 받아온 에피소드 레이어 설정
        layerObj.AddComponent<GameObjectInfo>();                //게임오브젝트 정보 컴포넌트 추가
        GameObjectInfo layerObjInfo = layerObj.GetComponent<GameObjectInfo>();

        layerObjInfo.AddComponent<SpriteRenderer>();
        objectName = new StringBuilder();
        objectName.AppendFormat("chapter_{0}", chapterNum);       //레이어 오브젝트 이름 설정 (챕터 넘버로)
        layerObjInfo.name = objectName.ToString();
        layerObjInfo.type = GameObjectInfo.ObjectType.Background;
        layerObjInfo.index = chapterNum;                          //챕터 숫자 추가
        layerObjInfo.bgNum = index;
        // y = chapterNum*1136 + 383*(chapterNum/2) + 862, which places chapter 0 at 862, chapter 1
        // at 1998, chapter 2 at 3517 and chapter 3 at 4653.
        layerObjInfo.position = new Vector2(treemapGapX, chapterNum * 1136 + EPISODE_GAP * (chapterNum / CHAPTER_COUNT) + treemapGapY);       //포지션 추가
        layerObjInfo.transform.SetParent(episodeObject.transform);          //에피소드 오브젝트 부모로
        layerObjInfo.transform.position = layerObjInfo.position;            //포지션 추가
        layerObjInfo.spriteRenderer = layerObjInfo.GetComponent<SpriteRenderer>();    //스프라이트 렌더러 추가
        layerObjInfo.spriteRenderer.sortingOrder = sortingOrderCount;             //소팅오더 설정
        layerObjInfo.spriteRenderer.sprite = null;                                //스프라이트 초기화
        sortingOrderCount--;
        bgListObjectInfo.Add(layerObjInfo);                                 //배경 리스트에 레이어 추가

        float x = 2;
        if (treemapGapX > 0)
            x = 3;

        //맵 오브젝트를 챕터 별로 관리
        for (int j = 0; j < 3; j++)
        {
            // Map objects exist here only as records; checkBGVisible loads and destroys their
            // prefabs. Each keeps bgNum 0 and index j, which select the prefab
            // bg_event_0_{j}_prefab, and adds the chapter offset to its local y: j=1 in chapter 2
            // lands at 536+2272+383 = 3191.
            objectInfo = new ObjectInfo();
            objectInfo.bgNum = 0;
            objectInfo.index = j;
            objectInfo.position = new Vector2(objectLocalPosition[j, 0], objectLocalPosition[j, 1] + chapterNum * 1136 + EPISODE_GAP * (chapterNum / CHAPTER_COUNT));
            objectName = new StringBuilder();
            objectName.AppendFormat("obj_{0}", bgObjectCount);            //오브젝트 이름 설정
            objectInfo.name = objectName.ToString();
            bgObjectCount++;                                              //背景オブジェクトカウント増える
            mapObjectListObjectInfo.Add(objectInfo);                      //背景オブジェクトリストに追加
        }
    }

    //보상 계산
	public static int GetItemElement(string ids, int index)
	{
		// Splits a colon-separated triple and returns the part at index as an int, so "3:10:2"
		// with index 1 gives 10. Null, empty or not exactly three parts give -1; a non-numeric
		// part or an index outside 0-2 throws.
		if (string.IsNullOrEmpty(ids)==false)	
		{
			string[] itemList = ids.Split(':');
			if(itemList.Length==3)
				return int.Parse(itemList[index]);
		}
		return -1;
	}

    //스테이지 아이템을 생성
    private void createStageItem(GameObject episodeObject, int chapterNum)
    {
        //15개씩 한 챕터로 묶인다. (챕터 계산)
        int count = chapterNum * CHAPTER_STAGE_COUNT;

        // Walks the chapter's stages from last to first, so each chapter's records are stored in
        // descending order (15..1, then 30..16); row i of chapter c is stage c*15+i+1.
        for (int i = CHAPTER_STAGE_COUNT - 1; i >= 0; i--)
        {
            int stageNum = count + i + 1;
            ObjectInfo objectInfo = new ObjectInfo();
            StringBuilder objectName = new StringBuilder();
            objectName.AppendFormat("stage_{0}", stageNum);       //오브젝트 이름 설정 (스테이지 넘버로)
            objectInfo.name = objectName.ToString();

            GameUserData userData = GameUserData.it;
            // This local shadows the lastStageNum property; the end of the loop uses this. to
            // reach the property.
            int lastStageNum = userData.eventLastStage - EVENT_STAGE_START_NUM;
            UserStage eventData = userData.GetUserStageDataAt(stageNum, true);
            // Stars come from the user's event stage record; a stage without a record shows 0.
            int stage_star = 0;
            if (eventData != null)
            {//user_stage_info
                stage_star = eventData.numStar;
            }
            // With eventLastStage 100007, stage 7 gets 2 (current), stages 1-6 get 1 (cleared),
            // and stages 8 and above get 0 (locked).
            int index = 0;
            if (lastStageNum == stageNum)
            {
                index = 2;  //	현재 도전 스테이지, 초기화면 출력
            }
            else if (lastStageNum < stageNum)
            {
                index = 0;  //	도전 못하는 스테이지, 출력 X
            }
            else if (lastStageNum  > stageNum)
            {
                index = 1;  //클리어한 스테이지, 출력 O
            }
            objectInfo.type = ObjectInfo.ObjectType.StageItem;
            objectInfo.index = index; //(0, 1, 2) 0은 불가능 1은 클리어 2는 현재 도전
            objectInfo.sizeDelta = new Vector2(86, 72);      //오브젝트 사이즈 설정
            objectInfo.stageNum = stageNum;   //스테이지 넘버 설정
            objectInfo.starNum = stage_star;
            objectInfo.show = false;
            // Stage 17 (chapter 1, i = 1) sits at 152, 317+1136+0 = 1453.
            objectInfo.position = new Vector2(stageLocalPosition[i, 0], stageLocalPosition[i, 1] + chapterNum * 1136 + EPISODE_GAP * (chapterNum / CHAPTER_COUNT));
            // A profile record is added only when friends are on this stage. It shares the stage's
            // position and is keyed by stageNum for the lookups in checkBGVisible.
            List<string> ids = StageRankingManager.it.GetFriendIdsAtStage(stageNum, true, false);
            if(ids.Count > 0)
            {
                //프로필 아이템을 추가한다.
                ObjectInfo profileInfo = new ObjectInfo();
                profileInfo.type = ObjectInfo.ObjectType.ProfileItem;
                profileInfo.stageNum = stageNum;
                profileInfo.show = false;
                profileInfo.position = objectInfo.position;
                profileInfo.ids = ids;
                profileItemListObjectInfo.Add(profileInfo);
            }

            stageItemListObjectInfo.Add(objectInfo);                                //ステージオブジェクトリストに追加
            // After all chapters this equals the highest stage created, numOfChapter*15.
            if (stageNum > this.lastStageNum)
                this.lastStageNum = stageNum;                            //최대 스테이지 넘버
        }
    }

    //인포 아이템 생성
    private void CreateInfoItem()
    {
        // Places one event_hurdle_item 130 above the last hurdle record, which belongs to the
        // final chapter, at x treemapGapX. Nothing is placed when the load returns null or no
        // chapter was built.
        GameObject instance = AssetManager.it.GetGameObject("Common_Asset/Prefab/World/event_hurdle_item");

        if (instance != null && hurdleItemListObjectInfo.Count > 0)
        {
            ObjectInfo hurldeObjectInfo = hurdleItemListObjectInfo[hurdleItemListObjectInfo.Count - 1];
            instance.transform.SetParent(_treeObject.transform);
            instance.transform.localScale = Vector3.one;
            instance.transform.localPosition = new Vector2(treemapGapX, hurldeObjectInfo.position.y + 130);
            EventHurdleItem eventHurdleItem = instance.GetComponent<EventHurdleItem>();
            if (eventHurdleItem != null)
            {
                eventHurdleItem.Init();
                eventHurdleItem.SetEventData(string.Empty);
            }
        }
    }

    //챕터 별 장애물 아이템 생성 
    private void createChapterHurdleItem(GameObject episodeObject, int chapterNum, bool lastEpisode = false)
    {
        //챕터 계산
        int hurdleNum = chapterNum + 1;

        //진화 상태
        ObjectInfo objectInfo = new ObjectInfo();
        StringBuilder objectName = new StringBuilder();
        objectName.AppendFormat("hurdle_{0}", hurdleNum);              //오브젝트 이름 설정 (장애물 넘버로)
        objectInfo.name = objectName.ToString();
        objectInfo.type = ObjectInfo.ObjectType.HurdleItem;

        GameUserData userData = GameUserData.it;
        int max = DataManager.it.NumOfEventStage();                     //전체 스테이지 넘버
        int lastStageNum = userData.eventLastStage - EVENT_STAGE_START_NUM;

        // The hurdle switches to index 1 once the user's last event stage passes the chapter's
        // final stage; for chapter 0 that is stage 16 or later, since 16 > 15.
        if (lastStageNum > (chapterNum + 1) * CHAPTER_STAGE_COUNT) //데이터의 마지막 클리어 스테이지
        {                                                       //현재 에피소드보다 작을 경우 비활성화
            objectInfo.index = 1;    //스테이지 처리
        }
        else
        {
            objectInfo.index = 0;    //스테이지 처리
        }

        objectInfo.hurdleNum = hurdleNum;
        // It sits 50 above the top of its chapter: chapter 0 at 1186, chapter 2 at 3408+383+50 =
        // 3841.
        objectInfo.position = new Vector2(288, (chapterNum + 1) * 1136 + EPISODE_GAP * (chapterNum / CHAPTER_COUNT) + 50);

        hurdleItemListObjectInfo.Add(objectInfo);                      //장애물 오브젝트 리스트에 추가
    }

    //에피소드 별 장애물 아이템 생성
    private void createEpisodeHurdleItem(GameObject episodeObject, int chapterNum, bool lastEpisode = false)
    {
        //장애물 배경
        ObjectInfo objectInfo = new ObjectInfo();
        // The episode hurdle background stores chapterNum in index, which GetHurdleBgObjectInfoAt
        // matches, and takes the next sorting order.
        objectInfo.name = "bg_hurdle";
        objectInfo.index = chapterNum;
        objectInfo.position = new Vector2(treemapGapX, (chapterNum + 1) * 1136 + EPISODE_GAP * (chapterNum / CHAPTER_COUNT) + chapterGapY);
        objectInfo.sortingOrder = sortingOrderCount;           //소팅오더 넘버
        sortingOrderCount--;
        hurdleBgListObjectInfo.Add(objectInfo);                //장애물 배경 리스트 오브젝트에 추가

        //챕터 계산
        int hurdleNum = chapterNum + 1;

        //장애물 생성
        objectInfo = new ObjectInfo();
        StringBuilder objectName = new StringBuilder();
        objectName.AppendFormat("hurdle_{0}", hurdleNum);              //오브젝트 이름 설정 (장애물 넘버로)
        objectInfo.name = objectName.ToString();
        objectInfo.type = ObjectInfo.ObjectType.HurdleItem;
        objectInfo.index = 0;
        objectInfo.hurdleNum = hurdleNum;
        // Placed in the episode gap above the chapter: for chapter 1 at 2272 + 383*0.5 - 30 =
        // 2433.5. When this episode is already behind the current one, it sits 110 higher, at
        // 2543.5.
        objectInfo.position = new Vector2(320, (chapterNum + 1) * 1136 + EPISODE_GAP * (chapterNum / CHAPTER_COUNT) + (EPISODE_GAP * 0.5f - 30));

        //해당 넘버가 끝났을 때 위치의 수정
        if (hurdleNum < GameState.currentEpisode)
        {
            objectInfo.position = new Vector2(320, (chapterNum + 1) * 1136 + EPISODE_GAP * (chapterNum / CHAPTER_COUNT) + (EPISODE_GAP * 0.5f + 80));
        }
        hurdleItemListObjectInfo.Add(objectInfo);                      //장애물 오브젝트 리스트에 추가
    }
    #endregion

    //맥스 포지션 설정
    public void setMaxPos()
    {
        // Limits the scroll height to the content the user has reached. It uses the current
        // chapter and episode of the whole event stage set and those of the last reached stage,
        // clamped to 1..max. Whichever branch runs, the panel's height is set to the result.
        GameUserData userData = GameUserData.it;

        int max = testMaxStageNum;                                  //最大ステージ数
        max = DataManager.it.NumOfEventStage();

        int currentChapter = userData.GetCurrentChapter(max);           //現在チャプター
        int currentEpisode = userData.GetCurrentEpisode(max);           //현재 에피소드 넘버

        int chapterEndPos = currentChapter % CHAPTER_COUNT;             //챕터 처리

        int lastStageNum = Mathf.Clamp(userData.eventLastStage - EVENT_STAGE_START_NUM, 1, max);          //最後クリアステージ番号
        int chapterNum = userData.GetCurrentChapter(lastStageNum);
        int episodeNum = userData.GetCurrentEpisode(lastStageNum);  //최근 깬 에피소드 넘버

        if (episodeNum < currentEpisode)    //클리어한 에피소드 넘버가 현재 넘버보다 작을 때 최대 높이를 에피소드 넘버로 계산
        {
            // For episodeNum 1: 1*2*1136 + 383*2 - 1136 = 1902; the last branch uses the same
            // formula.
            maxPos = new Vector2(0, episodeNum * CHAPTER_COUNT * 1136 + EPISODE_GAP * (episodeNum + 1) - 1136);
        }
        else if (episodeNum >= currentEpisode)
        {
            if (chapterNum % CHAPTER_COUNT == 0)
            {   //현재 에피소드 숫자 + 1 * 화면보다 높을 때
                // For chapterNum 2: 2272 + 383*(1+1) - 1136 = 1902, the top of the episode that
                // chapter 2 starts.
                maxPos = new Vector2(0, chapterNum * 1136 + EPISODE_GAP * (chapterNum / CHAPTER_COUNT + 1) - 1136);
            }
            else if (chapterEndPos > 0)
            {
                // Uses 568 (half of 1136) instead of a full 1136: currentChapter 3 gives 3408 +
                // 383 - 568 = 3223.
                maxPos = new Vector2(0, currentChapter * 1136 + EPISODE_GAP * (currentChapter / CHAPTER_COUNT) - 568f);
            }
            else
            {
                maxPos = new Vector2(0, episodeNum * CHAPTER_COUNT * 1136 + EPISODE_GAP * (episodeNum + 1) - 1136);
            }
        }

        panel.GetComponent<RectTransform>().sizeDelta = new Vector2(0, maxPos.y);
    }

    //장애물 설정
    public void setHurdleItem(HurdleItem.HurdleType type, int hurdleNum, GameObject hurdleItem)
    {
        // Only the EventHurdleItem on the object is used: it is re-initialized with empty event
        // data, as in CreateInfoItem, and type and hurdleNum do not change the outcome.
        EventHurdleItem eventHurdleItem = hurdleItem.gameObject.GetComponent<EventHurdleItem>();
        if (eventHurdleItem != null)
        {
            eventHurdleItem.Init();
            eventHurdleItem.SetEventData(string.Empty);
        }
    }

    //핑키 생성
    private void createPinky(GameObject obj)
    {
        GameUserData userData = GameUserData.it;

        int max = testMaxStageNum;                                  //最大ステージ数
        max = DataManager.it.NumOfEventStage();

        // Pinky starts at the user's last reached event stage, clamped to 1..max, so a value at or
        // below 0 becomes stage 1.
        int lastStageNum = Mathf.Clamp(userData.eventLastStage - EVENT_STAGE_START_NUM, 1, max);          //最後クリアステージ番号
        pinkyManager.init(lastStageNum, obj);
    }

    //캠 포지션 초기화
    public void initCamPos()
    {
        // Decides whether pinky walks to the selected stage, then scrolls so that checkBGVisible's
        // pos sits 568 below the focus y.
        int targetStage = Mathf.Clamp(GameState.selectStage, 1, lastStageNum);

        // When everything is cleared and this is not a first clear, pinky stays put. Otherwise
        // checkMovePosition decides, and its result also starts Update's follow-scroll through
        // pinkyMove.
        if (pinkyManager.allClear && !GameState.firstClear)     //전체 클리어의 상태일 때는 이동하지 않는다
            savePinkyMove = false;
        else
            savePinkyMove = pinkyManager.checkMovePosition(targetStage, false, 0);    //選択したステージまでピンキー移動

        pinkyMove = savePinkyMove;

        float posY = pinkyManager.transform.localPosition.y - 568;      //ピンキー位置

        // A pending GameState.nextStage overrides the focus with that stage's y and is reset to 0,
        // so it applies only once.
        if (GameState.nextStage != 0)
        {
            posY = getNextStagePosY(GameState.nextStage) - 568;     //다음 스테이지 위치의 Y값
            GameState.nextStage = 0;
        }

        // Focus 2568 with maxPos.y 4000 gives 2000/4000 = 0.5; values beyond the panel clamp to 0
        // or 1.
        float posClampY = Mathf.Clamp(posY / maxPos.y, 0, 1);                           //ピンキー位置によるスクロールビュー高さの計算

        scrollView.verticalNormalizedPosition = posClampY;              //スクロールビューの高さ反映
    }

    //다음 스테이지 위치 Y값 반환
    public float getNextStagePosY(int targetStageNum)
    {
        // Linear search for the first record with that stage number. It returns 0 when none
        // matches, which initCamPos turns into -568 and then clamps to the bottom.
        for (int i = 0; i < stageItemListObjectInfo.Count; i++)
        {
            ObjectInfo objectInfo = stageItemListObjectInfo[i];
            if (objectInfo != null)
            {
                if (objectInfo.stageNum == targetStageNum)
                {
                    return objectInfo.position.y;
                }
            }
        }
        return 0;
    }

    //구름이 가운데로 옴
    public void MoveCloudToCenter()
    {
        // Brings both clouds back to the covering positions createCloud starts them at, fading to
        // full opacity over one second; the server is asked for stage data only when the bottom
        // tween completes.
        cloudTop.SetActive(true);
        cloudTop.transform.DOKill();
        cloudTop.transform.GetComponent<SpriteRenderer>().DOFade(1f, 1f);
        cloudTop.transform.DOMove(new Vector2(719, 945), 1f);

        cloudBottom.SetActive(true);
        cloudBottom.transform.DOKill();
        cloudBottom.transform.GetComponent<SpriteRenderer>().DOFade(1f, 1f);
        cloudBottom.transform.DOMove(new Vector2(-58, 170), 1f)
            .OnComplete(() =>
            {
                GetMyStage();
            });
    }

    //구름이 사라지는 처리
    public void MoveCloudToSide()
    {
        // Pulls the clouds apart over one second while fading them to 30% opacity; treeMapOpen
        // runs when the bottom fade completes. DOKill first stops any move still running on the
        // cloud transforms.
        cloudTop.transform.DOKill();
        cloudTop.transform.DOMove(new Vector2(1218, 1426), 1f);
        cloudTop.transform.GetComponent<SpriteRenderer>().DOFade(0.3f, 1f);

        cloudBottom.transform.DOKill();
        cloudBottom.transform.DOMove(new Vector2(-570, -351), 1f);
        cloudBottom.transform.GetComponent<SpriteRenderer>().DOFade(0.3f, 1f)
        .OnComplete(() =>
        {
            treeMapOpen();
        });
    }

    //구름 생성하는 부분
    void createCloud()
    {
        // fadeInCloud blocks OnEvent until treeMapOpen clears it. Clouds from an earlier init are
        // destroyed before new ones are loaded, so a rebuild keeps a single pair.
        fadeInCloud = true;

        if (cloudTop != null)
        {
            Destroy(cloudTop);
        }

        if (cloudBottom != null)
        {
            Destroy(cloudBottom);
        }

        StringBuilder tempBuilder = new StringBuilder();
        tempBuilder.Append("Common_Asset/Prefab/World/world_cloud_top");
        cloudTop = AssetManager.it.GetGameObject(tempBuilder.ToString());
        cloudTop.name = "cloudTop";
        cloudTop.transform.SetParent(transform);
        tempBuilder = new StringBuilder();
        tempBuilder.Append("Common_Asset/Prefab/World/world_cloud_bottom");
        cloudBottom = AssetManager.it.GetGameObject(tempBuilder.ToString());
        cloudBottom.name = "cloudBottom";
        cloudBottom.transform.SetParent(transform);

        //화면을 가린 상태로 초기화
        cloudTop.transform.GetComponent<SpriteRenderer>().color = new Color(cloudTop.transform.GetComponent<SpriteRenderer>().color.r
            , cloudTop.transform.GetComponent<SpriteRenderer>().color.g, cloudTop.transform.GetComponent<SpriteRenderer>().color.b, 1.0f);
        // Both clouds start fully opaque at the same positions MoveCloudToCenter moves them to, so
        // the map stays covered from the first frame until MoveCloudToSide opens it.
        cloudTop.transform.position = new Vector2(719, 945);

        cloudBottom.transform.GetComponent<SpriteRenderer>().color = new Color(cloudBottom.transform.GetComponent<SpriteRenderer>().color.r
            , cloudBottom.transform.GetComponent<SpriteRenderer>().color.g, cloudBottom.transform.GetComponent<SpriteRenderer>().color.b, 1.0f);
        cloudBottom.transform.position = new Vector2(-58, 170);
        MoveCloudToSide();
    }

    //트리맵을 켜줌
    void treeMapOpen()
    {
        // Ends the opening: the clouds are hidden after their fade, the balloon timer starts, and
        // GameState.loadComplete reports the map as ready.
        fadeInCloud = false;

        cloudTop.SetActive(false);
        cloudBottom.SetActive(false);
        StartCoroutine("Co_MentTimer");
        GameState.loadComplete = true;
    }

    //멘트 타이머 처리
    IEnumerator Co_MentTimer()
    {
        // Loops without end. The first balloon shows right away; then every 5 s one on-screen
        // profile item is picked at random, shows its balloon and is moved to the end of its
        // parent's children. With none on screen, that turn is skipped.
        while (true)
        {
            if (showprofileItemList.Count > 0)
            {
                int rand = UnityEngine.Random.Range(0, showprofileItemList.Count);
                showprofileItemList[rand].ShowBalloon();
                showprofileItemList[rand].transform.SetAsLastSibling();
            }
            yield return new WaitForSeconds(5.0f);
        }
    }
    #endregion

    private void Update()
	{

        // While pinky walks, the scroll follows it with the same y-568 rule as initCamPos: pinky
        // at 2000 with maxPos.y 4000 gives 1432/4000 = 0.358.
        if (pinkyMove)
        {
            if (pinkyManager != null)
            {
                float posY = pinkyManager.transform.localPosition.y - 568;
                float posClampY = Mathf.Clamp(posY / maxPos.y, 0, 1);
                scrollView.GetComponent<ScrollRect>().verticalNormalizedPosition = posClampY;
            }
        }

        // Visibility runs every frame, after any follow-scroll, so objects are popped for the
        // position just set.
        checkBGVisible();               //背景表示確認
        
        //터치가 끝났을 때의 값 
        if (Input.GetMouseButtonDown(0))
        {
            // A press records the scroll value. A release at a different value counts as a drag
            // and closes every shown profile balloon; a tap leaves them open.
            startTouchPos = scrollView.verticalNormalizedPosition;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (startTouchPos != scrollView.verticalNormalizedPosition)
            {
                SYTARADebug.Log("열려있는 프로필 아이템 있으면 닫는다~!!!!!");
                //열려있는 프로필 아이템 닫음
                for (int i = 0; i < showprofileItemList.Count; i++)
                {
                    showprofileItemList[i].Hide();
                }
            }
        }
    }

    #region SHOW_BACKGROUND             //백그라운드 보이는 것
    /// <summary>
    /// Converts the normalized scroll value into pos, the bottom of the view in layout units, then
    /// shows each kind of record inside a window around pos and hides those outside it. Backgrounds
    /// and hurdle backgrounds test y-862 against pos-1236..pos+1136, map objects test y against
    /// pos-568..pos+1136, hurdle, stage and profile items use pos..pos+1136, and clouds use
    /// pos-1236..pos+2272.
    /// </summary>
    public void checkBGVisible()
    {
		// Normalized 0.25 with maxPos.y 8000 gives pos 2000.
		float pos = scrollView.verticalNormalizedPosition * maxPos.y;    //スクロールビューbottom位置

        #region SHOW_CHAPTER_BG         //챕터 배경이 보이는 걸 체크
        int tempCount = 0;
        for (int i = 0; i < bgListObjectInfo.Count; i++)
        {
            if (!bgListObjectInfo[i].show)
            {
                // At pos 1000, chapter 1's background passes: its y is 1998, or 1136 after
                // subtracting 862, and 2136 >= 1136 while -236 <= 1136.
                if ((pos + 1136) >= (bgListObjectInfo[i].position.y - treemapGapY))
                {
                    if ((pos - 1236) <= (bgListObjectInfo[i].position.y - treemapGapY))
                    {//背景ビジブル
                        bgListObjectInfo[i].show = true;
                        showBgList.Add(bgListObjectInfo[i]);

                        // Loaded sprites are cached by bgNum in bgSprites, so chapters that share
                        // a bgNum load the sprite only once.
                        if (bgSprites.Count > 0)
                        {
                            //이미 불러온 같은 배경 스프라이트가 있는지 확인
                            Sprite bgSprite = GetBgSprite(bgListObjectInfo[i].bgNum.ToString());

                            if (bgSprite != null)
                            {
                                //same packのスプライトがあったら
                                bgListObjectInfo[i].spriteRenderer.sprite = bgSprite;
                            }
                            else
                            {
                                //same packのスプライトなかったら
                                StringBuilder spriteName = new StringBuilder();
                                // The sprite name is event_bg_middle_ plus bgNum. The loaded
                                // sprite is renamed to the bgNum string because the cache lookup
                                // and the cleanup below read that name back, the cleanup with
                                // int.Parse.
                                spriteName.AppendFormat("event_bg_middle_{0}", bgListObjectInfo[i].bgNum);
                                bgSprite = AssetManager.it.GetSprite(AssetManager.TYPE.WORLD, spriteName.ToString(), true, 1f, true);
                                bgSprite.name = bgListObjectInfo[i].bgNum.ToString();
                                bgListObjectInfo[i].spriteRenderer.sprite = bgSprite;
                                bgSprites.Add(bgSprite);
                            }
                        }
                        else
                        {
                            //すべてのパックの写真がなかったら
                            StringBuilder spriteName = new StringBuilder();
                            spriteName.AppendFormat("event_bg_middle_{0}", bgListObjectInfo[i].bgNum);
                            Sprite bgSprite = AssetManager.it.GetSprite(AssetManager.TYPE.WORLD, spriteName.ToString(), true, 1f, true);
                            bgSprite.name = bgListObjectInfo[i].bgNum.ToString();
                            bgListObjectInfo[i].spriteRenderer.sprite = bgSprite;
                            bgSprites.Add(bgSprite);
                        }
                    }
                }
            }
        }
        for (int i = 0; i < showBgList.Count; i++)
        {
            if ((pos + 1136) >= (showBgList[i].position.y - treemapGapY))
            {
                if ((pos - 1236) <= (showBgList[i].position.y - treemapGapY))
                {
                    continue;
                }
            }
            // Hiding clears only the sprite; the background GameObject stays in place for the next
            // time it scrolls in.
            GameObjectInfo tempInfo = GetBgObjectInfoAt(showBgList[i].index);
            if (tempInfo != null)
            {
                tempInfo.show = false;
                hideBgList.Add(showBgList[i]);
                showBgList[i].spriteRenderer.sprite = null;
                showBgList.Remove(showBgList[i]);
            }
        }
        // Drops cached sprites that no shown background uses any more, walking backwards so
        // RemoveAt does not shift entries not yet visited.
        tempCount = bgSprites.Count;
        for (int i = tempCount - 1; i >= 0; i--)
        {
            Sprite sprite = bgSprites[i];
            bool use = GetBgSpriteUse((int.Parse(sprite.name)));
            if (!use)
            {
                bgSprites.RemoveAt(i);
            }
        }

        for (int i = 0; i < hideBgList.Count; i++)
        {       //非ビジブルのリスト逃げる
            hideBgList.Remove(hideBgList[i]);
        }
        #endregion

        #region SHOW_MAPOBJECT          //맵 오브젝트
        for (int i = 0; i < mapObjectListObjectInfo.Count; i++)
        {
            if (!mapObjectListObjectInfo[i].show)
            {
                if ((pos + 1136) >= mapObjectListObjectInfo[i].position.y)
                {
                    if ((pos - 568) <= mapObjectListObjectInfo[i].position.y)
                    {
                        //背景オブジェクトビジブル
                        mapObjectListObjectInfo[i].show = true;
                        showMapObjectList.Add(mapObjectListObjectInfo[i]);

                        // Map objects are loaded afresh each time they come into view, parented to
                        // _buildObject, and given the record's name so GetMapObject can find them
                        // later.
                        int bgNum = mapObjectListObjectInfo[i].bgNum;
                        int index = mapObjectListObjectInfo[i].index;
                        StringBuilder mapName = new StringBuilder();
                        mapName.AppendFormat("{0}bg_event_{1}_{2}_prefab", ASSETBUNDLE_BUILD_PATH, bgNum, index);
                        GameObject obj = CreateMapObject(mapName.ToString());
                        if (obj != null)
                        {
                            obj.name = mapObjectListObjectInfo[i].name;
                            obj.transform.localScale = Vector3.one;
                            obj.transform.localPosition = mapObjectListObjectInfo[i].position;
                            // One LateUpdate call on the SkeletonAnimation updates the Spine mesh
                            // at once instead of waiting for the engine's own LateUpdate.
                            obj.GetComponent<SkeletonAnimation>().LateUpdate();
                            mapObjectsList.Add(obj);
                        }
                    }
                }
            }
        }
        for (int i = 0; i < showMapObjectList.Count; i++)   //非ビジブルのオブジェクト
        {
            if ((pos + 1136) >= showMapObjectList[i].position.y)
            {
                if ((pos - 568) <= showMapObjectList[i].position.y)
                {
                    continue;
                }
            }
            // Leaving map objects are destroyed, not pooled; the record is found through
            // showMapObjectList by name and its show flag is reset so it can load again.
            ObjectInfo tempInfo = GetMapObjectInfoNewAt(showMapObjectList[i].name);
            if (tempInfo != null)
            {//ビジブルから非ビジブル
                tempInfo.show = false;
                hideMapObjectList.Add(showMapObjectList[i]);

                //リストからオブジェクトを削除する
                GameObject getObj = GetMapObject(showMapObjectList[i].name);
                if (getObj != null)
                {
                    mapObjectsList.Remove(getObj);
                    Destroy(getObj);
                }

                showMapObjectList.Remove(showMapObjectList[i]);
            }
        }
        for (int i = 0; i < hideMapObjectList.Count; i++)
        {       //背景オブジェクト非ビジブルリスト逃げる
            hideMapObjectList.Remove(hideMapObjectList[i]);
        }
        #endregion

        #region SHOW_HURDLE_BG          //장애물 배경
        for (int i = 0; i < hurdleBgListObjectInfo.Count; i++)
        {
            if (!hurdleBgListObjectInfo[i].show)
            {
                if ((pos + 1136) >= (hurdleBgListObjectInfo[i].position.y - treemapGapY))
                {
                    if ((pos - 1236) <= (hurdleBgListObjectInfo[i].position.y - treemapGapY))
                    {//背景ビジブル
                        // Pooled hurdle backgrounds are popped and initialized from their record;
                        // the hide test below reads position from the shown item itself.
                        HurdleBG hurldeBg = hurdleBgPool.Pop();
                        StringBuilder objectName = new StringBuilder();
                        objectName.AppendFormat("hurdle_bg");
                        hurldeBg.name = objectName.ToString();
                        hurldeBg.init(hurdleBgListObjectInfo[i]);
                        showHurdleBgList.Add(hurldeBg);
                    }
                }
            }
        }
        for (int i = 0; i < showHurdleBgList.Count; i++)
        {
            if ((pos + 1136) >= (showHurdleBgList[i].position.y - treemapGapY))
            {
                if ((pos - 1236) <= (showHurdleBgList[i].position.y - treemapGapY))
                {
                    continue;
                }
            }
            // The record is found by index, which createEpisodeHurdleItem set to chapterNum; its
            // show flag is cleared and the item is reset before it goes back to the pool.
            ObjectInfo tempInfo = GetHurdleBgObjectInfoAt(showHurdleBgList[i].index);
            if (tempInfo != null)
            {
                tempInfo.show = false;
                hideHurdleBgList.Add(showHurdleBgList[i]);
                showHurdleBgList[i].reset();
                showHurdleBgList.Remove(showHurdleBgList[i]);
            }
        }
        for (int i = 0; i < hideHurdleBgList.Count; i++)
        {       //非ビジブルのリスト逃げる
            hurdleBgPool.Push(hideHurdleBgList[i]);
            hideHurdleBgList.Remove(hideHurdleBgList[i]);
        }
        #endregion

        #region SHOW_HURDLE_ITEM        //장애물 아이템
        for (int i = 0; i < hurdleItemListObjectInfo.Count; i++)
        {
            if (!hurdleItemListObjectInfo[i].show)
            {
                if ((pos + 1136) >= hurdleItemListObjectInfo[i].position.y)
                {
                    // Hurdle, stage and profile items use a tighter window, pos to pos+1136, with
                    // no margin below the view.
                    if ((pos) <= hurdleItemListObjectInfo[i].position.y)
                    {
                        HurdleItem hurdleItem = hurdleItemPool.Pop();
                        StringBuilder objectName = new StringBuilder();
                        objectName.AppendFormat("hurdle_{0}", hurdleItemListObjectInfo[i].hurdleNum);
                        hurdleItem.name = objectName.ToString();
                        hurdleItem.init(null, this, hurdleItemListObjectInfo[i]);
                        showHurdleItemList.Add(hurdleItem);
                    }
                }
            }
        }
        for (int i = 0; i < showHurdleItemList.Count; i++)
        {
            if ((pos + 1136) >= showHurdleItemList[i].position.y)      //Pos y : size height
            {
                if ((pos) <= showHurdleItemList[i].position.y)
                {
                    continue;
                }
            }
            // Passing index 0 makes GetHurdleObjectInfoAt a plain lookup that leaves the record's
            // index unchanged.
            ObjectInfo tempInfo = GetHurdleObjectInfoAt(showHurdleItemList[i].hurdleNum, 0);
            if (tempInfo != null)
            {
                tempInfo.show = false;
                hideHurdleItemList.Add(showHurdleItemList[i]);
                showHurdleItemList[i].reset();
                showHurdleItemList.Remove(showHurdleItemList[i]);
            }
        }
        for (int i = 0; i < hideHurdleItemList.Count; i++)
        {       //非ビジブルのリスト逃げる
            hurdleItemPool.Push(hideHurdleItemList[i]);
            hideHurdleItemList.Remove(hideHurdleItemList[i]);
        }
        #endregion

        #region SHOW_STAGE_ITEM         //스테이지 아이템
        for (int i = 0; i < stageItemListObjectInfo.Count; i++)
        {
            if (!stageItemListObjectInfo[i].show)
            {
                if ((pos + 1136) >= stageItemListObjectInfo[i].position.y)
                {
                    if ((pos) <= stageItemListObjectInfo[i].position.y)
                    {
                        // Each shown record takes a pooled StageItem, renamed stage_N and
                        // initialized with this manager and the record.
                        StageItem stageItem = stageItemPool.Pop();
                        StringBuilder objectName = new StringBuilder();
                        objectName.AppendFormat("stage_{0}", stageItemListObjectInfo[i].stageNum);
                        stageItem.name = objectName.ToString();
                        stageItem.init(null, this, stageItemListObjectInfo[i]);
                        showStageItemList.Add(stageItem);
                    }
                }
            }
        }
        for (int i = 0; i < showStageItemList.Count; i++)
        {
            if ((pos + 1136) >= showStageItemList[i].position.y)      //y位置 : サイズ高さ
            {
                if ((pos) <= showStageItemList[i].position.y)
                {
                    continue;
                }
            }
            ObjectInfo tempInfo = GetStageObjectInfoAt(showStageItemList[i].stageNum);
            if (tempInfo != null)
            {
                tempInfo.show = false;
                hideStageItemList.Add(showStageItemList[i]);
                showStageItemList[i].reset();
                showStageItemList.Remove(showStageItemList[i]);
            }
        }
        for (int i = 0; i < hideStageItemList.Count; i++)
        {       //非ビジブルのリスト逃げる
            stageItemPool.Push(hideStageItemList[i]);
            hideStageItemList.Remove(hideStageItemList[i]);
        }
        #endregion

        #region SHOW_PROFILE_ITEM       //프로필 아이템
        for (int i = 0; i < profileItemListObjectInfo.Count; i++)
        {
            if (!profileItemListObjectInfo[i].show)
            {
                if ((pos + 1136) >= profileItemListObjectInfo[i].position.y)
                {
                    if ((pos) <= profileItemListObjectInfo[i].position.y)
                    {
                        // Profile records are marked as shown here, at pop time.
                        profileItemListObjectInfo[i].show = true;
                        ProfileItem profileItem = profilePool.Pop();
                        StringBuilder objectName = new StringBuilder();
                        objectName.AppendFormat("profile_{0}", profileItemListObjectInfo[i].stageNum);
                        profileItem.name = objectName.ToString();
                        profileItem.init(profileItemListObjectInfo[i], null, this);
                        showprofileItemList.Add(profileItem);
                    }
                }
            }
        }
        for (int i = 0; i < showprofileItemList.Count; i++)
        {
            if ((pos + 1136) >= showprofileItemList[i].position.y)      //y位置 : サイズ高さ
            {
                if ((pos) <= showprofileItemList[i].position.y)
                {
                    continue;
                }
            }
            ObjectInfo tempInfo = GetProfileObjectInfoAt(showprofileItemList[i].stageNum);
            if (tempInfo != null)
            {
                tempInfo.show = false;
                hideprofileItemList.Add(showprofileItemList[i]);
                showprofileItemList[i].reset();
                showprofileItemList.Remove(showprofileItemList[i]);
            }
        }
        for (int i = 0; i < hideprofileItemList.Count; i++)
        {       //非ビジブルのリスト逃げる
            profilePool.Push(hideprofileItemList[i]);
            hideprofileItemList.Remove(hideprofileItemList[i]);
        }
        #endregion

        #region SHOW_CLOUD_ITEM         //구름 아이템
        for (int i = 0; i < cloudListObjectInfo.Count; i++)
        {
            if (!cloudListObjectInfo[i].show)
            {
                //불러올 때 이미지 2장을 추가해서 불러온다.
                if ((pos + 2272) >= cloudListObjectInfo[i].position.y)
                {
                    if ((pos - 1236) <= cloudListObjectInfo[i].position.y)
                    {
                        // Cloud records are keyed by index, which names the popped item
                        // cloud_finish_{index} and finds the record again when it leaves.
                        CloudItem cloudItem = cloudPool.Pop();
                        StringBuilder objectName = new StringBuilder();
                        objectName.AppendFormat("cloud_finish_{0}", cloudListObjectInfo[i].index);
                        cloudItem.name = objectName.ToString();
                        cloudItem.init(cloudListObjectInfo[i]);
                        showCloudList.Add(cloudItem);
                    }
                }
            }
        }

        for (int i = 0; i < showCloudList.Count; i++)
        {
            if ((pos + 2272) >= showCloudList[i].position.y)      //y 자리 확인
            {
                if ((pos - 1236) <= showCloudList[i].position.y)
                {
                    continue;
                }
            }
            ObjectInfo tempInfo = GetCloudItemObjectInfoAt(showCloudList[i].index);
            if (tempInfo != null)
            {
                tempInfo.show = false;
                hideCloudList.Add(showCloudList[i]);
                showCloudList[i].reset();
                showCloudList.Remove(showCloudList[i]);
            }
        }

        for (int i = 0; i < hideCloudList.Count; i++)
        {       //非ビジブルのリスト逃げる
            cloudPool.Push(hideCloudList[i]);
            hideCloudList.Remove(hideCloudList[i]);
        }
        #endregion
    }
    #endregion
    #region OBJECT_FUNCTION
    //장애물 정보 반환
    public ObjectInfo GetHurdleObjectInfoAt(int hurdleNum, int index = 0)
    {
        // Returns the first record with this hurdle number, or null. A non-zero index is written
        // into that record before it is returned, so callers can change a hurdle's state through
        // this lookup; hurdleNum is chapterNum+1, so it is distinct per chapter.
        for (int i = 0; i < hurdleItemListObjectInfo.Count; i++)
        {
            ObjectInfo tempInfo = hurdleItemListObjectInfo[i];
            if (tempInfo.hurdleNum == hurdleNum)
            {
                if (index != 0)         //0じゃなければインデックス変える
                {
                    tempInfo.index = index;
                    hurdleItemListObjectInfo[i] = tempInfo;
                }
                return tempInfo;
            }
        }
        return null;
    }

    //스테이지 정보 반환
    public ObjectInfo GetStageObjectInfoAt(int stageNum)
    {
        // Linear search returning the first record for stageNum, or null; checkBGVisible uses it
        // to clear the show flag when a stage item leaves the window.
        for (int i = 0; i < stageItemListObjectInfo.Count; i++)
        {
            ObjectInfo tempInfo = stageItemListObjectInfo[i];
            if (tempInfo.stageNum == stageNum)
            {
                return tempInfo;
            }
        }
        return null;
    }

    //프로필 정보 반환
    public ObjectInfo GetProfileObjectInfoAt(int stageNum)
    {
        // Returns the profile record for a stage; createStageItem adds at most one per stage.
        for (int i = 0; i < profileItemListObjectInfo.Count; i++)
        {
            ObjectInfo tempInfo = profileItemListObjectInfo[i];
            if (tempInfo.stageNum == stageNum)
            {
                return tempInfo;
            }
        }
        return null;
    }

    //장애물 배경 정보 반환
    public ObjectInfo GetHurdleBgObjectInfoAt(int index)
    {
        // Matches on index, which holds chapterNum for hurdle background records.
        for (int i = 0; i < hurdleBgListObjectInfo.Count; i++)
        {
            ObjectInfo tempInfo = hurdleBgListObjectInfo[i];
            if (tempInfo.index == index)
            {
                return tempInfo;
            }
        }
        return null;
    }

    //클라우드 오브젝트 정보 반환
    public ObjectInfo GetCloudItemObjectInfoAt(int index)
    {
        // Two lookups over the same cloud records, this one by index and the next one by name;
        // both return null when nothing matches.
        for (int i = 0; i < cloudListObjectInfo.Count; i++)
        {
            ObjectInfo tempInfo = cloudListObjectInfo[i];
            if (tempInfo.index == index)
            {
                return tempInfo;
            }
        }
        return null;
    }

    //클라우드 오브젝트 정보 반환
    public ObjectInfo GetCloudItemObjectInfoAt(string objName)
    {
        for (int i = 0; i < cloudListObjectInfo.Count; i++)
        {
            ObjectInfo tempInfo = cloudListObjectInfo[i];
            if (tempInfo.name == objName)
            {
                return tempInfo;
            }
        }
        return null;
    }

    //배경에 대한 정보 반환
    public GameObjectInfo GetBgObjectInfoAt(int index)
    {
        // Matches on index, which createBG sets to chapterNum, so each chapter has one background
        // record.
        for (int i = 0; i < bgListObjectInfo.Count; i++)
        {
            GameObjectInfo tempInfo = bgListObjectInfo[i];
            if (tempInfo.index == index)
            {
                return tempInfo;
            }
        }
        return null;
    }

    //배경에 대한 스프라이트 반환
    public Sprite GetBgSprite(string name)
    {
        // Cache lookup by sprite name; checkBGVisible names each loaded sprite with its bgNum
        // string.
        for (int i = 0; i < bgSprites.Count; i++)
        {
            Sprite bgSprite = bgSprites[i];
            if (bgSprite != null)
            {
                if (bgSprite.name == name)
                {
                    return bgSprite;
                }
            }
        }
        return null;
    }

    //배경에 대한 사용여부 반환
    public bool GetBgSpriteUse(int index)
    {
        // A bgNum counts as in use while any shown background carries it.
        for (int i = 0; i < showBgList.Count; i++)
        {
            if (showBgList[i].bgNum == index)
            {
                return true;
            }
        }
        return false;
    }

    //맵 오브젝트에 관한 정보 반환
    public ObjectInfo GetMapObjectInfoNewAt(string name)
    {
        // Searches only the shown records, since only those have a loaded object to remove.
        for (int i = 0; i < showMapObjectList.Count; i++)
        {
            ObjectInfo tempInfo = showMapObjectList[i];
            if (tempInfo.name == name)
            {
                return tempInfo;
            }
        }
        return null;
    }

    //맵 게임오브젝트의 이름으로 반환
    public GameObject GetMapObject(string name)
    {
        // Returns the first live map object with this name; names come from the obj_N counter, so
        // they are distinct within one build.
        for (int i = 0; i < mapObjectsList.Count; i++)
        {
            GameObject obj = mapObjectsList[i];
            if (obj.name == name)
            {
                return mapObjectsList[i];
            }
        }
        return null;
    }

    //맵 오브젝트 생성
    private GameObject CreateMapObject(string path)
    {
        // Loads the prefab and puts it under _buildObject at local zero; go is returned as is,
        // null included, and checkBGVisible checks it before use.
        GameObject go = AssetManager.it.GetGameObject(path);
        if (go != null)
        {
            go.transform.SetParent(_buildObject.transform);
            go.transform.localPosition = Vector3.zero;
        }
        return go;
    }
    #endregion
}
