/*
 * Fills in the player's own card that drops onto the overtaken friends. For score ranking it shows
 * a badge rank and a formatted score, and for stage ranking only the name and profile. SetItemWith
 * hides the name and score, and PopupRankUp calls ShowMyInfo to reveal them once the
 * fall-and-bounce animation ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyRankUpItem : UIBehaviour {
	public UrlImage profile; 	//profile_mask/profile
	public Image badge;
	public Text txtBadge; 		//bg/badge/stage_image/num
	public Text numRank; 		//rank_num
	public Text txtName; 
	public Text txtScore; 
	private int numStage;
	private PopupRankUp.RankType _rankType;

	public void SetItemWith(int inRank, int inScore, PopupRankUp.RankType inType, int inStageNumber){
		_rankType = inType;
		numStage = inStageNumber;
		if (inType == PopupRankUp.RankType.SCORE) {
			this.txtBadge.text = inRank.ToString ();
			// Scores of 1000 and up get group separators, e.g. 12345 becomes 12,345 in the current
			// culture; smaller ones print plainly, since "#,#" would turn 0 into an empty string.
			this.txtScore.text = (inScore >= 1000) ? string.Format("{0:#,#}", inScore) : inScore.ToString();
		} else {
			this.badge.gameObject.SetActive (false);
			this.txtScore.gameObject.SetActive (false);
		}

		txtName.text = GameUserData.it.MyName();

		profile.gameObject.SetActive (false);
		if (!GameUserData.it.GetProfileUrl().IsNullOrEmpty())
			profile.SetImage (GameUserData.it.GetProfileUrl(),  (bool isSuccess)=>{
				if(profile != null)
					profile.gameObject.SetActive (isSuccess);
			});

		txtName.gameObject.SetActive (false);
		txtScore.gameObject.SetActive (false);
	}

	public void ShowMyInfo(){
		txtName.gameObject.SetActive (true);
		// The score text comes back only for score ranking, matching what SetItemWith set up.
		txtScore.gameObject.SetActive (_rankType == PopupRankUp.RankType.SCORE);
	}
}
