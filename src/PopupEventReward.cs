/*
 * Builds the reward popup for the stage-treasure event. Initialize hooks the OK and main-info
 * buttons, hides the skill, bonus and item template objects, and localizes the labels while
 * placing the description text and its icon side by side. PrevOpen reads the event's
 * comma-separated condition_value. The first id becomes the main reward, shown by eventRewardInfo
 * and kept for the item overview popup. The remaining ids are cloned from the hidden item template
 * into an "items" container under page: left to right for scrolling when there are five or more
 * entries in total, otherwise centered.
 */
using System;
using System.Collections;
using AldeLia;
using UnityEngine;
using UnityEngine.UI;

[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupEventReward")]
public class PopupEventReward : BasePopup
{
	[SerializeField]
	private Button btnOk;

	[SerializeField]
	private Button btnMainInfo;

	[SerializeField]
	private EventRewardInfo eventRewardInfo;

	[SerializeField]
	private GameObject skillInfo;

	[SerializeField]
	private GameObject bonusInfo;

	[SerializeField]
	private GameObject ScrollSnap;

	[SerializeField]
	private GameObject page;

	[SerializeField]
	private GameObject itemObject;

	[SerializeField]
	private Text titleText;

	[SerializeField]
	private Text descText;

	[SerializeField]
	private Image descIcon;

	[SerializeField]
	private Text btnText;

	// Skill Info box
	[SerializeField]
	private Text skillInfoText;

	// Bonus Info Box
	[SerializeField]
	private Text bonusInfoText;

	// Item Info
	[SerializeField]
	private Text itemInfoTitleText;

	// Skill Info
	[SerializeField]
	private Text skillInfoTitleText;

	/// <summary>
	/// Read only by OnSkill, which returns early while this is null or has id 0.
	/// </summary>
	private EmojiData character;
	/// <summary>
	/// Main reward id passed to the item overview by OnMainInfo; the button does nothing until
	/// SetEventReward fills it, or while it is empty.
	/// </summary>
	private string _itemIds;

	/// <summary>
	/// Horizontal spacing between bonus items in the centered layout.
	/// </summary>
	public static readonly int ICON_GAPX = 120;

	/// <summary>
	/// Sum of the widths of the scrolled bonus items, written to page as its width.
	/// </summary>
	private float containerWidth = 0;

	protected override void Initialize()
	{
		btnOk.onClick.AddListener(OnQuit);
		btnMainInfo.onClick.AddListener(OnMainInfo);
		skillInfo.SetActive(false);
		bonusInfo.SetActive(false);
		itemObject.SetActive(false);
		Localize();
	}

	private void OnQuit()
	{
		Exit(true);
	}

	private void OnMainInfo()
	{
		if (!_itemIds.IsNullOrEmpty())
		{
			Hashtable rewardInfoHash = SYTARACommon.Hash("itemInfo", _itemIds);
			PopupManager.it.Show(typeof(PopupItemOverview), null, rewardInfoHash, PopupType.BasicPopup);
		}
	}

	private void Localize()
	{
		titleText.text = ELocale.TTL_EVENT_STAGE.ToString().Locale();
		descText.text = ELocale.DESC_EVENT_COMPLETE.ToString().Locale();
		btnText.text = ELocale.BTN_OK.ToString().Locale();
		skillInfoText.text = ELocale.TTL_EMOJI_SKILL_INFO.ToString().Locale();
		bonusInfoText.text = ELocale.TTL_SUB_REWARD.ToString().Locale();
		itemInfoTitleText.text = ELocale.TTL_ITEM_INFO.ToString().Locale();
		skillInfoTitleText.text = ELocale.TTL_EMOJI_SKILL_INFO.ToString().Locale();

		// Half the text's preferred width and half the icon width. For example, with text 200 wide
		// and an icon 40 wide, the icon ends at x = -120 and the text at x = 20.
		float x = descText.preferredWidth * 0.5f;
		float y = descIcon.GetComponent<RectTransform>().sizeDelta.x * 0.5f;

		// Resetting to 0 first keeps the offset from piling up if Localize runs again.
		descIcon.transform.localPosition = new Vector2(0, descIcon.transform.localPosition.y);
		descIcon.transform.localPosition = new Vector2(descIcon.transform.localPosition.x - x - y,
			descIcon.transform.localPosition.y);

		descText.transform.localPosition = new Vector2(y, descText.transform.localPosition.y);
	}

	protected override void PrevOpen()
	{
		base.PrevOpen();
		SetEventReward();
	}

	private void SetEventReward()
	{
		ServerStatic.LineGameEvent ev = ServerStatic.LineGameEvent.GetEventData(ServerStatic.LineGameEvent.EventID.event_stage_treasure);
		if (ev != null)
		{
			// Splitting an empty string still yields one element, so lenRewards is at least 1.
			var rewardItems = ev.condition_value.Split(',');
			var item = itemObject.GetComponent<RectTransform>().sizeDelta;
			int lenRewards = rewardItems.Length;
			if (lenRewards > 0)
			{
				if (lenRewards == 1)
				{
					// 메인 보상 정보
					_itemIds = ev.condition_value;
					eventRewardInfo.init(ev.condition_value, lenRewards);
				}
				else
				{
					// 메인 보상 정보
					_itemIds = rewardItems[0];
					eventRewardInfo.init(rewardItems[0], lenRewards);
					// 서브 보상 정보
					// 5개 이상이면 ScrollView 사용
					if (lenRewards >= 5)
					{
						bonusInfo.SetActive(true);
						// Drops the container from an earlier build so items are not duplicated;
						// Destroy takes effect at the end of the frame, not at once.
						var items = page.transform.FindChild("items");
						if (items != null)
						{
							Destroy(items.gameObject);
						}

						GameObject container = new GameObject();
						container.name = "items";
						container.transform.SetParent(page.transform);
						container.transform.localPosition = Vector2.zero;
						container.transform.localScale = Vector3.one;
						containerWidth = 0;
						for (int i = 1; i < lenRewards; i++)
						{
							var go = Instantiate(itemObject);
							go.name = "item_" + (i - 1).ToString();
							go.SetActive(true);
							go.transform.SetParent(container.transform);
							go.transform.localScale = Vector3.one;
							// Items sit at multiples of the template width from 0; with width 100
							// and 6 rewards, the five bonus items land at 0, 100, 200, 300 and
							// 400.
							go.transform.localPosition = new Vector2((i - 1) * item.x, 0);
							go.GetComponent<EventRewardItem>().SetRewardCell(rewardItems[i]);
							containerWidth += go.GetComponent<RectTransform>().sizeDelta.x;
						}

						page.GetComponent<RectTransform>().sizeDelta = new Vector2(containerWidth, 0);
						page.transform.localPosition = Vector2.zero;
					}
					else
					{
						// Only 1 to 3 bonus items reach here. centerOfIndex is the middle slot: 3
						// bonus gives 1 (odd), 2 gives 0 (even), 1 gives 0 (odd).
						bool isOdd = ((lenRewards - 1) % 2 == 1 ? true : false);
						int centerOfIndex = (int)Mathf.Ceil((lenRewards - 1) / 2f) - 1;

						var items = page.transform.FindChild("items");
						if (items != null)
						{
							Destroy(items.gameObject);
						}

						GameObject container = new GameObject();
						container.name = "items";
						container.transform.SetParent(page.transform);
						// The container starts at half the page width minus half a gap.
						container.transform.localPosition = new Vector2(page.GetComponent<RectTransform>().sizeDelta.x / 2 - (ICON_GAPX / 2), 0);
						container.transform.localScale = Vector3.one;
						for (int i = 0; i < lenRewards - 1; i++)
						{
							// Turned on inside the loop, so the bonus box appears only when a
							// bonus item exists.
							bonusInfo.SetActive(true);
							var go = Instantiate(itemObject);
							go.name = "bonusItem_" + i;
							go.SetActive(true);
							go.transform.SetParent(container.transform);
							go.transform.localScale = Vector3.one;
							go.GetComponent<EventRewardItem>().SetRewardCell(rewardItems[i + 1]);
							int posX = 0;
							if (i == centerOfIndex)
							{
								// ICON_GAPX / 2 - ICON_GAPX is -60. For an even count, 2 bonus
								// items land at -60 and 60; for an odd count, 3 land at -120, 0
								// and 120.
								posX = isOdd == false ? ICON_GAPX / 2 - ICON_GAPX : 0;
								go.transform.localPosition = new Vector2(posX, 0);
							}
							else if (i < centerOfIndex)
							{
								posX = (centerOfIndex - i) * ICON_GAPX - (isOdd == false ? ICON_GAPX / 2 - ICON_GAPX : 0);
								go.transform.localPosition = new Vector2(-posX, 0);
							}
							else
							{
								posX = (i - centerOfIndex) * ICON_GAPX + (isOdd == false ? ICON_GAPX / 2 - ICON_GAPX : 0);
								go.transform.localPosition = new Vector2(posX, 0);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Opens the skill info popup for character at position 0.
	/// </summary>
	private void OnSkill()
	{
		if (character == null)
		{
			return;
		}

		if (character.id == 0)
		{
			SYTARADebug.Log("선택하기 불가!!! 없으면 보냄 안됨!!!");
			return;
		}

		Hashtable skillInfoHash = SYTARACommon.Hash("emojiData", character, "position", 0);
		PopupManager.it.Show(typeof(PopupSkillInfo), null, skillInfoHash, PopupType.BasicPopup);
	}
}
