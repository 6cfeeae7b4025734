/*
 * Builds one day cell of the seven-day attendance board. SetReward writes the day label, loads the
 * reward prefab from Resources and places it under this cell. For the seventh day (index 6) it
 * moves that reward left and adds a second bonus copy on the right. Awake hides the stamp, and the
 * owning popup later switches it with ShowStampAnimation or HideStampAnimation; SetShowNextDay
 * toggles the next-reward marker.
 */
using UnityEngine;
using UnityEngine.UI;
using AldeLia;

public class AttendDaily : UIBehaviour {

	public delegate void OkCallback ();

	public Image defaultBG;
	public Image rewardDayBG;
	public Text txtNumDay;

	public Image stamp;

	public Image imgNextReward;
	public Text txtNextReward;

	public void ShowStampAnimation() {
		stamp.gameObject.SetActive(true);
		stampAnimator.enabled = true;
		stampAnimator.gameObject.SetActive(true);
	}

	/// <summary>
	/// Makes the stamp object active but turns off and hides the animator, so only a static stamp
	/// remains; the caller enables the stamp Image separately for past days.
	/// </summary>
	public void HideStampAnimation() {
		stamp.gameObject.SetActive(true);
		stampAnimator.enabled=false;
		stampAnimator.gameObject.SetActive(false);
	}

	public Image imgPlus;

	public Animator stampAnimator;

	protected override void Awake() {
		base.Awake();
		stamp.gameObject.SetActive(false);
		stampAnimator.enabled = false;
		txtNextReward.text = ELocale.TTL_ATTEND_NEXT_REWARD.ToString().Locale();
	}

	public void SetReward(int inDay, ServerStatic.AttendReward inRewardData) {
		// inDay is zero-based, so index 0 is shown as "DAY 1".
		txtNumDay.text = string.Format("DAY {0}", inDay + 1);
		Object dailyRewardObj = Resources.Load("Common_Asset/Prefab/Popup/PopupAttend/AttendReward");
		GameObject rewardObj = Instantiate(dailyRewardObj) as GameObject;
		rewardObj.transform.SetParent(transform, false);
		AttendDailyReward reward = rewardObj.GetComponent(typeof(AttendDailyReward)) as AttendDailyReward;
		reward.bonus.gameObject.SetActive(false);
		reward.ShowReward(inRewardData.item_ids);
		// Index 6 is the seventh day: the main reward moves to x = -66 and MakeBonusReward puts
		// the second item id at x = 68 beside it.
		if(inDay == 6) {
			rewardObj.transform.localPosition = new Vector3(-66, rewardObj.transform.localPosition.y);
			MakeBonusReward(dailyRewardObj, inRewardData);
		}
	}

	/// <summary>
	/// Reuses the prefab already loaded by SetReward; ShowReward with true reads the second
	/// comma-separated id and leaves the copy unchanged if there is none.
	/// </summary>
	private void MakeBonusReward(Object obj, ServerStatic.AttendReward inBonusRewardData) {
		GameObject bonusRewardObj = Instantiate(obj) as GameObject;
		bonusRewardObj.transform.SetParent(transform, false);
		AttendDailyReward bonusReward = bonusRewardObj.GetComponent(typeof(AttendDailyReward)) as AttendDailyReward;
		bonusRewardObj.transform.localPosition = new Vector3(68, bonusRewardObj.transform.localPosition.y);
		bonusReward.ShowReward(inBonusRewardData.item_ids, true);
	}	 

	public void SetShowNextDay(bool isShow) {
		imgNextReward.gameObject.SetActive(isShow);
		txtNextReward.gameObject.SetActive(isShow);
	}
}
