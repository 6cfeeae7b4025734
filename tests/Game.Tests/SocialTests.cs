using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

/// <summary>The jobs with friends and messages, from the start to the map and through their buttons.</summary>
public class SocialTests : Game
{
	private static readonly System.Reflection.FieldInfo Calls = typeof(UnityEngine.Events.UnityEventBase).GetField("m_Calls", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

	private static readonly System.Reflection.FieldInfo Closed = typeof(BasePopup).GetField("_isClosed", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

	/// <summary>The live buttons so named that take clicks now (not in a popup that is closing).</summary>
	private static IEnumerable<Button> Buttons(string path)
	{
		return Player.AllObjects.Where(g => g.activeInHierarchy && Named(g, path)).SelectMany(g => g.GetComponents<Button>())
			.Where(b => b.enabled && b.IsInteractable() && ((System.Collections.IList)Calls.GetValue(b.onClick)).Count > 0
				&& (b.GetComponentInParent<BasePopup>() == null || !(bool)Closed.GetValue(b.GetComponentInParent<BasePopup>())));
	}

	private static void Click(string path)
	{
		Button button = null;
		Assert.True(Until(() => (button = Buttons(path).FirstOrDefault()) != null, 30), "no button " + path);
		button.onClick.Invoke();
	}

	/// <summary>Clicks the button once its code has wired it (a new cell does so in its Start).</summary>
	private static void Press(Button button)
	{
		Assert.True(Until(() => ((System.Collections.IList)Calls.GetValue(button.onClick)).Count > 0));
		button.onClick.Invoke();
	}

	/// <summary>A touch on the object so named, as the host's tap sends it to its pointer handlers.</summary>
	private static void Tap(string name)
	{
		GameObject go = null;
		Assert.True(Until(() => (go = Player.AllObjects.FirstOrDefault(g => g.activeInHierarchy && g.name == name)) != null), "nothing named " + name);
		UnityEngine.EventSystems.PointerEventData data = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current)
			{ position = go.transform.position, pointerPress = go, eligibleForClick = true, clickCount = 1 };
		foreach (UnityEngine.EventSystems.IPointerDownHandler h in go.GetComponents<MonoBehaviour>().OfType<UnityEngine.EventSystems.IPointerDownHandler>()) h.OnPointerDown(data);
		Player.Step();
		foreach (UnityEngine.EventSystems.IPointerUpHandler h in go.GetComponents<MonoBehaviour>().OfType<UnityEngine.EventSystems.IPointerUpHandler>()) h.OnPointerUp(data);
		foreach (UnityEngine.EventSystems.IPointerClickHandler h in go.GetComponents<MonoBehaviour>().OfType<UnityEngine.EventSystems.IPointerClickHandler>()) h.OnPointerClick(data);
	}

	private static T Wait<T>() where T : Object
	{
		Assert.True(Until(() => Object.FindObjectOfType<T>() != null, 30), "no " + typeof(T).Name);
		return Object.FindObjectOfType<T>();
	}

	/// <summary>From the start to the map: a signed-in user whose first stages are cleared starts GameApp, which opens TreeMap.</summary>
	private void ToMap(int cleared = 1)
	{
		InitUser();
		for (int stage = 1; stage <= cleared; stage++)
			Assert.True(Call(() => Server.Instance.lineStage_attr_set(Done, stage, 3000, 1, 2)));
		Assert.True(Call(() => Server.Instance.lineStage_info_set(Done, cleared + 1, 1, 100001)));
		Scenes.Register();
		Player.LoadScene("GameApp");   // signed in already, GameApp goes on without the title's start button
		Assert.True(Until(() => WorldPause.Instance != null, 60));
	}

	/// <summary>Closes the popups of the login-time queue as they come until it ends; their classes, in turn.</summary>
	private static List<string> EndQueue()
	{
		List<string> seen = new List<string>();
		while (true)
		{
			Button button = null;
			Assert.True(Until(() => GameState.loadComplete || (button = new[] { "btnOk", "btnClose", "btnQuit" }.SelectMany(Buttons)
				.FirstOrDefault(b => b.GetComponentInParent<BasePopup>() != null)) != null, 30), "the queue stopped");
			if (button == null) return seen;
			seen.Add(button.GetComponentInParent<BasePopup>().GetType().Name);
			button.onClick.Invoke();
			for (int i = 0; i < 5; i++) Player.Step();
		}
	}

	/// <summary>Waits until the LINE messages queued by SnsMsgSender are sent (its queue outlives the test's player).</summary>
	private static void LineMessagesSent()
	{
		System.Collections.ICollection queue = (System.Collections.ICollection)typeof(SnsMsgSender).GetField("s_sendQueue", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
		Assert.True(Until(() => queue.Count == 0));
	}

	/// <summary>The messages on the server now, as the message box lists them.</summary>
	private List<ServerData.Message> Messages()
	{
		ServerModel.Instance.message_set.Clear();
		Assert.True(Call(() => Server.Instance.lineMessage_list(Done, false)));
		return ServerModel.Instance.message_set.Values.ToList();
	}

	[Fact]
	public void EventQueueShowsItsPopupsInTurnAndSendsTheEventRewards()
	{
		ToMap();
		List<string> seen = EndQueue();
		Assert.Equal(new[] { "PopupNotice", "PopupNotice", "PopupEventNotice", "PopupAlert", "PopupAttend", "PopupAttendSpecial", "PopupAlert" }, seen.Take(7));
		Assert.True(GameState.loadComplete);
		// The register (65) and time (56) events went as messages to the user, once.
		List<string> types = Messages().Select(m => m.m_type).ToList();
		Assert.Single(types, "65");
		Assert.Single(types, "56");
		Assert.Contains("101", ServerModel.Instance.reward_event_set.Keys);
	}

	[Fact]
	public void AttendanceRewardsTodayOnceDailyAndSpecial()
	{
		ToMap();
		EndQueue();
		Assert.Equal("1", ServerModel.Instance.line_attend.times);
		Assert.Equal("1", ServerModel.Instance.line_special_attend.times);
		// Day 1 of each: 100 coins (daily type 1 or 2 gives 100 or 150) and the special's first reward, in the message box.
		Assert.Equal(2, Messages().Count(m => m.m_type == "52"));

		// The map again (after a stage): the queue checks attendance again, and nothing is given twice today.
		WorldPause before = WorldPause.Instance;
		Player.LoadScene("TreeMap");
		Assert.True(Until(() => WorldPause.Instance != before && GameState.loadComplete, 60));
		Assert.Null(Object.FindObjectOfType<PopupAttend>());
		Assert.Null(Object.FindObjectOfType<PopupAttendSpecial>());
		Assert.Equal(2, Messages().Count(m => m.m_type == "52"));
	}

	[Fact]
	public void NoticesShowTheirImagesAndTheEventListOpensOne()
	{
		ToMap();
		PopupNotice notice = Wait<PopupNotice>();
		UrlImage image = notice.GetComponentsInChildren<UrlImage>(true).First();
		Assert.True(Until(() => image.gameObject.activeSelf && image._image.sprite != null));   // downloaded from the CDN, shown
		Click("btnOk");   // the next notice, id 1, which offers "not again today"
		Assert.True(Until(() => notice.GetComponentsInChildren<Toggle>().Length == 1));
		notice.GetComponentsInChildren<Toggle>().First().isOn = true;
		Click("btnOk");

		PopupEventNotice list = Wait<PopupEventNotice>();
		Assert.True(Until(() => list.GetComponentsInChildren<EventNoticeCell>().Length == 2));
		Click("EventNoticeCell/btnGo");
		Assert.True(Until(() => Object.FindObjectsOfType<PopupNotice>().Length == 1));
		Assert.Single(PopupNotice.GetAvailableNotice());
	}

	[Fact]
	public void FriendsListSendsAHeartOnceAnInterval()
	{
		ToMap();
		EndQueue();
		Click("btnSocial");
		Click("PopupAlert/btnOk");   // the warning about friends' information, once
		Assert.True(Until(() => Object.FindObjectsOfType<FriendViewCell>().Count(c => c.friend != null) == 3));
		Click("FriendViewCell/btnSendHeart");
		Click("PopupAlert/btnOk");   // the confirmation
		ServerData.LineFriend friend = null;
		Assert.True(Until(() => (friend = ServerModel.Instance.line_friend_set.Values.FirstOrDefault(f => !string.IsNullOrEmpty(f.heart_snd_tm))) != null));
		Assert.Single(ServerModel.Instance.line_friend_set.Values, f => !string.IsNullOrEmpty(f.heart_snd_tm));
		// The friend's send time is kept on the server, and the friend has no send button until the interval passes.
		Assert.True(Until(() => Buttons("FriendViewCell/btnSendHeart").Count() == 2));
		Assert.False(friend.CanSendHeartMessage());
		Assert.Equal(friend.heart_snd_tm, ServerModel.Instance.line_friend_set[friend.platform_id].heart_snd_tm);
		LineMessagesSent();
	}

	[Fact]
	public void TodaysSentHeartsAreCountedOnTheServer()
	{
		ToMap();
		EndQueue();
		Click("btnSocial");
		Click("PopupAlert/btnOk");   // the warning about friends' information, once
		Click("FriendViewCell/btnSendHeart");
		Click("PopupAlert/btnOk");   // the confirmation
		Assert.True(Until(() => ServerModel.Instance.line_friend_set.Values.Any(f => !string.IsNullOrEmpty(f.heart_snd_tm))));
		Click("PopupSocial/btnClose");
		Assert.True(Until(() => Object.FindObjectOfType<FriendView>() == null));
		// Opened again (as after a restart), the daily gauge comes from the server's sentHeart flag.
		Click("btnSocial");
		Assert.True(Until(() => Object.FindObjectsOfType<FriendView>().Any(v => v.gauge._gaugeBarText.text == "1 / 10")));
		LineMessagesSent();
	}

	[Fact]
	public void FriendsPicturesShowAsSprites()
	{
		ToMap();
		ServerData.LineFriend aiko = ServerModel.Instance.line_friend_set["Ufriend0001"];
		UrlImage picture = null;
		Assert.True(Until(() => (picture = Object.FindObjectsOfType<ProfileItemCell>().FirstOrDefault(c => c.profileID == aiko.user_id)?.thumbnail) != null && picture._image.sprite != null));
		Assert.Equal(aiko.GetProfileUrl(), picture._image.sprite.name);   // the downloaded picture, masked
	}

	[Fact]
	public void QuittingWritesTheFriendCache()
	{
		ToMap();
		EndQueue();
		Click("btnSocial");
		Click("PopupAlert/btnOk");   // the warning about friends' information, once
		Click("FriendViewCell/btnSendHeart");
		Click("PopupAlert/btnOk");   // a heart sent changes the friend set
		Assert.True(Until(() => ServerModel.Instance.line_friend_set.Values.Any(f => !string.IsNullOrEmpty(f.heart_snd_tm))));
		string cache = (string)typeof(FriendCacheManager).GetField("FRIEND_SET_PATH", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
		System.IO.File.Delete(cache);
		Application.Quit();   // as the host's quit
		Assert.True(FriendCacheManager.it.LoadFriendSetFromFile());   // what the next login reads
		LineMessagesSent();
	}

	[Fact]
	public void InviteIsSentCountedAndRewarded()
	{
		ToMap();
		EndQueue();
		Click("btnSocial");
		Click("PopupAlert/btnOk");   // the warning about friends' information, once
		Click("PopupSocial/btnInvite");
		Assert.True(Until(() => Object.FindObjectsOfType<InviteFriendCell>().Count(c => c.friendData != null) == 2));
		Click("InviteFriendCell/btnInvite");
		Click("PopupAlert/btnOk");   // the confirmation
		Assert.True(Until(() => ServerModel.Instance.user_data.GetInviteCount() == 1));
		// One invite reaches the first reward (1 invite: a heart), given into the message box.
		Click("PopupAlert/btnOk");
		Assert.Equal("1", ServerModel.Instance.invite_reward_id_list.Single().id);
		Assert.Single(Messages(), m => m.m_type == "59");
		Assert.Equal(1, InviteManager.Instance.GetTodayInviteCount());
		LineMessagesSent();
	}

	[Fact]
	public void MessageBoxAcceptsOneAndAllAndTheUnreadCountFollows()
	{
		ToMap();
		EndQueue();
		long coins = GameUserData.it.GetCoin();
		Image unread = WorldPause.Instance.imgMailNew;
		Assert.True(Until(() => unread.gameObject.activeSelf));   // the queue's rewards are unread
		int gifts = Messages().Count;
		Click("btnMailBox");
		PopupMessageBox box = Wait<PopupMessageBox>();
		Click("btnGift");
		Assert.True(Until(() => box.GetComponentsInChildren<MessageBoxCell>().Count(c => c.msgData != null) == gifts));
		Assert.True(Until(() => !unread.gameObject.activeSelf));   // read once listed

		MessageBoxCell time = box.GetComponentsInChildren<MessageBoxCell>().First(c => c.msgData != null && c.msgData.m_type == "56");
		Press(time.btnGet);
		Assert.True(Until(() => box.GetComponentsInChildren<MessageBoxCell>().Count(c => c.msgData != null) == gifts - 1));
		Assert.Equal(coins + 100, GameUserData.it.GetCoin());

		Click("btnGetAll_ON");
		Assert.True(Until(() => Messages().Count == 0));
		Assert.True(GameUserData.it.GetCoin() > coins + 100);
	}

	[Fact]
	public void ProfilesShowAndEditTheWordAndSendAHeart()
	{
		ToMap();
		EndQueue();
		// One's own profile: the word is edited with the keyboard; an empty word is sent as it is.
		Press(Wait<MyProfileItem>().btnMyThumbnail);
		PopupProfile mine = Wait<PopupProfile>();
		Click("btnEditWord");
		Assert.True(Until(() => TouchScreenKeyboard.lastOpened != null && TouchScreenKeyboard.lastOpened.active));
		TouchScreenKeyboard.lastOpened.text = "Hello friends";
		TouchScreenKeyboard.lastOpened.done = true;
		Assert.True(Until(() => ServerModel.Instance.line_user_profile.my_word == "Hello friends"));
		Text word = mine.GetComponentsInChildren<Text>(true).First(t => t.name == "txtWord");
		Assert.True(Until(() => word.text == "Hello friends"));
		Click("PopupProfile/btnClose");

		// A friend's profile from the friend's picture on the map (at stage 6): send a heart, then ask for one.
		ServerData.LineFriend aiko = ServerModel.Instance.line_friend_set["Ufriend0001"];
		Assert.True(Until(() => PopupManager.it.displayedPopUpCount == 0));
		Press(Object.FindObjectsOfType<ProfileItemCell>().First(c => c.profileID == aiko.user_id).button);
		PopupProfile friend = Wait<PopupProfile>();
		Assert.Equal("Hello!", friend.GetComponentsInChildren<Text>(true).First(t => t.name == "txtWord").text);
		Click("PopupProfile/btnSendHeart");
		Assert.True(Until(() => !string.IsNullOrEmpty(ServerModel.Instance.line_friend_set["Ufriend0001"].heart_snd_tm)));
		Click("PopupProfile/btnSendHeart");   // a heart was sent: now it asks for one, and the stand-in friend answers with a heart
		Assert.True(Until(() => Messages().Any(m => m.m_type == "1" && m.sender == aiko.user_id)));
		LineMessagesSent();
	}

	[Fact]
	public void RankingListsFriendsByScoreAndShowsOne()
	{
		ToMap();
		EndQueue();
		Tap("stage_1");
		PopupGameStart start = Wait<PopupGameStart>();
		// Stage 1: Malee 9000, Aiko 5200, Kenta 3100, the user 3000 (and two characters at the star scores).
		Assert.True(Until(() => start.GetComponentsInChildren<RankingCell>().Length == 6));
		List<string> names = start.GetComponentsInChildren<RankingCell>().OrderBy(c => int.Parse(c.txtRank.text)).Select(c => c.userName.text).ToList();
		string me = GameUserData.it.MyName();
		Assert.Equal(new[] { "Malee", "Aiko", "Kenta", me.Length > 7 ? me.Substring(0, 7) + ".." : me }, names.Where(n => n == "Malee" || n == "Aiko" || n == "Kenta" || n.StartsWith(me.Substring(0, System.Math.Min(7, me.Length)))));

		RankingCell first = start.GetComponentsInChildren<RankingCell>().First(c => c.txtRank.text == "1");
		Press(first.GetComponentsInChildren<Button>().First(b => b.name == "btnUserDetail"));
		PopupRankingInfo info = Wait<PopupRankingInfo>();
		Assert.True(Until(() => info.GetComponentsInChildren<Text>(true).First(t => t.name == "txtScore").text == "9000"));
		Assert.Equal("Malee", info.GetComponentsInChildren<Text>(true).First(t => t.name == "txtName").text);
	}

	[Fact]
	public void TimelinePostFromTheEpisodeGate()
	{
		ToMap(30);   // every stage of the map cleared: its last gate offers the boast
		EndQueue();
		TreeMapManager map = UnityEngine.Object.FindObjectOfType<TreeMapManager>();
		map.scrollView.verticalNormalizedPosition = 1f;
		Assert.True(Until(() => map.showHurdleItemList.Any(h => h.objectInfo.lastEpisodeHurdle)));
		Tap(map.showHurdleItemList.First(h => h.objectInfo.lastEpisodeHurdle).name);
		PopupEpisodeUnlock unlock = Wait<PopupEpisodeUnlock>();
		Click("PopupEpisodeUnlock/btnTimeLine");
		Click("PopupAlert/btnOk");   // post it
		// Posted (the server took it): the button is off until a later stage, and the game offers to open the timeline.
		Assert.True(Until(() => PlayerPrefs.GetInt("TimeLinePost") == GameUserData.it.lastStage));
		Assert.False(unlock.GetComponentsInChildren<Button>(true).First(b => b.name == "btnTimeLine").interactable);
	}
}
