/*
 * A stage button on the tree map: it shows the stage number, one of several sprites and a star
 * image, and a tap on it opens the game start popup for that stage. One of the two init overloads
 * fills it, and reset returns it to a hidden, unused state. A tap not dragged off the button runs
 * selectStage, which checks that the stage is no higher than the last reached one and that the
 * manager's pinkyMove flag is off, records the choice in GameState and plays a short pop animation
 * held by the active manager. When the animation ends, friend scores are requested from the server
 * and, on success, the popup opens.
 */
using AldeLia;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;

public class StageItem : SYTARABehaviour, IPointerDownHandler, IPointerClickHandler,IPointerExitHandler
{
    TreeMapManager _manager;
    EventTreeMapManager _eventManager;
    GameStageData stageData;
    GameObject profileItem;
    [SerializeField]
    private Image[] imgs;
    [SerializeField]
    private Text txtNumber;
    [SerializeField]
    private Image[] starImgs;
    public Button button;

    int _stageNum = 0;
    public int stageNum
    {
        get
        {
            return _stageNum;
        }
        set
        {
            _stageNum = value;
        }
    }

    int _starNum = 0;
    public int starNum
    {
        get
        {
            return _starNum;
        }
        set
        {
            _starNum = value;
        }
    }

    Vector3	_position;
    public Vector3 position
    {
        get
        {
            return _position;
        }
        set
        {
            _position = value;
        }
    }

    /// <summary>
    /// Set when the pointer leaves after a press; the click that follows is ignored, so dragging
    /// off the button does not select the stage.
    /// </summary>
    public bool bExit;
    public int spriteIdx;

    public ObjectInfo objectInfo;


    #region STAGE ITEM ACTION

    Sequence stageItemAction;
    #endregion


    private void Awake()
    {
        
    }

    /// <summary>
    /// Exactly one sprite is enabled, imgs[info.index], and only the star image for the star count:
    /// starNum 2 enables starImgs[1], 0 enables none.
    /// </summary>
    public void init(TreeMapManager manager, EventTreeMapManager eventManager, ObjectInfo info)
    {
        _manager = manager;
        _eventManager = eventManager; 
        objectInfo = info;
        objectInfo.show = true;

        position = info.position;
        
        transform.localPosition = position;

        if (imgs != null)
        {
            for (int j = 0; j < imgs.Length; j++)
            {
                imgs[j].enabled = false;
            }
            imgs[info.index].enabled = true;
        }

        stageNum = info.stageNum;
        starNum = info.starNum;
        txtNumber.text = stageNum.ToString();

 
        stageData = DataManager.it.GetCurrentModeStage( stageNum );

        spriteIdx = info.index;

        if ( starImgs != null)
        {
            for (int j = 0; j < starImgs.Length; j++)
            {
                starImgs[j].enabled = false;
            }
            if( starNum > 0)
                starImgs[ starNum-1 ].enabled = true;
        }
    }

    public void changeSprite(int index)
    {
        if (imgs != null)
        {
            for (int j = 0; j < imgs.Length; j++)
            {
                imgs[j].enabled = false;
            }
            imgs[index].enabled = true;
        }
    }

    public void changeStar(int starNum)
    {

    }

    public void reset()
    {
        objectInfo.show = false;
        _manager = null;
        _eventManager = null;
        
        for ( int i=0; i<imgs.Length; i++ )
        {
            imgs[i].enabled = false;
        }
        
        stageNum = 0;
        starNum = 0;
        stageData = null;
        spriteIdx = 0;

        for (int i = 0; i < starImgs.Length; i++)
        {        
            starImgs[i].enabled = false;
        }


        name = "stage_item_not_use";
        transform.localPosition = GameState.HIDE_POS;
    }

    /// <summary>
    /// Unlike the ObjectInfo overload, this one does not move the item, set the number text or
    /// store objectInfo.
    /// </summary>
    public void init(TreeMapManager manager, EventTreeMapManager eventManager, int stage, int star,  int idx=0)
    {     
		_manager = manager;
        _eventManager = eventManager;

        if (imgs != null)
        {
            for (int j = 0; j < imgs.Length; j++)
            {
                imgs[j].enabled = false;
            }
            imgs[idx].enabled = true;
        }

        stageNum = stage;
        starNum = star;
        
        stageData = DataManager.it.GetCurrentModeStage( stageNum );

        spriteIdx = idx;

        if (starImgs != null)
        {
            for (int j = 0; j < starImgs.Length; j++)
            {
                starImgs[j].enabled = false;
            }
            if( star > 0)
                starImgs[star - 1].enabled = true;
        }
    }
    

