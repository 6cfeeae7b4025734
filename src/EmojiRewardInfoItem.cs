/*
 * Turns one EmojiRewardData into a visible row. Depending on the reward type, it switches on one
 * icon from items or resources, chosen by the data's index, and shows the data's text.
 */
using UnityEngine;
using UnityEngine.UI;

public class EmojiRewardInfoItem : SYTARABehaviour {
    [SerializeField]
    private Image[] resources;
    [SerializeField]
    private Image[] items;
    [SerializeField]
    private Text infoText;

    private EmojiRewardData rewardData;

    public void SetData(EmojiRewardData data) {
        rewardData = data;

        EmojiManager.RewardType type = rewardData.type;
        // No case deactivates anything. Each case only switches on the icon and the text it needs.
        switch (type) {
            case EmojiManager.RewardType.Cash:
            case EmojiManager.RewardType.Coin:
            case EmojiManager.RewardType.Heart:
            case EmojiManager.RewardType.Hammer:
            case EmojiManager.RewardType.Shuffle:
            case EmojiManager.RewardType.Change:
            // Currency and booster types share the items array, so data.index must be a valid
            // position in items.
            case EmojiManager.RewardType.GoldHammer: {
                    int index = rewardData.index;
                    items[index].gameObject.SetActive(true);

                    infoText.text = rewardData.text;
                    infoText.gameObject.SetActive(true);
                } break;
            // Material rewards take their icon from the resources array, with the same index rule.
            case EmojiManager.RewardType.Material: {
                    int index = rewardData.index;
                    resources[index].gameObject.SetActive(true);

                    infoText.text = rewardData.text;
                    infoText.gameObject.SetActive(true);
                } break;
            // Score has no icon, so its text is moved to the centre of the row.
            case EmojiManager.RewardType.Score: {
                    infoText.text = rewardData.text;
                    infoText.gameObject.SetActive(true);

                    infoText.transform.localPosition = Vector2.zero;
                } break;
            // None leaves the row as it was instantiated.
            case EmojiManager.RewardType.None: {
                }
                break;
        }
    }
}
