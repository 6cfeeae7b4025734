/*
 * Friend progress record that keeps a count for each star level as a string; GetStarCount turns
 * these counts into a weighted star total.
 */
using UnityEngine;

namespace ServerData
{
   public class FriendStage
    {
		public string user_id;
        public string current_stage;
		public string current_episode;
		public string star1_cnt;
		public string star2_cnt;
		public string star3_cnt;
		public string star4_cnt;
		public string star5_cnt;
		public FriendStage(){}

	    /// <summary>
	    /// Weights each count by its star level, so star1_cnt "2" and star3_cnt "1" give 2 + 3 = 5.
	    /// </summary>
	    public int GetStarCount()
	    {
	        int result = 0;

            result += ParseStar(star1_cnt);

	        result += ParseStar(star2_cnt)*2;

	        result += ParseStar(star3_cnt)*3;

	        result += ParseStar(star4_cnt)*4;

	        result += ParseStar(star5_cnt)*5;

	        return result;
	    }

	    /// <summary>
	    /// TryParse sets result to 0 on failure, so null or non-numeric counts add nothing.
	    /// </summary>
	    private int ParseStar(string inStar)
	    {
            int result = 0;
	        int.TryParse(inStar, out result);
	        return result;
	    }
	}
}