    public void setProfileItem(GameObject obj)
    {
        profileItem = obj;
        profileItem.SetActive(false);
    }
    public void visibleProfileItem(bool visible)
    {
        if (profileItem != null)
            profileItem.SetActive(visible);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        bExit = true;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        bExit = false;

    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (bExit)
            return;

        selectStage();
    }

    public void selectStage()
    {
        GameUserData userData = GameUserData.it;
        if (GameState.isEventStage)
        {
            // In event mode stage numbers are relative to EVENT_STAGE_START_NUM, so the limit is
            // eventLastStage minus that start; a stage above the limit, or a tap while pinkyMove
            // is set, is ignored.
            if (_eventManager == null || stageNum > userData.eventLastStage - EventTreeMapManager.EVENT_STAGE_START_NUM)
                return;

            if (_eventManager.pinkyMove)
                return;
        }
        else
        {
            if (_manager == null || stageNum > userData.lastStage)
                return;

            if (_manager.pinkyMove)
                return;
        }

        if (stageData == null)
        {
            string text = "No Stage Data";
            PopupManager.it.Alert(text, PopupType.SystemPopup);
            return;
        }

        // beforeStage keeps the reached stage in the same numbering as selectStage.
        GameState.selectStage = stageNum;
        if( GameState.isEventStage )
            GameState.beforeStage = userData.eventLastStage - EventTreeMapManager.EVENT_STAGE_START_NUM;
        else
            GameState.beforeStage = userData.lastStage;

        // Resets the scale so a pop cut short by a new tap starts again from normal size.
        transform.localScale = Vector3.one;

        if (GameState.isEventStage)
        {
            // The sequence lives on the manager, so a new tap kills any running pop without
            // completing it, and the earlier item's OnActionComplete does not fire.
            if (_eventManager.stageItemAction != null)
                _eventManager.stageItemAction.Kill(false);

            _eventManager.stageItemAction = DOTween.Sequence();

            // Pops to 1.4x in 0.1 s and back to 1x in 0.1 s; the server request goes out only
            // after it settles.
            _eventManager.stageItemAction.Append(transform.DOScale(1.4f, 0.1f));
            _eventManager.stageItemAction.Append(transform.DOScale(1f, 0.1f).OnComplete(delegate ()
            {
                OnActionComplete();
            }));

            _eventManager.stageItemAction.Play();
        }
        else
        {
            if (_manager.stageItemAction != null)
                _manager.stageItemAction.Kill(false);

            _manager.stageItemAction = DOTween.Sequence();

            _manager.stageItemAction.Append(transform.DOScale(1.4f, 0.1f));
            _manager.stageItemAction.Append(transform.DOScale(1f, 0.1f).OnComplete(delegate ()
            {
                OnActionComplete();
            }));

            _manager.stageItemAction.Play();
        }
    }

    private void OnActionComplete()
    {
        // Adds EVENT_STAGE_START_NUM back to turn the relative event stage into the server's stage
        // number; normal stages need no offset.
        int stageBefore = 0;

        if( GameState.isEventStage )
            stageBefore = EventTreeMapManager.EVENT_STAGE_START_NUM;
        else
            stageBefore =0;

        // If any popup is already displayed, the request is skipped and no start popup opens.
        if (PopupManager.it.displayedPopUpCount > 0)
        {
            SYTARADebug.Log("시작팝업이 떠있음!!!!");
            return;
        }

        Server.Instance.lineStage_friend_score(OnGetFriendScore, GameState.selectStage + stageBefore, false);
    }

    void OnGetFriendScore( bool isSuccess )
    {
        if (isSuccess)
        {
            // The popup gets the stage number without the event offset.
            Hashtable lobbyHash = SYTARACommon.Hash(
                "numStage", stageNum,
                "stageData", stageData
                );

            PopupManager.it.Show(typeof(PopupGameStart), null, lobbyHash, PopupType.BasicPopup);
        }
    }

    public GameStageData getStageData()
    {
        return stageData;
    }
}
