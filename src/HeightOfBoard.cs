/// <summary>
/// Depth of a board sorting group: 12 per group, like Block's bands (group 2 at 12 ... group 6 at 60),
/// so board groups 4, 7, 8 and 9 start at 48, 84, 96 and 108 and the column (0 to 11) is added.
/// </summary>
public enum HeightOfBoard
{
	Four	= 48,
	Seven	= 84,
	Eight	= 96,
	Nine	= 108
}
