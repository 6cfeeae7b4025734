/*
 * Plays the game intro. Awake fills the story texts with localised lines, puts a name in place of
 * user_name, and starts a text animation. When that animation completes, the texts are hidden and
 * a four-step Spine animation starts, each step with its own sound effect. Each finished step, or
 * a tap after one second, moves on to the next step. When step four completes, the code logs the
 * end event and loads the scene named in GameState.nextSceneName.
 */
using UnityEngine;
using System.Collections;
using Spine;
using UnityEngine.UI;
using System;
using System.Text;

public class Intro : UIBehaviour
{
	private const string ASSET_PATH = "Common_Asset/Prefab/World/";
	
	public AnimationController intro_text_ani;
	public Text[] introTexts;
	
	private int introIndex = 1;
	
	private bool skipIntro;
	
	SkeletonAnimation spine;

	protected override void Awake ()
	{
		base.Awake ();

		LogManager.SendSequentialEvent (LogManager.UserInflow_ITEM.INTRO_S);

		SoundManager.it.StopBGM (false);

		// Guests get a localised character name; everyone else gets the name from GameUserData.
		string nick = AppExtensionMethod.Locale(ELocale.NAME_CHARACTER_MONCHY.ToString());
		if(!Sns.Instance.isGuest)
		{
			nick = GameUserData.it.MyName();
		}

		StringBuilder sb = new StringBuilder();
		sb.AppendFormat("{0}:", AppExtensionMethod.Locale(ELocale.DESC_STORY_SHORT_1.ToString()));
		sb.AppendFormat("{0}:", AppExtensionMethod.Locale(ELocale.DESC_STORY_SHORT_2.ToString()));
		sb.AppendFormat("{0}:", AppExtensionMethod.Locale(ELocale.DESC_STORY_SHORT_3.ToString()));
		sb.AppendFormat("{0}:", AppExtensionMethod.Locale(ELocale.DESC_STORY_SHORT_4.ToString()));
		sb.AppendFormat("{0}", AppExtensionMethod.Locale(ELocale.DESC_STORY_SHORT_5.ToString()));

		string sbStr = sb.ToString();
		// The five lines are joined with ':' and split again, so a ':' inside any localised line
		// produces extra pieces. introTexts must have at least as many entries as there are
		// pieces: five lines with no colon fill introTexts[0..4].
		string[] strs = sbStr.Split(new char[]{':'});
		for(int i=0;i< strs.Length; i++)
		{
			introTexts[i].text = strs[i].Replace("user_name", nick);
		}

		// The animator is turned on here and turned off again in OnComplete, which runs when
		// Intro_text_anim finishes.
		this.intro_text_ani.animator.enabled = true;
		this.intro_text_ani.InitCallBack ();
		this.intro_text_ani.Stop ();
		this.intro_text_ani.Play ("Intro_text_anim", this.OnComplete);
	}

	void OnComplete (AnimationController controller, System.Collections.Hashtable data)
	{
		this.intro_text_ani.animator.enabled = false;
		
		InitSpine();
	}
	
	void InitSpine()
	{
		for(int i=0; i<introTexts.Length; i++)
			introTexts[i].gameObject.SetActive(false);
		
		SoundManager.it.IntroBGM();
		
		introIndex = 1;
		
		// Taps are ignored for the first second. Invoke finds EnableSkipIntro by its name, so
		// renaming that method stops skipping from working.
		Invoke("EnableSkipIntro", 1);
		GameObject obj = AssetManager.it.GetGameObject(ASSET_PATH+"intro");
		// If the prefab is not found, no Spine step plays and spineComplete never runs, so no next
		// scene is loaded.
		if (obj != null )
		{	
			obj.SetActive(true);
			
			spine = obj.GetComponent<SkeletonAnimation>();
			AnimationMethods.Stop(spine);
			
			string aniName = string.Format("Intro_{0}",introIndex);
			spine.state.SetAnimation(0, aniName, false);
			spine.state.Complete += new Spine.AnimationState.CompleteDelegate(spineComplete);
			
			SoundManager.it.StopSFX();
			aniName = string.Format("sfx_intro{0}",introIndex);
			SoundManager.it.PlaySFX(aniName, false);
		}
	}
	
	void spineComplete (Spine.AnimationState state, int trackIndex, int loopCount)
	{
		// Intro_4 is the last step, so its completion logs INTRO_E and leaves the scene instead of
		// moving on.
		if(introIndex >= 4)
		{
			LogManager.SendSequentialEvent (LogManager.UserInflow_ITEM.INTRO_E);
			
			ReplaceScene();
			return;
		}
		
		introIndex++;
		string aniName = string.Format("Intro_{0}", introIndex);
		AnimationMethods.Stop(spine);
		spine.state.SetAnimation(0, aniName, false);
		// Removing the handler and then adding it again keeps exactly one subscription. C# removes
		// a delegate by matching its target and method, so the new instance removes the handler
		// already attached.
		spine.state.Complete -= new Spine.AnimationState.CompleteDelegate(spineComplete);
		spine.state.Complete += new Spine.AnimationState.CompleteDelegate(spineComplete);
		
		SoundManager.it.StopSFX();
		aniName = string.Format("sfx_intro{0}",introIndex);
		SoundManager.it.PlaySFX(aniName, false);
	}
	
	void Update()
	{
		if(Input.GetMouseButtonDown(0) && skipIntro)
		{
			// Taps during the last step do nothing, and the scene changes only when Intro_4
			// completes.
			if(introIndex >= 4)
				return;
			
			introIndex++;
			string aniName = string.Format("Intro_{0}", introIndex);
			// The handler is removed before SetAnimation and added back afterwards, so any
			// Complete raised while the running entry is replaced does not reach spineComplete.
			spine.state.Complete -= new Spine.AnimationState.CompleteDelegate(spineComplete);
			spine.state.SetAnimation(0, aniName, false);
			spine.state.Complete += new Spine.AnimationState.CompleteDelegate(spineComplete);
			
			SoundManager.it.StopSFX();
			aniName = string.Format("sfx_intro{0}",introIndex);
			SoundManager.it.PlaySFX(aniName, false);
		}
	}
	
	void EnableSkipIntro()
	{
		skipIntro = true;
	}

	private void ReplaceScene()
	{
		// With a null or empty name, nothing is loaded.
		if(GameState.nextSceneName == null || GameState.nextSceneName == string.Empty)
		{
			return;
		}
		
		switch(GameState.nextSceneName)
		{
			// GameLoading resets the stage state to stage 1, makes Game the next scene, and then
			// loads GameLoading. TreeMap is loaded directly. Any other name loads nothing.
			case "GameLoading":
				GameState.beforeStage = 1;
				GameState.selectStage = 1;
				GameState.retryPlayGame = false;
				GameState.nextSceneName = "Game";
				Application.LoadLevel("GameLoading");
				break;
			case "TreeMap":
				Application.LoadLevel("TreeMap");
				break;
		}
	}
}
