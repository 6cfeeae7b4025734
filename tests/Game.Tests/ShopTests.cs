using System.Linq;
using SimpleJSON;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

/// <summary>The shops, emoji, part-time jobs and options, from the start to the map and through their buttons.</summary>
public class ShopTests : Game
{
	/// <summary>From the start to the map: a user whose stages 1 and 2 are cleared starts again and GameApp opens TreeMap.</summary>
	private void ToMap(long cash = 0)
	{
		InitUser();
		Assert.True(Call(() => Server.Instance.lineStage_attr_set(Done, 1, 3000, 1, 2)));
		Assert.True(Call(() => Server.Instance.lineStage_attr_set(Done, 2, 3000, 1, 2)));
		Assert.True(Call(() => Server.Instance.lineStage_info_set(Done, 3, 1, 100001)));
		if (cash > 0) Assert.True(Call(() => Server.Instance.lineUserAttr_cash(Done, cash)));
		Scenes.Register();
		Player.LoadScene("GameApp");	// signed in already, the title goes on by itself
		Assert.True(Until(() => WorldPause.Instance != null && ResourceTopUI.Instance != null, 60));
	}

	private static readonly System.Reflection.FieldInfo Calls = typeof(UnityEngine.Events.UnityEventBase).GetField("m_Calls", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

	/// <summary>Waits for a live button so named that takes clicks and clicks it.</summary>
	private static void Click(string path)
	{
		Button button = null;
		Assert.True(Until(() => (button = Player.AllObjects.Where(g => g.activeInHierarchy && Named(g, path)).SelectMany(g => g.GetComponents<Button>())
			.FirstOrDefault(b => b.enabled && b.IsInteractable() && ((System.Collections.IList)Calls.GetValue(b.onClick)).Count > 0)) != null, 30), "no button " + path);
		button.onClick.Invoke();
	}

	/// <summary>A touch on the object so named, as the host's tap sends it.</summary>
	private static void Tap(string name)
	{
		GameObject go = null;
		Assert.True(Until(() => (go = Player.AllObjects.FirstOrDefault(g => g.activeInHierarchy && Named(g, name))) != null));
		PointerEventData data = new PointerEventData(EventSystem.current) { position = go.transform.position, pointerPress = go, eligibleForClick = true, clickCount = 1 };
		foreach (IPointerDownHandler h in go.GetComponents<MonoBehaviour>().OfType<IPointerDownHandler>()) h.OnPointerDown(data);
		Player.Step();
		foreach (IPointerUpHandler h in go.GetComponents<MonoBehaviour>().OfType<IPointerUpHandler>()) h.OnPointerUp(data);
		foreach (IPointerClickHandler h in go.GetComponents<MonoBehaviour>().OfType<IPointerClickHandler>()) h.OnPointerClick(data);
	}

	private static string ItemCount(int id)
	{
		return ServerModel.Instance.line_item_set.ContainsKey(id.ToString()) ? ServerModel.Instance.line_item_set[id.ToString()].count : "0";
	}

	/// <summary>Whether an alert popup with this message comes up.</summary>
	private static bool Alerted(string message)
	{
		return Until(() => Object.FindObjectsOfType<PopupAlert>().Any(a => a.GetComponentsInChildren<Text>(true).First(t => t.name == "txtMsg").text == message));
	}

	private static float s_NextClose;

	/// <summary>Presses the front popup's close or OK button (once a second: a popup takes a moment to open or to show its next page).</summary>
	private static void CloseFront()
	{
		BasePopup front = PopupManager.it.frontPopUp;
		if (front == null || Time.unscaledTime < s_NextClose) return;
		Button close = front.GetComponentsInChildren<Button>()
			.FirstOrDefault(b => (b.name == "btnOk" || b.name == "btnClose" || b.name == "btnQuit") && b.enabled && ((System.Collections.IList)Calls.GetValue(b.onClick)).Count > 0);
		if (close != null) { s_NextClose = Time.unscaledTime + 1f; close.onClick.Invoke(); }
	}

	/// <summary>Closes the login-time popups (notices, attendance, offers) one by one until the map takes input.</summary>
	private static void CloseEventPopups()
	{
		Assert.True(Until(() => { if (GameState.loadComplete) return true; CloseFront(); return false; }, 60));
	}

	[Fact]
	public void TopBarShowsCashCoinsAndHeartsEachItsOwn()
	{
		ToMap(cash: 7);
		ResourceTopUI top = ResourceTopUI.Instance;
		// The texts each item shows (full hearts show their count on the timer's side).
		System.Func<ResourceItem, string> shown = item => string.Join(",", item.GetComponentsInChildren<Text>().Select(t => t.text).Where(t => t != ""));
		Assert.True(Until(() => shown(top.peri) == "7" && shown(top.coin) == GameUserData.it.GetCoin().ToString() && shown(top.heart) == GameUserData.it.GetHeart().ToString()));
	}

	[Fact]
	public void HeartShopSellsHeartsForCashAndTellsOfAShortage()
	{
		ToMap(cash: 7);
		long hearts = GameUserData.it.GetHeart();
		Click("Heart/btnShop");
		Click("PopupHeartShop/btnExchange");
		Click("PopupAlert/btnOk");
		Assert.True(Until(() => GameUserData.it.GetCash() == 2));
		Assert.Equal(hearts + 5, GameUserData.it.GetHeart());

		Click("PopupHeartShop/btnExchange");
		Assert.True(Alerted(ELocale.DESC_SHORT_GOODS.ToString().Locale(ELocale.NAME_CASH.ToString().Locale()).ConvertPostPosition()));
	}

	[Fact]
	public void CashShopPaysOnlyWhatTheStorePaid()
	{
		ToMap();
		Click("Peri/btnShop");
		Click("hit01Item/btnBuy");	// 30 + 2 cash for 360 yen
		Click("PopupAlert/btnOk");
		Assert.True(Alerted(ELocale.MSG_UNABLE_TO_BUY.ToString().Locale()));
		Assert.Equal(0, GameUserData.it.GetCash());
		Click("PopupAlert/btnOk");

		Trident.BillingService.TestPurchasesPay = true;
		try
		{
			Click("hit01Item/btnBuy");
			Click("PopupAlert/btnOk");
			Assert.True(Until(() => GameUserData.it.GetCash() == 32));
		}
		finally { Trident.BillingService.TestPurchasesPay = false; }

		// The options' purchase info tells the 30 cash paid for from the 2 of its bonus.
		Click("PopupCashShop/btnClose");
		CloseEventPopups();
		Click("btnPause");
		Click("PopupOption/btnResource");
		PurchaseInfoCell cash = null;
		Assert.True(Until(() => (cash = Object.FindObjectsOfType<PurchaseInfoCell>().FirstOrDefault(c => c.txtItemLabel.text == ELocale.NAME_CASH.ToString().Locale())) != null));
		Assert.Equal("30", cash.txtPayCount.text);
		Assert.Equal("2", cash.txtFreeCount.text);
	}

	[Fact]
	public void PackageBoughtWithCoinsAddsItsItems()
	{
		ToMap();
		CloseEventPopups();
		long coins = GameUserData.it.GetCoin(), hearts = GameUserData.it.GetHeart();
		Click("event_heart25_package/btnButton");	// the floating heart package icon: 25 hearts and 2 hammers for 800 coins
		Click("PopupPackage/btnBuy");
		Click("PopupAlert/btnOk");
		Assert.True(Until(() => GameUserData.it.GetCoin() == coins - 800));
		Assert.Equal(hearts + 25, GameUserData.it.GetHeart());
		Assert.Equal("2", ServerModel.Instance.line_item_set["11"].count);
	}

	[Fact]
	public void SpecialPackageOfferedAtLoginIsGivenWhenTheStorePays()
	{
		ToMap();
		Assert.True(Until(() => { if (PopupManager.it.frontPopUp is PopupPackage) return true; CloseFront(); return false; }, 60));	// the login-time offer to a user at stage 3
		Trident.BillingService.TestPurchasesPay = true;
		try
		{
			Click("PopupPackage/btnPayment");	// 3 hammers, 3 changes and 500 coins for 480 yen
			Click("PopupAlert/btnOk");
			Assert.True(Until(() => ItemCount(11) == "3"));
			Assert.Equal("3", ItemCount(12));
		}
		finally { Trident.BillingService.TestPurchasesPay = false; }
	}

	[Fact]
	public void EmojiIsChosenForPlayWithItsInfoAndSkill()
	{
		ToMap();
		AddItem(5002, 1);
		CloseEventPopups();
		Click("btnEmoji");
		Click("PopupEmoji/icon1/button");	// 5002, the second character by id
		Assert.Equal(5002, EmojiManager.it.selectEmoji.id);
		Assert.Single(Object.FindObjectsOfType<EmojiItem>(), e => e.name.StartsWith("icon") && e.equip.activeSelf);	// of the cards, only the chosen one is marked
		Click("PopupEmoji/btnInfo");
		Assert.True(Until(() => Object.FindObjectOfType<PopupCharacterInfo>() != null));
		Click("PopupCharacterInfo/btnExit");
		Click("PopupEmoji/btnSkill");
		Assert.True(Until(() => Object.FindObjectOfType<PopupSkillInfo>() != null));
		Assert.Contains(Object.FindObjectOfType<PopupSkillInfo>().GetComponentsInChildren<Text>(), t => t.text.StartsWith(EmojiManager.it.selectEmoji.basic_skill_data.skill_name));
		Click("PopupSkillInfo/btnExit");
		Click("PopupEmoji/btnExit");
		Assert.True(Until(() => ServerModel.Instance.line_user_flag.key == "SelectEmojiID"));
		Assert.Equal("5002:0", ServerModel.Instance.line_user_flag.value);
	}

	[Fact]
	public void SavedEmojiIsChosenAgainAtTheNextStart()
	{
		InitUser();
		AddItem(5002, 1);
		Assert.True(Call(() => Server.Instance.lineUserflag_update(Done, "SelectEmojiID", "5002:0")));	// chosen in an earlier run
		ToMap();
		CloseEventPopups();
		Click("btnEmoji");
		Assert.Equal(5002, EmojiManager.it.selectEmoji.id);
		Click("PopupEmoji/btnExit");
		Assert.True(Until(() => Object.FindObjectOfType<PopupEmoji>() == null));
		Assert.Equal("5002:0", ServerModel.Instance.line_user_flag.value);
	}

	[Fact]
	public void GachaDrawPaidWithCoinsGivesAnEmoji()
	{
		ToMap();
		CloseEventPopups();
		long coins = GameUserData.it.GetCoin();
		Click("btnGacha");
		Click("PopupEmojiGacha/item_1/btnBuy");	// the normal draw: 300 coins, bronze 70 silver 25 gold 5
		Click("PopupAlert/btnOk");
		Assert.True(Until(() => Object.FindObjectOfType<PopupEmojiGachaResult>() != null));
		Assert.Equal(coins - 300, GameUserData.it.GetCoin());
		Assert.Equal(1, EmojiManager.it.emojiList.Where(e => e.grade >= 1).Sum(e => e.haveCount));
	}

	[Fact]
	public void GachaListShowsTheCharactersOfEachDraw()
	{
		ToMap();
		CloseEventPopups();
		Click("btnGacha");
		Click("PopupEmojiGacha/btnList");
		Assert.True(Until(() => Object.FindObjectOfType<PopupEmojiList>() != null));
		// The normal draw gives bronze to gold, the premium one silver and gold.
		EmojiData gold = EmojiManager.it.GetEmoji(5004);
		string[] texts = Object.FindObjectOfType<PopupEmojiList>().GetComponentsInChildren<EmojiGachaEggItem>().Select(i => i.name + " " + i.GetComponent<Text>().text).ToArray();
		Assert.Contains("Normal_gold_0 " + gold.name + " " + gold.name_animal, texts);
		Assert.Contains("Special_gold_0 " + gold.name + " " + gold.name_animal, texts);
		Assert.Contains(texts, t => t.StartsWith("Normal_bronze_"));
		Assert.DoesNotContain(texts, t => t.StartsWith("Special_bronze_"));
	}

	[Fact]
	public void UpgradeUsesMaterialsAndCoinsAndRaisesTheLevel()
	{
		ToMap();
		AddItem(5002, 1);
		AddItem(2001, 2);
		CloseEventPopups();
		long coins = GameUserData.it.GetCoin();
		Click("btnEmoji");
		Click("PopupEmoji/icon1/button");
		Click("PopupEmoji/infoObject/button");	// the chosen character's panel opens its power-up
		Click("PopupEmojiUpGrade/btnMaterial");	// the materials' list
		Assert.True(Until(() => Object.FindObjectOfType<PopupMaterialInfo>() != null));
		Assert.Equal(10, Object.FindObjectOfType<PopupMaterialInfo>().GetComponentsInChildren<EmojiMaterialItem>().Count(m => m.name.StartsWith("item_")));	// a row a material
		Click("PopupMaterialInfo/btnExit");
		Click("PopupEmojiUpGrade/btnUpGrade");	// 2 of material 2001 and 100 coins
		Click("PopupAlert/btnOk");
		Assert.True(Until(() => Object.FindObjectOfType<PopupEmojiUpGradeResult>() != null));
		Assert.Equal("1", ServerModel.Instance.line_item_set["5002"].data);
		Assert.Equal("0", ItemCount(2001));
		Assert.Equal(coins - 100, GameUserData.it.GetCoin());
	}

	[Fact]
	public void MixFromTheCharacterScreenShowsItsResult()
	{
		ToMap();
		AddItem(5001, 1);
		AddItem(5002, 1);
		CloseEventPopups();
		long coins = GameUserData.it.GetCoin();
		Click("btnEmoji");
		Click("PopupEmoji/btnMix");
		Click("PopupEmojiMix/btnMixInfo");	// the mix rates
		Assert.True(Until(() => Object.FindObjectOfType<PopupCombineInfo>() != null));
		Assert.Contains("100%", Object.FindObjectOfType<PopupCombineInfo>().GetComponentsInChildren<Text>().Select(t => t.text));
		Click("PopupCombineInfo/btnExit");
		Click("PopupEmojiMix/icon0/button");
		Click("PopupEmojiMix/icon1/button");
		Click("PopupEmojiMix/btnMix");
		Click("PopupAlert/btnOk");
		Assert.True(Until(() => Object.FindObjectOfType<PopupEmojiMixResult>() != null));
		Assert.Equal("0", ItemCount(5001));
		Assert.Equal("0", ItemCount(5002));
		Assert.Equal("1", ItemCount(5003));
		Assert.Equal(coins - 300, GameUserData.it.GetCoin());
		Assert.Contains(EmojiManager.it.GetEmoji(5003).name, Object.FindObjectOfType<PopupEmojiMixResult>().GetComponentsInChildren<Text>().Select(t => t.text));
	}

	[Fact]
	public void PartTimeJobDoneGivesItsReward()
	{
		ToMap();
		CloseEventPopups();
		PartTimeManager.it.OnPartTime();	// the map hides its part-time icon: the job is taken as the icon's click would
		Click("PopupPartTime/btnStart");	// the job: use a heart (start a stage) within its play time
		Assert.Equal(PartTimeManager.ParttimeState.Play, PartTimeManager.it.state);
		Click("PopupPartTime/btnExit");
		float next = 0f;	// the map takes a stage tap once its character stands still
		Assert.True(Until(() =>
		{
			if (Time.unscaledTime > next) { next = Time.unscaledTime + 1f; Tap("stage_2"); }
			return Object.FindObjectOfType<PopupGameStart>() != null;
		}, 30));
		Click("PopupGameStart/btnStart");
		Assert.True(Until(() => PartTimeManager.it.state == PartTimeManager.ParttimeState.Sucess));
		Assert.True(Until(() => Object.FindObjectOfType<GameController>() != null, 60));
		Player.LoadScene("TreeMap");	// back to the map, as giving the stage up does
		Assert.True(Until(() => WorldPause.Instance != null, 60));
		CloseEventPopups();
		long coins = GameUserData.it.GetCoin();
		PartTimeManager.it.OnPartTime();
		Click("PopupPartTime/btnComplete");
		Assert.True(Until(() => GameUserData.it.GetCoin() == coins + 100));
	}

	[Fact]
	public void OptionsKeepSoundAndEffectsAndBlockMessages()
	{
		ToMap();
		CloseEventPopups();
		Click("btnPause");
		Tap("PopupOption/btnSound");
		Tap("PopupOption/btnEffect");
		Assert.Equal(1, PlayerPrefs.GetInt("MuteBGM"));
		Assert.Equal(1, PlayerPrefs.GetInt("MuteSFX"));
		Tap("PopupOption/btnMessage");
		Click("PopupAlert/btnOk");
		Assert.True(Until(() => ServerModel.Instance.user_data.msg_blocked == "1"));
		Tap("PopupOption/btnPush");
		Assert.False(AlertManager.Instance.pushEnabled);
		Click("PopupOption/btnHowto");
		Assert.True(Until(() => Object.FindObjectOfType<PopupHowToPlay>() != null));
		Click("PopupHowToPlay/btnClose");
		Click("PopupOption/btnResource");
		Assert.True(Until(() => Object.FindObjectsOfType<PurchaseInfoCell>().Any(c => c.txtItemLabel.text == ELocale.NAME_COIN.ToString().Locale())));
		Click("PopupPurchaseInfo/btnExit");
		Click("PopupOption/btnLanguage");
		Click("btnJa/target");
		Click("PopupAlert/btnOk");	// the Japanese locale file is loaded and the map loads again
		Assert.True(Until(() => PopupLanguage.GetUserLanguage() == "ja" && WorldPause.Instance != null, 30));
	}

	[Fact]
	public void PushOffIsKeptForItsUserAtTheNextStart()
	{
		ToMap();
		CloseEventPopups();
		Click("btnPause");
		Tap("PopupOption/btnPush");
		string mine = System.Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
		Assert.True(PushShownAtTheNextStart(NewDir()));	// another device and user: on
		Assert.False(PushShownAtTheNextStart(mine));	// this user: off, as set
	}

	/// <summary>The program started again with that data folder: the option's push toggle.</summary>
	private bool PushShownAtTheNextStart(string data)
	{
		System.Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", data);
		NewProgram();
		ServerModel.Instance.Dispose();
		ToMap();
		CloseEventPopups();
		Click("btnPause");
		Toggle push = null;
		Assert.True(Until(() => (push = Object.FindObjectsOfType<Toggle>().FirstOrDefault(t => Named(t.gameObject, "PopupOption/btnPush"))) != null));
		return push.isOn;
	}
}
