using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One item row of the package popup: the icon, name and count of one "type:sub:count" entry.
/// </summary>
public class PackageItem : UIBehaviour
{
	public Image imgItem;
	public Text txtName;
	public Text txtCount;

	public void init(string inIds)
	{
		RewardData reward = new RewardData(inIds);
		imgItem.sprite = ItemInfoHandler.GetItemSpriteWithId(inIds);
		txtName.text = ShopItemInfo.GetItemLocale((ShopItemInfo.PKGItemType)reward.reward_type, reward.reward_sub);
		txtCount.text = string.Format("x {0}", reward.reward_count);
	}
}
