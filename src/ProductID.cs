/// <summary>
/// gacha_reward product_id of the mix rates: the hundreds are the lower grade of the two
/// characters (2 bronze, 3 silver, 4 gold) and the ones step up with the other grade, so the mix
/// rows are 201 to 401 (PopupCombineInfo).
/// </summary>
public enum ProductID
{
	MIX_BB = 201,
	MIX_BS = 202,
	MIX_BG = 203,
	MIX_SS = 301,
	MIX_SG = 302,
	MIX_GG = 401,
}
