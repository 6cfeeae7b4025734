using System.Collections;
using UnityEngine;

public class AnimationController : SYTARABehaviour
{
	public Animator animator;

	public string prePlayName { get; set; }

	public string AnimationName 
	{ 
		get
		{
            // Reads layer 0 only; returns empty when no clip is currently playing.
            AnimatorClipInfo[] animatorinfo = animator.GetCurrentAnimatorClipInfo(0);
            if(animatorinfo.Length > 0)
			    return animatorinfo[0].clip.name;
            return string.Empty;
		}
	}

	public float Duration
	{ 
		get
		{
            AnimatorClipInfo[] animatorinfo = animator.GetCurrentAnimatorClipInfo(0);
            if(animatorinfo.Length > 0)
			    return animatorinfo[0].clip.averageDuration;
            return 0;
		}
	}

	private Hashtable _data;
	public delegate void Func1(AnimationController controller, Hashtable data = null);
	public delegate void Func2(AnimationController controller, int state, Hashtable data = null);
	private Func1 _endFunc;
	private Func2 _triggerFunc;
	
	public void InitCallBack()
	{
		_endFunc = null;
		_triggerFunc = null;
	}

	public void Stop()
	{
		if(animator != null)
			animator.StopPlayback();
	}

	public void Resume()
	{
		if(animator != null)
			animator.enabled = true;
	}

	public void Pause()
	{
		if(animator != null)
			animator.enabled = false;
	}

	/// <summary>
	/// Restarts the clip from time zero on layer 0. A null endFunc or data keeps the previous
	/// callback and data rather than clearing them; call InitCallBack to drop old callbacks.
	/// </summary>
	public void Play(string name, Func1 endFunc = null, Hashtable data = null)
	{
		animator.enabled = true;
		animator.Play(name, 0, 0);
		if(endFunc != null) _endFunc = endFunc;
		if(data != null) _data = data;
	}

	public void PlaySFXSound(string name)
	{
		// The normal match sound is suppressed once the result is CLEAR; every other name always
		// plays.
		if(name == "sfx_match_normal")
		{
			if(GameState.result != ResultType.CLEAR)
				SoundManager.it.PlaySFX(name);
		}
		else
			SoundManager.it.PlaySFX(name);
	}

	public void Play(string name, Func1 endFunc, Func2 triggerFunc, Hashtable data = null)
	{
		animator.enabled = true;
		animator.Play(name, 0, 0);
		if(endFunc != null) _endFunc = endFunc;
		if(triggerFunc != null) _triggerFunc = triggerFunc;
		if(data != null) _data = data;
	}

	/// <summary>
	/// Invoked by an animation event placed at the end of the clip, so it fires only if the clip
	/// carries that event.
	/// </summary>
	public void OnCompleteAnimation()
	{
		if(_endFunc != null) _endFunc.Invoke(this, _data);
	}

	/// <summary>
	/// Invoked by animation events in the clip; state is whatever integer the event passes,
	/// forwarded unchanged along with the stored data.
	/// </summary>
	public void OnTriggerAnimation(int state)
	{
		if(_triggerFunc != null) _triggerFunc.Invoke(this, state, _data);
	}
}
