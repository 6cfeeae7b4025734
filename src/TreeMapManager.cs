/*
 * Builds and runs a vertically scrolling stage map: chapters are stacked in a column inside a
 * ScrollRect panel, and their pieces are shown or hidden as the player scrolls. init clears the
 * item lists, creates the object pools, and fills descriptor lists (ObjectInfo and GameObjectInfo
 * entries holding positions and state). It then sizes the panel through setMaxPos, places the
 * scroll on the character and opens the map with a cloud reveal. Each Update calls checkBGVisible,
 * which converts the scroll position to pixels. Descriptors inside a band around that point get
 * pooled items, sprites or prefabs, and those outside it are reset, pushed back to their pool or
 * destroyed. A server-checked event button covers the map with clouds and loads the event map
 * scene, and a failed switch uncovers it again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using DG.Tweening;
using UnityEngine.UI;
using AldeLia;
using GameService;

/// <summary>
/// Every map piece follows the same three-list pattern: a descriptor list that lives for the whole
/// map, a show list of live objects, and a hide list that stages objects on their way back to a
/// pool.
/// </summary>
public class TreeMapManager : SYTARABehaviour
{
	private const string ASSETBUNDLE_BUILD_PATH = "AssetBundle/Prefab/World/build/";//asset bundle을 위한 변수
	private const string SPINE_PATH = "AssetBundle/Spine/World/";
	
	public Canvas mainUICanvas;	//작업용
	private GameObject _treeObject;
	private GameObject _buildObject;
	public PinkyManager pinkyManager;
	public ScrollRect scrollView;
	public GameObject panel;
	
  [SerializeField] GameObject pinkyButton;
  public  WorldPause worldPause = null;

	private GameObject pinky;
	private bool pinkyShow;
	private bool pinkyReturn;
	private float pinkyLerpTimer;
	private float pinkyCompleteTimer;
	
	public static readonly int HURDLE_STAGE_GAP = 15;
	/// <summary>
	/// Chapters per episode. The expression chapterNum / CHAPTER_COUNT (integer division) counts
	/// finished episodes, so chapters 0 and 1 get no extra gap and chapters 2 and 3 get one
	/// EPISODE_GAP.
	/// </summary>
	public static readonly int CHAPTER_COUNT = 2;
	public static readonly int CHAPTER_STAGE_COUNT = 15;
	/// <summary>
	/// Extra vertical space added once per CHAPTER_COUNT chapters, on top of the 1136 step used per
	/// chapter throughout the layout formulas.
	/// </summary>
	public static readonly int EPISODE_GAP = 383;

	public int lastStageNum
	{
		get{return _lastStageNum;}
		set{_lastStageNum = value;}
	}
	/// <summary>
	/// Highest stage number that createStageItem has built. initCamPos clamps the selected stage to
	/// it.
	/// </summary>
	private int _lastStageNum;
	public bool pinkyMove;
	public bool savePinkyMove = false;

	public bool fadeInCloud
	{
		get{return _fadeInCloud;}
		set{_fadeInCloud = value;}
	}
	private bool _fadeInCloud;
	/// <summary>
	/// Scrollable height in map units. It converts between pixel y values and
	/// ScrollRect.verticalNormalizedPosition, which is why it must be set by setMaxPos before
	/// initCamPos or checkBGVisible divide or multiply by it.
	/// </summary>
	private Vector2 _maxPos;
	public Vector2 maxPos
	{
		get{return _maxPos;}
		set{_maxPos = value;}
	}

	//intro가 있는 3x3 가로 스테이지 위치
	private int[,] stageLocalPosition = new int[,]
	{
		{221, 231 }, {152, 317 }, {170, 408 },
		{252, 463 }, {346, 492 }, {444, 520 },
		{523, 574 }, {541, 664 }, {493, 742 },
		{394, 779 }, {294, 807 }, {203, 847 },
		{153, 920 }, {176, 1012}, {245, 1075},
	};
	
	//intro가 있는 3x3 가로 스테이지 위치
	private int[,] introLocalPosition = new int[,]
	{
		{304, 140},
	};
	
	/// <summary>
	/// Three slots for background decoration objects in a chapter, one per element of the episode's
	/// bg_object_ids. The chapter offset is added to the y value.
	/// </summary>
	private int[,] objectLocalPosition = new int[,]
	{
		{270, 243}, {78, 536}, {356, 847},
	};
	
	private int testMaxStageNum = 60;	//테스트용으로 1페이지를 읽어 올 뿐이라 직접 값을 강제로 지정
	
	/// <summary>
	/// Sorting order for backgrounds and hurdle backgrounds. It starts at -2 and drops by one for
	/// each one created, so chapter 0's background uses -2, the next created one -3, and so on.
	/// bg_bottom is fixed at -1.
	/// </summary>
	private int sortingOrderCount = -2;
	/// <summary>
	/// Cache of loaded background sprites. Each sprite's name is set to its bgNum as text, so
	/// GetBgSprite can match it and the prune loop in checkBGVisible can int.Parse it.
	/// </summary>
	private List<Sprite> bgSprites = new List<Sprite>();
	/// <summary>
	/// One GameObjectInfo per chapter background plus a final extra one. These objects exist from
	/// build time with a null sprite, and only the sprite is swapped as they scroll in and out.
	/// </summary>
	private List<GameObjectInfo> bgListObjectInfo = new List<GameObjectInfo>();
	public List<GameObjectInfo> showBgList = new List<GameObjectInfo>();
	public List<GameObjectInfo> hideBgList = new List<GameObjectInfo>();
	
	/// <summary>
	/// Live decoration prefabs. Their names equal their descriptor names, so GetMapObject can find
	/// them by name when they are destroyed.
	/// </summary>
	private List<GameObject> mapObjectsList = new List<GameObject>();
	private List<ObjectInfo> mapObjectListObjectInfo = new List<ObjectInfo>();
	public List<ObjectInfo> showMapObjectList = new List<ObjectInfo>();
	public List<ObjectInfo> hideMapObjectList = new List<ObjectInfo>();
	/// <summary>
	/// Running counter that gives each decoration descriptor a unique name of the form obj_N across
	/// all chapters.
	/// </summary>
	private int bgObjectCount;
	
	/// <summary>
	/// Stage descriptors, added per chapter from its highest stage down to its lowest. They are
	/// matched to live StageItems by stageNum.
	/// </summary>
	public List<ObjectInfo> stageItemListObjectInfo = new List<ObjectInfo>();
	public List<StageItem> showStageItemList = new List<StageItem>();
	public List<StageItem> hideStageItemList = new List<StageItem>();
	
	public List<ObjectInfo> hurdleItemListObjectInfo = new List<ObjectInfo>();
	public List<HurdleItem> showHurdleItemList = new List<HurdleItem>();
	public List<HurdleItem> hideHurdleItemList = new List<HurdleItem>();
	
	private List<ObjectInfo> hurdleBgListObjectInfo = new List<ObjectInfo>();
	public List<HurdleBG> showHurdleBgList = new List<HurdleBG>();
	public List<HurdleBG> hideHurdleBgList = new List<HurdleBG>();
	
	public List<ObjectInfo> cloudListObjectInfo = new List<ObjectInfo>();
	public List<CloudItem> showCloudList = new List<CloudItem>();
	public List<CloudItem> hideCloudList = new List<CloudItem>();
	
	public List<ObjectInfo> profileItemListObjectInfo = new List<ObjectInfo>();
	public List<ProfileItem> showprofileItemList = new List<ProfileItem>();
	public List<ProfileItem> hideprofileItemList = new List<ProfileItem>();
	
	bool pinkyButtonOn = false;
	bool naviButtonOn = false;
	
	/// <summary>
	/// Set to 320 and 608 in createMapObject. createTreeMap calls that before any chapter is laid
	/// out, because every background and cloud position adds these values.
	/// </summary>
	private float treemapGapX;
	private float treemapGapY;
	private float chapterGapY;
	
	private GameObject cloudTop;
	private GameObject cloudBottom;
	
	/// <summary>
	/// Created in createMapObject. Each pool gets a prefab path and a factory that parks new items
	/// at GameState.HIDE_POS under the tree object.
	/// </summary>
	public ObjectPool<StageItem> stageItemPool;
	public ObjectPool<HurdleItem> hurdleItemPool;
	public ObjectPool<HurdleBG> hurdleBgPool;
	public ObjectPool<CloudItem> cloudPool;
	public ObjectPool<ProfileItem> profilePool;

    /// <summary>
    /// Set on the first accepted OnEvent press. It is cleared by initEventButton or by a failed map
    /// change.
    /// </summary>
    private bool mapChange;

	/// <summary>
	/// Kills any running stage tween first. Then every list is cleared, and only after that is the
	/// map rebuilt, so descriptors from an earlier build cannot mix with the new ones.
	/// </summary>
	public void init()
	{
		if(stageItemAction != null)
		{
			stageItemAction.Kill();
		}
		
		stageItemAction = null;
		
		// Registers the ResourceTopUI found in the loaded prefab as the shared static instance,
		// but only when both the object and the component exist.
		GameObject ResourceTop = AssetManager.it.GetGameObject("Common_Asset/Prefab/World/ResourceTopUI");
		if(ResourceTop != null)
		{
			ResourceTopUI Top = ResourceTop.GetComponentInChildren<ResourceTopUI>();
			if(Top != null)
			{
				ResourceTopUI.Instance = Top;
			}
		}

		fadeInCloud = false;
		GameState.loadComplete = false;

		// Hides the event button and starts its asynchronous server check. The button may appear
		// later from a callback, after the map is built.
		initEventButton();

		bgSprites.Clear();
		bgListObjectInfo.Clear();
		showBgList.Clear();
		hideBgList.Clear();
		
		mapObjectsList.Clear();
		mapObjectListObjectInfo.Clear();
		showMapObjectList.Clear();
		hideMapObjectList.Clear();
		
		stageItemListObjectInfo.Clear();
		showStageItemList.Clear();
		hideStageItemList.Clear();

		hurdleItemListObjectInfo.Clear();
		showHurdleItemList.Clear();
		hideHurdleItemList.Clear();
		
		hurdleBgListObjectInfo.Clear();
		showHurdleBgList.Clear();
		hideHurdleBgList.Clear();

		cloudListObjectInfo.Clear();
		showCloudList.Clear();
		hideCloudList.Clear();
		
		profileItemListObjectInfo.Clear();
		showprofileItemList.Clear();
		hideprofileItemList.Clear();

		// Builds the whole map and the opening cloud reveal. initPinkyButton comes next and
		// returns at once unless pinkyButtonOn is set.
		initTreeMap();
		initPinkyButton();
	}
	
	/// <summary>
	/// Creates the animation controller.
	/// </summary>
	/// <returns>The animation controller.</returns>
	/// <param name="path">캐릭터 prefab path.</param>
	private AnimationController CreateAnimationController( string path )
	{
		// Loads the prefab from Resources, instantiates it, parks it at GameState.HIDE_POS and
		// parents it to this object, then returns its AnimationController.
		GameObject obj = Instantiate(Resources.Load(path)) as GameObject;
		AnimationController ctrl = obj.GetComponent<AnimationController>();
		//HOWTO: 로딩했을때 보이지않게 처리해둠, 모델 바꿀때마다 보이지 않게 처리해줘야함..ㅠㅠ
		obj.transform.localPosition = GameState.HIDE_POS;
		obj.transform.SetParent(this.transform);
		return ctrl;
	}

	public GameObject treeObject()
	{
		return _treeObject;
	}

	private void initPinkyButton()
	{
		// Creates the floating return button at x 370, the same x that selectPinkyButton and
		// checkReturnPinkyPos slide it back to. Its click starts the return scroll.
		if (!pinkyButtonOn) return;
		
		pinkyShow = false;
		pinkyReturn = false;
		pinkyLerpTimer = 0.0f;
		pinkyCompleteTimer = 0.0f;
		
    pinky = Instantiate(pinkyButton) as GameObject;
    pinky.name = "pinky";
		pinky.transform.SetParent(mainUICanvas.transform);
		pinky.transform.localPosition = new Vector3(370.0f, 0.0f, 0.0f);
		
		pinky.GetComponent<Button>().onClick.AddListener(selectPinkyButton);	
	}
	
	private void selectPinkyButton()
	{   
		// Ignored while the character is moving or while a return scroll is already running.
		// Otherwise it arms the return mode that checkReturnPinkyPos plays out and tucks the
		// button away.
		if (pinkyMove) return;
    if (pinkyReturn) return;
		
		pinkyReturn = true;
		pinkyLerpTimer = 0.0f;
		pinkyCompleteTimer = 0.0f;
		
		// DOKill stops any slide already running on the button so that two tweens never fight over
		// its x.
		pinky.transform.DOKill();
		pinky.transform.DOLocalMoveX(370.0f, 0.3f).SetEase(Ease.OutCirc);
	}
	
	/// <summary>
	/// 피니 현재 위치로 돌아간다
	/// </summary>
	private void checkReturnPinkyPos()
	{
		if (!pinkyButtonOn) return;
		if (pinkyMove) return;
		
		// Runs one frame of the button logic. In return mode it eases the scroll toward the
		// character. Otherwise it slides the button in or out depending on whether the character
		// is in view.
		float curY = scrollView.verticalNormalizedPosition;
		
    if (pinkyReturn)
		{   
			Vector3 tempPos = pinkyManager.transform.localPosition;
			// The target is the character's y minus 568, floored at 0 and divided by maxPos.y. For
			// example, a character at y 2000 with maxPos.y 4000 gives (2000 - 568) / 4000 = 0.358.
			float targetY = tempPos.y - 568.0f;
			
			if (targetY < 0.0f) targetY = 0.0f;
			
			float normalY = targetY / maxPos.y;
			
			// The lerp factor grows by deltaTime / 0.5, so it reaches 1 after half a second.
			// Because curY is read again each frame, the scroll eases in rather than moving
			// linearly.
			pinkyLerpTimer = pinkyLerpTimer + Time.deltaTime / 0.5f;
			
			float moveY = Mathf.Lerp(curY, normalY, pinkyLerpTimer);
			scrollView.verticalNormalizedPosition = moveY;
			
			pinkyCompleteTimer = pinkyCompleteTimer + Time.deltaTime;
			
			// Return mode ends after 0.5 seconds of accumulated time, whatever the scroll reached.
			if (pinkyCompleteTimer >= 0.5f)
			{
				pinkyLerpTimer = 0.0f;
				pinkyCompleteTimer = 0.0f;
				pinkyReturn = false;
			}
		}
		else
		{
			if (pinkyManager != null)
			{
				Vector3 tempPos = pinkyManager.transform.localPosition;
				// The view counts as showing the character while the scroll lies between (y -
				// 1236) / maxY and (y + 100) / maxY. For a character at 2000 with maxY 4000 that
				// is 0.191 to 0.525, so a scroll of 0.6 slides the button in to x 270.
				float targetY = tempPos.y - 1236.0f;
				
				if (targetY < 0.0f) targetY = 0.0f;
				
				float targetStartY = targetY / maxPos.y;
				
				targetY = pinkyManager.transform.localPosition.y + 100.0f;
				float targetEndY = targetY / maxPos.y;
				
				// pinkyShow makes each slide start once per change of state rather than on every
				// frame.
				if (curY < targetStartY || curY > targetEndY)
				{
					if (!pinkyShow)
					{
						pinkyShow = true;
						
						pinky.transform.DOKill();
						pinky.transform.DOLocalMoveX(270.0f, 0.3f).SetEase(Ease.OutExpo);
					}
				}
				else
				{
					if (pinkyShow)
					{
						pinkyShow = false;
						
						pinky.transform.DOKill();
						pinky.transform.DOLocalMoveX(370.0f, 0.3f).SetEase(Ease.OutCirc);
					}
				}
			}
		}
	}
	
	//게임모드 체인지 버튼체크 초기화 
	public void initEventButton()
	{
        // Clearing mapChange here re-enables OnEvent for a fresh map.
        mapChange = false;

        //워프 모드 버튼 처리
        worldPause.btnEvent.gameObject.SetActive(false);
        worldPause.txtEventRemainTime.enabled = false;

	    // The button is shown only for a valid treasure event with data. The decision then goes
	    // through the user flag EVENT_STAGE fetched from the server.
	    if (ServerStatic.LineGameEvent.IsValid(ServerStatic.LineGameEvent.EventID.event_stage_treasure))
	    {	        
	        eventData = ServerStatic.LineGameEvent.GetEventData(ServerStatic.LineGameEvent.EventID.event_stage_treasure);
            if (eventData != null)
            {
                Server.Instance.lineUserflag((isSuccess) =>
                {
                    if (isSuccess)
                    {
                        ServerData.LineUserFlag uf = null;
                        // Linear search for the flag whose key is EVENT_STAGE. uf stays null if
                        // none exists.
                        for (int i = 0; i < ServerModel.Instance.line_user_flag_list.Count; i++)
                        {
                            if(ServerModel.Instance.line_user_flag_list[i].key == "EVENT_STAGE")
                            {
                                uf = ServerModel.Instance.line_user_flag_list[i];
                                break;
                            }
                        }

                        // With no flag yet, the current event id is written as the flag and the
                        // icon is shown only if that write succeeds.
                        if (uf == null)
                        {
                            Server.Instance.lineUserflag_update((bSuccess) =>
                            {
                                if (bSuccess)
                                {
                                    ShowEventStageIcon();
                                }
                            }, "EVENT_STAGE", eventData.event_static_id.ToString(), false);
                        }
                        else
                        {
                            // If the flag matches this event's id, the icon is shown at once. If
                            // it holds another id, the server's event stage progress is reset
                            // first, then the flag is rewritten, and the icon appears only if both
                            // calls succeed.
                            if (uf.value == eventData.event_static_id.ToString())
                            {
                                ShowEventStageIcon();
                            }
                            else
                            {
                                //이전이벤트 리셋
                                Server.Instance.lineStage_reset_event((bSuccess) =>
                                {
                                    if (bSuccess)
                                    {
                                        Server.Instance.lineUserflag_update((inSuccess) =>
                                        {
                                            if (inSuccess)
                                            {
                                                ShowEventStageIcon();
                                            }
                                        }, "EVENT_STAGE", eventData.event_static_id.ToString(), false);
                                    }
                                }, false);
                            }
                        }
                    }
                }, false);
            }
	    }
	}

    private void ShowEventStageIcon()
    {
        // Activates the button and its timer text, then binds OnEvent. RemoveAllListeners runs
        // first so that repeated calls leave exactly one listener.
        worldPause.btnEvent.gameObject.SetActive(true);
        worldPause.txtEventRemainTime.enabled = true;
        worldPause.btnEvent.onClick.RemoveAllListeners();
        worldPause.btnEvent.onClick.AddListener(OnEvent);
        onEvent = true;
        // Started by name so that StopCoroutine with the same string can end it.
        StartCoroutine("Co_RemainEventTimer");
    }

    /// <summary>
    /// Event record captured in initEventButton. The timer coroutine reads its finish_at every
    /// tick.
    /// </summary>
    private ServerStatic.LineGameEvent eventData;
    private bool onEvent = true;

    /// <summary>
    /// Once a second, recomputes the event's remaining time and refreshes the button label, or
    /// hides the button when the time is up.
    /// </summary>
    IEnumerator Co_RemainEventTimer()
    {
        while (true)
        {
            // Server time plus a time zone offset is turned into a DateTime, so both sides of the
            // subtraction are built the same way before conversion.
            double nowStp = TimeManager.GetUnixTimeStampServerNow() + SyncTimeUtil.GetTimeZoneOffSet(SyncTimeUtil.TimeZoneFactor.KO_JP);
            DateTime nowTime = Misc.GetTimeFromUnixTimeStamp(nowStp);
            DateTime targetDateTime;
            // If finish_at does not parse, TryParse leaves targetDateTime at its default value.
            DateTime.TryParse(eventData.finish_at, out targetDateTime);
            // The difference between the two timestamps is divided by 1000 before it is cast to
            // int and formatted.
            double remainTime = ((double)TimeManager.GetUnixTimeStamp(targetDateTime) - (double)TimeManager.GetUnixTimeStamp(nowTime)) / 1000d;
            string remainTimeStr = TimeManager.GetTimeString2((int)remainTime);

            // GetTimeString2 returning an empty string is treated as expiry: the flag is cleared,
            // the button and text are hidden, and the coroutine is stopped.
            if (remainTimeStr == string.Empty)
            {
                onEvent = false;
                worldPause.btnEvent.gameObject.SetActive(false);
                worldPause.txtEventRemainTime.enabled = false;
                StopCoroutine("Co_RemainEventTimer");
            }
            else
            {
                // For ja, th and zh-Hant the localized COMM_LEFT word is placed before the time.
                // All other languages put it after.
                switch (PopupLanguage.GetUserLanguage())
                {
                    case "ja":
                    case "th":
                    case "zh-Hant":
                        worldPause.txtEventRemainTime.text = string.Format("{1} {0}", remainTimeStr, ELocale.COMM_LEFT.ToString().Locale());
                        break;
                    default:
                        worldPause.txtEventRemainTime.text = string.Format("{0} {1}", remainTimeStr, ELocale.COMM_LEFT.ToString().Locale());
                        break;
                }
            }
            // Waits one second between label updates.
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Blocked during cloud fades and after one press, so only one map change can start. mapChange
    /// is reset in initEventButton and when the change fails.
    /// </summary>
    private void OnEvent()
    {
        if (!onEvent)
        {
            return;
        }

        if (fadeInCloud)
        {
            return;
        }

        if (mapChange)
        {
            return;
        }
        mapChange = true;

        SoundManager.it.PlaySFX("sfx_bonus_world_icon");
        // The clouds close over the map first. The server request for event stages only starts in
        // the tween's OnComplete.
        MoveCloudToCenter();
    }

    private void GetMyStage()
    {
        // Requests the event stages from EVENT_STAGE_START_NUM up to that start plus the event
        // stage count. The reply goes to OnCompleteChangeMap.
        Server.Instance.lineStage_all(OnCompleteChangeMap, EventTreeMapManager.EVENT_STAGE_START_NUM, DataManager.it.NumOfEventStage() + EventTreeMapManager.EVENT_STAGE_START_NUM);
    }

    private void OnCompleteChangeMap(bool isSuccess)
    {
        if (isSuccess)
        {
            GameState.mode = GameModeType.EVENT;

            float stageStartNum = 1;
            // On a parse failure TryParse writes 0 into stageStartNum.
            float.TryParse(ServerModel.Instance.stage_info.current_event_stage, out stageStartNum);

            // Server stage numbers are offset by EVENT_STAGE_START_NUM. A current event stage of
            // start + 5 therefore selects event stage 5.
            GameState.beforeStage = (int)stageStartNum - EventTreeMapManager.EVENT_STAGE_START_NUM;
            GameState.selectStage = (int)stageStartNum - EventTreeMapManager.EVENT_STAGE_START_NUM;

            GameState.firstClear = false;
            GameState.currentEpisode = 1;

            SoundManager.it.StopBGM(false);
            // The loading scene reads nextSceneName to move on to the event map.
            GameState.nextSceneName = "EventTreeMap";
            Application.LoadLevel("GameLoading");
        }
        else
        {
            SYTARADebug.Log("map change failed!!![normal -> event]");
            // On failure, mapChange is cleared so that the button works again, the balloon timer
            // is stopped, and the clouds are parted. Their OnComplete calls treeMapOpen, which
            // restarts the timer.
            mapChange = false;
            StopCoroutine("Co_MentTimer");
            MoveCloudToSide();
        }
    }

    private void initTreeMap()
	{
		createTreeMap();
	}
	
	void createTreeMap()
	{
		// Two root objects take the panel's layer. Backgrounds and pooled items go under
		// treeObject, and decoration prefabs go under buildObject.
		_treeObject = new GameObject();
		_treeObject.name = "treeObject";
		_treeObject.transform.position = Vector3.zero;
		_treeObject.transform.localScale = Vector3.one;
		_treeObject.layer = panel.layer;
		
		_buildObject = new GameObject();
		_buildObject.name = "buildObject";
		_buildObject.transform.position = Vector3.zero;
		_buildObject.transform.localScale = Vector3.one;
		_buildObject.layer = panel.layer;
		
		// createMapObject must run first: it sets treemapGapX/Y and creates the pools that later
		// steps rely on.
		createMapObject();
		
		int maxStageNum = testMaxStageNum;
		maxStageNum = DataManager.it.NumOfStage();
		
		// 챕터 1 ~ 전체
		int maxChapter = maxStageNum / CHAPTER_STAGE_COUNT;
		// Only whole chapters are built: NumOfStage / 15 with integer division. For 60 stages that
		// gives chapters 0 to 3, and the last one is flagged so that it gets the finishing cloud
		// and last-episode hurdle.
		for (int i = 0; i < maxChapter; i++)
		{
			int checkLastChapter = i + 1;
			
			bool lastEpisode = (checkLastChapter == maxChapter);
			
			createChapter(i, lastEpisode);
		}
		
		int index = maxChapter;
		// After the loop, one more background is added above the last chapter. It reads
		// episode[maxChapter], the same row that the last chapter's createBG used, since createBG
		// reads chapterNum + 1.
		int bgIndex = Statics.Instance.episode[index].bg_img;
		
		GameObject bgObject = null;
		bgObject = new GameObject();
		bgObject.layer = _treeObject.layer;
		bgObject.AddComponent<GameObjectInfo>();
		GameObjectInfo objectInfo = bgObject.GetComponent<GameObjectInfo>();
		objectInfo.AddComponent<SpriteRenderer>();
		
		StringBuilder str = new StringBuilder();
		str.AppendFormat("chapter_{0}", maxChapter);
		bgObject.name = str.ToString();
	
		objectInfo.index = maxChapter;
		objectInfo.bgNum = bgIndex;
		objectInfo.type = GameObjectInfo.ObjectType.Background;
		// With 4 chapters this y is 4 * 1136 + 383 * (4 / 2) + 608 = 5918.
		objectInfo.position = new Vector2(treemapGapX, (maxChapter * 1136) + (EPISODE_GAP * (maxChapter / CHAPTER_COUNT)) + treemapGapY);
		
		objectInfo.transform.SetParent(_treeObject.transform);
		objectInfo.transform.position = objectInfo.position;

		objectInfo.spriteRenderer = objectInfo.GetComponent<SpriteRenderer>();
		// Takes the next sorting order and lowers the counter, like the chapter backgrounds.
		objectInfo.spriteRenderer.sortingOrder = sortingOrderCount;
		objectInfo.spriteRenderer.sprite = null;
		sortingOrderCount--;
		bgListObjectInfo.Add(objectInfo);
		
		//setPanelSize
		setMaxPos();
		
		// Parenting to the panel comes after setMaxPos has sized the panel's RectTransform.
		_treeObject.transform.SetParent(panel.transform);
		_buildObject.transform.SetParent(panel.transform);
		
		// The character is placed at the clamped last stage. initCamPos then reads its position,
		// so it must come after this call.
		createPinky(_treeObject);
		
		// Sets savePinkyMove and the starting scroll from the character's position or from
		// GameState.nextStage.
		initCamPos();
		
		// Starts the opening cloud reveal. fadeInCloud stays true until the clouds have parted.
		createCloud();
	}
	
	/// <summary>
	/// 메인오브젝트 생성
	/// </summary>
	void createMapObject()
	{
		// A holder object is created inactive. The rest of the method sets the layout gaps and
		// builds the five pools with their sizes and prefab paths.
		GameObject createObjectMap = new GameObject();
		createObjectMap.name = "createMapObject";
		createObjectMap.SetActive(false);
		
		float maxStageNum = testMaxStageNum;
		maxStageNum = DataManager.it.NumOfStage();
		// This chapter count is not used in the rest of the method.
		int maxChapter = Mathf.CeilToInt(maxStageNum / (CHAPTER_COUNT * CHAPTER_STAGE_COUNT));
		
		// x 320 and y 578 + 30 are added to background and cloud positions. Chapter 0's background
		// sits at y 608.
		treemapGapX = 320;
		treemapGapY = 578 + 30;
		
		string buildPathPrefab = "Common_Asset/Prefab/World/";
		
		int maxCount = 20;
		// Each pool gets a count, a prefab path and a factory. stage_item and world_profile_item
		// use 20, and the other three use 2.
		stageItemPool = new ObjectPool<StageItem>(maxCount, buildPathPrefab + "stage_item", CreateStageItemObject);
		
		maxCount = 2;
		hurdleItemPool = new ObjectPool<HurdleItem>(maxCount, buildPathPrefab + "hurdle_item", CreateHurdleItemObject);
		
		maxCount = 2;
		hurdleBgPool = new ObjectPool<HurdleBG>(maxCount, buildPathPrefab + "hurdle_bg", CreateHurdleBgObject);
		
		maxCount = 2;
		cloudPool = new ObjectPool<CloudItem>(maxCount, buildPathPrefab + "world_cloud", CreateCloudItemObject);
		
		maxCount = 20;
		profilePool = new ObjectPool<ProfileItem>(maxCount, buildPathPrefab + "world_profile_item", CreateProfileItemObject);
	}

	private StageItem CreateStageItemObject( string path )
	{
		// Each factory gets an instance from AssetManager, takes its component, gives it a
		// *_not_use name, parks it at HIDE_POS and parents it under the tree object.
		GameObject tempPrefab = AssetManager.it.GetGameObject( path );
		StageItem stageItem = tempPrefab.GetComponent<StageItem>();
		stageItem.name = "stage_item_not_use";
		stageItem.transform.localPosition = GameState.HIDE_POS;
		stageItem.transform.SetParent(_treeObject.transform);
		return stageItem;
	}

	private HurdleItem CreateHurdleItemObject( string path )
	{
		GameObject tempPrefab = AssetManager.it.GetGameObject( path );
		HurdleItem item = tempPrefab.GetComponent<HurdleItem>();
		item.name = "hurdle_item_not_use";
		item.transform.localPosition = GameState.HIDE_POS;
		item.transform.SetParent(_treeObject.transform);
		return item;
	}

	private HurdleBG CreateHurdleBgObject( string path )
	{
		GameObject tempPrefab = AssetManager.it.GetGameObject( path );
		HurdleBG item = tempPrefab.GetComponent<HurdleBG>();
		item.name = "hurdle_bg_not_use";
		item.transform.localPosition = GameState.HIDE_POS;
		item.transform.SetParent(_treeObject.transform);
		return item;
	}

	private CloudItem CreateCloudItemObject( string path )
	{
		GameObject tempPrefab = AssetManager.it.GetGameObject( path );
		CloudItem item = tempPrefab.GetComponent<CloudItem>();
		item.name = "cloud_not_use";
		item.transform.localPosition = GameState.HIDE_POS;
		item.transform.SetParent(_treeObject.transform);
		return item;
	}

	private ProfileItem CreateProfileItemObject( string path )
	{
		GameObject tempPrefab = AssetManager.it.GetGameObject( path );
		ProfileItem item = tempPrefab.GetComponent<ProfileItem>();
		item.name = "profile_not_use";
		item.transform.localPosition = GameState.HIDE_POS;
		item.transform.SetParent(_treeObject.transform);
		return item;
	}

	/// <summary>
	/// 챕터 생성, 
	/// </summary>
	/// <param name="chapterNum">챕터 번호</param>
	/// <param name="lastChapter">마지막 에피소드?</param>
	void createChapter(int chapterNum, bool lastChapter = false)
	{
		// Chapter 0 also registers a bg_bottom hurdle background at -EPISODE_GAP (plus
		// chapterGapY) with sorting order -1.
		if (chapterNum == 0)
		{
			ObjectInfo objectInfo = new ObjectInfo();
			objectInfo.name = "bg_bottom";
			objectInfo.index = chapterNum;
			objectInfo.position = new Vector2(treemapGapX, (-EPISODE_GAP) + chapterGapY);
			objectInfo.sortingOrder = -1;
			
			hurdleBgListObjectInfo.Add(objectInfo);
		}
		
		createBG(_treeObject, chapterNum, lastChapter);
		
		// Every second chapter (chapterNum 1, 3, …) closes an episode and gets an episode hurdle
		// with its own background. The others get a plain chapter hurdle.
		if ((chapterNum + 1) % CHAPTER_COUNT == 0)
		{
			createEpisodeHurdleItem(_treeObject, chapterNum, lastChapter);
		}
		else
		{
				createChapterHurdleItem(_treeObject, chapterNum, lastChapter);
		}
	}
	
	/// <summary>
	/// 챕터 나누기 인트로, 톱니, bg
	/// </summary>
	/// <param name="episodeObject">Episode object.</param>
	/// <param name="chapterNum">Chapter number.</param>
	void createBG(GameObject episodeObject, int chapterNum, bool lastChapter = false)
	{
		// Only chapter 0 gets the intro button. An IntroItem is attached and handed the button,
		// and the ButtonEvent's autoScale is turned off.
		if (chapterNum == 0)
		{
			StringBuilder introPath = new StringBuilder();
			introPath.Append("Common_Asset/Prefab/World/intro_item");
			
			GameObject introObject = AssetManager.it.GetGameObject(introPath.ToString());
			introObject.layer = episodeObject.layer;
			introObject.name = "intro";
			introObject.transform.SetParent(episodeObject.transform);
			introObject.transform.position = new Vector2(introLocalPosition[0, 0], introLocalPosition[0, 1]);
			
			introObject.gameObject.AddComponent<IntroItem>();
			IntroItem intro = introObject.GetComponent<IntroItem>();
			if (intro != null)
			{
				intro.button = introObject.GetComponent<Button>();
			}
			
			ButtonEvent eventButton = introObject.GetComponent<ButtonEvent>();
			// This assumes the intro prefab carries a ButtonEvent component.
			eventButton.autoScale = false;
		}
		
		createStageItem(episodeObject, chapterNum);
        //챕터는 인트로를 가지고 있기 때문에 index는 +1
        int index = chapterNum + 1;
		// The episode table is read at chapterNum + 1 because its first row belongs to the intro.
		int bgIndex = Statics.Instance.episode[index].bg_img;

		GameObject bgObject = null;
		bgObject = new GameObject();
		bgObject.layer = episodeObject.layer;
		bgObject.AddComponent<GameObjectInfo>();
		GameObjectInfo bgInfo = bgObject.GetComponent<GameObjectInfo>();
		bgInfo.AddComponent<SpriteRenderer>();
		
        StringBuilder str = new StringBuilder();
        str.AppendFormat("chapter_{0}", chapterNum);
		bgObject.name = str.ToString();
		
		bgInfo.type = GameObjectInfo.ObjectType.Background;
		bgInfo.index = chapterNum;
		bgInfo.bgNum = bgIndex;
		// Chapter y is chapterNum * 1136 plus one EPISODE_GAP per finished episode plus 608.
		// Chapter 3 gives 3408 + 383 + 608 = 4399.
		bgInfo.position = new Vector2(treemapGapX, chapterNum * 1136 + EPISODE_GAP * (chapterNum / CHAPTER_COUNT) + treemapGapY);
		
		bgInfo.transform.SetParent(episodeObject.transform);
		bgInfo.transform.position = bgInfo.position;

		bgInfo.spriteRenderer = bgInfo.GetComponent<SpriteRenderer>();
		// A background gets no sprite here. checkBGVisible loads one when the background scrolls
		// into range.
		bgInfo.spriteRenderer.sortingOrder = sortingOrderCount;
		bgInfo.spriteRenderer.sprite = null;
		sortingOrderCount--;
		bgListObjectInfo.Add(bgInfo);
		
		ObjectInfo objectInfo;
		float scaleInterval = 1.8f;

		if (lastChapter)
		{
            const float cloudY = 218f;
			// Cloud y is one chapter above this chapter, plus one more EPISODE_GAP, plus 608,
			// minus 218. For a last chapter 3 that is 4544 + 766 + 608 - 218 = 5700.
			Vector2 cloudPos = new Vector2(320, (chapterNum + 1) * 1136 + EPISODE_GAP * (chapterNum / CHAPTER_COUNT + 1) + treemapGapY - cloudY );
			if ( (chapterNum + 1) % CHAPTER_COUNT != 0 ) {
				// 에피소드 끝이 아니면 무조건 15스테이지 이기 때문에..
				cloudPos.y -= EPISODE_GAP * 0.5f;
			}
			
			objectInfo = new ObjectInfo();
			str = new StringBuilder();
			str.AppendFormat("cloud_finish_{0}", chapterNum / CHAPTER_COUNT);
			objectInfo.name = str.ToString();
			objectInfo.index = (chapterNum / CHAPTER_COUNT);
			objectInfo.type = ObjectInfo.ObjectType.Cloud;
			objectInfo.position = cloudPos;
			objectInfo.scale = new Vector3(scaleInterval, scaleInterval, scaleInterval);
			objectInfo.sortingOrder = 1;
			cloudListObjectInfo.Add(objectInfo);
		}
		else
		{
			GameUserData dataUser = GameUserData.it;
			
			int lastUserStageNum = dataUser.lastStage;
			// GetCurrentChapter(lastStage) - 1 is compared with chapterNum. A finishing cloud is
			// added only for an episode-closing chapter at or beyond that value.
			int lastUserEpisode = dataUser.GetCurrentChapter(lastUserStageNum) - 1;
			
			if (lastUserEpisode <= chapterNum)
			{
				Vector2 cloudPos = new Vector2(320, (chapterNum + 1) * 1136 + EPISODE_GAP * (chapterNum / CHAPTER_COUNT + 1) + treemapGapY - 218);
	
				//에피소드의 마지막
				if ((chapterNum + 1) % CHAPTER_COUNT == 0)
				{
					objectInfo = new ObjectInfo();
					str = new StringBuilder();
					str.AppendFormat("cloud_finish_{0}", chapterNum / CHAPTER_COUNT);
					objectInfo.name = str.ToString();
					objectInfo.index = (chapterNum / CHAPTER_COUNT);
					objectInfo.type = ObjectInfo.ObjectType.Cloud;
					objectInfo.position = cloudPos;
					objectInfo.scale = new Vector3(scaleInterval, scaleInterval, scaleInterval);
					objectInfo.sortingOrder = 1;
					cloudListObjectInfo.Add(objectInfo);
				}
			}
		}
		
		// Reads up to three decoration ids from bg_object_ids. An element of 5 or more is skipped,
		// and each other element becomes a named descriptor in its slot.
		for (int i = 0; i < 3; i++)
		{
			int element = GetItemElement(Statics.Instance.episode[index].bg_object_ids, i);
			
			if (element >= 5)
			{
				continue;
			}
			
			objectInfo = new ObjectInfo();
			objectInfo.bgNum = bgIndex;
			objectInfo.index = element;
			// For example, slot 0 in chapter 2 sits at (270, 243 + 2272 + 383) = (270, 2898).
			objectInfo.position = new Vector2(objectLocalPosition[i, 0], objectLocalPosition[i, 1] + (chapterNum * 1136) + EPISODE_GAP * (chapterNum / CHAPTER_COUNT));
			
			str = new StringBuilder();
			str.AppendFormat("obj_{0}", bgObjectCount);
			objectInfo.name = str.ToString();
			bgObjectCount++;
			mapObjectListObjectInfo.Add(objectInfo);
		}
	}
	
	public static int GetItemElement(string ids, int index)
	{
		// Splits on ':' and accepts exactly three parts. "2:7:0" gives 2, 7 and 0 for indexes 0 to
		// 2, and a null, empty or differently sized string gives -1.
		if (!string.IsNullOrEmpty(ids))
		{
			string[] elements = ids.Split(':');
			if (elements.Length == 3)
			{
				// int.Parse throws if the selected part is not an integer.
				return int.Parse(elements[index]);
			}
		}
		
		return -1;
	}
		
	private void createStageItem(GameObject episodeObject, int chapterNum)
	{
		// Stage numbers run from chapterNum * 15 + 1 to chapterNum * 15 + 15, and the loop walks
		// them from the highest down.
		int stageNum = (chapterNum * (CHAPTER_STAGE_COUNT));
		
		for (int i = CHAPTER_STAGE_COUNT - 1; i >= 0; i--)
		{
			int stage = (stageNum + (i + 1));
			
			GameUserData dataUser = GameUserData.it;
		
			int lastUserStageNum = dataUser.lastStage;
			UserStage userStage = dataUser.GetUserStageDataAt(stage);
			
			int star = 0;
			if (userStage != null)
			{
				star = userStage.numStar;
			}
			
			ObjectInfo objectInfo = new ObjectInfo();
			
			StringBuilder str = new StringBuilder();
			str.AppendFormat("stage_{0}", stage);
			objectInfo.name = str.ToString();
			
			int stageState = 0;
			
			// State 2 marks the user's last stage, 1 a stage below it, and 0 a stage above it.
			// With lastStage 20, stage 20 is 2, stage 19 is 1 and stage 21 is 0.
			if (lastUserStageNum == stage)
			{
				stageState = 2;
			}
			else if (lastUserStageNum < stage)
			{
				stageState = 0;
			}
			else if (lastUserStageNum > stage)
			{
				stageState = 1;
			}
			
			objectInfo.type = ObjectInfo.ObjectType.StageItem;
			objectInfo.index = stageState;
			objectInfo.sizeDelta = new Vector2(86.0f, 72.0f);
			objectInfo.stageNum = stage;
			objectInfo.starNum = star;
			objectInfo.show = false;

			// The stage's row in stageLocalPosition is its position within the chapter. Stage 31
			// (chapter 2, row 0) lands at (221, 231 + 2272 + 383) = (221, 2886).
			objectInfo.position = new Vector2(stageLocalPosition[i, 0], stageLocalPosition[i, 1] + (chapterNum * 1136) + EPISODE_GAP * (chapterNum / CHAPTER_COUNT));

		    // A profile descriptor is added at the same position only when GetFriendIdsAtStage
		    // returns one or more ids.
		    var friendIds = StageRankingManager.it.GetFriendIdsAtStage(stage);
		    if(friendIds.Count > 0)
		    {   
                ObjectInfo friendInfo = new ObjectInfo();
                friendInfo.type = ObjectInfo.ObjectType.ProfileItem;
                friendInfo.stageNum = stage;
                friendInfo.show = false;
                friendInfo.position = objectInfo.position;
                friendInfo.ids = friendIds;
                profileItemListObjectInfo.Add(friendInfo);
            }

            stageItemListObjectInfo.Add(objectInfo);
			
			// lastStageNum ends up as the highest stage built, since every stage in every chapter
			// passes through here.
			if (stage > lastStageNum)
			{
				lastStageNum = stage;
			}
		}
	}
	
	/// <summary>
	/// 챕터 스테이지 허들 아이템 생성
	/// </summary>
	/// <param name="episodeObject">Episode object.</param>
	/// <param name="chapterNum">Chapter num.</param>
	/// <param name="lastEpisode">Last episode.</param>
	private void createChapterHurdleItem(GameObject episodeObject, int chapterNum, bool lastEpisode = false)
	{
        //챕터는 인트로를 가지고 있기 때문에 index는 +1
        int index = chapterNum + 1;

		// A chapter hurdle is recorded only when chapterNum + 1 is at least
		// GameState.currentEpisode.
		if (index >= GameState.currentEpisode)
		{
			ObjectInfo objectInfo = new ObjectInfo();
			StringBuilder str = new StringBuilder();
			str.AppendFormat("hurdle_{0}", index);
			objectInfo.name = str.ToString();
			objectInfo.type = ObjectInfo.ObjectType.HurdleItem;
			// Hurdle index 0 is an ordinary chapter hurdle and 2 is the last-chapter variant.
			// Episode hurdles use 1 and 3.
			objectInfo.index = (!lastEpisode) ? 0 : 2;
			objectInfo.lastEpisodeHurdle = lastEpisode;
			objectInfo.hurdleNum = index;
			
			// The hurdle sits 100 above the chapter's top edge. Chapter 0 gives 1136 + 0 + 100 =
			// 1236.
			objectInfo.position = new Vector2(320, ((chapterNum + 1) * 1136 + EPISODE_GAP * (chapterNum / CHAPTER_COUNT) + 100));
			
			hurdleItemListObjectInfo.Add(objectInfo);
		}
	}

	/// <summary>
	/// 에피소드 허들 생성
	/// </summary>
	/// <param name="episodeObject">Episode object.</param>
	/// <param name="chapterNum">Episode num.</param>
	/// <param name="lastEpisode">Last episode.</param>
	void createEpisodeHurdleItem(GameObject episodeObject, int chapterNum, bool lastEpisode = false)
	{
		ObjectInfo objectInfo = new ObjectInfo();
		objectInfo.name = "bg_hurdle";
		objectInfo.index = (chapterNum);
		// The episode's hurdle background is keyed by chapterNum. GetHurdleBgObjectInfoAt searches
		// by this index, and bg_bottom uses index 0.
		objectInfo.position = new Vector2(treemapGapX, ((chapterNum + 1) * 1136) + EPISODE_GAP * (chapterNum / CHAPTER_COUNT) + chapterGapY);
		// The counter is shared with the backgrounds, so the order of creation decides which is
		// drawn in front.
		objectInfo.sortingOrder = sortingOrderCount;
		sortingOrderCount--;
		
		hurdleBgListObjectInfo.Add(objectInfo);
		
		//챕터는 인트로를 가지고 있기 때문에 index는 +1
		int index = chapterNum + 1;

		objectInfo = new ObjectInfo();
		StringBuilder str = new StringBuilder();
		str.AppendFormat("hurdle_{0}", index);
		objectInfo.name = str.ToString();
		objectInfo.type = ObjectInfo.ObjectType.HurdleItem;
		// Index 1 is an ordinary episode hurdle and 3 is the last-episode variant.
		objectInfo.index = (!lastEpisode) ? 1 : 3;
		objectInfo.lastEpisodeHurdle = lastEpisode;
		objectInfo.hurdleNum = index;

		// The hurdle is placed halfway into the episode gap, minus 30. Chapter 1 gives 2272 + 0 +
		// 191.5 - 30 = 2433.5.
		objectInfo.position = new Vector2(320, ((chapterNum + 1) * 1136) + EPISODE_GAP * (chapterNum / CHAPTER_COUNT) + (EPISODE_GAP * 0.5f) - 30.0f);
		
		// When chapterNum + 1 is below GameState.currentEpisode, the offset is +80 instead, which
		// gives 2543.5 for chapter 1.
		if (index < GameState.currentEpisode)
		{
			objectInfo.position = new Vector2(320, ((chapterNum + 1) * 1136) + EPISODE_GAP * (chapterNum / CHAPTER_COUNT) + (EPISODE_GAP * 0.5f) + 80.0f);
		}

		hurdleItemListObjectInfo.Add(objectInfo);
	}
	
	public void setMaxPos()
	{
		// Works out how far the player may scroll and sizes the panel to that height.
		GameUserData dataUser = GameUserData.it;
		
		int maxStageNum = testMaxStageNum;
		maxStageNum = DataManager.it.NumOfStage();
		
		int currentChapter = dataUser.GetCurrentChapter(maxStageNum);
		int currentEpisode = dataUser.GetCurrentEpisode(maxStageNum);
		int currentSubChapter = currentChapter % CHAPTER_COUNT;
		
		// The user's last stage is clamped to 1 through NumOfStage, so a last stage of 0 or one
		// past the end still gives a chapter and episode.
		int lastUserStageNum = Mathf.Clamp (dataUser.lastStage, 1, maxStageNum);
		
		int lastUserChapter = dataUser.GetCurrentChapter(lastUserStageNum);
		int lastUserEpisode = dataUser.GetCurrentEpisode(lastUserStageNum);
		
		//최대로 갈 수 있는 위치값
		if (lastUserEpisode < currentEpisode)
		{
			// When the user's episode is behind the total, the height is lastUserEpisode * 2 *
			// 1136 + 383 * (lastUserEpisode + 1) - 1136. An episode of 1 gives 1902.
			maxPos = new Vector2(0, (lastUserEpisode * CHAPTER_COUNT * 1136) + EPISODE_GAP * (lastUserEpisode + 1) - 1136);
		}
		else if (lastUserEpisode >= currentEpisode)
		{
			// If the user's chapter number is divisible by 2, the height is that chapter * 1136 +
			// 383 * (chapter / 2 + 1) - 1136. Chapter 4 gives 4557.
			if (lastUserChapter % CHAPTER_COUNT == 0)
			{
				maxPos = new Vector2(0, (lastUserChapter * 1136) + EPISODE_GAP * (lastUserChapter / CHAPTER_COUNT + 1) - 1136);
			}
			else
			{
				// If the total's chapter has a remainder, the height is based on the total's
				// chapter minus 568. Otherwise the episode formula above is used.
				if (currentSubChapter > 0)
				{
					maxPos = new Vector2(0, (currentChapter * 1136) + EPISODE_GAP * (currentChapter / CHAPTER_COUNT) - 568);
				}
				else
				{
					maxPos = new Vector2(0, (lastUserEpisode * CHAPTER_COUNT * 1136) + EPISODE_GAP * (lastUserEpisode + 1) - 1136);
				}
			}
		}
		
		// Only the height is set. The panel's width stays 0 in sizeDelta.
		panel.GetComponent<RectTransform>().sizeDelta = new Vector2(0, maxPos.y);
	}
	
	/// <summary>
	/// 케릭터
	/// </summary>
	/// <param name="obj">Object.</param>
	void createPinky(GameObject obj)
	{
		GameUserData dataUser = GameUserData.it;
		
		int maxStageNum = testMaxStageNum;
		maxStageNum = DataManager.it.NumOfStage();

		// The last stage is clamped to 1 through NumOfStage before the character is placed there.
		int lastUserStageNum = Mathf.Clamp (dataUser.lastStage, 1, maxStageNum);
		pinkyManager.init(lastUserStageNum, obj);
	}
	
	public void initCamPos()
	{
		// The selected stage is clamped to 1 through lastStageNum before checkMovePosition is
		// asked whether the character should move.
		int selectStageNum = Mathf.Clamp(GameState.selectStage, 1, lastStageNum);
		
		// This parses as (allClear and not firstClear) or stageGiveUp. Either condition means no
		// saved move.
		if (pinkyManager.allClear && !GameState.firstClear || GameState.stageGiveUp)
		{
			savePinkyMove = false;
		}
		else
		{
			savePinkyMove = pinkyManager.checkMovePosition(selectStageNum, false, 0);
		}
		
		// The scroll target is the character's y minus 568, unless a pending next stage overrides
		// it.
		float targetY = pinkyManager.transform.localPosition.y - 568.0f;
		
		//다음 스테이지를 열어야 하는 경우 캐릭터의 위치값이 아니라 다른 값 입력
		if (GameState.nextStage != 0)
		{
			targetY = getNextStagePosY(GameState.nextStage) - 568.0f;
			// nextStage is reset so that the override is used only once.
			GameState.nextStage = 0;
		}
		
		float lastY = Mathf.Clamp(targetY / maxPos.y, 0.0f, 1.0f);
		// This value is written without clamping, unlike in Update.
		scrollView.verticalNormalizedPosition = targetY / maxPos.y;
	}
	
	public float getNextStagePosY(int targetStageNum)
	{
		// Returns the y of the first stage descriptor with that number, or 0 if none matches.
		for(int i = 0; i < stageItemListObjectInfo.Count; i++)
		{
			ObjectInfo temp = stageItemListObjectInfo[i];
			
			if (temp != null && temp.stageNum == targetStageNum)
			{
				return temp.position.y;
			}
		}
		
		return 0.0f;	
	}
	
	public void MoveCloudToCenter()
	{
		// Both clouds are activated, faded to full opacity and moved over the middle of the map
		// within one second. These are the same positions createCloud starts them at.
		cloudTop.SetActive(true);
		cloudTop.transform.DOKill();
		cloudTop.transform.GetComponent<SpriteRenderer>().DOFade(1.0f, 1.0f);
		cloudTop.transform.DOMove(new Vector2(120+599f, 1321-376f), 1.0f);
		
		cloudBottom.SetActive(true);
		cloudBottom.transform.DOKill();
		cloudBottom.transform.GetComponent<SpriteRenderer>().DOFade(1.0f, 1.0f);
		// Only the bottom cloud's tween carries OnComplete, so the stage request starts once,
		// after the cover finishes.
		cloudBottom.transform.DOMove(new Vector2(62-120f, 546-376f), 1.0f).
		OnComplete(() =>
		           {
						GetMyStage();
		           });
	}
	
	public void MoveCloudToSide()
	{
		// Moves both clouds off to the sides and fades them to 0.3 alpha over one second. The
		// bottom cloud's fade completion then opens the map.
		cloudTop.transform.DOKill();
		cloudTop.transform.DOMove(new Vector2(1218, 1426), 1.0f);
		cloudTop.transform.GetComponent<SpriteRenderer>().DOFade(0.3f, 1.0f);
		
		cloudBottom.transform.DOKill();
		cloudBottom.transform.DOMove(new Vector2(-570, -351), 1.0f);
		cloudBottom.transform.GetComponent<SpriteRenderer>().DOFade(0.3f, 1.0f).
		OnComplete(() =>
		           {
						treeMapOpen();
		           });
	}
	
	private void createCloud()
	{
		// fadeInCloud blocks OnEvent until treeMapOpen clears it.
		fadeInCloud = true;
		
		// Any clouds from an earlier build are destroyed before new ones are loaded.
		if (cloudTop != null)
		{
			Destroy(cloudTop);
		}
		
		if (cloudBottom != null)
		{
			Destroy(cloudBottom);
		}
		
		StringBuilder str = new StringBuilder();
		str.Append("Common_Asset/Prefab/World/world_cloud_top");
		
		cloudTop = AssetManager.it.GetGameObject(str.ToString());
		cloudTop.name = "cloudTop";
		cloudTop.transform.SetParent(this.transform);
		
		str = new StringBuilder();
		str.Append("Common_Asset/Prefab/World/world_cloud_bottom");
		
		cloudBottom = AssetManager.it.GetGameObject(str.ToString());
		cloudBottom.name = "cloudBottom";
		cloudBottom.transform.SetParent(this.transform);
		
		// Only alpha is forced to 1, and each sprite's own RGB is kept.
		cloudTop.transform.GetComponent<SpriteRenderer>().color = new Color(cloudTop.transform.GetComponent<SpriteRenderer>().color.r,
		                                                          cloudTop.transform.GetComponent<SpriteRenderer>().color.g,
		                                                          cloudTop.transform.GetComponent<SpriteRenderer>().color.b,
		                                                          1.0f);
		
		// The clouds start at the covered positions, so the first frame shows the map hidden and
		// MoveCloudToSide reveals it.
		cloudTop.transform.position = new Vector2(120+599, 1321-376);
		
		cloudBottom.transform.GetComponent<SpriteRenderer>().color = new Color(cloudBottom.transform.GetComponent<SpriteRenderer>().color.r,
		                                                             cloudBottom.transform.GetComponent<SpriteRenderer>().color.g,
		                                                             cloudBottom.transform.GetComponent<SpriteRenderer>().color.b,
		                                                             1.0f);
		
		cloudBottom.transform.position = new Vector2(62-120f, 546-376f);
		
		MoveCloudToSide();
	}
	
	private void treeMapOpen()
	{
		// Ends the reveal: the input guard is lifted, the clouds are deactivated and the balloon
		// timer starts.
		fadeInCloud = false;
		
		cloudTop.SetActive(false);
		cloudBottom.SetActive(false);
		
		StartCoroutine("Co_MentTimer");
	}
	
	IEnumerator Co_MentTimer()
	{
		while (true)
		{
			// Every five seconds one random visible profile item shows its balloon. Nothing
			// happens while no profile is on screen.
			if(showprofileItemList.Count > 0)
			{
				int rand = UnityEngine.Random.Range(0, showprofileItemList.Count);
				showprofileItemList[rand].ShowBalloon();
				// Moving the item to the last sibling draws it above the other siblings.
				showprofileItemList[rand].transform.SetAsLastSibling();
			}
			
			yield return new WaitForSeconds(5.0f);
		}
	}
	
	/// <summary>
	/// Tween handle that init kills before a rebuild.
	/// </summary>
	public Sequence stageItemAction = null;
	
	/// <summary>
	/// Scroll position at mouse down, compared at mouse up to tell a drag from a tap.
	/// </summary>
	private float startTouchPos;
	
	private void Update()
	{
		// While the character moves, the scroll follows it: (y - 568) / maxY, clamped to 0 to 1.
		if (pinkyMove && pinkyManager != null)
		{
			float targetY = pinkyManager.transform.localPosition.y - 568.0f;
			float lastY = Mathf.Clamp(targetY / maxPos.y, 0.0f, 1.0f);
			
			scrollView.verticalNormalizedPosition = lastY;
		}
		
		// Visibility runs every frame, after any follow scroll, so that the pieces match the final
		// position for the frame.
		checkBGVisible();

		if (Input.GetMouseButtonDown(0))
		{
			startTouchPos = scrollView.verticalNormalizedPosition;
		}
		else if (Input.GetMouseButtonUp(0))
		{
			// If the scroll changed between press and release, it was a drag, and Hide is called
			// on each visible profile item.
			if (startTouchPos != scrollView.verticalNormalizedPosition)
			{
				for (int i = 0; i < showprofileItemList.Count; i++)
				{
					showprofileItemList[i].Hide();
				}
			}
		}
	}
	
	public void checkBGVisible()
	{
		// checkY is the scroll offset in map units. With normalized 0.5 and maxPos.y 4000, checkY
		// is 2000.
		float checkY = (scrollView.verticalNormalizedPosition * maxPos.y);
		
		// A background is in range when its y minus 608 lies in [checkY - 1236, checkY + 1136]. At
		// checkY 2000, chapter 2 (3263 - 608 = 2655) is shown, and chapter 0 (0) is not.
		for (int i = 0; i < bgListObjectInfo.Count; i++)
		{
			if (!bgListObjectInfo[i].show)
			{
				if (checkY + 1136 >= bgListObjectInfo[i].position.y - treemapGapY)
				{
					if (checkY - 1236 <= bgListObjectInfo[i].position.y - treemapGapY)
					{
						bgListObjectInfo[i].show = true;
						
						showBgList.Add(bgListObjectInfo[i]);
						
						// A cached sprite with the same bgNum is reused. Otherwise
						// "bg_middle_{bgNum}" is loaded, renamed to the bgNum and cached. Both
						// branches handle an empty cache the same way.
						if (bgSprites.Count > 0)
						{
							Sprite bgSprite = GetBgSprite(bgListObjectInfo[i].bgNum.ToString());
							
							if (bgSprite != null)
							{
								bgListObjectInfo[i].spriteRenderer.sprite = bgSprite;
							}
							else
							{
								StringBuilder str = new StringBuilder();
								str.AppendFormat("bg_middle_{0}", bgListObjectInfo[i].bgNum);
								bgSprite = AssetManager.it.GetSprite(AssetManager.TYPE.WORLD, str.ToString());
								bgSprite.name = bgListObjectInfo[i].bgNum.ToString();
								bgListObjectInfo[i].spriteRenderer.sprite = bgSprite;
								
								bgSprites.Add(bgSprite);
							}
						}
						else
						{
							StringBuilder str = new StringBuilder();
							str.AppendFormat("bg_middle_{0}", bgListObjectInfo[i].bgNum);
							Sprite bgSprite = AssetManager.it.GetSprite(AssetManager.TYPE.WORLD, str.ToString());
							bgSprite.name = bgListObjectInfo[i].bgNum.ToString();
							bgListObjectInfo[i].spriteRenderer.sprite = bgSprite;
							
							bgSprites.Add(bgSprite);
						}
					}
				}
			}
		}
		
		// A background leaving the band loses its sprite and show flag. The object itself stays.
		for (int i = 0; i < showBgList.Count; i++)
		{
			if (checkY + 1136 >= showBgList[i].position.y - treemapGapY)
			{
				if (checkY - 1236 <= showBgList[i].position.y - treemapGapY)
				{
					continue;
				}
			}
			
			// GetBgObjectInfoAt looks up the descriptor by chapter index.
			GameObjectInfo tempObject = GetBgObjectInfoAt(showBgList[i].index);
			
			if (tempObject != null)
			{
				tempObject.show = false;
				hideBgList.Add(showBgList[i]);
				showBgList[i].spriteRenderer.sprite = null;
				showBgList.Remove(showBgList[i]);
			}
		}
		
		// Walking backward lets RemoveAt drop cached sprites whose bgNum no longer appears in
		// showBgList without shifting the entries still to be checked.
		int count = bgSprites.Count;
		
		for (int i = count - 1; i >= 0; i--)
		{
			Sprite temp = bgSprites[i];
			
			bool check = GetBgSpriteUse(int.Parse(temp.name));
			
			if (check == false)
			{
				bgSprites.RemoveAt(i);
			}
		}
		
		// Each pass removes the element at i from the staging list.
		for (int i = 0; i < hideBgList.Count; i++)
		{
			hideBgList.Remove(hideBgList[i]);
		}
		
		// Decorations use a narrower band, [checkY - 568, checkY + 1136]. At checkY 2000, one at
		// 2898 is in range.
		for (int i = 0; i < mapObjectListObjectInfo.Count; i++)
		{
			if (!mapObjectListObjectInfo[i].show)
			{
				if (checkY + 1136 >= mapObjectListObjectInfo[i].position.y)
				{
					if (checkY - 568 <= mapObjectListObjectInfo[i].position.y)
					{
						mapObjectListObjectInfo[i].show = true;
						
						showMapObjectList.Add(mapObjectListObjectInfo[i]);
						
						int bgNum = mapObjectListObjectInfo[i].bgNum;
						
						int bgIndex = mapObjectListObjectInfo[i].index;
						
						StringBuilder str = new StringBuilder();
						// Path pattern: ASSETBUNDLE_BUILD_PATH +
						// bg_build_{bgNum}_{element}_prefab. The element is the value read from
						// bg_object_ids.
						str.AppendFormat("{0}bg_build_{1}_{2}_prefab", ASSETBUNDLE_BUILD_PATH, bgNum, bgIndex);
						
						GameObject tempMapObject = CreateMapObject(str.ToString());
						
						if (tempMapObject != null)
						{
							tempMapObject.name = mapObjectListObjectInfo[i].name;
							tempMapObject.transform.localScale = Vector3.one;
							tempMapObject.transform.localPosition = mapObjectListObjectInfo[i].position;

                            // The Spine component's LateUpdate is run once right away, so the
                            // skeleton mesh is built before the first render.
                            tempMapObject.GetComponent<SkeletonAnimation>().LateUpdate();
                            mapObjectsList.Add(tempMapObject);
						}
					}
				}
			}
		}
		
		// Decorations that leave the band are not pooled. The live object is found by name,
		// removed from mapObjectsList and destroyed.
		for (int i = 0; i < showMapObjectList.Count; i++)
		{
			if (checkY + 1136 >= showMapObjectList[i].position.y)
			{
				if (checkY - 568 <= showMapObjectList[i].position.y)
				{
					continue;
				}
			}
			
			ObjectInfo temp = GetMapObjectInfoNewAt(showMapObjectList[i].name);
			
			if (temp != null)
			{
				temp.show = false;
				hideMapObjectList.Add(showMapObjectList[i]);
				
				GameObject tempMapObject = GetMapObject(showMapObjectList[i].name);
				
				if (tempMapObject != null)
				{
					mapObjectsList.Remove(tempMapObject);
					Destroy(tempMapObject);
				}
				
				showMapObjectList.Remove(showMapObjectList[i]);
			}
		}
		
		for (int i = 0; i < hideMapObjectList.Count; i++)
		{
			hideMapObjectList.Remove(hideMapObjectList[i]);
		}
		
		// Hurdle backgrounds use the same band and 608 offset as chapter backgrounds, and come
		// from hurdleBgPool.
		for (int i = 0; i < hurdleBgListObjectInfo.Count; i++)
		{
			if (!hurdleBgListObjectInfo[i].show)
			{
				if (checkY + 1136 >= hurdleBgListObjectInfo[i].position.y - treemapGapY)
				{
					if (checkY - 1236 <= hurdleBgListObjectInfo[i].position.y - treemapGapY)
					{
						HurdleBG hurdleBg = hurdleBgPool.Pop();
						
						StringBuilder str = new StringBuilder();
						str.AppendFormat("hurdle_bg");
						hurdleBg.name = str.ToString();
						
						hurdleBg.init(hurdleBgListObjectInfo[i]);
						
						showHurdleBgList.Add(hurdleBg);
					}
				}
			}
		}
		
		// Out-of-band hurdle backgrounds are reset, staged on the hide list, and pushed back into
		// the pool in the loop that follows.
		for (int i = 0; i < showHurdleBgList.Count; i++)
		{
			if (checkY + 1136 >= showHurdleBgList[i].position.y - treemapGapY)
			{
				if (checkY - 1236 <= showHurdleBgList[i].position.y - treemapGapY)
				{
					continue;
				}
			}
			
			ObjectInfo temp = GetHurdleBgObjectInfoAt(showHurdleBgList[i].index);
			
			if (temp != null)
			{
				temp.show = false;
				hideHurdleBgList.Add(showHurdleBgList[i]);
				showHurdleBgList[i].reset();
				showHurdleBgList.Remove(showHurdleBgList[i]);
			}
		}
		
		for (int i = 0; i < hideHurdleBgList.Count; i++)
		{
			hurdleBgPool.Push(hideHurdleBgList[i]);
			hideHurdleBgList.Remove(hideHurdleBgList[i]);
		}
		
		// Hurdles, stages and profile items appear only when their y lies in [checkY, checkY +
		// 1136].
		for (int i = 0; i < hurdleItemListObjectInfo.Count; i++)
		{
			if (!hurdleItemListObjectInfo[i].show)
			{
				if (checkY + 1136 >= hurdleItemListObjectInfo[i].position.y)
				{
					if (checkY <= hurdleItemListObjectInfo[i].position.y)
					{
						HurdleItem hurdle = hurdleItemPool.Pop();
						
						StringBuilder str = new StringBuilder();
						str.AppendFormat("hurdle_{0}", hurdleItemListObjectInfo[i].hurdleNum);
						hurdle.name = str.ToString();
						
						hurdle.init(this, null, hurdleItemListObjectInfo[i]);
						
						showHurdleItemList.Add(hurdle);
					}
				}
			}
		}
		
		for (int i = 0; i < showHurdleItemList.Count; i++)
		{
			if (checkY + 1136 >= showHurdleItemList[i].position.y)
			{
				if (checkY <= showHurdleItemList[i].position.y)
				{
					continue;
				}
			}
			
			ObjectInfo temp = GetHurdleObjectInfoAt(showHurdleItemList[i].hurdleNum);
			
			if (temp != null)
			{
				temp.show = false;
				hideHurdleItemList.Add(showHurdleItemList[i]);
				showHurdleItemList[i].reset();
				showHurdleItemList.Remove(showHurdleItemList[i]);
			}
		}
		
		for (int i = 0; i < hideHurdleItemList.Count; i++)
		{
			hurdleItemPool.Push(hideHurdleItemList[i]);
			hideHurdleItemList.Remove(hideHurdleItemList[i]);
		}
		
		// Example at checkY 2000: stage 16 (1367) stays hidden and stage 30 (2211) is shown.
		for (int i = 0; i < stageItemListObjectInfo.Count; i++)
		{
			if (!stageItemListObjectInfo[i].show)
			{
				if (checkY + 1136 >= stageItemListObjectInfo[i].position.y)
				{
					if (checkY <= stageItemListObjectInfo[i].position.y)
					{
						StageItem item = stageItemPool.Pop();
						
						StringBuilder str = new StringBuilder();
						str.AppendFormat("stage_{0}", stageItemListObjectInfo[i].stageNum);
						item.name = str.ToString();
						
						// The manager passes itself to init, so the item can reach the map.
						item.init(this, null, stageItemListObjectInfo[i]);
						
						showStageItemList.Add(item);
					}
				}
			}
		}
		
		for (int i = 0; i < showStageItemList.Count; i++)
		{
			if (checkY + 1136 >= showStageItemList[i].position.y)
			{
				if (checkY <= showStageItemList[i].position.y)
				{
					continue;
				}
			}
			
			// The descriptor is found by stageNum. Its show flag is cleared so that it can be
			// popped again later.
			ObjectInfo temp = GetStageObjectInfoAt(showStageItemList[i].stageNum);
			
			if (temp != null)
			{
				temp.show = false;
				hideStageItemList.Add(showStageItemList[i]);
				showStageItemList[i].reset();
				showStageItemList.Remove(showStageItemList[i]);
			}
		}
		
		// Each pass pushes the item at i back into stageItemPool and removes it from the staging
		// list.
		for (int i = 0; i < hideStageItemList.Count; i++)
		{
			stageItemPool.Push(hideStageItemList[i]);
			hideStageItemList.Remove(hideStageItemList[i]);
		}
		
		for (int i = 0; i < profileItemListObjectInfo.Count; i++)
		{
			if (!profileItemListObjectInfo[i].show)
			{
				if (checkY + 1136 >= profileItemListObjectInfo[i].position.y)
				{
					if (checkY <= profileItemListObjectInfo[i].position.y)
					{
						// Profile descriptors are flagged here before popping, so the next frame
						// skips them.
						profileItemListObjectInfo[i].show = true;
						
						ProfileItem temp = profilePool.Pop();
						
						StringBuilder str = new StringBuilder();
						str.AppendFormat("profile_{0}", profileItemListObjectInfo[i].stageNum);
						temp.name = str.ToString();
						
						temp.init(profileItemListObjectInfo[i],this,null);
						
						showprofileItemList.Add(temp);
					}
				}
			}
		}
		
		for (int i = 0; i < showprofileItemList.Count; i++)
		{
			if (checkY + 1136 >= showprofileItemList[i].position.y)
			{
				if (checkY <= showprofileItemList[i].position.y)
				{
					continue;
				}
			}
			
			ObjectInfo temp = GetProfileObjectInfoAt(showprofileItemList[i].stageNum);
			
			if (temp != null)
			{
				temp.show = false;
				hideprofileItemList.Add(showprofileItemList[i]);
				showprofileItemList[i].reset();
				showprofileItemList.Remove(showprofileItemList[i]);
			}
		}
		
		for (int i = 0; i < hideprofileItemList.Count; i++)
		{
			profilePool.Push(hideprofileItemList[i]);
			hideprofileItemList.Remove(hideprofileItemList[i]);
		}
		
		// Clouds use the widest band, [checkY - 1236, checkY + 2272], so a finishing cloud appears
		// about two chapters early.
		for (int i = 0; i < cloudListObjectInfo.Count; i++)
		{
			if (!cloudListObjectInfo[i].show)
			{
				if (checkY + 2272 >= cloudListObjectInfo[i].position.y)
				{
					if (checkY - 1236 <= cloudListObjectInfo[i].position.y)
					{
						CloudItem cloudItem = cloudPool.Pop();
						
						StringBuilder str = new StringBuilder();
						str.AppendFormat("cloud_finish_{0}", cloudListObjectInfo[i].index);
						cloudItem.name = str.ToString();
						
						cloudItem.init(cloudListObjectInfo[i]);
						
						showCloudList.Add(cloudItem);
					}
				}
			}
		}
		
		for (int i = 0; i < showCloudList.Count; i++)
		{
			if (checkY + 2272 >= showCloudList[i].position.y)
			{
				if (checkY - 1236 <= showCloudList[i].position.y)
				{
					continue;
				}
			}
			
			// Clouds are matched by episode index (chapterNum / 2), the same value used in their
			// names.
			ObjectInfo temp = GetCloudItemObjectInfoAt(showCloudList[i].index);
			
			if (temp != null)
			{
				temp.show = false;
				hideCloudList.Add(showCloudList[i]);
				showCloudList[i].reset();
				showCloudList.Remove(showCloudList[i]);
			}
		}
		
		for (int i = 0; i < hideCloudList.Count; i++)
		{
			cloudPool.Push(hideCloudList[i]);
			hideCloudList.Remove(hideCloudList[i]);
		}
	}
	
	/// <summary>
	/// Each lookup below returns the first entry with the matching key, or null when none matches.
	/// </summary>
	public ObjectInfo GetHurdleObjectInfoAt(int hurdleNum)
	{
		foreach(ObjectInfo temp in hurdleItemListObjectInfo)
		{
			if (temp.hurdleNum == hurdleNum)
			{
				return temp;
			}
		}
		
		return null;
	}
	
	public ObjectInfo GetStageObjectInfoAt(int stageNum)
	{
		foreach (ObjectInfo temp in stageItemListObjectInfo)
		{
			if (temp.stageNum == stageNum)
			{
				return temp;
			}
		}
		
		return null;
	}
	
	public ObjectInfo GetProfileObjectInfoAt(int stageNum)
	{
		foreach (ObjectInfo temp in profileItemListObjectInfo)
		{
			if (temp.stageNum == stageNum)
			{
				return temp;
			}
		}
		
		return null;
	}
	
	public ObjectInfo GetHurdleBgObjectInfoAt(int index)
	{
		foreach (ObjectInfo temp in hurdleBgListObjectInfo)
		{
			if (temp.index == index)
			{
				return temp;
			}
		}
		
		return null;
	}
	
	public ObjectInfo GetCloudItemObjectInfoAt(int index)
	{
		foreach (ObjectInfo temp in cloudListObjectInfo)
		{
			if (temp.index == index)
			{
				return temp;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Same as the index overload, but matches the descriptor's name, such as cloud_finish_1.
	/// </summary>
	public ObjectInfo GetCloudItemObjectInfoAt(string objName)
	{
		foreach (ObjectInfo temp in cloudListObjectInfo)
		{
			if (temp.name == objName)
			{
				return temp;
			}
		}
		
		return null;
	}
	
	public GameObjectInfo GetBgObjectInfoAt(int index)
	{
		foreach (GameObjectInfo temp in bgListObjectInfo)
		{
			if (temp.index == index)
			{
				return temp;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Matches the cached sprite's name, which checkBGVisible sets to the bgNum as text.
	/// </summary>
	public Sprite GetBgSprite(string name)
	{
		for (int i = 0; i < bgSprites.Count; i++)
		{
			Sprite temp = bgSprites[i];
			
			if (temp != null && temp.name == name)
			{
				return temp;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// True while any visible background still uses this bgNum. The prune loop keeps such a sprite
	/// cached.
	/// </summary>
	public bool GetBgSpriteUse(int index)
	{
		for (int i = 0; i < showBgList.Count; i++)
		{
			if (showBgList[i].bgNum == index)
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Searches only the shown decorations, since only those can be hidden.
	/// </summary>
	public ObjectInfo GetMapObjectInfoNewAt(string name)
	{
		foreach (ObjectInfo temp in showMapObjectList)
		{
			if (temp.name == name)
			{
				return temp;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Returns the first live decoration with that name.
	/// </summary>
	public GameObject GetMapObject(string name)
	{
		foreach (GameObject temp in mapObjectsList)
		{
			if (temp.name == name)
			{
				return mapObjectsList[mapObjectsList.IndexOf(temp)];
			}
		}
		
		return null;
	}
	
	private GameObject CreateMapObject( string path )
	{
		// The new instance is parented under buildObject at local zero. The caller then sets its
		// real position. If AssetManager returns null, null is passed on.
		GameObject tempPrefab = AssetManager.it.GetGameObject( path );

		if (tempPrefab != null)
		{
			tempPrefab.transform.SetParent(_buildObject.transform);
			tempPrefab.transform.localPosition = Vector3.zero;
		}
		
		return tempPrefab;
	}
}
