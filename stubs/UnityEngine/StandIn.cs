// Stands in for the Unity engine's player loop: frames, lifecycle, coroutines, invokes, scenes, serialized references, prefabs and cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable SYSLIB0050 // [Serializable] and [NonSerialized] are what the engine reads

namespace UnityEngine.StandIn
{
	public static class Player
	{
		private sealed class Life
		{
			/// <summary>
			/// FixedUpdate is never looked up or called, unlike Unity, which calls it every
			/// fixedDeltaTime.
			/// </summary>
			public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy;
			public bool Any;
		}

		private sealed class Inv
		{
			public MonoBehaviour Owner;
			public string Name;
			public float Due, Rate;
		}

		private const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		private const int FillDepth = 3;

		private static readonly Dictionary<string, Type[]> s_Scenes = new Dictionary<string, Type[]>();
		private static readonly List<GameObject> s_Objects = new List<GameObject>();
		private static readonly List<Component> s_Active = new List<Component>();
		private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		private static readonly List<Inv> s_Invokes = new List<Inv>();
		private static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
		private static readonly Dictionary<Type, Life> s_Life = new Dictionary<Type, Life>();
		private static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
		private static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
		private static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
		private static List<Component> s_Pending;
		private static int s_Assets;
		private static bool s_EndOfFrame;
		private static string s_NextScene;
		private static string s_AsyncScene;
		private static AsyncOperation s_Async;
		internal static string s_ActiveScene = "";

		/// <summary>Simulated length of one frame, in seconds (before Time.timeScale).</summary>
		public static float FrameTime = 1f / 60f;

		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested;

		public static IEnumerable<GameObject> AllObjects { get { return LiveObjects(); } }

		public static void RegisterScene(string name, params Type[] entryComponents) { s_Scenes[name] = entryComponents; }

		public static void LoadScene(string name) { s_NextScene = null; DoLoad(name); }

		public static void Run(int frames) { for (int i = 0; i < frames; i++) Step(); }

		public static bool RunUntil(Func<bool> condition, int maxFrames)
		{
			for (int i = 0; ; i++)
			{
				if (condition()) return true;
				if (i >= maxFrames) return false;
				Step();
			}
		}

		public static void PressMouse(Vector3 screenPosition) { Input.s_MousePosition = screenPosition; Input.s_PendingDown = true; Input.s_Held = true; }
		public static void ReleaseMouse() { Input.s_PendingUp = true; Input.s_Held = false; }
		public static void PressKey(KeyCode key) { Input.s_PendingKeys.Add(key); }

		public static void SendApplicationFocus(bool focus) { Send("OnApplicationFocus", focus); }
		public static void SendApplicationPause(bool pause) { Send("OnApplicationPause", pause); }
		internal static void SendApplicationQuit() { Send("OnApplicationQuit", false); }

		private static void Send(string message, bool value)
		{
			foreach (GameObject go in LiveObjects())
				foreach (Component c in go.m_Components.ToArray())
				{
					if (!(c is MonoBehaviour) || c.m_Destroyed) continue;
					MethodInfo m = FindMethod(c.GetType(), message, -1);
					if (m != null) Call(m, c, m.GetParameters().Length == 1 ? new object[] { value } : null);
				}
		}

		public static void Step()
		{
			Time.Advance(FrameTime);
			Input.BeginFrame();
			foreach (Component c in s_Active.ToArray())
				if (!c.m_Destroyed && c.m_Awoken && !c.m_Started && c.m_EnabledState)
				{
					c.m_Started = true;
					if (Call(GetLife(c.GetType()).Start, c) is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine, null);
				}
			foreach (Component c in s_Active.ToArray())
				if (!c.m_Destroyed && c.m_Started && c.m_EnabledState) Call(GetLife(c.GetType()).Update, c);
			foreach (Coroutine co in s_Coroutines.ToArray())
				if (!co.m_Done && Ready(co)) Advance(co);
			RunInvokes();
			foreach (Component c in s_Active.ToArray())
				if (!c.m_Destroyed && c.m_Started && c.m_EnabledState) Call(GetLife(c.GetType()).LateUpdate, c);
			Gui.BeginFrame();
			foreach (Component c in s_Active.ToArray())
				if (!c.m_Destroyed && c.m_Started && c.m_EnabledState) Call(GetLife(c.GetType()).OnGUI, c);
			Gui.EndFrame();
			s_EndOfFrame = true;
			foreach (Coroutine co in s_Coroutines.ToArray())
				if (!co.m_Done && co.m_Wait is WaitForEndOfFrame && (Time.frameCount > co.m_Frame || !co.m_EndPhase)) Advance(co);
			s_EndOfFrame = false;
			foreach (KeyValuePair<Object, float> d in s_Destroys.ToArray())
				if (Time.time >= d.Value) { s_Destroys.Remove(d); DestroyNow(d.Key); }
			if (s_Async != null)
			{
				// Progress jumps to 0.9 in the first step, unlike Unity, where it rises while the
				// scene loads.
				if (s_Async.m_Progress < 0.9f) s_Async.m_Progress = 0.9f;
				if (s_Async.allowSceneActivation)
				{
					AsyncOperation op = s_Async;
					s_Async = null;
					DoLoad(s_AsyncScene);
					op.m_Progress = 1f;
					op.m_IsDone = true;
				}
			}
			if (s_NextScene != null) { string next = s_NextScene; s_NextScene = null; DoLoad(next); }
			Input.EndFrame();
		}

