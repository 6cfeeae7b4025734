// The start: does Unity's part for the game (registers the scenes, runs frames paced to real time, delivers typed input).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;

/// <summary>The scenes of the game, each with the entry components its code names.</summary>
public static class Scenes
{
	public static void Register()
	{
		Player.RegisterScene("GameApp", typeof(GameAppScene), typeof(GameApp));
		Player.RegisterScene("Intro", typeof(IntroScene), typeof(Intro));
		Player.RegisterScene("TreeMap", typeof(TreeMapScene), typeof(TreeMapManager), typeof(MainMenuController), typeof(Indicator));
		Player.RegisterScene("EventTreeMap", typeof(TreeMapScene), typeof(EventTreeMapManager));
		Player.RegisterScene("GameLoading", typeof(GameLoading));
		Player.RegisterScene("Game", typeof(GameScene), typeof(GameController), typeof(MapGameEngine), typeof(Indicator));
		// The LINE SDK's test screens, each in a scene of its own (started with --scene).
		Player.RegisterScene("TridentSDKTester", typeof(TridentSDKTester));
		Player.RegisterScene("TridentSDKSample", typeof(TridentSDKSample));
	}
}

/// <summary>What the GameApp scene holds besides its entry component: the title's buttons start hidden (TitleUI shows them).</summary>
public class GameAppScene : MonoBehaviour
{
	private void Awake()
	{
		foreach (Button button in FindObjectOfType<TitleUI>().GetComponentsInChildren<Button>(true)) button.gameObject.SetActive(false);
	}
}

/// <summary>What the TreeMap and EventTreeMap scenes hold besides their entry components: WorldPause's floating icons and the character's own picture are prefabs with their components.</summary>
public class TreeMapScene : MonoBehaviour
{
	private void Awake()
	{
		typeof(PinkyManager).GetField("myProfileObject", BindingFlags.Instance | BindingFlags.NonPublic)
			.SetValue(FindObjectOfType<PinkyManager>(), Resources.Load<GameObject>("Common_Asset/Prefab/World/MyProfileItem"));
		WorldPause pause = FindObjectOfType<WorldPause>();
		pause.specialPKGItem = Resources.Load<GameObject>("Common_Asset/Prefab/World/SpecialPKGItem");
		pause.starterRewardItem = Resources.Load<GameObject>("Common_Asset/Prefab/World/StarterRewardIcon");
		pause.eventItem = Resources.Load<GameObject>("Common_Asset/Prefab/World/EventIcon");
	}
}

/// <summary>What the Intro scene holds besides its entry component: the five story text boxes of Intro.introTexts.</summary>
public class IntroScene : MonoBehaviour
{
	private void Awake()
	{
		Intro intro = FindObjectOfType<Intro>();
		intro.introTexts = new Text[5];
		for (int i = 0; i < intro.introTexts.Length; i++)
		{
			GameObject box = new GameObject("introText" + (i + 1));
			box.transform.SetParent(intro.transform, false);
			intro.introTexts[i] = box.AddComponent<Text>();
		}
	}
}

/// <summary>What the Game scene holds besides its entry components: the turn label starts as a number (GameTopUI.Update parses it); the mission's success mark has its
/// Animator; the tutorial starts hidden; the item buttons have their kinds and names.</summary>
public class GameScene : MonoBehaviour
{
	private void Awake()
	{
		GameController controller = FindObjectOfType<GameController>();
		controller.topUI.txtTurnLeft.text = "0";
		controller.topUI.missionInfo.missionSuccess.AddComponent<Animator>();
		controller.tutorial.gameObject.SetActive(false);
		// The item buttons carry their kinds, and the scene's buttons are named as the controller names them.
		string[] items = { "btnChange", "btnShuffle", "btnPangHammer", "btnGoldHammer" };
		for (int i = 0; i < items.Length; i++)
		{
			GameItemButton item = (GameItemButton)Field(controller, items[i]);
			Field(item, "type", (GameItemButton.InGameItemType)(i + 1));
			item.button.name = items[i];
		}
		((GameHintButton)Field(controller, "btnHint")).button.name = "btnHint";
		((GameVisibleButton)Field(controller, "btnHideBlock")).button.name = "btnHideBlock";
	}

	private static object Field(object o, string name, object value = null)
	{
		FieldInfo f = o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
		if (value != null) f.SetValue(o, value);
		return f.GetValue(o);
	}
}

public static class Program
{
	private const float WaitLimit = 30f;   // simulated seconds a click or tap waits for its object

