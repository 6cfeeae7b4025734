/*
 * A two-button confirm alert that takes its title, message, labels and callbacks from the open
 * parameters. PrevOpen grows the background and text area for long or multi-line messages and
 * shifts the listed elements to match. It then hides and recentres any button whose label was not
 * given. Buttons stay disabled until PostOpen, which also freezes Time.timeScale. Ok, cancel and
 * the back key all unfreeze time and store the matching callback as _callback before Exit.
 */
using UnityEngine;
using UnityEngine.UI;

[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupPauseAlert")]
public class PopupPauseAlert : BasePopup
{
	[SerializeField]
	private Text txtTitle;
	[SerializeField]
	private Text txtMsg;
	[SerializeField]
	private Text txtOk;
	[SerializeField]
	private Text txtCancel;

	[SerializeField]
	private Button btnOk;
	[SerializeField]
	private Button btnCancel;

    [SerializeField]
    private RectTransform bgRect;

    [SerializeField]
    private RectTransform contentBgRect;
    [SerializeField]
    private RectTransform contentTxtRect;

    [SerializeField]
    private RectTransform[] changePosList;

	private Callback _okCallback;
	private Callback _cancelCallback;

    void Update()
    {
        // Android 뒤로가기버튼 처리
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // skip back key
            if (PopupManager.it.isSkipBackKey || PopupManager.it.IsLoading())
                return;

            // 하나의 popup 만이 back key 처리해야함
            if (PopupManager.it.frontPopUp != this) return;


            OnSelectCancel();
            // Turning Update off keeps a second back press from cancelling again while the alert
            // closes.
            enabled = false;
        }
    }

	protected override void PrevOpen()
	{
		base.PrevOpen();

		// Buttons stay disabled through the open, so no tap can run a callback before PostOpen.
		btnOk.enabled = false;
		btnCancel.enabled = false;

		txtMsg.text = _param.ContainsKey( "msg" ) ? (string)_param["msg"] : string.Empty;
		txtTitle.text = _param.ContainsKey( "title" ) ? (string)_param["title"] : string.Empty;

		bool wideButton = _param.ContainsKey( "wideButton" ) && (bool)_param["wideButton"];

        
        // 텍스트가 길 경우 팝업 형태 변경
        int t_changeNum = 0;
        int t_msgCharNum = txtMsg.text.Length;

        // 색상이나 기타 특수 기능에서 글자가 표시 되지 않을 경우가 있다.
        // 빼준다.
        if (txtMsg.text.Contains("color=") == true)
            t_msgCharNum = t_msgCharNum - 20;

        if (txtMsg.text.Contains("size=") == true)
            t_msgCharNum = t_msgCharNum - 10;

        // 줄갯수 파악
        int t_lineCount = txtMsg.text.Split(new string[] { "\r\n", "\n" }, System.StringSplitOptions.None).Length;

        // More than four lines add 45 per extra line, so six lines give 90. Otherwise, each full
        // 10 characters over 50 adds 20 on top of a base of 20: 85 characters give (35 / 10) * 20
        // + 20 = 80, and 50 or fewer give 0.
        if (t_lineCount > 4)
            t_changeNum = t_changeNum + (t_lineCount - 4) * 45;
        else
        {
            if(t_msgCharNum > 50)
            {
                int t_value = t_msgCharNum - 50;
                t_changeNum = (t_value / 10) * 20 + 20;
            }
        }

        // 판을 키워보자!!
        bgRect.sizeDelta = new Vector2(bgRect.rect.size.x, bgRect.rect.size.y + t_changeNum);
        // The content box grows by the same amount as the background. The text box is moved to the
        // content box's y and grows too.
        contentBgRect.sizeDelta = new Vector2(contentBgRect.rect.size.x, contentBgRect.rect.size.y + t_changeNum);
        contentTxtRect.localPosition = new Vector3(contentTxtRect.localPosition.x, contentBgRect.localPosition.y);
        contentTxtRect.sizeDelta = new Vector2(contentTxtRect.rect.size.x, contentTxtRect.rect.size.y + t_changeNum);

        // 아이템 위치를 수정해준다.


        Vector3 t_value2 = bgRect.localPosition;
        float t_valueY = t_value2.y;

        

        // Elements below the background's y move down by half the growth and the rest move up by
        // half, so an extra 80 shifts each by 40.
        for (int i = 0; i < changePosList.Length; i++)
        {
            RectTransform t_rect = changePosList[i];
            Vector3 t_value = t_rect.localPosition;
            float t_valueChange;

            if (t_valueY > t_value.y)
                t_valueChange = -0.5f;
            else
                t_valueChange = 0.5f;

            t_rect.localPosition = new Vector3(t_value.x, t_value.y + (t_changeNum * t_valueChange));
        }


        

        bool hasOk = false;
		bool hasCancel = false;

		// The wide layout stacks the buttons: both are centred and 380 wide, with cancel placed
		// 104 below ok.
		if( wideButton )
		{
			SetWideButtonPosition();
		}

		if( _param.ContainsKey( "okLabel" ) )
		{
			hasOk = true;
			txtOk.text = (string)_param["okLabel"];
			if( _param.ContainsKey( "okCallback" ) )
			{
				_okCallback = (Callback)_param["okCallback"];
			}
			btnOk.onClick.AddListener( OnSelectOk );
		}

		// A missing label hides that button and centres the other one, so a single button sits in
		// the middle.
		if( !hasOk )
		{
			btnCancel.transform.localPosition = new Vector3( 0, btnCancel.transform.localPosition.y, 0 );
			btnOk.gameObject.SetActive( false );
		}

		if( _param.ContainsKey( "cancelLabel" ) )
		{
			hasCancel = true;
			txtCancel.text = (string)_param["cancelLabel"];
			if( _param.ContainsKey( "cancelCallback" ) )
			{
				_cancelCallback = (Callback)_param["cancelCallback"];
			}
			btnCancel.onClick.AddListener( OnSelectCancel );
		}

		if( !hasCancel )
		{
			btnOk.transform.localPosition = new Vector3( 0, btnOk.transform.localPosition.y, 0 );
			btnCancel.gameObject.SetActive( false );
		}
	}

	void SetWideButtonPosition()
	{
		btnOk.transform.localPosition = new Vector3( 0, btnOk.transform.localPosition.y, 0 );
		btnCancel.transform.localPosition = new Vector3( 0,  btnCancel.transform.localPosition.y - 104, 0 );

		btnOk.GetComponent<RectTransform>().sizeDelta = new Vector2( 380, btnOk.GetComponent<RectTransform>().sizeDelta.y);
		btnCancel.GetComponent<RectTransform>().sizeDelta = new Vector2( 380, btnCancel.GetComponent<RectTransform>().sizeDelta.y);
	}

	protected override void PostOpen()
	{
		base.PostOpen();

		btnOk.enabled = true;
		btnCancel.enabled = true;

		Time.timeScale = 0;
	}

	protected override void PrevClose()
	{
		base.PrevClose();

		btnOk.enabled = false;
		btnCancel.enabled = false;
	}

	protected virtual void OnSelectOk()
	{
        Time.timeScale = 1;
		// Without an ok callback, _callback keeps whatever value it already held.
		if( _okCallback != null ) _callback = _okCallback;


		Exit();
	}

    protected virtual void OnSelectCancel()
	{
        Time.timeScale = 1;
		if( _cancelCallback != null) _callback = _cancelCallback;

		Exit();
	}
}
