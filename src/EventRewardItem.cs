using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One bonus reward of the event reward popup: the reward's icon, or the character for an emoji
/// reward, and "x count".
/// </summary>
public class EventRewardItem : SYTARABehaviour
{
	[SerializeField]
	protected Image rewardImage;

	[SerializeField]
	protected Text rewardCount;

	/// <summary>
	/// inIds has the form "type:id:count".
	/// </summary>
	public void SetRewardCell(string inIds)
	{
		RewardData reward = new RewardData(inIds);
		EmojiData emoji = ItemInfoHandler.IsEmojiItem(inIds) ? EmojiManager.it.GetEmoji(reward.reward_sub) : null;
		if (emoji != null)
			rewardImage.sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, emoji.img_name + "_0");
		else
			rewardImage.sprite = ItemInfoHandler.GetItemSpriteWithId(inIds);
		rewardCount.text = string.Format("x {0}", reward.reward_count);
	}
}
