using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game server stand-in, started once for all tests on a port of its own.</summary>
public sealed class ServerFixture : IDisposable
{
	// GAME_TEST_PORT lets test runs side by side use their own servers.
	public static readonly int Port = int.TryParse(Environment.GetEnvironmentVariable("GAME_TEST_PORT"), out int port) ? port : 18280;
	public static readonly string Url = "http://127.0.0.1:" + Port + "/";
	private readonly Process _server;

	/// <summary>The repository, found from this file: the server reads its statics, CDN and players there.</summary>
	private static string Root([CallerFilePath] string source = "")
	{
		return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(source), "../.."));
	}

	public ServerFixture()
	{
		string dir = Path.GetDirectoryName(typeof(ServerFixture).Assembly.Location);
		ProcessStartInfo info = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true,
			WorkingDirectory = Root() };
		foreach (string a in new[] { Path.Combine(dir, "GameServer.dll"), Port.ToString(), "--state", Game.NewDir() }) info.ArgumentList.Add(a);
		_server = Process.Start(info);
		_server.BeginOutputReadLine();
		_server.BeginErrorReadLine();
		using (HttpClient http = new HttpClient())
			for (int i = 0; ; i++)
			{
				try { if (http.GetStringAsync(Url + "ping").Result == "OK") break; }
				catch (AggregateException) { if (i > 100) throw; Thread.Sleep(100); }
			}
	}

	public void Dispose()
	{
		_server.Kill(true);
		_server.WaitForExit();
		Directory.Delete(Game.RunDir, true);
	}
}

[CollectionDefinition("Game")]
public class GameCollection : ICollectionFixture<ServerFixture> { }

/// <summary>Each test starts a fresh player (its own data folder) pointed at the stand-in server.</summary>
[Collection("Game")]
public abstract class Game
{
	protected Game()
	{
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", NewDir());
		NewProgram();
		ServerModel.Instance.Dispose();
		// The mode (an event or tutorial stage), stage and items a test leaves in GameState do not lead the next test's path.
		GameState.mode = GameModeType.SCENARIO;
		GameState.selectStage = -1;
		GameState.ResetPassiveItem();
		GameState.Reset(true);
		typeof(Config).GetField("server_url", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Config.Instance, ServerFixture.Url);
		Config.Instance.connection_check_url = ServerFixture.Url + "ping";
	}

	/// <summary>A new program: the stand-in's objects and scenes gone, and the singletons' quit flags (set by a quit, Application.Quit) cleared.</summary>
	protected static void NewProgram()
	{
		Player.Reset();
		foreach (Type t in new[] { typeof(StageRankingManager), typeof(MainEventController), typeof(AndroidButtonManager) })
			t.GetField("isShuttingDown", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
	}

	public static readonly string RunDir = Path.Combine(Path.GetTempPath(), "gametests", Guid.NewGuid().ToString("N"));

	public static string NewDir()
	{
		string dir = Path.Combine(RunDir, Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	private bool? _result;

	protected void Done(bool isSuccess) { _result = isSuccess; }

	/// <summary>Sends a request whose callback is Done and runs frames until it answers.</summary>
	protected bool Call(Action send)
	{
		_result = null;
		send();
		Assert.True(Until(() => _result != null));
		return _result.Value;
	}

	/// <summary>Signs in with LINE and registers with the server, as the start does.</summary>
	protected void InitUser()
	{
		Sns.SetPlatform(Sns.Platform.StandAlone);	// a fresh SnsDataLine for this player
		Sns.SetPlatform(Sns.Platform.Line);
		Assert.True(Call(() => Sns.Instance.Init(Done)));
		Assert.True(Call(() => Sns.Instance.Login(Done)));
		Assert.True(Call(() => Server.Instance.init(Done, null, false)));
	}

	/// <summary>Waits for the alert popup and presses its OK button once it takes clicks.</summary>
	protected static void ClickAlertOk()
	{
		Assert.True(Until(() => UnityEngine.Object.FindObjectOfType<PopupAlert>() != null));
		Button ok = UnityEngine.Object.FindObjectOfType<PopupAlert>().GetComponentsInChildren<Button>(true).First(b => b.name == "btnOk");
		Assert.True(Until(() => ok.enabled));
		ok.onClick.Invoke();
	}

	/// <summary>Runs frames until the condition holds (HTTP replies arrive in real time).</summary>
	public static bool Until(Func<bool> condition, int seconds = 15)
	{
		Stopwatch clock = Stopwatch.StartNew();
		while (!condition())
		{
			if (clock.Elapsed.TotalSeconds > seconds) return false;
			Player.Step();
			Thread.Sleep(1);
		}
		return true;
	}

	/// <summary>The object's name, or "outer/name" (an object it is inside, "(Clone)" left out), as the host's click takes it.</summary>
	protected static bool Named(UnityEngine.GameObject g, string path)
	{
		int slash = path.LastIndexOf('/');
		string last = path.Substring(slash + 1);
		if (g.name != last && g.name != last + "(Clone)") return false;
		if (slash < 0) return true;
		for (UnityEngine.Transform t = g.transform.parent; t != null; t = t.parent) if (Named(t.gameObject, path.Substring(0, slash))) return true;
		return false;
	}

	/// <summary>Gives the user that many of the item (data = level), through the server.</summary>
	protected void AddItem(int id, int count, int level = 0)
	{
		SimpleJSON.JSONClass item = new SimpleJSON.JSONClass();
		item.Add("count", count.ToString());
		item.Add("data", level.ToString());
		SimpleJSON.JSONClass set = new SimpleJSON.JSONClass();
		set.Add(id.ToString(), item);
		Assert.True(Call(() => Server.Instance.lineItem_add(Done, set)));
	}
}
