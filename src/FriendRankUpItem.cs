/*
 * Shows one overtaken friend's card in the rank-up popup and lets the player send that friend a
 * boast. PopupRankUp creates the card and calls SetItemWith, which looks the friend up in
 * ServerModel's friend map by user id. It also stores the rank type, stage number and friend
 * record that SendBoast uses later. Start wires the boast button and hides the spinning star and
 * the disabled-state visuals, and the popup's bounce animation calls ShowSpinStar. A confirmed
 * boast greys out the button, queues a notice, sends a score or stage overtake message and records
 * a social log entry.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class FriendRankUpItem : UIBehaviour {
	public UrlImage profile; 	//profile_mask/profile
	public Text txtBadge; 		//bg/badge/stage_image/num
	public Image badge;

	public Animator spinStar;
	public Button btnBoast;    //bg/btnSimple/btn_bubble
	public Text txtBoat;    //bg/btnSimple/btn_bubble/boast
	public Image imgBoastDisabled;
	public Text txtBoastDisabled;

	/// <summary>
	/// Set by SetItemWith and read when a boast is confirmed; they choose the message type and
	/// supply its stage argument.
	/// </summary>
	private PopupRankUp.RankType _rankType;
	private int _numStage;
	private ServerData.LineFriend _friendData;

	void Start(){
		// The live and disabled labels get the same localized text, so swapping them in
		// DeactivateBoastButton keeps the wording.
		txtBoat.text = txtBoastDisabled.text = AppExtensionMethod.Locale(ELocale.BTN_BOAST.ToString());
		// The animator is disabled and its object hidden until ShowSpinStar turns both on during
		// the popup's bounce-back.
		spinStar.enabled = false;
		spinStar.gameObject.SetActive(false);
		btnBoast.onClick.AddListener (SendBoast);
		imgBoastDisabled.gameObject.SetActive (false);
		txtBoastDisabled.gameObject.SetActive (false);
	}

	public void ShowSpinStar(){
		spinStar.enabled = true;
		spinStar.gameObject.SetActive (true);
	}

	public void SetItemWith(string uid, int inRank, PopupRankUp.RankType inType, int inStageNumber){
		// An unknown uid writes a warning and an error report, then returns with the fields unset,
		// so the card keeps its prefab defaults.
		if (!ServerModel.Instance.friend_set_by_user_id.ContainsKey (uid)) {
			AldeLia.SYTARADebug.LogWarning("LineFriend Data not exsist!");
			LineSDK.TridentSDKManager.Instance.SendNeloLog(Trident.NeloServiceLogType.NeloServiceLogError, ENelo.ENeloPlace.FRIEND.ToString(), 7005.ToString(), ENelo.ENeloErrorMessage.EMPTY_LINE_FRIEND.ToString(), "FriendRankUpItem_SetItemWith");
			return;
		}

		this._numStage = inStageNumber;
		this._rankType = inType;
		this._friendData = ServerModel.Instance.friend_set_by_user_id [uid];
		// The profile stays hidden until the image load callback reports success; the null check
		// in the callback covers a card destroyed before the download ends.
		profile.gameObject.SetActive (false);
		if (_friendData != null && !this._friendData.GetProfileUrl().IsNullOrEmpty())
			profile.SetImage (this._friendData.GetProfileUrl(), (bool isSuccess)=>{
				if(profile != null)
					profile.gameObject.SetActive (isSuccess);
			});

		// Only score ranking shows a numeric badge; stage ranking hides the whole badge. The popup
		// passes each friend's new position, e.g. 2, 3 and 4 when the player is first.
		if (inType == PopupRankUp.RankType.SCORE)
			this.txtBadge.text = inRank.ToString ();
		else
			this.badge.gameObject.SetActive (false);
	}

	/// <summary>
	/// Hides the button's own image and blocks clicks, then shows the disabled image and label in
	/// its place so this card cannot be clicked again.
	/// </summary>
	private void DeactivateBoastButton(){
		btnBoast.gameObject.GetComponent<Image>().enabled = false;
		btnBoast.interactable = false;
		imgBoastDisabled.gameObject.SetActive (true);
		txtBoastDisabled.gameObject.SetActive (true);
	}

	/// <summary>
	/// Asks for confirmation with a message naming the friend; all the work happens in the OK
	/// callback.
	/// </summary>
	private void SendBoast(){
        PopupManager.it.Confirm(
            AppExtensionMethod.Locale(ELocale.MSG_CONFIRM_BOAST.ToString(),
            AppExtensionMethod.Locale(ELocale.MSG_SIR.ToString(), _friendData.GetUserName())),
            (BasePopup.Callback)delegate (Hashtable Hashtable)
            {
                // A friend who blocks messages gets no boast; the player sees only a queued
                // blocked notice, and the button stays active.
                if (!_friendData.IsLineMsgBlocked())
                {
                    DeactivateBoastButton();
                    MsgQueueManager.it.push(EMsgType.SendBoast, _friendData.GetUserName());

                    // Score ranking sends a score overtake, and every other type sends a stage
                    // overtake.
                    if (_rankType == PopupRankUp.RankType.SCORE)
                        SendOvertakeScoreMessage();
                    else
                        SendOvertakeStageMessage();
                    // Records the boast in the social log, keyed by the friend's platform id.
                    var social = new Growthy.SocialLog();
                    social.L_TAG = Growthy.SocialLog.TAG.SOCIAL;
                    social.L_RSN = Growthy.SocialLog.ERsn.SHOW_OFF;
                    social.L_FRN_MID = _friendData.platform_id;
                    LogManager.SendSocialLog(social);

                }
                else
                {
                    MsgQueueManager.it.push(EMsgType.LineMsgBlocked, _friendData.GetUserName());
                }
            },
            null, PopupType.SystemPopup);
	}

	private void SendOvertakeStageMessage(){
		// Sends the stage number and the friend's name; the result goes to
		// OnSendResponse_OvertakeStage, which logs only when the send succeeded.
		SnsMsgSender.OvertakeStage (this.OnSendResponse_OvertakeStage, _friendData.platform_id, _numStage.ToString (), _friendData.GetUserName(false));
	}

	private void OnSendResponse_OvertakeStage(bool OnSend, string pId){
		if (OnSend)
			AldeLia.SYTARADebug.Log ("[LINE MSG] Overtake STAGE");
	}

	private void SendOvertakeScoreMessage(){
		// The score overtake also carries the stage number, not a score.
		SnsMsgSender.OvertakeScore (this.OnSendResponse_OvertakeScore, _friendData.platform_id, _numStage.ToString());
	}

	private void OnSendResponse_OvertakeScore(bool OnSend, string pId){
		if (OnSend)
			AldeLia.SYTARADebug.Log ("[LINE MSG] Overtake SCORE");
	}
}
