/*
 * A toggle button that asks the controller to hide or show blocks and swaps between an on set and
 * an off set of label, icon and background. It acts only when no active item is selected and
 * easing is allowed. In a tutorial stage the first press also advances the tutorial, then locks
 * this button and clears the shared easing flag. Init must run before any click, since the handler
 * reads the stored controller.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameVisibleButton : SYTARABehaviour
{

    //-------------------------------------------------------
    private enum ButtonState
    {
        Off,
        On
    }


    //----------------------------------------------
    // 인스펙터 (Inspector)
   
    [SerializeField]
    private Text txtOn = null;

    [SerializeField]
    private Text txtOff = null;

    [SerializeField]
    private Image imgOn = null;

    [SerializeField]
    private Image imgOff = null;

    [SerializeField]
    private Image imgButtonOn = null;

    [SerializeField]
    private Image imgButtonOff = null;

    [SerializeField]
    public Button button;

    private GameController controller;
   
    private ButtonState state;
    private bool buttonEnabled;
    
    //----------------------------------------------
    public void Init( GameController controller )
    {
        this.controller = controller;
        state = ButtonState.On;
        buttonEnabled = true;

        SetItemDisplay();

        button.onClick.AddListener( OnSelectHideBlock );
    }

    //----------------------------------------------
    public void Show()
    {
        // Pops in only when hidden, with the same 0.2 second overshoot to 1.1 and 0.1 second
        // settle as the hint button; unlike the hint button, it leaves interactability as it is.
        if ( this.gameObject.activeSelf == false )
        {
            this.gameObject.SetActive( true );
            this.transform.localScale = Vector3.zero;

            Sequence sequence = DOTween.Sequence();
            sequence.Append( this.transform.DOScale( 1.1f, 0.2f ) );
            sequence.Append( this.transform.DOScale( 1f, 0.1f) );
            sequence.Play();
        }
    }

    //----------------------------------------------
    public void OnSelectHideBlock()
    {
        // An active item in use blocks toggling, as does a cleared enabledEaseButton.
        if ( GameState.IsEmptyActiveItem() == false || GameState.enabledEaseButton == false )
        {
            return ;
        }

        if( controller.isPlayingTutoStage == true )
        {
            controller.tutorial.ShowNextTutorial();
            button.interactable = false;
            // Clearing the shared flag also stops the hint button and any later press of this one.
            GameState.enabledEaseButton =false;
        }

        controller.OnSelectHideBlock();
        // The state flips on every accepted press; it is On after Init, so the first press shows
        // Off.
        SetEnabled( !buttonEnabled );   
    }



    //----------------------------------------------
    public void SetEnabled( bool enabled )
    {
        // Only the visuals follow; button.interactable is not changed here.
        buttonEnabled = enabled;

        state = ( enabled == false ? ButtonState.Off : ButtonState.On );
        SetItemDisplay();
    }

    //----------------------------------------------
    private void SetItemDisplay()
    {
        // Hides all six parts first so that exactly one set is shown.
        HideAllItemDisplay();
        switch ( state )
        {
            case ButtonState.On:
                txtOn.gameObject.SetActive( true );
                imgOn.gameObject.SetActive( true );
                imgButtonOn.gameObject.SetActive( true );
                break;
            case ButtonState.Off:
                txtOff.gameObject.SetActive( true );
                imgOff.gameObject.SetActive( true );
                imgButtonOff.gameObject.SetActive( true );
                break;
        }
    }

    //-------------------------------------------------------
    private void HideAllItemDisplay()
    {
        txtOn.gameObject.SetActive( false );
        txtOff.gameObject.SetActive( false );
        imgOn.gameObject.SetActive( false );
        imgOff.gameObject.SetActive( false );
        imgButtonOn.gameObject.SetActive( false );
        imgButtonOff.gameObject.SetActive( false );
    }
}
