using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 4, 6, 7, 13, 32, 33: the world map, opening and starting a stage, hearts, the event map, gates; job 9's bonus hammer on stage 6.</summary>
public class MapTests : Play
{
	private TreeMapManager map { get { return Object.FindObjectOfType<TreeMapManager>(); } }

	/// <summary>A first start, stage 1 played through (the player's pairs) and its result closed: the map, its queue of popups closed.</summary>
	private void StartToMap()
	{
		StartToStage1();
		PlayToClear();
		BackToMap(1, "btnNextStage");
	}

	/// <summary>The result saves the clear, and its button (the next stage, or the world map) leads back to the map.</summary>
	private void BackToMap(int stage, string next)
	{
		Popup<PopupGameResult>();
		Assert.True(Until(() => ServerModel.Instance.stage_set.ContainsKey((stage + (GameState.isEventStage ? EventTreeMapManager.EVENT_STAGE_START_NUM : 0)).ToString()), 60));
		// The result's own popups come first (three stars: the roulette, left; friends passed), then the one way on that fits.
		string[] ways = { "btnNextStage", "btnWorld", "btnRetry" };
		Assert.True(Until(() =>
		{
			if (PopupManager.it.frontPopUp is BasePopup front && !(front is PopupGameResult))
				front.GetComponentsInChildren<Button>().FirstOrDefault(b => (b.name == "btnExit" || b.name == "btnOK") && Program.Opened(b))?.onClick.Invoke();
			return Object.FindObjectOfType<PopupGameResult>().GetComponentsInChildren<Button>().Select(b => b.name).Where(ways.Contains).SequenceEqual(new[] { next });
		}, 30), "the result offers not " + next + " alone");
		Click(next);
		if (GameState.isEventStage) { Assert.True(Until(() => eventMap != null && GameState.loadComplete, 60)); return; }
		Assert.True(Until(() => map != null && GameState.loadComplete == false, 60));
		CloseQueue();
	}

	/// <summary>Pairs the blocks the board offers until the stage ends.</summary>
	private void PlayToClear()
	{
		while (GameState.result == ResultType.IDLE)
		{
			Assert.True(Until(() => controller.isPlay && engine.possibleBlocks.Count > 0 || GameState.result != ResultType.IDLE));
			if (GameState.result != ResultType.IDLE) break;
			string[] pair = engine.possibleBlocks[0].Split(',');
			Pair(int.Parse(pair[0]), int.Parse(pair[1]));
		}
		Assert.Equal(ResultType.CLEAR, GameState.result);
	}

	/// <summary>The texts of the login-time popups that CloseQueue closed.</summary>
	private readonly System.Collections.Generic.List<string> queueTexts = new System.Collections.Generic.List<string>();

	/// <summary>The login-time popups over the map are closed as the player would, until the map takes input.</summary>
	private void CloseQueue()
	{
		string[] close = { "btnOk", "btnClose", "btnQuit" };
		Assert.True(Until(() =>
		{
			if (GameState.loadComplete) return true;
			Button b = Player.AllObjects.Where(g => g.activeInHierarchy && close.Contains(g.name)).SelectMany(g => g.GetComponents<Button>())
				.FirstOrDefault(x => x.enabled && x.IsInteractable() && x.GetComponentInParent<BasePopup>() != null);
			if (b != null) { queueTexts.AddRange(b.GetComponentInParent<BasePopup>().GetComponentsInChildren<Text>().Select(t => t.text)); b.onClick.Invoke(); Wait(1f); }
			return false;
		}, 120), "the map's popups did not end");
	}

	[Fact]
	public void MapShowsStagesGatesStarsFriendsAndTheCharacterMovesOn()
	{
		StartToMap();
		Assert.Contains("Starter 1 300", queueTexts);	// the queue's starter popup (current_stage 2) names its reward
		StageItem stage1 = map.showStageItemList.First(s => s.stageNum == 1);
		Assert.True(stage1.starNum > 0);
		Assert.Contains(map.showStageItemList, s => s.stageNum == 15);
		Assert.NotEmpty(map.showprofileItemList);
		// The first clear moves the character from stage 1 to stage 2.
		Vector3 stage2 = map.stageItemListObjectInfo.First(i => i.stageNum == 2).position;
		Assert.True(Until(() => map.pinkyManager.transform.localPosition == stage2 && !map.pinkyMove, 30));
		// Scrolled up, the chapter's gate comes into view.
		map.scrollView.verticalNormalizedPosition = 1f;
		Assert.True(Until(() => map.showHurdleItemList.Count > 0));
	}

