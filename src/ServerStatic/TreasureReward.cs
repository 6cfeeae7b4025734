/*
 * Plain record whose condition and item_ids stay as unparsed strings.
 */
namespace ServerStatic
{
	public class TreasureReward
	{
		public int id;
		public string treasure_item_condition;
		public string item_ids;
	}
}
