/*
 * Drives the friend panel: Start shows a login prompt for guests or the no-friends text otherwise,
 * and turns on one banner image chosen by the user's language. Load stores today's day stamp, the
 * hearts sent so far and the number needed. It then hands itself to the list controller and shows
 * either a request message or the heart gauge with its reward button. IncreaseHeartSentCount
 * raises the counter, resetting it when the Line-time-zone day stamp has changed, and redraws the
 * gauge. The reward can be claimed once the count reaches the target and the server flag
 * "sentHeartReward" does not already hold today's stamp. Claiming opens a daily-reward popup whose
 * callback writes that flag and clears eligibility.
 */
using System.Collections;
using UnityEngine;
using AldeLia;
using ServerStatic;
using UnityEngine.UI;

public class FriendView : UIBehaviour {

    /// <summary>
    /// Index 0 is the default image, 1 is used for "ja" and 2 for "zh-Hant", so the array needs at
    /// least three entries.
    /// </summary>
    [SerializeField] private GameObject[] imgLines;

    /// <summary>
    /// Generic GridView
    /// </summary>
    public FriendViewController friendViewController;
    private GameObject gaugeBack;
    public GaugeBar gauge;
    public GameObject gaugeBar;

    public Text txtSendHeartGetReward;
    public Text txtSendRequestFriend;


    /// <summary>
    /// Number of hearts needed to unlock the reward; it is the divisor of the gauge fraction and
    /// the cap on _heartSendCount.
    /// </summary>
    private int _rewardCount;
    private int _heartSendCount;
    /// <summary>
    /// Day stamp that _heartSendCount belongs to, compared with today's Line-time-zone stamp to
    /// detect a day change.
    /// </summary>
    private int _heartSendDate;
    public bool isRequest = false;
    public GameObject loginNeeded;
    public Text txtLoginNeeded;
    public Button btnLogin;

    public GameObject noFriends;
    public Text txtNoFriends;

    public Button btnGetReward;
    public Text txtGaugeMsg;

    /// <summary>
    /// Cleared when the server flag shows today's reward was taken or after claiming, and set again
    /// when a day change is detected.
    /// </summary>
    private bool _canGetRewardToday = false;

    void Start () {
        if (Sns.Instance.isGuest) {
            noFriends.SetActive (false);
            loginNeeded.SetActive (true);
            txtLoginNeeded.text = ELocale.DESC_LINE_LOGIN_NEEDED.ToString ().Locale ();
            btnLogin.onClick.AddListener (PopupMessageBox.ReLineLogin);
        } else { 
            txtNoFriends.text = ELocale.DESC_NO_FRIENDS.ToString ().Locale ();
            loginNeeded.SetActive (false);
        }

        // Every image is hidden first so that only the one chosen below stays visible.
        for (int i = 0; i < imgLines.Length; i++) {
            imgLines [i].gameObject.SetActive (false);
        }

        // A null or empty language falls back to index 0, the same as any language the switch does
        // not list.
        if (PopupLanguage.GetUserLanguage ().IsNullOrEmpty ()) {
            imgLines [0].gameObject.SetActive (true);
        } else {
            switch (PopupLanguage.GetUserLanguage ()) {
                case "ja":
                    imgLines [1].gameObject.SetActive (true);
                    break;
                case "zh-Hant":
                    imgLines [2].gameObject.SetActive (true);
                    break;
                    default:
                        imgLines [0].gameObject.SetActive (true);
                    break;
            }
        }
    }


	/// <summary>
	/// 初期ロード
	/// </summary>
	/// <param name="todayDate">本日の日付UTC</param>
	/// <param name="myCount">ハートプレゼント済み回数</param>
	/// <param name="maxCount">必要なプレゼント数</param>
	/// <param name="inRequest">リクエスト送信</param>
	public void Load ( int todayDate , int myCount, int maxCount, bool inRequest ) {
        this.loginNeeded.SetActive (false);

        _heartSendDate = todayDate;
        _heartSendCount = myCount;
        _rewardCount = maxCount;
        isRequest = inRequest;
	
		// The view reference is assigned before UpdateList runs.
		this.friendViewController.view 	= this; 
        this.friendViewController.UpdateList (null);

        // Must be computed before SetGauge below, which reads it to decide whether the gauge is
        // shown.
        _canGetRewardToday = CheckCanGetRewardToday ();

        txtGaugeMsg.text = string.Empty;

        if (inRequest) {
            ShowRequestMessage ();
        } else {
            txtSendRequestFriend.gameObject.SetActive (false);
            txtSendHeartGetReward.text = ELocale.DESC_SEND_HEART_GET_REWARD.ToString ().Locale ();
            btnGetReward.onClick.AddListener (OnTouchGetReward);
            // On the first draw SetGauge passes false as the second argument to GaugeBar.SetGauge.
            SetGauge (true);
        }
	}

    void ShowRequestMessage() {
        gauge.gameObject.SetActive (false);
        txtSendHeartGetReward.gameObject.SetActive (false);
        // Here name is this component's object name, and the request text is shown only when it is
        // non-empty.
        if (!name.IsNullOrEmpty ()) {
            txtSendRequestFriend.text = ELocale.DESC_PLZHEART_TEXT.ToString ().Locale ();
        } else {
            txtSendRequestFriend.gameObject.SetActive (false);
        }
    }