		public static void Reset()
		{
			for (int pass = 0; pass < 5 && s_Objects.Count > 0; pass++)
				foreach (GameObject go in s_Objects.ToArray())
					if (!go.m_Destroyed && go.transform.m_Parent == null) DestroyTree(go);
			foreach (GameObject go in s_Objects) go.m_Destroyed = true;
			s_Objects.Clear(); s_Active.Clear(); s_Coroutines.Clear(); s_Invokes.Clear(); s_Destroys.Clear();
			s_Prefabs.Clear(); s_Types.Clear(); s_Pending = null; s_Assets = 0;
			s_NextScene = null; s_Async = null; s_AsyncScene = null; s_ActiveScene = "";
			QuitRequested = false;
			Time.ResetTime();
			Input.Clear();
			Gui.Clear();
			Resources.ClearCache();
			Caching.CleanCache();
			PlayerPrefs.Reload();
		}

		// ---- objects and lifecycle ----

		internal static void Register(GameObject go)
		{
			if (s_Assets > 0) return;
			go.m_Live = true;
			s_Objects.Add(go);
		}

		internal static IEnumerable<GameObject> LiveObjects()
		{
			foreach (GameObject go in s_Objects.ToArray()) if (!go.m_Destroyed) yield return go;
		}

		internal static IEnumerable<Object> FindLive(Type type, bool activeOnly)
		{
			foreach (GameObject go in LiveObjects())
			{
				if (activeOnly && !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (Component c in go.m_Components.ToArray()) if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		internal static void Added(Component c)
		{
			if (!c.m_GameObject.m_Live) return;
			if (GetLife(c.GetType()).Any) s_Active.Add(c);
			if (s_Pending != null) { c.m_Pending = true; s_Pending.Add(c); }
			else Refresh(c);
		}

		private static Life GetLife(Type t)
		{
			Life l;
			if (s_Life.TryGetValue(t, out l)) return l;
			l = new Life
			{
				Awake = FindMethod(t, "Awake", 0), OnEnable = FindMethod(t, "OnEnable", 0), Start = FindMethod(t, "Start", 0),
				Update = FindMethod(t, "Update", 0), LateUpdate = FindMethod(t, "LateUpdate", 0), OnGUI = FindMethod(t, "OnGUI", 0),
				OnDisable = FindMethod(t, "OnDisable", 0), OnDestroy = FindMethod(t, "OnDestroy", 0)
			};
			l.Any = l.Awake != null || l.OnEnable != null || l.Start != null || l.Update != null || l.LateUpdate != null || l.OnGUI != null || l.OnDisable != null || l.OnDestroy != null;
			s_Life[t] = l;
			return l;
		}

		/// <summary>Most derived instance method of that name (any access); paramCount -1 takes any count.</summary>
		internal static MethodInfo FindMethod(Type type, string name, int paramCount)
		{
			string key = type.AssemblyQualifiedName + "|" + name + "|" + paramCount;
			MethodInfo found;
			if (s_Methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(Object) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Declared))
					if (m.Name == name && !m.IsGenericMethodDefinition && (paramCount < 0 || m.GetParameters().Length == paramCount)) { found = m; break; }
			s_Methods[key] = found;
			return found;
		}

		/// <summary>Calls into game code as the engine does: an exception is logged and the frame goes on.</summary>
		internal static object Call(MethodInfo m, object target, object[] args = null)
		{
			if (m == null) return null;
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, target as Object); }
			catch (Exception e) { Debug.LogException(e, target as Object); }
			return null;
		}

