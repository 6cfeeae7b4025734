/*
 * Table-view cell for one day of the special attendance event. The list controller calls Refresh
 * with the day's item id string and index. Refresh compares that index with the server's attended
 * count (times) to set the today highlight, the next-day marker and the stamp. It also registers
 * the first today cell with the owning popup, and the popup then runs the ShowStamp coroutine on
 * that cell. ShowStamp waits, plays the stamp animator, then calls the callback.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using AldeLia;
using System.Collections.Generic;
using LitJson;

public class AttendSpecialCell : SYTARATableViewCell
{
	public delegate void OkCallback ();

	public Image defaultBG;
	public Image rewardDayBG;
	public Text txtNumDay;

	public Image stamp;

	public Image imgNextReward;
	public Text txtNextReward;

	public Animator stampAnimator;

	public AttendDailyReward dailyRewardForAttedSpecial;

	public PopupAttendSpecial popup;

	public void Refresh(string inItemIds, int inIndex, bool isLast)
	{
		txtNumDay.text = string.Format("DAY {0}", inIndex + 1);
		if(dailyRewardForAttedSpecial != null) {
			dailyRewardForAttedSpecial.bonus.gameObject.SetActive(false);
			dailyRewardForAttedSpecial.ShowReward(inItemIds, false);
		}

		int today = ServerModel.Instance.line_special_attend.times.IntValue();
		// Index i is today when i + 1 == times and the next day when i == times. With times 3,
		// index 2 is today and index 3 shows the next-reward marker.
		if (inIndex + 1 != today) {
			rewardDayBG.gameObject.SetActive(false);
			if (inIndex == today) {
				this.SetShowNextDay(true);
			} else {
				this.SetShowNextDay(false);
			}
		} else {
			rewardDayBG.gameObject.SetActive(true);
			this.SetShowNextDay(false);

			if(popup != null) {
				// Cells are recycled and may be refreshed again. Only the first today cell starts
				// the animated stamp through the popup. Later refreshes of a today cell show a
				// static stamp and return early, skipping the stamp reset below.
				if(popup.todayRewardItem == null) {
					popup.todayRewardItem = this;
					popup.ReadyStamp();
				} else {
					stampAnimator.enabled = false;
					stamp.gameObject.SetActive(true);
					return;
				}
			}

		}

		// Days before today get a static stamp, and today and later days hide it. Today's stamp is
		// shown by the popup's coroutine instead.
		if (inIndex + 1 >= today) {
			stamp.gameObject.SetActive(false);
		} else {
			stampAnimator.enabled = false;
			stamp.gameObject.SetActive(true);
		}
	}

	public IEnumerator ShowStamp(OkCallback inCallback) {
		yield return new WaitForSeconds(0.5f);
		// The stamp Image stays disabled while the animator plays; the popup's callback enables it
		// once the animation ends.
		stamp.GetComponent<Image>().enabled = false;
		stamp.gameObject.SetActive(true);
		stampAnimator.enabled = true;
		stampAnimator.gameObject.SetActive(true);
		// Yields at least one frame, then keeps waiting each frame while the layer-0 state's
		// length is greater than its normalizedTime.
		do {
			yield return null;
		}while(stampAnimator.GetCurrentAnimatorStateInfo(0).length > stampAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime);

		if (inCallback != null) {
			inCallback();
		}
		
	}

	protected override void Awake() {
		base.Awake();
		stamp.gameObject.SetActive(false);
		stampAnimator.enabled = false;
		txtNextReward.text = ELocale.TTL_ATTEND_NEXT_REWARD.ToString().Locale();
	}

	public void SetShowNextDay(bool isShow) {
		imgNextReward.gameObject.SetActive(isShow);
		txtNextReward.gameObject.SetActive(isShow);
	}
}
