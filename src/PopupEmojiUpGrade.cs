/*
 * Shows the upgrade screen for EmojiManager.it.selectEmoji and runs its purchase-and-apply chain.
 * Initialize shows the current emoji and fills the material slots, cost and skills. It also picks
 * the shop package whose id is built from the grade, the next level and whether the sale event is
 * active. OnUpGrade is guarded by the shared GameState.onMixUpGrade flag; it checks materials and
 * confirms the package purchase. OnComplete then reports the used materials to the server,
 * OnCompleteUseResource sends the new level, and OnCompleteUpGrade rebuilds the emoji list and
 * opens the result popup. With EmojiManager.FREE_USE set, the material check, purchase and
 * material use are skipped.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

[Popup(prefab_path = "Common_Asset/Prefab/Popup/POpupEmojiUpGrade")]
public class PopupEmojiUpGrade : BasePopup
{
	[SerializeField]
	Button btnExit;// UpGrade 나가기 버튼

	[SerializeField]
	Button btnMaterial;// 재료 보유갯수 버튼

	[SerializeField]
	public Button btnUpGrade;// UpGrade 하기 버튼

	[SerializeField]
	public GameObject bgObject;// UpGrade 배경(가장 부모)

	[SerializeField]
	public GameObject infoObject;// 현재 레벨에 해당하는 이모지 정보 오브젝트

	[SerializeField]
	public GameObject infoPosObject;// 위치만 넘겨주기위한 오브젝트

	[SerializeField]
	public GameObject skillObject;// 이모든 스킬 오브젝트

	[SerializeField]
	public Transform buttonTransform;// 버튼 Transform

	[SerializeField]
	Text titleText;// UpGrade 타이틀

	[SerializeField]
	public Text btnUpGradeText;// UpGrade 버튼 텍스트

	[SerializeField]
	public Text btnUpGradeDisableText;// UpGrade 버튼 텍스트

	[SerializeField]
	Text infoText;// 보유 재료 타이틀

	[SerializeField]
	Image costIcon;// UpGrader 비용 아이콘

	[SerializeField]
	Text costText;// UpGrader 비용 정보

	[SerializeField]
	public GameObject resourcePosObject; // 주다스 노드 초기 위치를 정해주기 위한 오브젝트
	
	[SerializeField]
	public EmojiUpGradeResource resourceInfo; // 재료 Slot 정보
	
	[SerializeField]
	EmojiUpGradeSkill[] skills;// 스킬 정보

	[SerializeField]
	public EmojiUpGradeInfo emojiUpGradeInfo; // 준다스 노드에서 사용되는 이전 레벨 이모지 정보

	[SerializeField]
	public Sprite btnCharacterSelectImage;// UpGrade 버튼 마음 

	[SerializeField]
	public Sprite btnCharacterUnSelectImage;// UpGrade 버튼 마음 

	[SerializeField]
	GameObject upgradeEventImage; // 업그레이드 이벤트 일때 출력하는 이미지

	PopupEmoji rootPopup;// 이모지 업그레이드 팝업
	/// <summary>
	/// Coin price copied from package in CreateEmojiUpGradeDetailInfo; it stays 0 until then.
	/// </summary>
	int upGradeCost;// 이모지 업그레이드 비용
	bool tutorial;// 튜토리얼 여부
	/// <summary>
	/// Written only by CheckResource, and read by OnUpGrade to refuse the upgrade.
	/// </summary>
	bool canUpGrade; // 업그레이드 가능 여부
	/// <summary>
	/// Chosen by SetPackage; it is null when no id was built or no package in itemPackageAll
	/// matches.
	/// </summary>
	ServerStatic.ItemPackage package;
	bool upgradeEvent;
	List<ServerStatic.ItemPackage> itemPackageAll = new List<ServerStatic.ItemPackage>();

	override protected void Initialize()
	{
		tutorial = false;
		// Tutorial mode is on when the stored TutorialKind is 8, and it is read once per
		// Initialize.
		if (PlayerPrefs.GetInt("TutorialKind") == 8)
		{
			tutorial = true;
		}
	
		btnExit.onClick.AddListener(OnQuit);
		btnMaterial.onClick.AddListener(OnMaterial);
		btnUpGrade.onClick.AddListener(OnUpGrade);
		// Localize runs before Init, so the cost label is first laid out for 0 and then laid out
		// again with the package price.
		Localize();
		Init();
		// Cleared so that a flag left set by an earlier popup cannot block OnUpGrade.
		GameState.onMixUpGrade = false; // 이모지 업그레이드 불가능한 상태로 초기화
	}

	// 이모지 업그레이드 초기화 함수
	void Init()
	{
		CreateEmojiUpGradeInfo();
		CreateEmojiUpGradeDetailInfo();
		CheckResource();
	}

	// 재료 보유 갯수 체크
	public void CheckResource()
	{
		canUpGrade = false;
		int count = 0;
		// Counts the slots whose held count reaches the needed count. Null slots are skipped but
		// still count toward itemList.Count, so any null slot blocks the upgrade. Three slots with
		// two satisfied give 2 < 3, so the button is disabled; an empty list gives 0 >= 0, so the
		// upgrade is allowed.
		for (int i = 0; i < resourceInfo.itemList.Count; i++)
		{
			EmojiResourceData resourceData = resourceInfo.itemList[i];
			if (resourceData != null)
			{
				if (resourceData.haveCount >= resourceData.needCount)
				{
					count++;
				}
			}
		}

		if (count >= resourceInfo.itemList.Count)
		{
			canUpGrade = true;
		}

		// 이모지 업그레이드 마음 바꿔주기
		if (canUpGrade == true)
		{
			this.btnUpGradeText.gameObject.SetActive(true);
			this.btnUpGradeDisableText.gameObject.SetActive(false);
			this.btnUpGrade.GetComponent<Image>().sprite = btnCharacterSelectImage;
		}
		else
		{
			this.btnUpGradeText.gameObject.SetActive(false);
			this.btnUpGradeDisableText.gameObject.SetActive(true);
			this.btnUpGrade.GetComponent<Image>().sprite = btnCharacterUnSelectImage;
		}
	}

	// 성장 완료 후 UpGrade 업데이트
	public void RefreshData(bool maxLevel = false)
	{
		// Only the detail area and the material check are redone; the top info keeps the values it
		// was given at open.
		GameState.onMixUpGrade = false; // 이모지 업그레이드 불가능한 상태로 초기화
		CreateEmojiUpGradeDetailInfo(maxLevel);
		CheckResource();
	}

	void SetPackage()
	{
		//초기화
		upgradeEventImage.SetActive(false);
		upgradeEvent = false;
		//이벤트 체크.
		if(ServerStatic.LineGameEvent.IsValid(ServerStatic.LineGameEvent.EventID.upgrade_item_sale_event))
		{
			upgradeEventImage.SetActive(true);
			upgradeEvent = true;
		}
		//상품리스트 가져오기.
		this.itemPackageAll.Clear();

		if (upgradeEvent)
		{
			this.itemPackageAll = ShopItemInfo.GetPackagesList("b_char_up");
		}
		else
		{
			this.itemPackageAll = ShopItemInfo.GetPackagesList("b_char_shop_up");
		}

		EmojiData emojiData = EmojiManager.it.selectEmoji;
		if (emojiData != null)
		{
			StringBuilder stringBuilder = new StringBuilder();
			// The package is for the next level: a silver emoji at level 2 builds
			// "b_char_shop_up_s3_1", or "b_char_up_s3_1_sale" during the event. A grade outside
			// the three cases appends nothing.
			EmojiManager.Grade grade = (EmojiManager.Grade)emojiData.grade - 1;
			int level = emojiData.level + 1;
			switch (grade)
			{
			case EmojiManager.Grade.BRONZE:
				if (upgradeEvent)
				{
					stringBuilder.AppendFormat("b_char_up_b{0}_1_sale", level);
				}
				else
				{
					stringBuilder.AppendFormat("b_char_shop_up_b{0}_1", level);
				}
				break;
			case EmojiManager.Grade.SILVER:
				if (upgradeEvent)
				{
					stringBuilder.AppendFormat("b_char_up_s{0}_1_sale", level);
				}
				else
				{
					stringBuilder.AppendFormat("b_char_shop_up_s{0}_1", level);
				}
				break;
			case EmojiManager.Grade.GOLD:
				if (upgradeEvent)
				{
					stringBuilder.AppendFormat("b_char_up_g{0}_1_sale", level);
				}
				else
				{
					stringBuilder.AppendFormat("b_char_shop_up_g{0}_1", level);
				}
				break;
			}

			string itemName = stringBuilder.ToString();
			package = null;

			// An empty id skips the lookup and leaves package null. If no emoji is selected,
			// package keeps its earlier value.
			if (itemName != string.Empty)
			{
				package = GetPackage(itemName);
			}
		}
	}

	// 이모지 업그레이드 상단에 현재 이모지 정보 표시해주는 함수
	void CreateEmojiUpGradeInfo() 
	{	
		// The serialized emojiUpGradeInfo reference is replaced by the component found on
		// infoObject.
		emojiUpGradeInfo = infoObject.GetComponent<EmojiUpGradeInfo>();
		emojiUpGradeInfo.SetInfo(EmojiManager.it.selectEmoji);
	}

	// 이모지 업그레이드 중간에 이모지 보유 재료, 업그레이드 비용, 스킬 표시해주는 함수
	void CreateEmojiUpGradeDetailInfo(bool maxLevel = false) 
	{	
		// SetPackage must run first because the cost shown below is read from package.
		SetPackage();
		EmojiData emojiData = EmojiManager.it.selectEmoji;
		resourceInfo.SetInfo(emojiData, maxLevel);
		if (maxLevel == false)
		{
			upGradeCost = package.coin;
			costText.text = upGradeCost.ToString();
			// For a 40-wide icon and a 50-wide cost text, the text goes to x = 20 and the icon to
			// x = -15 - 20 = -35. Zeroing x first keeps both positions absolute.
			float iconWidth = costIcon.GetComponent<RectTransform>().sizeDelta.x * 0.5f;
			float textWidth = costText.preferredWidth * 0.3f;
			costText.transform.localPosition = new Vector2(0, costText.transform.localPosition.y); 
			costText.transform.localPosition = new Vector2(iconWidth, costText.transform.localPosition.y); 
			costIcon.transform.localPosition = new Vector2(0, costIcon.transform.localPosition.y); 
			costIcon.transform.localPosition = new Vector2(costIcon.transform.localPosition.x - textWidth - iconWidth, costIcon.transform.localPosition.y); 
		}
		else
		{
			// At max level, the upgrade button is hidden and the cost text keeps its previous
			// value.
			btnUpGrade.gameObject.SetActive(false);
		}

		for (int i = 0; i < skills.Length; i++) 
		{
			// Each skill slot receives its own index along with the selected emoji.
			skills[i].SetInfo(emojiData, i);
		}
	}

	protected override void PrevOpen()
	{
		base.PrevOpen();
		// Optional. OnQuit calls RefreshData on it whenever an emoji is selected.
		if (_param.ContainsKey("rootPopup")) 
		{
			rootPopup = (PopupEmoji)_param["rootPopup"];
		}
	}
	
	protected override void PostOpen()
	{
		base.PostOpen();
		// At tutorial step 8, the tutorial popup opens over this one and receives it as
		// "popupEmojiUpGrade".
		if (PlayerPrefs.GetInt("TutorialKind") == 8)
		{
			Hashtable param = SYTARACommon.Hash("kind", PopupTutorial.TutorialKind.UpgradeIng, "popupEmojiUpGrade", this);
			PopupManager.it.Show(typeof(PopupTutorial), null, param, PopupType.BasicPopup);
		}
	}

	ServerStatic.ItemPackage GetPackage(string name)
	{
		// Linear search by line_item_id; the first match wins, and the result is null when nothing
		// matches.
		for (int i = 0; i < itemPackageAll.Count; i++)
		{
			ServerStatic.ItemPackage package = itemPackageAll[i];
			if (package != null && package.line_item_id == name)
			{
				return package;
			}
		}
		return null;
	}

	void Localize()
	{
		titleText.text = ELocale.TTL_CHARACTER_POWERUP.ToString().Locale();
		infoText.text = ELocale.TTL_NEED_RESOURCES.ToString().Locale();
		btnUpGradeText.text = ELocale.BTN_CHARACTER_POWERUP.ToString().Locale();
		btnUpGradeDisableText.text = ELocale.BTN_CHARACTER_POWERUP.ToString().Locale();
		costText.text = upGradeCost.ToString();
		float iconWidth = costIcon.GetComponent<RectTransform>().sizeDelta.x * 0.5f;
		float textWidth = costText.preferredWidth * 0.3f;
		costText.transform.localPosition = new Vector2(0, costText.transform.localPosition.y); 
		costText.transform.localPosition = new Vector2(iconWidth, costText.transform.localPosition.y); 
		costIcon.transform.localPosition = new Vector2(0, costIcon.transform.localPosition.y); 
		costIcon.transform.localPosition = new Vector2(costIcon.transform.localPosition.x -  textWidth - iconWidth, costIcon.transform.localPosition.y); 
	}

	// 이모지 업그레이드 나가기
	public void OnQuit()
	{
		EmojiData selectEmoji = EmojiManager.it.selectEmoji;
		if (selectEmoji != null) 
		{
			// The list popup is refreshed with the selected emoji's id before this popup closes.
			rootPopup.RefreshData(selectEmoji.id);
		}
		Exit(true);
	}

	public void OnUpGrade()
	{
		// Re-entry guard: taps are ignored while the flag is set, and OnComplete clears it when
		// the purchase result arrives.
		if (GameState.onMixUpGrade == true)
			return;

		if (EmojiManager.FREE_USE == false)
		{
			// UpGrade 불가능
			if (canUpGrade == false)
			{
				PopupManager.it.Alert(ELocale.DESC_NEED_MATERIAL.ToString().Locale(), PopupType.SystemPopup);
				AldeLia.SYTARADebug.Log("재료가 부족하여 성장불가!!!");
				GameState.onMixUpGrade = false; // reset
				return;
			}

			EmojiData selectEmoji = EmojiManager.it.selectEmoji;
			if (selectEmoji != null)
			{
				GameState.onMixUpGrade = true;
								
				if (this.package == null)
				{
					AldeLia.SYTARADebug.LogError("_itemPackage is NULL!");
					LineSDK.TridentSDKManager.Instance.SendNeloLog(Trident.NeloServiceLogType.NeloServiceLogError, ENelo.ENeloPlace.EMOJI.ToString(), "7004", ENelo.ENeloErrorMessage.EMOJI_ITEM_PACKAGE_IS_NULL.ToString(), "PopupEmojiUpGrade_OnUpGrade");
					return;
				}
				
				AldeLia.SYTARADebug.Log("업그레이드 버튼!!!");

				// The purchase confirmation answers through the callback. A money log with the
				// package id is sent only on success, and OnComplete receives the result either
				// way.
				ShopManager.ConfirmPurchaseEmoji(EmojiManager.PurchaseType.Upgrade, this.package, (isSuccess) => 
                {
                    if (isSuccess)
                    {
	                    GameUserData.it.SendUseMoneyLog(Growthy.MoneyLog.TAG.SC, Growthy.MoneyLog.EMrsn.U_UPGRADE_CHARACTER, package.line_item_id);
                    }
                    OnComplete(isSuccess);
                });
			}
		}
		else
		{
			// Free use skips the material check and the purchase, and goes straight to completion.
			OnComplete(true);
		}
	}

	void OnComplete(bool isSuccess)
	{
		GameState.onMixUpGrade = false; // 다시 이모지 업그레이드 가능한 상태로 초기화
		// A failed purchase only clears the flag. On success, the top resource bar is refreshed
		// before the materials are consumed.
		if (isSuccess == true)
		{
			ResourceTopUI.Instance.Refresh();
			if (EmojiManager.FREE_USE == false)
			{
				// 보유한 재료 반환 및 보유 갯수 체크
				JSONClass jsonData = new JSONClass();
				for (int i = 0; i < resourceInfo.itemList.Count; i++)
				{
					EmojiResourceData resourceData = resourceInfo.itemList[i];
					if (resourceData != null)
					{
						// The needed count of each material is packed as strings keyed by material
						// id, for example {"101":"3","102":"1"}, and also logged one material at a
						// time. All of them are sent in a single use call.
						jsonData.Add(resourceData.id.ToString(), resourceData.needCount.ToString());
						ItemLogHelper.UseMaterial(resourceData.id, resourceData.needCount);
					}
				}
				// The loading indicator shown here is hidden by OnCompleteUseResource.
				PopupManager.it.SetLoadingVisible(true);
				Server.Instance.lineItem_use(OnCompleteUseResource, 0, jsonData);
			}
			else
			{
				OnCompleteUseResource(true);
			}
		}
	}

	public void OnUpGradeTutorial() 
	{
		if (GameState.onMixUpGrade == true)
			return;
		
		// The tutorial path skips the purchase and material use and goes straight to the level
		// change.
		GameState.onMixUpGrade = false; // 다시 이모지 업그레이드 가능한 상태로 초기화
		OnCompleteUseResource(true);
	}

	void OnCompleteUseResource(bool isSuccess)
	{
		PopupManager.it.SetLoadingVisible(false);

		if (isSuccess == true)
		{
			EmojiData selectEmoji = EmojiManager.it.selectEmoji;
			if (selectEmoji != null)
			{
				// The value named grade holds the next level (the current level + 1); it is sent
				// as a string with the emoji id and held count.
				int grade = selectEmoji.level + 1;
				PopupManager.it.SetLoadingVisible(true);
				Server.Instance.lineItem_attr(OnCompleteUpGrade, selectEmoji.id.ToString(), selectEmoji.haveCount, grade.ToString());
			}
		}
	}

	void OnCompleteUpGrade(bool isSuccess)
	{
		PopupManager.it.SetLoadingVisible(false);
		if (isSuccess == true)
		{
			EmojiData selectEmoji = EmojiManager.it.selectEmoji;
			if (selectEmoji != null)
			{
				// The emoji list is rebuilt and selectEmoji is fetched again by id, so the result
				// popup and the log see the upgraded data.
				EmojiManager.it.CreateEmojiList();
				EmojiManager.it.selectEmoji = EmojiManager.it.GetEmoji(EmojiManager.it.selectEmoji.id);
				selectEmoji = EmojiManager.it.selectEmoji;

				if (tutorial == true)
				{
					// Advances the stored tutorial step from 8 to 9.
					PlayerPrefs.SetInt("TutorialKind", 9);
				}
				// The result popup receives this popup, the root popup, the updated emoji and the
				// material list, with the back key disabled and the tutorial flag passed on.
				Hashtable param = SYTARACommon.Hash("upGradePopup", this, "rootPopup", rootPopup, "emojiData", selectEmoji, "resourceList", resourceInfo.itemList, "enableBackKey", false, "tutorial", tutorial);
				PopupManager.it.Show(typeof(PopupEmojiUpGradeResult), null, param, PopupType.BasicPopup);

				List<EmojiData> upgradeList = new List<EmojiData>();
				upgradeList.Add(selectEmoji);
				// The character info log takes a list, so the single upgraded emoji is wrapped in
				// a one-element list.
				GameUserData.it.UpdateCharacterInfoLog(upgradeList);
			}
		}
	}

	// 이모지 업그레이드에 필요한 재료 보유하는 곳으로 이동
	void OnMaterial()
	{
		// The material info popup opens over this one with no parameters.
		PopupManager.it.Show(typeof(PopupMaterialInfo), null, null, PopupType.BasicPopup);
	}
}
