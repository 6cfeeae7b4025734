/*
 * Keeps a stack of open popups, where list order is display order and the last entry is the front.
 * Show builds a popup through CreatePopUp, which loads the prefab named by the type's
 * PopupAttribute, caches it when the type is listed in PreloadPopup, sets its sorting order and
 * pushes it with Add. Remove and BringToFront rewrite sorting orders after the list changes.
 * Popups flagged alwaysFront are pinned to sorting order 10000 and to the end of the list. After a
 * show or remove, ResourceTopUI is re-sorted depending on whether the front popup type needs the
 * resource bar.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UObject = UnityEngine.Object;

[AttributeUsage(AttributeTargets.Class)]
public class PopupAttribute : Attribute
{
    public string prefab_path;
    public PopupAttribute()
    {
    }
}

public class BasePopupManager : SYTARABehaviour
{
    /// <summary>
    /// Bottom-to-top stack of open popups; Add keeps every alwaysFront entry after the others.
    /// </summary>
    protected List<BasePopup> _popUpList = new List<BasePopup>();
    /// <summary>
    /// Scratch list that Add uses while it moves alwaysFront entries; it is empty between calls.
    /// </summary>
    protected List<BasePopup> _tempPopUpList = new List<BasePopup>();

    // Cached PopUp
    protected Dictionary<Type, UObject> _cacheList = new Dictionary<Type, UObject>();

    public int displayedPopUpCount { get { return _popUpList.Count; } }
    public bool isEmptyDisplayedPopUp { get { return (displayedPopUpCount == 0); } }
    public BasePopup frontPopUp { get { return (_popUpList.Count > 0) ? _popUpList[_popUpList.Count - 1] : null; } }

    private Camera _viewCamera;
    public Camera viewCamera { get { return _viewCamera; } set { _viewCamera = value; } }

    public bool isSkipBackKey { get; set; }

    private void Awake()
    {
        isSkipBackKey = false;

        // Builds the shared popup camera once and keeps it across scene loads; CreatePopUp hands
        // it to every popup, falling back to Camera.main when it is null.
        GameObject obj = Instantiate(Resources.Load("Common_Asset/Prefab/Popup/PopupCamera")) as GameObject;
        obj.name = "PopupCamera";
        _viewCamera = obj.GetComponent<Camera>();

        DontDestroyOnLoad(obj);
    }

    public BasePopup Show(Type popUpType, BasePopup.Callback callback = null, Hashtable param = null, PopupType type = PopupType.BasicPopup)
    {
        BasePopup popUp = CreatePopUp(popUpType, type);
        popUp.Open(callback, param);

        // This runs after Open, so an alwaysFront popup ends at 10000 whatever order CreatePopUp
        // gave it.
        if (popUp.alwaysFront)
        {
            popUp.sortingOrder = 10000;
        }

        if (ResourceTopUI.Instance != null)
        {
            if (NeedResourceUI(popUpType)) ResourceTopUI.Instance.SortGuideUILayer();
            else ResourceTopUI.Instance.SortUILayer();
        }

		return popUp;
    }

    private bool NeedResourceUI(Type type)
    {
        return type == typeof(PopupEmoji) 
            || type == typeof(PopupEmojiGacha) 
            || type == typeof(PopupEmojiUpGrade) 
            || type == typeof(PopupEmojiMix)
            || type == typeof(PopupGameResult)
            || type == typeof(PopupGameStart)
            || type == typeof(PopupMessageBox)
            || type == typeof(PopupPackage)
            || type == typeof(PopupCashShop)
            || type == typeof(PopupSocial)
            || type == typeof(PopupHeartShop);
    }

    public bool CheckNeedResourceUI()
    {
        if (_popUpList.Count <= 0) return false;
        return NeedResourceUI(frontPopUp.GetType());
    }

    public BasePopup CreatePopUp(Type popUpType, PopupType type)
    {
        Canvas canvas = null;
        BasePopup popUp = null;
        // Only the first PopupAttribute found is used, because the loop breaks after it. A type
        // without one makes this method return null.
        object[] attributes = popUpType.GetCustomAttributes(true);
        for (int i = 0; i < attributes.Length; i++)
        {
            if (attributes[i].GetType() != typeof(PopupAttribute)) continue;
            PopupAttribute attr = attributes[i] as PopupAttribute;
            if (attr != null)
            {
                UObject loadObj;
                // start : Cache 중복 방지
                if (_cacheList.ContainsKey(popUpType))
                {
                    loadObj = _cacheList[popUpType];
                }
                else
                {
                    loadObj = Resources.Load(attr.prefab_path) as GameObject;

                    // 캐싱 프리팹으로 Array 값 검색.
                    Array arrays = Enum.GetValues(typeof(PreloadPopup));
                    // The prefab is cached only if its type name matches a PreloadPopup member,
                    // ignoring case; all other types are loaded from Resources on every call.
                    for (int arrayIndex = 0; arrayIndex < arrays.Length; arrayIndex++)
                    {
                        if (arrays.GetValue(arrayIndex).ToString().ToUpper() == popUpType.ToString().ToUpper())
                        {
                            // PreloadPopup Type
                            _cacheList.Add(popUpType, loadObj);
                        }
                    }
                }
                // end : Cache 중복 방지

                GameObject go = Instantiate(loadObj) as GameObject;
                go.SetActive(true);
                popUp = go.GetComponent(popUpType.ToString()) as BasePopup;
                popUp.transform.SetAsLastSibling();

                // Order가 다르다 모든 팝업들이 10 증가하고 있다. 시스템 팝업 같은 경우엔 1000이 더 개인적 설정을 하고 있다.
                switch (type)
                {
                    // The order comes from the list size before adding, so with two popups open a
                    // basic popup gets 30 and a system popup gets 1030. Other PopupType values,
                    // such as LoadingPopup, get no order and are never added to the list.
                    case PopupType.BasicPopup:
                        if (!popUp.alwaysFront)
                        {
                            popUp.sortingOrder = ((_popUpList.Count + 1) * 10);
                        }
                        Add(popUp);
                        break;
                    case PopupType.SystemPopup:
                        if (!popUp.alwaysFront)
                        {
                            popUp.sortingOrder = (((_popUpList.Count + 1) * 10) + 1000);
                        }
                        Add(popUp);
                        break;
                }

				if (viewCamera != null) popUp.viewCamera = viewCamera;
				else popUp.viewCamera = Camera.main;

                // Each popup canvas is moved to the "BasicPopup" sorting layer, so sortingOrder
                // only competes within that layer.
                canvas = go.GetComponent<Canvas>();
                if (canvas != null) canvas.sortingLayerName = "BasicPopup";
            }
            break;
        }
        return popUp;
    }

    private void Add(BasePopup popUp)
    {
        _popUpList.Add(popUp);

        // Every alwaysFront entry is moved to the end, keeping its relative order. For example,
        // [F1, A, F2, B] becomes [A, B, F1, F2], so the newest normal popup can still sit below
        // pinned ones.
        int i = 0;
        BasePopup tempPopup;
        while (i < _popUpList.Count)
        {
            tempPopup = _popUpList[i];
            if (tempPopup != null && tempPopup.alwaysFront)
            {
                _popUpList.Remove(tempPopup);
                _tempPopUpList.Add(tempPopup);
            }
            else
            {
                i++;
            }
        }

        i = 0;
        for (; i < _tempPopUpList.Count; i++)
        {
            tempPopup = _tempPopUpList[i];
            _popUpList.Add(tempPopup);
        }

        _tempPopUpList.Clear();
    }

    public void Remove(BasePopup popUp)
    {
        // LastIndexOf finds the topmost occurrence. The popup is closed before its GameObject is
        // destroyed, and only then taken off the list.
        int index = _popUpList.LastIndexOf(popUp);
        if (index != -1)
        {
            _popUpList[index].Close(false, false);
            Destroy(popUp.gameObject);

            _popUpList.Remove(popUp);
        }

        // Orders are renumbered from 10 in list order. System popups keep their 1000 offset and
        // always-front popups keep their fixed order.
        for (int i = 0; i < _popUpList.Count; i++)
        {
            if (_popUpList[i].alwaysFront)
            {
                _popUpList[i].sortingOrder = 10000;
                continue;
            }
            // The 1000 offset is recovered from the old order. For example, after removing the
            // bottom of [basic 10, system 1020, basic 30], the system popup becomes 1010 and the
            // basic one 20.
            int offset = (_popUpList[i].sortingOrder > 1000) ? 1000 : 0;
            _popUpList[i].sortingOrder = ((i + 1) * 10) + offset;
        }

        if (ResourceTopUI.Instance != null)
        {
            if (CheckNeedResourceUI()) ResourceTopUI.Instance.SortGuideUILayer();
            else ResourceTopUI.Instance.SortUILayer();
        }
    }

    public void BringToFront(Type popUpType)
    {
        // The moved popup gets (count + 1) * 10 after it is re-added. For example, with [A 10, B
        // 20, C 30] and A chosen, C keeps 30 and A becomes 40. The scan also continues over the
        // re-added entry, which then takes the same steps again.
        if (_popUpList.Count > 1)
        {
            BasePopup popUp = null;
            for (int i = 0; i < _popUpList.Count; i++)
            {
                if (_popUpList[i].GetType() == popUpType)
                {
                    popUp = _popUpList[i];
                    // 해당 팝업을 리스트에서 제거.
                    _popUpList.Remove(popUp);

                    // 맨 앞에 있던 팝업 depth를 뒤로 넘김.
                    _popUpList[_popUpList.Count - 1].sortingOrder = ((_popUpList.Count + 1) * 10);

                    // 제거한 팝업을 맨 앞으로 넘김.
                    _popUpList.Add(popUp);
                    popUp.sortingOrder = ((_popUpList.Count + 1) * 10);
                }
            }
        }
    }

    public void RemoveFront()
    {
        if (_popUpList.Count == 0) return;
        // Only calls Close(true, true) on the topmost entry; nothing is destroyed or taken off the
        // list here.
        _popUpList[_popUpList.Count - 1].Close(true, true);
    }

    public void RemoveAll()
    {
        BasePopup tempPopUp;
        for (int i = 0; i < _popUpList.Count; i++)
        {
            tempPopUp = _popUpList[i];
            if (tempPopUp != null && tempPopUp.gameObject != null) Destroy(_popUpList[i].gameObject);
        }

        _popUpList.Clear();

        // The loading popup is never in _popUpList, so it survives this loop and is only hidden.
        // Going through PopupManager.it also creates the manager singleton if it does not exist
        // yet.
        PopupManager.it.SetLoadingVisible(false);
    }

    /// <summary>
    /// True면 팝업이 하나도 없고, False면 팝업이 하나 이상 존재함
    /// </summary>
    /// <returns></returns>
    public bool Empty()
    {
        return _popUpList.Count <= 0;
    }

    public bool ContainsPopup(Type popUpType)
    {
        BasePopup tempPopUp;
        for (int i = 0; i < _popUpList.Count; i++)
        {
            tempPopUp = _popUpList[i];
            if (tempPopUp.GetType() == (Type)popUpType) return true;
        }
        return false;
    }

    public bool ContainsCachePopup(Type popupType)
    {
        return _cacheList.ContainsKey(popupType);
    }
}