	/// <summary>The character's walk ends in the next stage's start popup, or what comes in its place (after the friends passed, if any: PopupRankUp).</summary>
	private void Arrive<T>() where T : Object
	{
		Assert.True(Until(() =>
		{
			PopupRankUp rankUp = Object.FindObjectOfType<PopupRankUp>();
			if (rankUp != null && rankUp.btnOK.IsInteractable()) rankUp.btnOK.onClick.Invoke();
			return !map.pinkyMove && Object.FindObjectOfType<T>() != null;
		}, 30));
	}

	/// <summary>Arrived, the player closes the start popup.</summary>
	private void CloseArrivalPopup()
	{
		Arrive<PopupGameStart>();
		Click("btnClose");
		Assert.True(Until(() => PopupManager.it.displayedPopUpCount == 0));
	}

	/// <summary>A touch on the map object of that name, as the host's tap sends it.</summary>
	private static void Tap(string name)
	{
		GameObject go = Player.AllObjects.First(g => g.activeInHierarchy && g.name == name);
		UnityEngine.EventSystems.PointerEventData data = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) { pointerPress = go, eligibleForClick = true, clickCount = 1 };
		foreach (UnityEngine.EventSystems.IPointerDownHandler h in go.GetComponents<MonoBehaviour>().OfType<UnityEngine.EventSystems.IPointerDownHandler>()) h.OnPointerDown(data);
		foreach (UnityEngine.EventSystems.IPointerClickHandler h in go.GetComponents<MonoBehaviour>().OfType<UnityEngine.EventSystems.IPointerClickHandler>()) h.OnPointerClick(data);
	}

	[Fact]
	public void TappingAStageLoadsFriendsScoresAndOpensTheStartPopup()
	{
		StartToMap();
		CloseArrivalPopup();
		ServerModel.Instance.friend_score_set_set.Clear();
		Tap("stage_1");
		PopupGameStart popup = Popup<PopupGameStart>();
		Assert.True(ServerModel.Instance.friend_score_set_set.ContainsKey("1"));
		Assert.Equal(1, GameState.selectStage);
		Assert.Contains(popup.GetComponentsInChildren<Text>(true), t => t.text == "STAGE 1");
	}

	[Fact]
	public void StartingAStagePaysAHeartAndThePassiveItemThenLoadsTheGame()
	{
		StartToMap();
		Arrive<PopupGameStart>();
		long hearts = GameUserData.it.GetHeart(), coins = GameUserData.it.GetCoin();
		Click("toggleScoreHunter");
		Assert.True(GameState.HasPassiveItem(GameState.PASSIVE_SCOREHUNTER));
		Click("btnStart");
		Assert.True(Until(() => SceneManager.GetActiveScene().name == "Game" && controller != null, 60));
		Assert.True(GameState.HasPassiveItem(GameState.PASSIVE_SCOREHUNTER));
		Assert.True(Call(() => Server.Instance.lineUserAttr(Done)));
		Assert.Equal(hearts - 1, GameUserData.it.GetHeart());
		Assert.Equal(coins - 500, GameUserData.it.GetCoin());
		// The bought boost is spent on this start: it is not kept to be free at the next one.
		Assert.True(Call(() => Server.Instance.lineItem(Done, false)));
		Assert.Equal(0, UserItem.it.GetScoreHunter(UserItem.CAT.TOTAL));
	}

	[Fact]
	public void WithNoHeartsTheStartOpensTheHeartShop()
	{
		StartToMap();
		Arrive<PopupGameStart>();
		Assert.True(Call(() => Server.Instance.lineUserAttr_sync_heart_only(Done, 0, AldeLia.MonoJuggler.it.steadyServerTime.ToString())));
		Click("btnStart");
		Click("btnOk");
		Popup<PopupHeartShop>();
	}

	[Fact]
	public void ASpentHeartComesBackAfterTheHeartTime()
	{
		StartToMap();
		int max = Statics.Instance.systems["heart_max"].intValue;
		double interval = Statics.Instance.systems["heart_time"].floatValue * 1000;
		// Two hearts short, the last spent one heart time and a bit ago: one comes back now, the timer runs for the other.
		double spent = AldeLia.MonoJuggler.it.steadyServerTime - interval - 5000;
		Assert.True(Call(() => Server.Instance.lineUserAttr_sync_heart_only(Done, max - 2, spent.ToString())));
		Assert.True(Until(() => GameUserData.it.GetHeart() == max - 1));
		Assert.True(Call(() => Server.Instance.lineUserAttr(Done)));
		Assert.Equal(max - 1, GameUserData.it.GetHeart());
		Assert.Equal(spent + interval, ExtensionMethod.DoubleValue(ServerModel.Instance.line_user_attr.heart_last_changed));
		Assert.NotEqual("FULL".Locale(), HeartManager.GetRemaindTime());
	}

	/// <summary>From the map, the stage of that number (the player's current one) played through, and the result's way back to the map taken.</summary>
	private void PlayFromMap(int stage, string next = "btnNextStage")
	{
		Tap("stage_" + stage);
		Popup<PopupGameStart>();
		Click("btnStart");
		Assert.True(Until(() => SceneManager.GetActiveScene().name == "Game" && controller != null && controller.isPlay, 60));
		PlayToClear();
		BackToMap(stage, next);
	}

	[Fact]
	public void TheChapterGateUnlocksTheNextChapterAndTheLastGateOpensEpisodeUnlock()
	{
		StartToMap();
		CloseArrivalPopup();
		// A player come to stage 15, the chapter's last: cleared, the character walks to the gate.
		Assert.True(Call(() => Server.Instance.lineStage_info_set(Done, 15, 1, GameUserData.it.eventLastStage, false)));
		PlayFromMap(15);
		Popup<PopupDailyReward>();	// the gate opened: lineEpisode_unlock, then the chapter's roulette
		Assert.Equal("true", ServerModel.Instance.episode_set["2"].complete);
		Click("btnRullet");
		Assert.True(Until(() => GameUserData.it.lastStage == 16, 30));
		Click("btnRullet");	// done
		// The next chapter is open: the character walks on to stage 16, where the review request comes before its start popup.
		Vector3 stage16 = map.stageItemListObjectInfo.First(i => i.stageNum == 16).position;
		Popup<PopupReview>();
		Assert.Equal(stage16, map.pinkyManager.transform.localPosition);
		Click("btnCancel");
		Popup<PopupGameStart>();
		Assert.Equal(16, GameState.selectStage);
		Click("btnClose");
		Assert.True(Until(() => PopupManager.it.displayedPopUpCount == 0));
		// The last gate of the map: more stages are to come.
		map.scrollView.verticalNormalizedPosition = 1f;
		Assert.True(Until(() => map.showHurdleItemList.Any(h => h.objectInfo.lastEpisodeHurdle)));
		Tap(map.showHurdleItemList.First(h => h.objectInfo.lastEpisodeHurdle).name);
		Popup<PopupEpisodeUnlock>();
	}

	[Fact]
	public void AReplayedStageKeepsThePlayersProgress()
	{
		StartToMap();
		CloseArrivalPopup();
		Assert.True(Call(() => Server.Instance.lineStage_info_set(Done, 3, 1, GameUserData.it.eventLastStage, false)));
		// Stage 1 played again: its clear sends stage 2 as the user's stage, which is behind.
		PlayFromMap(1, "btnWorld");
		Assert.Equal("3", ServerModel.Instance.stage_info.current_stage);
		Assert.Equal(3, GameUserData.it.lastStage);
	}

	/// <summary>From the map, stage 6 started and its two free pairs taken: two blocks are left, each walled in.</summary>
	private void PlayStage6ToItsWalledBlocks()
	{
		Tap("stage_6");
		Popup<PopupGameStart>();
		Click("btnStart");
		Popup<PopupMission>();
		Assert.True(Until(() => controller.isPlay && PopupManager.it.displayedPopUpCount == 0, 60));
		Pair(52, 53); Pair(54, 55);
	}

	[Fact]
	public void Stage6EndsInTheFreeBonusHammerAndTheSameDayInTheHammerOffer()
	{
		StartToMap();
		CloseArrivalPopup();
		Assert.True(Call(() => Server.Instance.lineStage_info_set(Done, 6, 1, GameUserData.it.eventLastStage, false)));
		// No pair is left and no shuffle can help, with turns left: the free hammer breaks the two blocks.
		PlayStage6ToItsWalledBlocks();
		Popup<PopupBonusHammer>();
		Click("btnFree");
		Assert.True(Until(() => controller.isPlay && GameState.activeItemType == ActiveItemType.BONUSHAMMER && PopupManager.it.displayedPopUpCount == 0));
		Touch(77);
		Touch(90);
		Assert.True(Until(() => GameState.result == ResultType.CLEAR));
		Assert.Equal(8, GameState.remainTurn);
		BackToMap(6, "btnNextStage");
		// The same day the hammer package is offered instead.
		CloseArrivalPopup();
		PlayStage6ToItsWalledBlocks();
		Popup<PopupGameSelectItem>();
		Assert.Null(Object.FindObjectOfType<PopupBonusHammer>());
		// Bought for 5 cash, the hammer acts at once and is not kept on the server.
		Assert.True(Call(() => Server.Instance.lineUserAttr_cash(Done, 5)));
		Click("btnBuy");
		Click("btnOk");
		Assert.True(Until(() => controller.isPlay && GameState.activeItemType == ActiveItemType.PANGHAMMER && PopupManager.it.displayedPopUpCount == 0));
		Assert.True(Call(() => Server.Instance.lineItem(Done, false)));
		Assert.False(ServerModel.Instance.line_item_set.ContainsKey("11") && ServerModel.Instance.line_item_set["11"].count != "0");
	}

	[Fact]
	public void TheMapTutorialLeadsThroughGachaEquipMixAndUpgrade()
	{
		StartToStage1();
		PlayToClear();
		// What the first clear of stage 5 leaves (PlayTests' emoji tutorial stage): a coupon, and the map's tutorial to come.
		AddItem(EmojiManager.NORMAL_COUPON, 1);
		PlayerPrefs.SetInt("TutorialKind", (int)PopupTutorial.TutorialKind.Gacha);
		BackToMap(1, "btnNextStage");
		Arrive<PopupTutorial>();	// in place of stage 2's start popup
		Assert.True(Until(() => Object.FindObjectOfType<TutorialObject>().descText.text == "TUTO_GACHA_INDUCE_1".Locale()));
		Tutorial(1, "btnGacha");	// the map's gacha button, lifted over the tutorial
		Tutorial(2, "btnBuy");	// the coupon's draw gives the tutorial's character
		Click("btnGoList");
		Click("btnExit");
		Tutorial(2, "btnEmoji");	// equip
		Tutorial(5, "bgObject/button");
		Tutorial(4, "btnMix");	// mix: the two characters the tutorial shows
		Tutorial(6, "bgObject/button");
		Tutorial(1, "bgObject/button");
		Tutorial(2, "btnMix");
		Click("btnGoList");
		Tutorial(2, "infoObject/button");	// upgrade
		Tutorial(7, "btnUpGrade");
		Click("btnGoList");
		Tutorial(1, null);
		Assert.Equal((int)PopupTutorial.TutorialKind.Finish, PlayerPrefs.GetInt("TutorialKind"));
		Click("btnExit");	// the character screen: the map takes taps again
		Assert.True(Until(() => PopupManager.it.displayedPopUpCount == 0));
		Tap("stage_2");
		Popup<PopupGameStart>();
	}

	/// <summary>Taps the tutorial on so many times, then the button it points at (lifted into the tutorial popup).</summary>
	private static void Tutorial(int taps, string then)
	{
		for (int i = 0; i < taps; i++) Click("PopupTutorial/btnTutorial");
		if (then != null) Click("PopupTutorial/" + then);
	}

	private EventTreeMapManager eventMap { get { return Object.FindObjectOfType<EventTreeMapManager>(); } }

	[Fact]
	public void TheEventMapItsStagePlayedAndItsReward()
	{
		StartToMap();
		CloseArrivalPopup();
		// The treasure event is on: the map's event button leads to the event map.
		Click("btnEvent");
		Assert.True(Until(() => eventMap != null && GameState.loadComplete, 60));
		Assert.True(GameState.isEventStage);
		Assert.Contains(eventMap.stageItemListObjectInfo, i => i.stageNum == 15);
		// Event stage 1 played through from the event map: the event progress moves on, and so does the character.
		PlayFromMap(1);
		Assert.Equal(EventTreeMapManager.EVENT_STAGE_START_NUM + 2, GameUserData.it.eventLastStage);
		Vector3 stage2 = eventMap.stageItemListObjectInfo.First(i => i.stageNum == 2).position;
		Assert.True(Until(() => eventMap.pinkyManager.transform.localPosition == stage2 && Object.FindObjectOfType<PopupGameStart>() != null, 30));
		Click("btnClose");
		Assert.True(Until(() => PopupManager.it.displayedPopUpCount == 0));
		// Come to the event's last stage: cleared, the character reaches the treasure and the event's reward is given.
		Assert.True(Call(() => Server.Instance.lineStage_info_set(Done, GameUserData.it.lastStage, 1, EventTreeMapManager.EVENT_STAGE_START_NUM + 15, false)));
		long coin = GameUserData.it.GetCoin();
		PlayFromMap(15, "btnWorld");	// the event's last stage: back to the event map
		ClickAlertOk();	// the event is cleared
		Assert.True(Call(() => Server.Instance.lineUserAttr(Done)));
		Assert.True(GameUserData.it.GetCoin() >= coin + 500);
		Assert.Equal(EventTreeMapManager.EVENT_STAGE_START_NUM + 16, GameUserData.it.eventLastStage);
	}
}
