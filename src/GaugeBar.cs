using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills an inner Image by moving the far edge of its RectTransform between the min and max
/// offsets, along x or y.
/// </summary>
public class GaugeBar : SYTARABehaviour
{
	public delegate void Callback(float ratio);
	
	protected Callback _callback;
	
	public Image _gaugeInner;
	public Text _gaugeBarText;

	public enum EScrollDirection
	{
		Vertical,
		Horizontal
	}
	
	public EScrollDirection _scrollDir = EScrollDirection.Horizontal;
	
	protected float _innerGaugeMinWidth;
	protected float _innerGaugeMaxWidth;
	
	protected bool  _animating;
	
	protected float _currentRatio;
	protected float _resultRatio;
	public float    _gaugeSpeed = 2;
	
	protected RectTransform _innerGaugeRectTransform;
	
	protected Vector2       _gaugePos = Vector2.zero;
	
	protected virtual void Awake()
	{
		_innerGaugeRectTransform	= _gaugeInner.GetComponent<RectTransform>();
		
		Rect rt = GetComponent<RectTransform>().rect;
		
		switch (_scrollDir)
		{
			case EScrollDirection.Vertical:
			// The minimum offset leaves the sprite's own texture size visible, so ratio 0 still
			// shows the sprite's size rather than collapsing to nothing. Reads the layout in
			// Awake, so later resizing is not picked up.
			_innerGaugeMinWidth = -rt.height + _gaugeInner.sprite.textureRect.height + _innerGaugeRectTransform.offsetMin.y;
			_innerGaugeMaxWidth =  _innerGaugeRectTransform.offsetMax.y;
			break;
		case EScrollDirection.Horizontal:
			_innerGaugeMinWidth = -rt.width + _gaugeInner.sprite.textureRect.width + _innerGaugeRectTransform.offsetMin.x;
			_innerGaugeMaxWidth =  _innerGaugeRectTransform.offsetMax.x;
			break;
		}

		Reset();
	}
	
	public void Reset()
	{
		SetGauge(1);
	}
	
	void Update()
	{
		if (_animating)
		{
			// Moves a fraction of the remaining distance each frame, an exponential ease. With
			// speed 2 at 60 fps, about 3% of the gap closes per frame.
			UpdateGauge(	_currentRatio + (_resultRatio - _currentRatio)*Time.smoothDeltaTime*_gaugeSpeed);
			
			// Stops once within 0.001 of the target, which ends the otherwise endless approach.
			if (Mathf.Abs(_currentRatio - _resultRatio) < 0.001f)
			{
				_animating = false;
			}
		}
	}
	
	protected virtual void UpdateGauge(float ratio)
	{
		if (_innerGaugeRectTransform == null)
			return;
		
		// Ratios outside 0 to 1 are clamped before use and before the callback sees them.
		_currentRatio = Mathf.Clamp(ratio, 0.0f, 1.0f);
		
		switch (_scrollDir)
		{
		case EScrollDirection.Horizontal:
			_gaugePos.x = _innerGaugeMinWidth + (_innerGaugeMaxWidth - _innerGaugeMinWidth) * _currentRatio;
			_gaugePos.y = _innerGaugeRectTransform.offsetMax.y;
			_innerGaugeRectTransform.offsetMax = _gaugePos;
			break;
		case EScrollDirection.Vertical:
			_gaugePos.x = _innerGaugeRectTransform.offsetMax.x;
			_gaugePos.y = _innerGaugeMinWidth + (_innerGaugeMaxWidth - _innerGaugeMinWidth) * _currentRatio;
			_innerGaugeRectTransform.offsetMax = _gaugePos;
			break;
		}
		
		if (_callback != null)
			_callback(_currentRatio);
	}
	
	/// <summary>
	/// The callback replaces any earlier one; null removes it. When animated, it fires once with
	/// the target ratio and then on every frame step. A null text clears the label.
	/// </summary>
	public void SetGauge(float ratio, bool animated = false, string text = null, Callback callback = null)
	{
		_animating = animated;
		_callback = callback;
		
		if (_animating)
		{
			_resultRatio = ratio;
			
			if (_callback != null)
			{
				_callback(_resultRatio);
			}
		}
		else
		{
			UpdateGauge(ratio);
		}

		if(_gaugeBarText != null)
			_gaugeBarText.text = (text != null) ? text : string.Empty;
	}
}
