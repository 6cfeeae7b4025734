/*
 * Animates a ranking swap between the user and a friend. PrevOpen reads friendData, myScore,
 * previousRank and currentRank from the parameters, fills both rows with their starting ranks and
 * hides the buttons. Once the user's row lands on the friend's, it switches to its final rank; the
 * friend's row switches after it has moved down and shrunk, and only then do the buttons appear.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[Popup(prefab_path = "Common_Asset/Test")]
public class PopupRankingChange : BasePopup
{
	public Button btnOK;
	public Button btnBoast;

	public RankingScoreChangeItem upItem;
	public RankingScoreChangeItem downItem;

	protected override void Awake()
	{
		base.Awake();
		Initialize();
	}

	protected override void PrevOpen()
	{
		base.PrevOpen();
		btnOK.onClick.AddListener(Close);

		ServerData.FriendScore friendData = (ServerData.FriendScore)_param["friendData"];
		int myScore = (int)_param["myScore"];

		int previousRank = (int)_param["previousRank"];
		int currentRank = (int)_param["currentRank"];

		upItem.SetData(GameUserData.it.userID, myScore, currentRank, previousRank);
		// The friend's user_id and score are strings, parsed with int.Parse, which throws on
		// non-numeric text.
		downItem.SetData(int.Parse(friendData.user_id), int.Parse(friendData.score), currentRank, previousRank);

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
		upItem.SetCurrentRank();
		Vector3 scale = new Vector3(0.7f, 0.7f, 0f);
		downItem.transform.DOLocalMoveY(-141f, 0.4f).OnComplete(OnCompleteTween);
		downItem.transform.DOScale(scale, 0.4f).SetEase(Ease.OutQuart);
	}

	private void OnCompleteTween()
	{
		downItem.SetCurrentRank();
		btnOK.gameObject.SetActive(true);
		btnBoast.gameObject.SetActive(true);
	}

	private void Close()
	{
		Exit(true);
	}


	protected override void PrevClose()
	{
		base.PrevClose();
	}
}
