/*
 * An in-game button for one of four item kinds that shows whether the item is locked, disabled,
 * purchasable or usable, and forwards clicks to the matching controller action. Refresh picks the
 * state from tutorial mode, the player's reached stage, the controller's rule for the item and the
 * owned count in GameState. SetState then swaps the overlay images and the count display. Init
 * must be called before Refresh, since both Refresh and the click handler read the stored
 * controller.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameItemButton : SYTARABehaviour
{
    public enum InGameItemState
    {
        IDLE,
        LOCK,
        PURCHASE,
        ENABLE_TUTORIAL,
        DISABLE_TUTORIAL,
        DISABLE
    }
    public enum InGameItemType
    {
        NONE,
        Change,
        Wave,
        PangHammer,
        GoldHammer
    }

    //----------------------------------------------
    // 인스펙터 (Inspector)
    [SerializeField]
    private GameObject objItemCount = null;
    [SerializeField]
    private Button btnItem = null;
    [SerializeField]
    private Text   txtCount = null;
    [SerializeField]
    private Image  imgMax = null;
    [SerializeField]
    private Image  imgBuy = null;
    [SerializeField]
    private Image  imgLock = null;
    [SerializeField]
    private Image  imgDisabled = null;
    [SerializeField]
    private InGameItemType type = InGameItemType.Change;
    
    /// <summary>
    /// Set by SetEnabled; this click gate is separate from btnItem.interactable.
    /// </summary>
    private bool buttonEnabled = true;
    private GameController controller;

    //----------------------------------------------
    public InGameItemState state { get; private set; }
    public Button button
    {
        get
        {
            return btnItem;
        }
    }
    /// <summary>
    /// The lowest lastStage that unlocks each item outside event mode.
    /// </summary>
    private const int  AVAILABLE_CHANGE_STAGE = 6;
    private const int  AVAILABLE_SHUFFLE_STAGE = 9;
    private const int  AVAILABLE_PANG_HAMMER_STAGE = 12;
    private const int  AVAILABLE_GOLD_HAMMER_STAGE = 14;

    //----------------------------------------------
    public void Init( GameController controller )
    {
        imgMax.enabled = false;
      
        this.controller = controller;
        btnItem.onClick.AddListener(OnSelectButton);
        Refresh();
    }

    //----------------------------------------------
    private void OnSelectButton()
    {
        // Clicks do nothing unless the button is enabled, the game is playing, blocks are visible
        // and the state is not DISABLE or DISABLE_TUTORIAL; IDLE, LOCK and PURCHASE all reach the
        // switch.
        if ( buttonEnabled        == false || 
             controller.isPlay    == false ||
             controller.isVisibleBlock == false ||
             state == InGameItemState.DISABLE ||
             state == InGameItemState.DISABLE_TUTORIAL )
        {
            return ;
        }

        switch ( type )
        {
            case InGameItemType.Change: controller.OnSelectChange();      break;
            case InGameItemType.Wave  : controller.OnSelectWave();        break;
			case InGameItemType.PangHammer: controller.OnSelectPangHammer();  break;
            case InGameItemType.GoldHammer: controller.OnSelectGoldHammer();  break;
        }
    }

    //----------------------------------------------
    public void SetEnabled( bool enabled )
    {
        buttonEnabled = enabled;
    }

    //----------------------------------------------
    public void Refresh()
    {
        // Tutorial stages override every other check.
        if( controller.isPlayingTutoStage == true )
        {
            SetState( InGameItemState.DISABLE_TUTORIAL );
            return ;
        }

        // Order matters here: an unlocked item the controller forbids becomes DISABLE whatever its
        // count; otherwise a positive count gives IDLE and zero gives PURCHASE. For example,
        // lastStage 10 with 0 waves gives PURCHASE if the controller allows waves, while lastStage
        // 8 gives LOCK.
        if ( CheckMinStage() == true )
        {
            if( CheckAvailableUseItem() == false )
            {
                SetState( InGameItemState.DISABLE );
                return ;
            }

            if ( CheckItemIsEnough() == true )
            {
                SetState( InGameItemState.IDLE );
            }
            else
            {
                SetState( InGameItemState.PURCHASE );
            }
        }
        else
        {
            SetState( InGameItemState.LOCK );
        }
    }

    //----------------------------------------------
    public void SetState( InGameItemState itemState )
    {
        state = itemState;
        // Interactability is reset on every call, so only DISABLE leaves the button
        // non-interactable; states without a case, such as DISABLE_TUTORIAL and ENABLE_TUTORIAL,
        // just leave every overlay hidden.
        btnItem.interactable = true;
            
        HideAllImages();
        switch ( state )
        {
            case InGameItemState.IDLE:
                objItemCount.SetActive( true );
                break;
            case InGameItemState.DISABLE:
                btnItem.interactable = false;
                imgDisabled.gameObject.SetActive( true );
                break;
            case InGameItemState.PURCHASE:
                objItemCount.SetActive( true );
                imgBuy.gameObject.SetActive( true );
                break;
            case InGameItemState.LOCK:
                objItemCount.SetActive( false );
                imgLock.gameObject.SetActive( true );
                break;
        }

        // The count label is refreshed in every state, including LOCK, where its container is
        // hidden.
        Int64 nItemCount = GetItemCount();
        int clampCount =  Mathf.Clamp( (int)nItemCount, 0, EmojiManager.MAX_DISPLAY_HAVE_COUNT );
        // Counts above EmojiManager.MAX_DISPLAY_HAVE_COUNT show the max image instead of digits; a
        // count equal to the limit still shows as text.
        if ( nItemCount > EmojiManager.MAX_DISPLAY_HAVE_COUNT )
        {
            txtCount.enabled = false;
            imgMax.enabled = true;
        }
        else
        {
            txtCount.enabled = true;
            imgMax.enabled = false;
            txtCount.text = nItemCount.ToString();
        }
    }


    //----------------------------------------------
    public bool CheckItemIsEnough()
    {
        Int64 itemCount = GetItemCount();
        // A zero or negative count reports not enough.
        return ( itemCount > 0 );        
    }

    //----------------------------------------------
    private Int64 GetItemCount()
    {
        // Stays 0 for NONE, so a NONE button reports not enough.
        Int64 itemCount = 0;
        switch( type )
        {
            case InGameItemType.Change: itemCount  = GameState.changeItemCount; break;
            case InGameItemType.Wave: itemCount    = GameState.waveItemCount ; break;
            case InGameItemType.PangHammer: itemCount  = GameState.pangHammerItemCount; break;
            case InGameItemType.GoldHammer: itemCount  = GameState.goldPangHammerItemCount; break;
        }
        
        return itemCount;
    }

    //----------------------------------------------
    public bool CheckAvailableUseItem()
    {
        // Returns false when no controller has been stored; otherwise the controller decides for
        // the item type.
        if( controller == null )
        {
            return false;
        }

        return controller.CheckAvailableUseItem(  type );
    }

    //----------------------------------------------
    public bool CheckMinStage()
    {
        // Event stages unlock every item regardless of progress.
        if ( GameState.isEventStage == true )
        {
            return true;
        }

        GameUserData userData = GameUserData.it;
        switch ( type )
        {
            case InGameItemType.Change:
			if ( userData.lastStage >= AVAILABLE_CHANGE_STAGE )
			{
				return true;
			}
			break;
			case InGameItemType.Wave:
			if ( userData.lastStage >= AVAILABLE_SHUFFLE_STAGE )
			{
				return true;
			}
			break;
            case InGameItemType.PangHammer:
			if ( userData.lastStage >= AVAILABLE_PANG_HAMMER_STAGE )
			{
				return true;
			}
			break;
            case InGameItemType.GoldHammer:
            if ( userData.lastStage >= AVAILABLE_GOLD_HAMMER_STAGE )
			{
				return true;
			}
			break;            
        }

        // NONE and any stage below the threshold fall through to locked. For example, lastStage 12
        // unlocks Change, Wave and PangHammer but not GoldHammer.
        return false;
    }

    //----------------------------------------------
    public void DoJump()
    {            
        // Only bounces when the button is interactable and the selected stage is at least 12, the
        // pang hammer threshold.
        if ( btnItem.interactable == false || GameState.selectStage < AVAILABLE_PANG_HAMMER_STAGE )
        {
            return ;
        }

        // Jumps in place: the target is the current position, with height 30 and four jumps over
        // one second.
        transform.DOJump( this.transform.position, 30, 4, 1 ).SetEase(Ease.Linear);	
    }

    //----------------------------------------------
    private void HideAllImages()
    {
        // Clears every overlay so SetState can turn on just the ones for the new state.
        objItemCount.SetActive( false );
        imgBuy.gameObject.SetActive( false );
        imgLock.gameObject.SetActive( false );
		imgDisabled.gameObject.SetActive( false );
    }
}
