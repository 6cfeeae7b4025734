/*
 * Generic alert popup set up from _param keys: "msg", "title", "wideButton", "okLabel" with
 * "okCallback", and "cancelLabel" with "cancelCallback". PrevOpen fills the texts and grows the
 * background and content boxes by a height estimated from the message. It shifts the listed
 * elements outward to fit and shows only the buttons that have labels. Buttons are disabled from
 * PrevOpen until PostOpen and again from PrevClose, so they can't be pressed during the open and
 * close transitions. A click copies the matching callback into the base _callback before Exit.
 */
using AldeLia;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using DG.Tweening;
using System;


[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupAlert")]
public class PopupAlert : BasePopup {
	[SerializeField]
	Text txtTitle;					
	[SerializeField]
	Text txtMsg;					
	[SerializeField]
	Text txtOk;						
	[SerializeField]
	Text txtCancel;					
	[SerializeField]
	Button btnOk;					
	[SerializeField]
	Button btnCancel;				
	[SerializeField]
	RectTransform bgRect;		
	[SerializeField]
	RectTransform contentBgRect;
	[SerializeField]
	RectTransform contentTxtRect;
	[SerializeField]
	RectTransform[] changePosList;

	/// <summary>
	/// Filled from _param in PrevOpen; copied into _callback only when the matching button is
	/// clicked.
	/// </summary>
	Callback _okCallback;			
	Callback _cancelCallback;		

	protected override void PrevOpen() {
		base.PrevOpen();

		
		btnOk.enabled = false;
		btnCancel.enabled = false;

		txtMsg.text = _param.ContainsKey("msg") ? (string)_param["msg"] : string.Empty;

		txtTitle.text = _param.ContainsKey("title") ? (string)_param["title"] : string.Empty;

		bool wideButton = _param.ContainsKey("wideButton") && (bool)_param["wideButton"];
		
		
		int valueToAdd = 0;
		int txtMsgLength = txtMsg.text.Length;
		
		// Rich-text tags add characters that are not shown. A fixed 20 is taken off if "color="
		// appears and 10 if "size=" appears, once each however many tags there are.
		if (txtMsg.text.Contains("color=")) {
			txtMsgLength = txtMsgLength - 20;
		}
		if (txtMsg.text.Contains("size=")) {
			txtMsgLength = txtMsgLength - 10;
		}
		
		// Line count after splitting on CRLF or LF; a message without line breaks counts as 1.
		int enterCount = txtMsg.text.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None).Length;

		// Line count wins over length: 6 lines add (6 - 4) * 45 = 90. Otherwise a length of 85
		// gives (35 / 10) * 20 + 20 = 80. Up to 4 lines of 50 or fewer counted characters add
		// nothing.
		if (enterCount > 4) {
			valueToAdd = valueToAdd + ((enterCount - 4) * 45);
		} else if (txtMsgLength > 50) {
			int realHeight = txtMsgLength - 50;
			valueToAdd = ((realHeight / 10) * 20) + 20;
		}

		bgRect.sizeDelta = new Vector2 (bgRect.rect.size.x, bgRect.rect.size.y + valueToAdd);
		contentBgRect.sizeDelta = new Vector2 (contentBgRect.rect.size.x, contentBgRect.rect.size.y  + valueToAdd);
		// Moves the message text to the content background's y so the grown text box stays aligned
		// with it.
		contentTxtRect.localPosition = new Vector3(contentTxtRect.localPosition.x, contentBgRect.localPosition.y);
		contentTxtRect.sizeDelta = new Vector2 (contentTxtRect.rect.size.x, contentTxtRect.rect.size.y + valueToAdd);

		Vector3 currentLocalPosition = bgRect.localPosition;

		float baseYPosition = currentLocalPosition.y;
		float direction = 0;
		Vector3 newPosition;
		RectTransform currentRectTransform;
		for (int pos = 0; pos < changePosList.Length; pos++) {
			currentRectTransform = changePosList [pos];
			newPosition = currentRectTransform.localPosition;

			// Elements below the background's y move down by half the growth and the others move
			// up by half; with valueToAdd 90, each moves 45.
			direction = baseYPosition > newPosition.y ? -0.5f : 0.5f;
			currentRectTransform.localPosition = new Vector3(newPosition.x, newPosition.y + (valueToAdd * direction));
		}

		bool okBtnEnable = false;
		bool cancelBtnEnable = false;

		if (wideButton){
			SetWideButtonPosition();
		}
	
		if (_param.ContainsKey("okLabel")) {
			okBtnEnable = true;
			txtOk.text = (string)_param["okLabel"];
			if (_param.ContainsKey("okCallback")) {
				_okCallback = (Callback)_param["okCallback"];
			}
			btnOk.onClick.AddListener(OnSelectOk);
		}

		// With no ok label, the cancel button is centered at x 0 and ok is hidden; the cancel
		// block below does the same the other way. With neither label, both are hidden.
		if (!okBtnEnable) {
			btnCancel.transform.localPosition = new Vector3(0, btnCancel.transform.localPosition.y, 0);
			btnOk.gameObject.SetActive(false);
		}

		if (_param.ContainsKey("cancelLabel")) {
			cancelBtnEnable = true;
			txtCancel.text = (string)_param["cancelLabel"];
			if (_param.ContainsKey("cancelCallback")) {
				_cancelCallback = (Callback)_param["cancelCallback"];
			}
			btnCancel.onClick.AddListener(OnSelectCancel);
		}

		if (!cancelBtnEnable){
			btnOk.transform.localPosition = new Vector3(0, btnOk.transform.localPosition.y, 0);
			btnCancel.gameObject.SetActive(false);
		}
	}

	private void SetWideButtonPosition() {
		btnOk.transform.localPosition = new Vector3 (0, btnOk.transform.localPosition.y, 0);
		// Wide layout stacks the buttons: both centered at x 0 and 380 wide, with cancel moved 104
		// lower.
		btnCancel.transform.localPosition = new Vector3 (0, btnCancel.transform.localPosition.y - 104, 0);
		btnOk.GetComponent<RectTransform>().sizeDelta = new Vector2 (380, btnOk.GetComponent<RectTransform>().sizeDelta.y);
		btnCancel.GetComponent<RectTransform>().sizeDelta = new Vector2 (380, btnCancel.GetComponent<RectTransform>().sizeDelta.y);
	}

	protected override void PostOpen() {
		base.PostOpen();
		btnOk.enabled = true;
		btnCancel.enabled = true;
	}

	protected override void PrevClose() {
		base.PrevClose();

		btnOk.enabled = false;
		btnCancel.enabled = false;
	}
	
	
	/// <summary>
	/// Without an ok callback, _callback keeps whatever value the base popup already holds.
	/// </summary>
	void OnSelectOk() {
		if (_okCallback != null) {
			_callback = _okCallback;
		}
		Exit();
	}

	void OnSelectCancel() {
		if (_cancelCallback != null) {
			_callback = _cancelCallback;
		}
		Exit();
	}
}
