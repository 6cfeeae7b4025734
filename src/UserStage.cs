/*
 * Holds a user's record for one stage; numStar reads are capped at 3, so a stored 5 reads back as
 * 3.
 */
using System;

[Serializable]
public class UserStage
{
	public int numStage;
	public int numEpisode;
	public int numStar
	{ 
		get { return _numStar <= 3 ? _numStar : 3; }
		set { _numStar = value; }
	}
	public int score;
	private int _numStar;
	public int playCount;
	public int userID;

	public UserStage()
	{
		numStage = 0;
		score = 0;
		_numStar = 0;
		playCount = 0;
		userID = 0;
	}
}
