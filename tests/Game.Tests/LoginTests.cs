using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

/// <summary>Issue 5: LINE login through Sns and the SDK stand-in; GameApp's retry when the SDK fails to start.</summary>
public class LoginTests : Game
{
	[Fact]
	public void LineLoginFillsTheProfileAndReachesTheServer()
	{
		InitUser();
		Assert.True(Sns.Instance.isLogin);
		Assert.False(Sns.Instance.isGuest);
		Assert.StartsWith("U", Sns.Instance.userInfo.providerKey);
		Assert.False(string.IsNullOrEmpty(Sns.Instance.userInfo.userId));
		Assert.Equal(System.Environment.UserName, Sns.Instance.userInfo.nickName);
		Assert.Equal(Sns.Instance.userInfo.providerKey, ServerModel.Instance.line_user_info.platform_id);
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
