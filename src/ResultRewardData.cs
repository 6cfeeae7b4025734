/*
 * Holds one result reward: its item type, id and count.
 */
using UnityEngine;

public class ResultRewardData
{
	public PopupGameResult.ITEM_TYPE type;
	public int id;
	public int count;
}
