/*
 * Holds a treasure reward id string with its tm string.
 */
namespace ServerData
{
	public class TreasureRewardStatus
	{
		public string id;
		public string tm;
	}
}
