/*
 * Holds one stage's settings, built either with defaults or from a two-row table where a
 * tab-separated header row names the columns of a value row.
 */
using System;
using System.Collections.Generic;

namespace ServerStatic
{
	public class StageData
	{
		public int id;
		public int episode_number;
		public int stage_number;
		public int mission_type;
		public int mission_condition;
		public int turn_count;
		public int block_set_count;
		public int star_1_score;
		public int star_2_score;
		public int star_3_score;
		public string get_coin;

		/// <summary>
		/// mission_type stores these as raw ints, so 2 means MODE_ESCAPE.
		/// </summary>
		public enum StageMode{
			MODE_MISSION = 1,
			MODE_ESCAPE = 2,
			MODE_COLLECT = 3,
			MODE_REMOVE_WALL = 4
		}

		/// <summary>
		/// Only mission_type gets a value here (1, MODE_MISSION); the other fields stay zero or
		/// null.
		/// </summary>
		public StageData(){
			this.mission_type = (int)StageMode.MODE_MISSION;
		}

		/// <summary>
		/// Column i of row 0 is paired with column i of row 1, so fewer values than names throws,
		/// extra values are ignored, and a repeated name makes Add throw.
		/// </summary>
		public StageData(string[] textLine){
			string[] splitKey = textLine[0].Split('\t');
			string[] splitValue = textLine[1].Split('\t');

			Dictionary<string, string> argumentPair = new Dictionary<string, string>();

			for (int i = 0; i < splitKey.Length; i++) {
				argumentPair.Add (splitKey [i], splitValue [i]);
			}

			// A missing column throws KeyNotFoundException and non-integer text makes int.Parse
			// throw; get_coin is never set here.
			id = int.Parse (argumentPair ["id"]);
			mission_type = int.Parse (argumentPair ["mission_type"]);
			mission_condition = int.Parse(argumentPair["mission_condition"]);
			star_1_score = int.Parse(argumentPair["star_1_score"]);
			star_2_score = int.Parse(argumentPair["star_2_score"]);
			star_3_score = int.Parse(argumentPair["star_3_score"]);
			episode_number = int.Parse (argumentPair["episode_number"]);
			stage_number = int.Parse (argumentPair["stage_number"]);
			turn_count = int.Parse(argumentPair["turn_count"]);
			block_set_count = int.Parse (argumentPair["block_set_count"]);
		}
	}
}
