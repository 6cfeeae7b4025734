/*
 * Shows the current stage's mission icon and how many target blocks remain. Init loads the stage
 * data (stage 1 when none is selected), hides all mission icons and language images, and shows the
 * image for the user's language. BaseMissionCount then shows the icon for GameState.mission and
 * counts the matching blocks in gameEngine.ExistBlocksData; that count becomes targetCount. Each
 * UpdateMission call adds to the collected total and subtracts from the remaining number shown.
 * Once a positive target is reached it plays the success animation and hides the number. LerpUp
 * and LerpDown pulse the count text's scale.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections;
using AldeLia;

public class MissionInfo : SYTARABehaviour
{
	private GameStageData _curStageData;

	public GameEngine gameEngine;

	public GameObject typeRemoveAll;
	public GameObject typeSheep;
	public GameObject typeChicken;
	public GameObject typeCattle;
	public GameObject typeRabbit;

	public GameObject missionSuccess;

	[SerializeField]
	private GameObject imgEN;
	[SerializeField]
	private GameObject imgJP;
	[SerializeField]
	private GameObject imgCH;
	[SerializeField]
	private GameObject imgTHAI;

	public Text txtCount;

	public int collectedCount;

	public int targetCount;

	/// <summary>
	/// Remaining number shown; a target of 10 followed by UpdateMission(3) displays 7.
	/// </summary>
	private int _currentTargetCount;

	public bool _isGameStarted;


	public void Init()
	{
		_isGameStarted = false;

		int rankStageId;

		// A selected stage of zero or less falls back to stage 1.
		if (GameState.selectStage > 0)
		{
			rankStageId = GameState.selectStage;
		}
		else
		{
			rankStageId = 1;
		}

		this._curStageData = DataManager.it.GetCurrentModeStage(rankStageId);

		typeRemoveAll.gameObject.SetActive(false);
		typeSheep.gameObject.SetActive(false);
		typeChicken.gameObject.SetActive(false);
		typeCattle.gameObject.SetActive(false);
		typeRabbit.gameObject.SetActive(false);

		imgEN.gameObject.SetActive(false);
		imgJP.gameObject.SetActive(false);
		imgCH.gameObject.SetActive(false);
		imgTHAI.gameObject.SetActive(false);
		// Any language other than "ja", "zh-Hant" and "th" shows the English image.
		switch (PopupLanguage.GetUserLanguage())
		{
		default:
			imgEN.gameObject.SetActive(true);
			break;
		case "ja":
			imgJP.gameObject.SetActive(true);
			break;
		case "zh-Hant":
			imgCH.gameObject.SetActive(true);
			break;
		case "th":
			imgTHAI.gameObject.SetActive(true);
			break;
		}

		targetCount = BaseMissionCount();
		_currentTargetCount = targetCount;
		txtCount.text = targetCount.ToString();

		missionSuccess.SetActive(false);
	}

	public void UpdateMission(int count = 0)
	{
		collectedCount += count;
		_currentTargetCount -= count;

		string str = string.Format("{0}", _currentTargetCount);
		txtCount.text = str;
		txtCount.gameObject.SetActive(true);

		// A target of zero never triggers success, however much is collected.
		if ( targetCount > 0 &&  collectedCount >= targetCount)
		{
			missionSuccess.SetActive(true);
			missionSuccess.GetComponent<Animator>().Play("missionSuccess");
			this.HideTextCount();
			return;
		}
		else if ( _isGameStarted == false)
		{
			_isGameStarted = true;
		}
	}

	/// <summary>
	/// A rate of 10 takes about 0.1s to reach 1.5x; the scale then snaps to 1 and LerpDown starts.
	/// </summary>
	IEnumerator LerpUp()
	{
		float progress = 0.0f;
		float rate = 10.0f;

		Vector2 initial = new Vector2(this.txtCount.transform.localScale.x, this.txtCount.transform.localScale.y);
		Vector2 final = new Vector2(1.5f, 1.5f);

		while (progress <= 1.0f)
		{
			this.txtCount.transform.localScale = Vector2.Lerp(initial, final, progress);
			progress += Time.deltaTime * rate;
			yield return null;
		}

		this.txtCount.transform.localScale = new Vector2(1.0f, 1.0f);
		this.txtCount.transform.localEulerAngles = Vector3.zero;

		StartCoroutine(LerpDown());
	}

	IEnumerator LerpDown()
	{
		float progress = 0.0f;
		float rate = 10.0f;

		Vector2 initial = new Vector2(this.txtCount.transform.localScale.x, this.txtCount.transform.localScale.y);
		Vector2 final = new Vector2(1.0f, 1.0f);

		while (progress <= 1.0f)
		{
			this.txtCount.transform.localScale = Vector2.Lerp(initial, final, progress);
			progress += Time.deltaTime * rate;
			yield return null;
		}

		this.txtCount.transform.localScale = new Vector2(1.0f, 1.0f);
		this.txtCount.transform.localEulerAngles = Vector3.zero;
	}

	/// <summary>
	/// 숫자 비활성화 (사라짐)
	/// </summary>
	private void HideTextCount()
	{
		txtCount.gameObject.SetActive(false);
	}

	/// <summary>
	/// Returns 0 and logs when there is no stage data. A sheep mission also counts ninja sheep,
	/// GOAL_REST counts chickens, and any unlisted mission counts normal blocks under the
	/// remove-all icon.
	/// </summary>
	private int BaseMissionCount()
	{
		_isGameStarted = false;

		if (this._curStageData == null)
		{
			SYTARADebug.Log("스테이지 정보가 없습니다");
			return 0;
		}

		Block data = null;
		int baseMissionCount = 0;

		if (GameState.mission == MissionType.REMOVE_SHEEP)
		{
			typeSheep.gameObject.SetActive(true);
			for (int i = 0; i < gameEngine.ExistBlocksData.Count; i++)
			{
				data = gameEngine.ExistBlocksData[i];
				if (data.IsSheep() || data.IsNinjaSheep())
				{	
					baseMissionCount++;					
				}
			}
		}
		else if (GameState.mission == MissionType.GOAL_REST)
		{
			typeChicken.gameObject.SetActive(true);
			for (int i = 0; i < gameEngine.ExistBlocksData.Count; i++)
			{
				data = gameEngine.ExistBlocksData[i];
				if (data.IsChicken())
				{	
					baseMissionCount++;					
				}
			}
		}
		else if (GameState.mission == MissionType.REMOVE_CATTLE)
		{
			typeCattle.gameObject.SetActive(true);
			for (int i = 0; i < gameEngine.ExistBlocksData.Count; i++)
			{
				data = gameEngine.ExistBlocksData[i];
				if (data.IsCattle())
				{	
					baseMissionCount++;					
				}
			}
		}
		else if (GameState.mission == MissionType.REMOVE_RABBIT)
		{
			typeRabbit.gameObject.SetActive(true);
			for (int i = 0; i < gameEngine.ExistBlocksData.Count; i++)
			{
				data = gameEngine.ExistBlocksData[i];
				if (data.IsRabbit())
				{	
					baseMissionCount++;					
				}
			}
		}
		else
		{
			typeRemoveAll.gameObject.SetActive(true);
			for (int i = 0; i < gameEngine.ExistBlocksData.Count; i++)
			{
				data = gameEngine.ExistBlocksData[i];
				if (data.IsNormal())
				{	
					baseMissionCount++;					
				}
			}
		}

		return baseMissionCount;
	}
}
