/*
 * Shows a tutorial popup that describes one in-game item. PrevOpen takes the item and the game
 * controller from the parameters and returns early if there is no item. Otherwise it localizes the
 * name and description and shows the icon that matches the item's subtype. The Use button closes
 * the popup when an item is set. Pressing Escape while this popup is in front opens the pause
 * popup and disables this component until that popup's callback enables it again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupTutorialGameSelectItem")]
public class PopupTutorialGameSelectItem : BasePopup
{
    [SerializeField] private Text txtUse;
    [SerializeField] private Text txtItemName;
    [SerializeField] private Text txtItemDescription;
    [SerializeField] private Button btnUse;
    [SerializeField] private GameObject itemChange;
    [SerializeField] private GameObject itemShuffle;
    [SerializeField] private GameObject itemPangHammer;
    [SerializeField] private GameObject itemGoldHammer;

    /// <summary>
    /// Set from the controller parameter; only OnExit uses it, resuming the game when it is not
    /// null.
    /// </summary>
    GameController controller;
    ServerStatic.ItemPackage currentItem;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The back key is ignored when it is turned off for this popup, when the manager skips
            // it, or while loading.
            if (!enableBackKey || PopupManager.it.isSkipBackKey || PopupManager.it.IsLoading())
            {
                return;
            }

            // Only the topmost popup reacts, so a key press does not also act on popups
            // underneath.
            if (PopupManager.it.frontPopUp != this)
            {
                return;
            }

            PopupManager.it.Show(typeof(PopupPause), (hash) =>
            {
                this.enabled = true;
            }, SYTARACommon.Hash("controller", GameController.Instance), PopupType.BasicPopup);

            // A disabled component gets no Update calls, so repeated presses cannot open more
            // pause popups; the callback given to Show sets enabled back to true.
            this.enabled = false;
        }
    }

    protected override void Initialize()
    {
        btnUse.onClick.AddListener(OnUse);
    }

    void OnUse() {
        // Without an item PrevOpen skipped setup, so Use does nothing.
        if (currentItem == null)
            return;
        OnUseItem();
    }

    void OnUseItem()
    {
        Exit(true); 
    }

    void OnExit()
    {
        if (controller != null)
            controller.ResumeGame(); 
        Exit(true);
    }

    void Localize() {
        txtUse.text = ELocale.BTN_USE_PASSIVE.ToString().Locale();

        // Subtypes outside these four cases leave the name and description texts unchanged.
        switch (currentItem.GetItemSubType())
        {
            case (int)ItemConstantID.CHANGE:
                txtItemName.text = ELocale.NAME_CHANGE.ToString().Locale();
                txtItemDescription.text = ELocale.DESC_ITEM_CHANGE.ToString().Locale();
                break;
            case (int)ItemConstantID.MISSILE:
                txtItemName.text = ELocale.NAME_MISSILE.ToString().Locale();
                txtItemDescription.text = ELocale.DESC_ITEM_MISSILE.ToString().Locale();
                break;
            case (int)ItemConstantID.PANG_HAMMER:
                txtItemName.text = ELocale.NAME_PANG_HAMMER.ToString().Locale();
                txtItemDescription.text = ELocale.DESC_ITEM_PANG_HAMMER.ToString().Locale();
                break;
            case (int)ItemConstantID.GOLD_PANG_HAMMER:
                txtItemName.text = ELocale.NAME_GOLD_PANG_HAMMER.ToString().Locale();
                txtItemDescription.text = ELocale.DESC_ITEM_GOLD_PANG_HAMMER.ToString().Locale();
                break;
        }
    }

    protected override void PrevOpen()
    {
        base.PrevOpen();

        currentItem = (ServerStatic.ItemPackage)_param["item"];
        controller = (GameController)_param["controller"];
        if (currentItem == null)
            return;
        Localize();
        // Every icon is hidden first so only the one for this subtype stays visible; other
        // subtypes show none.
        HideAllItem();
        switch (currentItem.GetItemSubType())
        {
            case (int)ItemConstantID.CHANGE:
                itemChange.gameObject.SetActive(true);
                break;
            case (int)ItemConstantID.MISSILE:
                // The MISSILE subtype uses the icon object held in itemShuffle.
                itemShuffle.gameObject.SetActive(true);
                break;
            case (int)ItemConstantID.PANG_HAMMER:
                itemPangHammer.gameObject.SetActive(true);
                break;
            case (int)ItemConstantID.GOLD_PANG_HAMMER:
                itemGoldHammer.gameObject.SetActive(true);
                break;
        }
        btnUse.gameObject.SetActive(true); // 테스트 용으로 항상 버튼 키기
    }

    void HideAllItem() {
        itemChange.gameObject.SetActive(false);
        itemShuffle.gameObject.SetActive(false);
        itemPangHammer.gameObject.SetActive(false);
        itemGoldHammer.gameObject.SetActive(false);
    }
}
