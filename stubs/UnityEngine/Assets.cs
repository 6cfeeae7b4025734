// Stands in for the Unity engine: yield instructions, Resources, TextAsset, AssetBundle, Caching and WWW.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_Method;
		internal bool m_Done, m_EndPhase;
		internal object m_Wait;
		internal int m_Frame;
		internal float m_Until;
		internal Coroutine m_Nested;

		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		private readonly Func<bool> m_Predicate;
		public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
		public override bool keepWaiting { get { return !m_Predicate(); } }
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		private readonly Func<bool> m_Predicate;
		public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
		public override bool keepWaiting { get { return m_Predicate(); } }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal float m_Progress;
		internal bool m_IsDone;

		public bool isDone { get { return m_IsDone; } }
		public float progress { get { return m_Progress; } }
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }

		internal static AsyncOperation Done() { return new AsyncOperation { m_Progress = 1f, m_IsDone = true }; }
	}

	public class TextAsset : Object
	{
		private readonly byte[] m_Bytes;
		private string m_Text;

		public TextAsset() : this(new byte[0]) { }
		internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

		public byte[] bytes { get { return m_Bytes; } }

		public string text
		{
			get
			{
				if (m_Text == null) using (StreamReader r = new StreamReader(new MemoryStream(m_Bytes), Encoding.UTF8, true)) m_Text = r.ReadToEnd();
				return m_Text;
			}
		}

		public override string ToString() { return text; }
	}

	public sealed class Resources
	{
		private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

		private static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		internal static void ClearCache() { s_Cache.Clear(); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = FindFile(path);
			Object found = file != null ? FromFile(file, systemTypeInstance) : null;
			return found ?? Missing(path, systemTypeInstance);
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> list = new List<T>();
			string dir = FindDir(path);
			if (dir != null)
				foreach (string f in Directory.GetFiles(dir))
					if (!f.EndsWith(".meta") && Load(path.TrimEnd('/') + "/" + Path.GetFileNameWithoutExtension(f), typeof(T)) is T t && !list.Contains(t)) list.Add(t);
			return list.ToArray();
		}

		public static AsyncOperation UnloadUnusedAssets() { return AsyncOperation.Done(); }

		/// <summary>
		/// Unity frees the asset and reloads it from disk on the next Load; here nothing is freed,
		/// and the cached object keeps being returned.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) { }

		/// <summary>What stands in for an asset that has no file: a prefab, a blank asset of the type asked or named by the path's folders, or null.</summary>
		internal static Object Missing(string path, Type type)
		{
			if (type == typeof(Object))
			{
				foreach (string segment in path.Split('/'))
				{
					switch (segment)
					{
						case "Texture": case "Textures": type = typeof(Texture2D); break;
						case "Sprite": case "Sprites": type = typeof(Sprite); break;
						case "Sound": case "Sounds": case "Audio": type = typeof(AudioClip); break;
						case "Font": case "Fonts": type = typeof(Font); break;
					}
				}
				if (type == typeof(Object)) type = typeof(GameObject);
			}
			if (type == typeof(GameObject)) return Player.Prefab(path);
			if (typeof(Component).IsAssignableFrom(type)) return Player.Prefab(path).GetComponent(type);
			if (type == typeof(TextAsset) || type.IsAbstract) return null;
			string key = path + "|" + type.FullName;
			Object blank;
			if (!s_Cache.TryGetValue(key, out blank) || !Object.Alive(blank))
				s_Cache[key] = blank = Player.Blank(type, path.Substring(path.LastIndexOf('/') + 1));
			return blank;
		}

		private static string FindDir(string path)
		{
			string dir = Root;
			foreach (string part in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
			{
				if (!Directory.Exists(dir)) return null;
				string next = null;
				foreach (string d in Directory.GetDirectories(dir))
					if (string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase)) { next = d; break; }
				if (next == null) return null;
				dir = next;
			}
			return Directory.Exists(dir) ? dir : null;
		}

		private static string FindFile(string path)
		{
			int slash = path.LastIndexOf('/');
			string dir = slash < 0 ? Root : FindDir(path.Substring(0, slash));
			string name = path.Substring(slash + 1);
			if (dir == null || !Directory.Exists(dir)) return null;
			string[] files = Directory.GetFiles(dir);
			Array.Sort(files, StringComparer.Ordinal);
			foreach (string f in files)
				if (!f.EndsWith(".meta") && string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)) return f;
			return null;
		}

		private static Object FromFile(string file, Type type)
		{
			Object o;
			if (!s_Cache.TryGetValue(file, out o) || !Object.Alive(o))
			{
				if (file.EndsWith(".asset", StringComparison.OrdinalIgnoreCase)) o = LoadAsset(file);
				else if (file.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase)) o = LoadPrefab(file);
				else if (file.EndsWith(".fontsettings", StringComparison.OrdinalIgnoreCase)) o = new Font();
				else o = new TextAsset(File.ReadAllBytes(file));
				if (o == null) return null;
				o.name = Path.GetFileNameWithoutExtension(file);
				s_Cache[file] = o;
			}
			if (type == typeof(TextAsset) && !(o is TextAsset)) return new TextAsset(File.ReadAllBytes(file)) { name = o.name };
			if (o is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
			return type.IsInstanceOfType(o) ? o : null;
		}

		/// <summary>A prefab written as JSON: {"<component class>": {<serialized fields>}, ...}; the rest of it is blank.</summary>
		private static Object LoadPrefab(string file)
		{
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
					return Player.Prefab(Path.GetFileNameWithoutExtension(file), doc.RootElement);
			}
			catch (Exception e) { Debug.LogError("Could not read " + file + ": " + e.Message); return null; }
		}

		private static Object LoadAsset(string file)
		{
			string name = Path.GetFileNameWithoutExtension(file);
			Type type = Player.FindType(name, typeof(ScriptableObject));
			if (type == null) { Debug.LogError("No ScriptableObject class named " + name + " for " + file); return null; }
			ScriptableObject so = ScriptableObject.CreateInstance(type);
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
					Json.Populate(so, doc.RootElement);
			}
			catch (Exception e) { Debug.LogError("Could not read " + file + ": " + e.Message); }
			Player.Fill(so, null, 0, null);
			return so;
		}
	}

	/// <summary>JSON into serialized fields (names = keys), as the engine's own serializer reads an asset.</summary>
	internal static class Json
	{
		/// <summary>owner: the prefab object whose component this is; a component field written as an object is a child part of it.</summary>
		internal static void Populate(object target, JsonElement e, GameObject owner = null)
		{
			foreach (JsonProperty p in e.EnumerateObject())
			{
				FieldInfo f = Field(target.GetType(), p.Name);
				PropertyInfo pi;
				Type other;
				if (f != null) f.SetValue(target, Convert(p.Value, f.FieldType, owner, p.Name));
				// An engine part's state (RectTransform.sizeDelta, ScrollRect.horizontal...) is a property here.
				else if (target.GetType().Assembly == typeof(Json).Assembly && (pi = target.GetType().GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public)) != null && pi.CanWrite && pi.GetIndexParameters().Length == 0)
					pi.SetValue(target, Convert(p.Value, pi.PropertyType, owner, p.Name));
				// A key naming a component class: that part of the same object ("RectTransform": {"sizeDelta": {...}}).
				else if (owner != null && p.Value.ValueKind == JsonValueKind.Object && (other = Player.FindType(p.Name, typeof(Component))) != null)
					Populate(owner.GetComponent(other) ?? owner.AddComponent(other), p.Value, owner);
			}
		}

		private static FieldInfo Field(Type type, string name)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (f != null && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))) return f;
			}
			return null;
		}

		private static object Convert(JsonElement e, Type t, GameObject owner, string name)
		{
			if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
			if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString(), true) : Enum.ToObject(t, e.GetInt64());
			if (t == typeof(bool)) return e.ValueKind == JsonValueKind.String ? bool.Parse(e.GetString()) : e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0);
			if (t.IsPrimitive || t == typeof(decimal))
				return System.Convert.ChangeType(e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText(), t, System.Globalization.CultureInfo.InvariantCulture);
			if (t.IsArray)
			{
				Type et = t.GetElementType();
				List<object> items = new List<object>();
				foreach (JsonElement x in e.EnumerateArray()) items.Add(Convert(x, et, owner, name + items.Count));
				Array a = Array.CreateInstance(et, items.Count);
				for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)Activator.CreateInstance(t);
				foreach (JsonElement x in e.EnumerateArray()) l.Add(Convert(x, t.GetGenericArguments()[0], owner, name + l.Count));
				return l;
			}
			if (t == typeof(GameObject) && owner != null && e.ValueKind == JsonValueKind.Object) return Player.PartObject(owner, name, e);
			if (typeof(Object).IsAssignableFrom(t) && t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && e.ValueKind == JsonValueKind.Object)
				return Player.Blank(t, name);   // an asset the prefab names ({}: a blank sprite, texture...)
			if (typeof(Object).IsAssignableFrom(t))
				return owner != null && e.ValueKind == JsonValueKind.Object && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract ? Player.Part(owner, name, t, e) : null;
			object o = Player.New(t);
			if (o != null && e.ValueKind == JsonValueKind.Object) Populate(o, e, owner);
			return o;
		}
	}

	public sealed class AssetBundle : Object
	{
		internal AssetBundle() { }

		public Object LoadAsset(string name) { return LoadAsset(name, typeof(GameObject)); }
		public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }

		public Object LoadAsset(string name, Type type)
		{
			string last = Path.GetFileNameWithoutExtension(name.Substring(name.LastIndexOf('/') + 1));
			return Resources.Missing("AssetBundle:" + this.name + "/" + last, type);
		}

		public void Unload(bool unloadAllLoadedObjects) { }
	}

	public sealed class Caching
	{
		private static readonly HashSet<string> s_Cached = new HashSet<string>();

		internal static void Add(string url, int version) { s_Cached.Add(url + "#" + version); }

		public static bool CleanCache() { s_Cached.Clear(); return true; }
		public static bool IsVersionCached(string url, int version) { return s_Cached.Contains(url + "#" + version); }
		public static bool MarkAsUsed(string url, int version) { return IsVersionCached(url, version); }
	}

	/// <summary>The request is made at once, blocking (15 s timeout), so it is done when constructed.</summary>
	public class WWW : CustomYieldInstruction, IDisposable
	{
		private static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };

		private readonly string m_Url;
		private byte[] m_Bytes = new byte[0];
		private string m_Error;
		private string m_Text;
		private Texture2D m_Texture;
		private AssetBundle m_Bundle;
		private Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>();

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			m_Url = url;
			try
			{
				Uri uri = new Uri(url);
				if (uri.IsFile)
				{
					if (File.Exists(uri.LocalPath)) m_Bytes = File.ReadAllBytes(uri.LocalPath);
					else m_Error = "Couldn't open file " + uri.LocalPath;
					return;
				}
				using (HttpRequestMessage req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, uri))
				{
					if (postData != null)
					{
						req.Content = new ByteArrayContent(postData);
						req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
					}
					if (headers != null)
						foreach (KeyValuePair<string, string> h in headers)
							if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null)
							{
								req.Content.Headers.Remove(h.Key);
								req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
							}
					using (HttpResponseMessage res = s_Client.Send(req))
					{
						using (MemoryStream ms = new MemoryStream())
						{
							res.Content.ReadAsStream().CopyTo(ms);
							m_Bytes = ms.ToArray();
						}
						foreach (var h in res.Headers) m_ResponseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
						foreach (var h in res.Content.Headers) m_ResponseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
						if (!res.IsSuccessStatusCode) m_Error = (int)res.StatusCode + " " + res.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				m_Error = e is TaskCanceledException ? "Request timeout" : (e.InnerException ?? e).Message;
			}
		}

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			// Unity serves a cached version without downloading it; here every call downloads, and
			// Caching only records the url and version after a success.
			WWW www = new WWW(url);
			if (www.m_Error == null) Caching.Add(url, version);
			return www;
		}

		public override bool keepWaiting { get { return false; } }

		public string url { get { return m_Url; } }
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public float uploadProgress { get { return 1f; } }
		public string error { get { return m_Error; } }
		public byte[] bytes { get { return m_Bytes; } }
		public Dictionary<string, string> responseHeaders { get { return m_ResponseHeaders; } }

		public string text
		{
			get
			{
				if (m_Text == null) using (StreamReader r = new StreamReader(new MemoryStream(m_Bytes), Encoding.UTF8, true)) m_Text = r.ReadToEnd();
				return m_Text;
			}
		}

		public Texture2D texture
		{
			get
			{
				if (m_Texture != null) return m_Texture;
				// Unity decodes the image, but here the texture is blank. A PNG's width and height
				// are read big-endian from bytes 16 to 23 of its header, and any other data gives
				// 1×1.
				int w = 1, h = 1;
				byte[] b = m_Bytes;
				if (b.Length >= 24 && b[0] == 0x89 && b[1] == (byte)'P' && b[2] == (byte)'N' && b[3] == (byte)'G')
				{
					w = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
					h = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
				}
				m_Texture = new Texture2D(w, h);
				return m_Texture;
			}
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (m_Bundle == null && m_Error == null)
				{
					m_Bundle = new AssetBundle();
					m_Bundle.name = Path.GetFileNameWithoutExtension(new Uri(m_Url).AbsolutePath);
				}
				return m_Bundle;
			}
		}

		public void Dispose() { }
	}
}
