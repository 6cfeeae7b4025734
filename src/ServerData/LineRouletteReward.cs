/*
 * Plain record pairing an id with item_ids, both as strings.
 */
namespace ServerData
{
	public class LineRouletteReward
	{
		public string id;
		public string item_ids;
		public LineRouletteReward(){}
	}
}
