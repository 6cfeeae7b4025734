// Stands in for the Unity engine: colliders, rigidbodies, joints, layers and a point-in-box Physics2D.Raycast (no simulation).
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		/// <summary>
		/// A zero-size box at the position; Unity's bounds enclose the collider's shape.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		// World scale of the transform: the product of the local scales up to the root.
		internal Vector3 WorldScale()
		{
			Vector3 s = Vector3.one;
			for (Transform t = transform; t != null; t = t.parent) s = Vector3.Scale(s, t.localScale);
			return s;
		}

		public virtual bool OverlapPoint(Vector2 point) { return false; }
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = WorldScale();
				Vector3 p = transform.position;
				Vector3 c = new Vector3(p.x + offset.x * s.x, p.y + offset.y * s.y, p.z);
				return new Bounds(c, new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0f));
			}
		}

		public override bool OverlapPoint(Vector2 point)
		{
			Bounds b = bounds;
			return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
		}
	}

	public sealed class Rigidbody : Component
	{
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void MovePosition(Vector3 position) { transform.position = position; }
		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
		/// <summary>
		/// Ignores the force, so velocity stays as set; Unity changes it in the next physics step.
		/// </summary>
		public void AddForce(Vector3 force) { }
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody { get; set; }
		public Vector3 anchor { get; set; }
		public Vector3 connectedAnchor { get; set; }
		public Vector3 axis { get; set; } = Vector3.right;
		public bool autoConfigureConnectedAnchor { get; set; } = true;
	}

	public struct RaycastHit2D
	{
		private Collider2D m_Collider;
		private Vector2 m_Point;
		private Vector2 m_Normal;
		private float m_Distance;

		internal RaycastHit2D(Collider2D collider, Vector2 point, Vector2 normal, float distance)
		{
			m_Collider = collider; m_Point = point; m_Normal = normal; m_Distance = distance;
		}

		public Collider2D collider { get { return m_Collider; } }
		public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
		public Vector2 point { get { return m_Point; } set { m_Point = value; } }
		public Vector2 normal { get { return m_Normal; } set { m_Normal = value; } }
		public float distance { get { return m_Distance; } set { m_Distance = value; } }
		/// <summary>
		/// Always 0; Unity gives the hit's distance as a fraction of the ray length.
		/// </summary>
		public float fraction { get { return 0f; } }

		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public sealed class Physics2D
	{
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction, distance, DefaultRaycastLayers); }

		// A point query: the last (top-most) active, enabled BoxCollider2D whose box holds origin; direction is not followed.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			BoxCollider2D[] all = Object.FindObjectsOfType<BoxCollider2D>();
			for (int i = all.Length - 1; i >= 0; i--)
			{
				BoxCollider2D c = all[i];
				if (c == null || !c.enabled || !c.gameObject.activeInHierarchy)
					continue;
				if ((layerMask & (1 << c.gameObject.layer)) == 0)
					continue;
				if (c.OverlapPoint(origin))
					return new RaycastHit2D(c, origin, -direction, 0f);
			}
			return new RaycastHit2D();
		}

		/// <summary>
		/// Only a BoxCollider2D can be found; Unity tests every 2D collider shape.
		/// </summary>
		public static Collider2D OverlapPoint(Vector2 point) { RaycastHit2D hit = Raycast(point, Vector2.zero); return hit.collider; }
	}

	public struct LayerMask
	{
		private static readonly string[] s_BuiltIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		private static readonly System.Collections.Generic.Dictionary<string, int> s_Named = new System.Collections.Generic.Dictionary<string, int>();

		private int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

		// Built-in names keep Unity's numbers; any other name gets a stable number from 8 to 31 (a hash of the name).
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			int i = System.Array.IndexOf(s_BuiltIn, layerName);
			if (i >= 0) return i;
			uint h = 2166136261u;
			foreach (char ch in layerName) h = (h ^ ch) * 16777619u;
			int n = 8 + (int)(h % 24u);
			lock (s_Named) s_Named[layerName] = n;
			return n;
		}

		public static string LayerToName(int layer)
		{
			if (layer >= 0 && layer < s_BuiltIn.Length) return s_BuiltIn[layer];
			lock (s_Named) foreach (System.Collections.Generic.KeyValuePair<string, int> kv in s_Named) if (kv.Value == layer) return kv.Key;
			return "";
		}

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
			return mask;
		}
	}
}
