/*
 * Bottom menu bar whose Awake wires five buttons. The toggle slides the button group 510 units
 * sideways and back. The message button fetches the message list from the server before opening
 * the message box. Achievement and character show placeholder alerts, and option opens the option
 * popup.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using AldeLia;

public class WorldBottomUI : SYTARABehaviour
{
    #region public variable

    public GameObject buttons;
    public Button btnToggle;
    public Button btnMessage;
    public Button btnAchivement;
    public Button btnOption;
    public Button btnCharacter;

    #endregion
    #region private variable

    /// <summary>
    /// Chooses the next toggle's direction: true moves the group +510 on x, false moves it back by
    /// 510.
    /// </summary>
    private bool show = true;

    #endregion

    #region Unity Basic
	
    void Awake()
    {
        init();
    }
	
    #endregion
    #region functions

    private void init()
    {
        show = true;
        SetButtonListener();
    }

    private void SetButtonListener()
    {
        btnToggle.onClick.AddListener(OnToggle);
        btnMessage.onClick.AddListener(OnMessage);
        btnAchivement.onClick.AddListener(OnAchivement);
        btnOption.onClick.AddListener(OnOption);
        btnCharacter.onClick.AddListener(OnCharacter);
    }

    private void OnToggle()
    {
        SYTARADebug.Log("OnToggle Button Touch!!!");

        // Completing any running slide first means the position read next is that slide's end.
        // Taps therefore never stack offsets: from x 100 a tap heads for 610, and a second tap
        // mid-slide snaps to 610 and returns to 100.
        buttons.transform.DOKill(true);
        Vector3 buttonsPos = buttons.transform.position;
        buttonsPos.x = show ? buttonsPos.x + 510f : buttonsPos.x - 510f;

        // InBack is used for the +510 move and OutBack for the return.
        Ease ease = show ? Ease.InBack : Ease.OutBack;
        buttons.transform.DOMove(new Vector3(buttonsPos.x, buttonsPos.y, buttonsPos.z), 0.4f).SetEase(ease);

        show = !show;
    }

    private void OnMessage()
    {
        PopupManager.it.SetLoadingVisible(true);
        
        // The set is emptied before the request. The loading overlay stays up until the callback,
        // and the box opens only on success.
        ServerModel.Instance.message_set.Clear();
        Server.Instance.lineMessage_list((bool isSuccess) => {
            PopupManager.it.SetLoadingVisible(false);
            if( isSuccess ) {
                PopupManager.it.Show(typeof(PopupMessageBox));
            }
        }, true);
    }

    private void OnAchivement()
    {
        SYTARADebug.Log("OnAchivement Button Touch!!!");
        PopupManager.it.Alert("업적 작업중..");
    }

    private void OnOption()
    {
        SYTARADebug.Log("OnOption Button Touch!!!");
        PopupManager.it.Show(typeof(PopupOption));
    }

    private void OnCharacter()
    {
        SYTARADebug.Log("OnCharacter Button Touch!!!");
        PopupManager.it.Alert("동물친구 작업중..");
    }

    #endregion

    #region Business Logic

    void Update()
    {

    }

    #endregion
}
