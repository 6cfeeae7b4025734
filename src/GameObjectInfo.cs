/*
 * Holds layout and identity data for one map object as a component: a visibility flag, size,
 * scale, position, sorting order, sprite, renderer and Spine animation references, object type,
 * and stage, star, background and index numbers. Each property only reads or writes its backing
 * field, and Awake does nothing. Setting a value here therefore moves, shows or redraws nothing by
 * itself.
 */
using UnityEngine;

public class GameObjectInfo : SYTARABehaviour {

	/// <summary>
	/// Uses the same member names as ObjectInfo.ObjectType but lacks ProfileItem and NONE, so Cloud
	/// is 4 here and 5 there. Convert between the two enums by name, not by integer value.
	/// </summary>
	public enum ObjectType
	{
		Background,
		MapObject,
		StageItem,
		HurdleItem,
		Cloud,
	}

	/// <summary>
	/// This is only a stored flag; nothing in this class activates or hides the GameObject when it
	/// changes.
	/// </summary>
	private bool _show;
	private Vector2 _sizeDelta;
	private Vector3 _scale;
	private Vector3 _position;
	private int _sortingOrder;
	private SpriteRenderer _spriteRenderer;
	private SkeletonAnimation _spineAnimation;
	private Sprite _sprite;
	private ObjectType _type;
	private int _stageNum;
	private int _starCount;
	private int _bgNum;
	private int _index;
	private string _objectName;

	/// <summary>
	/// 表示非表示
	/// </summary>
	/// <value><c>true</c> if this active; otherwise, <c>false</c>.</value>
	public bool show
	{
		get
		{
			return this._show;
		}
		set
		{
			this._show = value;
		}
	}
	
	public Vector2 sizeDelta
	{
		get
		{
			return this._sizeDelta;
		}
		set
		{
			this._sizeDelta = value;
		}
	}
	
	public Vector3 scale
	{
		get
		{
			return this._scale;
		}
		set
		{
			this._scale = value;
		}
	}
	
	public Vector3 position
	{
		get
		{
			return this._position;
		}
		set
		{
			this._position = value;
		}
	}
	
	public int sortingOrder
	{
		get
		{
			return this._sortingOrder;
		}
		set
		{
			this._sortingOrder = value;
		}
	}
	
	public SpriteRenderer spriteRenderer {
		get
		{
			return this._spriteRenderer;
		}
		set
		{
			this._spriteRenderer = value;
		}
	}

	public SkeletonAnimation spineAnimation
	{
		get
		{
			return this._spineAnimation;
		}
		set
		{
			this._spineAnimation = value;
		}
	}

	public Sprite sprite {
		get
		{
			return this._sprite;
		}
		set
		{
			this._sprite = value;
		}
	}
	
	public ObjectType type {
		get
		{
			return this._type;
		}
		set
		{
			this._type = value;
		}
	}
	public int stageNum {
		get
		{
			return this._stageNum;
		}
		set
		{
			this._stageNum = value;
		}
	}
	
	/// <summary>
	/// Reads and writes _starCount, even though the property and the field have different names.
	/// </summary>
	public int starNum {
		get
		{
			return this._starCount;
		}
		set
		{
			this._starCount = value;
		}
	}
	
	public int bgNum {
		get
		{
			return this._bgNum;
		}
		set
		{
			this._bgNum = value;
		}
	}
	
	public int index {
		get
		{
			return this._index;
		}
		set
		{
			this._index = value;
		}
	}
	
	public string objectName {
		get
		{
			return this._objectName;
		}		
		set
		{
			this._objectName = value;
		}
	}

	void Awake()
	{

	}

}
