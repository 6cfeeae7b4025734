using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

/// <summary>From the start (GameApp, LINE login, intro) into the Game scene, and the player's taps there.</summary>
public abstract class Play : Game
{
	protected GameController controller { get { return Object.FindObjectOfType<GameController>(); } }
	protected GameEngine engine { get { return Object.FindObjectOfType<GameEngine>(); } }

	/// <summary>A first start: the login button, then the intro and the loading screen lead into stage 1.</summary>
	protected void StartToStage1()
	{
		Begin();
		Popup<PopupMission>();
		Assert.True(Until(() => controller.isPlay && PopupManager.it.displayedPopUpCount == 0));
	}

	/// <summary>The program's start for a new player: the title, and the LINE login button.</summary>
	protected static void Begin()
	{
		Sns.SetPlatform(Sns.Platform.StandAlone);	// a fresh SnsDataLine for this player
		Sns.SetPlatform(Sns.Platform.Line);
		Scenes.Register();
		Player.LoadScene("GameApp");
		Click("btnAOSLineLogin");
	}

	/// <summary>Clicks the live button of that name (or "outer/name", as the host's click) once it takes clicks.</summary>
	protected static void Click(string name)
	{
		Button button = null;
		Assert.True(Until(() => (button = Player.AllObjects.Where(g => g.activeInHierarchy && Named(g, name))
			.SelectMany(g => g.GetComponents<Button>()).Where(b => b.enabled && b.IsInteractable() && Listened(b) && Program.Opened(b))
			.OrderByDescending(Program.Depth).FirstOrDefault()) != null, 60), "no button " + name);
		button.onClick.Invoke();
	}

	private static bool Listened(Button b)
	{
		System.Reflection.FieldInfo calls = typeof(UnityEngine.Events.UnityEventBase).GetField("m_Calls", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
		return ((System.Collections.IList)calls.GetValue(b.onClick)).Count > 0;
	}

	/// <summary>A touch on the board cell of that index, as the player's finger.</summary>
	protected void Touch(int index)
	{
		Player.PressMouse(engine.ToPosition(index));
		Player.Step();
		Player.ReleaseMouse();
		Player.Step();
	}

	/// <summary>Touches the two cells and lets the match settle until play is on again.</summary>
	protected void Pair(int a, int b)
	{
		Touch(a);
		Touch(b);
		Wait(0.6f);	// play is off for 0.5 s after a match
		Assert.True(Until(() => controller.isPlay || GameState.result != ResultType.IDLE || PopupManager.it.displayedPopUpCount > 0));
	}

	protected static void Wait(float seconds) { Player.Run((int)(seconds / Player.FrameTime)); }

	protected static T Popup<T>() where T : Object
	{
		T popup = null;
		Assert.True(Until(() => (popup = Object.FindObjectOfType<T>()) != null, 120), "no " + typeof(T).Name);
		return popup;
	}
}

/// <summary>Jobs 8-12, 28, 30, 35: playing a stage, items, pause, result, roulette, tutorial, starter reward.</summary>
public class PlayTests : Play
{
	[Fact]
	public void MissionPopupThenPairsRemovedTurnsAndMissionCount()
	{
		Begin();
		Popup<PopupMission>();
		Assert.True(Until(() => controller.isPlay, 60));
		Assert.Equal(MissionType.REMOVE_ALL, GameState.mission);
		Assert.Equal(8, controller.topUI.missionInfo.targetCount);

		Pair(64, 76);
		Assert.Null(engine.GetBlock(64));
		Assert.Null(engine.GetBlock(76));
		Assert.Equal(9, GameState.remainTurn);
		Assert.Equal(2, controller.topUI.missionInfo.collectedCount);
	}

