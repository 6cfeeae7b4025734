/*
 * Describes one emoji reward: its type, index, count and optional text.
 */
using UnityEngine;

public class EmojiRewardData
{
	public EmojiManager.RewardType	type;
	public int                      index;
	public int						count;
	public string					text = string.Empty;
}
