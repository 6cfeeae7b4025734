/*
 * Fills one row of the stage-passed popup with a stage number and a user ID label.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PassedStageItem : SYTARABehaviour
{
	public Text txtNormalRank;
	public Text txtName;

	private int _finalRank;

	public void SetData(int userID, int currentStage)
	{
		txtNormalRank.text = currentStage.ToString();
		txtName.text = string.Format("{0}번", userID.ToString());
	}
}
