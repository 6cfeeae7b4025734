/*
 * Builds a vertical list of combination-rate rows each time the popup opens, one row per gacha
 * reward entry whose product_id lies in 201 to 401. Rows are clones of a template object, placed
 * in a fresh container under page and filled by EmojiMixInfoItem.init. The scroll container and
 * page are then sized to the summed row height.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupCombineInfo")]
public class PopupCombineInfo : BasePopup
{
    [SerializeField] private Button btnExit;                    // 나가기.

    [SerializeField] private GameObject ScrollSnap;
    [SerializeField] private GameObject mixContainer;
    [SerializeField] private GameObject page;
    [SerializeField] private GameObject itemObject;

	[SerializeField] private Text titleText;
	[SerializeField] private Text descText;

	protected override void Initialize()
	{
		btnExit.onClick.AddListener(() => OnQuit());					// 나가기.

        Localize();
	}

	private void Localize ()
	{
		titleText.text = ELocale.TTL_COMBINE_RATE.ToString ().Locale ();
		descText.text = ELocale.DESC_COMBINE_INFO.ToString ().Locale ();
	}

	protected override void PrevOpen ()
	{
		base.PrevOpen ();

        CreateList(); // 리스트 생성
    }

    private void CreateList()
    {
        Vector2 itemSize = itemObject.GetComponent<RectTransform>().sizeDelta;
        float containerHeight = 0f;

        GameObject itemsContainer = new GameObject();
        itemsContainer.name = "items";
        itemsContainer.transform.SetParent(page.transform);
        itemsContainer.transform.localPosition = Vector2.zero;
        itemsContainer.transform.localScale = Vector3.one;

        int index = 0;

        List<int> keys = new List<int>(Statics.Instance.gacha_reward.Keys);
        for (int i = 0; i < keys.Count; i++)
        {
            ServerStatic.GachaReward mixInfo = Statics.Instance.gacha_reward[keys[i]];
            if (mixInfo != null) //조합식 정보 있으면~
            {
                // Bounds are inclusive; entries with a null value or a product_id outside this
                // range get no row and use no index.
                if (mixInfo.product_id >= 201 && mixInfo.product_id <= 401)
                {
                    GameObject item = Object.Instantiate(itemObject);
                    item.name = "item_" + index;
                    item.SetActive(true);
                    item.transform.SetParent(itemsContainer.transform);
                    item.transform.localScale = Vector3.one;
                    // Rows stack downward from the container origin by the template's height: with
                    // height 100 the first three rows sit at y 0, -100 and -200, and
                    // containerHeight, which sums each clone's own height, ends at 300.
                    item.transform.localPosition = new Vector2(0, -(index * itemSize.y));

                    item.GetComponent<EmojiMixInfoItem>().init(mixInfo);

                    containerHeight += item.GetComponent<RectTransform>().sizeDelta.y;

                    index++;
                }
            }
        }

        // Width is fixed at 450 for both objects while height follows the rows, so a filter that
        // matches nothing gives height 0.
        mixContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(450, containerHeight);
        page.GetComponent<RectTransform>().sizeDelta = new Vector2(450, containerHeight);
        page.transform.localPosition = Vector2.zero;
    }

    public void OnQuit()
	{
		Exit (true);
	}
}