	private static readonly ConcurrentQueue<string> s_Input = new ConcurrentQueue<string>();
	private static readonly FieldInfo s_Calls = typeof(UnityEngine.Events.UnityEventBase).GetField("m_Calls", BindingFlags.Instance | BindingFlags.NonPublic);

	public static int Main(string[] args)
	{
		bool fast = args.Contains("--fast");
		int scene = Array.IndexOf(args, "--scene");
		Thread reader = new Thread(() =>
		{
			string line;
			while ((line = Console.In.ReadLine()) != null) s_Input.Enqueue(line);
			s_Input.Enqueue("quit");
		});
		reader.IsBackground = true;
		reader.Start();

		Scenes.Register();
		Player.LoadScene(scene >= 0 && scene + 1 < args.Length ? args[scene + 1] : "GameApp");
		Stopwatch clock = Stopwatch.StartNew();
		double simulated = 0;
		string pending = null;   // a command that waits for frames
		float until = 0f;
		bool quit = false;
		while (!Player.QuitRequested && !quit)
		{
			string line;
			if (pending == null && s_Input.TryDequeue(out line))
			{
				line = line.Trim();
				if (line.Length > 0) { Console.WriteLine("> " + line); pending = line; until = Time.unscaledTime + WaitLimit; }
				if (line.StartsWith("wait ")) { float s; float.TryParse(line.Substring(5), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out s); until = Time.unscaledTime + s; }
			}
			if (pending != null)
			{
				bool done = Apply(pending, Time.unscaledTime >= until, ref quit);
				if (done) pending = null;
			}
			if (quit) break;
			Player.Step();
			simulated += Player.FrameTime;
			if (!fast)
			{
				double ahead = simulated - clock.Elapsed.TotalSeconds;
				if (ahead > 0) Thread.Sleep(TimeSpan.FromSeconds(ahead));
			}
		}
		Application.Quit();   // the end of the program: OnApplicationQuit, unless the game quit already
		Console.Out.Flush();
		return 0;
	}

