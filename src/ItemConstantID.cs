/// <summary>
/// Sub-type numbers of the in-game items (the same numbers PopupGameSelectItem switches on).
/// </summary>
public enum ItemConstantID
{
	PANG_HAMMER = 11,
	CHANGE = 12,
	MISSILE = 13,
	GOLD_PANG_HAMMER = 14
}
