/*
 * Shows a notice popup: before opening, it wires the close button, passes an optional notice list
 * from the open parameters to the list controller, localizes the OK label and then runs the base
 * open step.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupEventNotice/PopupEventNotice")]
public class PopupEventNotice : BasePopup
{
	public EventNoticeList controller;

	public Button btnClose;

	[SerializeField]
	private Text buttonText;

	private List<ServerStatic.LineGameNotice> _noticeList;

	protected override void PrevOpen()
	{
		btnClose.onClick.AddListener(OnClose);

		if (_param.ContainsKey("noticeList"))
		{
			_noticeList = (List<ServerStatic.LineGameNotice>)_param["noticeList"];
		}

		// If the parameters lack noticeList, a list kept in the field from an earlier open is
		// shown again.
		if (_noticeList != null)
		{
			controller.UpdateList(_noticeList);
		}

		Localize();

		base.PrevOpen();
	}

	private void Localize()
	{
		buttonText.text = ELocale.BTN_OK.ToString().Locale();
	}

	private void OnClose()
	{
		Exit(true);
	}
}
