using UnityEngine.StandIn;
using Xunit;

/// <summary>The emoji characters, from the bundled statics (src/Resources/Statics) and the user's items.</summary>
public class EmojiTests : Game
{
	public EmojiTests()
	{
		Statics.Instance.LoadLocalStatics();
		InitUser();
	}

	[Fact]
	public void GachaDrawFollowsTheRates()
	{
		ServerStatic.GachaReward silverOnly = new ServerStatic.GachaReward { product_id = (int)EmojiManager.ProductID.NORMAL, sliver_rate = 100 };
		ServerStatic.GachaReward goldOrBronze = new ServerStatic.GachaReward { product_id = (int)EmojiManager.ProductID.NORMAL, bronze_rate = 50, gold_rate = 50 };
		for (int i = 0; i < 20; i++)
		{
			Assert.Equal(2, EmojiManager.it.GetGachaResultID(EmojiManager.Grade.BRONZE, EmojiManager.Grade.GOLD, silverOnly).grade);
			Assert.Equal(3, EmojiManager.it.GetGachaResultID(EmojiManager.Grade.SILVER, EmojiManager.Grade.GOLD, goldOrBronze).grade);
		}
	}

	[Fact]
	public void SelectedEmojisSkillActsInPlay()
	{
		AddItem(5002, 1);
		EmojiManager.it.CreateEmojiList();
		EmojiManager.it.selectEmoji = EmojiManager.it.GetEmoji(5002);	// Hammer once 12 blocks are cleared
		GameState.selectStage = EmojiManager.CAN_USE_STAGE_MIN + 3;	// a stage with emoji, no tutorial and a full board
		DataManager.it.SyncStatics();	// what the start does before any stage
		bool loaded = false;
		GameEffectManager.it.LoadResouces(delegate { loaded = true; });
		Assert.True(Until(() => loaded));
		Scenes.Register();
		Player.LoadScene("Game");
		Assert.True(Until(() => UnityEngine.Object.FindObjectOfType<PopupMission>() != null));
		GameController gc = GameController.Instance;
		Assert.True(Until(() => gc.isPlay));

		// The gauge counts cleared blocks; the engine checks the skill after each clear, a tap on the character uses it.
		GameState.getEmojiBlockCount = 11;
		EmojiManager.it.CheckSkill(gc, EmojiManager.Position.All, EmojiManager.State.GamePlay);
		gc.character.selectEmojiCharacter();
		Assert.Equal(ActiveItemType.IDLE, GameState.activeItemType);
		GameState.getEmojiBlockCount = 12;
		EmojiManager.it.CheckSkill(gc, EmojiManager.Position.All, EmojiManager.State.GamePlay);
		gc.character.selectEmojiCharacter();
		Assert.Equal(ActiveItemType.EMOJI_PANGHAMMER, GameState.activeItemType);
		Assert.Equal(0, GameState.getEmojiBlockCount);
	}
}
