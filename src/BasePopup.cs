/*
 * Base behaviour for canvas popups. Open reads an optional Hashtable of settings, blocks input,
 * runs the PrevOpen hook and scales the Background child up, or goes straight to LastOpen when
 * frames are slow or animation is off. LastOpen restores input and calls PostOpen, which turns on
 * Update and any auto-hide timer. Close runs the same way through PrevClose and LastClose, which
 * removes the popup from PopupManager, calls PostClose and then fires at most one callback.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using AldeLia;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BasePopup : UIBehaviour
{
	/// <summary>
	/// LastClose passes the popup's parameter table to this callback, so values written into _param
	/// reach the caller.
	/// </summary>
	public delegate void Callback(Hashtable param = null);
	public const int SORTING_ORDER_DEPTH = 10;

	public const int BASIC_POPUP_START_DEPTH = 0;
	public const int SYSTEM_POPUP_START_DEPTH = 1000;
	
	/// <summary>
	/// Open and Close compare 1/Time.smoothDeltaTime with this value. At a smoothed 0.05 s per
	/// frame the rate is 20, which is below 30, so the scale tween is skipped.
	/// </summary>
	public static int AVAILABLE_TWEEN_FPS = 30; //not working if FPS is lower than this value
	public static float IN_ANIMATION_DURATION = 0.25f;

	[SerializeField, Tooltip("팝업에서 설정한 파라메터 키 리스트")]
	protected string[] _parameterKeyList;
	[SerializeField, Tooltip("설정한 시간만큼 대기 후에 사라짐")]
	protected float _autoHideTime;
	[SerializeField, Tooltip("(안드로이드) 백버튼 입력으로 팝업이 사라지지 않음")]
	protected bool _disableBackKey;
	[SerializeField, Tooltip("화면 터치시 팝업이 사라짐")] 
	protected bool _screenTouch;
	[SerializeField, Tooltip("딤드 사용 여부")]
	protected bool _isDimmed = true;
	[SerializeField, Tooltip("애니메이션 여부")]
	protected bool _isAnimated = true;
	[SerializeField, Tooltip("안드로이드 백키 직접 관리 여부")]
	public bool isSeparateBackKey;

	[HideInInspector]
	public Transform _bg;
	protected Transform _dimmed;
	protected Callback _callback;
	private Callback okCallbackAlert;
	private Callback cancelCallbackAlert;
	protected Hashtable _param;
	protected Canvas _canvas;
	protected CanvasGroup _canvasGroup;
	protected BoxCollider2D _emptyZoneCollider;

	/// <summary>
	/// Open and Close set these guards, and nothing in this class clears them, so each method runs
	/// its body once per instance.
	/// </summary>
	protected bool _isOpend;
	protected bool _isClosed;

	public bool alwaysFront
	{
		get;
		set;
	}
	
	public bool enableBackKey
	{
		get;
		set;
	}

	public int sortingOrder
	{
		get { return _canvas.sortingOrder; }
		set { _canvas.sortingOrder = value; }
	}

	public Camera viewCamera
	{
		set { _canvas.worldCamera = value; }
	}

	#region MONO METHOD
	/// <summary>
	/// Background starts at scale zero for the open tween. The component starts disabled so that
	/// Update ignores touches until PostOpen turns it back on. Initialize runs last, after all
	/// references are found.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		_bg			= transform.FindChild("Background");
		_dimmed = transform.FindChild("Dimmed");
		_dimmed.gameObject.SetActive(_dimmed);
		_emptyZoneCollider	= GetComponent<BoxCollider2D>();
		_canvas				= GetComponent<Canvas>();
		_canvasGroup	   = _bg.GetComponent<CanvasGroup>();
		if (_bg != null)
		{
			_bg.transform.localScale = Vector3.zero;
		}

		enabled			   = false;
		enableBackKey	   = true;
		alwaysFront		   = false;

		Initialize();
	}

	protected virtual void Initialize()
	{
		
	}

	/// <summary>
	/// 팝업에 대한 공통 예외처리.
	/// </summary>
	void Update()
	{
		// Open and Close set interactable to false, so touches are ignored while a tween runs and
		// once closing has begun.
		if (_canvasGroup == null || !_canvasGroup.interactable)
			return;
		
		//화면 터치, 마우스 버튼 클릭시에 대한 예외처리.
		if (_screenTouch && Input.GetMouseButtonDown(0))
		{
			// This needs the canvas world camera, which is set through viewCamera. Only a hit on
			// this popup's own BoxCollider2D closes it.
			Ray ray = _canvas.worldCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit2D raycastHit = Physics2D.Raycast(ray.origin, ray.direction); 
			
			if (raycastHit && raycastHit.collider != null && raycastHit.collider == _emptyZoneCollider)
			{
				Exit(true);
				return;
			}
		}
	}
	#endregion

	#region BASIC METHOD
	/// <summary>
	/// Parameter values are cast directly, so an entry of the wrong type throws. This covers a
	/// non-bool "enableBackKey", "alwaysFront" or "isDimmed", and a callback entry of another type.
	/// </summary>
	public void Open(Callback callback = null, Hashtable param = null)
	{
		if (_isOpend) return;
		_isOpend = true;

		_canvasGroup.interactable = false;
		_callback = callback;
		
		//안드로이드 백키 상태 초기화.
		_param = param != null ? param : new Hashtable();

		if (_param.ContainsKey("enableBackKey"))
			enableBackKey = (bool) _param["enableBackKey"];
		else
			enableBackKey = ! _disableBackKey;
		
		if (_param.ContainsKey("alwaysFront"))
			alwaysFront = (bool) _param["alwaysFront"];
		else
			alwaysFront = false;

		if (_param.ContainsKey("cancelCallback"))
			cancelCallbackAlert = (Callback) _param["cancelCallback"];

		if (_param.ContainsKey("okCallback"))
			okCallbackAlert = (Callback) _param["okCallback"];

		//설정된 파라메터 개수 체크. (확인용...)
		if (_parameterKeyList != null)
		{
			for (var i = 0; i < _parameterKeyList.Length; i++)
			{
				if ( ! _param.ContainsKey(_parameterKeyList[i]) )
					SYTARADebug.LogWarning(string.Format("파라메터 \"{0}\"가 없습니다.", _parameterKeyList[i]));
			}
		}

		PrevOpen();

		// The tween runs only when the frame rate is high enough and _isAnimated is set.
		// OnComplete then calls LastOpen, so input comes back only after the scale finishes.
		if ((1f/Time.smoothDeltaTime) >= AVAILABLE_TWEEN_FPS && _isAnimated)
		{
			_bg.transform.DOScale(Vector3.one, IN_ANIMATION_DURATION).OnComplete(LastOpen).SetEase(Ease.OutBack);
		}
		else
		{
			LastOpen();
		}

		if (_param.ContainsKey("isDimmed"))
		{
			_isDimmed = (bool) _param["isDimmed"];
		}

		_dimmed.gameObject.SetActive(_isDimmed);
	}
	
	//alert 등의 메시지 팝업에서는 Callback이 호출 되면 안되므로 ture/false로 구분해서 삼.
	public void Close(bool isCallbackEnabled = true, bool isAnimationEnabled = true)
	{
		if (_isClosed) return;
		
		_canvasGroup.interactable = false;

		// Only the main callback is dropped. A cancelCallback or okCallback passed to Open still
		// runs in LastClose.
		if (!isCallbackEnabled)
			_callback = null;

		// This is set before PrevClose, so a second Close, whether from a hook or a touch, returns
		// at the top.
		_isClosed = true;

		if (isAnimationEnabled)
		{
			PrevClose();
			
			// Unlike Open, this branch checks only the frame rate and does not consult
			// _isAnimated.
			if ((1f/Time.smoothDeltaTime) >= AVAILABLE_TWEEN_FPS)
			{
				_bg.transform.DOScale(Vector3.zero, IN_ANIMATION_DURATION).OnComplete(LastClose).SetEase(Ease.InBack);
			}
			else
			{
				LastClose();
			}
		}
		else
		{
			PrevClose();
			LastClose();
		}
	}

	protected virtual void PrevOpen()
	{
	}

	/// <summary>
	/// Enabling the component starts the screen-touch check in Update. The coroutine is started by
	/// name, so the string must match Co_CheckAutoHideTime.
	/// </summary>
	protected virtual void PostOpen()
	{
		enabled = true;

		if(_autoHideTime > 0f)
		{
			StartCoroutine("Co_CheckAutoHideTime");
		}
	}

	/// <summary>
	/// Forcing full scale makes the no-tween path show the popup, since Background is still at zero
	/// from Awake.
	/// </summary>
	protected virtual void LastOpen()
	{
		_canvasGroup.interactable = true;
		if (_bg != null)
		{
			_bg.transform.localScale = Vector3.one;
		}

		PostOpen();
	}

	protected virtual void PrevClose()
	{
	}

	protected virtual void PostClose()
	{
	}

	/// <summary>
	/// At most one callback runs, in priority order. If both cancelCallback and okCallback were
	/// given and there is no main callback, only cancelCallback fires.
	/// </summary>
	protected void LastClose()
	{
		PopupManager.it.Remove(this);

		PostClose();

		//사용자에게 결과를 전달 하기 위한 처리.
		if (_callback != null)
		{
			_callback(_param);
		}
		else if (cancelCallbackAlert != null)
		{
			cancelCallbackAlert(_param);
		}
		else if (okCallbackAlert != null)
		{
			okCallbackAlert(_param);
		}
	}
	#endregion

	#region ETC
	// BTN_EXIT를 에디터에서 label 활용해서 버튼과 연결 시키면 될 듯.
	public void Exit(bool isAnimationEnabled = true)
	{
		Close(true, isAnimationEnabled);
	}

	public void PlaySound(string clipNameAtGroupName)
	{
		if (string.IsNullOrEmpty(clipNameAtGroupName))
		{
			return;
		}
	}
	#endregion

	protected delegate void ActionDelegate();
	#region COROUTINE
	/// <summary>
	/// WaitForSeconds uses scaled time. If the popup closed in the meantime, the guard in Close
	/// makes this Exit do nothing.
	/// </summary>
	protected IEnumerator Co_CheckAutoHideTime()
	{
		yield return new WaitForSeconds(_autoHideTime);
		Exit();
	}
	#endregion
}
