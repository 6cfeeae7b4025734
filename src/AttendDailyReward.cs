/*
 * Shows one reward item taken from a comma-separated list of item ids, where each id is
 * colon-separated and its third field is the count. ShowReward picks the first id, or the second
 * when a bonus is requested, then sets the item sprite and the bonus badge. SetCount then fills
 * the "x" count label from the same id. HasBonusItem tells whether a second id exists.
 */
using UnityEngine;
using UnityEngine.UI;
using AldeLia;

public class AttendDailyReward : UIBehaviour {
	public Image bonus;

	public Image imgItem;

	public Text txtCount;

	/// <summary>
	/// A string such as "a,b" gives true; a single id or an empty or null string gives false.
	/// </summary>
	public bool HasBonusItem(ServerStatic.AttendReward inRewardData) {
		if (!string.IsNullOrEmpty(inRewardData.item_ids)) {
			string[] items = inRewardData.item_ids.Split(',');
			if (items.Length > 1) {
				return true;
			}
		}
		return false;
	}

	public void ShowReward(string inItemIds, bool isBonusItem = false) {
		string[] items = inItemIds.Split(',');
		string itemId = null;
		if (isBonusItem) {
			if (items.Length > 1) {
				itemId = items[1];
			}
		} else {
			itemId = items[0];
		}
		// When a bonus is requested but only one id exists, itemId stays null and the method
		// returns before touching the sprite, badge or count.
		if (itemId.IsNullOrEmpty()) {
			return;
		}

		
		Sprite sprite = ItemInfoHandler.GetItemSpriteWithId(itemId);
		imgItem.sprite = sprite;
		imgItem.SetNativeSize();

		bonus.gameObject.SetActive(isBonusItem);
		SetCount(inItemIds, isBonusItem);
	}

	private void SetCount(string inItemIds, bool isBonusItem = false) {
		string itemId;
		string[] items;
		if (isBonusItem) {
			items = inItemIds.Split(',');
			if (items.Length > 1) {
				itemId = items[1];
			} else {
				return;
			}
		} else {
			itemId = inItemIds.Split(',')[0];
		}
		// The count is the third colon-separated field. With fewer than three fields, or a count
		// of 0 or less, the count text is hidden.
		items = itemId.Split(':');
		txtCount.gameObject.SetActive(false);
		if(items.Length < 3) {
			return;
		}
		// For an id like "a:b:5" the third field is 5, so the label shows "x5"; a count of 0 keeps
		// it hidden. A non-numeric third field makes int.Parse throw.
		if(int.Parse(items[2]) > 0) {
			txtCount.gameObject.SetActive(true);
			txtCount.text = "x" + items[2];
		}
	}
}
