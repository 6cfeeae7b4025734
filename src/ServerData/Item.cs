/*
 * Plain record pairing an item_id with its count, both strings.
 */
namespace ServerData
{
	public class Item
	{
		public string count;
		public string item_id;
		public Item(){}
	}
}
