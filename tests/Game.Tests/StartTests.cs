using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 2, 3 (with the notices) and 37 from the start (job 1, the LINE login into stage 1, is PlayTests' Begin).</summary>
public class StartTests : Play
{
	/// <summary>The title with its login buttons shown.</summary>
	private static void Title()
	{
		Launch();
		LoginOffered();
	}

	private static void LoginOffered()
	{
		Assert.True(Until(() => Player.AllObjects.Any(g => g.activeInHierarchy && g.name == "btnAOSLineLogin"), 60));
	}

	/// <summary>The program's start (again, with the same data folder).</summary>
	private static void Launch()
	{
		NewProgram();
		Sns.SetPlatform(Sns.Platform.StandAlone);	// a fresh SnsDataLine for this player
		Sns.SetPlatform(Sns.Platform.Line);
		Scenes.Register();
		Player.LoadScene("GameApp");
	}

	[Fact]
	public void GuestLoginReachesStage1AndMovesToLine()
	{
		Title();
		Object.FindObjectOfType<GameApp>().LoginGuest();
		Popup<PopupMission>();
		Assert.True(Sns.Instance.isGuest);
		Assert.Equal(1, GameState.selectStage);

		// Linked to LINE, the guest's own record goes on under the LINE user, on the map.
		string guest = ServerModel.Instance.line_user_info.id;
		new GameObject().AddComponent<MigrationHandler>().Login();
		Assert.True(Until(() => Object.FindObjectOfType<MainMenuController>() != null, 60));
		Assert.False(Sns.Instance.isGuest);
		Assert.Equal(guest, ServerModel.Instance.line_user_info.id);
		Assert.Equal(Sns.Instance.userInfo.providerKey, ServerModel.Instance.line_user_info.platform_id);
	}

	/// <summary>The notices the LINE stand-in publishes from now on (as notices.json would), for this test.</summary>
	private static void Publish(string json)
	{
		Trident.LCNoticeService.NoticesFile = Path.Combine(RunDir, "notices.json");
		File.WriteAllText(Trident.LCNoticeService.NoticesFile, json);
	}

	private const string MAINTENANCE = "{\"id\": 1, \"type\": \"Maintenance\", \"title\": \"Maintenance\", \"content\": \"Back at 15:00\", \"close\": 4102444800000}";

	/// <summary>The start's alert shows this message; its one button is pressed.</summary>
	private static void NoticeShown(string message)
	{
		Assert.True(Until(() => Object.FindObjectOfType<PopupAlert>() != null, 60));
		Assert.Equal(message, Object.FindObjectOfType<PopupAlert>().GetComponentsInChildren<Text>(true).First(t => t.name == "txtMsg").text);
		ClickAlertOk();
	}

	[Fact]
	public void AMaintenanceNoticeEndsTheStartButLetsAWhiteListedDeviceOn()
	{
		string published = Trident.LCNoticeService.NoticesFile;
		try
		{
			Publish("{\"notices\": [" + MAINTENANCE + "]}");
			Launch();
			NoticeShown("Back at 15:00");
			Assert.True(Until(() => Player.QuitRequested));

			Publish("{\"white_list\": [\"" + SystemInfo.deviceUniqueIdentifier + "\"], \"notices\": [" + MAINTENANCE + "]}");
			Launch();
			NoticeShown("Back at 15:00");
			LoginOffered();
			Assert.False(Player.QuitRequested);
		}
		finally { Trident.LCNoticeService.NoticesFile = published; }
	}

	[Fact]
	public void ANoticeReadAtOneStartIsNotShownAgain()
	{
		string published = Trident.LCNoticeService.NoticesFile;
		try
		{
			Publish("{\"notices\": [{\"id\": 2, \"type\": \"System\", \"title\": \"News\", \"content\": \"New stages\", \"close\": 4102444800000}]}");
			Launch();
			NoticeShown("New stages");
			LoginOffered();
			Title();	// started again: read, the notice is not shown
			Assert.Null(Object.FindObjectOfType<PopupAlert>());
		}
		finally { Trident.LCNoticeService.NoticesFile = published; }
	}

	[Fact]
	public void ResumeChecksTheSessionAndKeepsIt()
	{
		Begin();
		Popup<PopupMission>();
		ServerData.LineUserInfo before = ServerModel.Instance.line_user_info;
		Player.SendApplicationFocus(false);
		Player.SendApplicationPause(true);
		Player.SendApplicationPause(false);
		Player.SendApplicationFocus(true);
		// init_session answers with the user's record, which the model takes anew.
		Assert.True(Until(() => ServerModel.Instance.line_user_info != before));
		Wait(1);
		Assert.Equal(SystemInfo.deviceUniqueIdentifier, ServerModel.Instance.line_user_info.device_id);
		Assert.True(Sns.Instance.isLogin);
		Assert.False(AppManager.it.isReLogin);
		Assert.Null(Object.FindObjectOfType<PopupAlert>());
	}

	[Fact]
	public void ResumeOnAnotherDeviceUnderThePauseLogsInAgain()
	{
		StartToStage1();
		Click("btnPause");
		Popup<PopupPause>();
		Wait(1);	// opened
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "device_id"), "another");	// the server keeps the first device
		Player.SendApplicationFocus(false);
		Player.SendApplicationFocus(true);
		Popup<PopupPauseAlert>();
		Click("btnOk");
		Assert.True(Until(() => AppManager.it.isReLogin));
	}

	[Fact]
	public void BackKeyAsksToQuitAndLeavingSetsTheNotifications()
	{
		Title();
		Player.PressKey(KeyCode.Escape);
		Assert.True(Until(() => Object.FindObjectOfType<PopupAlert>() != null));
		Assert.Contains(Object.FindObjectOfType<PopupAlert>().GetComponentsInChildren<Button>(true), b => b.name == "btnCancel");

		WeltabexAndroidNative.notifications.Clear();
		Player.SendApplicationFocus(false);
		Player.SendApplicationPause(true);
		Assert.True(Until(() => WeltabexAndroidNative.notifications.Count > 0));
	}
}
