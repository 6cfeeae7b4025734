/*
 * Runs an in-game tutorial one step at a time from a list of step records, showing one of three
 * panels: type1 for block and emoji steps, type2 for popup-touch steps and type3 for item steps.
 * Init must come first: it stores the controller, the starting type and the records, sets up the
 * panels and resets the step counter. Each ShowNextTutorial call advances currentStep, looks up
 * the matching record, parses its colon-separated index and option strings, and lays out the panel
 * for the record's type. Update reads taps to advance or end steps, but only while waiting is
 * false and no popup is open; the step coroutine also spins while waiting is true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using AldeLia;

public class GameTutorial : UIBehaviour
{
	[HideInInspector]
	public TutorialType		type									=	TutorialType.TYPE_NONE;

	[HideInInspector]
	public bool isTouchScreen										=	false;

	[HideInInspector]
	public int currentStep
	{
		get;
		set;
	}

	[HideInInspector]
	public int currentIndexStep
	{
		get;
		set;
	}

	[HideInInspector]
	public bool	waiting
	{
		get;
		set;
	}

	/// <summary>
	/// Replaced on each step by the parsed index string, e.g. "25" becomes [25].
	/// </summary>
	public List<int> indexList										=	new List<int>();
	/// <summary>
	/// Replaced on each step by the parsed option string; the first value selects extra behaviour
	/// and the second names a button or item number.
	/// </summary>
	public List<int> optionList										=	new List<int>();

	[SerializeField]
	private Camera tutoCamera;

	[SerializeField]
	private GameTutorialType type1;

	[SerializeField]
	private GameTutorialType type2;

	[SerializeField]
	private GameTutorialType type3;

	private GameController controller;
	private List<ServerStatic.IngameTutorial> tutorialList;


	private const int TUTORIAL_FIRST_STEP									=	1;

	private void Update()
	{
		if (waiting)
		{
			return;
		}

		if (PopupManager.it.displayedPopUpCount > 0)
		{
			return;
		}

		if (Input.GetMouseButtonDown(0))
		{
			// A zero-direction 2D ray returns the collider under the tapped point in tutoCamera's
			// world space.
			Ray2D ray = new Ray2D(tutoCamera.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
			RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction);

			//클릭한 콜라이더가 무엇인가.
			if (hit.collider != null)
			{
				// Any hit on a collider whose name contains "Type" stops here, so it never reaches
				// the advance branch below; only a popup-touch step ends the tutorial on it.
				if ( hit.collider.name.Contains("Type") == true)
				{
					switch (this.type)
					{
					case TutorialType.TYPE_TOUCH_POPUP:
						SoundManager.it.PlaySFX("sfx_textbox", false);
						controller.EndTutorial(true);
						break;
					}
					return;
				}

				// Skip taps are left to the skip button's own click handler.
				if (hit.collider.name.Contains("Skip") == true )
				{
					return;
				}
			}

			// Advancing on a tap needs a tutorial stage that is in play.
			if (isTouchScreen == true && controller.isPlayingTutoStage == true)
			{
				if (controller != null && controller.isPlay == false)
				{
					return;
				}

				switch (this.type)
				{
				case TutorialType.TYPE_REMOVE_BLOCK:
				case TutorialType.TYPE_EMOJI:
					// Cleared before advancing so that further taps do nothing until a later step
					// sets it again.
					this.isTouchScreen = false;
					controller.HideTouch();

					SoundManager.it.PlaySFX("sfx_textbox", false);
					ShowNextTutorial();
					break;
				}
			}
		}
	}


	public void EndTutorial()
	{
		// Disabling the component stops Update from polling taps before the controller is told the
		// tutorial ended.
		enabled = false;
		controller.EndTutorial(true);
	}

	public void Init(GameController controller, TutorialType type, List<ServerStatic.IngameTutorial> list)
	{
		this.controller = controller;
		this.type = type;
		this.tutorialList = list;

		type1.Init(this, controller);
		type2.Init(this, controller);
		type3.Init(this, controller);

		// Reset returns the step counters to zero and hides all three panels, so the next
		// ShowNextTutorial shows step 1.
		Reset();
	}

	public void ShowNextTutorial()
	{
		// The GameObject must be active before a coroutine can start on it.
		gameObject.SetActive(true);
		StartCoroutine(Co_ShowNextTutorial());
	}

	private IEnumerator Co_ShowNextTutorial()
	{

		currentStep += 1;
		waiting = false;
		isTouchScreen = false;

		/// 다음 스텝 받아오기
		ServerStatic.IngameTutorial tutorial = GetTutorial(currentStep);
		/// 다음 스텝 데이터 전무시 (전체 종료)
		if (tutorial == null)
		{
			// No record for the next step: block and emoji steps switch type1 to the replay Yes/No
			// question, an item step ends after 0.8s, and a popup step stays as it is.
			switch (type)
			{
			case TutorialType.TYPE_REMOVE_BLOCK:
			case TutorialType.TYPE_EMOJI:
			{
				type1.ShowButton();
				break;
			}	
			case TutorialType.TYPE_USE_ITEM:
			{
				enabled = false;
				yield return new WaitForSeconds(0.8f);
				controller.EndTutorial(true);
				break;
			}
			}
			yield break;
		}

		// For example, a previous TYPE_EMOJI step followed by a TYPE_TOUCH_POPUP record gives
		// true, which triggers the panel slide animations below.
		bool isChangedType = ((int)this.type != tutorial.type);
		type = (TutorialType)tutorial.type;


		#region tutorial.index에 들어갈 내용에 대한 규약 정의		
		indexList.Clear();

		/// 데이터 규약
		/// [index] = i1:i2:i3

		if (ExtensionMethod.IsNullOrEmpty(tutorial.index) == false)
		{
			indexList = SplitStringToInt(tutorial.index);
		}
		#endregion

		optionList.Clear();

		if (!ExtensionMethod.IsNullOrEmpty(tutorial.option))
		{
			optionList = SplitStringToInt(tutorial.option);
		}

		// Stage 3, step 2 gives "ingame_tutorial_03_02"; a sprite that is not found comes back
		// null, and the image is then hidden.
		Sprite spriteStep = GetImage(string.Format("ingame_tutorial_{0:D2}_{1:D2}", tutorial.stage_num, currentStep));
		Sprite spriteCharacter = GetImage(string.Format("tutorial_character_{0}", tutorial.character));

		ELocale locale;

		switch (type)
		{
		case TutorialType.TYPE_REMOVE_BLOCK:	// 블록을 제거해 보세요.
		case TutorialType.TYPE_EMOJI:			// 선생님의 표정에 맞게 블록을 모아 보세요.
			/// 설정
			type1.gameObject.SetActive(true);
			if (string.IsNullOrEmpty(tutorial.script) == false)
			{
				// The script must name an ELocale member; its localized text replaces the
				// description.
				locale = (ELocale)System.Enum.Parse(typeof(ELocale), tutorial.script);
				type1.txtDesc.text = AppExtensionMethod.Locale(locale.ToString());
			}
			/// 캐릭터 이미지, na이미지;
			if (spriteCharacter == null)
			{
				type1.imgCharacter.gameObject.SetActive(false);
			}
			else
			{
				type1.imgCharacter.gameObject.SetActive(true);
				type1.imgCharacter.sprite = spriteCharacter;
			}
			/// tutorial 이미지, na이미지;
			if (spriteStep == null)
			{
				// Without a step image the text drops to -436; with one it sits at -373.
				type1.txtDesc.transform.localPosition = new Vector3(106, -436, 0);
				type1.imgTutorial.gameObject.SetActive(false);
			}
			else
			{
				type1.txtDesc.transform.localPosition = new Vector3(106, -373, 0);
				type1.imgTutorial.gameObject.SetActive(true);
				type1.imgTutorial.sprite = spriteStep;
			}
			/// 튜토리얼 연출
			if (isChangedType)
			{
				type1.MoveUp();
				type2.gameObject.SetActive(false);
				type3.gameObject.SetActive(false);
				yield return new WaitForSeconds(0.8f);
			}
			else if (currentStep == 1)
			{
				type1.MoveUp();
				yield return new WaitForSeconds(0.8f);
			}
			
			#region tutorial.index에 대한 연산 및 관련 조건에 대한 처리

			/// index 열이 존재할 경우
			if (indexList.Count > 0)
			{
				currentIndexStep += 1;
				isTouchScreen = false;
			}
			else
			{
				isTouchScreen = true;

				// An option list starting with 13 enables the controller's extra button numbered
				// by option[1] instead of advancing on a tap.
				if (optionList.Count > 0 && optionList[0] == 13)
				{
					isTouchScreen = false;
					controller.ChangeEnableEtcButton((GameController.InGameEtcButtonType)optionList[1], true);
				}
			}
			#endregion


			if (optionList.Count > 0)
			{
				// A first option value of 1, 2 or 3 blocks the step in the loop below until
				// waiting is cleared.
				if (optionList[0] == 1 || optionList[0] == 3 || optionList[0] == 2)
				{
					waiting = true;
				}
			}
			controller.ShowTutorial();
			while (waiting)
            {
				yield return null;
            }
			break;

		case TutorialType.TYPE_TOUCH_POPUP:		// 여기를 터치하여 알림창을 닫아 보세요.
			/// 연출;
			if (isChangedType)
			{
				type1.MoveDown();
				yield return new WaitForSeconds(0.8f);

			}
			else if (currentStep == 1)
			{
				yield return new WaitForSeconds(0.3f);
			}
			type2.gameObject.SetActive(true);
			// Starts at half size, then pops to 1.1 and settles at 1 over 0.4s.
			type2.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			if (spriteStep == null)
			{
				type2.imgTutorial.gameObject.SetActive(false);
			}
			else
			{
				type2.imgTutorial.gameObject.SetActive(true);
				type2.imgTutorial.sprite = spriteStep;
				type2.imgTutorial.SetNativeSize();
			}
			if (string.IsNullOrEmpty(tutorial.script) == false)
			{
				locale = (ELocale)System.Enum.Parse(typeof(ELocale), tutorial.script);
				type2.txtDesc.text = AppExtensionMethod.Locale(locale.ToString());
			}
            // The index is read as column index%12 and row index/12; for index 25, x = 1*58+1 = 59
            // and y = 2*60+116 = 236, so the local position is (-261, -296).
            int x = (int)((indexList[0] % 12) * 58 + 1);
            int y = (int)((indexList[0] / 12) * 60 + 116);
            type2.transform.localPosition = new Vector3(x - 320, (y - 568) + 36, 0);

			Sequence seq = DOTween.Sequence();
			seq.Append(type2.transform.DOScale(1.1f, 0.2f));
			seq.Append(type2.transform.DOScale(1f, 0.2f));
			seq.Play();
			break;

		case TutorialType.TYPE_USE_ITEM:		// 아이템 옆에 표시된 "?"를 터치하여 도움을 받아 보세요.
			/// 연출;
			type3.gameObject.SetActive(true);
			if (spriteStep == null)
			{
				type3.imgTutorial.gameObject.SetActive(false);
			}
			else
			{
				type3.imgTutorial.gameObject.SetActive(true);
				type3.imgTutorial.sprite = spriteStep;
				type3.imgTutorial.SetNativeSize();
			}
			if (string.IsNullOrEmpty(tutorial.script) == false)
			{
				locale = (ELocale)System.Enum.Parse(typeof(ELocale), tutorial.script);
				type3.txtDesc.text = AppExtensionMethod.Locale(locale.ToString());
			}
			// A step with an index list hides type3 here; the branches below show it again only
			// after the controller's UI delay.
			if (indexList.Count > 0)
			{
				currentIndexStep += 1;
				type3.gameObject.SetActive(false);
			}

			// option[1] is the 1-based entry AdjustPosition uses in its offset tables.
			if (optionList.Count >= 2)
			{
				type3.AdjustPosition((int)optionList[1]);
			}

			float duration = 0f;

			if (isChangedType)
			{
				type3.gameObject.SetActive(false);
				type1.MoveDown();
				yield return new WaitForSeconds(0.8f);

				// After a type change, an empty option list ends the whole tutorial instead of
				// showing type3.
				if (optionList.Count <= 0)
				{
					this.EndTutorial();
					yield break;
				}
				duration = controller.ShowUI();
				yield return new WaitForSeconds(duration);
				CheckPosition();
				type3.gameObject.SetActive(true);
			}
			else if (currentStep == 1)
			{
				type3.gameObject.SetActive(false);
				duration = controller.ShowUI();
				yield return new WaitForSeconds(duration);
				CheckPosition();
				type3.gameObject.SetActive(true);
			}
			controller.ShowTutorial();
			break;
		}
		yield return null;
	}
  

	/// <summary>
	/// 지정한 아이템 갯수에 맞도록 연산 처리하는 함수
	/// 설명) 튜토리얼에서 경고 메시지의 표지 "?"가 붙은 아이템의 위치를 계산하여 평행 이동하도록 한다;
	/// </summary>
	private void CheckPosition()
	{
		if (optionList.Count > 1)
		{
			if (controller.bottomTutorialList.Count < optionList[1])
			{
				return;
			}

			GameObject obj = controller.bottomTutorialList[optionList[1] - 1];

			type3.transform.localPosition = obj.transform.localPosition;
			controller.ChangeStateButton((GameItemButton.InGameItemType)optionList[1], GameItemButton.InGameItemState.ENABLE_TUTORIAL);
		}
	}

	/// <summary>
	/// 3개 의 타입 모두를 감추는 함수;
	/// </summary>
	public void HideAllTypes()
	{
		type1.gameObject.SetActive(false);
		type2.gameObject.SetActive(false);
		type3.gameObject.SetActive(false);
	}

	/// <summary>
	/// 설명 [skip 버튼을 비활성화 처리] 
	/// </summary>
	public void DisableSkipButton()		{		type1.btnSkip.interactable = false;		}

	#region 초기화
	/// <summary>
	/// Step counter goes to TUTORIAL_FIRST_STEP - 1 so that the increment in Co_ShowNextTutorial
	/// lands on the first step.
	/// </summary>
	public void Reset()
	{
		currentStep = TUTORIAL_FIRST_STEP - 1;
		currentIndexStep = 0;
		HideAllTypes();
	}
	#endregion

	public void HideCurrentTutorial()
	{
		switch (type)
		{
		case TutorialType.TYPE_REMOVE_BLOCK:
		case TutorialType.TYPE_EMOJI:
			type1.gameObject.SetActive(false);
			break;
		case TutorialType.TYPE_TOUCH_POPUP:
			type2.gameObject.SetActive(false);
			break;
		case TutorialType.TYPE_USE_ITEM:
			type3.gameObject.SetActive(false);
			break;
		}
	}

	private Sprite GetImage(string name)
	{
		return AssetManager.it.GetSprite(AssetManager.TYPE.INGAME_TUTORIAL, name);
	}

	/// <summary>
	/// (설명) "문자열"에 대하여 ':' 문자를 기준으로 split 하여 List<int> 으로 return 처리하는 함수.
	/// 
	/// value = 'i1:i2:i3': i1:i2:i3 추출.
	/// value = "null"
	/// value = null
	/// </summary>
	/// <param name="value"></param>
	/// <returns></returns>
	private List<int> SplitStringToInt(string value)
	{
		List<int> list = new List<int>();
        if (value == null
            || value == string.Empty
            || value == "null")
        {
            return list;
        }
		string[] temp = value.Split(':');
		for (int i = 0; i < temp.Length; i++)
		{
			list.Add(int.Parse(temp[i]));
		}
		return list;
	}

	/// <summary>
	/// (설명) 튜토들을 관리하는 배열중에서 step과 매칭되는 객체를 리턴하는 함수;
	/// </summary>
	/// <param name="step"></param>
	/// <returns></returns>
	private ServerStatic.IngameTutorial GetTutorial(int step)
	{
		for (int i = 0; i < tutorialList.Count; i++)
		{
			if (step == tutorialList[i].step)
				return tutorialList[i];
		}
		return null;
	}
}
