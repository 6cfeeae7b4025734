/*
 * Plays a heart animation through the static Instance set in Awake. Play stores two optional
 * callbacks, shows the animation object and starts "Start_Heart". The animation's trigger event
 * runs the trigger callback, and its completion runs the end callback and then hides the object
 * again.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using AldeLia;

public class HeartIndicator : SYTARABehaviour {
	public delegate void Callback();

	[SerializeField]
	private AnimationController aniHeart;

	/// <summary>
	/// Overwritten by whichever HeartIndicator wakes last, so only the latest one is reachable.
	/// </summary>
	public static HeartIndicator Instance;

	private HeartIndicator.Callback _endCallback;

	private HeartIndicator.Callback _triggerCallback;

	private void Awake() {
		HeartIndicator.Instance = this;
	}

	/// <summary>
	/// Both callbacks are reset on every play, so a null one leaves none from an earlier play.
	/// </summary>
	public void Play(HeartIndicator.Callback endCallback, HeartIndicator.Callback triggerCallback) {
		this._endCallback = null;
		if (endCallback != null) {
			this._endCallback = endCallback;
		}
		this._triggerCallback = null;
		if (triggerCallback != null) {
			this._triggerCallback = triggerCallback;
		}
		this.aniHeart.gameObject.SetActive(true);
		this.aniHeart.Play("Start_Heart", new AnimationController.Func1(this.OnCompleteHeartEffect), new AnimationController.Func2(this.OnTriggerHeartEffect), null);
	}

	private void OnTriggerHeartEffect(AnimationController controller, int state, Hashtable data) {
		if (this._triggerCallback != null) {
			this._triggerCallback();
		}
	}

	private void OnCompleteHeartEffect(AnimationController controller, Hashtable data) {
		if (this._endCallback != null) {
			this._endCallback();
		}
		// Hidden only after the end callback has run, so that callback still sees the animation
		// object active.
		this.aniHeart.gameObject.SetActive(false);
	}
}
