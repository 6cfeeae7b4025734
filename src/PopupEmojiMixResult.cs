/*
 * Plays the result screen of an emoji merge. Initialize runs first: it resets the merge animation
 * and walks the _bg hierarchy once to collect sprite and particle renderers. PrevOpen then reads
 * the two source emojis, the result emoji and the flags from the popup parameters. It lifts the
 * collected renderers above the popup canvas and fills sprites, names, skill and grade layout
 * through SetData. PostOpen starts the merge animation, and its completion callback StopMix plays
 * the reward sound and reveals the name, grade and buttons. Both buttons close the popup, and the
 * list button also closes the merge popup and may start the upgrade tutorial.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupEmojiMixResult")]
public class PopupEmojiMixResult : BasePopup
{
	[SerializeField]
	Button btnGoMix;// 이모지 더 합성하기 버튼
	[SerializeField]
	Button btnGoList;// 이모지 리스트로 가기 버튼
	[SerializeField]
	GameObject mixObject;// 합성 오브젝트
	[SerializeField]
	GameObject leftObject;// 왼쪽 이모지(성장전 합성하는 이모지)
	[SerializeField]
	GameObject rightObject;// 오른쪽 이모지(성장전 합성하는 이모지)
	[SerializeField]
	GameObject[] resultObjects;// 결과 이모지(성장 후 이모지)
	[SerializeField]
	Text mixText;// 합성하기 버튼 텍스트
	[SerializeField]
	Text goListText;// 리스트 버튼 텍스트
	[SerializeField]
	Canvas btnCanvas;// 버튼 canvas
	[SerializeField]
	GameObject singleNameObject;// 이모지 이름 오브젝트
	[SerializeField]
	Canvas singleNameCanvas;// 이모지 이름 오브젝트 canvas
	[SerializeField]
	GameObject gradeObject;// 이모지 등급 표시 오브젝트
	[SerializeField]
	Image[] grades;// 이모지 등급 표시 오브젝트
	[SerializeField]
	Text nameDesc;
	[SerializeField]
	Text nameText;
	[SerializeField]
	EmojiUpGradeSkill skill;

	EmojiData leftEmojiData; // 왼쪽 이모지 데이터(성장전 합성하는 이모지)
	EmojiData rightEmojiData; // 오른쪽 이모지 데이터(성장전 합성하는 이모지)
	EmojiData resultEmojiData; // 결과 이모지 데이터(성장 후 이모지)
	/// <summary>
	/// Both lists are filled in Initialize by CheckExistComponent, and PrevOpen rewrites the
	/// sortingOrder of every entry on each open.
	/// </summary>
	List<ParticleSystem> particleList = new List<ParticleSystem>(); 
	List<SpriteRenderer> spriteRendererList = new List<SpriteRenderer>(); 
	PopupEmojiMix mixPopup;// 이모지 합성 팝업
	PopupEmoji rootPopup;// 이모지 리스트 팝업
	/// <summary>
	/// Comes from the "tutorial" parameter; when true, the merge-again button stays hidden, the
	/// list button is centred and mixPopup is not refreshed.
	/// </summary>
	bool tutorial;// 튜토리얼 여부

	override protected void Initialize()
	{
		// The reset runs first so the animator starts disabled, with its callbacks cleared and
		// stopped, before anything else is set up.
		ResetAnimation();
		Localize();
		GameObject childObject;
		Transform childTransform = _bg.transform;
		// Only the descendants of _bg are scanned; _bg itself is never checked for components.
		for (int i = 0; i < childTransform.childCount; i++) 
		{
			childObject = childTransform.GetChild(i).gameObject;
			CheckExistComponent(childObject);
		}
		btnGoMix.onClick.AddListener(OnMix);
		btnGoList.onClick.AddListener(OnList);
	}

	// 자식 오브젝트들을 재귀적으로 돌면서 SpriteRenderer와 ParticleSystem을 찾는다.
	// 찾은 후 팝업이 늘어날때 마다 거기에 sortingOrder를 늘려준다.
	void CheckExistComponent(GameObject child)
	{
		// Depth-first: each object is checked before its children, and one object can add an entry
		// to both lists.
		if (child != null) 
		{
			SpriteRenderer spriteRenderer = child.GetComponent<SpriteRenderer>();
			if (spriteRenderer != null) 
			{
				spriteRendererList.Add(spriteRenderer);
			}

			ParticleSystem particle = child.GetComponent<ParticleSystem>();
			if (particle != null) 
			{
				particleList.Add(particle);
			}

			GameObject childObject;
			Transform childTransform = child.transform;
			for (int i = 0; i < childTransform.childCount; i++) 
			{
				childObject = childTransform.GetChild(i).gameObject;
				CheckExistComponent(childObject);
			}
		}
	}

	// 이모지 합성 애니메이션 시작되는 함수 => 여기서 합성 사운드 재생
	void RunMix()
	{
		// The combine sound started here is stopped in StopMix before the reward sound plays.
		SoundManager.it.PlaySFX("sfx_character_combine", false);
		// Stopping before Play makes a replay restart "Unit_Compose_1", and StopMix is registered
		// to run when the clip ends.
		mixObject.GetComponent<AnimationController>().Stop();
		mixObject.GetComponent<AnimationController>().Play("Unit_Compose_1", StopMix);
	}

	// 이모지 합성 애니메이션 끝났을때 발생되는 함수
	void StopMix(AnimationController controller, Hashtable data)
	{
		SoundManager.it.StopSFX();
		SoundManager.it.PlaySFX("sfx_get_special_reward",false);
		// Outside the tutorial, the parent merge popup refreshes its data only after the animation
		// has finished.
		if (tutorial == false)
		{
			mixPopup.RefreshData();
		}
		ShowButton();
	}
		
	void ShowButton()
	{
		singleNameObject.gameObject.SetActive(true);
		// grade is 1-based while grades is 0-based, and the clamp keeps out-of-range values on the
		// nearest image: grade 0 gives index 0, and grade 7 with three images gives index 2.
		// SetData hid every grade image, so only this one shows.
		int gradeValue = Mathf.Clamp(resultEmojiData.grade - 1, 0, grades.Length - 1);
		grades[gradeValue].gameObject.SetActive(true);
		nameDesc.gameObject.SetActive(true);
		nameText.gameObject.SetActive(true);
		skill.gameObject.SetActive(true);

		if (tutorial == false)
		{
			btnGoMix.gameObject.SetActive(true);
		}
		btnGoList.gameObject.SetActive(true);

		if (tutorial == true)
		{
			// With the merge button hidden, the list button moves to x = 0 and keeps its y, so it
			// sits alone in the centre.
			btnGoList.gameObject.transform.localPosition = new Vector2(0, btnGoList.gameObject.transform.localPosition.y); 
		}

	}

	protected override void PostOpen()
	{
		base.PostOpen();
		// The animation starts only after the base open; the sprites were already set by SetData
		// in PrevOpen.
		RunMix();
	}

	// 이모지 합성 애니메이션 초기화
	void ResetAnimation()
	{
		mixObject.GetComponent<AnimationController>().animator.enabled = false;
		mixObject.GetComponent<AnimationController>().InitCallBack();
		mixObject.GetComponent<AnimationController>().Stop();
	}

	protected override void PrevOpen()
	{
		// Every key is optional, and a missing key leaves its field at its earlier value. SetData
		// dereferences leftEmojiData, rightEmojiData and resultEmojiData, so these must be set by
		// then.
		if (_param.ContainsKey("mixPopup"))
		{
			mixPopup = (PopupEmojiMix)_param["mixPopup"];
		}

		if (_param.ContainsKey("rootPopup"))
		{
			rootPopup = (PopupEmoji)_param["rootPopup"];
		}

		if (_param.ContainsKey("leftEmojiData"))
		{
			leftEmojiData = (EmojiData)_param["leftEmojiData"];
		}

		if (_param.ContainsKey("rightEmojiData"))
		{
			rightEmojiData = (EmojiData)_param["rightEmojiData"];
		}

		if (_param.ContainsKey("resultEmojiData"))
		{
			resultEmojiData = (EmojiData)_param["resultEmojiData"];
		}

		if (_param.ContainsKey("enableBackKey"))
		{
			enableBackKey = (bool)_param["enableBackKey"];
		}

		if (_param.ContainsKey("tutorial"))
		{
			tutorial = (bool)_param["tutorial"];
		}
		if (_canvas != null)
		{
			// 새롭게 생성되는 Popup SortingOrder 설정
			int sortingOrder = _canvas.sortingOrder + 1;
			for (int i = 0; i < spriteRendererList.Count; i++) 
			{
				SpriteRenderer spriteInfo = spriteRendererList[i];
				spriteInfo.sortingOrder = sortingOrder;
			}
			for (int i = 0; i < particleList.Count; i++) 
			{
				ParticleSystem particleInfo = particleList[i];
				Renderer spriteInfo = particleInfo.GetComponent<Renderer>();
				if (spriteInfo != null) 
				{
					spriteInfo.sortingLayerName = "BasicPopup";
					spriteInfo.sortingOrder = sortingOrder;
				}
			}
			btnCanvas.sortingOrder = sortingOrder + 1;
			singleNameCanvas.sortingOrder = sortingOrder + 1;
		}
		// SetData runs even when _canvas is null and no sorting is changed.
		SetData();
	}

	void SetData()
	{
		// The source emojis and the first result object use the "_0" sprite, and result objects 1
		// and 2 both use "_2", so resultObjects needs at least three entries.
		string leftImageName = leftEmojiData.img_name + "_0";
		leftObject.GetComponent<SpriteRenderer>().sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, leftImageName);
		string rightImageName = rightEmojiData.img_name + "_0";
		rightObject.GetComponent<SpriteRenderer>().sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, rightImageName);
		string resultImageName0 = resultEmojiData.img_name + "_0";
		string resultImageName1 = resultEmojiData.img_name + "_2";
		resultObjects[0].GetComponent<SpriteRenderer>().sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, resultImageName0);
		resultObjects[1].GetComponent<SpriteRenderer>().sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, resultImageName1);
		resultObjects[2].GetComponent<SpriteRenderer>().sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, resultImageName1);
		skill.SetInfo(resultEmojiData, 0);
		nameDesc.text = resultEmojiData.name;
		nameText.text = resultEmojiData.name_animal;

	 	// The half widths of the two labels decide which one is wider, and the wider one anchors
	 	// the layout. For example, nameDesc 200 wide and nameText 120 wide give 100 > 60, so both
	 	// labels go to x = 10. A 40-wide grade object then goes to x = -100 - 20 = -120.
	 	float postWidth = nameDesc.preferredWidth * 0.5f;	
		float animalWidth = nameText.preferredWidth * 0.5f;
	 	float gradeWidth = gradeObject.GetComponent<RectTransform>().sizeDelta.x * 0.5f;
		bool isName = postWidth > animalWidth ? true : false;
		if (isName == true) //이름이 앞에 나옴
		{
			// Each x is zeroed before it is offset, so the positions are absolute and do not drift
			// when the popup is reused.
			nameDesc.transform.localPosition = new Vector2(0, nameDesc.transform.localPosition.y);
			nameDesc.transform.localPosition = new Vector2(nameDesc.transform.localPosition.x + 10, nameDesc.transform.localPosition.y);
			nameText.transform.localPosition = new Vector2(0, nameText.transform.localPosition.y);
			nameText.transform.localPosition = new Vector2(nameDesc.transform.localPosition.x, nameText.transform.localPosition.y);
			gradeObject.transform.localPosition = new Vector2(0, gradeObject.transform.localPosition.y);
			gradeObject.transform.localPosition = new Vector2(gradeObject.transform.localPosition.x - postWidth - gradeWidth, gradeObject.transform.localPosition.y);
		}
		else
		{
			// Equal widths also land here, with nameText as the anchor and the same 10-unit
			// offset.
			nameText.transform.localPosition = new Vector2(0, nameText.transform.localPosition.y);
			nameText.transform.localPosition = new Vector2(nameText.transform.localPosition.x + 10, nameText.transform.localPosition.y);
			nameDesc.transform.localPosition = new Vector2(0, nameDesc.transform.localPosition.y);
			nameDesc.transform.localPosition = new Vector2(nameText.transform.localPosition.x, nameDesc.transform.localPosition.y);
			gradeObject.transform.localPosition = new Vector2(0, gradeObject.transform.localPosition.y);
			gradeObject.transform.localPosition = new Vector2(gradeObject.transform.localPosition.x - animalWidth - gradeWidth, gradeObject.transform.localPosition.y);
		}


		// All grade images start hidden, and ShowButton reveals the one for the result grade once
		// the animation ends.
		for (int i = 0; i < grades.Length; i++)
		{
			grades[i].gameObject.SetActive(false);
		}
	}

	void Localize()
	{
		mixText.text = ELocale.BTN_CHARACTER_MERGE_CONTINUE.ToString().Locale();
		goListText.text = ELocale.BTN_OK.ToString().Locale();
	}

	void OnMix()
	{
		// Before closing, the merge popup's button is switched to its disabled text and unselected
		// sprite; the merge popup itself stays open.
		ResetAnimation();

		// 누가 더 이모지 합성이 불가능한지 체크해주는 예외 상황을 추가해주기 위함
		mixPopup.btnMixText.gameObject.SetActive(false);
		mixPopup.btnMixDisableText.gameObject.SetActive(true);
		mixPopup.btnMix.GetComponent<Image>().sprite = mixPopup.btnCharacterUnSelectImage;
		
		Exit(false);
	}

	void OnList()
	{
		ResetAnimation();
		// The merge popup is closed before this one, and the tutorial check runs after both exits.
		mixPopup.OnQuit();
		Exit(false);

		if (tutorial == true)
		{
			// When the stored TutorialKind is 7, the upgrade tutorial opens and receives rootPopup
			// as "popupEmoji".
			if (PlayerPrefs.GetInt("TutorialKind") == 7)
			{
				Hashtable param = SYTARACommon.Hash("kind", PopupTutorial.TutorialKind.Upgrade, "popupEmoji", rootPopup);
				PopupManager.it.Show(typeof(PopupTutorial), null, param, PopupType.BasicPopup);
			}
		}
	}
}
