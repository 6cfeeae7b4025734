/// <summary>
/// Lists the item kinds. IDLE is zero, so it is the default value, and the other members run from 1
/// to 10.
/// </summary>
public enum ActiveItemType
{
	IDLE = 0,
	CHANGE,
	WAVE,
	PANGHAMMER,
	GOLDHAMMER,
	BONUSHAMMER,
	EMOJI_CHANGE,
	EMOJI_WAVE,
	EMOJI_SHUFFLE,
	EMOJI_PANGHAMMER,
	EMOJI_GOLDHAMMER,
}
