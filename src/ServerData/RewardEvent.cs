/*
 * Holds a single val string for a reward event record.
 */
namespace ServerData
{
	public class RewardEvent
	{
		public string val;
	}
}
