/*
 * Holds a treasure reward id string with its item_ids string.
 */
namespace ServerData
{
	public class TreasureReward
	{
		public string id;
		public string item_ids;
	}
}
