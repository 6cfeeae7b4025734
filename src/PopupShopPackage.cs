/*
 * Popup that lists the payment packages passed in the "payments" parameter as a vertical column of
 * cards. PrevOpen replaces the list, then Init adds a ScrollSnapRect to the scroll object and
 * builds the cards. CreateShopItems rebuilds an "items" container under the page, clones the item
 * template for each non-null payment, and then initializes the snap.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ServerStatic;

[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupShopPackage")]
public class PopupShopPackage : BasePopup
{
	[SerializeField] private Button btnExit;
	[SerializeField] private GameObject ScrollSnap;
	[SerializeField] private GameObject page;
	[SerializeField] private GameObject itemObject;
	[SerializeField] private Text titleText;
	[SerializeField] private Text descText;

	private ScrollSnapRect snap;
    private List<Payment> payments = new List<Payment>();

    protected override void Initialize()
    {
        btnExit.onClick.AddListener(OnQuit);
        this.Localize ();
    } // Initialize

    void Init()
    {
        // snap must be assigned before CreateShopItems, which calls snap.Init at its end.
        ScrollSnap.AddComponent<ScrollSnapRect>();
        snap = ScrollSnap.GetComponent<ScrollSnapRect>();
       
        CreateShopItems();
    } // Init


    public void CreateShopItems()
    {
		Vector2 pageSize = this.page.GetComponent<RectTransform>().sizeDelta;
		Vector2 itemSize = this.itemObject.GetComponent<RectTransform>().sizeDelta;

        // Any earlier container is destroyed so that rebuilding does not stack a second set of
        // cards.
        Transform line = this.page.transform.FindChild("items");

        if ( line != null )
        {
            GameObject.Destroy ( line.gameObject );
        }

        GameObject items = new GameObject ();

		items.name = "items";
		items.transform.SetParent( this.page.transform );
        items.transform.localPosition = Vector2.zero;
        items.transform.localScale = Vector3.one;

		// With a page 600 high and items 100 high, the first card sits at y=250 and each later one
		// 105 lower (145, 40, and so on). A null entry still uses up its index, which leaves a
		// gap.
		int itemPosY = (int)(pageSize.y / 2) - (int)(itemSize.y / 2);
		int seed = (int)itemSize.y + 5; 

        for (int i = 0; i < payments.Count; ++i)
        {
            var item = payments[ i ];
            if (item != null)
            {
                GameObject card = GameObject.Instantiate(itemObject) as GameObject;
                card.name = "item_" + i;
                card.SetActive(true);
                card.transform.SetParent(items.transform);
                card.transform.localScale = Vector3.one;
                card.transform.localPosition = new Vector2(0, itemPosY - (i* seed));
                card.GetComponent<PackageButton>().Init(this, item);
            }
        }
        
        snap.Init(false);
    }

    protected override void PrevOpen()
    {
        base.PrevOpen();
        payments.Clear();

		// Without the key the list stays empty after Clear, so no cards are built.
		if ( _param.ContainsKey( "payments" ) )
			this.payments = (List<Payment>)_param[ "payments" ];        

        Init();
    }

    void Localize ()
    {
        this.titleText.text = ELocale.TTL_SPECIAL_SHOP.ToString().Locale();
    }

    public void OnQuit()
    {
        Exit();
    }
	
}
