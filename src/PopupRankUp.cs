/*
 * Plays the rank-up celebration: the player's card falls onto a row of up to three overtaken
 * friends, bounces back, and then fireworks and buttons appear. PrevOpen reads the type, friend
 * list, stage, score and rank from the open parameters and builds the cards from prefabs under
 * _bg. It then starts the chain StartAnimationFall, StartAnimationBounceBack and
 * StartAnimationEnd, with each step triggered when the player card's tween completes. ShowButton
 * runs 0.8 s later and reveals the title, ribbons and buttons. A timeline-post button appears only
 * for score ranking at first place, and guests get a login prompt instead of posting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupRankUp/PopupRankUp")]
public class PopupRankUp : BasePopup {
	/// <summary>
	/// Horizontal spot the OK button moves to when the post button shares its row.
	/// </summary>
	private const int POS_LEFT = -140;
	private const float FALL_TIME = 0.5f;
	private const float RISING_TIME = 0.2f;

	public enum RankType { STAGE, SCORE }
	public Button btnOK;
	public Button btnPost;
	public Text txtTitle, txtAheadNumFriends;
	public Text txtOK;

	public Text txtPost;
	public Text txtPostDisabled;
	public Image imgPostDisabled;

	public GameObject stageRibbon, scoreRibbon;
	private MyRankUpItem meItem; //bg/top/miniboard
	/// <summary>
	/// Filled by CreateFriendItemAt; the animation loops walk this list so that all the cards move
	/// together.
	/// </summary>
	private List<FriendRankUpItem> friendItem; //bg/top/first, second, third

	public Animator firework; //firework/firework
	public Canvas canvasForDim;
	public List<Renderer> particleRenderer;

	private RankType _rankType;
	private int _numStage;
	private int _currentRank;
	private int _myScore;

	void Start () {
		firework.enabled = false;
		firework.gameObject.SetActive (false);
	}

	protected override void Initialize ()
	{
		txtOK.text = AppExtensionMethod.Locale (ELocale.BTN_OK.ToString ());
		txtPost.text = txtPostDisabled.text = AppExtensionMethod.Locale (ELocale.BTN_TIMELINE.ToString());
		txtPostDisabled.gameObject.SetActive(false);
		imgPostDisabled.gameObject.SetActive (false);
	}

	void SetVisibleElements(bool isVisible = true){
		stageRibbon.SetActive (isVisible);
		scoreRibbon.SetActive (isVisible);
		txtTitle.gameObject.SetActive (isVisible);
		txtAheadNumFriends.gameObject.SetActive (isVisible);
		btnOK.gameObject.SetActive (isVisible);
		btnPost.gameObject.SetActive (isVisible);

		if (isVisible)
			SetButtonStatus (_currentRank);
	}

	protected override void PrevOpen ()
	{
		base.PrevOpen ();
		// The dim canvas sits two orders below the popup and the particles one above the dim, so
		// the effects draw between the dim and the popup.
		canvasForDim.sortingOrder = sortingOrder - 2;
		for (int i = 0; i < particleRenderer.Count; i++) {
			particleRenderer [i].sortingOrder = canvasForDim.sortingOrder + 1;
		}

		this._rankType = (RankType)_param["type"];
		List<string> List = (List<string>)_param ["friendList"];
		this._numStage = (int)_param ["stage"];
		// Missing optional keys default to -1; currentRank is zero-based and shown as
		// currentRank+1, so 0 means first place.
		this._myScore = _param.ContainsKey("myScore") ? (int)_param ["myScore"] : -1;
		this._currentRank = _param.ContainsKey("currentRank") ? (int)_param ["currentRank"] : -1;

		if (_rankType == RankType.SCORE) {
			string ten = AppExtensionMethod.SetTextColor ((_currentRank + 1).ToString (), "ECE740FF");
			txtTitle.text = AppExtensionMethod.Locale (ELocale.TTL_RANK_UP_SCORE.ToString (), ten);	
		} else {
			txtTitle.text = AppExtensionMethod.Locale (ELocale.TTL_RANK_UP_STAGE.ToString ());
		}

		txtAheadNumFriends.text = AppExtensionMethod.Locale (ELocale.DESC_AHEAD_NUM_FRIENDS.ToString (), List.Count);
		// Everything except the cards stays hidden until ShowButton runs after the animation.
		SetVisibleElements (false);
		this.friendItem = new List<FriendRankUpItem>();

		// Stage ranking passes -1 and the cards hide their badges; score ranking passes the
		// player's one-based rank, and the friends are numbered after it.
		SetFriendItem(List, _rankType == RankType.SCORE ? _currentRank+1 : -1);
		SetMyItem (_rankType == RankType.SCORE ? _currentRank+1 : -1, _myScore);

		StartAnimationFall ();

		btnOK.onClick.AddListener (() => {
			Exit(true);
		});

		btnPost.onClick.AddListener (ConfirmPostTimeline);
	}

	private void ConfirmPostTimeline(){
		if (Sns.Instance.isGuest)
        {
            // Guests must log in first; confirming creates a new MigrationHandler object that
            // starts the login instead of posting.
            string str = $"{AppExtensionMethod.Locale(ELocale.DESC_LINE_LOGIN_NEEDED.ToString())}\n{AppExtensionMethod.Locale(ELocale.MSG_CONFIRM_LINE_LOGIN.ToString())}";
            PopupManager.it.Confirm(str,
                (BasePopup.Callback)delegate (Hashtable Hashtable)
                {
                    var handler = new GameObject().AddComponent<MigrationHandler>();
                    handler.Login();
                }, null , PopupType.SystemPopup);
		}
		else
        {
            PopupManager.it.Confirm(AppExtensionMethod.Locale(ELocale.DESC_CONFIRM_POST_TIMELINE.ToString()),
                (BasePopup.Callback)delegate (Hashtable Hashtable)
                {
                    OnPostTimeline();
                }, null, PopupType.SystemPopup);
		}
	}

	private void DeactivateTimeLineButton(){
		btnPost.gameObject.GetComponent<Image>().enabled = false;
		btnPost.interactable = false;
		imgPostDisabled.gameObject.SetActive (true);
		txtPostDisabled.gameObject.SetActive (true);
	}

	private void OnPostTimeline(){
		// The loading overlay covers the wait for the post result and is cleared before success is
		// checked.
		PopupManager.it.SetLoadingVisible (true);
		Sns.Instance.PostAction((bool isSuccess)=>{
			PopupManager.it.SetLoadingVisible (false);
			if(isSuccess)
            {
                // On success the post button is greyed out and a dialog offers to open the
                // messaging app through OnGotoTimeline; a failure only clears the overlay.
                DeactivateTimeLineButton();
                PopupManager.it.Confirm(AppExtensionMethod.Locale(ELocale.DESC_TIMELINE.ToString()),
                    OnGotoTimeline, null, PopupType.SystemPopup);

				var social = new Growthy.SocialLog();
				social.L_TAG = Growthy.SocialLog.TAG.SOCIAL;
				social.L_RSN = Growthy.SocialLog.ERsn.POSTING_RANKING_TOP;
				LogManager.SendSocialLog (social);

			}
		}, SnsDataLine.PostType.ScoreNo1, AppExtensionMethod.Locale(ELocale.DESC_TIMELINE_SCORENO1BOAST.ToString(), _numStage, _myScore));
	}

	void OnGotoTimeline(Hashtable data = null){
		AppManager.it.GoToLineApp();
	}

	void SetButtonStatus(int inRank){
		if (_rankType == RankType.SCORE) {
			// Rank 0 is first place: the post button shows and OK shifts left to POS_LEFT to make
			// room; otherwise OK keeps its prefab position.
			if (inRank == 0) {
				btnPost.gameObject.SetActive (true);
				btnOK.transform.localPosition = new Vector3 (POS_LEFT, btnOK.transform.localPosition.y);
			} else {
				btnPost.gameObject.SetActive (false);
			}
		} else {
			btnPost.gameObject.SetActive (false);
		}
	}

	void SetFriendItem(List<string> inList, int myRanking = -1){
		Object prefab = Resources.Load ("Common_Asset/Prefab/Popup/PopupRankUp/FriendRankUpItem");

		// Cards are 162 apart and the row is centred by count: three at -164, -2 and 160, two at
		// -83 and 79, one at -2. Only the first three friends get cards.
		if (inList.Count >= 3) {
			for (int i = 0; i < 3; i++) {
				FriendRankUpItem eachItem = CreateFriendItemAt (prefab, -164 + (162 * i));
				eachItem.SetItemWith (inList[i], myRanking + i + 1, this._rankType, this._numStage);
			}
		} else if (inList.Count == 2) {
			for (int i = 0; i < inList.Count; i++) {
				FriendRankUpItem eachItem = CreateFriendItemAt (prefab, -83 + (162 * i));
				eachItem.SetItemWith (inList[i], myRanking + i + 1, this._rankType, this._numStage);
			}
		} else {
			FriendRankUpItem eachItem = CreateFriendItemAt (prefab, -2);
			eachItem.SetItemWith (inList[0], myRanking + 1, this._rankType, this._numStage);
		}
	}

	FriendRankUpItem CreateFriendItemAt(Object inObj, float posX){
		GameObject item = Instantiate (inObj) as GameObject;
		// Parented without keeping the world position, so the local coordinates set next are
		// relative to the popup background.
		item.transform.SetParent (_bg, false);
		item.transform.localPosition = new Vector3 (posX, 0f);
		FriendRankUpItem script = item.GetComponent (typeof(FriendRankUpItem)) as FriendRankUpItem;
		friendItem.Add (script);
		return script;
	}

	void SetMyItem(int myRanking, int myScore){
		Object prefab = Resources.Load ("Common_Asset/Prefab/Popup/PopupRankUp/MyRankUpItem");
		GameObject item = Instantiate (prefab) as GameObject;
		item.transform.SetParent (_bg, false);
		// The player card starts high above, at y 857, and falls into place during
		// StartAnimationFall.
		item.transform.localPosition = new Vector3 (0f, 857);
		meItem = item.GetComponent (typeof(MyRankUpItem)) as MyRankUpItem;
		meItem.SetItemWith (myRanking, myScore, this._rankType, this._numStage);
	}

	void StartAnimationFall(){
		SoundManager.it.PlaySFX ("sfx_friend_over", false);
		// Only the player card's tween has OnComplete, so its timing drives the next step; the
		// friend cards fall to -315 and squash to 0.1 height over the same 0.5 s.
		meItem.transform.DOLocalMoveY (-100, FALL_TIME).SetEase(Ease.InCirc).OnComplete (StartAnimationBounceBack);
		Sequence seq = DOTween.Sequence ();
		for (int i = 0; i < friendItem.Count; i++) {
			friendItem [i].transform.DOLocalMoveY (-315, FALL_TIME).SetEase (Ease.InCirc);
			friendItem [i].transform.DOScaleY (0.1f, FALL_TIME).SetEase (Ease.InExpo);
		}
	}

	void StartAnimationBounceBack(){
		// The player card rises to 116 while the friends spring back to -285 at full height and
		// start their spinning stars.
		meItem.transform.DOLocalMoveY (116, 0.5f).SetEase(Ease.InOutBack).OnComplete(StartAnimationEnd);
		for(int i=0; i<friendItem.Count; i++){
			friendItem[i].transform.DOLocalMoveY (-285, 0.5f).SetEase(Ease.InOutBack);
			friendItem[i].transform.DOScaleY (1, 0.5f).SetEase(Ease.OutBounce);
			friendItem[i].ShowSpinStar ();
		}
	}

	void StartAnimationEnd(){
		meItem.ShowMyInfo ();
		ShowFireworks ();
		// The buttons appear 0.8 s after the fireworks start; Invoke finds ShowButton by name, so
		// renaming the method breaks this call.
		Invoke ("ShowButton", 0.8f);
	}

	void ShowButton(){
		SetVisibleElements ();
	}

	void ShowFireworks(){
		firework.enabled = true;
		firework.gameObject.SetActive (true);
	}
}
