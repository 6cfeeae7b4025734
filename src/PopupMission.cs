/*
 * Fills the mission popup for the selected stage. It reads the stage's mission number, writes a
 * localized description and turns on at most one of the five type images. A GameController is
 * taken from the open parameters. Stages numbered 15 or below get a remaining-moves line before
 * the description.
 */
using UnityEngine;
using UnityEngine.UI;

[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupMission")]
public class PopupMission : BasePopup {

	[SerializeField]
	Text txtDesc;

	[SerializeField]
	Image type00;

	[SerializeField]
	Image type01;

	[SerializeField]
	Image type02;

	[SerializeField]
	Image type03;

	[SerializeField]
	Image type04;

	GameController  controller;
	
	protected override void PrevOpen()
	{
		base.PrevOpen();

		controller = (GameController)_param["controller"];

		// All five images start hidden. If stageData is null the method returns with all of them
		// still hidden and the text unchanged.
		type00.gameObject.SetActive(false);
		type01.gameObject.SetActive(false);
		type02.gameObject.SetActive(false);
		type03.gameObject.SetActive(false);
		type04.gameObject.SetActive(false);

		// A selectStage of zero or below is written back to GameState as 1, so the shared state
		// changes too, not just the local ID.
		int stageID = (GameState.selectStage > 0 ) ? GameState.selectStage : (GameState.selectStage = 1);

		GameStageData stageData = DataManager.it.GetCurrentModeStage(stageID);

		if(stageData == null)
		{
			return;
		}

		GameObject imgO = null;
		string strTurnMSG = string.Empty;
		if (GameState.selectStage <= 15)
		{
			strTurnMSG = ELocale.MSG_MISSION_MOVES.ToString().Locale(GameState.remainTurn) + "\n";
		}
		// Example: stage 3 with mission 2 shows the moves line, a newline, then
		// DESC_MISSION_INFO_02, with type02 visible. Mission numbers outside 1 to 4 take the
		// default case, which omits the moves line.
		switch(stageData.mission)
		{
		case 1:
			txtDesc.text = strTurnMSG + ELocale.DESC_MISSION_INFO_01.ToString().Locale();
			imgO = type01.gameObject;
			break;
		case 2:
			txtDesc.text = strTurnMSG + ELocale.DESC_MISSION_INFO_02.ToString().Locale();
			imgO = type02.gameObject;
			break;
		case 3:
			txtDesc.text = strTurnMSG + ELocale.DESC_MISSION_INFO_03.ToString().Locale();
			imgO = type03.gameObject;
			break;
		case 4:
			txtDesc.text = strTurnMSG + ELocale.DESC_MISSION_INFO_04.ToString().Locale();
			imgO = type04.gameObject;
			break;
		default:
			txtDesc.text = ELocale.DESC_MISSION_INFO_00.ToString().Locale();
			imgO = type00.gameObject;
			break;

		}

		if (imgO)
		{
			imgO.SetActive(true);
		}	
	}
}
