/// <summary>
/// Explosion kinds; IDLE is 0 and is the value of an unset field.
/// </summary>
public enum ExplodeType
{
	IDLE,
	SHEEP,
	BREAK_WALL,
	ICE,
	WALL,
	CATTLE,
	BONUS,
	COMMON
}