	[Fact]
	public void ItemsHintAndPlusTurns()
	{
		StartToStage1();
		// Unattended, the hint shows a pair after 5 s.
		Wait(5.5f);
		Assert.True(GameState.toggleAutoHint);
		Assert.True(engine.noc >= 2);

		// A player at stage 12 with two hammers starts stage 4 (5 turns for 6 pairs).
		SimpleJSON.JSONClass hammers = new SimpleJSON.JSONClass(), two = new SimpleJSON.JSONClass();
		two.Add("count", "2");
		hammers.Add("11", two);
		Assert.True(Call(() => Server.Instance.lineItem_add(Done, hammers, false)));
		Assert.True(Call(() => Server.Instance.lineStage_info_set(Done, 12, 1, GameUserData.it.eventLastStage, false)));
		GameState.selectStage = 4;
		Retry();

		// At zero turns the plus-turn offer comes; bought for its cash price, it gives 3 more turns.
		Assert.True(Call(() => Server.Instance.lineUserAttr_cash(Done, 5)));
		long coin = GameUserData.it.GetCoin();
		Pair(52, 53); Pair(54, 55); Pair(64, 65); Pair(66, 67); Pair(76, 77);
		Assert.Contains(Popup<PopupPlusTurn>().GetComponentsInChildren<Text>(true), t => t.name == "txtPrice" && t.text == "5");
		Click("btnContinue");
		Assert.True(Until(() => controller.isPlay && GameState.remainTurn == 3 && PopupManager.it.displayedPopUpCount == 0));
		Assert.Equal(0, GameUserData.it.GetCash());
		Assert.Equal(coin, GameUserData.it.GetCoin());

		// The hammer breaks the last pair without a turn, and one hammer is used up on the server.
		Click("btnPangHammer");
		Popup<PopupGameSelectItem>();
		Click("btnUse");
		Assert.True(Until(() => controller.isPlay && GameState.activeItemType == ActiveItemType.PANGHAMMER && PopupManager.it.displayedPopUpCount == 0));
		Pair(78, 79);
		Assert.Null(engine.GetBlock(78));
		Assert.Null(engine.GetBlock(79));
		Assert.Equal(3, GameState.remainTurn);
		Assert.Equal(ResultType.CLEAR, GameState.result);
		Assert.True(Call(() => Server.Instance.lineItem(Done, false)));
		Assert.Equal("1", ServerModel.Instance.line_item_set["11"].count);
	}

	[Fact]
	public void PauseContinueRetryAndExitToTheMap()
	{
		StartToStage1();
		Click("btnPause");
		Popup<PopupPause>();
		Assert.False(controller.isPlay);
		Click("btnContinue");
		Assert.True(Until(() => controller.isPlay && PopupManager.it.displayedPopUpCount == 0));
		Pair(64, 76);
		Assert.Equal(9, GameState.remainTurn);

		// Retry goes back through the start popup (a heart) to a new board.
		long hearts = GameUserData.it.GetHeart();
		Retry();
		Assert.NotNull(engine.GetBlock(64));
		Assert.Equal(10, GameState.remainTurn);
		Assert.Equal(hearts - 1, GameUserData.it.GetHeart());

		Click("btnPause");
		Click("btnQuit");
		Click("btnOk");
		Assert.True(Until(() => Object.FindObjectOfType<MainMenuController>() != null, 60));
		Assert.Null(Object.FindObjectOfType<GameController>());
	}

	[Fact]
	public void ClearingStage1SavesScoreStarsCoinsAndOpensStage2()
	{
		StartToStage1();
		ClearStage1();
		int score = GameState.score;
		Assert.True(Until(() => GameUserData.it.lastStage == 2 && GameUserData.it.GetCoin() > 1000, 30));
		Assert.True(Call(() => Server.Instance.lineStage_all(Done, 1, 15, false)));
		Assert.Equal(score.ToString(), ServerModel.Instance.stage_set["1"].score);
		Assert.Equal("3", ServerModel.Instance.stage_set["1"].star_cnt);
		Assert.Equal("2", ServerModel.Instance.stage_info.current_stage);
	}

	[Fact]
	public void FailedStageShowsTheFailResultAndTheRecommendPopup()
	{
		StartToStage1();
		GameState.selectStage = 4;
		Retry();
		Pair(52, 53); Pair(54, 55); Pair(64, 65); Pair(66, 67); Pair(76, 77);
		Popup<PopupPlusTurn>();
		Click("btnExit");
		Popup<PopupGameResult>();
		Popup<PopupRecommend>();
		Click("btnClose");
		Click("btnRetry");
		Popup<PopupGameStart>();
		Assert.Equal(ResultType.EXIT, GameState.result);
		Assert.Equal(0, GameState.remainTurn);
		Assert.NotNull(engine.GetBlock(78));
	}

	[Fact]
	public void RouletteRewardIsAdded()
	{
		StartToStage1();
		ClearStage1();
		Popup<PopupDailyReward>();
		Assert.True(Until(() => GameUserData.it.GetCoin() > 1000, 30));	// the clear's coins are in
		long coin = GameUserData.it.GetCoin(), heart = GameUserData.it.GetHeart();
		Click("btnRullet");
		DailyRewardSelectItem reward = Object.FindObjectOfType<PopupDailyReward>().GetComponentInChildren<DailyRewardSelectItem>(true);
		switch (reward.reward_type)
		{
			case 2: Assert.True(Until(() => GameUserData.it.GetCoin() == coin + reward.reward_count)); break;
			case 5: Assert.True(Until(() => GameUserData.it.GetHeart() == heart + reward.reward_count)); break;
			default:
				Assert.True(Until(() => Object.FindObjectOfType<PopupDailyReward>().runRullet == false && Indicator.Instance.isShow));
				Assert.True(Call(() => Server.Instance.lineItem(Done, false)));
				Assert.Equal(reward.reward_count.ToString(), ServerModel.Instance.line_item_set[reward.reward_sub.ToString()].count);
				break;
		}
	}

