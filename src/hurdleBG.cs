/*
 * Background piece for a hurdle, placed from a shared ObjectInfo. init marks it shown, copies the
 * index and position and applies the sorting order; reset marks it hidden and parks it at
 * GameState.HIDE_POS.
 */
using UnityEngine;



public class HurdleBG : SYTARABehaviour {

	private Vector3 _position;
	private int _index;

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

	public int index
	{
		get
		{
			return this._index;
		}
		set
		{
			this._index = value;
		}
	}

	public ObjectInfo objectInfo;

	public void init(ObjectInfo info)
	{
		this.objectInfo = info;
		this.objectInfo.show = true;
		this.index = info.index;
		this.position= info.position;
		this.transform.localPosition = this.position;

		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		// The sorting order applies only when a SpriteRenderer sits on the same GameObject;
		// otherwise this step is skipped.
		if(spriteRenderer != null)
		{
			spriteRenderer.sortingOrder = info.sortingOrder;
		}

	}

	public void reset()
	{
		this.objectInfo.show = false;
		name = "hurdle_bg_not_use";
		this.transform.localPosition = GameState.HIDE_POS;
	}
}
