/*
 * Data holder for a world background piece, made of a position, an index and an ObjectInfo that
 * other code sets and reads. It has no behaviour of its own.
 */
using UnityEngine;
using AldeLia;

public class WorldBG : SYTARABehaviour
{
	#region Fields
	private Vector3 _position;
	private int _index;

	public ObjectInfo objectInfo;
	#endregion

	#region Pass Access
	public Vector3 position {
		get {
			return this._position;
		}
		set {
			this._position = value;
		}
	}
	
	public int index {
		get {
			return this._index;
		}
		set {
			this._index = value;
		}
	}
	#endregion
}
