/*
 * Popup listing purchase information through a list controller set in the Inspector. It localizes
 * its title and closes when the exit button is tapped.
 */
using UnityEngine;
using UnityEngine.UI;

[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupPurchaseInfo")]
public class PopupPurchaseInfo : BasePopup {
    [SerializeField] Button btnExit;
    [SerializeField] Text txtTitle;
    public PurchaseInfoListController listController;

    protected override void Initialize() {
        Localize();
        btnExit.onClick.AddListener(OnQuit);
    }

    private void Localize() {
        txtTitle.text   = ELocale.TTL_RESOURCES.ToString().Locale();
    }

    public void OnQuit() {
        Exit();
    }
}
