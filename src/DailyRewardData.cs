/// <summary>
/// A value type with five int fields. It is copied on assignment, and every field defaults to zero.
/// </summary>
public struct DailyRewardData
{
	public int panelIndex;
	public int spriteIndex;
	
	public int reward_type;
	public int reward_sub;
	public int reward_count;
}
