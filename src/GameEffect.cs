/*
 * Drives the in-game visual effects for a board run by a GameEngine and a GameController,
 * including overlays, touch arrows, dotted lines, explosions, score and coin popups, passive-item
 * intros, and result and stage banners. Init pulls the single-use renderers, animations and Spine
 * skeletons from GameEffectManager.it. Repeated effects Pop objects from that manager's pools,
 * record them in per-effect lists, and Push them back when their coroutine, tween or animation
 * finishes, or when the matching Hide method runs. Several coroutines are started by string name
 * so that their Hide counterparts can stop them with StopCoroutine. The passive-item sequence
 * shares the waiting flag with the add-turn, easy-mode and DrawPassive callbacks to chain its
 * steps.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class GameEffect : SYTARABehaviour
{
	/// <summary>
	/// OnComplete1 is the parameterless callback handed to the ReadyGo, passive-item, easy-mode and
	/// line-drawing effects. OnComplete2 takes a Hashtable payload instead.
	/// </summary>
	public delegate void OnComplete1();
	public delegate void OnComplete2(Hashtable data);

	/// <summary>
	/// Supplies board positions (ToPosition), blocks and passive drawing. It is assigned in the
	/// inspector rather than by Init.
	/// </summary>
	[SerializeField]
	GameEngine				engine;

	/// <summary>
	/// Pulse sequences are kept here so KillAlertAction can stop a running alert before a new one
	/// starts. Each is null when no sequence is stored.
	/// </summary>
	Sequence				seqAlertTop = null;
	Sequence				seqAlertBottom = null;

	/// <summary>
	/// Single-use effect objects are looked up once in Init and shown or hidden by toggling their
	/// GameObject rather than by pooling.
	/// </summary>
	SpriteRenderer			imgAlertTop;
	SpriteRenderer			imgAlertBottom;
	SpriteRenderer			imgBlind;
	SpriteRenderer			imgLine1;
	SpriteRenderer			imgLine2;
	SpriteRenderer			imgLine3;
	SpriteRenderer			imgWrongMatch;
	AnimationController		aniStageClear;
	AnimationController		aniPassiveItem;
	AnimationController		aniAddTurnItem;
	SkeletonAnimation		spineText;
	SkeletonAnimation		spineWaveItem;
	SkeletonAnimation		spineShuffleItem;
	SkeletonAnimation		spineStageFail;
	SkeletonAnimation		spineStageClear;
	SkeletonAnimation		spineWarningTurn;

	GameController			controller;

	/// <summary>
	/// Lists the passive items already presented in the current ShowPassiveItemEffect run. It is
	/// cleared only when a run starts, so each restart of the coroutine moves on to the next item.
	/// </summary>
	List<uint>				showedPassiveItemList = new List<uint>();
	/// <summary>
	/// Each list holds the pooled objects currently on screen, one list per pool. Every Hide method
	/// walks its list, returns each entry to the pool it came from and clears the list. The two
	/// cloud lists are kept apart so each cloud goes back to the pool it was popped from.
	/// </summary>
	List<SpriteRenderer>	imgDotList = new List<SpriteRenderer>();
	List<SpriteRenderer>	imgCattleDotList = new List<SpriteRenderer>();
	List<SpriteRenderer>	imgCloudList1 = new List<SpriteRenderer>();
	List<SpriteRenderer>	imgCloudList2 = new List<SpriteRenderer>();

	List<SkeletonAnimation>	spineChangeList = new List<SkeletonAnimation>();
	List<AnimationController>		aniArrowList = new List<AnimationController>();
	List<AnimationController>		aniHammerList = new List<AnimationController>();
	List<AnimationController>		aniSideEffectList = new List<AnimationController>();
	List<TextMeshCommon>	textCoinList = new List<TextMeshCommon>();
	List<TextMeshCommon>	textScoreList = new List<TextMeshCommon>();

	/// <summary>
	/// totalLength counts the easy-mode animations started and completeLength those finished.
	/// OnCompleteEasyModeEffect clears waiting once the finished count reaches the started count.
	/// </summary>
	int						totalLength;
	int						completeLength;
	/// <summary>
	/// The passive-item and easy-mode coroutines both poll this flag. It is cleared by the add-turn
	/// completion, the easy-mode completion or the DrawPassive callback.
	/// </summary>
	bool					waiting;

	Vector3					centerPos = new Vector3(320f, 568f);
	/// <summary>
	/// marginX is the x spacing between the two side-effect columns, and sideEffectY is the y of
	/// their top row; ShowSideEffect uses both.
	/// </summary>
	int						marginX = 607;
	int						sideEffectY = 973;

	/// <summary>
	/// HideAllEffect and HideCloud dereference the renderer fields and return pooled objects, so
	/// they run before the references are dropped.
	/// </summary>
	void OnDestroy()
	{
		HideAllEffect();
		HideCloud();

		imgAlertTop = null;
		imgAlertBottom = null;
		imgBlind = null;
		imgLine1 = null;
		imgLine2 = null;
		imgLine3 = null;
		imgWrongMatch = null;
		aniStageClear = null;
		aniPassiveItem = null;
		aniAddTurnItem = null;
		spineText = null;
		spineWaveItem = null;
		spineShuffleItem = null;
		spineStageFail = null;
		spineStageClear = null;
		spineWarningTurn = null;
	}

	#region Initialize & Relase
	/// <summary>
	/// This must run before any Show or Hide method, because those methods use the fields filled
	/// here. Each dictionary is read by indexer without a ContainsKey check.
	/// </summary>
	public void Init(GameController controller)
	{
		this.controller = controller;

		imgAlertTop = GameEffectManager.it.rendererDic[EffectTypeDetail.IMG_ALERTTOP];
		imgAlertBottom = GameEffectManager.it.rendererDic[EffectTypeDetail.IMG_ALERTBOTTOM];
		imgBlind = GameEffectManager.it.rendererDic[EffectTypeDetail.IMG_BLIND];
		imgLine1 = GameEffectManager.it.rendererDic[EffectTypeDetail.IMG_NUMBER1];
		imgLine2 = GameEffectManager.it.rendererDic[EffectTypeDetail.IMG_NUMBER2];
		imgLine3 = GameEffectManager.it.rendererDic[EffectTypeDetail.IMG_NUMBER3];
		imgWrongMatch = GameEffectManager.it.rendererDic[EffectTypeDetail.IMG_WRONGMATCH];
		aniStageClear = GameEffectManager.it.animationDic[EffectTypeDetail.ANI_STAGECLEAR];
		aniPassiveItem = GameEffectManager.it.animationDic[EffectTypeDetail.ANI_PASSIVEITEM];
		aniAddTurnItem = GameEffectManager.it.animationDic[EffectTypeDetail.ANI_ADDTURN];
		spineText = GameEffectManager.it.spineDic[EffectTypeDetail.SPINE_TEXTEFFECT];
		spineWaveItem = GameEffectManager.it.spineDic[EffectTypeDetail.SPINE_WAVE];
		spineShuffleItem = GameEffectManager.it.spineDic[EffectTypeDetail.SPINE_SHUFFLE];
		spineStageFail = GameEffectManager.it.spineDic[EffectTypeDetail.SPINE_STAGEFAIL];
		spineStageClear = GameEffectManager.it.spineDic[EffectTypeDetail.SPINE_STAGECLEAR];
		spineWarningTurn = GameEffectManager.it.spineDic[EffectTypeDetail.SPINE_WARNINGTURN];
	}
	/// <summary>
	/// Returns the tracked pooled objects through the per-effect Hide methods, some of which also
	/// stop their named coroutines. It then deactivates the single-use objects. Clouds are not
	/// included and are handled by HideCloud.
	/// </summary>
	public void HideAllEffect()
	{
		HideAlert();
		HideBlind();
		HideDrawLine();
		HideChange();
		HideTouchPoint();
		HideHammer();
		HideSideEffect();
		HideCoinEffect();
		HideScoreEffect();

		imgBlind.gameObject.SetActive(false);
		imgLine1.gameObject.SetActive(false);
		imgLine2.gameObject.SetActive(false);
		imgLine3.gameObject.SetActive(false);
		imgWrongMatch.gameObject.SetActive(false);
		aniStageClear.gameObject.SetActive(false);
		aniPassiveItem.gameObject.SetActive(false);
		aniAddTurnItem.gameObject.SetActive(false);
		spineText.gameObject.SetActive(false);
		spineWaveItem.gameObject.SetActive(false);
		spineShuffleItem.gameObject.SetActive(false);
		spineStageFail.gameObject.SetActive(false);
		spineStageClear.gameObject.SetActive(false);
		spineWarningTurn.gameObject.SetActive(false);
	}
	#endregion
	#region BlindEffect
	/// <summary>
	/// The layer lets the blind sit on "Block", the default, or on the "GameEffect" layer that the
	/// passive-item and game-over overlays pass in.
	/// </summary>
	public void ShowBlind(string sortingLayer = "Block")
	{
		imgBlind.gameObject.SetActive(true);
		imgBlind.transform.localPosition = centerPos;
		imgBlind.sortingLayerName = sortingLayer;
	}
	public void HideBlind()
	{
		imgBlind.gameObject.SetActive(false);
	}
	#endregion
	#region TouchEffect
	/// <summary>
	/// Returns silently when the arrow pool is absent. rotationX tilts the arrow about the x axis.
	/// No completion handler is passed to Play, so each arrow stays listed until HideTouchPoint
	/// pools it.
	/// </summary>
	public void ShowTouchPoint(Vector2 pos, float rotationX = 0f)
	{
		if (!GameEffectManager.it.animationPoolDic.ContainsKey(EffectTypeDetail.ANI_ARROW)) return;

		AnimationController ani = GameEffectManager.it.animationPoolDic[EffectTypeDetail.ANI_ARROW].Pop();
		ani.gameObject.SetActive(true);
		ani.gameObject.transform.localPosition = pos;
		ani.gameObject.transform.localEulerAngles = new Vector3(rotationX, 0f, 0f);
		aniArrowList.Add(ani);

		ani.Play("Start");
	}
	/// <summary>
	/// Converts each board index with engine.ToPosition and places an arrow 70 units above it with
	/// z set to 0. For example, an index at (200, 300) gets an arrow at (200, 370, 0).
	/// </summary>
	public void ShowTouchPoint(List<int> list)
	{
		Vector3 pos;
		for (int i=0; i<list.Count; i++)
		{
			pos = engine.ToPosition(list[i]);
			ShowTouchPoint(new Vector3(pos.x, pos.y + 70f, 0f), 0f);
		}
	}
	public void HideTouchPoint()
	{
		AnimationController ani;
		for (int i=0; i<aniArrowList.Count; i++)
		{
			ani = aniArrowList[i];
			ani.gameObject.SetActive(false);
			GameEffectManager.it.animationPoolDic[EffectTypeDetail.ANI_ARROW].Push(ani);
		}
		aniArrowList.Clear();
	}
	#endregion
	#region CloudEffect
	/// <summary>
	/// Spawns three clouds, one for each row index 0 to 2. Each is drawn with equal chance from
	/// either cloud pool and tracked in the matching list. HideCloud runs first so repeated calls
	/// do not stack clouds.
	/// </summary>
	public void ShowCloud()
	{
		HideCloud();

		SpriteRenderer img;
		for (int i=0; i<3; i++)
		{
			if (Random.Range(0, 2) == 0)
			{
				img = GameEffectManager.it.rendererPoolDic[EffectTypeDetail.IMG_CLOUD1].Pop();
				imgCloudList1.Add(img);
			}
			else
			{
				img = GameEffectManager.it.rendererPoolDic[EffectTypeDetail.IMG_CLOUD2].Pop();
				imgCloudList2.Add(img);
			}
			MoveCloud(i, img);
		}
	}
	/// <summary>
	/// DOTween.Kill with complete set to false stops the endless move tweens without firing their
	/// OnComplete, so no cloud re-enters MoveCloud after being pooled.
	/// </summary>
	public void HideCloud()
	{
		int i;
		SpriteRenderer img;
		for (i=0; i<imgCloudList1.Count; i++)
		{
			img = imgCloudList1[i];
			DOTween.Kill (img.transform, false);
			img.gameObject.SetActive(false);
			GameEffectManager.it.rendererPoolDic[EffectTypeDetail.IMG_CLOUD1].Push(img);
		}
		imgCloudList1.Clear();

		for (i=0; i<imgCloudList2.Count; i++)
		{
			img = imgCloudList2[i];
			DOTween.Kill (img.transform, false);
			img.gameObject.SetActive(false);
			GameEffectManager.it.rendererPoolDic[EffectTypeDetail.IMG_CLOUD2].Push(img);
		}
		imgCloudList2.Clear();
	}
	/// <summary>
	/// Restarts the cloud at x = -200 with a random height band per row, y = Random.Range(200, 350)
	/// + 350 * index. Row 0 therefore falls in 200 to 350, row 1 in 550 to 700 and row 2 in 900 to
	/// 1050. The scale is random between 1 and 2.5.
	/// </summary>
	void MoveCloud(int index, SpriteRenderer img)
	{
		img.gameObject.SetActive(true);
		Vector3 pos = img.transform.localPosition;
		pos.x = -200;
		pos.y = Random.Range(200f, 350f) + (350f * index);
		img.transform.localPosition = pos;

		float scale = Random.Range(1.0f, 2.5f);
		img.transform.localScale = new Vector3(scale, scale, 1f);

		// Integer Random.Range excludes its maximum, so the duration is 30 to 79 seconds. On
		// completion the cloud is placed again, which loops until HideCloud kills the tween.
		int duration = 30 + Random.Range (0, 50);
		img.transform.DOMoveX (1000f, duration)
			.SetEase(Ease.Linear)
			.OnComplete (()=>
			{
				OnCompleteCloudAni(index, img);
			});
	}
	void OnCompleteCloudAni(int index, SpriteRenderer cloud)
	{
		MoveCloud (index, cloud);
	}
	#endregion
	#region PassiveEffect
	/// <summary>
	/// Resets the shown list so the coroutine begins with the first owned item. It is started by
	/// name so HidePassiveItemEffect can stop it.
	/// </summary>
	public void ShowPassiveItemEffect(OnComplete1 callback)
	{
		showedPassiveItemList.Clear ();

		StartCoroutine("Co_ShowPassiveItemEffect", callback);
	}
	/// <summary>
	/// Each run shows one owned passive item, checked in the fixed order ScoreHunter, GoldRush,
	/// AddTurn, EasyMode, skipping any already shown. After the 2 s intro it starts the item's
	/// follow-up, waits on waiting, and restarts itself while owned items remain unshown. For
	/// example, owning GoldRush and EasyMode gives a count of 2. The first run shows GoldRush (1
	/// shown) and restarts; the second shows EasyMode (2 shown), hides the blind and calls callback
	/// once.
	/// </summary>
	IEnumerator Co_ShowPassiveItemEffect(OnComplete1 callback)
	{
		waiting = true;
		string aniName = string.Empty;
		int selectPassiveItemCount = GetSelectPassiveItemCount();

		if (GameState.HasPassiveItem(GameState.PASSIVE_SCOREHUNTER) &&
		    !showedPassiveItemList.Contains(GameState.PASSIVE_SCOREHUNTER))
		{
			aniName = "ScoreHunter";
			showedPassiveItemList.Add(GameState.PASSIVE_SCOREHUNTER);
		}
		else if (GameState.HasPassiveItem(GameState.PASSIVE_GOLDRUSH) &&
		    !showedPassiveItemList.Contains(GameState.PASSIVE_GOLDRUSH))
		{
			aniName = GameState.isGoldRushUpgrade ? "GoldRush_Double" : "GoldRush";
			showedPassiveItemList.Add(GameState.PASSIVE_GOLDRUSH);
		}
		else if (GameState.HasPassiveItem(GameState.PASSIVE_ADDTURN) &&
		    !showedPassiveItemList.Contains(GameState.PASSIVE_ADDTURN))
		{
			aniName = GameState.isPlusTurn3Upgrade ? "AddTurn_5" : "AddTurn_3";
			showedPassiveItemList.Add(GameState.PASSIVE_ADDTURN);
		}
		else if (GameState.HasPassiveItem(GameState.PASSIVE_EASYMODE) &&
		    !showedPassiveItemList.Contains(GameState.PASSIVE_EASYMODE))
		{
			aniName = "EasyMode";
			showedPassiveItemList.Add(GameState.PASSIVE_EASYMODE);
		}

		// When no owned item is left to show, the callback runs at once and no blind is raised.
		if (aniName == string.Empty)
		{
			if (callback != null) callback();
			yield break;
		}

		ShowBlind ("GameEffect");

		for (int i=0; i<aniPassiveItem.transform.childCount; i++)
			aniPassiveItem.transform.GetChild (i).gameObject.SetActive (false);

		aniPassiveItem.gameObject.SetActive(true);
		aniPassiveItem.transform.localPosition = centerPos;
		// Stop before Play restarts the intro from its start even if the previous item's clip is
		// still set.
		aniPassiveItem.Stop ();
		aniPassiveItem.Play (aniName);

		yield return new WaitForSeconds (2f);

		aniPassiveItem.gameObject.SetActive(false);

		// Each follow-up clears waiting when it ends. AddTurn does so through
		// OnCompleteAddTurnEffect, ScoreHunter and GoldRush through the DrawPassive callback, and
		// EasyMode through OnCompleteEasyModeEffect.
		if (aniName.Contains ("AddTurn"))
			ShowAddTurnEffect ();
		else if (aniName.Contains ("ScoreHunter"))
			engine.DrawPassive (PassiveItemType.SCOREHUNTER, ()=>{ waiting=false; });
		else if (aniName.Contains ("GoldRush"))
			engine.DrawPassive (PassiveItemType.GOLDRUSH, ()=>{ waiting=false; });
		else if (aniName.Contains ("EasyMode"))
			ShowEasyModeEffect(()=>{ waiting=false; });
		else if (callback != null) callback();

		while (waiting) yield return null;

		// The restarted coroutine keeps the blind up and receives the same callback, so only the
		// final run hides the blind and calls it.
		if (selectPassiveItemCount > showedPassiveItemList.Count)
		{
			StartCoroutine("Co_ShowPassiveItemEffect", callback);
			yield break;
		}

		HideBlind ();

		if(callback != null) callback();

		yield return null;
	}
	void HidePassiveItemEffect()
	{
		StopCoroutine("Co_ShowPassiveItemEffect");
		aniPassiveItem.gameObject.SetActive(false);
	}
	/// <summary>
	/// Counts how many of the four passive items checked above are owned, giving a value from 0 to
	/// 4.
	/// </summary>
	int GetSelectPassiveItemCount()
	{
		int count = 0;

		if (GameState.HasPassiveItem(GameState.PASSIVE_SCOREHUNTER)) count++;
		if (GameState.HasPassiveItem(GameState.PASSIVE_GOLDRUSH)) count++;
		if (GameState.HasPassiveItem(GameState.PASSIVE_ADDTURN)) count++;
		if (GameState.HasPassiveItem(GameState.PASSIVE_EASYMODE)) count++;

		return count;
	}
	/// <summary>
	/// Plays the add-turn clip at a fixed point. Each trigger event adds one to the top UI's turn
	/// counter, and the completion releases waiting.
	/// </summary>
	void ShowAddTurnEffect()
	{
		string name = GameState.isPlusTurn3Upgrade ? "AddTurn_5" : "AddTurn_3";

		aniAddTurnItem.gameObject.SetActive(true);
		aniAddTurnItem.transform.localPosition = new Vector3(320, 568);
		aniAddTurnItem.Play(name, OnCompleteAddTurnEffect, OnTriggerAddTurnEffect);
	}
	/// <summary>
	/// Runs once per trigger event the clip raises, so the number of turns added equals the number
	/// of triggers in the chosen clip.
	/// </summary>
	void OnTriggerAddTurnEffect(AnimationController ani, int state, Hashtable data = null)
	{
		controller.topUI.turnLeft++;
	}
	/// <summary>
	/// Parks the animation at HIDE_POS before hiding it and releases the passive coroutine's wait.
	/// </summary>
	void OnCompleteAddTurnEffect(AnimationController ani, Hashtable data = null)
	{
		ani.transform.localPosition = GameState.HIDE_POS;
		ani.gameObject.SetActive(false);

		waiting = false;
	}
	/// <summary>
	/// The coroutine calls callback only when the easy-mode pool is missing. Otherwise
	/// OnCompleteEasyModeEffect clears waiting directly.
	/// </summary>
	void ShowEasyModeEffect(OnComplete1 callback)
	{
		StartCoroutine("Co_ShowEasyModeEffect", callback);
	}
	/// <summary>
	/// After the delay, switches to the bonus BGM and voice and plays the "BonusTime" text and
	/// animation together. The animation's completion hides both and calls
	/// controller.AddBonusBlock. OnCompleteStageClear starts this when turns remain.
	/// </summary>
	IEnumerator Co_ShowLastPangEffect(float delay)
	{
		yield return new WaitForSeconds(delay);

		SoundManager.it.StopBGM (false);
		SoundManager.it.BonusBGM ();

		SoundManager.it.PlayVoice (SoundManager.VOICE_BONUS_TIME);

		spineText.gameObject.SetActive(true);
		spineText.transform.localPosition = centerPos;
		AnimationMethods.Play(spineText, "BonusTime");

		aniStageClear.gameObject.SetActive(true);
		aniStageClear.transform.localPosition = centerPos;
		aniStageClear.Play("BonusTime", OnCompleteBonusTimeEffect);

		yield return null;
	}
	public void OnCompleteBonusTimeEffect(AnimationController aniController, Hashtable data = null)
	{
		spineText.gameObject.SetActive(false);
		aniStageClear.gameObject.SetActive(false);

		controller.AddBonusBlock();
	}
	/// <summary>
	/// The BGM stops here, and Co_ShowRemainTurn resumes the in-game track after the warning has
	/// played.
	/// </summary>
	public void ShowRemainTurn()
	{
		SoundManager.it.StopBGM (false);

		StartCoroutine("Co_ShowRemainTurn");
	}
	/// <summary>
	/// Waits for the length AnimationMethods.GetDuration reports for animation index 0 of the
	/// warning skeleton, using the same index form as GetSpineDuration.
	/// </summary>
	IEnumerator Co_ShowRemainTurn()
	{
		spineWarningTurn.gameObject.SetActive(true);
		spineWarningTurn.transform.localPosition = centerPos;
		AnimationMethods.Play(spineWarningTurn, "animation", false);

		float duration = AnimationMethods.GetDuration(spineWarningTurn, 0);
		yield return new WaitForSeconds (duration);

		spineWarningTurn.gameObject.SetActive(false);

		SoundManager.it.InGameBGM (true);
	}
	/// <summary>
	/// Looks the warning skeleton up through spineDic behind ContainsKey and null checks instead of
	/// using the spineWarningTurn field.
	/// </summary>
	public void HideRemainTurn()
	{
		StopCoroutine("Co_ShowRemainTurn");

		if (!GameEffectManager.it.spineDic.ContainsKey(EffectTypeDetail.SPINE_WARNINGTURN)) return;

		SkeletonAnimation spine = GameEffectManager.it.spineDic[EffectTypeDetail.SPINE_WARNINGTURN];
		if (spine != null) spine.gameObject.SetActive(false);
	}
	/// <summary>
	/// Recolours every normal block of one random type to another type, using one pooled animation
	/// per block started 0.05 s apart. The block change happens on the animation's trigger, which
	/// carries the index and target type in the Hashtable. Each completion pools its animation and
	/// counts toward totalLength.
	/// </summary>
	IEnumerator Co_ShowEasyModeEffect(OnComplete1 callback)
	{
		if (!GameEffectManager.it.animationPoolDic.ContainsKey(EffectTypeDetail.ANI_EASYMODE))
		{
			if (callback != null) callback();
			yield break;
		}

		waiting = true;

		totalLength = 0;
		completeLength = 0;

		// typeValue is the type to replace, and changeTypeValue is the type it becomes, chosen by
		// engine.GetOtherTypeValue from the first.
		int typeValue = engine.GetRandomTypeValue();
		int changeTypeValue = engine.GetOtherTypeValue(typeValue);

		List<int> list = engine.GetSameTypeValueNormalBlockList(typeValue);
		for (int i=0; i<list.Count; i++)
		{
			AnimationController ani = GameEffectManager.it.animationPoolDic[EffectTypeDetail.ANI_EASYMODE].Pop();
			ani.gameObject.SetActive(true);

			Block block = engine.GetBlock(list[i]);
			ani.transform.localPosition = block.originPos;
			ani.Play("Start", OnCompleteEasyModeEffect, OnTriggerEasyModeEffect,
				SYTARACommon.Hash("index", list[i], "typeValue", changeTypeValue));

			totalLength++;

			yield return new WaitForSeconds (0.05f);
		}

		while (waiting) yield return null;

		yield return null;
	}
	/// <summary>
	/// Because of the pre-increment, the completion that brings completeLength up to totalLength
	/// clears waiting; with 4 blocks, the fourth completion does it. The parameter shadows the
	/// controller field, so here it is the finished animation.
	/// </summary>
	void OnCompleteEasyModeEffect(AnimationController controller, Hashtable data)
	{
		if ((++completeLength) >= totalLength)
		{
			waiting = false;
		}

		controller.gameObject.SetActive(false);
		GameEffectManager.it.animationPoolDic[EffectTypeDetail.ANI_EASYMODE].Push(controller);
	}
	/// <summary>
	/// Ignores payloads missing either key and indices with no block. Otherwise it sets the new
	/// type on the block and redraws it.
	/// </summary>
	void OnTriggerEasyModeEffect(AnimationController controller, int state, Hashtable data)
	{
		if (data == null || !data.ContainsKey("index") || !data.ContainsKey("typeValue")) return;

		int index = (int) data["index"];
		int typeValue = (int) data["typeValue"];

		Block block = engine.GetBlock(index);
		if (block == null) return;
		block.typeValue = typeValue;
		block.DrawItem ();
	}
	#endregion

	public void ShowGameOver()
	{
		StartCoroutine(Co_ShowGameOver());
	}
	/// <summary>
	/// Raises the blind and plays the fail intro once. After 1.2 s it records GIVE_UP as the result
	/// and loops the idle pose until HideGameOver.
	/// </summary>
	IEnumerator Co_ShowGameOver()
	{
		ShowBlind("GameEffect");

		spineStageFail.gameObject.SetActive(true);
		spineStageFail.transform.localPosition = centerPos;
		AnimationMethods.Play(spineStageFail, "failed_start", false);

		yield return new WaitForSeconds(1.2f);
		GameState.result = ResultType.GIVE_UP;

		AnimationMethods.Play(spineStageFail, "failed_idle", true);

		yield return null;
	}
	public void HideGameOver()
	{
		HideBlind();
		spineStageFail.gameObject.SetActive(false);
	}
	public void ShowStageClear()
	{
		StartCoroutine(Co_ShowStageClear());
	}
	/// <summary>
	/// Plays "Success" once, then after 1.2 s drops the banner to y = -100 over 0.5 s with an
	/// InBack ease. OnCompleteStageClear decides what follows.
	/// </summary>
	IEnumerator Co_ShowStageClear()
	{
		spineStageClear.gameObject.SetActive(true);
		spineStageClear.transform.localPosition = centerPos;
		AnimationMethods.Play(spineStageClear, "Success", false);

		yield return new WaitForSeconds(1.2f);

		spineStageClear.transform.DOMoveY(-100, 0.5f)
			.OnComplete(OnCompleteStageClear)
			.SetEase(Ease.InBack);
	}
	public void HideStageClear()
	{
		spineStageClear.gameObject.SetActive(false);
	}
	/// <summary>
	/// With turns left, the bonus-time effect starts after 0.5 s and ends in
	/// controller.AddBonusBlock. With none left, the controller is told the clear effect has ended.
	/// </summary>
	void OnCompleteStageClear()
	{
		spineStageClear.gameObject.SetActive(false);

		if(GameState.remainTurn > 0)
		{
			StartCoroutine(Co_ShowLastPangEffect(0.5f));
		}
		else
		{
			controller.EndGameClearEffect();
		}
	}
	#region ExplodeEffect
	public void ShowExplodeEffect(ExplodeType type, Vector3 pos, int typeValue = -1)
	{
		StartCoroutine(Co_ShowExplodeEffect(type, pos, typeValue));
	}
	/// <summary>
	/// Pops a particle from the pool for the explosion type, plays it for its duration, then pushes
	/// it back to that same pool. Types outside the switch leave particle null and end the
	/// coroutine. For CATTLE, a value of 1 selects the first cattle pool, and any other value,
	/// including the default -1, selects the second.
	/// </summary>
	IEnumerator Co_ShowExplodeEffect(ExplodeType type, Vector3 pos, int value)
	{
		// The first explosion after the plus-turn flag is set consumes the flag and removes the
		// side-effect columns.
		if (GameState.showPlusTurnEffect)
		{
			GameState.showPlusTurnEffect = false;
			HideSideEffect ();
		}

		ParticleController particle = null;
		// Pool keys picked here must match the Push switch below. COMMON pops from the wall pool
		// and is pushed back to it.
		switch (type)
		{
		case ExplodeType.BREAK_WALL:
			particle = GameEffectManager.it.particlePoolDic[EffectTypeDetail.PARTICLE_BREAKWALLEXPLODE].Pop();
			break;
		case ExplodeType.ICE:
			particle = GameEffectManager.it.particlePoolDic[EffectTypeDetail.PARTICLE_ICEEXPLODE].Pop();
			break;
		case ExplodeType.SHEEP:
			particle = GameEffectManager.it.particlePoolDic[EffectTypeDetail.PARTICLE_SHEEPEXPLODE].Pop();
			break;
		case ExplodeType.WALL:
			particle = GameEffectManager.it.particlePoolDic[EffectTypeDetail.PARTICLE_WALLEXPLODE].Pop();
			break;
		case ExplodeType.CATTLE:
			if (value == 1)
				particle = GameEffectManager.it.particlePoolDic[EffectTypeDetail.PARTICLE_CATTLEEXPLODE1].Pop();
			else
				particle = GameEffectManager.it.particlePoolDic[EffectTypeDetail.PARTICLE_CATTLEEXPLODE2].Pop();
			break;
		case ExplodeType.BONUS:
			particle = GameEffectManager.it.particlePoolDic[EffectTypeDetail.PARTICLE_BONUSEXPLODE].Pop();
			break;
		case ExplodeType.COMMON:
			particle = GameEffectManager.it.particlePoolDic[EffectTypeDetail.PARTICLE_WALLEXPLODE].Pop();
			break;
		}

		if (particle == null) yield break;

		particle.gameObject.SetActive(true);
		particle.gameObject.transform.localPosition = pos;

		particle.Play(null);

		yield return new WaitForSeconds(particle.duration);

		particle.gameObject.SetActive(false);

		switch (type)
		{
		case ExplodeType.BREAK_WALL:
			GameEffectManager.it.particlePoolDic[EffectTypeDetail.PARTICLE_BREAKWALLEXPLODE].Push(particle);
			break;
		case ExplodeType.ICE:
			GameEffectManager.it.particlePoolDic[EffectTypeDetail.PARTICLE_ICEEXPLODE].Push(particle);
			break;
		case ExplodeType.SHEEP:
			GameEffectManager.it.particlePoolDic[EffectTypeDetail.PARTICLE_SHEEPEXPLODE].Push(particle);
			break;
		case ExplodeType.COMMON:
		case ExplodeType.WALL:
			GameEffectManager.it.particlePoolDic[EffectTypeDetail.PARTICLE_WALLEXPLODE].Push(particle);
			break;
		case ExplodeType.CATTLE:
			if (value == 1)
				GameEffectManager.it.particlePoolDic[EffectTypeDetail.PARTICLE_CATTLEEXPLODE1].Push(particle);
			else
				GameEffectManager.it.particlePoolDic[EffectTypeDetail.PARTICLE_CATTLEEXPLODE2].Push(particle);
			break;
		case ExplodeType.BONUS:
			GameEffectManager.it.particlePoolDic[EffectTypeDetail.PARTICLE_BONUSEXPLODE].Push(particle);
			break;
		}

		yield return null;
	}
	#endregion
	/// <summary>
	/// The callback travels in the animation's Hashtable under "callback". OnCompleteReadyGo casts
	/// it back and also hides the text and the animation.
	/// </summary>
	public void ShowReadyGo(OnComplete1 callback)
	{
		SoundManager.it.PlayVoice (SoundManager.VOICE_GAME_START);

		spineText.gameObject.SetActive(true);
		spineText.transform.localPosition = centerPos;
		AnimationMethods.Play(spineText, "ReadyGo");

		aniStageClear.gameObject.SetActive(true);
		aniStageClear.transform.localPosition = centerPos;
		aniStageClear.Play("ReadyGo", OnCompleteReadyGo, SYTARACommon.Hash("callback", callback));
	}
	void OnCompleteReadyGo(AnimationController ani, Hashtable data)
	{
		spineText.gameObject.SetActive(false);
		aniStageClear.gameObject.SetActive(false);

		if(data != null && data.ContainsKey("callback"))
		{
			OnComplete1 onComplete1 = (OnComplete1)data["callback"];
			if(onComplete1 != null)
			{
				onComplete1();
			}
		}
	}
	/// <summary>
	/// Ranks 0 and 1 map to Good, 2 to Great, and anything else, negatives included, to Excellent.
	/// Each case picks a voice line and an animation name, which is played on both the text
	/// skeleton and aniStageClear; the inline completion hides both.
	/// </summary>
	public void ShowGameResultText(int myRank)
	{
		string name = string.Empty;
		switch(myRank)
		{
		case 0:
		case 1:
			name = "Good";
			SoundManager.it.PlayVoice (SoundManager.VOICE_GOOD);
			break;
		case 2:
			name = "Great";
			SoundManager.it.PlayVoice (SoundManager.VOICE_GREAT);
			break;
		default:
			name = "Excellent";
			SoundManager.it.PlayVoice (SoundManager.VOICE_EXCELLENT);
			break;
		}

		if(name != string.Empty)
		{
			spineText.gameObject.SetActive(true);
			spineText.transform.localPosition = centerPos;
			AnimationMethods.Play(spineText, name);

			aniStageClear.gameObject.SetActive(true);
			aniStageClear.Play(name, delegate(AnimationController ani, Hashtable data) {
				spineText.gameObject.SetActive(false);
				aniStageClear.gameObject.SetActive(false);
			});
		}
	}
	#region AlertEffect
	/// <summary>
	/// Pulses both alert bars between full and half alpha, 0.5 s down and 0.5 s back, looped twice
	/// for about 2 s. The bottom sequence then calls HideAlert. KillAlertAction runs first so a
	/// repeated call replaces the running pulse instead of adding a second one.
	/// </summary>
	public void ShowAlert()
	{
		Color endValue = new Color(1.0f, 1.0f, 1.0f, 0.5f);

		imgAlertTop.transform.localPosition = new Vector3(320, 995);
		imgAlertBottom.transform.localPosition = new Vector3(320, 141);

		imgAlertTop.gameObject.SetActive(true);
		imgAlertTop.color = Color.white;

		imgAlertBottom.gameObject.SetActive(true);
		imgAlertBottom.color = Color.white;

		KillAlertAction();

		seqAlertTop = DOTween.Sequence();
		seqAlertTop.Append (imgAlertTop.DOColor (endValue, 0.5f));
		seqAlertTop.Append (imgAlertTop.DOColor (Color.white, 0.5f));
		seqAlertTop.SetLoops (2);
		seqAlertTop.Play ();

		seqAlertBottom = DOTween.Sequence();
		seqAlertBottom.Append (imgAlertBottom.DOColor (endValue, 0.5f));
		seqAlertBottom.Append (imgAlertBottom.DOColor (Color.white, 0.5f));
		seqAlertBottom.SetLoops (2);
		seqAlertBottom.OnComplete (HideAlert);
		seqAlertBottom.Play ();
	}
	/// <summary>
	/// Also kills any pulse in progress, so calling it early ends the alert. The fade sequences are
	/// stored in the same fields, so a later ShowAlert or HideAlert kills them too.
	/// </summary>
	public void HideAlert()
	{
		KillAlertAction();

		seqAlertTop = DOTween.Sequence();
		seqAlertTop.Append (imgAlertTop.DOColor (Color.clear, 0.5f));
		seqAlertTop.Play ();

		seqAlertBottom = DOTween.Sequence();
		seqAlertBottom.Append (imgAlertBottom.DOColor (Color.clear, 0.5f));
		seqAlertBottom.Play ();

		imgAlertTop.gameObject.SetActive(false);
		imgAlertBottom.gameObject.SetActive(false);
	}
	/// <summary>
	/// Nulls each field after Kill so a later call skips sequences it has already stopped.
	/// </summary>
	void KillAlertAction()
	{
		if (seqAlertTop != null)
		{
			seqAlertTop.Kill ();
			seqAlertTop = null;
		}
		if (seqAlertBottom != null)
		{
			seqAlertBottom.Kill ();
			seqAlertBottom = null;
		}
	}
	#endregion
	#region SideEffect
	/// <summary>
	/// Lays out two columns of 17 pooled animations. h sets x = marginX * h + 17.5, giving 17.5 and
	/// 624.5, and v sets y = sideEffectY - 54 * v, running from 973 down to 109. All 34 stay listed
	/// until HideSideEffect.
	/// </summary>
	public void ShowSideEffect()
	{
		Vector3 pos;
		AnimationController ani;
		for (int h=0; h<2; h++)
		{
			for (int v=0; v<17; v++)
			{
				ani = GameEffectManager.it.animationPoolDic[EffectTypeDetail.ANI_SIDEEFFECT].Pop();
				pos = ani.transform.localPosition;
				pos.x = (marginX * h) + 17.5f;
				pos.y = (sideEffectY - (v * 54));
				ani.transform.localPosition = pos;
				ani.gameObject.SetActive(true);

				ani.Play("Start");
				aniSideEffectList.Add(ani);
			}
		}
	}
	public void HideSideEffect()
	{
		AnimationController ani;
		for (int i=0; i<aniSideEffectList.Count; i++)
		{
			ani = aniSideEffectList[i];
			ani.gameObject.SetActive(false);
			GameEffectManager.it.animationPoolDic[EffectTypeDetail.ANI_SIDEEFFECT].Push(ani);
		}
		aniSideEffectList.Clear();
	}
	#endregion
	#region ScoreEffect
	public void ShowScoreEffect(int score, int typeValue, Vector3 pos)
	{
		// The arguments are packed into one Hashtable because StartCoroutine by name takes a
		// single object argument. The name also lets HideScoreEffect stop the coroutine.
		StartCoroutine("Co_ShowScoreEffect", SYTARACommon.Hash("score", score, "type_value", typeValue, "position", pos));
	}
	/// <summary>
	/// typeValue selects the enum member named FONT_SCORE plus that number; for example, 3 gives
	/// FONT_SCORE3, and Enum.Parse throws if the enum has no such name. The text starts 60 above
	/// pos, rises another 60 over 0.6 s and fades to half alpha between 0.2 s and 0.6 s. It is then
	/// reset and pooled.
	/// </summary>
	IEnumerator Co_ShowScoreEffect(Hashtable data)
	{
		if (data == null) yield break;
		
		int score = (int) data["score"];
		int typeValue = (int) data["type_value"];
		Vector3 pos = (Vector3) data["position"];
		
		EffectTypeDetail fontDetail = (EffectTypeDetail) System.Enum.Parse(typeof(EffectTypeDetail), string.Format("FONT_SCORE{0}", typeValue));
		Font scoreFont = GameEffectManager.it.fontDic[fontDetail];
		if (scoreFont == null) yield break;
		
		TextMeshCommon text = GameEffectManager.it.textPoolDic[EffectTypeDetail.TEXT_SCORE].Pop();
		text.gameObject.SetActive(true);
		
		text.transform.localPosition = pos + new Vector3(0f, 60f);
		text.transform.localScale = new Vector3(9, 10, 10);
		
		text.textMesh.font = scoreFont;
		text.textMesh.text = score.ToString();
		text.textRenderer.sharedMaterial = scoreFont.material;
		
		text.transform.DOMove(text.transform.localPosition + new Vector3(0f, 60f), 0.6f)
			.SetEase(Ease.OutExpo);
		text.textRenderer.material.DOColor(new Color(1f, 1f, 1f, 0.5f), 0.4f).SetDelay(0.2f);
		
		textScoreList.Add(text);
		
		yield return new WaitForSeconds(0.6f);
		
		// The material colour is reset to white before pooling so the next use does not start half
		// faded.
		text.textRenderer.material.color = Color.white;
		text.gameObject.SetActive(false);
		
		textScoreList.Remove(text);
		
		GameEffectManager.it.textPoolDic[EffectTypeDetail.TEXT_SCORE].Push(text);
	}
	/// <summary>
	/// Every coroutine named Co_ShowScoreEffect is stopped first, so none of them also pushes its
	/// text, and each listed text is pooled only here.
	/// </summary>
	public void HideScoreEffect()
	{
		StopCoroutine("Co_ShowScoreEffect");
		
		TextMeshCommon tm;
		// The list is cleared after every entry is pushed back.
		for (int i=0; i<textScoreList.Count; i++)
		{
			tm = textScoreList[i];
			tm.textRenderer.material.color = Color.white;
			tm.gameObject.SetActive(false);
			GameEffectManager.it.textPoolDic[EffectTypeDetail.TEXT_SCORE].Push(tm);
		}
		textScoreList.Clear();
	}
	#endregion
	#region CoinEffect
	public void ShowCoinEffect(int mount, Vector3 pos)
	{
		StartCoroutine("Co_ShowCoinEffect", SYTARACommon.Hash("mount", mount, "position", pos));
	}
	/// <summary>
	/// The start point is pos shifted by (-7, -12) and then raised 60; for example, pos (100, 200)
	/// gives (93, 248). The text rises to (93, 308) over 0.6 s while fading to half alpha from 0.2
	/// s, and reads "+" followed by the amount.
	/// </summary>
	IEnumerator Co_ShowCoinEffect(Hashtable data)
	{
		if (data == null) yield break;
		
		float duration = 0.6f;
		int mount = (int) data["mount"];
		Vector3 pos = (Vector3) data["position"];
		
		TextMeshCommon text = GameEffectManager.it.textPoolDic[EffectTypeDetail.TEXT_COIN].Pop();
		text.gameObject.SetActive(true);
		
		Vector2 startPos = new Vector2 (pos.x - 7f, pos.y - 12f);
		startPos.y += 60f;
		text.transform.localPosition = startPos;
		text.transform.localScale = new Vector3(9, 10, 10);
		
		text.textMesh.text = "+" + mount.ToString();
		text.textRenderer.sharedMaterial = text.textMesh.font.material;
		
		Vector2 movePos = startPos;
		movePos.y += 60f;
		
		text.transform.DOMove (movePos, duration)
			.SetEase(Ease.OutExpo);
		text.textRenderer.material.DOColor(new Color(1f, 1f, 1f, 0.5f), 0.4f).SetDelay(0.2f);
		
		textCoinList.Add(text);
		
		yield return new WaitForSeconds(duration);
		
		text.textRenderer.material.color = Color.white;
		text.gameObject.SetActive(false);
		
		textCoinList.Remove(text);
		
		GameEffectManager.it.textPoolDic[EffectTypeDetail.TEXT_COIN].Push(text);
	}
	/// <summary>
	/// Works like HideScoreEffect: the named coroutines stop first, so each listed coin text is
	/// pushed back only once.
	/// </summary>
	public void HideCoinEffect()
	{
		StopCoroutine("Co_ShowCoinEffect");
		
		TextMeshCommon tm;
		for (int i=0; i<textCoinList.Count; i++)
		{
			tm = textCoinList[i];
			tm.textRenderer.material.color = Color.white;
			tm.gameObject.SetActive(false);
			GameEffectManager.it.textPoolDic[EffectTypeDetail.TEXT_COIN].Push(tm);
		}
		textCoinList.Clear();
	}
	#endregion
	public void ShowLineNumber(int lineNum, Vector2 pos)
	{
		switch (lineNum)
		{
		case 1:
			imgLine1.gameObject.SetActive(true);
			imgLine1.transform.localPosition = pos;
			break;
		case 2:
			imgLine2.gameObject.SetActive(true);
			imgLine2.transform.localPosition = pos;
			break;
		case 3:
			imgLine3.gameObject.SetActive(true);
			imgLine3.transform.localPosition = pos;
			break;
		}
	}
	public void HideLineNumber(int lineNum)
	{
		switch (lineNum)
		{
		case 1:
			imgLine1.gameObject.SetActive(false);
			break;
		case 2:
			imgLine2.gameObject.SetActive(false);
			break;
		case 3:
			imgLine3.gameObject.SetActive(false);
			break;
		}
	}
	public void HideAllLineNumber()
	{
		HideLineNumber (1);
		HideLineNumber (2);
		HideLineNumber (3);
	}
	public void ShowWrongMatch(int index)
	{
		Vector3 pos = engine.ToPosition(index);

		imgWrongMatch.gameObject.SetActive(true);
		imgWrongMatch.transform.localPosition = new Vector2(pos.x, pos.y);
	}
	public void HideWrongMatch()
	{
		imgWrongMatch.gameObject.SetActive(false);
	}
	public void ShowDrawLine(int lineNum, int srcIndex, int desIndex, OnComplete1 callback)
	{
		StartCoroutine(Co_ShowDrawLine(lineNum, srcIndex, desIndex, callback));
	}
	IEnumerator Co_ShowDrawLine(int lineNum, int srcIndex, int desIndex, OnComplete1 callback)
	{
		Vector3 srcPos = engine.ToPosition(srcIndex);
		Vector3 desPos = engine.ToPosition(desIndex);

		int count = 0;
		float value = 0;
		float margin = 0f;
		float space = 0f;
		bool srcBigger = false;

		if (srcPos.x != desPos.x)
		{
			if (srcPos.x > desPos.x) srcBigger = true;

			margin = srcBigger ? -10 : 10;
			value = srcPos.x;
			while((srcBigger && value > desPos.x + 2) || (!srcBigger && value + 2 < desPos.x))
			{
				SpriteRenderer imgDot = GameEffectManager.it.rendererPoolDic[EffectTypeDetail.IMG_DOT].Pop();
				imgDot.gameObject.SetActive(true);
				Vector2 pos = imgDot.transform.localPosition;
				pos.x = value;
				pos.y = srcPos.y;
				imgDot.transform.localPosition = pos;
				value += margin;
				count++;
				
				imgDotList.Add(imgDot);

				yield return new WaitForSeconds(0.025f);
			}

			space = Mathf.Abs (srcPos.x - desPos.x) * 0.5f;
			
			float posX = srcBigger ? (desPos.x + space) : (srcPos.x + space);
			Vector2 numberPos = new Vector2(posX, srcPos.y + 25f);
			ShowLineNumber(lineNum, numberPos);
		}
		else if (srcPos.y != desPos.y)
		{
			if (srcPos.y > desPos.y) srcBigger = true;

			margin = srcBigger ? -10 : 10;
			value = srcPos.y;
			while((srcBigger && value > desPos.y + 2) || (!srcBigger && value + 2 < desPos.y))
			{
				SpriteRenderer imgDot = GameEffectManager.it.rendererPoolDic[EffectTypeDetail.IMG_DOT].Pop();
				imgDot.gameObject.SetActive(true);
				Vector2 pos = imgDot.transform.localPosition;
				pos.x = srcPos.x;
				pos.y = value;
				imgDot.transform.localPosition = pos;
				value += margin;
				count++;
				
				imgDotList.Add(imgDot);

				yield return new WaitForSeconds(0.025f);
			}

			space = Mathf.Abs (srcPos.y - desPos.y) * 0.5f;
			
			float posY = srcBigger ? (desPos.y + space) : (srcPos.y + space);
			Vector2 numberPos = new Vector2(srcPos.x + 25f, posY);
			ShowLineNumber(lineNum, numberPos);
		}

		yield return new WaitForSeconds(0.1f);

		if(callback != null)
		{
			callback();
		}

		yield return null;
	}
	/// <summary>
	/// Parks each dot at HIDE_POS, hides it and returns it to the pool that matches its list.
	/// </summary>
	public void HideDrawLine()
	{
		int i;

		SpriteRenderer imgDot;
		for (i=0; i<imgDotList.Count; i++)
		{
			imgDot = imgDotList[i];
			imgDot.transform.localPosition = GameState.HIDE_POS;
			imgDot.gameObject.SetActive(false);
			GameEffectManager.it.rendererPoolDic[EffectTypeDetail.IMG_DOT].Push(imgDot);
		}
		imgDotList.Clear();

		for (i=0; i<imgCattleDotList.Count; i++)
		{
			imgDot = imgCattleDotList[i];
			imgDot.transform.localPosition = GameState.HIDE_POS;
			imgDot.gameObject.SetActive(false);
			GameEffectManager.it.rendererPoolDic[EffectTypeDetail.IMG_CATTLEDOT].Push(imgDot);
		}
		imgCattleDotList.Clear();
	}
	/// <summary>
	/// pos.noc sets how many segments are drawn. Above 1 draws pos1 to pos2, above 2 adds pos2 to
	/// pos3, and above 3 adds pos3 to pos4. Each DrawLine return is added to offset and passed to
	/// the next call, so only the first call starts its count at 5. With autoRemove set, the dots
	/// of this type go back to the pool after 0.2 s.
	/// </summary>
	public void ShowDrawLine(Position pos, bool autoRemove=true, DotType type=DotType.IDLE)
	{
		int offset = 0;
		if (pos.noc > 1) offset += DrawLine(type, pos.pos1, pos.pos2, offset);
		if (pos.noc > 2) offset += DrawLine(type, pos.pos2, pos.pos3, offset);
		if (pos.noc > 3) offset += DrawLine(type, pos.pos3, pos.pos4, offset);

		if (autoRemove)
			StartCoroutine(Co_RemoveDot(type));
	}
	/// <summary>
	/// After 0.2 s, returns every dot of the given type. CATTLE uses the cattle list and pool; any
	/// other type uses the plain dot list and pool.
	/// </summary>
	IEnumerator Co_RemoveDot(DotType type)
	{
		yield return new WaitForSeconds(0.2f);

		SpriteRenderer imgDot;
		List<SpriteRenderer> list;
		switch (type)
		{
		case DotType.CATTLE:
		{
			list = imgCattleDotList;
			break;
		}
		default:
		{
			list = imgDotList;
			break;
		}
		}

		for (int i=0; i<list.Count; i++)
		{
			imgDot = list[i];
			imgDot.transform.localPosition = GameState.HIDE_POS;

			switch (type)
			{
			case DotType.CATTLE:
			{
				GameEffectManager.it.rendererPoolDic[EffectTypeDetail.IMG_CATTLEDOT].Push(imgDot);
				break;
			}
			default:
			{
				GameEffectManager.it.rendererPoolDic[EffectTypeDetail.IMG_DOT].Push(imgDot);
				break;
			}
			}
		}
		list.Clear();

		yield return null;
	}
	/// <summary>
	/// Places all dots at once, every 10 units from src toward des, without the tolerance
	/// Co_ShowDrawLine uses, and copies src.z to each. The return is touchCount: 5 when dotCount is
	/// 0 and otherwise 0, plus one for every five dots. For example, 100 to 150 gives dots at 100
	/// to 140, a count of 5, so the first segment returns 6.
	/// </summary>
	int DrawLine(DotType type, Vector3 src, Vector3 des, int dotCount)
	{
		int count = 0;
		int touchCount = dotCount == 0 ? 5 : 0;

		Vector3 pos;
		SpriteRenderer imgDot;

		float value = 0;
		float margin = 0f;
		bool srcBigger = false;

		if (src.x != des.x)
		{
			if (src.x > des.x) srcBigger = true;

			margin = srcBigger ? -10 : 10;
			value = src.x;
			while((srcBigger && value > des.x) || (!srcBigger && value < des.x))
			{
				switch (type)
				{
				case DotType.CATTLE:
				{
					imgDot = GameEffectManager.it.rendererPoolDic[EffectTypeDetail.IMG_CATTLEDOT].Pop();
					break;
				}
				default:
				{
					imgDot = GameEffectManager.it.rendererPoolDic[EffectTypeDetail.IMG_DOT].Pop();
					break;
				}
				}

				imgDot.gameObject.SetActive(true);
				pos = imgDot.transform.localPosition;
				pos.x = value;
				pos.y = src.y;
				pos.z = src.z;
				imgDot.transform.localPosition = pos;
				value += margin;
				count++;
				
				if ((count%5) == 0) touchCount++;

				switch (type)
				{
				case DotType.CATTLE:
				{
					imgCattleDotList.Add(imgDot);
					break;
				}
				default:
				{
					imgDotList.Add(imgDot);
					break;
				}
				}
			}
		}
		else if (src.y != des.y)
		{
			if (src.y > des.y) srcBigger = true;

			margin = srcBigger ? -10 : 10;
			value = src.y;
			while((srcBigger && value > des.y) || (!srcBigger && value < des.y))
			{
				switch (type)
				{
				case DotType.CATTLE:
				{
					imgDot = GameEffectManager.it.rendererPoolDic[EffectTypeDetail.IMG_CATTLEDOT].Pop();
					break;
				}
				default:
				{
					imgDot = GameEffectManager.it.rendererPoolDic[EffectTypeDetail.IMG_DOT].Pop();
					break;
				}
				}
				
				imgDot.gameObject.SetActive(true);
				pos = imgDot.transform.localPosition;
				pos.x = src.x;
				pos.y = value;
				pos.z = src.z;
				imgDot.transform.localPosition = pos;
				value += margin;
				count++;
				
				if ((count%5) == 0) touchCount++;

				switch (type)
				{
				case DotType.CATTLE:
				{
					imgCattleDotList.Add(imgDot);
					break;
				}
				default:
				{
					imgDotList.Add(imgDot);
					break;
				}
				}
			}
		}

		return touchCount;
	}
	#region WaveEffect
	/// <summary>
	/// Stop before Play restarts the named clip even if it is already playing. The return is the
	/// clip's length from GetSpineDuration, or 0 when the name is not found.
	/// </summary>
	public float ShowShuffle(string name, bool loop=false)
	{
		spineShuffleItem.gameObject.SetActive(true);
		spineShuffleItem.transform.localPosition = new Vector3(320f, 950f);
		AnimationMethods.Stop(spineShuffleItem);
		AnimationMethods.Play(spineShuffleItem, name, loop);

		return GetSpineDuration(name, spineShuffleItem);
	}
	public void HideShuffle()
	{
		spineShuffleItem.gameObject.SetActive(false);
	}
	/// <summary>
	/// Uses the same placement and return as ShowShuffle but on the wave skeleton, which
	/// HideMissile hides.
	/// </summary>
	public float ShowWave(string name, bool loop=false)
	{
		spineWaveItem.gameObject.SetActive(true);
		spineWaveItem.transform.localPosition = new Vector3(320f, 950f);
		AnimationMethods.Stop(spineWaveItem);
		AnimationMethods.Play(spineWaveItem, name, loop);

		return GetSpineDuration (name, spineWaveItem);
	}
	public void HideMissile()
	{
		spineWaveItem.gameObject.SetActive (false);
	}
	#endregion
	#region ChangeEffect
	public void ShowChange(Vector3 pos)
	{
		StartCoroutine("Co_ShowChange", pos);
	}
	/// <summary>
	/// Runs for 2.1 s. The item slides in over 1 s at pos.y + 95 from x -180 or 820, depending on
	/// which side of 320 pos.x lies, to reach pos.x. It then plays two change clips for 0.4 s each,
	/// slides back out over 0.3 s to the side it now sits on, and is pooled.
	/// </summary>
	IEnumerator Co_ShowChange(Vector3 pos)
	{
		SkeletonAnimation spineChangeItem = GameEffectManager.it.spinePoolDic[EffectTypeDetail.SPINE_CHANGEITEM].Pop();
		Vector3 startPos = new Vector3((pos.x < 320) ? -180 : 820, pos.y + 95, 0);
		spineChangeItem.transform.localPosition = startPos;
		spineChangeItem.gameObject.SetActive (true);
		spineChangeList.Add(spineChangeItem);

		spineChangeItem.transform.DOMoveX (pos.x, 1f)
			.SetEase(Ease.OutBack);

		yield return new WaitForSeconds (1f);

		AnimationMethods.Play (spineChangeItem, "ufo_change_1", false);
		
		yield return new WaitForSeconds (0.4f);

		AnimationMethods.Play (spineChangeItem, "ufo_change_3", false);
		
		yield return new WaitForSeconds (0.4f);

		spineChangeList.Remove(spineChangeItem);

		spineChangeItem.transform.DOMoveX ((spineChangeItem.transform.position.x < 320) ? -180 : 820, 0.3f)
			.SetEase(Ease.InBack);
		
		yield return new WaitForSeconds (0.3f);

		spineChangeItem.gameObject.SetActive (false);
		GameEffectManager.it.spinePoolDic[EffectTypeDetail.SPINE_CHANGEITEM].Push(spineChangeItem);
	}
	public void HideChange()
	{
		StopCoroutine("Co_ShowChange");

		SkeletonAnimation spineChangeItem;
		for (int i=0; i<spineChangeList.Count; i++)
		{
			spineChangeItem = spineChangeList[i];
			spineChangeItem.gameObject.SetActive(false);
			GameEffectManager.it.spinePoolDic[EffectTypeDetail.SPINE_CHANGEITEM].Push(spineChangeItem);
		}
		spineChangeList.Clear();
	}
	#endregion
	#region HammerEffect
	/// <summary>
	/// Raised 20 units above pos. The completion pools the hammer through OnCompleteHammerEffect
	/// unless HideHammer has already done so.
	/// </summary>
	public void ShowHammer(string name, Vector3 pos)
	{
		AnimationController ani = GameEffectManager.it.animationPoolDic[EffectTypeDetail.ANI_ITEMHAMMER].Pop();
		ani.gameObject.SetActive(true);
		Vector3 p = pos;
		p.y += 20f;
		ani.gameObject.transform.localPosition = p;
		ani.Play(name, OnCompleteHammerEffect);
		aniHammerList.Add(ani);
	}
	void HideHammer()
	{
		AnimationController ani;
		for (int i=0; i<aniHammerList.Count; i++)
		{
			ani = aniHammerList[i];
			
			// Null entries are skipped. The list is cleared afterwards, so OnCompleteHammerEffect
			// does not pool these hammers again.
			if (ani == null) continue;
			
			ani.Stop();
			ani.gameObject.SetActive(false);
			GameEffectManager.it.animationPoolDic[EffectTypeDetail.ANI_ITEMHAMMER].Push(ani);
		}
		aniHammerList.Clear();
	}
	/// <summary>
	/// The parameter shadows the controller field; here it is the finished hammer animation.
	/// </summary>
	void OnCompleteHammerEffect(AnimationController controller, Hashtable data)
	{
		if (controller == null) return;
		
		// A hammer already pooled by HideHammer is no longer listed and is skipped here.
		if (!aniHammerList.Contains(controller)) return;
		aniHammerList.Remove(controller);
		
		controller.gameObject.SetActive(false);
		GameEffectManager.it.animationPoolDic[EffectTypeDetail.ANI_ITEMHAMMER].Push(controller);
	}
	#endregion
	/// <summary>
	/// For each index, picks a random position. When the position differs from the index, both
	/// items are removed by value, which takes the first match, and appended in the order item,
	/// then the other item.
	/// </summary>
	void Shuffle<T>(List<T> list)
	{
		int position;
		for (int i=0; i<list.Count; i++)
		{
			T item = list[i];
			
			position = Random.Range(0, list.Count);
			if (i == position) continue;
			
			T anotherItem = list[position];
			
			list.Remove(item);
			list.Remove(anotherItem);
			
			list.Add(item);
			list.Add(anotherItem);
		}
	}
	/// <summary>
	/// Fetches an object through AssetManager.it.GetGameObject, parks it at HIDE_POS and leaves it
	/// inactive. The overload below then moves it to pos.
	/// </summary>
	GameObject CreateObject(string path)
	{
		GameObject obj = AssetManager.it.GetGameObject(path);
		obj.transform.localPosition = GameState.HIDE_POS;
		obj.SetActive(false);
		return obj;
	}
	GameObject CreateObject(string path, Vector3 pos)
	{
		GameObject obj = CreateObject(path);
		obj.transform.localPosition = pos;
		return obj;
	}
	/// <summary>
	/// Looks for T on the object, then in its children. Animation or particle components are
	/// activated and played once, with handlers that deactivate them on completion; any other
	/// component's object stays inactive.
	/// </summary>
	T CreateComponent<T>(string path)
	{
		GameObject obj = CreateObject(path);
		T t = obj.GetComponent<T>();
		if (t == null)
			t = obj.GetComponentInChildren<T>();
		
		if (t as ParticleController || t as AnimationController)
		{
			AnimationController ani = obj.GetComponentInChildren<AnimationController>();
			if (ani != null)
			{
				obj.SetActive(true);
				(t as AnimationController).Play(string.Empty, OnCompletePreloadAnimation);
			}
			else
			{
				ParticleController pc = obj.GetComponentInChildren<ParticleController>();
				if (pc != null)
				{
					obj.SetActive(true);
					pc.Play(OnCompletePreloadParticle);
				}
			}
		}
		else
		{
			obj.SetActive(false);
		}
		
		return t;
	}
	void OnCompletePreloadParticle(ParticleController pc)
	{
		pc.gameObject.SetActive(false);
	}
	void OnCompletePreloadAnimation(AnimationController ani, Hashtable data)
	{
		ani.gameObject.SetActive(false);
	}
	/// <summary>
	/// Searches the skeleton data's animations linearly for an exact name match. It returns 0 for a
	/// null target, a null or empty list, or no match; otherwise it returns
	/// AnimationMethods.GetDuration at the found index.
	/// </summary>
	float GetSpineDuration(string name, SkeletonAnimation target)
	{
		float duration = 0f;
		
		if (target == null) return duration;
		
		var animationList = target.skeleton.Data.Animations;
		if (animationList == null || animationList.Count <= 0) return duration;
		
		int index = -1;
		for (int i = 0; i < animationList.Count; i++)
		{
			if (name == animationList[i].Name)
			{
				index = i;
				break;
			}
		}
		
		if (index == -1) return duration;
		
		return AnimationMethods.GetDuration(target, index);
	}
	/// <summary>
	/// Unlike the other overload, this activates the object and places it at pos before the lookup.
	/// The found component's GameObject is then set to isActive. When T is not found, null is
	/// returned and the object stays active.
	/// </summary>
	T CreateComponent<T>(string path, Vector3 pos, bool isActive = false) where T : UnityEngine.Component
	{
		GameObject obj = CreateObject(path);
		obj.SetActive (true);
		obj.transform.localPosition = pos;
		
		T component = obj.GetComponent<T>();
		if (component == null)
			component = obj.GetComponentInChildren<T>();
		
		if (component != null)
		{
			component.gameObject.SetActive (isActive);
		}
		return component;
	}
}