	[Fact]
	public void TutorialOfStage2ThenClearAndRankUp()
	{
		StartToStage1();
		Assert.True(Call(() => Server.Instance.lineStage_friend_score(Done, 2)));	// as a tap on stage 2 of the map does
		StartTutorialStage(2, () => controller.isPlayingTutoStage);
		Assert.True(Until(() => engine.GetBlock(77).isTouchable));
		Assert.False(engine.GetBlock(78).isTouchable);
		Touch(77);
		Touch(78);
		Assert.True(Until(() => engine.GetBlock(77) == null && engine.GetBlock(78) == null));
		Assert.Equal(11, GameState.remainTurn);
		Wait(1f);
		Touch(0);
		Assert.True(Until(() => engine.GetBlock(76).isTouchable));
		Touch(76);
		Touch(79);
		Assert.True(Until(() => engine.GetBlock(76) == null && engine.GetBlock(79) == null));
		Wait(1f);
		Touch(0);
		Click("btnYes");	// understood: the stage is played
		Popup<PopupMission>();
		Assert.True(Until(() => !controller.isPlayingTutoStage && controller.isPlay && PopupManager.it.displayedPopUpCount == 0));
		Assert.DoesNotContain("77,78", engine.possibleBlocks);	// the hint offers only pairs on the board
		Pair(64, 65); Pair(66, 67); Pair(88, 89); Pair(90, 91);
		Popup<PopupGameResult>();
		Popup<PopupDailyReward>();	// three stars: the roulette first
		Click("btnExit");
		Popup<PopupRankUp>();	// past a friend's score
		Assert.True(Call(() => Server.Instance.lineStage_all(Done, 1, 15, false)));
		Assert.Equal(GameState.score.ToString(), ServerModel.Instance.stage_set["2"].score);
	}

	[Fact]
	public void EmojiTutorialStageRewardOpensTheMapTutorial()
	{
		StartToStage1();
		StartTutorialStage(5, () => controller.emojiTutorialStage);
		Click("btnYes");
		Popup<PopupMission>();
		Assert.True(Until(() => !controller.isPlayingTutoStage && controller.isPlay && PopupManager.it.displayedPopUpCount == 0));
		Pair(52, 53); Pair(54, 55); Pair(64, 65); Pair(66, 67); Pair(76, 77); Pair(78, 79); Pair(88, 89); Pair(90, 91);
		Popup<PopupGameResult>();
		// The first clear gives a gacha coupon and turns on the map's gacha tutorial.
		Assert.True(Until(() => PlayerPrefs.GetInt("TutorialKind") == 1));
		Assert.True(Call(() => Server.Instance.lineItem(Done, false)));
		Assert.Equal("1", ServerModel.Instance.line_item_set[EmojiManager.NORMAL_COUPON.ToString()].count);
	}

	[Fact]
	public void StarterRewardOnTheFirstClearOfStage3()
	{
		StartToStage1();
		Assert.True(Call(() => Server.Instance.lineStage_info_set(Done, 3, 1, GameUserData.it.eventLastStage, false)));
		GameState.selectStage = 3;
		Retry();
		long coin = GameUserData.it.GetCoin();
		Pair(53, 54); Pair(52, 55); Pair(65, 66); Pair(64, 67); Pair(77, 78); Pair(76, 79); Pair(89, 90); Pair(88, 91);
		Popup<PopupGameResult>();
		Click("btnOk");	// the starter reward's alert
		Assert.True(Until(() => GameUserData.it.GetCoin() >= coin + 300, 30));
	}

	private void ClearStage1()
	{
		Pair(64, 76); Pair(65, 77); Pair(66, 78); Pair(67, 79);
		Popup<PopupGameResult>();
	}

	/// <summary>From play, the stage is opened and started anew; its tutorial's first panel is tapped on.</summary>
	private void StartTutorialStage(int stage, System.Func<bool> tutorialStage)
	{
		Assert.True(Call(() => Server.Instance.lineStage_info_set(Done, stage, 1, GameUserData.it.eventLastStage, false)));
		GameState.selectStage = stage;
		Click("btnPause");
		Click("btnRetry");
		Click("btnOk");
		Click("btnStart");
		Assert.True(Until(() => controller != null && tutorialStage() && controller.tutorial.gameObject.activeSelf, 60));
		Assert.True(Until(() => controller.isPlay && PopupManager.it.displayedPopUpCount == 0));
		Wait(1f);
		Touch(0);	// a tap on the screen goes on
	}

	/// <summary>Pause, retry, confirm, and the start popup's start: a new game of the selected stage.</summary>
	private void Retry()
	{
		Click("btnPause");
		Click("btnRetry");
		Click("btnOk");
		Click("btnStart");
		Popup<PopupMission>();
		Assert.True(Until(() => controller.isPlay && PopupManager.it.displayedPopUpCount == 0));
	}
}
