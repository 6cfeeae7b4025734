/*
 * Plain record with count, free_count, pay_count, item_id and data strings.
 */
namespace ServerData
{
	public class LineItem
	{
		public string count;
		public string free_count;

		public string pay_count;
		public string item_id;
		public string data;
		public LineItem(){}
	}
}
