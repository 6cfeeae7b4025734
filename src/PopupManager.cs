/*
 * Singleton popup manager that adds alert and confirm shortcuts on top of BasePopupManager. Each
 * shortcut packs its texts, callbacks and flags into a Hashtable through SYTARACommon.Hash and
 * shows a PopupAlert with it, as a system popup unless told otherwise. The singleton owns one
 * loading popup, which is created together with the instance and is shown or hidden rather than
 * pushed onto the popup stack.
 */
using System;
using System.Collections;
using AldeLia;

public class PopupManager : BasePopupManager
{
	private static PopupManager _instance = null;
	private PopupLoading popupLoading = null;

	public static PopupManager it
	{
		get 
		{ 
			// The instance is created lazily on first access, and the loading popup is built right
			// away, so SetLoadingVisible is only usable once the instance exists.
			if (_instance == null) 
			{
				_instance = SYTARACommon.CreateSingleton<PopupManager>("(Singleton)PopupManager");
				_instance.CreateLoading();
			}
			return _instance;
		}
	}

	public BasePopup GetPopup(Type type)
	{
		for (int i = 0; i < _popUpList.Count; ++i)
		{
			// Returns the lowest matching entry by exact type; subclasses do not match.
			if (_popUpList[i].GetType() == type)
			{
				return _popUpList[i];
			}
		}
		return null;
	}

	void CreateLoading()
	{
		// LoadingPopup matches no case in CreatePopUp's switch, so this popup gets no stack
		// sorting order and stays out of the list that RemoveAll and Remove walk.
		popupLoading = (PopupLoading)CreatePopUp(typeof(PopupLoading), PopupType.LoadingPopup);
		UnityEngine.Object.DontDestroyOnLoad(popupLoading);
		SetLoadingVisible(false);
	}

	public bool IsLoading()
	{
		// Returns false while no loading popup exists yet, instead of touching a null reference.
		if (popupLoading == null)
		{
			return false;
		}
		return popupLoading.gameObject.activeSelf;
	}

	public void SetLoadingVisible(bool value)
	{
		popupLoading.gameObject.SetActive(value);
	}

	public BasePopup Alert(string msg, PopupType type = PopupType.SystemPopup)
	{
		return ShowAlert(SYTARACommon.Hash("title", "TTL_NOTICE".Locale(), "msg", msg, "okLabel", "BTN_OK".Locale()), type);
	}

	public BasePopup Alert(string msg, BasePopup.Callback okCallback, PopupType type = PopupType.SystemPopup)
	{
		return ShowAlert(SYTARACommon.Hash("title", "TTL_NOTICE".Locale(), "msg", msg, "okLabel", "BTN_OK".Locale(), "okCallback", okCallback), type);
	}

	public BasePopup Alert(string title, string msg, string okLabel, BasePopup.Callback okCallback, PopupType type = PopupType.SystemPopup)
	{
		return ShowAlert(SYTARACommon.Hash("title", title, "msg", msg, "okLabel", okLabel, "okCallback", okCallback), type);
	}

	public BasePopup Confirm(string msg, BasePopup.Callback okCallback, BasePopup.Callback cancelCallback = null, PopupType type = PopupType.SystemPopup)
	{
		if (cancelCallback == null)
		{
			// A null cancel callback is replaced with an empty delegate, so the cancelCallback
			// entry handed to the alert is never null.
			cancelCallback = delegate (Hashtable Hashtable)
			{
			};
		}
		return ShowAlert(SYTARACommon.Hash("title", "TTL_NOTICE".Locale(), "msg", msg, "okLabel", "BTN_OK".Locale(), "okCallback", okCallback, "cancelLabel", "BTN_CANCEL".Locale(), "cancelCallback", cancelCallback), type);
	}

	public BasePopup FrontConfirm(string msg, BasePopup.Callback okCallback, BasePopup.Callback cancelCallback = null, PopupType type = PopupType.SystemPopup)
	{
		if (cancelCallback == null)
		{
			cancelCallback = delegate (Hashtable Hashtable)
			{
			};
		}
		// Same as Confirm, plus an "alwaysFront" entry set to true in the alert's parameters.
		return ShowAlert(SYTARACommon.Hash("title", "TTL_NOTICE".Locale(), "msg", msg, "okLabel", "BTN_OK".Locale(), "okCallback", okCallback, "cancelLabel", "BTN_CANCEL".Locale(), "cancelCallback", cancelCallback, "alwaysFront", true), type);
	}

	public BasePopup Confirm(string title, string msg, string okLabel, BasePopup.Callback okCallback, string cancelLabel, BasePopup.Callback cancelCallback = null, PopupType type = PopupType.SystemPopup)
	{
		if (cancelCallback == null)
		{
			cancelCallback = delegate (Hashtable Hashtable)
			{
			};
		}
		return ShowAlert(SYTARACommon.Hash("title", title, "msg", msg, "okLabel", okLabel, "okCallback", okCallback, "cancelLabel", cancelLabel, "cancelCallback", cancelCallback), type);
	}

	public BasePopup ConfirmWideButton(string title, string msg, string okLabel, BasePopup.Callback okCallback, string cancelLabel, BasePopup.Callback cancelCallback = null, bool isEnableBackKey = true, PopupType type = PopupType.SystemPopup)
	{
		if (cancelCallback == null)
		{
			cancelCallback = delegate (Hashtable Hashtable)
			{
			};
		}
		// Adds "wideButton" and "enableBackKey" entries on top of the usual confirm parameters;
		// the back key is enabled by default.
		return ShowAlert(SYTARACommon.Hash("title", title, "msg", msg, "okLabel", okLabel, "okCallback", okCallback, "cancelLabel", cancelLabel, "cancelCallback", cancelCallback, "wideButton", true, "enableBackKey", isEnableBackKey), type);
	}

	private BasePopup ShowAlert(Hashtable data)
	{
		// This single-argument form always shows the alert as a BasicPopup, unlike the overload
		// below, which passes the caller's popup type.
		var popup = Show(typeof(PopupAlert), null, data, PopupType.BasicPopup);
		return popup;
	}

	private BasePopup ShowAlert(Hashtable data, PopupType type)
	{
		var popup = Show(typeof(PopupAlert), null, data, type);
		return popup;
	}
}
