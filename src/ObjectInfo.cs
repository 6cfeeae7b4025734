/*
 * Plain data object describing one placed map element. It holds layout values, sprite and renderer
 * references, the element type, hurdle type and number, stage, star, background and index numbers,
 * a list of ids and a last-episode flag. Because it is a class, one instance is shared by
 * reference: when HurdleItem and HurdleBG set show in init and reset, every holder of that
 * instance sees the change. Each property only reads or writes its backing field.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectInfo
{
	/// <summary>
	/// Unlike GameObjectInfo.ObjectType, this enum adds ProfileItem and NONE, so Cloud is 5 here
	/// and 4 there.
	/// </summary>
	public enum ObjectType
	{
		Background,
		MapObject,
		StageItem,
		HurdleItem,
		ProfileItem,
		Cloud,
		NONE,
	}

	private bool _show;
	private Vector2 _sizeDelta;
	private Vector3 _scale;
	private Vector3 _position;
	private int _sortingOrder;
	private SpriteRenderer _spriteRenderer;
	private string _name;
	private Sprite _sprite;
	private ObjectType _type;
	private HurdleItem.HurdleType _hurdleType;
	private int _hurdleNum;
	private int _stageNum;
	private int _starCount;
	private int _bgNum;
	private int _index;
	private string _objectName;


	/// <summary>
	/// Starts empty rather than null for every new instance.
	/// </summary>
	public List<string> ids = new List<string>();
	/// <summary>
	/// When true, HurdleItem hides its balloon, and a tap opens the episode-unlock popup instead of
	/// a reward popup.
	/// </summary>
	public bool lastEpisodeHurdle = false;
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

	public string name {
		get
		{
			return this._name;
		}
		set
		{
			this._name = value;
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

	public HurdleItem.HurdleType hurdleType {
		get
		{
			return this._hurdleType;
		}
		set
		{
			this._hurdleType = value;
		}
	}

	public int hurdleNum {
		get
		{
			return this._hurdleNum;
		}
		set
		{
			this._hurdleNum = value;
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
	/// Backed by _starCount, even though the names differ.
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
}
