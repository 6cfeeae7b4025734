/*
 * Plays a stage-passed animation: PrevOpen fills both rows from the targetId and myStage
 * parameters and hides the buttons, PostOpen jumps the user's row onto the other row, and
 * OnPosition then shrinks and lowers the other row before OnCompleteTween shows the buttons.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[Popup(prefab_path = "Common_Assets/Test")]
public class PopupPassedStage : BasePopup
{
	public Button btnOK;
	public Button btnBoast;

	public PassedStageItem upItem;
	public PassedStageItem downItem;

	protected override void PrevOpen()
	{
		base.PrevOpen();
		btnOK.onClick.AddListener(Close);

		int targetId = (int)_param["targetId"];
		int stage = (int)_param["myStage"];
		upItem.SetData(GameUserData.it.userID, stage);
		// The other user is shown one stage behind, e.g. myStage 5 gives 4.
		downItem.SetData(targetId, stage - 1);

		btnOK.gameObject.SetActive(false);
		btnBoast.gameObject.SetActive(false);
	}

	protected override void PostOpen()
	{
		base.PostOpen();
		upItem.transform.DOLocalJump(downItem.transform.localPosition, 400f, 1, 0.4f).OnComplete(OnPosition);
	}

	private void OnPosition()
	{
		Vector3 scale = new Vector3(0.7f, 0.7f, 0f);
		downItem.transform.DOLocalMoveY(-141f, 0.4f).OnComplete(OnCompleteTween);
		downItem.transform.DOScale(scale, 0.4f).SetEase(Ease.OutQuart);
	}

	private void OnCompleteTween()
	{
		btnOK.gameObject.SetActive(true);
		btnBoast.gameObject.SetActive(true);
	}

	private void Close()
	{
		Exit(true);
	}
}