    /// <summary>
    /// 本日のリワード獲得可能状動チェック
    /// </summary>
    /// <returns><c>true</c>, if can get reward today was checked, <c>false</c> otherwise.</returns>
    bool CheckCanGetRewardToday() {
        // Any "sentHeartReward" entry whose value is at or after today's stamp means the reward
        // was already taken; for example a stored 1000 against today's 1000 returns false, while
        // against 1001 the scan continues.
        for (int i = 0; i < ServerModel.Instance.line_user_flag_list.Count; i++) {
            if (ServerModel.Instance.line_user_flag_list [i].key == "sentHeartReward") {
                int date;
                // If the value does not parse, TryParse leaves date at 0.
                int.TryParse (ServerModel.Instance.line_user_flag_list [i].value, out date);
                if (date >= SyncTimeUtil.GetDayTimeStampTodayTimeZone (SyncTimeUtil.TimeZoneFactor.Line).IntValue ()) {
                    SYTARADebug.Log ("[SendHeartReward] Get Reward Today Already!!");
                    return false;
                }
            }
        }
        SYTARADebug.Log ("[SendHeartReward] Can Get Reward Today");
        return true;
    }

    /// <summary>
    /// ハートを送った回数を1増やす
    /// </summary>
    public void IncreaseHeartSentCount () {
        SYTARADebug.Log ("[SendHeartReward] Prev. Heart sent date: " + _heartSendDate);
        SYTARADebug.Log ("[SendHeartReward] This Heart sent date: " + SyncTimeUtil.GetDayTimeStampTodayTimeZone (SyncTimeUtil.TimeZoneFactor.Line).IntValue ());
        if (_heartSendDate != SyncTimeUtil.GetDayTimeStampTodayTimeZone (SyncTimeUtil.TimeZoneFactor.Line).IntValue ()) { // 送信日が日付変更線を跨いだ場合、送信回数をリセットする
            SYTARADebug.Log ("[SendHeartReward] Day changed! Reset SendHeart Count!");
            _heartSendCount = 0;
            _heartSendDate = SyncTimeUtil.GetDayTimeStampTodayTimeZone (SyncTimeUtil.TimeZoneFactor.Line).IntValue ();
            _canGetRewardToday = true;//送信数リセット時、リワード獲得可能状態に戻す
        }

        // The count is capped at the target, so with a target of 5 another send at 5 stays at 5
        // and the gauge fraction never goes above 1.
        if (_heartSendCount < _rewardCount) {
            _heartSendCount++;   
        }

        SetGauge ();
    }

    /// <summary>
    /// ゲージのセット
    /// </summary>
    /// <param name="isInitialize">Is initialize.</param>
    void SetGauge(bool isInitialize = false) {
        gaugeBar.gameObject.SetActive (_canGetRewardToday);
        if (_canGetRewardToday) { // （現在）リワード受取済みの場合はゲージを表示しない
            // With 3 of 5 the label is "3 / 5", the fill is 0.6 and there is no message; at 5 of 5
            // the label is empty, the fill is 1.0 and the touch-reward message appears.
            var txt = _heartSendCount < _rewardCount ? string.Format ("{0} / {1}", _heartSendCount, _rewardCount) : string.Empty;
            gauge.SetGauge ((float)_heartSendCount / (float)_rewardCount, !isInitialize, txt);
            txtGaugeMsg.text = _heartSendCount < _rewardCount ? string.Empty : ELocale.DESC_TOUCH_REWARD.ToString ().Locale ();
        } else {
            // When the reward is not available the gauge bar is hidden and only the next-day
            // message is shown.
            txtGaugeMsg.text = ELocale.DESC_REWARD_NEXT_DAY.ToString ().Locale ();
        }
    }
    /// <summary>
    /// リワード獲得
    /// </summary>
    private void OnTouchGetReward()
    {
        // The button listener is always attached, so both conditions are checked here before the
        // popup can open.
        if (_heartSendCount < _rewardCount || !_canGetRewardToday)
            return;

        var param = SYTARACommon.Hash("type",3, "enableBackKey", false, "play", true);
        PopupManager.it.Show(typeof(PopupDailyReward), OnGetDailyReward, param, PopupType.BasicPopup);
    }

    private void OnGetDailyReward(System.Collections.Hashtable data = null) 
    {
        // The loading overlay stays visible until the server reply arrives.
        PopupManager.it.SetLoadingVisible (true);
        // Stores _heartSendDate under "sentHeartReward", the value CheckCanGetRewardToday later
        // compares with today. On reply the gauge is redrawn with eligibility cleared, which hides
        // the bar and shows the next-day message.
        Server.Instance.lineUserflag_update ((isSuccess) => {
            PopupManager.it.SetLoadingVisible (false);
            _canGetRewardToday = false;
            SetGauge (false);
            return;
        },
                                             "sentHeartReward",
                                             _heartSendDate.ToString (),
                                             false);
    }

} // Class
