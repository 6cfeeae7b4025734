/// <summary>
/// Block type codes under the names GameController compares block.type against; each value is the
/// BlockType code of the same block (TILE is the tile put on a hidden-wall board).
/// </summary>
public enum TileType
{
	SHEEP					= BlockType.SHEEP,
	MISSION_BREAK_WALL_1	= BlockType.BREAK_WALL,
	WALL					= BlockType.WALL,
	MISSION_RANDOM_BLOCK	= BlockType.BONUS,
	CATTLE					= BlockType.CATTLE,
	HINT_BREAK_WALL_2		= BlockType.BREAK_WALL2,
	TILE					= BlockType.HIDE_WALL
}
