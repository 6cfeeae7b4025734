/// <summary>
/// Mission kinds; MAX_COUNT comes last, so its value 6 equals the number of members before it.
/// </summary>
public enum MissionType
{
	IDLE,
	REMOVE_SHEEP,
	GOAL_REST,
	REMOVE_CATTLE,
	REMOVE_RABBIT,
	REMOVE_ALL,
	MAX_COUNT
}
