/*
 * Handles the world screen's main buttons and a column of floating icons. init stores the
 * MainMenuController, sets Instance and localizes labels. Awake sets button visibility, wires
 * listeners, subscribes to message_stat events until OnDestroy, requests message stats and checks
 * the client version. Icons stack down specialPKGItemContainer in 130-unit steps: special packages
 * first, then the starter reward, then event icons. The pause, message, gacha and emoji handlers
 * do nothing before loading completes or while the current tree map's pinkyMove is set, picking
 * the event or main tree map by GameState.isEventStage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AldeLia;

public class WorldPause : UIBehaviour {
	public bool availableButton = true;
	/// <summary>
	/// Vertical step between stacked icons; each slot sits 130 units below the previous one.
	/// </summary>
	private const int PADDER_Y = -130;

	public Button btnPause;

	public Button btnMailBox;

	public Button btnPartTime;

	public Button btnPackage;

	public Button btnEmoji;

	public Button btnSocial;

	public Button btnEvent;

	public Button btnGacha;

	public GameObject specialPKGItem;

	public GameObject specialPKGItemContainer;

	public GameObject starterRewardItem;

	public GameObject eventItem;

	public Image imgPauseNew;

	public Image imgMailNew;

	public Text txtPartTime;

	public Text txtEventRemainTime;

	public Text txtPause;

	public Text txtMailBox;

	public Text txtSocial;

	public Text txtEmoji;

	public Text txtGacha;
	
	private MainMenuController mainMenuController;

	private List<SpecialPKGItem> _specialPKGItemList;

	[SerializeField]
	private EventTreeMapManager eventTreeMapManager;

	private GameObject _starterRewardIcon;

	private List<GameObject> _eventIcons;

	private bool _isPaused;

	public static WorldPause Instance { get; private set; }

	/// <summary>
	/// The caller's index picks the slot: index 2 puts the item 260 below the prefab's local y.
	/// Adding to the list raises the count that places the starter and event icons.
	/// </summary>
	public void CreateSpecialPKGItemAt(int index, ServerStatic.Payment inPayment) {
		GameObject go = Instantiate(this.specialPKGItem);
		go.transform.SetParent(this.specialPKGItemContainer.transform, false);
		go.transform.localPosition = new Vector2(go.transform.localPosition.x, go.transform.localPosition.y + PADDER_Y * index);
		SpecialPKGItem item = go.GetComponent(typeof(SpecialPKGItem)) as SpecialPKGItem;
		if (this._specialPKGItemList == null) {
			this._specialPKGItemList = new List<SpecialPKGItem>();
		}
		this._specialPKGItemList.Add(item);
		item.SetItem(inPayment);
	}

	/// <summary>
	/// Replaces any existing starter icon and puts it in the slot right after the special packages;
	/// with two of them it goes 260 units down.
	/// </summary>
	public void ShowStarterRewardIcon() {
		if (this._starterRewardIcon != null) {
			Destroy(this._starterRewardIcon);
		}
		this._starterRewardIcon = Instantiate(this.starterRewardItem);
		this._starterRewardIcon.transform.SetParent(this.specialPKGItemContainer.transform, false);
		this._starterRewardIcon.transform.localPosition = new Vector2(this._starterRewardIcon.transform.localPosition.x, this._starterRewardIcon.transform.localPosition.y + PADDER_Y * this.GetShowingSpecialPKGCount());
	}

	/// <summary>
	/// Only events whose name contains "event_heart" get an icon. num counts the icons placed in
	/// this call so each takes the next slot. Icons accumulate in _eventIcons across calls until
	/// ResetEventIcon clears the list.
	/// </summary>
	public void ShowEventIcons(List<ServerStatic.LineGameEvent> eventList) {
		if (this._eventIcons == null) {
			this._eventIcons = new List<GameObject>();
		}
		int num = 0;
		ServerStatic.LineGameEvent item = null;
		for (int i = 0; i < eventList.Count; i++) {
			item = eventList[i];
			if (item.name.Contains("event_heart")) {
				GameObject go = Instantiate(this.eventItem);
				go.name = item.name;
				go.transform.SetParent(this.specialPKGItemContainer.transform, false);
				// Slot is special count, plus one if a starter icon exists, plus num. With two
				// special items, a starter icon and num 2, the slot is 5, an offset of -650.
				go.transform.localPosition = new Vector2(go.transform.localPosition.x, go.transform.localPosition.y + PADDER_Y * (this.GetShowingSpecialPKGCount() + ((!(this._starterRewardIcon != null)) ? 0 : 1) + num));
				go.GetComponent<EventIcon>().Initialze(item, "sp");
				this._eventIcons.Add(go);
				num++;
			}
		}
	}

	public int GetShowingSpecialPKGCount() {
		return (this._specialPKGItemList != null) ? this._specialPKGItemList.Count : 0;
	}

	/// <summary>
	/// Clears all three icon groups so they can be rebuilt from slot 0.
	/// </summary>
	public void ResetFloatingIcons() {
		this.ResetSPPKGIcon();
		this.ResetStarterIcon();
		this.ResetEventIcon();
	}

	private void ResetEventIcon() {
		if (this._eventIcons != null) {
			for (int i = 0; i < this._eventIcons.Count; i++) {
				// Entries already destroyed elsewhere compare equal to null under Unity's equality
				// and are skipped.
				if (this._eventIcons[i] != null) {
					Destroy(this._eventIcons[i]);
				}
			}
			this._eventIcons.Clear();
		}
	}

	private void ResetStarterIcon() {
		if (this._starterRewardIcon != null) {
			Destroy(this._starterRewardIcon);
		}
		// Nulling the field makes the event-icon placement count the starter slot as empty.
		this._starterRewardIcon = null;
	}

	private void ResetSPPKGIcon() {
		if (this._specialPKGItemList != null) {
			for (int i = 0; i < this._specialPKGItemList.Count; i++) {
				if (this._specialPKGItemList[i] != null) {
					Destroy(this._specialPKGItemList[i].gameObject);
				}
			}
			this._specialPKGItemList.Clear();
		}
	}

	/// <summary>
	/// Instance and mainMenuController stay unset until this runs, and the main-stage handlers read
	/// mainMenuController.treeMapManager.
	/// </summary>
	public void init(MainMenuController ctrlr) {
		mainMenuController = ctrlr;
		WorldPause.Instance = this;

		Localize();
	}

	public void Localize() {
		txtPause.text = ELocale.TTL_OPTION.ToString().Locale();
		txtMailBox.text = ELocale.TTL_MESSAGE.ToString().Locale();
		txtSocial.text = ELocale.TTL_SOCIAL.ToString().Locale();
		txtEmoji.text = ELocale.TTL_CHARACTER_STORAGE.ToString().Locale();
		txtGacha.text = ELocale.BTN_GACHA.ToString().Locale();
	}

	protected override void Awake() {
		base.Awake();
		// Paired with the removal in OnDestroy so the handler does not outlive this object.
		ServerModel.Instance.AddEventListener("message_stat", this.CheckMessageCount);
		this.btnPackage.gameObject.SetActive(false);
		this.imgPauseNew.gameObject.SetActive(false);
		this.imgMailNew.gameObject.SetActive(false);
		this.btnPartTime.gameObject.SetActive(false);
		this.btnEmoji.gameObject.SetActive(true);
		this.btnPause.onClick.AddListener(this.OnSelectPause);
		this.btnMailBox.onClick.AddListener(this.OnMessage);
		this.btnPackage.onClick.AddListener(this.OnPackage);
		this.btnSocial.onClick.AddListener(delegate
		{
			if (!GameState.isEventStage) {
				PopupSocial.gogoSOC(this.mainMenuController.treeMapManager, null);
			} else {
				PopupSocial.gogoSOC(null, this.eventTreeMapManager);
			}
		});
		this.btnGacha.onClick.AddListener(this.OnGacha);
		this.CheckNew();
		// Requests message stats; the mail badge is updated by CheckMessageCount when a
		// message_stat event arrives.
		this.OnCheckMessage(null);
		// The emoji button is rewired only on an event stage. Earlier listeners are removed first,
		// so the handler is attached once.
		if (!GameState.isEventStage) {
			return;
		}
		EmojiManager.it.btnEmojiEvent = this.btnEmoji;
		EmojiManager.it.btnEmojiEvent.gameObject.SetActive(true);
		EmojiManager.it.btnEmojiEvent.onClick.RemoveAllListeners();
		EmojiManager.it.btnEmojiEvent.onClick.AddListener(delegate
		{
			if (GameState.loadComplete) {
				if (GameState.isEventStage) {
					// On an event stage a missing eventTreeMapManager does not block the emoji;
					// only an active pinkyMove does.
					if (this.eventTreeMapManager == null || !this.eventTreeMapManager.pinkyMove) {
						EmojiManager.it.OnEmoji();
					}
				} else if (this.mainMenuController.treeMapManager == null || !this.mainMenuController.treeMapManager.pinkyMove) {
					EmojiManager.it.OnEmoji();
				}
			}
		});
		// A stored originEmoji with a positive id is restored as the selection and then reset.
		// Otherwise a selected emoji with no count left is cleared.
		if (EmojiManager.it.originEmoji.id > 0) {
			EmojiManager.it.selectEmoji = EmojiManager.it.originEmoji;
			EmojiManager.it.originEmoji = new EmojiData();
		} else if (EmojiManager.it.selectEmoji.id > 0 && EmojiManager.it.selectEmoji.haveCount <= 0) {
			EmojiManager.it.selectEmoji = new EmojiData();
		}
	}

	private void OnCheckMessage(Hashtable data = null) {
		Server.Instance.lineMessage_stat(null, false);
	}

	private void OnDestroy() {
		ServerModel.Instance.RemoveEventListener("message_stat", this.CheckMessageCount);
	}

	private void CheckMessageCount(object sender, EventParameters args) {
		int num = 0;
		// The badge shows only when unread_cnt parses as an integer above zero. A missing stat, a
		// non-numeric value or "0" all hide it.
		if (ServerModel.Instance.message_stat != null && int.TryParse(ServerModel.Instance.message_stat.unread_cnt, out num) && num > 0) {
			this.imgMailNew.gameObject.SetActive(true);
		} else {
			this.imgMailNew.gameObject.SetActive(false);
		}
	}

	private void CheckNew() {
		string marketVersion = string.Empty;
		string clientVersion = Config.CLIENT_VERSION.ToString();
		// The last matching key sets marketVersion; with no "aos_market_version" entry the badge
		// keeps the hidden state set in Awake.
		foreach (string key in Statics.Instance.systems.Keys) {
			switch (key) {
			case "aos_market_version":
				marketVersion = Statics.Instance.systems[key].value.ToString();
				break;
			}
		}
		if (marketVersion != string.Empty && clientVersion != string.Empty) {
			// The new badge appears when CompareVersionLessThan reports the client version below
			// the market version.
			if (SYTARACommon.CompareVersionLessThan(clientVersion, marketVersion)) {
				this.imgPauseNew.gameObject.SetActive(true);
			} else {
				this.imgPauseNew.gameObject.SetActive(false);
			}
		}
	}

	public void OnSelectPause() {
		if (GameState.loadComplete) {
			if (!GameState.isEventStage) {
				if (this.mainMenuController.treeMapManager.pinkyMove) {
					return;
				}
			} else if (this.eventTreeMapManager != null && this.eventTreeMapManager.pinkyMove) {
				return;
			}
			PopupManager.it.Show(typeof(PopupOption), delegate(Hashtable hash)
			{
				// On close, BGM resumes unless the MuteBGM pref is nonzero. GetInt returns 0 for a
				// missing key, so by default the BGM resumes.
				if (PlayerPrefs.GetInt("MuteBGM") == 0) {
					SoundManager.it.ResumeBGM();
				}
			}, null, PopupType.BasicPopup);
		}
	}

	private void OnOption() {
		SYTARADebug.Log("OnOption Button Touch!!!");
		PopupManager.it.Show(typeof(PopupOption));
	}

	private void OnGameCenter() {
		SYTARADebug.Log("OnGameCenter Button Touch!!!");
		PopupManager.it.Alert("게임센터 작업중..");
	}

	private void OnMessage() {
		if (!GameState.loadComplete) {
			return;
		}
		if (!GameState.isEventStage) {
			if (this.mainMenuController.treeMapManager.pinkyMove) {
				return;
			}
		} else if (this.eventTreeMapManager != null && this.eventTreeMapManager.pinkyMove) {
			return;
		}
		PopupManager.it.SetLoadingVisible(true);
		// Emptied before the request. The overlay stays up until the callback, and the box opens
		// only on success.
		ServerModel.Instance.message_set.Clear();
		Server.Instance.lineMessage_list(delegate(bool isSuccess)
		{
			PopupManager.it.SetLoadingVisible(false);
			if (isSuccess) {
				PopupManager.it.Show(typeof(PopupMessageBox));
			}
		}, true, 0L, false);
	}

	private void OnPackage() {
		// Passes the POPUP-category payments for the current payment event to the package popup.
		List<ServerStatic.Payment> payment = ShopItemInfo.GetPayment(ShopItemInfo.PMTShopCategory.POPUP, ShopItemInfo.GetPaymentEvent());
		Hashtable hash = SYTARACommon.Hash(new object[]
		{
			"payments",
			payment
		});
		PopupManager.it.Show(typeof(PopupShopPackage), null, hash, PopupType.BasicPopup);
	}

	private void OnEvent() {
	}

	public void OnGacha() {
		if (!GameState.loadComplete) {
			return;
		}
		if (!GameState.isEventStage) {
			if (this.mainMenuController.treeMapManager.pinkyMove) {
				return;
			}
		} else if (this.eventTreeMapManager != null && this.eventTreeMapManager.pinkyMove) {
			return;
		}
		SYTARADebug.Log("뽑기버튼!!!");
		// Only the main stage passes its tree map manager to the gacha popup; the event-stage hash
		// omits it.
		if (!GameState.isEventStage) {
			Hashtable hash = SYTARACommon.Hash(new object[]
			{
				"isDimmed",
				true,
				"position",
				1,
				"manager",
				this.mainMenuController.treeMapManager
			});
			PopupManager.it.Show(typeof(PopupEmojiGacha), null, hash, PopupType.BasicPopup);
		} else {
			Hashtable hash2 = SYTARACommon.Hash(new object[]
			{
				"isDimmed",
				true,
				"position",
				1
			});
			PopupManager.it.Show(typeof(PopupEmojiGacha), null, hash2, PopupType.BasicPopup);
		}
	}
}
