using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>The LINE SDK's test screens, each started in its scene and pressed by the labels of their IMGUI buttons.</summary>
public class SdkScreenTests : Game
{
	[Fact]
	public void TesterStepsShowEachResultInItsDialog()
	{
		Scenes.Register();
		Player.LoadScene("TridentSDKTester");
		Step("1. Init", "Init", " Success? True");
		Step("2. GetNotice", "GetNotice", "lenth : 0");
		Step("3. Login Refresh", "Refresh", "Success : False");	// nobody is signed in yet
		Step("4. Login", "Login", "Success : True");
		Step("5. GetUserProfile", "GetUserProfile", "Success : True");
		Step("5. GetFriend", "GetFriend", "Success : True");
		// A friend who has left the game is gone after the next fetch, whose first page clears the list.
		System.Collections.IList friends = (System.Collections.IList)typeof(Trident.TridentNative).GetField("_gameFriends", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
		object left = friends[0];
		friends.RemoveAt(0);
		try
		{
			Step("5. GetFriend", "GetFriend", "Success : True");
			Assert.Equal(friends.Count, Sns.Instance.appFriends.Count);
		}
		finally { friends.Insert(0, left); }
		InitUser();	// a user the server knows (a game login), whose id is typed into the User ID field
		Type("User ID :", ServerModel.Instance.line_user_info.id);
		Step("6. Send Access Token", "Access Token Update", "isSuccess : True");
	}

	[Fact]
	public void SampleInitLoginAndAnUnpaidPurchase()
	{
		Scenes.Register();
		Player.LoadScene("TridentSDKSample");
		Press("SDK"); Press("Init");
		Assert.True(Shown("TridentSDK initialize callback: True"));
		Press("Back"); Press("Auth"); Press("LINE Login");
		Assert.True(Shown("AuthManager LINE Login callback: True"));
		Press("Back"); Press("Billing"); Press("InApp Purchase"); Press("OK");
		Assert.True(Shown("DoPurchase callback: isSuccess: False"));
		Press("Back"); Press("Network"); Type("URL:", ServerFixture.Url + "ping"); Press("Send");
		Assert.True(Shown("isSuccess: True"));
	}

	/// <summary>Presses the Tester's step, waits for its dialog (title and text) and closes it.</summary>
	private static void Step(string button, string title, string text)
	{
		Press(button);
		Assert.True(Until(() => Gui.Texts.SequenceEqual(new[] { "window " + title, "label " + text })), button + ": " + string.Join(" / ", Gui.Texts));
		Press("OK");
	}

	/// <summary>Presses the button OnGUI draws with that label, as the host's click does.</summary>
	private static void Press(string label)
	{
		Assert.True(Until(() => Gui.Press(label)), "no button " + label);
		Player.Step();
	}

	/// <summary>Taps the text field drawn after that label and types the text into the keyboard it opens, as the host's click and type do.</summary>
	private static void Type(string label, string text)
	{
		Assert.True(Until(() => Gui.Focus(label)), "no field after " + label);
		TouchScreenKeyboard.lastOpened.text = text;
		TouchScreenKeyboard.lastOpened.done = true;
		Player.Step();
	}

	private static bool Shown(string text) { return Until(() => Gui.Texts.Any(t => t.Contains(text))); }
}
