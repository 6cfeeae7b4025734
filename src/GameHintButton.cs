/*
 * A hint button that, when pressed during play, asks the controller for a hint and then locks
 * itself while an on-image bar regrows from zero to full width over about one second, after which
 * it unlocks. Init must run first: it captures the bar's original size, derives the per-step
 * growth and hooks the click. Show pops the button in with a scale tween. SetEnabled keeps
 * interactability in step with the on or off image, and the coroutine drives the cooldown.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameHintButton : SYTARABehaviour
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
    private Image imgButtonOn = null;

    [SerializeField]
    private Image imgButtonOff = null;

    [SerializeField]
    private RectTransform imgButtonOnRect;

    [SerializeField]
    private Text txtDesc;

    [SerializeField]
    public Button button;

    private GameController controller;

    private Vector2 originSize;
    private ButtonState state;
    private float addSizeWidth;
    private bool buttonEnabled;

    //----------------------------------------------
    public void Init( GameController controller )
    {
        this.controller = controller;
        state = ButtonState.On;
        buttonEnabled = true;

        originSize = imgButtonOnRect.sizeDelta;
        // This is one tenth of the full width, so ten steps restore it; for a 200-wide bar each
        // step adds 20.
        addSizeWidth = originSize.x * 0.1f;
        SetItemDisplay();
        button.onClick.AddListener(OnSelectHint);
    }

    //----------------------------------------------
    public void Show()
    {
        // Only animates when hidden, so repeated calls while visible do nothing; the button stays
        // non-interactable until SetEnabled is called.
        if ( this.gameObject.activeSelf == false )
        {
            button.interactable = false;

            this.gameObject.SetActive( true );
            this.transform.localScale = Vector3.zero;

            Sequence sequence = DOTween.Sequence();
            sequence.Append( this.transform.DOScale( 1.1f, 0.2f ) );
            sequence.Append( this.transform.DOScale( 1f, 0.1f) );
            sequence.Play();
        }
    }

    //----------------------------------------------
    public void OnSelectHint()
    {
        // Ignored while blocks are hidden or while the tutorial has cleared enabledEaseButton.
        if( controller.isVisibleBlock == false ||
           GameState.enabledEaseButton == false )
        {
	        return ;	
        }

        controller.ShowHint();
        // This toggles the state; from the enabled state it disables the button and starts the
        // cooldown.
        SetEnabled( !buttonEnabled );
        
        if ( buttonEnabled == false )
        {
            imgButtonOnRect.sizeDelta = originSize;
            // Stopping by name first keeps only one cooldown running.
            StopCoroutine("Co_UpdateButton");
            StartCoroutine("Co_UpdateButton");
        }
    }

    //----------------------------------------------
    private IEnumerator Co_UpdateButton()
    {
        int count = 0;
        float value = 0;
        imgButtonOnRect.sizeDelta = new Vector2(value, originSize.y);
        imgButtonOnRect.gameObject.SetActive(true);

        // Ten iterations of 0.1 seconds each: the width goes 20, 40 ... 200 for the 200-wide
        // example.
        while (count < 10)
        {
            value += addSizeWidth;
            imgButtonOnRect.sizeDelta = new Vector2(value, originSize.y);
            yield return new WaitForSeconds(0.1f);
            count++; 
        }

        // Snaps to the exact original size after the summed steps, then re-enables the button.
        imgButtonOnRect.sizeDelta = originSize;
        SetEnabled(true);

        yield return null;
    }

    //----------------------------------------------
    public void SetEnabled( bool enabled )
    {
        buttonEnabled = enabled;

        button.interactable = buttonEnabled;

        state = ( enabled == false ? ButtonState.Off : ButtonState.On );
        SetItemDisplay();
    }

    //-------------------------------------------------------
    private void SetItemDisplay()
    {
        HideAllItemDisplay();
        switch ( state )
        {
            case ButtonState.On:
                imgButtonOn.gameObject.SetActive( true );
                break;
            case ButtonState.Off:
                imgButtonOff.gameObject.SetActive( true );
                break;
        }
    }

    //-------------------------------------------------------
    private void HideAllItemDisplay()
    {
        imgButtonOn.gameObject.SetActive( false );
        imgButtonOff.gameObject.SetActive( false );
    }
}
