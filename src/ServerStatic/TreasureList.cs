/*
 * Plain record of five integer fields, including set_num, rate and cnt.
 */
namespace ServerStatic
{
	public class TreasureList
	{
		public int id;
		public int set_num;
		public int rate;
		public int item_id;
		public int cnt;
	}
}
