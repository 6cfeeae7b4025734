/*
 * Sizes a background and stacks one row per reward by cloning itemObject under this transform,
 * then hands each clone its EmojiRewardData through EmojiRewardInfoItem.SetData.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EmojiRewardInfo : SYTARABehaviour {
    [SerializeField]
    private Image bg;
    [SerializeField]
    private GameObject itemObject;

    private List<EmojiRewardData> rewardList = new List<EmojiRewardData>();

    public void SetReward(List<EmojiRewardData> list) {
        rewardList = list;

        // A single reward keeps the base 80-high background, and its row sits at the origin.
        if (rewardList.Count == 1) {
            bg.GetComponent<RectTransform>().sizeDelta = new Vector2(150f, 80f);

            GameObject item = Instantiate(itemObject);
            item.name = "reward_0";
            item.transform.SetParent(transform);
            item.transform.localPosition = Vector2.zero;
            item.transform.localScale = Vector3.one;
            item.SetActive(true);
            item.GetComponent<EmojiRewardInfoItem>().SetData(rewardList[0]);
        } else {
            // Each extra reward adds 40 to the height. Three rewards give 80 + 40 * 2 = 160, with
            // rows at y = 20, -20 and -60. An empty list also lands here, giving a height of 40
            // and no rows.
            bg.GetComponent<RectTransform>().sizeDelta = new Vector2(150f, (80 + 40 * (rewardList.Count - 1)));

            for (int i = 0; i < rewardList.Count; i++) {
                GameObject item = Instantiate(itemObject);
                item.name = "reward_" + i;
                item.transform.SetParent(transform);
                item.transform.localPosition = new Vector2(0f, (20 - (i * 40)));
                item.transform.localScale = Vector3.one;
                item.SetActive(true);
                item.GetComponent<EmojiRewardInfoItem>().SetData(rewardList[i]);
            }
        }
    }
}
