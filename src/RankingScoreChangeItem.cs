/*
 * Shows one participant in a ranking swap: name, score and a rank badge or number. SetData
 * displays a starting rank and stores a final rank, and SetCurrentRank later switches the display
 * to that final rank.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RankingScoreChangeItem : SYTARABehaviour
{
	public GameObject TopRank01;
	public GameObject TopRank02;
	public GameObject TopRank03;
	public GameObject NormalRank;
	public Text txtNormalRank;
	public Text txtScore;
	public Text txtName;

	private int _finalRank;

	private void Awake()
	{
		Reset();
	}

	public void SetCurrentRank()
	{
		SetTextRank(_finalRank);
	}

	public void SetData(int userID, int userScore, int currentRank, int previousRank = -2)
	{
		// For anyone but the user, both ranks come from the user's new rank: currentRank 2 first
		// shows badge 3, then the text 4.
		if (userID != GameUserData.it.userID)
		{
			previousRank = currentRank;
			_finalRank = currentRank + 1;
			AldeLia.SYTARADebug.Log(string.Format("[순위역전] 친구 순위: 이전 {0}등, 이후 {1}등", previousRank.ToString(), _finalRank.ToString()));
		}
		else
		{
			_finalRank = currentRank;
			AldeLia.SYTARADebug.Log(string.Format("[순위역전] 내 순위: 이전 {0}등, 이후 {1}등", previousRank.ToString(), _finalRank.ToString()));
		}
		
		//정보가 바뀜
		txtName.text = string.Format("{0}번", userID.ToString());
		// Scores of 1000 or more get group separators, e.g. 12345 shows as 12,345 in a culture
		// that uses commas.
		txtScore.text = userScore >= 1000 ? string.Format("{0:#,#}", userScore) : userScore.ToString();
		SetTextRank(previousRank);
	}

	private void Reset()
	{
		TopRank01.SetActive(false);
		TopRank02.SetActive(false);
		TopRank03.SetActive(false);
		NormalRank.SetActive(false);
	}

	private void SetTextRank(int numRank)
	{
		Reset();
		// Negative ranks, including the default -2, show N; ranks are zero-based, so 3 shows as 4.
		if (numRank < 0)
		{
			NormalRank.SetActive(true);
			txtNormalRank.text = "N";
		}
		else if (numRank > 2)
		{
			NormalRank.SetActive(true);
			txtNormalRank.text = (numRank + 1).ToString();
		}
		else
		{
			switch (numRank)
			{
				case 0:
					TopRank01.SetActive(true);
					break;
				case 1:
					TopRank02.SetActive(true);
					break;
				case 2:
					TopRank03.SetActive(true);
					break;
			}
		}
	}
}
