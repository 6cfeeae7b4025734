/*
 * Regular seven-day attendance popup. PrevOpen picks the title image by language, reads the
 * attendance type from _param["type"], shows the remaining time and builds the grid through
 * SetReward. SetReward creates seven AttendDaily cells, gives each its day's reward, and sets
 * highlight, next-day marker and stamp by comparing the index with the server's attended count. It
 * also keeps today's cell, and PostOpen plays its stamp animation.
 */
using UnityEngine;
using AldeLia;
using System.Collections.Generic;
using UnityEngine.UI;

[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupAttend/PopupAttend")]
public class PopupAttend : BasePopup {

	public Text txtGreeting;

	public Text txtRemainTime;

	public Text txtCheckMsgBox;
	
	public Text txtOk;
	public Button btnOk;

	public Image imgTitleDefault;
	public Image imgTitleTaiwan;
	
	private int _attendType;
	private AttendDaily _todayItem;

	protected override void PrevOpen() {
		base.PrevOpen();
		bool isTaiwan = PopupLanguage.GetUserLanguage() == "zh-Hant";

		this.imgTitleDefault.gameObject.SetActive(!isTaiwan);
		this.imgTitleTaiwan.gameObject.SetActive(isTaiwan);

		txtGreeting.text = ELocale.DESC_ATTEND_GREETING.ToString().Locale();
		txtCheckMsgBox.text = ELocale.DESC_CHECK_REWARD_IN_MSG_BOX.ToString().Locale();
		txtOk.text = ELocale.BTN_OK.ToString().Locale();
		string typeString = _param["type"].ToString();
		// If "type" doesn't parse, TryParse leaves _attendType at 0.
		int.TryParse(typeString, out _attendType);
		SYTARADebug.Log("[Attend] Showing rewards for TYPE: " + this._attendType);


		txtRemainTime.text = AttendInfo.GetAttendLeftTime(ServerModel.Instance.line_attend_info.endOfAType);
		SetReward();
		
		btnOk.onClick.AddListener(OnClose);
	}

	protected override void PostOpen() {
		base.PostOpen();

		if (this._todayItem != null) {
			this._todayItem.ShowStampAnimation();
		}
	}
	
	private void OnCompleteGetReward() {
		btnOk.onClick.AddListener(OnClose);
	}

	private void OnClose() {
		Exit();
	}


	
	
	private void SetReward() {
		int cellMarginX = 134;
		int cellMarginY = -170;
		// times is the number of attended days; int.Parse throws if it is not an integer.
		int today = int.Parse (ServerModel.Instance.line_attend.times);

		// rewards[i] is read for i from 0 to 6, so the list needs at least seven entries.
		List<ServerStatic.AttendReward> rewards = AttendInfo.GetRewardWithType(_attendType);

		for (int i = 0; i < 7; i++) {
			SYTARADebug.Log("cell count" + rewards.Count);
			Object dailyObj = Resources.Load("Common_Asset/Prefab/Popup/PopupAttend/AttendDaily");
			GameObject obj = Instantiate(dailyObj) as GameObject;
			obj.transform.SetParent(_bg, false);
			AttendDaily item = obj.GetComponent(typeof(AttendDaily)) as AttendDaily;
			// Row one (i 0–3) sits at y -70 with x -202, -68, 66 and 200; row two (i 4–6) sits at
			// y -240 and starts again at x -202.
			obj.transform.localPosition = new Vector3(-202 + cellMarginX * (i % 4), -70 + cellMarginY * (i / 4));

			// The seventh cell is widened to 252 and its x doubled: i = 6 has i % 4 = 2, so x 66
			// becomes 132. Only this cell keeps its plus image.
			if (i == 6) {
				item.defaultBG.rectTransform.sizeDelta = item.rewardDayBG.rectTransform.sizeDelta = new Vector2(252, item.defaultBG.rectTransform.sizeDelta.y);
				obj.transform.localPosition = new Vector3(obj.transform.localPosition.x * 2, obj.transform.localPosition.y);
			} else {
				item.imgPlus.gameObject.SetActive(false);
			}
			item.SetReward(i, rewards[i]);

			// With times 3, index 2 is today and is kept as _todayItem, and index 3 shows the
			// next-reward marker. With times 0, no cell is today.
			if (i + 1 != today) {
				item.rewardDayBG.gameObject.SetActive(false);
				if (i == today) {
					item.SetShowNextDay(true);
				} else {
					item.SetShowNextDay(false);
				}
			} else {
				item.SetShowNextDay(false);
				this._todayItem = item;
			}

			// Future days hide the stamp. Today keeps the stamp with its Image disabled, so only
			// the animation from PostOpen shows. Past days get a static stamp.
			if (i + 1 > today) {
				item.stamp.gameObject.SetActive(false);
			} else if (i + 1 == today) {
				item.stamp.GetComponent<Image>().enabled = false;
			} else {
				item.HideStampAnimation();
				item.stamp.GetComponent<Image>().enabled = true;
			}
		}
	}
	/// <summary>
	/// Shows the attendance end countdown in a system alert marked with a [Dev] prefix.
	/// </summary>
	private void ShowLeftTimeDebug() {
		PopupManager.it.Alert(
			string.Format ("[Dev] 출석부 종료까지 남은 시간 : {0}", AttendInfo.GetAttendLeftTime(ServerModel.Instance.line_attend_info.endOfAType)), PopupType.SystemPopup);
	}
}
