/// <summary>
/// Reward type numbers; emoji characters come as type 3 items with an id in the emoji range.
/// </summary>
public enum ITEM_INDEX
{
	EMOJI = 3
}
