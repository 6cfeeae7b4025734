/// <summary>
/// Passive item kinds, each with an EMOJI_ twin, and the purchase state of an item.
/// </summary>
public enum PassiveItemType
{
	IDLE,
	GOLDRUSH,
	SCOREHUNTER,
	EASYMODE,
	ADDTURN,
	EMOJI_GOLDRUSH,
	EMOJI_SCOREHUNTER,
	EMOJI_EASYMODE,
	EMOJI_ADDTURN
}
public enum PassiveItemState
{
	None,
	Paid,
	Free,
	CanNotPurchase
}