		internal static void Refresh(Component c)
		{
			GameObject go = c.m_GameObject;
			if (go == null || !go.m_Live || go.m_Destroyed || c.m_Pending || c.m_Destroyed) return;
			Life life = GetLife(c.GetType());
			bool active = go.activeInHierarchy;
			if (active && !c.m_Awoken)
			{
				c.m_Awoken = true;
				Call(life.Awake, c);
				if (c.m_Destroyed) return;
				active = go.activeInHierarchy;
			}
			bool on = active && (!(c is Behaviour b) || b.m_Enabled);
			if (on && !c.m_EnabledState) { c.m_EnabledState = true; Call(life.OnEnable, c); }
			else if (!on && c.m_EnabledState) { c.m_EnabledState = false; Call(life.OnDisable, c); }
			if (!go.activeInHierarchy && c is MonoBehaviour mb) StopCoroutines(mb, co => true);
		}

		internal static void RefreshTree(GameObject go)
		{
			if (!go.m_Live || go.m_Destroyed) return;
			foreach (Component c in go.m_Components.ToArray()) Refresh(c);
			foreach (Transform child in go.transform.m_Children.ToArray()) RefreshTree(child.gameObject);
		}

		internal static void Destroy(Object obj, bool immediate, float delay)
		{
			if ((object)obj == null || obj.m_Destroyed) return;
			if (immediate) DestroyNow(obj);
			else s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		private static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed) return;
			if (obj is GameObject go) DestroyTree(go);
			else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Cannot destroy the Transform component of a GameObject.");
			else if (obj is Component c) { DestroyComponent(c); c.m_GameObject?.m_Components.Remove(c); }
			else obj.m_Destroyed = true;
		}

		private static void DestroyTree(GameObject go)
		{
			if (go.m_Destroyed) return;
			List<GameObject> all = new List<GameObject>();
			Subtree(go, all);
			foreach (GameObject g in all)
				foreach (Component c in g.m_Components.ToArray())
					if (c.m_EnabledState) { c.m_EnabledState = false; Call(GetLife(c.GetType()).OnDisable, c); }
			foreach (GameObject g in all)
				foreach (Component c in g.m_Components.ToArray()) DestroyComponent(c);
			foreach (GameObject g in all) { g.m_Destroyed = true; s_Objects.Remove(g); }
			Transform p = go.transform.m_Parent;
			if (p != null) p.m_Children.Remove(go.transform);
		}

		private static void Subtree(GameObject go, List<GameObject> all)
		{
			all.Add(go);
			foreach (Transform t in go.transform.m_Children.ToArray()) Subtree(t.gameObject, all);
		}

