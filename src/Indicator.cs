/*
 * Single slide-down message banner. ShowIndicator moves the banner to local y 520 in 0.4 s. After
 * that tween it waits 1.5 s, slides to y 620 in 0.3 s and clears isShow. The normal path then asks
 * MsgQueueManager to check for the next message. ShowItemUseIndicator uses a narrower width and
 * refuses calls while a banner is showing. Its return path never notifies the queue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using AldeLia;

public class Indicator : SYTARABehaviour {
	private const float TIME_IN = 0.4f;

	private const float TIME_HANG = 1.5f;

	private const float TIME_OUT = 0.3f;

	[SerializeField]
	private Image imgBg;

	[SerializeField]
	private Text txtMessage;

	private bool _isShow;

	public static Indicator Instance;

	public bool isShow {
		get {
			return this._isShow;
		}
	}

	/// <summary>
	/// Keeps the first instance and destroys the GameObject of any later duplicate.
	/// </summary>
	private void Awake() {
		if (Indicator.Instance == null) {
			Indicator.Instance = this;
		} else if (Indicator.Instance != this) {
			Object.Destroy(base.gameObject);
		}
	}

	public void ShowIndicator(string text) {
		this._isShow = true;
		this.txtMessage.text = text;
		// Width is 240 plus 14 per character: a 10-character message gives 380 by 63.
		this.imgBg.GetComponent<RectTransform>().sizeDelta = new Vector2(240 + this.txtMessage.text.Length * 14, 63f);
		TweenSettingsExtensions.OnComplete<Tweener>(this.transform.DOLocalMoveY(520f, TIME_IN, true), new TweenCallback(this.OnCompleteTween));
	}

	private void OnCompleteTween() {
		base.StartCoroutine(this.Back());
	}

	private IEnumerator Back() {
		yield return new WaitForSeconds(TIME_HANG);
		this.transform.DOLocalMoveY(620f, TIME_OUT, true);
		yield return new WaitForSeconds(TIME_OUT);
		this._isShow = false;
		// The queue is told only after isShow is false, so the next queued message finds the
		// banner free.
		MsgQueueManager.it.CheckIndicator();
	}

	public void ShowItemUseIndicator(string text) {
		// A banner already on screen wins, and the item-use text is dropped rather than queued.
		if (this._isShow) {
			return;
		}
		ShortcutExtensions.DOKill(this.transform, false);
		base.StopCoroutine(this.ItemBack());
		this._isShow = true;
		this.txtMessage.text = text;
		// Width is 200 plus 13 per character: a 10-character message gives 330 by 63.
		this.imgBg.GetComponent<RectTransform>().sizeDelta = new Vector2(200 + this.txtMessage.text.Length * 13, 63f);
		TweenSettingsExtensions.OnComplete<Tweener>(this.transform.DOLocalMoveY(520f, TIME_IN, true), new TweenCallback(this.OnCompleteItemUseTween));
	}

	private void OnCompleteItemUseTween() {
		base.StartCoroutine(this.ItemBack());
	}

	private IEnumerator ItemBack() {
		yield return new WaitForSeconds(TIME_HANG);
		this.transform.DOLocalMoveY(620f, TIME_OUT, true);
		yield return new WaitForSeconds(TIME_OUT);
		this._isShow = false;
	}
}
