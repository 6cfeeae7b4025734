/*
 * Holds a roulette reward id string with its item_ids string.
 */
namespace ServerData
{
	public class RouletteReward
	{
		public string id;
		public string item_ids;
	}
}
