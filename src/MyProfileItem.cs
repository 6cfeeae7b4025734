/*
 * Shows the player's own profile picture and a speech balloon on the map. Awake shows a
 * placeholder image, starts loading the profile URL, starts an endless timer coroutine and hooks
 * the thumbnail button to a profile popup. The coroutine refreshes the balloon with the player's
 * current word every few seconds, or hides it when the word is empty. ShowBalloon then plays a
 * pop-in, hold and pop-out tween.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class MyProfileItem : SYTARABehaviour {

		public Image border;
		public Image thumbnailTmp;
		public UrlImage thumbnail;
		[SerializeField]
		private GameObject balloonObject;
		[SerializeField]
		private Image balloonImg;
		[SerializeField]
		private Text mentText;

		public Button btnMyThumbnail;

		private int _stageNum;

		public int stageNum
		{
			get
			{
				return this._stageNum;
			}
			set
			{
				this._stageNum = value;
			}
		}

		Sequence balloonAction;

		private void Awake()
		{
			thumbnail.gameObject.SetActive(false);
			thumbnailTmp.gameObject.SetActive(true);
			// The real thumbnail stays hidden until SetImageSuccess reports a successful load, so
			// the placeholder remains on failure or when there is no URL.
			if (!GameUserData.it.GetProfileUrl(true).IsNullOrEmpty()) {
				thumbnail.SetImage (GameUserData.it.GetProfileUrl(true), SetImageSuccess);
			}

			StartCoroutine(Co_MentTimer());

			btnMyThumbnail.onClick.AddListener(OnTouchMyThumb);
		}


		private void OnTouchMyThumb()
		{
			Hashtable h = SYTARACommon.Hash("isMe", true);
			PopupManager.it.Show (typeof(PopupProfile), null, h, PopupType.BasicPopup);
		}


		private void SetImageSuccess (bool isSuccess)
		{
			if (isSuccess && thumbnail != null) {
				thumbnail.gameObject.SetActive(true);
			}
		}

		private void SetBalloon(string inWord)
		{
			// Resizes only when the text changes: the width becomes the text's preferred width
			// plus 45, and the height is kept.
			if (mentText.text.IsNullOrEmpty() || mentText.text != inWord)
			{
				mentText.text = inWord;
				float textWidth = mentText.preferredWidth;
				float balHieght = balloonImg.GetComponent<RectTransform>().sizeDelta.y;
				balloonImg.GetComponent<RectTransform>().sizeDelta = new Vector2(textWidth + 45,balHieght);
			} 
			ShowBalloon();
		}


		private IEnumerator Co_MentTimer()
		{
			while (true) {
				// The integer Range excludes its maximum, so the wait is 3 to 6 whole seconds,
				// longer than the 2.4 s balloon animation.
				int rand = Random.Range(3,7);
				if (!ServerModel.Instance.line_user_profile.GetMyWord().IsNullOrEmpty()) {
					SetBalloon(ServerModel.Instance.line_user_profile.GetMyWord());
					balloonObject.SetActive(true);

				} else { 
					balloonObject.SetActive(false);
				}

				yield return new WaitForSeconds(rand);
			}
		}


		private void ShowBalloon()
		{
			if (mentText.text.IsNullOrEmpty()) { return; }
			if (balloonAction != null) {
				// Kill(true) completes the previous sequence before discarding it, so a new show
				// never overlaps an unfinished one.
				balloonAction.Kill(true);
				balloonAction = null;
			}

			balloonAction = DG.Tweening.DOTween.Sequence();
			balloonObject.SetActive(true);
			balloonObject.transform.localScale = Vector3.zero;
			balloonAction.Append (balloonObject.transform.DOScale(1,0.2f));
			balloonAction.AppendInterval(2f)
				.Append(balloonObject.transform.DOScale(0,0.2f)).OnComplete(()=> {
					balloonObject.SetActive(false);
				});
			balloonAction.Play();

		}
		
	
	
	
	
}