	/// <summary>Applies one command; false while it still waits for frames.</summary>
	private static bool Apply(string line, bool timedOut, ref bool quit)
	{
		int sp = line.IndexOf(' ');
		string cmd = sp < 0 ? line : line.Substring(0, sp);
		string arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
		switch (cmd)
		{
			case "click":
			{
				Button button = Buttons().Where(b => Named(b.gameObject, arg) && Listened(b)).OrderByDescending(Depth).FirstOrDefault();
				if (button != null) { button.onClick.Invoke(); return true; }
				if (Gui.Press(arg)) return true;   // else a button an OnGUI draws with that label
				if (Gui.Focus(arg)) return true;   // or the text field drawn after that label: focused, with the on-screen keyboard open
				if (timedOut) Console.WriteLine("no button " + arg);
				return timedOut;
			}
			case "tap":
			{
				GameObject go = Tappables().FirstOrDefault(g => Named(g, arg)) ?? Player.AllObjects.FirstOrDefault(g => g.activeInHierarchy && Named(g, arg));
				if (go != null) { Tap(go); return true; }
				if (timedOut) Console.WriteLine("nothing to tap named " + arg);
				return timedOut;
			}
			case "list":
				foreach (Button b in Buttons()) Console.WriteLine("button " + b.name);
				foreach (GameObject g in Tappables()) if (g.GetComponents<Selectable>().Length == 0) Console.WriteLine("tap " + g.name);
				return true;
			case "board":
			{
				// The blocks of the pair the hint shows are marked "hint".
				GameEngine engine = UnityEngine.Object.FindObjectOfType<GameEngine>();
				var hinted = engine == null ? null : (List<Block>)typeof(GameEngine).GetField("autoHintBlocks", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(engine);
				if (engine != null) foreach (Block b in engine.ExistBlocksData)
					Console.WriteLine("block " + b.index + " type " + b.type + "/" + b.typeValue + " at " + b.transform.position.x + " " + b.transform.position.y + (hinted.Contains(b) ? " hint" : ""));
				return true;
			}
			case "touch":
			{
				string[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				Player.PressMouse(new Vector3(float.Parse(xy[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(xy[1], System.Globalization.CultureInfo.InvariantCulture), 0f));
				Player.Step();
				Player.ReleaseMouse();
				return true;
			}
			case "texts":
				// The texts shown now (under the object named arg, when given).
				foreach (Text t in Player.AllObjects.Where(g => g.activeInHierarchy && (arg == "" || Named(g, arg))).SelectMany(g => g.GetComponentsInChildren<Text>()).Distinct())
					if (!string.IsNullOrEmpty(t.text)) Console.WriteLine("text " + t.name + ": " + t.text.Replace("\n", " | "));
				if (arg == "") foreach (string g in Gui.Texts) Console.WriteLine(g.Replace("\n", " | "));   // and what OnGUI drew in the last frame
				return true;
			case "type":
				// Types the text into the on-screen keyboard that is open, and finishes it (a word edit, say).
				if (TouchScreenKeyboard.lastOpened == null || !TouchScreenKeyboard.lastOpened.active || TouchScreenKeyboard.lastOpened.done) { Console.WriteLine("no keyboard open"); return true; }
				TouchScreenKeyboard.lastOpened.text = arg;
				TouchScreenKeyboard.lastOpened.done = true;
				return true;
			case "back":
				Player.PressKey(KeyCode.Escape);
				return true;
			case "pause":
				Player.SendApplicationFocus(false);
				Player.SendApplicationPause(true);
				return true;
			case "resume":
				Player.SendApplicationPause(false);
				Player.SendApplicationFocus(true);
				return true;
			case "wait":
				return timedOut;
			case "quit":
				quit = true;
				return true;
			default:
				Console.WriteLine("commands: click <name>, tap <name>, list, texts [<name>], type <text>, board, touch <x> <y>, back, pause, resume, wait <seconds>, quit");
				return true;
		}
	}

	/// <summary>The object's name, or with "outer/name" also the name of an object it is inside (e.g. Heart/btnShop, PopupAlert/btnOk; a copy's "(Clone)" may be left out).</summary>
	private static bool Named(GameObject g, string arg)
	{
		int slash = arg.LastIndexOf('/');
		string last = arg.Substring(slash + 1);
		if (g.name != last && g.name != last + "(Clone)") return false;
		if (slash < 0) return true;
		for (Transform t = g.transform.parent; t != null; t = t.parent) if (Named(t.gameObject, arg.Substring(0, slash))) return true;
		return false;
	}

	private static IEnumerable<Button> Buttons()
	{
		return Player.AllObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Button>())
			.Where(b => b.enabled && b.IsInteractable() && Opened(b));
	}

	/// <summary>How far in front a button is: a popup's by the popup's sorting order, above the scene's (the front one is clicked).</summary>
	public static int Depth(Button b)
	{
		BasePopup popup = b.GetComponentInParent<BasePopup>();
		return popup == null ? int.MinValue : popup.sortingOrder;
	}

	/// <summary>A popup's buttons take clicks while it is the front one and its canvas group does (open, not closing), as in Unity.</summary>
	public static bool Opened(Button b)
	{
		BasePopup popup = b.GetComponentInParent<BasePopup>();
		return popup == null || popup._bg == null || (popup == PopupManager.it.frontPopUp && popup._bg.GetComponent<CanvasGroup>().interactable);
	}

	/// <summary>A button whose onClick has a listener yet (a scene's button would be hidden until its code wires it).</summary>
	private static bool Listened(Button b)
	{
		return s_Calls == null || ((System.Collections.IList)s_Calls.GetValue(b.onClick)).Count > 0;
	}

	private static IEnumerable<GameObject> Tappables()
	{
		return Player.AllObjects.Where(g => g.activeInHierarchy && g.GetComponents<MonoBehaviour>().Any(c => c is IPointerDownHandler || c is IPointerUpHandler || c is IPointerClickHandler));
	}

	private static void Tap(GameObject go)
	{
		Vector3 at = go.transform.position;
		PointerEventData data = new PointerEventData(EventSystem.current)
		{
			position = at, pressPosition = at, button = PointerEventData.InputButton.Left, pointerPress = go, rawPointerPress = go,
			pointerEnter = go, eligibleForClick = true, clickCount = 1, clickTime = Time.unscaledTime
		};
		MonoBehaviour[] parts = go.GetComponents<MonoBehaviour>();
		Player.PressMouse(at);
		foreach (IPointerDownHandler h in parts.OfType<IPointerDownHandler>()) Safe(() => h.OnPointerDown(data));
		Player.Step();
		Player.ReleaseMouse();
		foreach (IPointerUpHandler h in parts.OfType<IPointerUpHandler>()) Safe(() => h.OnPointerUp(data));
		foreach (IPointerClickHandler h in parts.OfType<IPointerClickHandler>()) Safe(() => h.OnPointerClick(data));
	}

	/// <summary>As the engine does: a handler's exception is logged and the frame goes on.</summary>
	private static void Safe(Action call)
	{
		try { call(); }
		catch (Exception e) { UnityEngine.Debug.LogException(e); }
	}
}
