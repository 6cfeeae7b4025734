// Stands in for the Unity engine: Time, Application, SceneManager, PlayerPrefs, SystemInfo, Input, Debug and the script attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public sealed class Time
	{
		private static float s_TimeScale = 1f;

		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		/// <summary>
		/// Unlike Unity, which smooths this over recent frames, this stub gives the last deltaTime.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		/// <summary>
		/// Unlike Unity, a scene load never resets this; it always equals time.
		/// </summary>
		public static float timeSinceLevelLoad { get { return time; } }
		/// <summary>
		/// This advances only by the simulated frame length, unlike Unity, which reads the real
		/// clock.
		/// </summary>
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value; } }

		internal static void Advance(float frame)
		{
			frameCount++;
			unscaledDeltaTime = frame;
			deltaTime = frame * s_TimeScale;
			time += deltaTime;
			unscaledTime += frame;
			realtimeSinceStartup += frame;
		}

		internal static void ResetTime()
		{
			s_TimeScale = 1f;
			deltaTime = unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = 0f;
			frameCount = 0;
		}
	}

	public sealed class Application
	{
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "Game");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		public static string temporaryCachePath { get { return Path.GetTempPath().TrimEnd('/', '\\'); } }
		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

		public static SystemLanguage systemLanguage
		{
			get
			{
				SystemLanguage l;
				return Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE"), true, out l) ? l : SystemLanguage.English;
			}
		}

		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static string version { get { return "1.0"; } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }

		public static string loadedLevelName { get { return Player.s_ActiveScene; } }

		public static void LoadLevel(string name) { Player.RequestLoad(name); }
		public static AsyncOperation LoadLevelAsync(string levelName) { return Player.RequestLoadAsync(levelName); }

		/// <summary>
		/// Unlike Unity, which opens the URL, this only logs it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

		public static void Quit()
		{
			if (!Player.QuitRequested) Player.SendApplicationQuit();   // once, before the program ends (the host quits by this too)
			Player.QuitRequested = true;
			Debug.Log("Application.Quit");
		}
	}

	public sealed class PlayerPrefs
	{
		private sealed class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		private static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals, WriteIndented = true };
		private static Store s_Store;
		private static string s_File;

		internal static void Reload() { s_Store = null; }

		private static Store Data
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
				if (s_Store != null && file == s_File) return s_Store;
				s_File = file;
				s_Store = null;
				if (File.Exists(file))
				{
					try { s_Store = JsonSerializer.Deserialize<Store>(File.ReadAllText(file), s_Options); }
					catch (Exception e) { Debug.LogWarning("PlayerPrefs: could not read " + file + ": " + e.Message); }
				}
				if (s_Store == null) s_Store = new Store();
				return s_Store;
			}
		}

		private static void Write() { File.WriteAllText(s_File, JsonSerializer.Serialize(s_Store, s_Options)); }

		private static void Remove(Store s, string key) { s.ints.Remove(key); s.floats.Remove(key); s.strings.Remove(key); }

		public static void SetInt(string key, int value) { Store s = Data; Remove(s, key); s.ints[key] = value; Write(); }
		public static void SetFloat(string key, float value) { Store s = Data; Remove(s, key); s.floats[key] = value; Write(); }
		public static void SetString(string key, string value) { Store s = Data; Remove(s, key); s.strings[key] = value ?? ""; Write(); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { int v; return Data.ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { float v; return Data.floats.TryGetValue(key, out v) ? v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { string v; return Data.strings.TryGetValue(key, out v) ? v : defaultValue; }

		public static bool HasKey(string key) { Store s = Data; return s.ints.ContainsKey(key) || s.floats.ContainsKey(key) || s.strings.ContainsKey(key); }
		public static void DeleteKey(string key) { Remove(Data, key); Write(); }
		public static void DeleteAll() { Store s = Data; s.ints.Clear(); s.floats.Clear(); s.strings.Clear(); Write(); }
		/// <summary>
		/// Unlike Unity, where Save writes the prefs to disk, this is empty; here every set and
		/// delete writes the file at once.
		/// </summary>
		public static void Save() { }
	}

	public sealed class SystemInfo
	{
		/// <summary>
		/// A random id kept in a file, unlike Unity, which reports one from the device.
		/// </summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "device_id");
				if (File.Exists(file)) return File.ReadAllText(file).Trim();
				string id = Guid.NewGuid().ToString("N");
				File.WriteAllText(file, id);
				return id;
			}
		}

		public static int graphicsDeviceID { get { return 0; } }
		public static string graphicsDeviceName { get { return "Stand-in"; } }
		public static string deviceModel { get { return "Stand-in"; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static int systemMemorySize { get { return 2048; } }
	}

	public sealed class Input
	{
		internal static Vector3 s_MousePosition;
		internal static bool s_PendingDown, s_PendingUp, s_Held, s_Down, s_Up;
		internal static readonly HashSet<KeyCode> s_PendingKeys = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();

		internal static void BeginFrame()
		{
			s_Down = s_PendingDown; s_Up = s_PendingUp;
			s_PendingDown = s_PendingUp = false;
			s_Keys.Clear();
			s_Keys.UnionWith(s_PendingKeys);
			s_PendingKeys.Clear();
		}

		internal static void EndFrame() { s_Down = s_Up = false; s_Keys.Clear(); }

		internal static void Clear() { EndFrame(); s_PendingDown = s_PendingUp = s_Held = false; s_PendingKeys.Clear(); s_MousePosition = new Vector3(0f, 0f, 0f); }

		public static Vector3 mousePosition { get { return s_MousePosition; } }
		public static bool multiTouchEnabled { get; set; } = true;
		public static int touchCount { get { return 0; } }

		public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_Up; }
		/// <summary>
		/// Only button 0 ever reads as pressed, unlike Unity, where 1 and 2 are the other mouse
		/// buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && (s_Held || s_Down); }
		public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key); }
		/// <summary>
		/// A key counts as held only in the frame it is pressed, unlike Unity, where GetKey stays
		/// true until release.
		/// </summary>
		public static bool GetKey(KeyCode key) { return s_Keys.Contains(key); }
		/// <summary>
		/// Unlike Unity, which reports the release frame, this is always false.
		/// </summary>
		public static bool GetKeyUp(KeyCode key) { return false; }
	}

	public sealed class Debug
	{
		private static string Text(object message) { return message == null ? "Null" : message.ToString(); }

		public static void Log(object message) { Console.Out.WriteLine(Text(message)); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + Text(message)); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.Error.WriteLine(Text(message)); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { Console.Error.WriteLine(exception); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }

		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public abstract class PropertyAttribute : Attribute
	{
		public int order { get; set; }
	}

	public sealed class TooltipAttribute : PropertyAttribute
	{
		public readonly string tooltip;
		public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
	}

	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
	public class HeaderAttribute : PropertyAttribute
	{
		public readonly string header;
		public HeaderAttribute(string header) { this.header = header; }
	}

	public sealed class RangeAttribute : PropertyAttribute
	{
		public readonly float min, max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}

	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
	public class SpaceAttribute : PropertyAttribute
	{
		public readonly float height;
		public SpaceAttribute() { height = 8f; }
		public SpaceAttribute(float height) { this.height = height; }
	}

	public sealed class TextAreaAttribute : PropertyAttribute
	{
		public readonly int minLines, maxLines;
		public TextAreaAttribute() { minLines = 3; maxLines = 3; }
		public TextAreaAttribute(int minLines, int maxLines) { this.minLines = minLines; this.maxLines = maxLines; }
	}

	public sealed class MultilineAttribute : PropertyAttribute
	{
		public readonly int lines;
		public MultilineAttribute() { lines = 3; }
		public MultilineAttribute(int lines) { this.lines = lines; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class DisallowMultipleComponent : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
		public AddComponentMenu(string menuName, int order) { }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		private readonly string m_Name;
		internal Scene(string name) { m_Name = name; }
		public string name { get { return m_Name; } }
		public bool isLoaded { get { return m_Name != null; } }
	}

	public class SceneManager
	{
		public static void LoadScene(string sceneName) { Player.RequestLoad(sceneName); }
		public static Scene GetActiveScene() { return new Scene(Player.s_ActiveScene); }
	}
}
