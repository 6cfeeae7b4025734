/*
 * Shows one daily-reward slot: the active panel, the reward sprite and a localized label with the
 * amount. setItem parses a colon-separated id string and rolls a random multiplier for the count.
 * changeItem instead copies fixed values from DailyRewardData and builds a three-part id to look
 * up the sprite.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using AldeLia;


using Random = UnityEngine.Random;

public class DailyRewardItem : UIBehaviour
{
	public GameObject[] panels;
	public GameObject item;
	public GameObject count;

	public Text txtCount;	

	public int panelIndex;
	public int reward_type;
	public int reward_sub;
	public int reward_count;

	public string _itemIds;

	/// <summary>
	/// panelIdx must be a valid index into panels. A null obj stops right after the panel switch,
	/// so the reward fields and the label keep their previous values.
	/// </summary>
	public void setItem(int panelIdx, string obj)
	{
		count.SetActive(false);

		panelIndex = panelIdx;
		for (int i = 0; i < panels.Length; i++)
		{
			panels[i].SetActive(false);
		}
		panels[panelIndex].SetActive(true);

		if (obj == null)
		{
			return;
		}

		_itemIds = obj;
		Image itemImage = item.GetComponent<Image>();
		if (itemImage != null)
		{
			itemImage.sprite = ItemInfoHandler.GetItemSpriteWithId(obj);
			itemImage.GetComponent<RectTransform>().sizeDelta = new Vector2(96.0f, 96.0f);
		}

		// An id with fewer than four parts sets the reward to zero and leaves txtCount unchanged.
		string[] x = obj.Split(':');

		if (x.Length < 4)
		{
			reward_type = 0;
			reward_sub = 0;
			reward_count = 0;
		}
		else
		{
			reward_type = x[0].IntValue();
			reward_sub = x[1].IntValue();

			// The int form of Random.Range excludes its upper bound, so the count is the base
			// times 1 up to x[3]. For "2:0:100:3", addN is 0, 1 or 2, giving 100, 200 or 300. A
			// fourth part of 0 or 1 always gives the base.
			int addN = Random.Range(0, x[3].IntValue());

			reward_count = x[2].IntValue() + (addN * x[2].IntValue());
			// Only types 1, 2 and 5, and type 3 with subtypes 11 to 14, set the label. Any other
			// combination keeps the previous text.
			switch (reward_type)
			{
				case 1:
					txtCount.text = ELocale.NAME_CASH.ToString().Locale() + " " + reward_count.ToString();
					break;
				case 2:
					txtCount.text = ELocale.NAME_COIN.ToString().Locale() + " " + reward_count.ToString();
					break;
				case 3:
#region LOCALE
					switch (reward_sub)
					{
						case 11:
							txtCount.text = ELocale.NAME_PANG_HAMMER.ToString().Locale() + " " + reward_count.ToString();
							break;
						case 12:
							txtCount.text = ELocale.NAME_CHANGE.ToString().Locale() + " " + reward_count.ToString();
							break;
						case 13:
							txtCount.text = ELocale.NAME_MISSILE.ToString().Locale() + " " + reward_count.ToString();
							break;
						case 14:
							txtCount.text = ELocale.NAME_GOLD_PANG_HAMMER.ToString().Locale() + " " + reward_count.ToString();
							break;
					}
#endregion
					break;
				case 5:
					txtCount.text = ELocale.NAME_HEART.ToString().Locale() + " " + reward_count.ToString();
					break;
			}
		}
	}

	/// <summary>
	/// This produces the same display as setItem, but the count is taken as given with no random
	/// roll. The count object is not toggled here.
	/// </summary>
	public void changeItem(DailyRewardData data)
	{
		for (int i = 0; i < panels.Length; i++)
		{
			panels[i].SetActive(false);
		}
		panels[data.panelIndex].SetActive(true);

		panelIndex = data.panelIndex;
		reward_type = data.reward_type;
		reward_sub = data.reward_sub;
		reward_count = data.reward_count;

		Image itemImage = item.GetComponent<Image>();
		if (itemImage != null)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.AppendFormat("{0}:{1}:{2}", reward_type, reward_sub, reward_count);
			itemImage.sprite = ItemInfoHandler.GetItemSpriteWithId(sb.ToString());
			itemImage.GetComponent<RectTransform>().sizeDelta = new Vector2(96.0f, 96.0f);
		}

		switch (reward_type)
		{
			case 1:
				txtCount.text = ELocale.NAME_CASH.ToString().Locale() + " " + reward_count.ToString();
				break;
			case 2:
				txtCount.text = ELocale.NAME_COIN.ToString().Locale() + " " + reward_count.ToString();
				break;
			case 3:
#region LOCALE
				switch (reward_sub)
				{
					case 11:
						txtCount.text = ELocale.NAME_PANG_HAMMER.ToString().Locale() + " " + reward_count.ToString();
						break;
					case 12:
						txtCount.text = ELocale.NAME_CHANGE.ToString().Locale() + " " + reward_count.ToString();
						break;
					case 13:
						txtCount.text = ELocale.NAME_MISSILE.ToString().Locale() + " " + reward_count.ToString();
						break;
					case 14:
						txtCount.text = ELocale.NAME_GOLD_PANG_HAMMER.ToString().Locale() + " " + reward_count.ToString();
						break;
				}
#endregion
				break;
			case 5:
				txtCount.text = ELocale.NAME_HEART.ToString().Locale() + " " + reward_count.ToString();
				break;
		}
	}
	public void textDimmed()
	{

	}
}
