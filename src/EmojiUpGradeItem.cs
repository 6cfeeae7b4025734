/*
 * Shows one upgrade material as an icon picked from resources by id, plus an owned/needed count.
 * Null data leaves every part hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class EmojiUpGradeItem : UIBehaviour {
    public Text countText;
    public Image[] resources;

    private EmojiResourceData resourceData;

    protected override void Awake() {
        base.Awake();
    }

    public void SetInfo(EmojiResourceData data) {
        countText.gameObject.SetActive(false);
        for (int i = 0; i < resources.Length; i++) {
            resources[i].gameObject.SetActive(false);
        }

        resourceData = data;

        if (data != null) {
            int resourceIndex = 0;
            // Ids are offset from RESOURCE_START_ID, so id RESOURCE_START_ID + 1 maps to
            // resources[0]. Out-of-range ids clamp to the first or last icon.
            resourceIndex = Mathf.Clamp(data.id - EmojiManager.RESOURCE_START_ID - 1, 0, resources.Length - 1);
            resources[resourceIndex].gameObject.SetActive(true);

            countText.gameObject.SetActive(true);
            string countValue = string.Empty;

            // A shortfall shows the held count in red rich text, as in 3/5 with the 3 red. Equal
            // or higher counts are shown plain.
            if (data.haveCount < data.needCount) {
                countValue = string.Format("<color=#FF0000FF>{0}</color>/{1}", data.haveCount, data.needCount);
            } else {
                countValue = string.Format("{0}/{1}", data.haveCount, data.needCount);
            }

            countText.text = countValue;
        }
    }
}
