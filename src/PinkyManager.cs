/*
 * Drives the player's marker on the stage-tree world map, for both the normal map (manager) and
 * the event map (eventManager), chosen by GameState.isEventStage. init parents the marker under
 * the active tree, picks the starting stage and calls setCurrentPosition to place it on a stage or
 * hurdle entry. checkMovePosition fills _targetStageNumList with waypoints, and Update takes them
 * one at a time while the manager's pinkyMove flag is set and bMove is false. Each finished tween
 * calls moveComplete; when the queue is empty this either opens the stage-start flow through a
 * friend-score request or runs the hurdle chain, which is a balloon effect, a server unlock, a
 * reward popup, StartMoveEvent, an unlock animation or cloud fade, and then checkMovePosition
 * again. The manager's pinkyMove and fadeInCloud flags, bMove, the waypoint queue and
 * targetHurdleNum are the state these steps share.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using AldeLia;
using DG.Tweening;
using UnityEngine.EventSystems;

/// <summary>
/// One waypoint for the marker. type decides whether Update moves it as a hurdle (one linear tween,
/// optionally moving the hurdle object too) or as a stage hop with a bounce. stageNum is used to
/// sort and to find the StageItem to bounce, and hurdleNum to find the hurdle object.
/// </summary>
public class PinkyMovePosList
{
	public ObjectInfo.ObjectType type = ObjectInfo.ObjectType.NONE;
	/// <summary>
	/// Local position inside the tree. Hurdle waypoints built with the hurdle flag in
	/// checkMovePosition are raised by 120 on y.
	/// </summary>
	public Vector2 position = Vector2.zero;
	public int stageNum = 0;
	public int hurdleNum = 0;
}

public class PinkyManager : SYTARABehaviour, IPointerDownHandler, IPointerClickHandler, IPointerExitHandler
{
	/// <summary>
	/// Prefix for the asset-bundle object "stage_unlock" that StartMoveEvent spawns over an opened
	/// hurdle.
	/// </summary>
	private const string ASSETBUNDLE_PATH = "AssetBundle/Prefab/World/";


    /// <summary>
    /// Target of a tap when the user is not at a hurdle. MovieComplete nulls both item references,
    /// so taps do nothing until they are assigned again.
    /// </summary>
    public StageItem stageItem;
    public HurdleItem hurdleItem;
	/// <summary>
	/// FIFO of pending waypoints. Update starts a tween for index 0 and removes it at once. While
	/// it is non-empty, OnPointerClick ignores taps.
	/// </summary>
	public List<PinkyMovePosList> _targetStageNumList = new List<PinkyMovePosList>();
	
    [SerializeField]
    private TreeMapManager manager;
    [SerializeField]
    private EventTreeMapManager eventManager;
    [SerializeField]
    private GameObject myProfileObject;
    private GameObject myProfile;
    /// <summary>
    /// Stage the marker currently stands on, set only in init. Stage waypoints are taken from
    /// stages strictly above it.
    /// </summary>
    private int _currentStageNum = 0;
    /// <summary>
    /// Inclusive upper bound for stage waypoints, set at the start of each checkMovePosition call
    /// before the range filters read it.
    /// </summary>
    private int _targetStageNum = 0;
    /// <summary>
    /// True only when init's stageNum is at or past the stage count and the user has at least one
    /// star there. It switches setCurrentPosition to hurdle placement and changes the hurdle
    /// branches of checkMovePosition and moveComplete.
    /// </summary>
    public bool allClear = false;

    /// <summary>
    /// Every descendant of the episode object, inactive ones included, searched by name ("stage_N",
    /// "hurdle_") for stage and hurdle objects.
    /// </summary>
    Transform[] episodeTransforms;
    /// <summary>
    /// True from the moment Update starts a waypoint tween until moveComplete runs, so only one
    /// waypoint is in flight at a time.
    /// </summary>
    public bool bMove;
    /// <summary>
    /// Set when checkMovePosition queues a chapter-ending hurdle waypoint. Update then tweens the
    /// matching hurdle object to the same spot as the marker.
    /// </summary>
    private bool moveBoat = false;

    /// <summary>
    /// Reward record read by OnGetReward and OnGetCoinHeart for reward_type, reward_sub and
    /// reward_count.
    /// </summary>
    private DailyRewardData selectItem;
    /// <summary>
    /// Hurdle being opened, stored by MovieComplete. Later steps test targetHurdleNum %
    /// CHAPTER_COUNT == 0 to split chapter-ending hurdles (cloud fade) from ordinary ones (unlock
    /// animation).
    /// </summary>
    private int targetHurdleNum;
    /// <summary>
    /// Unlock animation instance created in StartMoveEvent and destroyed in onComplete when its
    /// animation ends.
    /// </summary>
    private GameObject hurdleObject;

    /// <summary>
    /// Order matters here. Parenting comes first, then beforeStage is clamped, then
    /// _currentStageNum and allClear are set, because setCurrentPosition reads both. For example,
    /// beforeStage 0 becomes 1, and beforeStage 200 on a map whose lastStageNum is 150 becomes 150.
    /// </summary>
    public void init(int stageNum, GameObject episodeObject)
    {
        this.allClear = false;

        bool isEventStage = GameState.isEventStage;
        if (!isEventStage)
        {
            this.transform.SetParent(this.manager.treeObject().transform);
        }
        else
        {
            this.transform.SetParent(this.eventManager.treeObject().transform);
        }

        // The profile child is created once and reused on later init calls. It is placed at world
        // y 60 when created.
        if (myProfile == null)
        {
            myProfile = Instantiate(myProfileObject);
            myProfile.name = "myProfile";
            myProfile.transform.SetParent(this.transform);
            myProfile.transform.position = new Vector3(0, 60, 0);
        }
        
        // Passing true includes inactive children, so stages and hurdles that are hidden now can
        // still be found by name later.
        episodeTransforms = episodeObject.GetComponentsInChildren<Transform>(true);
        this.bMove = false;
        SYTARADebug.Log("GameState.beforeStage = " + GameState.beforeStage);

        if (!isEventStage)
        {
            GameState.beforeStage = Mathf.Clamp(GameState.beforeStage, 1, this.manager.lastStageNum);
        }
        else
        {
            GameState.beforeStage = Mathf.Clamp(GameState.beforeStage, 1, this.eventManager.lastStageNum);
        }

        // On a retry the marker stays on the stage that was just played. Otherwise it starts at
        // the previous stage, so a following checkMovePosition can walk it forward to the new one.
        if (!GameState.retryPlayGame)
        {
            this._currentStageNum = GameState.beforeStage;
        }
        else
        {
            this._currentStageNum = stageNum;
        }

        GameUserData ud = GameUserData.it;
        int numStage = 0;

        if (!isEventStage)
        {
            numStage = DataManager.it.NumOfStage();
        }
        else
        {
            numStage = DataManager.it.NumOfEventStage();
        }
        
        // Example: with 100 stages, stageNum 100 whose user record has 2 stars gives allClear
        // true. A missing record or 0 stars leaves it false.
        if (stageNum >= numStage)
        {
            UserStage us = ud.GetUserStageDataAt(stageNum, isEventStage);
            int numStar = 0;

            if (us != null)
            {
                numStar = us.numStar;

                if (numStar > 0)
                {
                    this.allClear = true;
                }
            }
        }

        setCurrentPosition(isEventStage);

		// The queue is emptied after placement, so waypoints left over from an earlier map cannot
		// run on this one.
		_targetStageNumList.Clear();
    }

	/// <summary>
	/// Leaving the marker while pressed marks the stage as exited. OnPointerClick then ignores the
	/// release, so a press dragged off the marker does not start a stage.
	/// </summary>
	public void OnPointerExit(PointerEventData eventData)
    {
        if (this.stageItem != null)
        {
            this.stageItem.GetComponent<StageItem>().bExit = true;
        }
    }

	/// <summary>
	/// A new press clears the exit mark set by OnPointerExit, so an ordinary tap can select the
	/// stage.
	/// </summary>
	public void OnPointerDown (PointerEventData eventData)
    {
        if (this.stageItem != null)
        {
            this.stageItem.GetComponent<StageItem>().bExit = false;
        }
    }

	/// <summary>
	/// A tap is ignored when the active manager is missing, when the map is moving or fading
	/// clouds, when a tween is running, or when waypoints are still queued. Otherwise it opens the
	/// hurdle if the user's last stage is in a hurdle, and the stage if not.
	/// </summary>
	public void OnPointerClick(PointerEventData eventData)
    {
        if (GameState.isEventStage)
        {
            if (this.eventManager != null)
            {
                if (this.eventManager.pinkyMove == true)
                {
                    return;
                }

                if (this.eventManager.fadeInCloud == true)
                {
                    return;
                }
            }
            else
            {
                return;
            }
        }
        else
        {
            if (this.manager != null)
            {
                if (this.manager.pinkyMove == true)
                {
                    return;
                }

                if (this.manager.fadeInCloud == true)
                {
                    return;
                }
            }
            else
            {
                return;
            }
        }

        if (this.bMove == true)
        {
            return;
        }

        // 이동 중이면 패스
        if (this._targetStageNumList.Count > 0)
            return;

        GameUserData ud = GameUserData.it;
        bool bHurdle = false;
        if (GameState.isEventStage)
        {
            // Event progress is stored offset by EVENT_STAGE_START_NUM. Subtracting it gives the
            // event map's own stage number before InHurdle is asked.
            bHurdle = ud.InHurdle(ud.eventLastStage - EventTreeMapManager.EVENT_STAGE_START_NUM);
        }
        else
        {
            bHurdle = ud.InHurdle(ud.lastStage);
        }

        if (bHurdle)
        {
            if (this.hurdleItem != null)
            {
                // The hurdle is only selected while GetPopup returns no PopupEpisodeUnlock, so a
                // second unlock popup is not stacked on an open one.
                BasePopup obj = PopupManager.it.GetPopup(typeof(PopupEpisodeUnlock));
                if ( obj == null)
                {
                    this.hurdleItem.GetComponent<HurdleItem>().selectHurdle();
                }
            }
        }
        else
        {
            if (this.stageItem != null)
            {
                // 스테이지 클릭은 이제 OnPointerClick 이벤트에서 처리하도록 수정합니다.
                if (this.stageItem.GetComponent<StageItem>().bExit == true)
                {
                    return;
                }
                this.stageItem.GetComponent<StageItem>().selectStage();
            }
        }
    }

    /// <summary>
    /// Places the marker without animation. In the allClear case, and only when
    /// GameState.firstClear is false, it uses the hurdle numbered lastStage / HURDLE_STAGE_GAP
    /// (integer division); otherwise it uses the stage entry equal to _currentStageNum. With a gap
    /// of 20, for instance, lastStage 60 selects hurdle 3 and 59 selects hurdle 2.
    /// </summary>
    public void setCurrentPosition(bool eventStage)
    {
        bool bUpdate = false;

        if (allClear == true && GameState.firstClear == false)
        {
            GameUserData ud = GameUserData.it;
            int lastStage = 0;
            if (!eventStage)
            {
                // Caps the user's last stage at the number of stages, so a value past the end
                // still maps to the final hurdle.
                lastStage = ud.lastStage <= DataManager.it.NumOfStage() ? ud.lastStage : DataManager.it.NumOfStage();
            }
            else
            {
                lastStage = ud.eventLastStage - EventTreeMapManager.EVENT_STAGE_START_NUM <= DataManager.it.NumOfEventStage() ? ud.eventLastStage - EventTreeMapManager.EVENT_STAGE_START_NUM : DataManager.it.NumOfEventStage();
            }

            if (!eventStage)
            {
                for (int i = 0; i < this.manager.hurdleItemListObjectInfo.Count; i++)
                {
                    ObjectInfo info = this.manager.hurdleItemListObjectInfo[i];

                    if (info == null)
                    {
                        continue;
                    }

                    int hurdleNum = info.hurdleNum;
                    if (hurdleNum == (lastStage / TreeMapManager.HURDLE_STAGE_GAP))
                    {
                        this.transform.localPosition = info.position;
                        bUpdate = true;
                        break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < this.eventManager.hurdleItemListObjectInfo.Count; i++)
                {
                    ObjectInfo info = this.eventManager.hurdleItemListObjectInfo[i];

                    if (info == null)
                    {
                        continue;
                    }

                    int hurdleNum = info.hurdleNum;
                    if (hurdleNum == (lastStage / TreeMapManager.HURDLE_STAGE_GAP))
                    {
                        this.transform.localPosition = info.position;
                        bUpdate = true;
                        break;
                    }
                }
            }
        }
        else
        {
            if (!eventStage)
            {
                for (int i = 0; i < this.manager.stageItemListObjectInfo.Count; i++)
                {
                    ObjectInfo info = this.manager.stageItemListObjectInfo[i];

                    if (info == null)
                    {
                        continue;
                    }

                    int stageNum = info.stageNum;
                    if (stageNum == _currentStageNum)
                    {
                        this.transform.localPosition = info.position;
                        bUpdate = true;
                        break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < this.eventManager.stageItemListObjectInfo.Count; i++)
                {
                    ObjectInfo info = this.eventManager.stageItemListObjectInfo[i];

                    if (info == null)
                    {
                        continue;
                    }

                    int stageNum = info.stageNum;
                    if (stageNum == _currentStageNum)
                    {
                        this.transform.localPosition = info.position;
                        bUpdate = true;
                        break;
                    }
                }
            }
        }

        // If no entry matched, the marker is hidden rather than left at a stale position. A match
        // shows it again.
        if (bUpdate == false)
        {
            this.gameObject.SetActive(false);
        }
        else
        {
            this.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// World position of the first descendant named "stage_N" that has a StageItem. Returns
    /// Vector3.zero when none is found, so callers cannot tell a miss from a stage at the origin.
    /// </summary>
    public Vector3 getPlayedStagePosition(int stageNum)
    {
        Vector3 position = Vector3.zero;
        string stageName = "stage_" + stageNum;
        for (int i = 0; i < this.episodeTransforms.Length; i++)
        {
            Transform objTransform = episodeTransforms[i];

            if (objTransform == null)
            {
                continue;
            }

            if(objTransform.name == stageName && objTransform.gameObject.GetComponent<StageItem>() != null)
            {
                position = objTransform.gameObject.transform.position;
                break;
            }
        }
        return position;
    }
	
	/// <summary>
	/// Rebuilds the waypoint queue and reports whether anything usable was queued. The first branch
	/// runs only when the hurdle flag is set and hurdleNum is a multiple of CHAPTER_COUNT: it
	/// queues that hurdle, then stages in (current, target]. Otherwise, if the clamped target is in
	/// a hurdle, it queues one hurdle derived from the user's last stage. If not, it queues sorted
	/// stage waypoints. The hurdle flag with any other hurdleNum falls through to these later
	/// branches.
	/// </summary>
	public bool checkMovePosition(int targetStageNum, bool hurdle = false, int hurdleNum = 0)
	{
        GameUserData ud = GameUserData.it;
		bool ok = false;
        bool isEventStage = GameState.isEventStage;

        int stageCount = 0;
        if (!isEventStage)
        {
            stageCount = DataManager.it.NumOfStage();
        }
        else
        {
            stageCount = DataManager.it.NumOfEventStage();
        }

        // Clamped only for the InHurdle test: target 0 is checked as stage 1. The unclamped value
        // is still stored as _targetStageNum.
        int lastStage = Mathf.Clamp(targetStageNum, 1, stageCount);

        bool bHurdle = ud.InHurdle(lastStage);
		// Must be stored before the range filters below, which compare against _targetStageNum
		// rather than the parameter.
		this._targetStageNum = targetStageNum;
		this._targetStageNumList.Clear();
		
        if (hurdle)
        {
            // bMove is cleared here, so a chapter-ending hurdle move can start in the next Update
            // even if a previous tween's completion has not run.
            this.bMove = false;

		    // Chapter-ending hurdle test, shared with ShowHurdleClearReward, StartMoveEvent and
		    // onComplete. hurdleNum 0 also passes, since 0 % n is 0.
		    bool b = ( hurdleNum % TreeMapManager.CHAPTER_COUNT == 0 ? true : false );
		    if(b)
		    {
                if (!isEventStage)
                {
                    for (int i = 0; i < manager.hurdleItemListObjectInfo.Count; i++)
                    {
                        ObjectInfo info = manager.hurdleItemListObjectInfo[i];

                        if (info == null)
                        {
                            continue;
                        }

                        int hurdleNumber = info.hurdleNum;
                        if (hurdleNumber == hurdleNum)
                        {
                            ok = true;
                            PinkyMovePosList posInfo = new PinkyMovePosList();

                            posInfo.type = ObjectInfo.ObjectType.HurdleItem;
                            posInfo.hurdleNum = hurdleNumber;
                            // Raised by 120 on y to match the lift OnCompleteBoatMove later writes
                            // into the stored hurdle entry.
                            posInfo.position = new Vector2(info.position.x, info.position.y + 120);

                            _targetStageNumList.Add(posInfo);
                            this.moveBoat = true;
                            break;
                        }

                    }
                    for (int i = 0; i < manager.stageItemListObjectInfo.Count; i++)
                    {
                        ObjectInfo info = manager.stageItemListObjectInfo[i];

                        if (info == null)
                        {
                            continue;
                        }

                        int stageNumber = info.stageNum;
                        // Example: current 5, target 8 queues stages 6, 7 and 8, in the order they
                        // appear in the manager's list. A target at or below current queues none.
                        if (stageNumber > _currentStageNum && stageNumber <= _targetStageNum)
                        {
                            PinkyMovePosList posInfo = new PinkyMovePosList();

                            posInfo.type = ObjectInfo.ObjectType.StageItem;
                            posInfo.stageNum = stageNumber;
                            posInfo.position = info.position;

                            _targetStageNumList.Add(posInfo);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < eventManager.hurdleItemListObjectInfo.Count; i++)
                    {
                        ObjectInfo info = eventManager.hurdleItemListObjectInfo[i];

                        if (info == null)
                        {
                            continue;
                        }

                        int hurdleNumber = info.hurdleNum;
                        if (hurdleNumber == hurdleNum)
                        {
                            ok = true;
                            PinkyMovePosList posInfo = new PinkyMovePosList();

                            posInfo.type = ObjectInfo.ObjectType.HurdleItem;
                            posInfo.hurdleNum = hurdleNumber;
                            posInfo.position = new Vector2(info.position.x, info.position.y + 120);

                            _targetStageNumList.Add(posInfo);
                            this.moveBoat = true;
                            break;
                        }
                    }
                    for (int i = 0; i < eventManager.stageItemListObjectInfo.Count; i++)
                    {
                        ObjectInfo info = eventManager.stageItemListObjectInfo[i];

                        if (info == null)
                        {
                            continue;
                        }

                        int stageNumber = info.stageNum;
                        if (stageNumber > _currentStageNum && stageNumber <= _targetStageNum)
                        {
                            PinkyMovePosList posInfo = new PinkyMovePosList();

                            posInfo.type = ObjectInfo.ObjectType.StageItem;
                            posInfo.stageNum = stageNumber;
                            posInfo.position = info.position;

                            _targetStageNumList.Add(posInfo);
                        }
                    }
                }

                // Returns without sorting. The hurdle waypoint was added first and keeps stageNum
                // 0, so Update handles it before the stages. ok is true only if the hurdle entry
                // was found, even when stage waypoints were queued.
                return ok;
		    }
		}


        if (bHurdle)
        {
            int hurdleStage = 0;
            if (!isEventStage)
            {
                // The hurdle is derived from the user's stored progress, capped at the stage
                // count, not from targetStageNum.
                hurdleStage = ud.lastStage <= DataManager.it.NumOfStage() ? ud.lastStage : DataManager.it.NumOfStage();
            }
            else
            {
                hurdleStage = ud.eventLastStage - EventTreeMapManager.EVENT_STAGE_START_NUM <= DataManager.it.NumOfEventStage() ? ud.eventLastStage - EventTreeMapManager.EVENT_STAGE_START_NUM : DataManager.it.NumOfEventStage();
            }

            // At or past the final stage, the final hurdle is queued only when allClear. Otherwise
            // ok stays false and the queue stays empty.
            if (hurdleStage >= stageCount)
            {
                ok = false;
                if (this.allClear == true)
                {
                    if (!isEventStage)
                    {
                        for (int i = 0; i < this.manager.hurdleItemListObjectInfo.Count; i++)
                        {
                            ObjectInfo info = this.manager.hurdleItemListObjectInfo[i];

                            if (info == null)
                            {
                                continue;
                            }

                            int hurdleNumber = info.hurdleNum;
                            if (hurdleNumber == (hurdleStage / TreeMapManager.HURDLE_STAGE_GAP))
                            {
                                ok = true;
                                PinkyMovePosList posInfo = new PinkyMovePosList();

                                posInfo.type = ObjectInfo.ObjectType.HurdleItem;
                                posInfo.hurdleNum = hurdleNumber;
                                posInfo.position = info.position;

                                _targetStageNumList.Add(posInfo);
                                break;
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < eventManager.hurdleItemListObjectInfo.Count; i++)
                        {
                            ObjectInfo info = eventManager.hurdleItemListObjectInfo[i];

                            if (info == null)
                            {
                                continue;
                            }

                            int hurdleNumber = info.hurdleNum;
                            if (hurdleNumber == (hurdleStage / TreeMapManager.HURDLE_STAGE_GAP))
                            {
                                ok = true;
                                PinkyMovePosList posInfo = new PinkyMovePosList();

                                posInfo.type = ObjectInfo.ObjectType.HurdleItem;
                                posInfo.hurdleNum = hurdleNumber;
                                posInfo.position = info.position;

                                _targetStageNumList.Add(posInfo);
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                // Before the final stage, the hurdle numbered hurdleStage / HURDLE_STAGE_GAP is
                // queued at its stored position, without the 120 lift and without moving the
                // hurdle object.
                if (!isEventStage)
                {
                    for (int i = 0; i < manager.hurdleItemListObjectInfo.Count; i++)
                    {
                        ObjectInfo info = manager.hurdleItemListObjectInfo[i];

                        if (info == null)
                        {
                            continue;
                        }

                        int hurdleNumber = info.hurdleNum;
                        if (hurdleNumber == (hurdleStage / TreeMapManager.HURDLE_STAGE_GAP))
                        {
                            ok = true;
                            PinkyMovePosList posInfo = new PinkyMovePosList();

                            posInfo.type = ObjectInfo.ObjectType.HurdleItem;
                            posInfo.hurdleNum = hurdleNumber;
                            posInfo.position = info.position;

                            _targetStageNumList.Add(posInfo);
                            break;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < eventManager.hurdleItemListObjectInfo.Count; i++)
                    {
                        ObjectInfo info = eventManager.hurdleItemListObjectInfo[i];

                        if (info == null)
                        {
                            continue;
                        }

                        int hurdleNumber = info.hurdleNum;
                        if (hurdleNumber == (hurdleStage / TreeMapManager.HURDLE_STAGE_GAP))
                        {
                            ok = true;
                            PinkyMovePosList posInfo = new PinkyMovePosList();

                            posInfo.type = ObjectInfo.ObjectType.HurdleItem;
                            posInfo.hurdleNum = hurdleNumber;
                            posInfo.position = info.position;

                            _targetStageNumList.Add(posInfo);
                            break;
                        }
                    }
                }
            }
        }

        else
        {
            /// ( _targetStageNum - _currentStageNum ) 수 만큼의 list가 생성됨 : 지나온 스테이지 번호와 위치
            if (!isEventStage)
            {
                // The range filter keeps stages strictly above the current one and up to the
                // target, one waypoint per stage entry found.
                for (int i = 0; i < manager.stageItemListObjectInfo.Count; i++)
                {
                    ObjectInfo info = manager.stageItemListObjectInfo[i];

                    if (info == null)
                    {
                        continue;
                    }

                    int stageNumber = info.stageNum;
                    if (stageNumber > _currentStageNum && stageNumber <= _targetStageNum)
                    {
                        PinkyMovePosList posInfo = new PinkyMovePosList();

                        posInfo.type = ObjectInfo.ObjectType.StageItem;
                        posInfo.stageNum = stageNumber;
                        posInfo.position = info.position;

                        _targetStageNumList.Add(posInfo);
                    }
                }
            }
            else
            {
                for (int i = 0; i < eventManager.stageItemListObjectInfo.Count; i++)
                {
                    ObjectInfo info = eventManager.stageItemListObjectInfo[i];

                    if (info == null)
                    {
                        continue;
                    }

                    int stageNumber = info.stageNum;
                    if (stageNumber > _currentStageNum && stageNumber <= _targetStageNum)
                    {
                        PinkyMovePosList posInfo = new PinkyMovePosList();

                        posInfo.type = ObjectInfo.ObjectType.StageItem;
                        posInfo.stageNum = stageNumber;
                        posInfo.position = info.position;

                        _targetStageNumList.Add(posInfo);
                    }
                }
            }

            if (_targetStageNumList.Count > 0)
            {
                ok = true;
                // The hurdle flag can only reach this point with a hurdleNum that is not a chapter
                // multiple. The map's pinkyMove is set here directly, and the callers also assign
                // the returned value to it.
                if (hurdle)
                {
                    if (!isEventStage)
                    {
                        this.manager.pinkyMove = ok;
                    }
                    else
                    {
                        this.eventManager.pinkyMove = ok;
                    }
                }

                // Sorted ascending by stageNum so Update visits stages in order, e.g. [8, 6, 7]
                // becomes [6, 7, 8]. Equal numbers keep no guaranteed order.
                _targetStageNumList.Sort(delegate (PinkyMovePosList c1, PinkyMovePosList c2)
                {
                    if (c1.stageNum > c2.stageNum) return 1;
                    if (c1.stageNum < c2.stageNum) return -1;
                    return 0;
                });
            }
        }
		
		return ok;
	}
	
	/// <summary>
	/// Per frame, does nothing unless the active manager exists, no cloud fade is running and its
	/// pinkyMove is true. When idle with waypoints queued, it starts one tween for the head
	/// waypoint and dequeues it at once, so moveComplete sees an empty queue only after the last
	/// waypoint's tween has finished.
	/// </summary>
	void Update () 
	{
        if (GameState.isEventStage)
        {
            if (this.eventManager != null)
            {
                if (this.eventManager.fadeInCloud)
                {
                    return;
                }

                if (!this.eventManager.pinkyMove)
                {
                    return;
                }
            }
            else
            {
                return;
            }
        }
        else
        {
            if (this.manager != null)
            {
                if (this.manager.fadeInCloud)
                {
                    return;
                }

                if (!this.manager.pinkyMove)
                {
                    return;
                }
            }
            else
            {
                return;
            }
        }

		if (this._targetStageNumList.Count > 0 && !this.bMove)
		{
            // Set before any tween starts and cleared only in moveComplete, which keeps later
            // frames from starting a second waypoint.
            this.bMove = true;
            // Stays 0 for stage waypoints, so moveComplete receives 0 after a stage hop.
            int hurdleNum = 0;

			PinkyMovePosList posInfo = _targetStageNumList[0];
			
			if (posInfo != null)
			{
				if (posInfo.type == ObjectInfo.ObjectType.HurdleItem)
				{
					hurdleNum = posInfo.hurdleNum;
                    // Hurdle moves are one second, linear, for both the marker and, when moveBoat
                    // is set, the hurdle object.
                    float moveTime = 1.0f;
                    if (this.moveBoat)
                    {
						for (int i = 0; i < this.episodeTransforms.Length; i++)
						{
							Transform objTransform = episodeTransforms[i];
							
							if (objTransform == null)
							{
								continue;
							}
							
							// The hurdle object is found by a name containing "hurdle_" together
							// with a matching HurdleItem.hurdleNum. Its balloon is hidden before
							// it moves with the marker.
							if (objTransform.name.Contains("hurdle_") && objTransform.GetComponent<HurdleItem>() != null)
							{
                                int hurdle = objTransform.GetComponent<HurdleItem>().hurdleNum;
								
								if (hurdle == hurdleNum)
								{
                                    if(objTransform.GetComponent<HurdleItem>().balloon != null)
                                        objTransform.GetComponent<HurdleItem>().balloon.SetActive(false);

                                    objTransform.gameObject.transform.DOLocalMove(posInfo.position, moveTime).OnComplete(()=>OnCompleteBoatMove(hurdleNum)).SetEase(Ease.Linear);
                                    
                                    break;
								}
							}
						}
                    }

                    // Only the marker's tween calls moveComplete. The hurdle object's own tween
                    // ends in OnCompleteBoatMove.
                    transform.DOLocalMove(posInfo.position, moveTime).OnComplete(() => moveComplete(hurdleNum)).SetEase(Ease.Linear);
                }
				else
				{
				    bool isEventStage = GameState.isEventStage;
				    // A stage hop targets the visible StageItem with the waypoint's stageNum. The
				    // sequence is a 0.5 s move, then the item scales to 1.4 and back to 1.0 over
				    // 0.1 s each, about 0.7 s in total, before OnActionComplete runs.
				    List<StageItem> stageItemList = isEventStage ? eventManager.showStageItemList : manager.showStageItemList;
				    for (int i = 0; i < stageItemList.Count; i++)
    				{
				        StageItem item = stageItemList[i];
                        if (item != null && item.stageNum == posInfo.stageNum)
                        {
				            //단계 1. 줄단위로 쭉 이동
                            Sequence animSeq = null;
                            animSeq = DOTween.Sequence();
                            
                            animSeq.Append(transform.DOLocalMove(posInfo.position, 0.5f).SetEase(Ease.Linear));
                            //단계 2. 마리오의 스프링처럼 한번 출렁임.
					        animSeq.Append(item.transform.DOScale(1.40f, 0.1f));
                            //단계 3. 도착 후 출렁임.
                            animSeq.Append(item.transform.DOScale(1.0f, 0.1f).OnComplete(()=>OnActionComplete(hurdleNum)));
                            animSeq.Play();
                            break;
                        }
    				}
				}
			}

            // Removes the first entry equal to the head reference, which is index 0. It runs
            // whether or not a tween was started above.
            _targetStageNumList.Remove(_targetStageNumList[0]);
		}
	}

    /// <summary>
    /// Runs at the end of the stage-hop sequence and passes the hurdle number on to moveComplete.
    /// </summary>
    private void OnActionComplete(int hurdleNum)
    {
        moveComplete(hurdleNum);
    }

    /// <summary>
    /// Adds 120 to the stored y of the hurdle entry, matching the lifted waypoint. The lookup
    /// always goes through the normal-map manager, even in event mode.
    /// </summary>
    private void OnCompleteBoatMove(int hurdleNum)
    {
        ObjectInfo hurldeInfo = this.manager.GetHurdleObjectInfoAt(hurdleNum);
        if (hurldeInfo != null)
        {
            hurldeInfo.position = new Vector2(hurldeInfo.position.x, hurldeInfo.position.y + 120);
        }
    }

    /// <summary>
    /// Shows friends ranked on the selected stage before the start popup, if there are any. The
    /// ranking lookup takes selectStage - 1, while the popup is given selectStage. On failure no
    /// popup opens; the loading indicator and pinkyMove are cleared.
    /// </summary>
    private void OnGetFriendScore(bool isSuccess)
    {
        PopupManager.it.SetLoadingVisible(false);
        if (isSuccess)
        {
            bool isEventStage = GameState.isEventStage;
            List<string> friendScoreIds = StageRankingManager.it.GetFriendIdsAtStage(GameState.selectStage - 1, isEventStage);
            if (friendScoreIds.Count > 0)
            {
                Hashtable tableData = SYTARACommon.Hash("friendList", friendScoreIds, "stage", GameState.selectStage, "type", PopupRankUp.RankType.STAGE);
                PopupManager.it.Show(typeof(PopupRankUp), new BasePopup.Callback(OpenPopupGameStart), tableData, PopupType.BasicPopup);
            }
            else
            {
                OpenPopupGameStart();
            }
        }
        else
        {
            if (!GameState.isEventStage)
            {
                this.manager.pinkyMove = false;
            }
            else
            {
                this.eventManager.pinkyMove = false;
            }
        }
    }

    /// <summary>
    /// Clears the loading indicator and the map's pinkyMove, so the map takes input again, then
    /// picks a popup. On the normal map, stage 16 shows the review popup, whose cancel callback
    /// opens PopupGameStart. Other normal stages open the tutorial instead when TutorialKind is 1,
    /// and PopupGameStart otherwise. The event map always opens PopupGameStart.
    /// </summary>
    private void OpenPopupGameStart(Hashtable inData = null)
    {
        PopupManager.it.SetLoadingVisible(false);
        bool isEventStage = GameState.isEventStage;
        if (!isEventStage)
        {
            this.manager.pinkyMove = false;
        }
        else
        {
            this.eventManager.pinkyMove = false;
        }

        if (!isEventStage)
        {
            if (GameState.selectStage == 16)
            {
				string marketUrl = string.Empty;
                // Only the key "market_url_aos" assigns a value. If it is absent, the review popup
                // receives an empty URL.
                foreach (string key in Statics.Instance.systems.Keys)
                {
                    switch (key)
                    {
                        case "market_url_aos":
                            marketUrl = Statics.Instance.systems[key].value.ToString();
                        break;
                    }
                }

                Hashtable hash = SYTARACommon.Hash("marketUrl", marketUrl, "cancelCallback", new BasePopup.Callback((Hashtable hashtable) =>
                {
                    {
                        GameStageData stageData = DataManager.it.GetCurrentModeStage(GameState.selectStage);
                        Hashtable gameStarthash = SYTARACommon.Hash("numStage", GameState.selectStage, "stageData", stageData);
                        PopupManager.it.Show(typeof(PopupGameStart), null, gameStarthash, PopupType.BasicPopup);
                    }
                }));

                PopupManager.it.Show(typeof(PopupReview), null, hash, PopupType.BasicPopup);
            }
            else
            {
                // PlayerPrefs.GetInt returns 0 for a missing key, so by default the game-start
                // popup opens. Returning here leaves PopupGameStart unopened.
                if (PlayerPrefs.GetInt("TutorialKind") == 1)
                {
                    Hashtable hash = SYTARACommon.Hash("kind", PopupTutorial.TutorialKind.Gacha, "worldPause", this.manager.worldPause);
                    PopupManager.it.Show(typeof(PopupTutorial), null, hash, PopupType.BasicPopup);
                    return;
                }

                GameStageData stageData = DataManager.it.GetCurrentModeStage(GameState.selectStage);
                Hashtable hash2 = SYTARACommon.Hash("numStage", GameState.selectStage, "stageData", stageData);
                PopupManager.it.Show(typeof(PopupGameStart), null, hash2, PopupType.BasicPopup);
            }
        }
        else
        {
            GameStageData stageData = DataManager.it.GetCurrentModeStage(GameState.selectStage);
            Hashtable hash2 = SYTARACommon.Hash("numStage", GameState.selectStage, "stageData", stageData);
            PopupManager.it.Show(typeof(PopupGameStart), null, hash2, PopupType.BasicPopup);
        }
    }

    /// <summary>
    /// Called after each waypoint tween. Clearing bMove lets Update take the next waypoint, and the
    /// rest runs only once the queue is empty. It then checks whether the user's last stage,
    /// clamped to 1..stageCount, is in a hurdle. A hurdle with allClear on the normal map opens
    /// PopupEpisodeUnlock for lastStage + 1. Any other hurdle case runs MovieComplete. With no
    /// hurdle, friend scores are requested for the selected stage.
    /// </summary>
    void moveComplete(int hurdleNum)
    {
        this.bMove = false;

        if (_targetStageNumList.Count <= 0)
        {
            bool isEventStage = GameState.isEventStage;
            GameUserData ud = GameUserData.it;
            int stageCount = 0;
            int lastStage = 0;
            if (!isEventStage)
            {
                stageCount = DataManager.it.NumOfStage();
                lastStage = Mathf.Clamp(ud.lastStage, 1, stageCount);
            }
            else
            {
                stageCount = DataManager.it.NumOfEventStage();
                // Event progress is converted to the event map's numbering and clamped, e.g. a raw
                // value at EVENT_STAGE_START_NUM gives 0, which is clamped to 1.
                lastStage = Mathf.Clamp(ud.eventLastStage - EventTreeMapManager.EVENT_STAGE_START_NUM, 1, stageCount);
            }

            bool bHurdle = ud.InHurdle(lastStage);

            if (bHurdle)
            {
                if (this.allClear)
                {
                    if (!isEventStage)
                    {
                        //目標のデータを作る
                        Hashtable tableData = SYTARACommon.Hash("targetStage", ud.lastStage + 1, "manager", this.manager, "eventManager", this.eventManager, "hurdleNum", hurdleNum, "type", HurdleItem.HurdleType.Update);
                        PopupManager.it.Show(typeof(PopupEpisodeUnlock), null, tableData, PopupType.BasicPopup);
                        // The popup now owns the flow, so map movement is released right away.
                        this.manager.pinkyMove = false;
                    }
                    else
                    {
                        this.MovieComplete(hurdleNum);
                    }
                }
                else
                {
                    this.MovieComplete(hurdleNum);
                }
            }
            else
            {
                if (GameState.isEventStage)
                {
                    // The next init starts from the user's last stage, so the marker does not walk
                    // back over stages already reached.
                    GameState.beforeStage = ud.eventLastStage - EventTreeMapManager.EVENT_STAGE_START_NUM;
                }
                else
                {
                    GameState.beforeStage = ud.lastStage;
                }
                // The loading indicator shown here is cleared by OnGetFriendScore.
                PopupManager.it.SetLoadingVisible(true);
                Server.Instance.lineStage_friend_score(new ServerRequestManager.Callback(OnGetFriendScore), GameState.selectStage, false);
            }
        }
    }

    /// <summary>
    /// Starts opening the hurdle the marker arrived at. It first clears both tap targets. On the
    /// normal map it stores targetHurdleNum, plays the hurdle's "Roulette_1" balloon effect and,
    /// when that finishes, hides it and asks the server to unlock the episode of stage lastStage +
    /// 1, continuing in OnUnlockEpisode. On the event map it goes to OnGetEventReward instead.
    /// </summary>
    private void MovieComplete(int hurdleNum)
    {
        bool isEventStage = GameState.isEventStage;
        this.GetComponent<PinkyManager>().stageItem = null;
        this.GetComponent<PinkyManager>().hurdleItem = null;

        if (!isEventStage)
        {
            GameUserData ud = GameUserData.it;
            // The chapter is computed from the stage just past the hurdle, which is the one being
            // unlocked.
            int targetEpisode = ud.GetCurrentChapter(ud.lastStage + 1);
            this.targetHurdleNum = hurdleNum;

            for (int i = 0; i < episodeTransforms.Length; i++)
            {
                Transform objTransform = episodeTransforms[i];
                if (objTransform == null)
                {
                    continue;
                }
                if (objTransform.name.Contains("hurdle_") && objTransform.GetComponent<HurdleItem>() != null)
                {
                    int hurdle = objTransform.GetComponent<HurdleItem>().hurdleNum;
                    // Only the first hurdle object whose number matches is animated. If none
                    // matches, no unlock request is sent.
                    if (hurdle == this.targetHurdleNum)
                    {
                        HurdleItem item = objTransform.GetComponent<HurdleItem>();
                        item.balloonEffect.gameObject.SetActive(true);
                        item.balloonEffect.Play("Roulette_1", (AnimationController controller, Hashtable data) =>
                        {
                            item.balloonEffect.gameObject.SetActive(false);

                            PopupManager.it.SetLoadingVisible(true);
                            Server.Instance.lineEpisode_unlock(new ServerRequestManager.Callback(OnUnlockEpisode), targetEpisode, "event", false);
                        });
                        break;
                    }
                }
            }
        }
        else
        {
            this.OnGetEventReward(hurdleNum);
        }
    }

    /// <summary>
    /// Changes every active descendant named "hurdle_N" to the sprite index stored in the event
    /// hurdle entry, fetched with second argument 1; the lookup result is only used when it is not
    /// null. It then sends lineStage_info_set with the normal last stage, the episode of the next
    /// stage and eventLastStage + 1. The server's answer arrives in MoveRewardObject.
    /// </summary>
    private void OnGetEventReward(int hurdleNum)
    {
        ObjectInfo rewardInfo = this.eventManager.GetHurdleObjectInfoAt(hurdleNum, 1);
        if (rewardInfo != null)
        {
            // Unlike episodeTransforms, this search passes no flag, so inactive objects are
            // skipped.
            Transform[] eventMapTransform = this.eventManager.treeObject().GetComponentsInChildren<Transform>();
            for (int i = 0; i < eventMapTransform.Length; i++)
            {
                Transform objTransform = eventMapTransform[i];
                if (objTransform == null)
                {
                    continue;
                }

                string name = "hurdle_" + hurdleNum;

                if (objTransform.name == name)
                {
                    HurdleItem hurdle = objTransform.GetComponent<HurdleItem>();
                    if (hurdle != null)
                    {
                        hurdle.changeSprite(rewardInfo.index);
                    }
                }
            }
        }

        GameUserData ud = GameUserData.it;
        int chapter = ud.GetCurrentEpisode(ud.lastStage + 1);
        Server.Instance.lineStage_info_set(new ServerRequestManager.Callback(MoveRewardObject), ud.lastStage, chapter, ud.eventLastStage + 1, false);
    }

    /// <summary>
    /// Releases map movement whether or not the request succeeded. On success, and only when the
    /// treasure event's data exists, it requests the event-stage reward with that event's
    /// condition_value, continuing in OnGetEventRewardComplete.
    /// </summary>
    private void MoveRewardObject(bool isSuccess)
    {
        bool isEventStage = GameState.isEventStage;
        if (!isEventStage)
        {
            this.manager.pinkyMove = false;
        }
        else
        {
            this.eventManager.pinkyMove = false;
        }

        if (isSuccess)
        {
            ServerStatic.LineGameEvent lineGameEvent = ServerStatic.LineGameEvent.GetEventData( ServerStatic.LineGameEvent.EventID.event_stage_treasure );
            if ( lineGameEvent != null )
            {
                // 이벤트 보상 받기
                Server.Instance.lineReward_eventStage(new ServerRequestManager.Callback(OnGetEventRewardComplete), lineGameEvent.condition_value, false);
            }
        }
    }

    /// <summary>
    /// On success shows a localized system alert whose button callback does nothing. A failure
    /// shows nothing.
    /// </summary>
    private void OnGetEventRewardComplete(bool isSuccess)
    {
        if (isSuccess)
        {
            PopupManager.it.Alert(AppExtensionMethod.Locale(ELocale.TTL_EVENT_ALL_CLEAR.ToString()), AppExtensionMethod.Locale(ELocale.DESC_TREASURE_EVENT_DONE.ToString()), AppExtensionMethod.Locale(ELocale.BTN_OK.ToString()), (Hashtable Hashtable) =>
            {
                return;
            }, PopupType.SystemPopup);
        }
    }

    /// <summary>
    /// For reward_type 3, reward_sub 11 to 14 picks a localized item name for the indicator. Any
    /// other sub leaves the name empty and shows nothing. Other reward types only clear the loading
    /// indicator.
    /// </summary>
    private void OnGetReward(bool isSuccess)
    {
        PopupManager.it.SetLoadingVisible(false);
        if (isSuccess)
        {
            if (this.selectItem.reward_type == 3)
            {
                string name = string.Empty;
                switch (this.selectItem.reward_sub)
                {
                    case 11:
                        name = AppExtensionMethod.Locale(ELocale.NAME_PANG_HAMMER.ToString());
                        break;
                    case 12:
                        name = AppExtensionMethod.Locale(ELocale.NAME_CHANGE.ToString());
                        break;
                    case 13:
                        name = AppExtensionMethod.Locale(ELocale.NAME_MISSILE.ToString());
                        break;
                    case 14:
                        name = AppExtensionMethod.Locale(ELocale.NAME_GOLD_PANG_HAMMER.ToString());
                        break;
                }

                if (name != string.Empty)
                {
                    Indicator.Instance.ShowItemUseIndicator(AppExtensionMethod.Locale(ELocale.DESC_GET_REWARD.ToString(), name, this.selectItem.reward_count));
                }
            }

            SYTARADebug.Log("event map complete!!!");
        }
    }

    /// <summary>
    /// Refreshes the top resource bar on success. Coin (type 2) and heart (type 5) also queue a
    /// localized "got reward" message with reward_count; other types show no message.
    /// </summary>
    private void OnGetCoinHeart(bool isSuccess)
    {
        PopupManager.it.SetLoadingVisible(false);
        if ( isSuccess )
        {
            // 상단 정보 갱신
            ResourceTopUI.Instance.Refresh();
            switch ( this.selectItem.reward_type )
            {
                case 2: // 코인
                    MsgQueueManager.it.push( EMsgType.Message, AppExtensionMethod.Locale( ELocale.DESC_GET_REWARD.ToString(), AppExtensionMethod.Locale( ELocale.NAME_COIN.ToString() ), this.selectItem.reward_count ) );
                    break;
                case 5: // 하트
                    MsgQueueManager.it.push( EMsgType.Message, AppExtensionMethod.Locale( ELocale.DESC_GET_REWARD.ToString(), AppExtensionMethod.Locale( ELocale.NAME_HEART.ToString() ), this.selectItem.reward_count ) );
                    break;
            }
        }
    }

    /// <summary>
    /// Map movement and the loading indicator are released before success is checked, so a failed
    /// unlock leaves the map usable but shows no reward.
    /// </summary>
    private void OnUnlockEpisode(bool isSuccess)
    {
        bool isEventStage = GameState.isEventStage;
        if (!isEventStage)
        {
            this.manager.pinkyMove = false;
        }
        else
        {
            this.eventManager.pinkyMove = false;
        }

        PopupManager.it.SetLoadingVisible(false);
        if (isSuccess)
        {
            ShowHurdleClearReward();
        }
    }

    /// <summary>
    /// The reward popup gets type 2 for a chapter-ending hurdle and 1 otherwise, with the back key
    /// disabled. Its close callback calls MoveNextStage(true), which starts StartMoveEvent.
    /// </summary>
    private void ShowHurdleClearReward()
    {
        bool b = (this.targetHurdleNum % TreeMapManager.CHAPTER_COUNT == 0 ? true : false);
        int type = (!b ? 1 : 2);
        Hashtable data = SYTARACommon.Hash("type", type, "enableBackKey", false, "play", true, "unlock", true);
        PopupManager.it.Show(typeof(PopupDailyReward), new BasePopup.Callback((Hashtable Hashtable) =>
        {
            this.MoveNextStage(true);
        }), data, PopupType.BasicPopup);
    }

    /// <summary>
    /// Runs after the hurdle reward popup closes. It first waits for any special package display
    /// and refreshes floating icons. Then it points GameState at the user's last stage and the one
    /// before it, refreshes those two stage entries and objects, and opens the path: an ordinary
    /// hurdle gets the unlock animation, which ends in onComplete, and a chapter-ending one gets a
    /// cloud fade, which ends in OnCompleteCloudFade.
    /// </summary>
    private IEnumerator StartMoveEvent()
    {
        #region Special package
        Queue<ServerStatic.Payment> specialPkgQueue = SpecialPKGInfo.GetAvailableSpecialPackage();
        if (specialPkgQueue != null)
        {
            // StartCoroutine only runs when GetAvailableSpecialPackage returns a queue, and the
            // rest of the coroutine waits until it finishes.
            yield return StartCoroutine(MainEventController.Instance.ShowSpecialPKG(specialPkgQueue));
        }
        #endregion
        FloatingIconManager.it.RefreshIcon();

        bool hurdle = (this.targetHurdleNum % TreeMapManager.CHAPTER_COUNT == 0 ? true : false);

        GameUserData ud = GameUserData.it;
        GameState.selectStage = ud.lastStage;
        // Example: last stage 21 sets selectStage 21 and beforeStage 20. These two are the stage
        // entries and objects refreshed below.
        GameState.beforeStage = GameState.selectStage - 1;
        GameState.currentEpisode = DataManager.CheckEpisode(GameState.selectStage);

        string stageName = string.Empty;

        bool isEventStage = GameState.isEventStage;
        // A local array that shadows the field and is read fresh from the active tree, without
        // inactive objects, so the map's current objects are found.
        Transform[] episodeTransforms;
        if (!isEventStage)
        {
            episodeTransforms = this.manager.treeObject().GetComponentsInChildren<Transform>();
        }
        else
        {
            episodeTransforms = this.eventManager.treeObject().GetComponentsInChildren<Transform>();
        }

        // 스테이지 정보
        for (int i = 0; i < this.manager.stageItemListObjectInfo.Count; i++)
        {
            // Stage entries are always read from the normal-map manager here, in event mode too.
            // The selected stage's entry gets index 2 and the previous one index 1, each with its
            // current star count.
            ObjectInfo info = this.manager.stageItemListObjectInfo[i];
            
            if (info == null)
            {
                continue;
            }
            
            int selectedNum = GameState.selectStage;
            if (info.stageNum == selectedNum)
            {
                UserStage userStageData = ud.GetUserStageDataAt(GameState.selectStage, isEventStage);
                int numStar = 0;
                
                if(userStageData != null)
                {
                    numStar = userStageData.numStar;
                }

                info.index = 2;
                info.starNum = numStar;
            }

            int beforeNum = GameState.selectStage - 1;
            if (info.stageNum == beforeNum)
            {
                UserStage userStageData = ud.GetUserStageDataAt(beforeNum, isEventStage);
                int numStar = 0;
                
                if(userStageData != null)
                {
                    numStar = userStageData.numStar;
                }

                info.index = 1;
                info.starNum = numStar;
            }
        }

        for (int i = 0; i < episodeTransforms.Length; i++)
        {
            Transform objTransform = episodeTransforms[i];
            
            if (objTransform == null)
            {
                continue;
            }
            /// 플레이한 스테이지의 별 갯수, 바로 다음 스테이지 설정
            stageName = "stage_" + GameState.selectStage;
            // The StageItem is re-initialized from the entry updated above. The event branch
            // passes eventManager but still takes the entry from the normal-map manager.
            if (objTransform.name == stageName && objTransform.gameObject.GetComponent<StageItem>() != null)
            {
                UserStage userStageData = ud.GetUserStageDataAt(GameState.selectStage, isEventStage);
                int numStar = 0;
                
                if(userStageData != null)
                {
                    numStar = userStageData.numStar;
                }
                if (!isEventStage)
                {
                    objTransform.gameObject.GetComponent<StageItem>().init(this.manager, null, this.manager.GetStageObjectInfoAt(GameState.selectStage));
                }
                else
                {
                    objTransform.gameObject.GetComponent<StageItem>().init(null, this.eventManager, this.manager.GetStageObjectInfoAt(GameState.selectStage));
                }
            }
            
            stageName = "stage_" + GameState.beforeStage;
            if (objTransform.name == stageName && objTransform.gameObject.GetComponent<StageItem>() != null)
            {
                UserStage userStageData = ud.GetUserStageDataAt(GameState.beforeStage, isEventStage);
                int numStar = 0;

                if (userStageData != null)
                {
                    numStar = userStageData.numStar;
                }
                if (!isEventStage)
                {
                    objTransform.gameObject.GetComponent<StageItem>().init(this.manager, null, this.manager.GetStageObjectInfoAt(GameState.beforeStage));
                }
                else
                {
                    objTransform.gameObject.GetComponent<StageItem>().init(null, this.eventManager, this.manager.GetStageObjectInfoAt(GameState.beforeStage));
                }
            }
            
            stageName = "hurdle_" + this.targetHurdleNum;
            // Only ordinary hurdles (hurdle is false) get the unlock animation. Chapter-ending
            // hurdles use the cloud fade further down.
            if (objTransform.name == stageName && !hurdle)
            {
                // The animation object is parented as a sibling of the hurdle and placed at its
                // world position before playing "Unlock_Open" once.
                this.hurdleObject = AssetManager.it.GetGameObject(ASSETBUNDLE_PATH + "stage_unlock");
                this.hurdleObject.transform.SetParent(objTransform.gameObject.transform.parent);
                this.hurdleObject.transform.position = objTransform.gameObject.transform.position;
                this.hurdleObject.SetActive(true);
                SkeletonAnimation anim = hurdleObject.GetComponent<SkeletonAnimation>();
                AnimationMethods.Stop(anim);
                anim.state.SetAnimation(0, "Unlock_Open", false);
                // onComplete runs when the animation finishes. It continues the move and destroys
                // this object.
                anim.state.Complete += onComplete;

                // hurdle queue 정보 바꿔줌, heart 제거 해줌
                ObjectInfo hurdleInfo = this.manager.GetHurdleObjectInfoAt(this.targetHurdleNum);
                // On the normal map the opened hurdle's entry is dropped, and its HurdleItem is
                // reset and moved from the shown list to the hidden list.
                if (hurdleInfo != null && !isEventStage)
                {
                    this.manager.hurdleItemListObjectInfo.Remove(hurdleInfo);

                    HurdleItem hurdleItem = objTransform.GetComponent<HurdleItem>();
                    if (hurdleItem != null)
                    {
                        this.manager.hideHurdleItemList.Add(hurdleItem);
                        hurdleItem.reset();
                        this.manager.showHurdleItemList.Remove(hurdleItem);
                    }
                }
            }

            if (hurdle)
            {
                int lastStage = ud.lastStage;
                // Example: episode 5 gives "cloud_finish_3"; episodes 1 and 2 both give
                // "cloud_finish_0" after the floor at zero.
                int chapterNum = ud.GetCurrentEpisode(lastStage) - 2;
                if (chapterNum < 0)
                {
                    chapterNum = 0;
                }

                stageName = "cloud_finish_" + chapterNum;
                if (objTransform.name == stageName)
                {
                    // 구름 화면에서 페이드 아웃
                    objTransform.GetComponent<SpriteRenderer>().DOFade(0, 1).OnComplete(()=>OnCompleteCloudFade(stageName, objTransform, lastStage, this.targetHurdleNum));
                }
            }
        }
        yield break;
    }

    /// <summary>
    /// Close callback of the reward popup. It only starts StartMoveEvent when given true, which
    /// ShowHurdleClearReward always passes.
    /// </summary>
    private void MoveNextStage(bool isSuccess)
    {
        if(isSuccess)
        {
            StartCoroutine( this.StartMoveEvent() );
        }
    }

    /// <summary>
    /// Spine completion handler for the unlock animation. For an ordinary hurdle it recomputes the
    /// map bounds and queues a move toward the user's last stage. Because hurdleNum is not a
    /// chapter multiple, checkMovePosition uses its later branches. The unlock object is then
    /// destroyed.
    /// </summary>
    void onComplete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        GameUserData ud = GameUserData.it;
        bool isEventStage = GameState.isEventStage;

        bool bUpdate = (this.targetHurdleNum % TreeMapManager.CHAPTER_COUNT == 0 ? true : false);
        if (!bUpdate)
        {
            if (!isEventStage)
            {
                this.manager.setMaxPos();
                this.manager.pinkyMove = this.GetComponent<PinkyManager>().checkMovePosition(ud.lastStage, true, this.targetHurdleNum);
            }
            else
            {
                this.eventManager.setMaxPos();
                this.eventManager.pinkyMove = this.GetComponent<PinkyManager>().checkMovePosition(ud.lastStage, true, this.targetHurdleNum);
            }
        }

        if(this.hurdleObject != null)
        {
            Destroy(this.hurdleObject);
        }
    }

    /// <summary>
    /// Loads a prefab from Resources, creates it at GameState.HIDE_POS, re-parents it under the
    /// marker at the given local position and leaves it inactive. Returns null when the path loads
    /// nothing.
    /// </summary>
    GameObject CreatePrefab(string path, Vector3 pos)
    {
        GameObject go = null;

        UnityEngine.Object obj = Resources.Load(path);

        if ( obj != null )
        {
            go = Instantiate( Resources.Load( path ), GameState.HIDE_POS, Quaternion.identity ) as GameObject;
            go.transform.SetParent( this.transform );
            go.transform.localPosition = pos;
            go.SetActive( false );
        }
        return go;
    }

    /// <summary>
    /// Runs when a chapter-ending cloud has faded out. It drops the cloud's entry, resets its
    /// CloudItem and moves it from the shown list to the hidden list, recomputes the map bounds and
    /// queues the move. With a chapter-multiple hurdleNum, checkMovePosition queues the lifted
    /// hurdle waypoint first and then the stages up to targetStage.
    /// </summary>
    private void OnCompleteCloudFade(string objName, Transform obj, int targetStage, int hurdleNum)
    {
        if (GameState.isEventStage)
        {
            ObjectInfo cloudFinish = this.eventManager.GetCloudItemObjectInfoAt(objName);
            if (cloudFinish != null)
            {
                this.eventManager.cloudListObjectInfo.Remove(cloudFinish);
            }

            for (int j = 0; j < this.eventManager.showCloudList.Count; j++)
            {
                CloudItem cloudItem = this.eventManager.showCloudList[j];
                if (cloudItem != null)
                {
                    if (cloudItem.name == objName)
                    {
                        // 구름 아이템 hashTable 에 넣기
                        this.eventManager.hideCloudList.Add(cloudItem);

                        cloudItem.reset();
                        this.eventManager.showCloudList.Remove(cloudItem);
                    }
                }
            }

            this.eventManager.setMaxPos();
            // The result becomes pinkyMove, so Update starts walking only if checkMovePosition
            // found the hurdle entry.
            this.eventManager.pinkyMove = this.GetComponent<PinkyManager>().checkMovePosition(targetStage, true, hurdleNum);
        }
        else
        {
            ObjectInfo cloudFinish = this.manager.GetCloudItemObjectInfoAt(objName);
            if (cloudFinish != null)
            {
                this.manager.cloudListObjectInfo.Remove(cloudFinish);
            }

            for (int j = 0; j < this.manager.showCloudList.Count; j++)
            {
                CloudItem cloudItem = this.manager.showCloudList[j];
                if (cloudItem != null)
                {
                    if (cloudItem.name == objName)
                    {
                        // 구름 아이템 hashTable 에 넣기
                        this.manager.hideCloudList.Add(cloudItem);

                        cloudItem.reset();
                        this.manager.showCloudList.Remove(cloudItem);
                    }
                }
            }

            this.manager.setMaxPos();
            this.manager.pinkyMove = this.GetComponent<PinkyManager>().checkMovePosition(targetStage, true, hurdleNum);
        }
    }
}
