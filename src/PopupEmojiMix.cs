using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// 인벤토리 -> 이모지 합성 팝업. Two owned characters are picked into the two slots of
/// emojiMixInfo; the mix is paid with the package of their grades, uses one of each and gives one
/// character drawn from the gacha_reward rates of the pair (ProductID MIX_*).
/// </summary>
[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupEmojiMix")]
public class PopupEmojiMix : BasePopup
{
	public static readonly int LINE_EMOJI_COUNT = 4;	// 한 줄의 이모지 개수
	public static readonly int ICON_GAPX = 110;
	public static readonly int ICON_GAPY = 120;

	[SerializeField]
	Button btnExit;// 나가기 버튼

	[SerializeField]
	public Button btnMix;// 합성하기 버튼

	[SerializeField]
	public GameObject bgObject;// 합성 배경(가장 부모)

	[SerializeField]
	public GameObject infoObject;// 합성 슬롯 오브젝트 (emojiMixInfo)

	[SerializeField]
	public GameObject infoPosObject;// 위치만 넘겨주기위한 오브젝트

	[SerializeField]
	public GameObject listObject;// 보유 이모지 리스트 오브젝트

	[SerializeField]
	public Transform buttonTransform;// 버튼 Transform

	[SerializeField]
	GameObject container;// 리스트 컨테이너

	[SerializeField]
	EmojiItem emojiItemObject;// 이모지 아이템 원본

	[SerializeField]
	Text titleText;// 합성 타이틀

	[SerializeField]
	Text descText;// 합성 설명

	[SerializeField]
	public Text btnMixText;// 합성 버튼 텍스트

	[SerializeField]
	public Text btnMixDisableText;// 합성 버튼 텍스트

	[SerializeField]
	Image costIcon;// 합성 비용 아이콘

	[SerializeField]
	Text costText;// 합성 비용 정보

	[SerializeField]
	public Sprite btnCharacterSelectImage;// 합성 버튼 마음

	[SerializeField]
	public Sprite btnCharacterUnSelectImage;// 합성 버튼 마음

	[SerializeField]
	public EmojiMixInfo emojiMixInfo;// 합성 슬롯 정보

	public List<EmojiItem> emojiItemList = new List<EmojiItem>();				// 보유 이모지 리스트
	public List<EmojiItem> emojiMixTutorialItemList = new List<EmojiItem>();	// 튜토리얼 이모지 (2개)

	PopupEmoji rootPopup;// 이모지 리스트 팝업
	bool tutorial;// 튜토리얼 여부
	int mixCost;// 합성 비용
	ProductID productID;
	ServerStatic.ItemPackage package;
	ServerStatic.GachaReward mixReward;
	EmojiData leftEmojiData;
	EmojiData rightEmojiData;
	EmojiData resultEmojiData;

	override protected void Initialize()
	{
		// The mix tutorial shows only its two characters, as owned.
		tutorial = PlayerPrefs.GetInt("TutorialKind") == (int)PopupTutorial.TutorialKind.Mix;

		btnExit.onClick.AddListener(OnQuit);
		btnMix.onClick.AddListener(OnMix);
		Localize();
		CreateEmojiList();
		ResetMixButton();
		GameState.onMixUpGrade = false; // 이모지 합성 불가능한 상태로 초기화
	}

	protected override void PrevOpen()
	{
		base.PrevOpen();
		if (_param.ContainsKey("rootPopup"))
		{
			rootPopup = (PopupEmoji)_param["rootPopup"];
		}
	}

	protected override void PostOpen()
	{
		base.PostOpen();
		if (tutorial)
		{
			Hashtable param = SYTARACommon.Hash("kind", PopupTutorial.TutorialKind.Mix, "popupEmojiMix", this);
			PopupManager.it.Show(typeof(PopupTutorial), null, param, PopupType.BasicPopup);
		}
	}

	void Localize()
	{
		titleText.text = ELocale.TTL_CHARACTER_MERGE.ToString().Locale();
		descText.text = ELocale.DESC_CHARACTER_MERGETEXT.ToString().Locale();
		btnMixText.text = ELocale.BTN_CHARACTER_MERGE.ToString().Locale();
		btnMixDisableText.text = ELocale.BTN_CHARACTER_MERGE.ToString().Locale();
	}

	// 보유 이모지 리스트 생성 (줄마다 LINE_EMOJI_COUNT 개)
	void CreateEmojiList()
	{
		emojiItemList.Clear();
		emojiMixTutorialItemList.Clear();

		Transform itemsTransform = container.transform.FindChild("items");
		if (itemsTransform != null)
		{
			Destroy(itemsTransform.gameObject);
		}
		GameObject items = new GameObject();
		items.name = "items";
		items.transform.SetParent(container.transform);
		items.transform.localScale = Vector3.one;
		items.transform.localPosition = Vector2.zero;

		List<EmojiData> list = new List<EmojiData>();
		if (tutorial)
		{
			list.Add(EmojiManager.it.GetEmoji(PopupTutorial.TUTORIAL_MIX_EMOJI_ID_1));
			list.Add(EmojiManager.it.GetEmoji(PopupTutorial.TUTORIAL_MIX_EMOJI_ID_2));
		}
		else
		{
			EmojiManager.it.CreateEmojiList(true);
			for (int i = 0; i < EmojiManager.it.emojiList.Count; i++)
			{
				if (EmojiManager.it.emojiList[i].haveCount > 0)
				{
					list.Add(EmojiManager.it.emojiList[i]);
				}
			}
		}

		float startX = -(LINE_EMOJI_COUNT - 1) * ICON_GAPX * 0.5f;
		for (int i = 0; i < list.Count; i++)
		{
			EmojiItem item = Instantiate(emojiItemObject);
			item.gameObject.SetActive(true);
			item.gameObject.name = "icon" + i;
			item.transform.SetParent(items.transform);
			item.transform.localScale = Vector3.one;
			item.transform.localPosition = new Vector2(startX + (i % LINE_EMOJI_COUNT) * ICON_GAPX, -(i / LINE_EMOJI_COUNT) * ICON_GAPY);
			item.Init(null, this, list[i], tutorial);

			emojiItemList.Add(item);
			if (tutorial)
			{
				emojiMixTutorialItemList.Add(item);
			}
		}

		int lineCount = Mathf.CeilToInt((float)list.Count / LINE_EMOJI_COUNT);
		container.GetComponent<RectTransform>().sizeDelta = new Vector2(LINE_EMOJI_COUNT * ICON_GAPX, lineCount * ICON_GAPY);
	}

	// 합성 버튼 비활성화
	void ResetMixButton()
	{
		SetMixCost(0);
		btnMixText.gameObject.SetActive(false);
		btnMixDisableText.gameObject.SetActive(true);
		btnMix.GetComponent<Image>().sprite = btnCharacterUnSelectImage;
	}

	public void SetMixCost(int cost)
	{
		mixCost = cost;
		costText.text = mixCost.ToString();
	}

	/// <summary>
	/// With both slots filled: finds the rates (gacha_reward of the pair's ProductID) and the
	/// package "b_char_shop_mix_{grade}{grade}_1" (lower grade first) and returns its price, 0 if
	/// there is no package.
	/// </summary>
	public int CheckMixReward()
	{
		EmojiData left = emojiMixInfo.items[0].emojiItem.emojiData;
		EmojiData right = emojiMixInfo.items[1].emojiItem.emojiData;

		int lowGrade = Mathf.Clamp(Mathf.Min(left.grade, right.grade) - 1, 0, 2);
		int highGrade = Mathf.Clamp(Mathf.Max(left.grade, right.grade) - 1, 0, 2);
		string[] gradeNames = new string[] { "b", "s", "g" };

		// 201 BB, 202 BS, 203 BG, 301 SS, 302 SG, 401 GG
		productID = (ProductID)((lowGrade + 2) * 100 + (highGrade - lowGrade) + 1);

		mixReward = null;
		foreach (ServerStatic.GachaReward reward in Statics.Instance.gacha_reward.Values)
		{
			if (reward != null && reward.product_id == (int)productID)
			{
				mixReward = reward;
				break;
			}
		}

		package = ShopItemInfo.GetItemPackageWithLineItemId(string.Format("b_char_shop_mix_{0}{1}_1", gradeNames[lowGrade], gradeNames[highGrade]));
		if (package == null)
		{
			return 0;
		}

		return package.cash > 0 ? package.cash : package.coin;
	}

	/// <summary>
	/// The result is drawn first, so nothing is paid or used when the rates give no character;
	/// then the package is bought and OnComplete uses and adds the characters.
	/// </summary>
	public void OnMix()
	{
		// The shared flag blocks a second tap while a purchase or server call is in flight.
		if (GameState.onMixUpGrade == true)
			return;

		if (!emojiMixInfo.selected[0] || !emojiMixInfo.selected[1])
		{
			AldeLia.SYTARADebug.Log("합성할 이모지 2개를 선택해야함!!!");
			return;
		}

		leftEmojiData = emojiMixInfo.items[0].emojiItem.emojiData;
		rightEmojiData = emojiMixInfo.items[1].emojiItem.emojiData;

		if (mixReward == null)
		{
			AldeLia.SYTARADebug.LogError("mix gacha_reward is NULL! " + productID);
			return;
		}

		resultEmojiData = EmojiManager.it.GetGachaResultID(EmojiManager.Grade.BRONZE, EmojiManager.Grade.GOLD, mixReward);
		if (resultEmojiData == null)
		{
			AldeLia.SYTARADebug.LogError("mix result is NULL! " + productID);
			return;
		}

		if (EmojiManager.FREE_USE == false)
		{
			if (this.package == null)
			{
				AldeLia.SYTARADebug.LogError("_itemPackage is NULL!");
				LineSDK.TridentSDKManager.Instance.SendNeloLog(Trident.NeloServiceLogType.NeloServiceLogError, ENelo.ENeloPlace.EMOJI.ToString(), "7004", ENelo.ENeloErrorMessage.EMOJI_ITEM_PACKAGE_IS_NULL.ToString(), "PopupEmojiMix_OnMix");
				return;
			}

			GameState.onMixUpGrade = true;
			AldeLia.SYTARADebug.Log("합성 버튼!!!");

			ShopManager.ConfirmPurchaseEmoji(EmojiManager.PurchaseType.Mix, this.package, (isSuccess) =>
			{
				if (isSuccess)
				{
					GameUserData.it.SendUseMoneyLog(package.cash > 0 ? Growthy.MoneyLog.TAG.FC : Growthy.MoneyLog.TAG.SC, Growthy.MoneyLog.EMrsn.U_SYNTHESIS_CHARACTER, package.line_item_id);
				}
				OnComplete(isSuccess);
			});
		}
		else
		{
			OnComplete(true);
		}
	}

	// 합성 재료 이모지 사용 (각 1개)
	void OnComplete(bool isSuccess)
	{
		GameState.onMixUpGrade = false; // 다시 이모지 합성 가능한 상태로 초기화
		if (isSuccess == true)
		{
			ResourceTopUI.Instance.Refresh();

			JSONClass jsonData = new JSONClass();
			jsonData.Add(leftEmojiData.id.ToString(), "1");
			jsonData.Add(rightEmojiData.id.ToString(), "1");

			PopupManager.it.SetLoadingVisible(true);
			Server.Instance.lineItem_use(OnCompleteUseEmoji, 0, jsonData);
		}
	}

	// 합성 결과 이모지 추가 (count 1, data 는 현재 레벨)
	void OnCompleteUseEmoji(bool isSuccess)
	{
		PopupManager.it.SetLoadingVisible(false);
		if (isSuccess == true)
		{
			ItemLogHelper.UseCharacterCombine(leftEmojiData.id);
			ItemLogHelper.UseCharacterCombine(rightEmojiData.id);

			JSONClass json = new JSONClass();
			JSONClass jsonAdd = new JSONClass();
			json.Add(resultEmojiData.id.ToString(), jsonAdd);
			jsonAdd.Add("count", "1");
			jsonAdd.Add("data", resultEmojiData.level.ToString());

			PopupManager.it.SetLoadingVisible(true);
			Server.Instance.lineItem_add(OnCompleteMix, json);
		}
	}

	void OnCompleteMix(bool isSuccess)
	{
		PopupManager.it.SetLoadingVisible(false);
		if (isSuccess == true)
		{
			ItemLogHelper.GetCharacterCombine(resultEmojiData.id, GetCombineLogDetail());

			// The list is rebuilt, so the result popup gets the new count of the result.
			EmojiManager.it.CreateEmojiList(true);
			EmojiData result = EmojiManager.it.GetEmoji(resultEmojiData.id);
			if (result != null)
			{
				resultEmojiData = result;
			}

			Hashtable param = SYTARACommon.Hash("mixPopup", this, "rootPopup", rootPopup, "leftEmojiData", leftEmojiData, "rightEmojiData", rightEmojiData, "resultEmojiData", resultEmojiData, "enableBackKey", false, "tutorial", false);
			PopupManager.it.Show(typeof(PopupEmojiMixResult), null, param, PopupType.BasicPopup);

			List<EmojiData> updateList = new List<EmojiData>();
			updateList.Add(resultEmojiData);
			GameUserData.it.UpdateCharacterInfoLog(updateList);
		}
	}

	Growthy.ItemLog.ERsnDtl GetCombineLogDetail()
	{
		switch (productID)
		{
			case ProductID.MIX_BB: return Growthy.ItemLog.ERsnDtl.COMBINE_BB;
			case ProductID.MIX_BS: return Growthy.ItemLog.ERsnDtl.COMBINE_BS;
			case ProductID.MIX_BG: return Growthy.ItemLog.ERsnDtl.COMBINE_BG;
			case ProductID.MIX_SS: return Growthy.ItemLog.ERsnDtl.COMBINE_SS;
			case ProductID.MIX_SG: return Growthy.ItemLog.ERsnDtl.COMBINE_SG;
			case ProductID.MIX_GG: return Growthy.ItemLog.ERsnDtl.COMBINE_GG;
		}
		return Growthy.ItemLog.ERsnDtl.None;
	}

	/// <summary>
	/// The tutorial's mix: nothing is paid or used, the result popup shows the two tutorial
	/// characters and the tutorial result, and the upgrade tutorial is next.
	/// </summary>
	public void OnMixTutorial()
	{
		if (GameState.onMixUpGrade == true)
			return;

		leftEmojiData = EmojiManager.it.GetEmoji(PopupTutorial.TUTORIAL_MIX_EMOJI_ID_1);
		rightEmojiData = EmojiManager.it.GetEmoji(PopupTutorial.TUTORIAL_MIX_EMOJI_ID_2);
		resultEmojiData = EmojiManager.it.GetEmoji(PopupTutorial.TUTORIAL_MIX_RESULT_ID);

		PlayerPrefs.SetInt("TutorialKind", (int)PopupTutorial.TutorialKind.Upgrade);

		Hashtable param = SYTARACommon.Hash("mixPopup", this, "rootPopup", rootPopup, "leftEmojiData", leftEmojiData, "rightEmojiData", rightEmojiData, "resultEmojiData", resultEmojiData, "enableBackKey", false, "tutorial", true);
		PopupManager.it.Show(typeof(PopupEmojiMixResult), null, param, PopupType.BasicPopup);
	}

	// 합성 완료 후 리스트와 슬롯 초기화
	public void RefreshData()
	{
		for (int i = 0; i < emojiMixInfo.items.Count; i++)
		{
			emojiMixInfo.SetData(i, null);
			emojiMixInfo.selected[i] = false;
		}

		CreateEmojiList();
		ResetMixButton();
	}

	// 이모지 합성 나가기
	public void OnQuit()
	{
		if (rootPopup != null)
		{
			int getID = resultEmojiData != null ? resultEmojiData.id : EmojiManager.it.selectEmoji.id;
			rootPopup.RefreshData(getID);
		}
		Exit(true);
	}
}
