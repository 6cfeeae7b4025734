/*
 * Holds stage progress and star-count strings and sums the stars weighted by level.
 */
namespace ServerData
{
	public class StageInfo
	{
		public string current_stage;
		public string current_episode;
		public string current_event_stage;
		public string star1_cnt; 
		public string star2_cnt;
		public string star3_cnt;
		public string star4_cnt;
		public string star5_cnt;

		/// <summary>
		/// Each starN_cnt is worth N stars; for example, star1 "2" and star3 "1" give 2 + 3 = 5.
		/// </summary>
		public int GetStarCount()
		{
			int starCount = 0;
            starCount += ParseStar(star1_cnt);
            starCount += ParseStar(star2_cnt) * 2;
            starCount += ParseStar(star3_cnt) * 3;
            starCount += ParseStar(star4_cnt) * 4;
            starCount += ParseStar(star5_cnt) * 5;
            return starCount;
        }

        /// <summary>
        /// Unparseable or null counts add 0 to the total.
        /// </summary>
        private int ParseStar(string inStar)
        {
            int aStar = 0;
            int.TryParse(inStar, out aStar);
			return aStar;
        }
	}
}
