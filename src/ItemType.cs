/// <summary>
/// The first field of an item id string ("type:id:count"). Cash, coin and heart amounts pick
/// their icon level by the amount (ItemInfoHandler.GetItemSpriteWithId), and characters are type 3
/// items whose id lies in the emoji range.
/// </summary>
public static class ItemType
{
	public const int UTILITY = 1;	// cash
	public const int MONEY = 2;		// coin
	public const int CHARACTER = 3;
	public const int MATERIAL = 5;	// heart
	public const int OTHER = 6;
}
