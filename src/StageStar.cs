/*
 * Fills one star's gauge as the score rises, from that star's threshold range. Init picks a
 * maximum height by star type (34, 40 or 50), copies the stage's three score thresholds, hides the
 * completed star and collapses the mask to zero height. Each frame Update turns GameState.score
 * into a height. When the height beats the best so far, UpdateStarGage grows the mask toward it. A
 * ratio of 1 or more shows the completed star and hides the mask instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

using AldeLia;

public class StageStar : SYTARABehaviour
{
	private enum StarType
	{
		Star1,
		Star2,
		Star3
	}


	private const float MAX_HEIGHT_01		=	34.0f;
	private const float MAX_HEIGHT_02		=	40.0f;
	private const float MAX_HEIGHT_03		=	50.0f;


	[SerializeField]
	private StarType type;

	[SerializeField]
	private GameObject starComplete;
	[SerializeField]
	private RectTransform maskRect;


	private GameStageData data;


	private bool	isClear;


	private float	makingRectHeight;				//타입 0, 1, 2에 따른 별의 최대 높이.


	private float 	_starRank_1;
	private float	_starRank_2;
	private float	_starRank_3;

	/// <summary>
	/// Highest height reached so far; Update starts a fill only when this increases.
	/// </summary>
	private float	_curtHeight;					//현재 별의 높이;


	public void Init(GameStageData stageData)
	{
		this.data = stageData;

		switch (this.type)
		{
		case StarType.Star1:
			makingRectHeight = StageStar.MAX_HEIGHT_01;
			break;
		case StarType.Star2:
			makingRectHeight = StageStar.MAX_HEIGHT_02;
			break;
		case StarType.Star3:
			makingRectHeight = StageStar.MAX_HEIGHT_03;
			break;
		}

		this._starRank_1 = data.star1;
		this._starRank_2 = data.star2;
		this._starRank_3 = data.star3;

		starComplete.SetActive(false);

		var tmpSizeDelta = maskRect.sizeDelta;
		tmpSizeDelta.y = 0.0f;
		maskRect.sizeDelta = tmpSizeDelta;
	}

	private void Update()
	{
		float temp = this.CalcScoreToHeight(GameState.score);

		if (temp > _curtHeight)
		{
			_curtHeight = temp;
			StartCoroutine(this.UpdateStarGage(temp));
		}
	}

	/// <summary>
	/// For Star2 with star1 1000 and star2 3000, a score of 2000 gives ratio (2000-1000)/2000 = 0.5
	/// and height 40*0.5 = 20; a score of 0 gives 0.
	/// </summary>
	private float CalcScoreToHeight(float score)
	{
		float starRange		=	0;
		float startStarRank	=	0;

		switch (type)
		{
		case StarType.Star1:
			starRange = _starRank_1;
			break;
		case StarType.Star2:
			startStarRank = _starRank_1;
			starRange = _starRank_2 - _starRank_1;
			break;
		case StarType.Star3:
			startStarRank	= _starRank_2;
			starRange		= _starRank_3 - _starRank_2;
			break;
		}

		if (startStarRank < 0 || score == 0)
		{
			return 0;
		}

		float calcRatio = (score - startStarRank) / starRange;

		if ( calcRatio >= 1 && starComplete != null)
		{
			this.starComplete.SetActive(true);
			this.maskRect.gameObject.SetActive(false);

			return 0;
		}

		return (makingRectHeight * calcRatio);
	}

	/// <summary>
	/// Grows the mask by 1 per frame until it passes toY, setting y = height - H/2 each time so the
	/// bottom edge stays fixed; with H 40 and height 10, y = -30 + 20 = -10.
	/// </summary>
	private IEnumerator UpdateStarGage(float toY)
	{
		if (this.maskRect == null)
			yield break;

		Vector2 temp = maskRect.sizeDelta;
		Vector3 pos = maskRect.localPosition;

		while (temp.y <= toY)
		{
			temp.y = temp.y + 1;

			maskRect.sizeDelta		= temp;

			pos.y = -1f * (makingRectHeight - temp.y) + (makingRectHeight / 2f);
			maskRect.localPosition = pos;
			yield return null;
		}

		yield return null;
	}
}
