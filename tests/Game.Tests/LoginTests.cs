using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

/// <summary>LINE login through Sns and the SDK stand-in; GameApp's retry when the SDK fails to start.</summary>
public class LoginTests : Play
{
	[Fact]
	public void LineLoginRegistersTheUserAndGoesOnToStage1()
	{
		Begin();
		Popup<PopupMission>();	// the intro and the loading screen passed: stage 1
		Assert.Equal(1, GameState.selectStage);
		Assert.True(Sns.Instance.isLogin);
		Assert.False(Sns.Instance.isGuest);
		// The server's user is the one the game registered: its LINE id and this device.
		Assert.False(string.IsNullOrEmpty(ServerModel.Instance.line_user_info.id));
		Assert.Equal(Sns.Instance.userInfo.providerKey, ServerModel.Instance.line_user_info.platform_id);
		Assert.Equal(SystemInfo.deviceUniqueIdentifier, ServerModel.Instance.line_user_info.device_id);
		Assert.Equal("1", ServerModel.Instance.stage_info.current_stage);
	}

	[Fact]
	public void FailedSdkInitializeOffersARetryThatGoesOn()
	{
		Scenes.Register();
		Trident.TridentNative.InitializeFails = true;
		try
		{
			Player.LoadScene("GameApp");
			Assert.True(Until(() => Object.FindObjectOfType<PopupAlert>() != null));
		}
		finally { Trident.TridentNative.InitializeFails = false; }

		// Initialized this time: the start goes on to its login steps.
		Text status = Object.FindObjectOfType<TitleUI>().GetComponentsInChildren<Text>(true).First(t => t.name == "txtStatus");
		Assert.Equal("", status.text);
		ClickAlertOk();
		Assert.True(Until(() => status.text == "Loading (2/10)"));
		Assert.Null(Object.FindObjectOfType<PopupAlert>());
	}
}
