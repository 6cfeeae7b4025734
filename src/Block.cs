/*
 * Keeps the on-screen state of one block on a game board in step with plain public fields such as
 * type, typeValue and option, which other code sets before calling DrawItem to show the matching
 * visuals. Awake builds the fruit animation children once. Spine and create children are built
 * lazily the first time DrawItem meets a type that needs them, then kept and reused. An idle loop
 * runs between Update and the Co_PlayIdleAniSpine coroutine through the readyToAnimate flag, and
 * StopUpdate breaks it so one-shot Show* animations are not overwritten. Children are placed in
 * numbered sorting groups whose local z Reorder derives from the block's column, and renderer
 * lists let SortingLayer, Fade and TintTween reach every drawable part.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Init stores the rest position and resets all fields. Clear resets, drops the engine and parks
/// the object at GameState.HIDE_POS with no parent, so the same instance can be set up again with
/// Init.
/// </summary>
public class Block : SYTARABehaviour
{
	/// <summary>
	/// Matches the eight fruit prefabs that Awake loads with a literal loop bound.
	/// </summary>
	private const int NORMAL_TYPE_COUNT = 8;

	/// <summary>
	/// Prefix for prefabs loaded without shader processing: the fruit bases in Awake and the select
	/// spine through CreateComponent.
	/// </summary>
	private const string ASSET_PATH = "Common_Asset/Prefab/Ingame/Block/";

	/// <summary>
	/// Prefix for prefabs that pass through AssetManager.ProcessShader in CreateBundleComponent;
	/// DrawItem's create case spells out the same path in full.
	/// </summary>
	private const string ASSETBUNDLE_PATH = "AssetBundle/Prefab/InGame/Block/";

	/// <summary>
	/// Local position restored when the block is deselected and in StopAllTween, undoing any
	/// movement made while selected or tweening.
	/// </summary>
	public Vector3 originPos;

	[SerializeField]
	private SpriteRenderer rendererBase;

	[SerializeField]
	private SpriteRenderer rendererOption;

	[SerializeField]
	private SpriteRenderer rendererPassiveBadge1;

	[SerializeField]
	private SpriteRenderer rendererPassiveBadge2;

	private SkeletonAnimation spineSheep;

	private SkeletonAnimation spineChicken;

	private SkeletonAnimation spineBull;

	private SkeletonAnimation spineCow;

	private SkeletonAnimation spineRabbit;

	private SkeletonAnimation spineNinjaSheep;

	private SkeletonAnimation spineCreateTop;

	private SkeletonAnimation spineCoil;

	private SkeletonAnimation spineBind;

	private SkeletonAnimation spineBlockSelect;

	/// <summary>
	/// Set as a side effect of GetSpine from typeValue parity, so it stays null until GetSpine has
	/// run for a cattle block.
	/// </summary>
	private SkeletonAnimation spineCurrentCattle;

	/// <summary>
	/// Fruit controller that DrawNormal chose for typeValue; it stays null until the first
	/// successful DrawNormal, and the select and explode methods do nothing or return early without
	/// it.
	/// </summary>
	private AnimationController aniCurrentAniBase;

	private ComponentBlockCreate componentCreateBlock;

	/// <summary>
	/// Polled by Update each frame; while it is true and a spine exists, the next idle animation
	/// cycle starts.
	/// </summary>
	private bool readyToAnimate;

	private string frameName;

	/// <summary>
	/// Null until SetGameEngine is called, and null again after Clear; IsOnBelt and IsOnRest answer
	/// false without it.
	/// </summary>
	private GameEngine _gameEngine;

	private int _index;

	/// <summary>
	/// Column and row derived in the index setter; Reorder reads x for its z offsets.
	/// </summary>
	private int x;

	private int y;

	/// <summary>
	/// A BlockType constant, or -1 after Reset, which matches no case in DrawItem, so nothing is
	/// drawn.
	/// </summary>
	public int type;

	/// <summary>
	/// For normal and bonus blocks, a 1-based fruit number into aniFruitList; for cattle, its
	/// parity picks bull or cow; for create blocks, it is both a Direction value and the bottom
	/// sprite number.
	/// </summary>
	public int typeValue;

	public int option;

	/// <summary>
	/// Number in the non-normal ice sprite name, for example 1 gives "block_option_ice_001".
	/// </summary>
	public int optionValue;

	public int goalIndex;

	/// <summary>
	/// Suffix source for chicken animation names; IDLE maps to an empty direction string.
	/// </summary>
	public Direction direction;

	/// <summary>
	/// Scale pulse played on selecting a non-normal block; any running one is killed before a new
	/// one is built.
	/// </summary>
	public Sequence selectAction;

	/// <summary>
	/// Part of the BREAK_WALL2 sprite name, so a change here shows only after the next draw.
	/// </summary>
	public int breakCount;

	public int switchTypeValue;

	public int createTypeValue;

	public int createDelayTurn;

	/// <summary>
	/// Middle part of the create spine animation names built by DrawCreate and ShowCreateSpine.
	/// </summary>
	public int createGroupNumber;

	public int missionNinjaNumber;

	public int bindBlockIndex;

	/// <summary>
	/// When set, DrawNormal plays the fruit coil loop instead of any idle, ice or belt animation.
	/// </summary>
	public bool isBind;

	public bool isHideType;

	public bool isFixed;

	/// <summary>
	/// Cleared as soon as the explode animation starts and set again only by Reset.
	/// </summary>
	public bool isTouchable;

	public bool isRemoveWaitToAnimate;

	private bool _selected;

	/// <summary>
	/// Spine renderers collected as spines are created; SortingLayer and Fade walk this list.
	/// </summary>
	private List<Renderer> spineRendererList = new List<Renderer>();

	/// <summary>
	/// Order is base, option, both badges, then every fruit renderer from Awake, then the create
	/// parts; SortingLayer, TintTween and Fade use it.
	/// </summary>
	private List<SpriteRenderer> rendererList = new List<SpriteRenderer>();

	private List<AnimationController> aniFruitList = new List<AnimationController>();

	private List<Sequence> colorTweens = new List<Sequence>();

	/// <summary>
	/// Reorder gives groups 2 to 6 base z values of 12, 24, 36, 48 and 60, each plus the column x.
	/// </summary>
	private List<GameObject> sortingGroup2 = new List<GameObject>();

	private List<GameObject> sortingGroup3 = new List<GameObject>();

	private List<GameObject> sortingGroup4 = new List<GameObject>();

	private List<GameObject> sortingGroup5 = new List<GameObject>();

	private List<GameObject> sortingGroup6 = new List<GameObject>();

	/// <summary>
	/// Runs once per instance. It builds the eight fruit controllers and leaves them inactive, so
	/// nothing is visible until DrawNormal enables one.
	/// </summary>
	private void Awake()
	{
		sortingGroup5.Add(rendererBase.gameObject);
		rendererList.Add(rendererBase);
		rendererList.Add(rendererOption);
		rendererList.Add(rendererPassiveBadge1);
		rendererList.Add(rendererPassiveBadge2);
		for (int i = 1; i <= 8; i++)
		{
			// For i = 3 the path is "Common_Asset/Prefab/Ingame/Block/Block_Base_03". A prefab
			// that fails to load or has no AnimationController is skipped, so every later fruit
			// moves down one slot in aniFruitList and typeValue no longer matches the prefab
			// number.
			GameObject gameObject = AssetManager.it.GetGameObject(ASSET_PATH + $"Block_Base_{i:D2}");
			if (!(gameObject == null))
			{
				AnimationController controller = gameObject.GetComponent<AnimationController>();
				if (!(controller == null))
				{
					ComponentBlockFruit fruit = gameObject.GetComponent<ComponentBlockFruit>();
					if (fruit != null)
					{
						for (int j = 0; j < fruit.rendererList.Count; j++)
						{
							rendererList.Add(fruit.rendererList[j]);
						}
					}
					// Parenting lets the fruit move and scale with the block and keeps Reorder's
					// local z meaningful.
					gameObject.transform.SetParent(base.transform);
					aniFruitList.Add(controller);
					sortingGroup5.Add(gameObject);
					gameObject.SetActive(value: false);
				}
			}
		}
	}

	public void Init(Vector3 indexPos)
	{
		originPos = indexPos;
		Reset();
	}

	/// <summary>
	/// Clears the flag and cancels the three string-started coroutines, so a pending idle cycle
	/// cannot turn the flag back on.
	/// </summary>
	private void StopUpdate()
	{
		readyToAnimate = false;
		StopCoroutine();
	}

	/// <summary>
	/// StopUpdate comes first so no coroutine from the old state runs after the fields are cleared.
	/// Setting index to -1 leaves x and y at their previous values, because the setter skips
	/// negative indices.
	/// </summary>
	private void Reset()
	{
		StopUpdate();
		Vector3 localScale = base.transform.localScale;
		// Chained assignment sets all three axes to 1.
		localScale.x = (localScale.y = (localScale.z = 1f));
		base.transform.localScale = localScale;
		index = -1;
		type = -1;
		typeValue = -1;
		ResetBlockAllOptions();
		bindBlockIndex = -1;
		direction = Direction.IDLE;
		goalIndex = -1;
		breakCount = 0;
		switchTypeValue = -1;
		createTypeValue = -1;
		createDelayTurn = 0;
		createGroupNumber = -1;
		missionNinjaNumber = -1;
		isBind = false;
		isFixed = false;
		isHideType = false;
		isTouchable = true;
		isRemoveWaitToAnimate = false;
		_selected = false;
		HideAll();
	}

	public void ResetBlockAllOptions()
	{
		option = BlockOption.IDLE;
		optionValue = -1;
		rendererOption.gameObject.SetActive(value: false);
	}

	/// <summary>
	/// With no spine for the current type (a normal block, for example) the flag stays true and
	/// this keeps polling at no cost. Otherwise it clears the flag so only one cycle starts; the
	/// coroutine sets it again after one animation length, and the next cycle picks a fresh,
	/// possibly different, name.
	/// </summary>
	private void Update()
	{
		if (!readyToAnimate)
		{
			return;
		}
		SkeletonAnimation spine = GetSpine();
		if (!(spine == null))
		{
			AdjustSpinePosition();
			StopUpdate();
			// Started by name so that StopCoroutine(string) in StopCoroutine can cancel it.
			StartCoroutine("Co_PlayIdleAniSpine", spine);
		}
	}

	/// <summary>
	/// An unknown name gives duration 0, so the flag returns on the next frame and the same name is
	/// replayed almost at once. Any name containing "Belt", including "Belt_Ice", is held three
	/// times as long: a 0.5 s Belt1 loops for 1.5 s before the next pick.
	/// </summary>
	private IEnumerator Co_PlayIdleAniSpine(SkeletonAnimation target)
	{
		target.gameObject.SetActive(value: true);
		string name = GetSpineAnimationName();
		float duration = GetDuration(name);
		if (name.Contains("Belt"))
		{
			duration *= 3f;
		}
		AnimationMethods.Stop(target);
		AnimationMethods.Play(target, name, loop: true);
		yield return new WaitForSeconds(duration);
		readyToAnimate = true;
	}

	/// <summary>
	/// Only y changes, to 10 on a belt and 0 elsewhere; z is kept so Reorder's depth survives.
	/// </summary>
	private void AdjustSpinePosition()
	{
		SkeletonAnimation spine = GetSpine();
		if (!(spine == null))
		{
			if (IsOnBelt())
			{
				spine.transform.localPosition = new Vector3(0f, 10f, spine.transform.localPosition.z);
			}
			else
			{
				spine.transform.localPosition = new Vector3(0f, 0f, spine.transform.localPosition.z);
			}
		}
	}

	public void DelayDrawItem(float delay)
	{
		StartCoroutine("Co_DelayDrawitem", delay);
	}

	private IEnumerator Co_DelayDrawitem(float delay)
	{
		yield return new WaitForSeconds(delay);
		DrawItem();
	}

	/// <summary>
	/// Creates the coil and select spines for every type, then zeroes the base and fruit x and y so
	/// shifts from DrawAddTurn or belt drawing do not carry over. Next it draws by type and by
	/// option, and calls Reorder last so children created in this call also get their z. It does
	/// not hide the visuals of a previous type itself; callers that change type rely on Reset or
	/// hide the old spine themselves.
	/// </summary>
	public void DrawItem()
	{
		if (spineCoil == null)
		{
			// Lifted 5 units and placed in the front-most z group, so the coil overlay stacks
			// above the other children.
			spineCoil = CreateBundleComponent<SkeletonAnimation>("Block_SpineCoil");
			Vector3 localPosition = spineCoil.transform.localPosition;
			localPosition.y = 5f;
			spineCoil.transform.localPosition = localPosition;
			sortingGroup2.Add(spineCoil.gameObject);
			spineRendererList.Add(spineCoil.GetComponent<Renderer>());
		}
		if (spineBlockSelect == null)
		{
			// Built from the non-bundle path and never added to a sorting group or
			// spineRendererList, so Reorder, SortingLayer and Fade leave it alone.
			spineBlockSelect = CreateComponent<SkeletonAnimation>("Block_Select");
		}
		Vector3 basePosition = rendererBase.transform.localPosition;
		basePosition.x = (basePosition.y = 0f);
		rendererBase.transform.localPosition = basePosition;
		for (int i = 0; i < aniFruitList.Count; i++)
		{
			Vector3 fruitPosition = aniFruitList[i].transform.localPosition;
			fruitPosition.x = (fruitPosition.y = 0f);
			aniFruitList[i].transform.localPosition = fruitPosition;
		}
		switch (type)
		{
		case BlockType.NORMAL:
			DrawNormal();
			break;
		// Spine types only arm the idle loop here; the next Update finds the spine through
		// GetSpine, activates it and starts its animation.
		case BlockType.SHEEP:
			readyToAnimate = true;
			if (spineSheep == null)
			{
				spineSheep = CreateBundleComponent<SkeletonAnimation>("Block_SpineSheep");
				sortingGroup3.Add(spineSheep.gameObject);
				spineRendererList.Add(spineSheep.GetComponent<Renderer>());
			}
			break;
		case BlockType.CHICKEN:
			readyToAnimate = true;
			if (spineChicken == null)
			{
				spineChicken = CreateBundleComponent<SkeletonAnimation>("Block_SpineChicken");
				sortingGroup3.Add(spineChicken.gameObject);
				spineRendererList.Add(spineChicken.GetComponent<Renderer>());
			}
			break;
		// Both animals are built because GetSpine picks one by typeValue parity each time it runs.
		case BlockType.CATTLE:
			readyToAnimate = true;
			if (spineBull == null)
			{
				spineBull = CreateBundleComponent<SkeletonAnimation>("Block_SpineBull");
				sortingGroup3.Add(spineBull.gameObject);
				spineRendererList.Add(spineBull.GetComponent<Renderer>());
			}
			if (spineCow == null)
			{
				spineCow = CreateBundleComponent<SkeletonAnimation>("Block_SpineCow");
				sortingGroup3.Add(spineCow.gameObject);
				spineRendererList.Add(spineCow.GetComponent<Renderer>());
			}
			break;
		case BlockType.RABBIT:
			readyToAnimate = true;
			if (spineRabbit == null)
			{
				spineRabbit = CreateBundleComponent<SkeletonAnimation>("Block_SpineRabbit");
				sortingGroup3.Add(spineRabbit.gameObject);
				spineRendererList.Add(spineRabbit.GetComponent<Renderer>());
			}
			break;
		// The plain sheep spine is built too, because Co_ShowNinjaSheepMoveDownSpine turns this
		// block into a SHEEP and redraws it.
		case BlockType.NINJA_SHEEP:
			readyToAnimate = true;
			if (spineSheep == null)
			{
				spineSheep = CreateBundleComponent<SkeletonAnimation>("Block_SpineSheep");
				sortingGroup3.Add(spineSheep.gameObject);
				spineRendererList.Add(spineSheep.GetComponent<Renderer>());
			}
			if (spineNinjaSheep == null)
			{
				spineNinjaSheep = CreateBundleComponent<SkeletonAnimation>("Block_SpineNinjaSheep");
				sortingGroup3.Add(spineNinjaSheep.gameObject);
				spineRendererList.Add(spineNinjaSheep.GetComponent<Renderer>());
			}
			break;
		// Both wall kinds use one sprite named from the type; a type value of 7 would give
		// "block_type_007".
		case BlockType.BREAK_WALL:
		case BlockType.WALL:
			DrawWall();
			break;
		case BlockType.ADD_TURN:
			DrawAddTurn();
			break;
		// Drawn as a normal fruit plus up to two passive badges, one per owned passive item.
		case BlockType.BONUS:
		{
			DrawNormal();
			if (GameState.HasPassiveItem(GameState.PASSIVE_SCOREHUNTER))
			{
				DrawPassive(PassiveItemType.SCOREHUNTER);
			}
			if (GameState.HasPassiveItem(GameState.PASSIVE_GOLDRUSH))
			{
				DrawPassive(PassiveItemType.GOLDRUSH);
			}
			break;
		}
		case BlockType.CREATE:
		{
			if (componentCreateBlock == null)
			{
				// Raised 7 units, and its three parts go into z groups 4, 5 and 6 so top, base and
				// bottom stack in a fixed order.
				GameObject gameObject = CreateObject("AssetBundle/Prefab/InGame/Block/Block_Create");
				gameObject.transform.localPosition = new Vector3(0f, 7f);
				componentCreateBlock = gameObject.GetComponent<ComponentBlockCreate>();
				if (componentCreateBlock != null)
				{
					sortingGroup4.Add(componentCreateBlock.spineTop.gameObject);
					sortingGroup5.Add(componentCreateBlock.rendererBase.gameObject);
					sortingGroup6.Add(componentCreateBlock.rendererBottom.gameObject);
					rendererList.Add(componentCreateBlock.rendererBase);
					rendererList.Add(componentCreateBlock.rendererBottom);
					spineCreateTop = componentCreateBlock.spineTop;
					spineRendererList.Add(componentCreateBlock.spineTop.GetComponent<Renderer>());
					AssetManager.it.ProcessShader(spineCreateTop.gameObject);
				}
			}
			DrawCreate();
			break;
		}
		case BlockType.BREAK_WALL2:
			DrawWall2();
			break;
		case BlockType.BIND:
			if (spineBind == null)
			{
				spineBind = CreateBundleComponent<SkeletonAnimation>("Block_SpineBind");
				sortingGroup4.Add(spineBind.gameObject);
				spineRendererList.Add(spineBind.GetComponent<Renderer>());
			}
			DrawBind();
			break;
		}
		// Any option other than ice hides the option renderer, which clears an ice sprite left
		// over from a previous state.
		switch (option)
		{
		case BlockOption.ICE:
			DrawIce();
			break;
		default:
			rendererOption.gameObject.SetActive(value: false);
			break;
		}
		Reorder();
	}

	/// <summary>
	/// Valid typeValue is 1 to aniFruitList.Count; for example 3 shows aniFruitList[2] at y -24
	/// after hiding all fruits. A bound block plays the coil loop. Otherwise Random.Range(0, 10)
	/// gives 0 to 9, and 0 to 3 (four of ten) pick "Fruits_Block2". checkOption false skips the ice
	/// and belt checks. Ice returns with the fruit shown but not animated, leaving the animation to
	/// DrawIce; a belt plays at once at y -20; anything else starts after a short random delay.
	/// </summary>
	public void DrawNormal(bool checkOption = true)
	{
		if (typeValue <= 0 || typeValue > aniFruitList.Count)
		{
			return;
		}
		AnimationController animationController = aniFruitList[typeValue - 1];
		aniCurrentAniBase = animationController;
		HideAllAni();
		animationController.gameObject.SetActive(value: true);
		animationController.transform.localPosition = new Vector3(0f, -24f, animationController.transform.localPosition.z);
		if (isBind)
		{
			animationController.Play("Fruits_Coil");
			return;
		}
		// Cancels a pending delayed play, so two redraws in a row cannot start two animations on
		// the same controller.
		StopCoroutine();
		int random = UnityEngine.Random.Range(0, 10);
		string name = (random <= 3) ? "Fruits_Block2" : "Fruits_Block1";
		if (!checkOption)
		{
			StartCoroutine("Co_PlayNormalAni", name);
		}
		else
		{
			if (IsIceOption())
			{
				return;
			}
			if (IsOnBelt())
			{
				Vector3 localPosition = aniCurrentAniBase.transform.localPosition;
				localPosition.y = -20f;
				aniCurrentAniBase.transform.localPosition = localPosition;
				aniCurrentAniBase.Play("Fruits_Belt");
			}
			else
			{
				StartCoroutine("Co_PlayNormalAni", name);
			}
		}
	}

	/// <summary>
	/// The random 0 to 0.25 s wait means blocks drawn in the same frame do not start in lockstep.
	/// </summary>
	private IEnumerator Co_PlayNormalAni(string name)
	{
		float duration = UnityEngine.Random.Range(0f, 0.25f);
		yield return new WaitForSeconds(duration);
		aniCurrentAniBase.Play(name);
	}

	public void DrawWall()
	{
		string spriteName = $"block_type_{type:D3}";
		rendererBase.gameObject.SetActive(value: true);
		rendererBase.sprite = GetSprite(spriteName);
	}

	public void DrawAddTurn()
	{
		// Raised 6 units; the next DrawItem resets y to 0 before drawing again.
		string spriteName = $"block_type_{type:D3}";
		rendererBase.gameObject.SetActive(value: true);
		rendererBase.sprite = GetSprite(spriteName);
		Vector3 localPosition = rendererBase.transform.localPosition;
		localPosition.y = 6f;
		rendererBase.transform.localPosition = localPosition;
	}

	private void DrawWall2()
	{
		// For example type 12 with breakCount 2 gives "block_type_012_02", so each break count
		// needs its own sprite.
		string spriteName = $"block_type_{type:D3}_{breakCount:D2}";
		rendererBase.gameObject.SetActive(value: true);
		rendererBase.sprite = GetSprite(spriteName);
	}

	/// <summary>
	/// StopUpdate keeps the idle loop, which would pick Normal or Belt names for the bind spine
	/// through GetSpine, from replacing this looping "Start". spineBind must already exist, and
	/// only DrawItem's bind case creates it.
	/// </summary>
	public void DrawBind()
	{
		StopUpdate();
		spineBind.gameObject.SetActive(value: true);
		AnimationMethods.Stop(spineBind);
		AnimationMethods.Play(spineBind, "Start", true);
	}

	/// <summary>
	/// The parameter type hides the field of the same name inside this method. An unrecognised item
	/// leaves the name empty, so nothing is shown. If both slots are already active, the second
	/// slot's sprite is replaced.
	/// </summary>
	public void DrawPassive(PassiveItemType type)
	{
		string badgeName = string.Empty;
		bool activeSelf = rendererPassiveBadge1.gameObject.activeSelf;
		SpriteRenderer badge = rendererPassiveBadge1;
		if (activeSelf)
		{
			badge = rendererPassiveBadge2;
		}
		switch (type)
		{
		case PassiveItemType.GOLDRUSH:
			badgeName = "gold_rush";
			break;
		case PassiveItemType.SCOREHUNTER:
			badgeName = "score_hunter";
			break;
		}
		if (!badgeName.IsNullOrEmpty() && (IsNormal() || IsBonus()))
		{
			badge.sprite = GetSprite(badgeName);
			badge.gameObject.SetActive(value: true);
		}
	}

	private void DrawCreate()
	{
		if (componentCreateBlock == null)
		{
			return;
		}
		// For example typeValue 2 gives "block_create_bottom_002"; when the sprite is missing, the
		// previous bottom sprite stays.
		string spriteName = $"block_create_bottom_{typeValue:D3}";
		Sprite sprite = GetSprite(spriteName);
		if (sprite != null)
		{
			componentCreateBlock.SetBottomSprite(sprite);
		}
		componentCreateBlock.gameObject.SetActive(value: true);
		// The direction name comes from typeValue and state 1 is fixed, so a create block facing
		// Up in group 3 plays "Up_3_1" on the create top spine that GetSpine returns for this
		// type.
		spriteName = $"{GetDirectionToString(typeValue)}_{createGroupNumber}_1";
		PlaySpine(spriteName, null);
	}

	/// <summary>
	/// Mission objects only arm the idle loop, whose name picker then chooses the Ice or Belt_Ice
	/// animations. Normal fruits switch to their ice animation. Every other type shows an ice
	/// sprite. Within DrawItem, DrawNormal has already set the fruit; the null branch covers a
	/// direct call before any fruit was drawn, where DrawNormal shows the fruit and returns at its
	/// ice check.
	/// </summary>
	public void DrawIce()
	{
		string spriteName = string.Empty;
		if (IsMissionObject())
		{
			readyToAnimate = true;
		}
		else if (IsNormal())
		{
			if (aniCurrentAniBase == null)
			{
				DrawNormal();
				return;
			}
			HideAllAni();
			StopCoroutine();
			aniCurrentAniBase.Stop();
			aniCurrentAniBase.gameObject.SetActive(value: true);
			if (IsOnBelt())
			{
				Vector3 localPosition = aniCurrentAniBase.transform.localPosition;
				localPosition.y = -20f;
				aniCurrentAniBase.transform.localPosition = localPosition;
				aniCurrentAniBase.Play("Fruits_Ice_Belt");
			}
			else
			{
				aniCurrentAniBase.Play("Fruits_Ice");
			}
		}
		else
		{
			spriteName = $"block_option_ice_{optionValue:D3}";
			rendererOption.sprite = GetSprite(spriteName);
			rendererOption.gameObject.SetActive(value: true);
		}
	}

	public void HideIce()
	{
		rendererOption.gameObject.SetActive(value: false);
	}

	/// <summary>
	/// Without a fruit controller the callback runs at once. Otherwise the block becomes
	/// untouchable, its badges hide, and the callback runs when "Fruits_Explode" ends, before the
	/// controller is stopped.
	/// </summary>
	public void ShowExplodeAni(OnComplete callback)
	{
		if (aniCurrentAniBase == null)
		{
			if (callback != null)
			{
				callback(this);
			}
			return;
		}
		StopCoroutine();
		isTouchable = false;
		rendererPassiveBadge1.gameObject.SetActive(value: false);
		rendererPassiveBadge2.gameObject.SetActive(value: false);
		aniCurrentAniBase.Play("Fruits_Explode", delegate
		{
			if (callback != null)
			{
				callback(this);
			}
			aniCurrentAniBase.Stop();
		});
	}

	/// <summary>
	/// The arguments are packed into one Hashtable because a coroutine started by name takes a
	/// single argument. StopUpdate first also cancels any Co_PlaySpine still running.
	/// </summary>
	public void PlaySpine(string name, OnComplete callback = null, bool loop = true)
	{
		StopUpdate();
		StartCoroutine("Co_PlaySpine", SYTARACommon.Hash("name", name, "callback", callback, "loop", loop));
	}

	/// <summary>
	/// The target is whatever spine GetSpine returns for the current type at the moment the
	/// coroutine runs. A missing "loop" key counts as non-looping. Looping plays never fire the
	/// callback; one-shot plays fire it after the animation's length, or almost at once when the
	/// name is unknown and the length is 0.
	/// </summary>
	private IEnumerator Co_PlaySpine(Hashtable data)
	{
		if (data == null || data.Count <= 0)
		{
			yield break;
		}
		SkeletonAnimation target = GetSpine();
		if (target == null)
		{
			yield break;
		}
		bool loop = data.ContainsKey("loop") && (bool)data["loop"];
		string name = (!data.ContainsKey("name")) ? string.Empty : data["name"].ToString();
		OnComplete callback = (!data.ContainsKey("callback")) ? null : ((OnComplete)data["callback"]);
		if (name == string.Empty)
		{
			yield break;
		}
		target.gameObject.SetActive(value: true);
		AnimationMethods.Stop(target);
		AnimationMethods.Play(target, name, loop);
		if (!loop)
		{
			float duration = GetDuration(name);
			yield return new WaitForSeconds(duration);
			if (callback != null)
			{
				callback(this);
			}
		}
	}

	/// <summary>
	/// The length is read before playing, so callers can wait for it; for example state value 2 on
	/// a Left create in group 1 plays "Left_1_2".
	/// </summary>
	public float ShowCreateSpine(CreateState state, bool loop = true)
	{
		StopUpdate();
		string spriteName = $"{GetDirectionToString(typeValue)}_{createGroupNumber}_{(int)state}";
		float duration = GetDuration(spriteName);
		PlaySpine(spriteName, null, loop);
		return duration;
	}

	/// <summary>
	/// Shows a normal-block sprite at 0.65 scale on the create machine, for example typeValue 4
	/// gives "block_normal_004". componentCreateBlock must already exist, and only DrawItem's
	/// create case builds it.
	/// </summary>
	public void ShowCreateBlockAni(int typeValue)
	{
		createTypeValue = typeValue;
		string spriteName = $"block_normal_{typeValue:D3}";
		componentCreateBlock.rendererBase.sprite = GetSprite(spriteName);
		componentCreateBlock.rendererBase.transform.localScale = new Vector2(0.65f, 0.65f);
		componentCreateBlock.rendererBase.gameObject.SetActive(value: true);
	}

	public void ShowCreateBlockSpine()
	{
		StartCoroutine("Co_ShowCreateBlockSpine");
	}

	/// <summary>
	/// The preview hides, CREATE plays once, and after a fixed 0.25 s IDLE starts looping. That
	/// second PlaySpine stops the first Co_PlaySpine, so the one-shot wait never completes.
	/// </summary>
	private IEnumerator Co_ShowCreateBlockSpine()
	{
		StopUpdate();
		componentCreateBlock.rendererBase.gameObject.SetActive(value: false);
		ShowCreateSpine(CreateState.CREATE, loop: false);
		yield return new WaitForSeconds(0.25f);
		ShowCreateSpine(CreateState.IDLE);
		yield return null;
	}

	/// <summary>
	/// The idle loop stops even when the block is not a chicken. For example dir "Left" loops
	/// "Move_Left".
	/// </summary>
	public void ShowChickenMoveSpine(string dir)
	{
		StopUpdate();
		if (IsChicken())
		{
			string name = $"Move_{dir}";
			AnimationMethods.Stop(spineChicken);
			AnimationMethods.Play(spineChicken, name, true);
		}
	}

	public void ShowChickenLostWaySpine()
	{
		StopUpdate();
		StartCoroutine("Co_ShowChickenLostWaySpine");
	}

	/// <summary>
	/// With direction IDLE or any other value, the base name stays empty and the names played are
	/// "_Start" and "_Loop". The start clip is held for a fixed 1 s before the loop begins.
	/// </summary>
	private IEnumerator Co_ShowChickenLostWaySpine()
	{
		string name = string.Empty;
		switch (direction)
		{
		case Direction.LEFT:
			name = "Question_Left";
			break;
		case Direction.RIGHT:
			name = "Question_Right";
			break;
		case Direction.UP:
			name = "Question_Up";
			break;
		case Direction.DOWN:
			name = "Question_Down";
			break;
		}
		string animationName = $"{name}_Start";
		spineChicken.gameObject.SetActive(value: true);
		AnimationMethods.Stop(spineChicken);
		AnimationMethods.Play(spineChicken, animationName, false);
		yield return new WaitForSeconds(1f);
		AnimationMethods.Stop(spineChicken);
		AnimationMethods.Play(spineChicken, $"{name}_Loop", true);
		yield return null;
	}

	public void ShowChickenSuccess()
	{
		StopUpdate();
		StartCoroutine("Co_ShowChickenSuccess");
	}

	/// <summary>
	/// The sounds start 0.8 s into the success clip, after all sound effects are stopped; the loop
	/// starts 0.7 s later, 1.5 s in total.
	/// </summary>
	private IEnumerator Co_ShowChickenSuccess()
	{
		AnimationMethods.Stop(spineChicken);
		AnimationMethods.Play(spineChicken, "Success_Start", false);
		yield return new WaitForSeconds(0.8f);
		SoundManager.it.StopSFX();
		SoundManager.it.PlaySFX("sfx_chicken_goal", false);
		SoundManager.it.PlaySFX("sfx_chicken_match", false);
		yield return new WaitForSeconds(0.7f);
		AnimationMethods.Stop(spineChicken);
		AnimationMethods.Play(spineChicken, "Success_Loop", true);
		yield return null;
	}

	public void ShowNinjaSheepMoveUpSpine(OnComplete callback)
	{
		StartCoroutine("Co_ShowNinjaSheepMoveUpSpine", callback);
	}

	/// <summary>
	/// The callback fires after a fixed 0.45 s, whether or not "Move1" has finished.
	/// </summary>
	private IEnumerator Co_ShowNinjaSheepMoveUpSpine(OnComplete callback)
	{
		StopUpdate();
		AnimationMethods.Stop(spineNinjaSheep);
		AnimationMethods.Play(spineNinjaSheep, "Move1", false);
		yield return new WaitForSeconds(0.45f);
		if (callback != null)
		{
			callback(this);
		}
		yield return null;
	}

	public void ShowNinjaSheepMoveDownSpine()
	{
		StartCoroutine("Co_ShowNinjaSheepMoveDownSpine");
	}

	/// <summary>
	/// The length of "Move2" is read while the type is still NINJA_SHEEP, so it comes from the
	/// ninja spine. For a 1.0 s clip the block becomes a SHEEP and is redrawn at 0.95 s, which arms
	/// the sheep idle loop; the ninja spine is hidden at 1.0 s, since DrawItem does not hide it.
	/// </summary>
	private IEnumerator Co_ShowNinjaSheepMoveDownSpine()
	{
		StopUpdate();
		AdjustSpinePosition();
		AnimationMethods.Stop(spineNinjaSheep);
		AnimationMethods.Play(spineNinjaSheep, "Move2", false);
		float duration = GetDuration("Move2");
		yield return new WaitForSeconds(duration * 0.95f);
		type = BlockType.SHEEP;
		DrawItem();
		yield return new WaitForSeconds(duration * 0.05f);
		spineNinjaSheep.gameObject.SetActive(value: false);
		yield return null;
	}

	public void ShowRemoveIceSpine(OnComplete callback)
	{
		StopUpdate();
		string spriteName = string.Empty;
		SkeletonAnimation spine = GetSpine();
		// Non-chickens play "Ice_Hit" or "Belt_Ice_Hit". Chickens add their direction, so LEFT on
		// a belt gives "Belt_Ice_Hit_Left". When the type has no spine nothing plays, and the
		// callback is never called.
		spriteName = ((!IsChicken()) ? ((!IsOnBelt()) ? "Ice_Hit" : "Belt_Ice_Hit") : ((!IsOnBelt()) ? GetDirectionToString((int)direction, "Ice_Hit_") : GetDirectionToString((int)direction, "Belt_Ice_Hit_")));
		if (spine != null && spriteName != string.Empty)
		{
			PlaySpine(spriteName, callback, loop: false);
		}
	}

	public void ShowBindNeighborSpine()
	{
		StartCoroutine("Co_ShowBindNeighborSpine");
	}

	/// <summary>
	/// "Coil_Play" is held for its full length, then DrawBind returns to the looping "Start";
	/// spineBind must already exist.
	/// </summary>
	private IEnumerator Co_ShowBindNeighborSpine()
	{
		SoundManager.it.PlaySFX("sfx_bind_block", false);
		spineBind.gameObject.SetActive(value: true);
		AnimationMethods.Stop(spineBind);
		float duration = GetDuration("Coil_Play");
		AnimationMethods.Play(spineBind, "Coil_Play", false);
		yield return new WaitForSeconds(duration);
		DrawBind();
		yield return null;
	}

	public void HideBindNeighborSpine()
	{
		StartCoroutine("Co_HideBindNeighborSpine");
	}

	/// <summary>
	/// Same as showing, but plays "Coil_Back" with a fixed 0.8 s wait before the bind loop resumes.
	/// </summary>
	private IEnumerator Co_HideBindNeighborSpine()
	{
		SoundManager.it.PlaySFX("sfx_bind_block", false);
		spineBind.gameObject.SetActive(value: true);
		AnimationMethods.Stop(spineBind);
		AnimationMethods.Play(spineBind, "Coil_Back", false);
		yield return new WaitForSeconds(0.8f);
		DrawBind();
		yield return null;
	}

	public void ShowCoilSpine()
	{
		StartCoroutine("Co_ShowCoilSpine");
	}

	/// <summary>
	/// Sheep, ninja sheep and cattle play the coil clip on their own spine. The cattle spine is the
	/// one GetSpine last chose, so it must have run before. Any other type uses the coil overlay,
	/// and for normals, after 0.8 s the overlay hides and the fruit holds its coil loop.
	/// </summary>
	private IEnumerator Co_ShowCoilSpine()
	{
		SkeletonAnimation target = null;
		switch (type)
		{
		case BlockType.SHEEP:
			target = spineSheep;
			break;
		case BlockType.NINJA_SHEEP:
			target = spineNinjaSheep;
			break;
		case BlockType.CATTLE:
			target = spineCurrentCattle;
			break;
		default:
			target = spineCoil;
			break;
		}
		StopUpdate();
		target.gameObject.SetActive(value: true);
		AnimationMethods.Stop(target);
		AnimationMethods.Play(target, "Coil_Play", false);
		if (IsNormal())
		{
			yield return new WaitForSeconds(0.8f);
			target.gameObject.SetActive(value: false);
			aniCurrentAniBase.Play("Fruits_Coil");
		}
	}

	public void HideBindSpine()
	{
		StartCoroutine("Co_HideBindSpine");
	}

	/// <summary>
	/// For types without their own coil clip, the fruit is redrawn first, so isBind decides between
	/// the coil loop and idle. "Coil_Back" then plays on the overlay, which hides after 0.8 s for
	/// normal blocks.
	/// </summary>
	private IEnumerator Co_HideBindSpine()
	{
		SkeletonAnimation target = null;
		switch (type)
		{
		case BlockType.SHEEP:
			target = spineSheep;
			break;
		case BlockType.NINJA_SHEEP:
			target = spineNinjaSheep;
			break;
		case BlockType.CATTLE:
			target = spineCurrentCattle;
			break;
		default:
			target = spineCoil;
			DrawNormal();
			break;
		}
		target.gameObject.SetActive(value: true);
		AnimationMethods.Play(target, "Coil_Back", false);
		yield return new WaitForSeconds(0.8f);
		if (IsNormal())
		{
			target.gameObject.SetActive(value: false);
		}
		yield return null;
	}

	public void ShowIceFruitSelect()
	{
		if (!(aniCurrentAniBase == null))
		{
			aniCurrentAniBase.Play("Fruits_Ice_Select_Loop");
		}
	}

	public void ShowFruitSelect()
	{
		if (!(aniCurrentAniBase == null))
		{
			aniCurrentAniBase.Play("Fruits_Select_Loop");
		}
	}

	/// <summary>
	/// Stops the select loop and redraws, which brings back the coil, ice, belt or idle animation
	/// that fits the current state.
	/// </summary>
	public void HideFruitSelect()
	{
		if (!(aniCurrentAniBase == null))
		{
			aniCurrentAniBase.Stop();
			DrawNormal();
		}
	}

	/// <summary>
	/// Does nothing until DrawItem has created the select spine.
	/// </summary>
	public void ShowBlockSelect()
	{
		if (!(spineBlockSelect == null))
		{
			spineBlockSelect.gameObject.SetActive(value: true);
			AnimationMethods.Play(spineBlockSelect, "Select_Loop", loop: true);
		}
	}

	public void HideBlockSelect()
	{
		if (!(spineBlockSelect == null))
		{
			AnimationMethods.Stop(spineBlockSelect);
			spineBlockSelect.gameObject.SetActive(value: false);
		}
	}

	public void Clear()
	{
		Reset();
		_gameEngine = null;
		base.transform.parent = null;
		base.transform.position = GameState.HIDE_POS;
	}

	/// <summary>
	/// Only normal blocks qualify; a fixed normal qualifies only when ignoreFixed is true.
	/// </summary>
	public bool IsShuffle(bool ignoreFixed = false)
	{
		bool result = false;
		switch (type)
		{
		case BlockType.NORMAL:
			if (ignoreFixed)
			{
				result = true;
				break;
			}
			if (!isFixed)
			{
				result = true;
			}
			break;
		}
		return result;
	}

	public void ShowAllOptions()
	{
		switch (option)
		{
		case BlockOption.ICE:
			DrawIce();
			break;
		}
	}

	/// <summary>
	/// Hides only the option sprite; the ice animation of a normal fruit is not changed, and the
	/// option value is kept, unlike ResetBlockAllOptions.
	/// </summary>
	public void HideAllOptions()
	{
		rendererOption.gameObject.SetActive(value: false);
	}

	/// <summary>
	/// Matches by substring against every animation of the current type's spine, so "Ice" also
	/// matches "Belt_Ice_Hit".
	/// </summary>
	private bool ContainsAniName(string name)
	{
		SkeletonAnimation spine = GetSpine();
		if (spine == null)
		{
			return false;
		}
		List<Spine.Animation> animations = spine.skeleton.Data.Animations;
		if (animations == null || animations.Count <= 0)
		{
			return spine != null;
		}
		for (int i = 0; i < animations.Count; i++)
		{
			if (animations[i].Name.Contains(name))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Needs an exact name match on the current type's spine. It returns 0 when there is no spine,
	/// the spine has no animations or no name matches, so callers that wait on the result then wait
	/// only one frame.
	/// </summary>
	private float GetDuration(string name)
	{
		float result = 0f;
		SkeletonAnimation spine = GetSpine();
		if (spine == null)
		{
			return result;
		}
		List<Spine.Animation> animations = spine.skeleton.Data.Animations;
		if (animations == null || animations.Count <= 0)
		{
			return result;
		}
		int found = -1;
		int i = 0;
		for (int count = animations.Count; i < count; i++)
		{
			if (name == animations[i].Name)
			{
				found = i;
				break;
			}
		}
		if (found == -1)
		{
			return result;
		}
		return AnimationMethods.GetDuration(spine, found);
	}

	/// <summary>
	/// Belt and ice give "Belt_Ice"; belt alone gives "Belt1" or "Belt2"; ice alone gives "Ice";
	/// neither gives "Normal1" or "Normal2", because the integer Random.Range excludes its upper
	/// bound of 3. Chickens add their direction, for example "Belt2_Right", or just "_" when the
	/// direction is IDLE.
	/// </summary>
	private string GetSpineAnimationName()
	{
		string name = string.Empty;
		bool onBelt = IsOnBelt();
		bool iceOption = IsIceOption();
		name = ((onBelt && iceOption) ? "Belt_Ice" : ((!onBelt || iceOption) ? ((onBelt || !iceOption) ? $"Normal{UnityEngine.Random.Range(1, 3)}" : "Ice") : $"Belt{UnityEngine.Random.Range(1, 3)}"));
		if (IsChicken())
		{
			name = $"{name}_{GetDirectionToString((int)direction)}";
		}
		return name;
	}

	/// <summary>
	/// For cattle it also records the chosen animal: odd typeValue 3 gives the bull and even 4
	/// gives the cow. Types without a spine return null, which turns Update, PlaySpine and
	/// GetDuration into no-ops.
	/// </summary>
	private SkeletonAnimation GetSpine()
	{
		SkeletonAnimation result = null;
		switch (type)
		{
		case BlockType.SHEEP:
			result = spineSheep;
			break;
		case BlockType.CHICKEN:
			result = spineChicken;
			break;
		case BlockType.CATTLE:
			spineCurrentCattle = ((typeValue % 2 != 0) ? spineBull : spineCow);
			result = spineCurrentCattle;
			break;
		case BlockType.RABBIT:
			result = spineRabbit;
			break;
		case BlockType.NINJA_SHEEP:
			result = spineNinjaSheep;
			break;
		case BlockType.CREATE:
			result = spineCreateTop;
			break;
		case BlockType.BIND:
			result = spineBind;
			break;
		}
		return result;
	}

	/// <summary>
	/// Values outside the four directions give an empty name before the affixes are added.
	/// frontPrefix goes before and rearPrefix after, for example (LEFT, "Ice_Hit_") gives
	/// "Ice_Hit_Left".
	/// </summary>
	public string GetDirectionToString(int value, string frontPrefix = "", string rearPrefix = "")
	{
		string directionName = string.Empty;
		switch ((Direction)value)
		{
		case Direction.LEFT:
			directionName = "Left";
			break;
		case Direction.RIGHT:
			directionName = "Right";
			break;
		case Direction.UP:
			directionName = "Up";
			break;
		case Direction.DOWN:
			directionName = "Down";
			break;
		}
		if (frontPrefix != string.Empty)
		{
			directionName = frontPrefix + directionName;
		}
		if (rearPrefix != string.Empty)
		{
			directionName = directionName + rearPrefix;
		}
		return directionName;
	}

	public bool IsNormal()
	{
		return type == BlockType.NORMAL;
	}

	public bool IsBonus()
	{
		return type == BlockType.BONUS;
	}

	public bool IsWall()
	{
		return type == BlockType.WALL;
	}

	public bool IsBreakWall()
	{
		return type == BlockType.BREAK_WALL;
	}

	public bool IsBreakWall2()
	{
		return type == BlockType.BREAK_WALL2;
	}

	public bool IsSheep()
	{
		return type == BlockType.SHEEP;
	}

	public bool IsNinjaSheep()
	{
		return type == BlockType.NINJA_SHEEP;
	}

	public bool IsSheepType()
	{
		return type == BlockType.SHEEP || type == BlockType.NINJA_SHEEP;
	}

	public bool IsChicken()
	{
		return type == BlockType.CHICKEN;
	}

	public bool IsAddTurn()
	{
		return type == BlockType.ADD_TURN;
	}

	public bool IsCattle()
	{
		return type == BlockType.CATTLE;
	}

	public bool IsRabbit()
	{
		return type == BlockType.RABBIT;
	}

	public bool IsCreate()
	{
		return type == BlockType.CREATE;
	}

	public bool IsHideWall()
	{
		return type == BlockType.HIDE_WALL;
	}

	public bool IsBind()
	{
		return type == BlockType.BIND;
	}

	public bool IsTouchableSpineType()
	{
		return type == BlockType.SHEEP || type == BlockType.NINJA_SHEEP || type == BlockType.CATTLE;
	}

	/// <summary>
	/// Mission objects never qualify, even with ice on them. Other types qualify when listed here
	/// or when they carry ice, so an iced create block counts.
	/// </summary>
	public bool IsBreakableGoldHammer()
	{
		return !IsMissionObject() && (IsNormal() || IsBreakWall() || IsBreakWall2() || IsWall() || IsAddTurn() || IsIceOption());
	}

	public bool IsAutoShuffleType()
	{
		return IsNormal() || IsAddTurn();
	}

	public bool IsBinable()
	{
		return type == BlockType.NORMAL || type == BlockType.SHEEP || type == BlockType.NINJA_SHEEP || type == BlockType.CATTLE;
	}

	/// <summary>
	/// Only a chicken without ice qualifies.
	/// </summary>
	public bool IsPassable()
	{
		return type == BlockType.CHICKEN && !IsIceOption();
	}

	public bool IsBreakable()
	{
		return type == BlockType.NORMAL || type == BlockType.SHEEP || type == BlockType.NINJA_SHEEP || type == BlockType.ADD_TURN || type == BlockType.CATTLE;
	}

	public bool IsMissionObject()
	{
		return type == BlockType.SHEEP || type == BlockType.NINJA_SHEEP || type == BlockType.RABBIT || type == BlockType.CHICKEN || type == BlockType.CATTLE;
	}

	/// <summary>
	/// Same set as IsMissionObject; create and bind blocks also have spines but are not included.
	/// </summary>
	public bool IsSpineObject()
	{
		return IsMissionObject();
	}

	public bool IsIceOption()
	{
		return option == BlockOption.ICE;
	}

	public bool IsEmptyOption()
	{
		return option == BlockOption.IDLE;
	}

	/// <summary>
	/// Needs equal type and typeValue. With checkOption, both blocks must also have no option: two
	/// equal fruits with one iced give true without the check and false with it.
	/// </summary>
	public static bool IsSameType(Block block1, Block block2, bool checkOption = false)
	{
		bool sameType = block1.type == block2.type && block1.typeValue == block2.typeValue;
		bool bothEmptyOption = block1.IsEmptyOption() && block2.IsEmptyOption();
		if (checkOption)
		{
			return sameType && bothEmptyOption;
		}
		return sameType;
	}

	public static bool BothNormals(Block block1, Block block2)
	{
		if (block1 == null || block2 == null)
		{
			return false;
		}
		return block1.IsNormal() && block2.IsNormal();
	}

	/// <summary>
	/// True when at least one of two non-null blocks is cattle.
	/// </summary>
	public static bool WhichOneIsCattle(Block block1, Block block2)
	{
		if (block1 == null || block2 == null)
		{
			return false;
		}
		return block1.IsCattle() || block2.IsCattle();
	}

	public static bool BothCattles(Block block1, Block block2)
	{
		if (block1 == null || block2 == null)
		{
			return false;
		}
		return block1.IsCattle() && block2.IsCattle();
	}

	/// <summary>
	/// True only when the delay turns differ and neither is -1: 0 and 2 give true, 2 and 2 give
	/// false, -1 and 3 give false. Reset sets the delay to 0, so two freshly reset blocks give
	/// false.
	/// </summary>
	public static bool IsValidCreateMachine(Block block1, Block block2)
	{
		return block1.createDelayTurn != block2.createDelayTurn && block1.createDelayTurn != -1 && block2.createDelayTurn != -1;
	}

	public bool IsOnBelt()
	{
		if (_gameEngine == null)
		{
			return false;
		}
		Board board = _gameEngine.GetBoard(index);
		if (board != null && board.IsBelt())
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// True only for a chicken standing on a rest board cell.
	/// </summary>
	public bool IsOnRest()
	{
		if (_gameEngine == null)
		{
			return false;
		}
		Board board = _gameEngine.GetBoard(index);
		if (board != null && board.IsRest() && IsChicken())
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Substring match on the spine's current animation name. It reports true when there is no
	/// spine or nothing is playing.
	/// </summary>
	public bool IsPlayingSpine(string name)
	{
		SkeletonAnimation spine = GetSpine();
		if (spine == null || spine.AnimationName == null)
		{
			return true;
		}
		return spine.AnimationName.Contains(name);
	}

	public bool IsPlayingAni(string name)
	{
		if (aniCurrentAniBase == null)
		{
			return false;
		}
		return aniCurrentAniBase.AnimationName.Contains(name);
	}

	public void SetGameEngine(GameEngine parent)
	{
		_gameEngine = parent;
	}

	private Sprite GetSprite(string name)
	{
		return ThemeResourceManager.it.GetSprite(name);
	}

	/// <summary>
	/// Non-negative values recompute the column and row, for example 27 gives x 3 and y 2; negative
	/// values store the index but leave x and y as they were.
	/// </summary>
	public int index
	{
		get
		{
			return _index;
		}
		set
		{
			_index = value;
			if (_index > -1)
			{
				x = Mathf.Abs(_index % 12);
				y = _index / 12;
			}
		}
	}

	/// <summary>
	/// Acts only on a change of state. A normal fruit plays its select start clip, the plain or the
	/// ice version depending on the option. Other blocks pulse in scale 1.2, 0.8, 1 over 0.24 s and
	/// are redrawn unless they are breakable by the gold hammer. Deselecting restores scale 1 and
	/// originPos.
	/// </summary>
	public bool isSelected
	{
		get
		{
			return _selected;
		}
		set
		{
			if (value && !_selected)
			{
				_selected = true;
				if (IsNormal())
				{
					if (IsEmptyOption() && aniCurrentAniBase != null)
					{
						aniCurrentAniBase.Play("Fruits_Select_Start");
					}
					else
					{
						aniCurrentAniBase.Play("Fruits_Ice_Select_Start");
					}
				}
				else
				{
					if (selectAction != null)
					{
						selectAction.Kill();
						selectAction = null;
					}
					selectAction = DOTween.Sequence();
					selectAction.Append(base.transform.DOScale(new Vector3(1.2f, 1.2f, 1f), 0.07f));
					selectAction.Append(base.transform.DOScale(new Vector3(0.8f, 0.8f, 1f), 0.1f));
					selectAction.Append(base.transform.DOScale(Vector3.one, 0.07f));
					selectAction.Play();
					if (!IsBreakableGoldHammer())
					{
						DrawItem();
					}
				}
			}
			else if (!value && _selected)
			{
				_selected = false;
				base.transform.localScale = Vector3.one;
				base.transform.localPosition = originPos;
			}
		}
	}

	/// <summary>
	/// True only when the fruit controller's current animation name equals this exact clip name.
	/// </summary>
	public bool IsSelectBlock()
	{
		if (aniCurrentAniBase != null && aniCurrentAniBase.AnimationName == "ani_block_idle_select_loop_clip")
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// For column x 3 the groups get z 15, 27, 39, 51 and 63. A non-negative index gives x from 0
	/// to 11, so each group stays inside its own band of 12 and the groups never overlap. Null
	/// entries are skipped.
	/// </summary>
	public void Reorder()
	{
		for (int i = 0; i < sortingGroup2.Count; i++)
		{
			GameObject gameObject = sortingGroup2[i];
			if (!(gameObject == null))
			{
				Vector3 localPosition = gameObject.transform.localPosition;
				localPosition.z = 12 + x;
				gameObject.transform.localPosition = localPosition;
			}
		}
		for (int j = 0; j < sortingGroup3.Count; j++)
		{
			GameObject gameObject = sortingGroup3[j];
			if (!(gameObject == null))
			{
				Vector3 localPosition = gameObject.transform.localPosition;
				localPosition.z = 24 + x;
				gameObject.transform.localPosition = localPosition;
			}
		}
		for (int k = 0; k < sortingGroup4.Count; k++)
		{
			GameObject gameObject = sortingGroup4[k];
			if (!(gameObject == null))
			{
				Vector3 localPosition = gameObject.transform.localPosition;
				localPosition.z = 36 + x;
				gameObject.transform.localPosition = localPosition;
			}
		}
		for (int l = 0; l < sortingGroup5.Count; l++)
		{
			GameObject gameObject = sortingGroup5[l];
			if (!(gameObject == null))
			{
				Vector3 localPosition = gameObject.transform.localPosition;
				localPosition.z = 48 + x;
				gameObject.transform.localPosition = localPosition;
			}
		}
		for (int m = 0; m < sortingGroup6.Count; m++)
		{
			GameObject gameObject = sortingGroup6[m];
			if (!(gameObject == null))
			{
				Vector3 localPosition = gameObject.transform.localPosition;
				localPosition.z = 60 + x;
				gameObject.transform.localPosition = localPosition;
			}
		}
	}

	/// <summary>
	/// Moves every collected sprite and spine renderer to the named layer; the select spine is not
	/// in either list.
	/// </summary>
	public void SortingLayer(string name = "Block")
	{
		for (int i = 0; i < rendererList.Count; i++)
		{
			SpriteRenderer spriteRenderer = rendererList[i];
			if (!(spriteRenderer == null))
			{
				spriteRenderer.sortingLayerName = name;
			}
		}
		for (int j = 0; j < spineRendererList.Count; j++)
		{
			Renderer renderer = spineRendererList[j];
			if (!(renderer == null))
			{
				renderer.sortingLayerName = name;
			}
		}
	}

	/// <summary>
	/// Hides children but keeps every lazily built spine for reuse. Clearing the badge sprites and
	/// deactivating slot 1 means the next DrawPassive fills slot 1 first again.
	/// </summary>
	private void HideAll()
	{
		rendererBase.gameObject.SetActive(value: false);
		rendererOption.gameObject.SetActive(value: false);
		rendererPassiveBadge1.sprite = null;
		rendererPassiveBadge1.gameObject.SetActive(value: false);
		rendererPassiveBadge2.sprite = null;
		rendererPassiveBadge2.gameObject.SetActive(value: false);
		if (spineSheep != null)
		{
			spineSheep.gameObject.SetActive(value: false);
		}
		if (spineChicken != null)
		{
			spineChicken.gameObject.SetActive(value: false);
		}
		if (spineBull != null)
		{
			spineBull.gameObject.SetActive(value: false);
		}
		if (spineCow != null)
		{
			spineCow.gameObject.SetActive(value: false);
		}
		if (spineRabbit != null)
		{
			spineRabbit.gameObject.SetActive(value: false);
		}
		if (spineNinjaSheep != null)
		{
			spineNinjaSheep.gameObject.SetActive(value: false);
		}
		if (spineCoil != null)
		{
			spineCoil.gameObject.SetActive(value: false);
		}
		if (spineBind != null)
		{
			spineBind.gameObject.SetActive(value: false);
		}
		if (spineBlockSelect != null)
		{
			spineBlockSelect.gameObject.SetActive(value: false);
		}
		if (componentCreateBlock != null)
		{
			componentCreateBlock.gameObject.SetActive(value: false);
			if (componentCreateBlock.rendererBase != null)
			{
				componentCreateBlock.rendererBase.gameObject.SetActive(value: false);
			}
			if (componentCreateBlock.rendererBottom != null)
			{
				componentCreateBlock.rendererBottom.gameObject.SetActive(value: false);
			}
		}
		HideAllAni();
	}

	public void HideAllAni()
	{
		for (int i = 0; i < aniFruitList.Count; i++)
		{
			AnimationController animationController = aniFruitList[i];
			if (!(animationController == null))
			{
				animationController.Stop();
				animationController.gameObject.SetActive(value: false);
			}
		}
	}

	/// <summary>
	/// Previous flashes are completed, which snaps colors to white, before new ones start. Each
	/// renderer, including inactive ones, dims to 0.7 grey and back in 0.3 s, three times, for 0.9
	/// s in all.
	/// </summary>
	public void TintTween()
	{
		for (int i = 0; i < colorTweens.Count; i++)
		{
			Sequence tween = colorTweens[i];
			tween.Kill(complete: true);
			tween = null;
		}
		colorTweens.Clear();
		for (int j = 0; j < rendererList.Count; j++)
		{
			Sequence sequence = DOTween.Sequence();
			sequence.Append(rendererList[j].DOColor(new Color(0.7f, 0.7f, 0.7f, 1f), 0.15f));
			sequence.Append(rendererList[j].DOColor(Color.white, 0.15f));
			sequence.SetLoops(3);
			sequence.Play();
			colorTweens.Add(sequence);
		}
	}

	/// <summary>
	/// Completing the color tweens leaves every renderer white; scale and position return to rest.
	/// </summary>
	public void StopAllTween()
	{
		for (int i = 0; i < colorTweens.Count; i++)
		{
			Sequence tween = colorTweens[i];
			tween.Kill(complete: true);
			tween = null;
		}
		base.transform.localScale = Vector3.one;
		base.transform.localPosition = originPos;
	}

	/// <summary>
	/// Stopping by name only affects coroutines started by that name; the chicken, bind, create and
	/// ninja sequences keep running.
	/// </summary>
	private void StopCoroutine()
	{
		StopCoroutine("Co_PlaySpine");
		StopCoroutine("Co_PlayNormalAni");
		StopCoroutine("Co_PlayIdleAniSpine");
	}

	private GameObject CreateObject(string path)
	{
		GameObject gameObject = AssetManager.it.GetGameObject(path);
		gameObject.transform.SetParent(base.transform);
		gameObject.transform.localPosition = Vector3.zero;
		return gameObject;
	}

	/// <summary>
	/// No shader processing, and the object starts inactive; the caller decides when to show it.
	/// </summary>
	private T CreateComponent<T>(string path) where T : UnityEngine.Component
	{
		GameObject gameObject = CreateObject("Common_Asset/Prefab/Ingame/Block/" + path);
		T component = gameObject.GetComponent<T>();
		gameObject.SetActive(value: false);
		return component;
	}

	/// <summary>
	/// The object starts inactive after shader processing; the draw methods and the idle loop
	/// activate it when it is needed.
	/// </summary>
	private T CreateBundleComponent<T>(string path) where T : UnityEngine.Component
	{
		GameObject gameObject = CreateObject("AssetBundle/Prefab/InGame/Block/" + path);
		AssetManager.it.ProcessShader(gameObject);
		T component = gameObject.GetComponent<T>();
		gameObject.SetActive(value: false);
		return component;
	}

	/// <summary>
	/// Spine alpha goes through skeleton.a. Sprites are set to white with the given alpha, so
	/// Fade(0.5) leaves (1, 1, 1, 0.5) and replaces any tint in progress.
	/// </summary>
	public void Fade(float alpha)
	{
		for (int i = 0; i < spineRendererList.Count; i++)
		{
			Renderer renderer = spineRendererList[i];
			if (!(renderer == null))
			{
				SkeletonAnimation component = renderer.GetComponent<SkeletonAnimation>();
				if (!(component == null) && component.skeleton != null)
				{
					component.skeleton.a = alpha;
				}
			}
		}
		for (int j = 0; j < rendererList.Count; j++)
		{
			SpriteRenderer spriteRenderer = rendererList[j];
			if (!(spriteRenderer == null))
			{
				spriteRenderer.color = new Color(1f, 1f, 1f, alpha);
			}
		}
	}

	/// <summary>
	/// Completion callbacks receive the block that finished its animation.
	/// </summary>
	public delegate void OnComplete(Block block);
}
