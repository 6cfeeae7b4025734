/*
 * Popup for the special attendance event. PrevOpen takes the event from _param["eventData"], gets
 * its reward id list and fills texts, including the event period and the final reward. It then
 * links itself to the list controller, which builds the cells. The first cell whose Refresh finds
 * today sets todayRewardItem and calls ReadyStamp, which runs that cell's stamp coroutine and
 * leaves a static stamp. GetEventDate and its helpers turn dash-separated date strings into
 * localized month and day text; GetSpecialAttendEvent finds the event by name in static data.
 */
using UnityEngine;
using System.Collections.Generic;
using AldeLia;
using LitJson;
using UnityEngine.UI;
using System;

[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupAttendSpecial/PopupAttendSpecial")]
public class PopupAttendSpecial : BasePopup
{
	public Button btnOk;
	public Text txtOk;
	public Text txtCheckMessageBox;
	public Text txtGreeting;
	public Text txtRemainTime;
	public Text txtRewardTitle;
	public Text txtRewardLabel;
	public Text txtEventTime;
	public Text txtLastRewardDay;
	public Image lastRewardIcon;

	public Image imgTitleDefault;
	public Image imgTitleTaiwan;

	public static string SPECIAL_ATTENDANCE_KEY = "event_special_attendance";
	public AttendSpecialListController listController;
	private List<string> _allRewardIds;

	/// <summary>
	/// Set by AttendSpecialCell.Refresh. If no cell matches today it stays null and no stamp
	/// animation runs.
	/// </summary>
	public AttendSpecialCell todayRewardItem;

	protected override void PrevOpen() {
		base.PrevOpen();
		btnOk.onClick.AddListener(OnClose);
		bool isTaiwan = PopupLanguage.GetUserLanguage() == "zh-Hant";

		this.imgTitleDefault.gameObject.SetActive(!isTaiwan);
		this.imgTitleTaiwan.gameObject.SetActive(isTaiwan);

		ServerStatic.LineGameEvent eventData = _param["eventData"] as ServerStatic.LineGameEvent;
		// eventData.id is read at once, so the "eventData" entry must be a LineGameEvent.
		SYTARADebug.Log("[Attend] Showing rewards for TYPE: " + eventData.id);
		_allRewardIds = AttendInfo.GetAttendSpecialRewards(eventData);
		txtCheckMessageBox.text = ELocale.DESC_CHECK_REWARD_IN_MSG_BOX.ToString().Locale();
		txtOk.text = ELocale.BTN_OK.ToString().Locale();
		txtGreeting.text = ELocale.DESC_ATTEND_GREETING.ToString().Locale();
		txtRemainTime.text = AttendInfo.GetAttendSpecialLeftTime(eventData.finish_at);
		txtRewardTitle.text = ELocale.TTL_ATTENDANCE_REWARD.ToString().Locale();
		txtEventTime.text = ELocale.DESC_IN_EVENT_TIME.ToString().Locale(GetEventDate(eventData.start_at), GetEventDate(eventData.finish_at));
		// The final reward day shown is the number of reward entries.
		txtLastRewardDay.text = ELocale.DESC_ATTENDANCE_REWARD_DAY.ToString().Locale(_allRewardIds.Count);
		this.SetLastReward();

		// popup must be set before UpdateList, because cells refreshed during it register today's
		// cell with this popup.
		listController.popup = this;
		listController.UpdateList (_allRewardIds);
	}

	public void ReadyStamp() {
		if(todayRewardItem != null) {
			// Hides the stamp for the coroutine's 0.5 s delay. The callback then enables the stamp
			// Image and hides the animator object, leaving the static stamp.
			todayRewardItem.stamp.gameObject.SetActive(false);
			StartCoroutine(todayRewardItem.ShowStamp(delegate() {
				todayRewardItem.stamp.GetComponent<Image>().enabled = true;
				todayRewardItem.stampAnimator.gameObject.SetActive(false);
			}));
		} 
	}

	private void SetLastReward() {
		// The last entry is the final-day reward; this needs a non-empty list.
		ServerStatic.Item item = ItemInfoHandler.GetItemWithIds(_allRewardIds[_allRewardIds.Count - 1]);

		string itemName = item == null ? string.Empty : item.name.Locale();
		string[] itemInfo = _allRewardIds[_allRewardIds.Count - 1].Split(':');
		int itemCount = 0;
		// For an id like "a:b:3" the label becomes "Name 3"; ids without exactly three fields, or
		// with a count of 0, show only the name.
		if (itemInfo.Length == 3) {
			itemCount = int.Parse(itemInfo[2]);
		}
		if (itemCount > 0) {
			itemName = string.Format("{0} {1}", itemName, itemCount);
		}
		txtRewardLabel.text = itemName;

		// 정보 이미지 찾기
		bool isNormalSprite = false;
		// Uses the info sprite first. The fallback regular item sprite is forced to 144x144
		// instead of its native size.
		Sprite itemSprite = ItemInfoHandler.GetItemInfoSpriteWithId(_allRewardIds[_allRewardIds.Count - 1]);
		if(itemSprite == null) {
			itemSprite = ItemInfoHandler.GetItemSpriteWithId(_allRewardIds[_allRewardIds.Count - 1], true, true);
			isNormalSprite = true;
		}

		if (itemSprite != null) {
			lastRewardIcon.gameObject.SetActive(true);
			lastRewardIcon.sprite = itemSprite;
			if(isNormalSprite) {
				lastRewardIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(144, 144);
			} else {
				lastRewardIcon.SetNativeSize();
			}
		} else {
			lastRewardIcon.gameObject.SetActive(false);
		}
	}

	private string GetEventDate(string inFullDate) {
		if (inFullDate.IsNullOrEmpty()) {
			return string.Empty;
		}
		
		// Keeps only the part before the first space, dropping any time. The rest must have at
		// least three '-' fields, and month and day are the second and third.
		int indexOfSpace = inFullDate.IndexOf(" ");
		if (indexOfSpace != -1) {
			inFullDate = inFullDate.Substring(0, indexOfSpace);
		}

		string[] resultDate = inFullDate.Split('-');
		string month = resultDate[1];
		string day = resultDate[2];

		// Turns "07" into "7" to match the GetLocaleMonth keys; "10" stays as it is.
		month = RemoveStaringZero(month);
		day = RemoveStaringZero(day);

		return GetPeriod(month, day);
	}

	private string GetPeriod(string inMonth, string inDate) {
		string result = null;
		string userLanguage = PopupLanguage.GetUserLanguage();
		// "en" gives "Month Day", "th" gives "Day Month", and other languages or null give
		// "Month/Day". A month outside 1–12 leaves the month part empty.
		if(userLanguage != null) {
			switch(userLanguage) {
				case "en" :	result = string.Format("{0} {1}", GetLocaleMonth(inMonth), inDate); break;
				case "th" :	result = string.Format("{1} {0}", GetLocaleMonth(inMonth), inDate); break;
				default : result = string.Format("{0}/{1}", GetLocaleMonth(inMonth), inDate); break;
			}
		} else {
			result = string.Format("{0}/{1}", GetLocaleMonth(inMonth), inDate);
		}
		return result;
	}

	private string GetLocaleMonth(string inMonth) {
		switch (inMonth) {
		case "1":	return ELocale.SYSTEM_JANUARY.ToString().Locale();
		case "2":	return ELocale.SYSTEM_FEBRUARY.ToString().Locale();
		case "3":	return ELocale.SYSTEM_MARCH.ToString().Locale();
		case "4":	return ELocale.SYSTEM_APRIL.ToString().Locale();
		case "5":	return ELocale.SYSTEM_MAY.ToString().Locale();
		case "6":	return ELocale.SYSTEM_JUNE.ToString().Locale();
		case "7":	return ELocale.SYSTEM_JULY.ToString().Locale();
		case "8":	return ELocale.SYSTEM_AUGUST.ToString().Locale();
		case "9":	return ELocale.SYSTEM_SEPTEMBER.ToString().Locale();
		case "10":	return ELocale.SYSTEM_OCTOBER.ToString().Locale();
		case "11":	return ELocale.SYSTEM_NOVEMBER.ToString().Locale();
		case "12":	return ELocale.SYSTEM_DECEMBER.ToString().Locale();
		}
		return string.Empty;
	}

	private string RemoveStaringZero(string inStrNum) {
		// Removes only one leading zero, so "00" becomes "0".
		if (inStrNum.IndexOf("0") == 0) {
			inStrNum = inStrNum.Remove(0, 1);
		}
		return inStrNum;
	}

	private void OnClose() {
		Exit();

	}

	public static ServerStatic.LineGameEvent GetSpecialAttendEvent() {
		// Copies the dictionary values and returns the first match, in enumeration order, whose
		// name equals the key and whose IsVaild returns true; otherwise null.
		List<ServerStatic.LineGameEvent> events = new List<ServerStatic.LineGameEvent>(Statics.Instance.line_game_event.Values);
		int count = events.Count;

		for (int i = 0; i < count; i++) {
			if (events[i].name == SPECIAL_ATTENDANCE_KEY && events[i].IsVaild()) {
				return events[i];
			}
		}
		return null;
	}
}