		private static void DestroyComponent(Component c)
		{
			if (c.m_Destroyed) return;
			Life life = GetLife(c.GetType());
			if (c.m_EnabledState) { c.m_EnabledState = false; Call(life.OnDisable, c); }
			if (c is MonoBehaviour mb) { StopCoroutines(mb, co => true); CancelInvoke(mb, null); }
			if (c.m_Awoken) Call(life.OnDestroy, c);
			c.m_Destroyed = true;
			s_Active.Remove(c);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null) { Debug.LogError("Coroutine couldn't be started because the routine is null!", owner); return null; }
			GameObject go = owner.m_GameObject;
			if (go == null || !go.m_Live || go.m_Destroyed || !go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!", owner);
				return null;
			}
			return Begin(owner, routine, method);
		}

		private static Coroutine Begin(MonoBehaviour owner, IEnumerator routine, string method)
		{
			Coroutine co = new Coroutine { m_Owner = owner, m_Routine = routine, m_Method = method };
			s_Coroutines.Add(co);
			Advance(co);
			return co;
		}

		private static void Advance(Coroutine co)
		{
			bool more;
			try { more = co.m_Routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e, co.m_Owner); more = false; }
			if (co.m_Done) return;
			if (!more) { Kill(co); return; }
			object y = co.m_Routine.Current;
			co.m_Wait = y;
			co.m_Frame = Time.frameCount;
			co.m_EndPhase = s_EndOfFrame;
			if (y is WaitForSeconds w) co.m_Until = Time.time + w.m_Seconds;
			else if (y is IEnumerator nested && !(y is CustomYieldInstruction)) co.m_Wait = co.m_Nested = Begin(co.m_Owner, nested, null);
		}

		private static bool Ready(Coroutine co)
		{
			object w = co.m_Wait;
			if (w is WaitForEndOfFrame) return false;
			if (w is Coroutine c) return c.m_Done;
			if (w is AsyncOperation op) return op.isDone;
			if (w is CustomYieldInstruction cy)
			{
				try { return !cy.keepWaiting; }
				catch (Exception e) { Debug.LogException(e, co.m_Owner); Kill(co); return false; }
			}
			if (w is WaitForSeconds) return Time.frameCount > co.m_Frame && Time.time >= co.m_Until;
			return Time.frameCount > co.m_Frame;
		}

		private static void Kill(Coroutine co)
		{
			co.m_Done = true;
			s_Coroutines.Remove(co);
			if (co.m_Nested != null && !co.m_Nested.m_Done) Kill(co.m_Nested);
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
				if (co.m_Owner == (object)owner && !co.m_Done && match(co)) Kill(co);
		}

		// ---- invokes ----

		internal static void AddInvoke(MonoBehaviour owner, string name, float time, float rate)
		{
			s_Invokes.Add(new Inv { Owner = owner, Name = name, Due = Time.time + time, Rate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string name)
		{
			s_Invokes.RemoveAll(i => i.Owner == (object)owner && (name == null || i.Name == name));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string name)
		{
			return s_Invokes.Exists(i => i.Owner == (object)owner && (name == null || i.Name == name));
		}

		private static void RunInvokes()
		{
			foreach (Inv inv in s_Invokes.ToArray())
			{
				if (!s_Invokes.Contains(inv)) continue;
				if (!Object.Alive(inv.Owner)) { s_Invokes.Remove(inv); continue; }
				if (Time.time < inv.Due) continue;
				if (inv.Rate > 0f) inv.Due += inv.Rate; else s_Invokes.Remove(inv);
				MethodInfo m = FindMethod(inv.Owner.GetType(), inv.Name, 0);
				if (m == null) Debug.LogError("Trying to Invoke method: " + inv.Owner.GetType().Name + "." + inv.Name + " couldn't be called.", inv.Owner);
				else Call(m, inv.Owner);
			}
		}

		// ---- scenes ----

		internal static void RequestLoad(string name) { s_NextScene = name; }

		internal static AsyncOperation RequestLoadAsync(string name)
		{
			if (!s_Scenes.ContainsKey(name)) { SceneError(name); return null; }
			s_Async = new AsyncOperation();
			s_AsyncScene = name;
			return s_Async;
		}

		private static void SceneError(string name)
		{
			Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
		}

		private static void DoLoad(string name)
		{
			Type[] entries;
			if (name == null || !s_Scenes.TryGetValue(name, out entries)) { SceneError(name); return; }
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && go.transform.m_Parent == null && !go.m_DontDestroy) DestroyTree(go);
			s_ActiveScene = name;
			List<Component> outer = s_Pending;
			s_Pending = new List<Component>();
			List<Component> built = new List<Component>();
			foreach (Type t in entries) built.Add(new GameObject(t.Name).AddComponent(t));
			foreach (Component c in built) if (c != null) Fill(c, c.gameObject, 0, null);
			Activate(outer);
		}

		private static void Activate(List<Component> outer)
		{
			List<Component> list = s_Pending;
			s_Pending = outer;
			foreach (Component c in list) c.m_Pending = false;
			foreach (Component c in list) Refresh(c);
		}

		// ---- serialized references, blanks, prefabs ----

		private static bool IsEngine(Type t) { return t.Assembly == typeof(Object).Assembly; }

		private static bool IsSystem(Type t) { return t.Assembly == typeof(object).Assembly || (t.Namespace ?? "").StartsWith("System"); }

		private static bool IsPlain(Type t)
		{
			return t.IsClass && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t) && !IsSystem(t)
				&& (IsEngine(t) || (t.Attributes & TypeAttributes.Serializable) != 0);
		}

		private static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		private static bool SerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && SerializableType(t.GetElementType());
			if (IsList(t)) return SerializableType(t.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsGenericType) return false;
			if (IsEngine(t)) return true;
			return !IsSystem(t) && (t.Attributes & TypeAttributes.Serializable) != 0;
		}

		private static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
			return SerializableType(f.FieldType);
		}

		/// <summary>Fills the null serialized fields of a game object's component (or plain class) as a scene or prefab would; a field its prefab JSON (written) names stays as written (null: the prefab has none).</summary>
		internal static void Fill(object target, GameObject owner, int depth, GameObject scope, System.Text.Json.JsonElement written = default)
		{
			List<object> taken = new List<object>();   // two fields of one component never get the same object (btnChange, btnShuffle...)
			// Unlike Unity, which leaves an unassigned Object reference null, this makes a child
			// object or component for it. Strings, arrays, lists and [Serializable] classes get
			// empty values, as they do in Unity.
			for (Type t = target.GetType(); t != null && !IsEngine(t) && !IsSystem(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Declared))
				{
					if (!Serialized(f)) continue;
					object v = f.GetValue(target);
					if (v == null && !(written.ValueKind == System.Text.Json.JsonValueKind.Object && written.TryGetProperty(f.Name, out _)))
					{
						v = Make(f.FieldType, f.Name, owner, depth, scope, taken);
						if (v != null) f.SetValue(target, v);
					}
					if (v is Component) taken.Add(v);
				}
		}

		private static object Make(Type ft, string name, GameObject owner, int depth, GameObject scope, List<object> taken = null)
		{
			if (ft == typeof(string)) return "";
			if (ft.IsArray) return Array.CreateInstance(ft.GetElementType(), 0);
			if (IsList(ft)) return Activator.CreateInstance(ft);
			if (ft == typeof(GameObject)) return owner != null ? Child(owner, name) : null;
			if (typeof(Component).IsAssignableFrom(ft))
			{
				if (owner == null) return null;
				if (!IsEngine(ft))
				{
					if (scope != null) foreach (Component c in scope.GetComponentsInChildren<Component>(true)) if (ft.IsInstanceOfType(c) && (taken == null || !taken.Contains(c))) return c;
					// A prefab (scope) outlives the scene, so it takes only objects that outlive it too (DontDestroyOnLoad).
					foreach (Object o in FindLive(ft, true)) if ((taken == null || !taken.Contains(o)) && (scope == null || ((Component)o).transform.root.gameObject.m_DontDestroy)) return o;
					if (SceneEntry(ft)) return null;   // another scene's object: in this scene the reference points at nothing
				}
				if (ft.IsAbstract) return null;
				GameObject child = Child(owner, name);
				Component made = child.AddComponent(ft);
				if (made != null && !IsEngine(ft) && depth + 1 < FillDepth) Fill(made, child, depth + 1, scope);
				return made;
			}
			if (typeof(Object).IsAssignableFrom(ft)) return ft.IsAbstract ? null : Blank(ft, name);
			if (IsPlain(ft) && depth < 6)
			{
				object o = New(ft);
				if (o != null) Fill(o, owner, depth + 1, scope);
				return o;
			}
			return null;
		}

		/// <summary>A type that a registered scene has as its entry object (its manager): filling never makes a second one.</summary>
		private static bool SceneEntry(Type t)
		{
			foreach (Type[] entries in s_Scenes.Values) foreach (Type e in entries) if (t.IsAssignableFrom(e)) return true;
			return false;
		}

		private static GameObject Child(GameObject owner, string name)
		{
			GameObject go = new GameObject(name);
			go.m_Blank = owner.m_Blank;
			go.transform.SetParent(owner.transform, false);
			return go;
		}

		/// <summary>A child that a placeholder prefab's code finds by name: blank, live only when its parent is.</summary>
		internal static GameObject BlankChild(GameObject owner, string name)
		{
			if (!owner.m_Live) s_Assets++;
			try { return Child(owner, name); }
			finally { if (!owner.m_Live) s_Assets--; }
		}

		/// <summary>An engine component a placeholder prefab's code gets from it (Canvas, CanvasGroup, Image...): it has one.</summary>
		internal static bool BlankPart(Type t)
		{
			return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && IsEngine(t) && !typeof(Transform).IsAssignableFrom(t);
		}

		/// <summary>A new instance: parameterless constructor of any access, else the shortest one with blank arguments.</summary>
		internal static object New(Type t)
		{
			Exception error = null;
			try
			{
				if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
					return Activator.CreateInstance(t, true);
				List<ConstructorInfo> ctors = new List<ConstructorInfo>(t.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic));
				ctors.Sort((a, b) => a.GetParameters().Length - b.GetParameters().Length);
				foreach (ConstructorInfo c in ctors)
				{
					ParameterInfo[] ps = c.GetParameters();
					object[] args = new object[ps.Length];
					for (int i = 0; i < ps.Length; i++)
					{
						Type p = ps[i].ParameterType;
						args[i] = p == typeof(int) ? 1 : p == typeof(float) ? 1f : p == typeof(string) ? "" : p.IsValueType ? Activator.CreateInstance(p) : null;
					}
					try { return c.Invoke(args); }
					catch (TargetInvocationException e) { error = error ?? e.InnerException; }
				}
				if (ctors.Count == 0) return RuntimeHelpers.GetUninitializedObject(t);
			}
			catch (TargetInvocationException e) { error = e.InnerException ?? e; }
			catch (Exception e) { error = e; }
			Debug.LogException(error);
			return null;
		}

		/// <summary>A blank asset of that type, named like the reference that wanted it.</summary>
		internal static Object Blank(Type t, string name)
		{
			Object o = t == typeof(Sprite)
				? Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f))
				: t == typeof(ScriptableObject) || t.IsSubclassOf(typeof(ScriptableObject)) ? ScriptableObject.CreateInstance(t) : New(t) as Object;
			if (o != null) o.name = name;
			return o;
		}

		/// <summary>A type of a loaded assembly with that simple name deriving from baseType (the game's before the stand-in's).</summary>
		internal static Type FindType(string name, Type baseType)
		{
			string key = name + "|" + baseType.FullName;
			Type found;
			if (s_Types.TryGetValue(key, out found)) return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
					if (t != null && t.Name == name && baseType.IsAssignableFrom(t) && (found == null || IsEngine(found))) found = t;
			}
			s_Types[key] = found;
			return found;
		}

		/// <summary>The prefab asset standing in for a missing file: a GameObject that is not live, carrying the component named like it.</summary>
		internal static GameObject Prefab(string path)
		{
			GameObject go;
			if (s_Prefabs.TryGetValue(path, out go) && Object.Alive(go)) return go;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			s_Assets++;
			try
			{
				go = new GameObject(name);
				go.m_Blank = true;
				Type t = FindType(name, typeof(Component));
				if (t != null && !t.IsAbstract)
				{
					Component c = go.AddComponent(t);
					if (c != null && !IsEngine(t)) Fill(c, go, 0, go);
				}
			}
			finally { s_Assets--; }
			s_Prefabs[path] = go;
			return go;
		}

		/// <summary>A prefab from its JSON file: the listed components with their fields, blank otherwise.</summary>
		internal static GameObject Prefab(string name, System.Text.Json.JsonElement components)
		{
			s_Assets++;
			try
			{
				GameObject go = new GameObject(name);
				go.m_Blank = true;
				foreach (System.Text.Json.JsonProperty p in components.EnumerateObject())
				{
					Type t = FindType(p.Name, typeof(Component));
					Component c = t != null ? go.GetComponent(t) ?? go.AddComponent(t) : null;
					if (c == null) { Debug.LogError("No component class named " + p.Name + " for prefab " + name); continue; }
					if (p.Value.ValueKind == System.Text.Json.JsonValueKind.Object) Json.Populate(c, p.Value, go);
					if (!IsEngine(t)) Fill(c, go, 0, go, p.Value);
				}
				return go;
			}
			finally { s_Assets--; }
		}

		/// <summary>A child that a prefab's JSON writes in place of a GameObject reference ({"<component class>": {fields}, ...}): blank otherwise.</summary>
		internal static GameObject PartObject(GameObject owner, string name, System.Text.Json.JsonElement components)
		{
			System.Text.Json.JsonElement named;   // "$name": its object's name; "$children": [{...}, ...] objects inside it (a page's "pos0"...)
			GameObject child = Child(owner, components.TryGetProperty("$name", out named) ? named.GetString() : name);
			foreach (System.Text.Json.JsonProperty p in components.EnumerateObject())
			{
				if (p.Name == "$children") foreach (System.Text.Json.JsonElement e in p.Value.EnumerateArray()) PartObject(child, "child", e);
				if (p.Name.StartsWith("$")) continue;
				Type t = FindType(p.Name, typeof(Component));
				Component c = t != null ? child.GetComponent(t) ?? child.AddComponent(t) : null;
				if (c == null) { Debug.LogError("No component class named " + p.Name + " for " + name); continue; }
				if (p.Value.ValueKind == System.Text.Json.JsonValueKind.Object) Json.Populate(c, p.Value, child);
				if (!IsEngine(t)) Fill(c, child, 1, owner.transform.root.gameObject, p.Value);   // references to the prefab's own parts, found in all of it
			}
			return child;
		}

		/// <summary>A component that a prefab's JSON writes in place of a reference ({fields}, "$class" naming a subclass, "$name" its object's name): a child of the owner with those fields, blank otherwise.</summary>
		internal static Component Part(GameObject owner, string name, Type t, System.Text.Json.JsonElement fields)
		{
			System.Text.Json.JsonElement cls;   // "$class": the component is of that subclass of the field's type
			if (fields.TryGetProperty("$class", out cls)) t = FindType(cls.GetString(), t) ?? t;
			if (fields.TryGetProperty("$name", out cls)) name = cls.GetString();   // "$name": the child's object name
			GameObject child = Child(owner, name);
			if (fields.TryGetProperty("$active", out cls)) child.SetActive(cls.GetBoolean());   // "$active": false, a part the prefab keeps hidden (a table's template cell)
			if (fields.TryGetProperty("$parent", out cls)) child.transform.SetParent(owner.transform.Find(cls.GetString()), false);   // "$parent": the part written before it that holds it (a button in its group)
			Component c = child.AddComponent(t);
			if (c != null) Json.Populate(c, fields, child);   // an engine part's state too ("sprite": {} on an Image)
			if (c != null && !IsEngine(t)) Fill(c, child, 1, owner.transform.root.gameObject, fields);
			return c;
		}

		// ---- Instantiate ----

		internal static Object Instantiate(Object original)
		{
			if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				Object copy = original.CloneMemberwise();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> sources = new List<Component>();
			List<Component> outer = s_Pending;
			int assets = s_Assets;
			s_Pending = new List<Component>();
			s_Assets = 0;
			GameObject root;
			try
			{
				root = CloneTree(src, null, map, sources);
				root.name = src.name + "(Clone)";
				foreach (Component s in sources) CopyInto(s, map[s], map, 0);
			}
			finally { s_Assets = assets; }
			Activate(outer);
			return original is GameObject ? root : map[original];
		}

		private static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> sources)
		{
			GameObject go = new GameObject(src.name);
			go.m_Blank = src.m_Blank;
			go.m_ActiveSelf = src.m_ActiveSelf;
			go.layer = src.layer;
			go.tag = src.tag;
			go.hideFlags = src.hideFlags;
			go.transform.CopyFrom(src.transform);
			map[src] = go;
			map[src.transform] = go.transform;
			if (parent != null) { go.transform.m_Parent = parent; parent.m_Children.Add(go.transform); }
			foreach (Component c in src.m_Components.ToArray())
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component n = New(c.GetType()) as Component;
				if (n == null) continue;
				n.m_GameObject = go;
				if (n is Behaviour nb) nb.m_Enabled = ((Behaviour)c).m_Enabled;
				go.m_Components.Add(n);
				map[c] = n;
				sources.Add(c);
				Added(n);
			}
			foreach (Transform child in src.transform.m_Children.ToArray()) CloneTree(child.gameObject, go.transform, map, sources);
			return go;
		}

		private static void CopyInto(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = src.GetType(); t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				bool engine = IsEngine(t);
				foreach (FieldInfo f in t.GetFields(Declared))
				{
					if (f.IsStatic || f.IsInitOnly || f.IsLiteral || (!engine && !Serialized(f))) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
				}
			}
		}

		private static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			Object uo = v as Object;
			if ((object)uo != null) { Object m; return map.TryGetValue(uo, out m) ? m : uo; }
			Type t = v.GetType();
			if (t.IsValueType || v is string || v is Delegate) return v;
			if (v is Array a)
			{
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth), i);
				return n;
			}
			if (IsList(t))
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object x in (IList)v) n.Add(CopyValue(x, map, depth));
				return n;
			}
			if (depth < 8 && IsPlain(t))
			{
				object n = New(t);
				if (n == null) return v;
				CopyInto(v, n, map, depth + 1);
				return n;
			}
			return v;
		}
	}
}
