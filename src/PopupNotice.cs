/*
 * Shows a list of server notices one at a time. Each page loads a remote image behind a spinning
 * loading icon, and the OK button either moves to the next notice or closes the popup. The list
 * comes in through the open parameters and is walked by _curNoticeIndex, which ShowNoticeImage
 * sets and OnOk and OnClick read. Tapping the image opens a web link or runs a named action.
 * GetAvailableNotice builds such a list from the static notice table.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupNotice")]
public class PopupNotice : BasePopup {

	#region constants and enums

	private enum Action
	{
		Market,
	}

	#endregion
	
	#region inspector

	[SerializeField]
	UrlImage urlImage;

	[SerializeField]
	Transform loadingImage;
	
	[SerializeField]
	Button urlImageButton;

	[SerializeField]
	Button btnOk;

	[SerializeField]
	Text txtOkLabel;
	
	[SerializeField]
	Text txtDesc;

	[SerializeField]
	Toggle btnToggle;

	#endregion

	#region fields

	private List<ServerStatic.LineGameNotice> _noticeList;

	private int _curNoticeIndex;

	private Vector3 loadingAngle = new Vector3(0f, 0f, 3f);

	#endregion

	#region override and instance methods


	protected override void PrevOpen()
	{
		base.PrevOpen();

		// Without an okLabel parameter, the button uses the localized OK text.
		txtOkLabel.text = !_param.ContainsKey("okLabel")
			? ELocale.BTN_OK.ToString().Locale()
				: (string)_param["okLabel"];

		// ShowNoticeImage below indexes element 0, so a non-empty noticeList must be passed in.
		if ( _param.ContainsKey("noticeList") )
		{
			_noticeList = (List<ServerStatic.LineGameNotice>)_param["noticeList"];
		}

		btnOk.onClick.AddListener(OnOk);

		StartCoroutine(RotateLoadingImage());

		urlImageButton.onClick.AddListener(OnClick);

		ShowNoticeImage();
	}

	public void OnClick()
	{
		ServerStatic.LineGameNotice curNotice = _noticeList[_curNoticeIndex];

		// Links that start with http open in the browser. Any other value is treated as an action
		// name.
		if ( curNotice.bt_link.IndexOf("http") == 0 || curNotice.bt_link.IndexOf("https") == 0 )
		{
			Application.OpenURL(curNotice.bt_link);
		}
		else
		{
			CustomAction(curNotice.bt_link);
		}
	}



	public void CustomAction(string action)
	{
		// The comparison ignores case, so both market and MARKET match the Market action and open
		// the market_url_aos system value.
		if (action.ToUpper() == Action.Market.ToString().ToUpper())
		{
			Application.OpenURL(Statics.Instance.systems["market_url_aos"].value);
		}
	}

	#endregion

	#region instance methods

	private void ShowNoticeImage(int inIndex = 0)
	{
		// Before a later page is shown, the previous notice's loaded image is handed back to the
		// loader's pool.
		if ( inIndex > 0 )
		{
			AldeLia.UrlImageLoader.it.ReturnToPool(_noticeList[inIndex - 1].LoadedImageLink());
		}

		_curNoticeIndex = inIndex;

		// The don't-show-again toggle and its caption appear only for notices whose show_tmrw is
		// 1. The toggle is reset to off on every page.
		bool interactable = ( _noticeList[inIndex].show_tmrw == 1);

		btnToggle.gameObject.SetActive(interactable);
		txtDesc.gameObject.SetActive(interactable);

		btnToggle.isOn = false;

		// Caption example: the second of five notices reads the no-more-today text, two spaces,
		// then 2/5.
		txtDesc.text = string.Format(
			"{0}  {1}/{2}",
			ELocale.DESC_NO_MORE_TODAY.ToString().Locale(),
			inIndex + 1,
			_noticeList.Count
			);

		loadingImage.gameObject.SetActive(true);
		urlImage.gameObject.SetActive(false);

		urlImage.SetImage(_noticeList[inIndex].GetImageLink(), (isSuccess) =>
	   {
		   // The load callback can arrive after the popup is gone, so each step first checks that
		   // urlImage still exists.
		   if (urlImage != null)
		   {
			   if (isSuccess)
			   {
				   loadingImage.gameObject.SetActive(false);
				   urlImage.gameObject.SetActive(isSuccess);
			   }
			   else
			   {
				   // After a failed load, a second attempt uses GetImageLink(true). Either way the
				   // spinner is hidden afterwards, and the image shows only if that attempt
				   // succeeds.
				   urlImage.SetImage(_noticeList[inIndex].GetImageLink(true), (isSuccessFinal) =>
				   {
					   if (urlImage != null)
					   {
						   loadingImage.gameObject.SetActive(false);
						   urlImage.gameObject.SetActive(isSuccessFinal);
					   }
				   });
			   }
		   }
	   });
	}

	public void OnOk()
	{
		// The opt-out is recorded for the page being left, before the index moves.
		if ( btnToggle.isOn )
		{
			ServerStatic.LineGameNotice.RegistDontShowAgain(_noticeList[_curNoticeIndex].id);
		}

		// With three notices at index 2, 3 < 3 is false, so the popup exits instead of moving on.
		if ( _curNoticeIndex + 1 < _noticeList.Count )
		{
			ShowNoticeImage(_curNoticeIndex + 1);
		}
		else
		{
			Exit();
		}
	}

	#endregion

	#region co-routine

	private IEnumerator RotateLoadingImage()
	{
		// Turns the loading icon 3 degrees around z every frame for as long as the coroutine runs.
		while (true)
		{
			loadingImage.Rotate(loadingAngle);
			yield return null;
		}
	}

	#endregion

	#region public static methods
	public static List<ServerStatic.LineGameNotice> GetAvailableNotice(bool isCheckShowToday = true)
	{
		List<ServerStatic.LineGameNotice> list = null;

		foreach (int id in Statics.Instance.line_game_notice.Keys)
		{
			if(!ServerStatic.LineGameNotice.CheckEvent(id, isCheckShowToday))
			{
				continue;
			}

			// The list is created only when needed, so the method returns null rather than an
			// empty list when no notice passes CheckEvent.
			if (list == null)
			{
				list = new List<ServerStatic.LineGameNotice>();
			}

			list.Add(Statics.Instance.line_game_notice[id]);
		}

		if (list != null)
		{
			// Sorts by descending id: ids 3, 7, 5 come out as 7, 5, 3.
			list.Sort((a, b) => {

				if (a.id == b.id)		return 0;
				else if (a.id < b.id)	return 1;
					
				return -1;
			});
		}
		return list;
	}

	#endregion
}
