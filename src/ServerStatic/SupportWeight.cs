/*
 * Plain record of four integer fields, including episode and chapter numbers.
 */
namespace ServerStatic
{
	public class SupportWeight
	{
		public int id;
		public int episode_num;
		public int chapter_num;
		public int weight;
	}
}
