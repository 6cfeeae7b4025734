/*
 * Lists MAX_MATERIAL_COUNT material entries on a scrolling page each time the popup opens.
 * CreateList clones the template itemObject under a new "items" object and stacks the clones
 * downward by the template's height. It initializes each clone with its index and sizes the
 * container and page to the summed height.
 */
using UnityEngine;
using UnityEngine.UI;

[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupMaterialInfo")]
public class PopupMaterialInfo : BasePopup
{
    public static int MAX_MATERIAL_COUNT = 10;
    [SerializeField] private Button btnExit = null;
    [SerializeField] private GameObject ScrollSnap = null;
    [SerializeField] private GameObject materialContainer = null;
    [SerializeField] private GameObject page = null;
    [SerializeField] private GameObject itemObject = null;
    [SerializeField] private Text titleText = null;

    protected override void Initialize()
    {
        btnExit.onClick.AddListener(OnQuit);
        Localize();
    }

    private void Localize()
    {
        titleText.text = ELocale.TTL_MATERIAL_COLLECT.msg();
    }

    protected override void PrevOpen()
    {
        base.PrevOpen();
        CreateList();
    }

    private void CreateList()
    {
        // Only the template's height is used, as the vertical step between entries.
        Vector2 startPos = itemObject.GetComponent<RectTransform>().sizeDelta;
        float itemTotalHeight = 0;

        // A new holder object is created under page on each call.
        GameObject items = new GameObject();
        items.name = "items";
        items.transform.SetParent(page.transform);
        items.transform.localPosition = Vector2.zero;
        items.transform.localScale = Vector3.one;

        for (int i=0; i<MAX_MATERIAL_COUNT; i++)
        {
            GameObject itemObj = Instantiate(itemObject);
            itemObj.name = "item_" + i;
            itemObj.SetActive(true);
            itemObj.transform.SetParent(items.transform);
            itemObj.transform.localScale = Vector3.one;
            // Entry i sits i template heights below the top. With a 100-unit template, item_3 is
            // at y = -300.
            itemObj.transform.localPosition = new Vector2(0, -(i * startPos.y));
            itemObj.GetComponent<EmojiMaterialItem>().init(i);
            itemTotalHeight += itemObj.GetComponent<RectTransform>().sizeDelta.y;
        }

        // The width is fixed at 450 and the height is the sum of the clone heights, so 10 entries
        // of 100 give 1000.
        materialContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(450, itemTotalHeight);
        page.GetComponent<RectTransform>().sizeDelta = new Vector2(450, itemTotalHeight);
        page.transform.localPosition = Vector2.zero;
    }

    public void OnQuit()
    {
        Exit();
    }
}
