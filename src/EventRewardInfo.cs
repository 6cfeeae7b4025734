using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main reward of the event reward popup: shown like a bonus reward, with its name.
/// </summary>
public class EventRewardInfo : EventRewardItem
{
	[SerializeField]
	private Text rewardName;

	/// <summary>
	/// inRewardCount is the number of rewards of the event; the main reward is shown the same
	/// whatever it is.
	/// </summary>
	public void init(string inIds, int inRewardCount)
	{
		SetRewardCell(inIds);

		RewardData reward = new RewardData(inIds);
		rewardName.text = ShopItemInfo.GetItemLocale((ShopItemInfo.PKGItemType)reward.reward_type, reward.reward_sub);
	}
}
