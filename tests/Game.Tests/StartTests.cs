using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

/// <summary>Issue 9, jobs 2, 3 and 37 from the start (job 1, the LINE login into stage 1, is PlayTests' Begin).</summary>
public class StartTests : Play
{
	/// <summary>The title with its login buttons shown.</summary>
	private static void Title()
	{
		Sns.SetPlatform(Sns.Platform.StandAlone);	// a fresh SnsDataLine for this player
		Sns.SetPlatform(Sns.Platform.Line);
		Scenes.Register();
		Player.LoadScene("GameApp");
		Assert.True(Until(() => Player.AllObjects.Any(g => g.activeInHierarchy && g.name == "btnAOSLineLogin"), 60));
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
