/*
 * Fills a selectable reward entry from DailyRewardData. The "type:sub:count" id is used to fetch
 * both the sprite and the item record that supplies the localized name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using AldeLia;


public class DailyRewardSelectItem : UIBehaviour
{
	public GameObject item;
	public GameObject count;

	[SerializeField]
	private Text itemName;
	[SerializeField]
	private Text itemCount;

	public int panelIndex;
	public int spriteIndex;
	public int reward_type;
	public int reward_sub;
	public int reward_count;

	public void changeItem(DailyRewardData data)
	{
		reward_type = data.reward_type;
		reward_sub = data.reward_sub;
		reward_count = data.reward_count;

		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		sb.AppendFormat("{0}:{1}:{2}", reward_type, reward_sub, reward_count);
		this.item.GetComponent<Image>().sprite = ItemInfoHandler.GetItemSpriteWithId(sb.ToString(), true);

		panelIndex = data.panelIndex;

		ServerStatic.Item item = ItemInfoHandler.GetItemWithIds(sb.ToString());

		// If no item matches the id, the name is left empty instead of throwing.
		itemName.text = item == null ? string.Empty : item.name.Locale();

		itemCount.text = ELocale.DESC_GET_REWARD_NUM.ToString().Locale(reward_count);
	}
}
