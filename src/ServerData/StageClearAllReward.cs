/*
 * Holds the stage_id string for a clear-all stage reward record.
 */
namespace ServerData
{
	public class StageClearAllReward
	{
		public string stage_id;
	}
}
