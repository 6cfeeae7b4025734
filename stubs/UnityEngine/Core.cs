// Stands in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject, Transform, RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class Object
	{
		private static int s_NextId;
		private string m_Name = "";
		private readonly int m_InstanceId = ++s_NextId;
		internal bool m_Destroyed;

		public Object() { }

		public string name
		{
			get { return this is Component c && c.gameObject != null ? c.gameObject.name : m_Name; }
			set { if (this is Component c && c.gameObject != null) c.gameObject.name = value; else m_Name = value; }
		}

		public HideFlags hideFlags { get; set; }

		public int GetInstanceID() { return m_InstanceId; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		internal static bool Alive(Object o) { return (object)o != null && !o.m_Destroyed; }

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = !Alive(x), yNull = !Alive(y);
			if (xNull || yNull) return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public static implicit operator bool(Object exists) { return Alive(exists); }

		public static void Destroy(Object obj) { Player.Destroy(obj, false, 0f); }
		public static void Destroy(Object obj, float t) { Player.Destroy(obj, false, t); }
		public static void DestroyImmediate(Object obj) { Player.Destroy(obj, true, 0f); }
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Player.Destroy(obj, true, 0f); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.m_DontDestroy = true;
		}

		public static Object Instantiate(Object original) { return Player.Instantiate(original); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object clone = Player.Instantiate(original);
			Transform t = clone is GameObject go ? go.transform : (clone as Component)?.transform;
			if (t != null) { t.position = position; t.rotation = rotation; }
			return clone;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Player.Instantiate(original); }

		internal Object CloneMemberwise() { Object o = (Object)MemberwiseClone(); o.m_Destroyed = false; return o; }

		public static Object FindObjectOfType(Type type) { foreach (Object o in Player.FindLive(type, true)) return o; return null; }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type) { return new List<Object>(Player.FindLive(type, true)).ToArray(); }
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in Player.FindLive(typeof(T), true)) list.Add((T)o);
			return list.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_Live;
		internal bool m_DontDestroy;
		internal bool m_Blank;   // part of a placeholder prefab: it has the engine parts and children its code asks for
		private Transform m_Transform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			// Every object gets a RectTransform here, unlike Unity, where a plain GameObject gets
			// a Transform and only UI objects a RectTransform.
			m_Transform = new RectTransform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			Player.Register(this);
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public int layer { get; set; }
		public string tag { get; set; } = "Untagged";
		public bool CompareTag(string tag) { return this.tag == tag; }

		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get { return m_ActiveSelf && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			m_ActiveSelf = value;
			Player.RefreshTree(this);
		}

		public static GameObject Find(string name)
		{
			if (name == null) return null;
			string path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach (GameObject go in Player.LiveObjects())
			{
				if (go.name != first || !go.activeInHierarchy) continue;
				if (slash < 0) { if (!name.StartsWith("/") || go.transform.parent == null) return go; continue; }
				Transform t = go.transform.Find(path.Substring(slash + 1));
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
			{
				Debug.LogError("AddComponent asking for invalid type " + componentType);
				return null;
			}
			if (typeof(Transform).IsAssignableFrom(componentType)) return m_Transform;
			foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && GetComponent(req) == null) AddComponent(req);
			Component c;
			try { c = (Component)Activator.CreateInstance(componentType, true); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
			c.m_GameObject = this;
			m_Components.Add(c);
			Player.Added(c);
			return c;
		}

		public T GetComponent<T>() { foreach (Component c in m_Components) if (c is T t) return t; return m_Blank && Player.BlankPart(typeof(T)) ? (T)(object)AddComponent(typeof(T)) : default(T); }
		public Component GetComponent(Type type) { foreach (Component c in m_Components) if (type.IsInstanceOfType(c)) return c; return m_Blank && Player.BlankPart(type) ? AddComponent(type) : null; }
		public Component GetComponent(string type)
		{
			foreach (Component c in m_Components) if (c.GetType().Name == type || c.GetType().FullName == type) return c;
			return null;
		}

		public T[] GetComponents<T>() { List<T> l = new List<T>(); foreach (Component c in m_Components) if (c is T t) l.Add(t); return l.ToArray(); }
		public Component[] GetComponents(Type type) { List<Component> l = new List<Component>(); foreach (Component c in m_Components) if (type.IsInstanceOfType(c)) l.Add(c); return l.ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { T[] all = GetComponentsInChildren<T>(includeInactive); return all.Length > 0 ? all[0] : default(T); }
		public Component GetComponentInChildren(Type type) { foreach (Component c in GetComponentsInChildren<Component>(false)) if (type.IsInstanceOfType(c)) return c; return null; }

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}

		private static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.m_Components) if (c is T t) list.Add(t);
			foreach (Transform child in go.m_Transform.m_Children) Collect(child.gameObject, includeInactive, list);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = m_Transform; t != null; t = t.parent)
				if (t.gameObject.activeInHierarchy) { T c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
			return default(T);
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool m_Awoken, m_Started, m_EnabledState, m_Pending;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject != null ? m_GameObject.transform : null; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
		public bool CompareTag(string tag) { return m_GameObject.tag == tag; }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public Component GetComponent(string type) { return m_GameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public Component[] GetComponents(Type type) { return m_GameObject.GetComponents(type); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
		public Component GetComponentInChildren(Type type) { return m_GameObject.GetComponentInChildren(type); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set { if (m_Enabled == value) return; m_Enabled = value; Player.Refresh(this); }
		}

		public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Player.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Player.FindMethod(GetType(), methodName, value != null ? 1 : -1);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!", this); return null; }
			object[] args = m.GetParameters().Length == 1 ? new[] { value } : null;
			IEnumerator routine = Player.Call(m, this, args) as IEnumerator;
			return routine == null ? null : Player.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(IEnumerator routine) { Player.StopCoroutines(this, co => co.m_Routine == routine); }
		public void StopCoroutine(Coroutine routine) { Player.StopCoroutines(this, co => co == routine); }
		public void StopCoroutine(string methodName) { Player.StopCoroutines(this, co => co.m_Method == methodName); }
		public void StopAllCoroutines() { Player.StopCoroutines(this, co => true); }

		public void Invoke(string methodName, float time) { Player.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Player.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Player.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { Player.CancelInvoke(this, methodName); }
		public bool IsInvoking() { return Player.IsInvoking(this, null); }
		public bool IsInvoking(string methodName) { return Player.IsInvoking(this, methodName); }
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		internal Vector3 m_LocalPosition;
		internal Vector3 m_LocalScale = new Vector3(1f, 1f, 1f);
		internal Vector3 m_LocalEuler;
		internal Quaternion m_LocalRotation = Quaternion.identity;

		protected Transform() { }

		public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }

		public void SetParent(Transform parent) { SetParent(parent, true); }

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (parent == m_Parent) return;
			// A transform never goes under itself or its own children (a blank part filled below it may stand for its ancestor).
			if (parent != null && parent.IsChildOf(this)) return;
			Vector3 pos = position, scale = lossyScale;
			if (m_Parent != null) m_Parent.m_Children.Remove(this);
			m_Parent = parent;
			if (parent != null) parent.m_Children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				Vector3 ps = parent != null ? parent.lossyScale : new Vector3(1f, 1f, 1f);
				m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			Player.RefreshTree(gameObject);
		}

		private static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild(int index) { return m_Children[index]; }
		public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
		public bool IsChildOf(Transform parent) { for (Transform t = this; t != null; t = t.m_Parent) if (t == parent) return true; return false; }

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t.m_Children) if (c.name == part) { found = c; break; }
				if (found == null && t.gameObject.m_Blank) found = Player.BlankChild(t.gameObject, part).transform;
				if (found == null) return null;
				t = found;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }

		private List<Transform> Siblings() { return m_Parent != null ? m_Parent.m_Children : null; }
		public int GetSiblingIndex() { List<Transform> s = Siblings(); return s != null ? s.IndexOf(this) : 0; }
		public void SetSiblingIndex(int index)
		{
			List<Transform> s = Siblings();
			if (s == null) return;
			s.Remove(this);
			s.Insert(Math.Max(0, Math.Min(index, s.Count)), this);
		}
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
		public void SetAsFirstSibling() { SetSiblingIndex(0); }

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

		public Vector3 lossyScale { get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }

		public Vector3 position
		{
			// World position applies the parents' scale but not their rotation, unlike Unity,
			// which also rotates the local position by each parent.
			get { return m_Parent == null ? m_LocalPosition : m_Parent.position + Vector3.Scale(m_Parent.lossyScale, m_LocalPosition); }
			set
			{
				if (m_Parent == null) { m_LocalPosition = value; return; }
				Vector3 d = value - m_Parent.position, s = m_Parent.lossyScale;
				m_LocalPosition = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
			}
		}

		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		/// <summary>
		/// Rotation is only the local rotation and ignores parents, unlike Unity, which combines it
		/// with every parent's rotation.
		/// </summary>
		public Quaternion rotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		/// <summary>
		/// Euler angles are kept apart from the quaternion, so setting one leaves the other
		/// unchanged, unlike Unity, where the two always agree.
		/// </summary>
		public Vector3 localEulerAngles { get { return m_LocalEuler; } set { m_LocalEuler = value; } }
		public Vector3 eulerAngles { get { return m_LocalEuler; } set { m_LocalEuler = value; } }

		internal void CopyFrom(Transform s)
		{
			m_LocalPosition = s.m_LocalPosition; m_LocalScale = s.m_LocalScale; m_LocalEuler = s.m_LocalEuler; m_LocalRotation = s.m_LocalRotation;
			if (this is RectTransform d && s is RectTransform r)
			{
				d.m_SizeDelta = r.m_SizeDelta; d.m_Pivot = r.m_Pivot; d.m_AnchorMin = r.m_AnchorMin; d.m_AnchorMax = r.m_AnchorMax;
			}
		}

		/// <summary>
		/// No rotation is applied to the point, unlike Unity, which also rotates it by the
		/// transform.
		/// </summary>
		public Vector3 TransformPoint(Vector3 position) { return this.position + Vector3.Scale(lossyScale, position); }
		/// <summary>
		/// Only the Euler angles change here, not rotation, unlike Unity, where rotation turns with
		/// them.
		/// </summary>
		public void Rotate(Vector3 eulers) { m_LocalEuler += eulers; }
		/// <summary>
		/// The move is along world axes here, unlike Unity, whose default moves along the object's
		/// own axes.
		/// </summary>
		public void Translate(Vector3 translation) { position += translation; }
	}

	public sealed class RectTransform : Transform
	{
		internal Vector2 m_SizeDelta = new Vector2(100f, 100f);
		internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
		internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
		internal Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);

		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
		public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }
		public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }
		public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }

		public Vector2 anchoredPosition
		{
			get { return new Vector2(m_LocalPosition.x, m_LocalPosition.y); }
			set { m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
		}

		public Rect rect { get { return new Rect(-m_Pivot.x * m_SizeDelta.x, -m_Pivot.y * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y); } }

		public Vector2 offsetMin
		{
			get { return anchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot); }
			set
			{
				Vector2 d = value - offsetMin;
				m_SizeDelta -= d;
				anchoredPosition += Vector2.Scale(d, new Vector2(1f, 1f) - m_Pivot);
			}
		}

		public Vector2 offsetMax
		{
			get { return anchoredPosition + Vector2.Scale(m_SizeDelta, new Vector2(1f, 1f) - m_Pivot); }
			set
			{
				Vector2 d = value - offsetMax;
				m_SizeDelta += d;
				anchoredPosition += Vector2.Scale(d, m_Pivot);
			}
		}
	}
}
