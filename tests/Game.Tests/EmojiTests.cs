using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SimpleJSON;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

/// <summary>Issue 7: the emoji characters, from the bundled statics (src/Resources/Statics) and the user's items.</summary>
public class EmojiTests : Game
{
	public EmojiTests()
	{
		Statics.Instance.LoadLocalStatics();
		InitUser();
	}

	private static Image[] Images(int count)
	{
		return Enumerable.Range(0, count).Select(i => new GameObject().AddComponent<Image>()).ToArray();
	}

	[Fact]
	public void ListFollowsTheUsersItems()
	{
		EmojiManager.it.CreateEmojiList();
		Assert.Equal(0, EmojiManager.it.GetEmoji(5002).haveCount);

		AddItem(5002, 2, 3);
		EmojiManager.it.CreateEmojiList(true);
		EmojiData emoji = EmojiManager.it.GetEmoji(5002);
		Assert.Equal(2, emoji.haveCount);
		Assert.Equal(3, emoji.level);
		Assert.Equal(EmojiManager.SkillIndex.Hammer, emoji.basic_skill_data.skillIndex);
		Assert.Equal(9, emoji.basic_skill_data.ruleValue[3]);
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
		GameState.selectStage = EmojiManager.CAN_USE_STAGE_MIN + 1;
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

	[Fact]
	public void MixUsesItsMaterialsAndGivesTheResult()
	{
		AddItem(5001, 1);
		AddItem(5002, 1);
		// What the popup's prefab holds and a blank placeholder lacks: the slots' places, the slot and the card's images.
		PopupEmojiMix prefab = Resources.Load<GameObject>("Common_Asset/Prefab/Popup/PopupEmojiMix").GetComponent<PopupEmojiMix>();
		prefab.emojiMixInfo.positions = new[] { new GameObject(), new GameObject() };
		prefab.emojiMixInfo.itemObject = Resources.Load<GameObject>("EmojiMixItem");
		prefab.emojiMixInfo.itemObject.GetComponent<EmojiMixItem>().grades = Images(3);
		EmojiItem card = (EmojiItem)typeof(PopupEmojiMix).GetField("emojiItemObject", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(prefab);
		card.bgs = Images(4);
		card.grades = Images(3);
		card.gauges = Images(5);
		ResourceTopUI.Instance = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("ResourceTopUI")).GetComponent<ResourceTopUI>();	// the map's top bar

		PopupEmojiMix mix = (PopupEmojiMix)PopupManager.it.Show(typeof(PopupEmojiMix), null, null, PopupType.BasicPopup);
		foreach (EmojiItem item in mix.emojiItemList) item.OnSelect();
		mix.btnMix.onClick.Invoke();
		ClickAlertOk();	// the price confirmation
		Assert.True(Until(() => UnityEngine.Object.FindObjectOfType<PopupEmojiMixResult>() != null));
		Assert.Equal("0", ServerModel.Instance.line_item_set["5001"].count);
		Assert.Equal("0", ServerModel.Instance.line_item_set["5002"].count);
		Assert.Equal("1", ServerModel.Instance.line_item_set["5003"].count);
		Assert.Equal(700, ServerModel.Instance.line_user_attr.GetCoin());
	}
}
