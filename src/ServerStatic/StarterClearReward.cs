/*
 * Plain record with no logic; item_id is held as a string.
 */
namespace ServerStatic
{
	public class StarterClearReward
	{
		public int id;
		public string name;
		public string item_id;
		public int stage_num;
	}
}
