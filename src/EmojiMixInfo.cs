/*
 * Holds two mix slots. Awake clones the slot template at each of the first two positions with no
 * emoji, and SetData later fills a slot by index; the info button opens the combine info popup.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

public class EmojiMixInfo : UIBehaviour
{
    /// <summary>
    /// 아이템 원본
    /// </summary>        
    public GameObject itemObject;
    /// <summary>
    /// 별 아이템 
    /// </summary>
    public List<EmojiMixItem> items;
    public GameObject[] positions;

    public Button btnMixInfo;

    public bool[] selected = new bool[2] { false, false };

    protected override void Awake()
	{
		base.Awake();

        btnMixInfo.onClick.AddListener(OnMixInfo);

        items.Clear();
        // Needs itemObject to carry an EmojiMixItem and positions to have at least two entries.
        for (int i = 0; i < 2; i++)
        {
            GameObject item = GameObject.Instantiate(itemObject);
            item.layer = LayerMask.NameToLayer("UI");
            item.name = "item_" + i;

            item.transform.SetParent(this.transform);
            item.transform.localScale = Vector3.one;

            item.transform.localPosition = positions[i].transform.localPosition;
            item.GetComponent<EmojiMixItem>().SetEmojiData(null, positions[i].transform.localPosition);
            items.Add(item.GetComponent<EmojiMixItem>());

            selected[i] = false;
        }
    }

    private void OnMixInfo()
    {
        PopupManager.it.Show(typeof(PopupCombineInfo), null, null, PopupType.BasicPopup);
    }


    public void SetData(int pos, EmojiItem data)
    {
        // Indices past the created slots are ignored.
        if (pos >= items.Count)
        {
            return;
        }

        items[pos].SetEmojiData(data, positions[pos].transform.localPosition);
    }
}
