/*
 * Plain record of four integer fields, with no logic or validation.
 */
namespace ServerStatic
{
	public class SupportRate
	{
		public int id;
		public int point;
		public int block_count;
		public int bonus_trun;
	}
}
