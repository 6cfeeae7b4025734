/// <summary>
/// Numbers four directions from 1 to 4, with IDLE at -1. No member has the default value of zero.
/// </summary>
public enum Direction
{
	IDLE	= -1,
	LEFT 	= 1,
	RIGHT	= 2,
	UP		= 3,
	DOWN	= 4
}
