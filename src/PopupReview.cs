/*
 * Popup asking the player to leave a store review. OK closes it and opens the market URL passed at
 * open, while the cancel and exit buttons only close it.
 */
using UnityEngine;
using UnityEngine.UI;

[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupReview")]
public class PopupReview : BasePopup
{
    [SerializeField] private Button btnOk;
    [SerializeField] private Button btnCancel;
    [SerializeField] private Button btnExit;
    [SerializeField] private Text txtTitle;
    [SerializeField] private Text txtDesc;
    [SerializeField] private Text txtBalloon;
    [SerializeField] private Text txtBtnOk;
    [SerializeField] private Text txtBtnCancel;
    /// <summary>
    /// Empty until the "marketUrl" parameter is given, and it keeps its last value on later opens
    /// that omit the parameter.
    /// </summary>
    string marketUrl = string.Empty;

    #region core
    protected override void Initialize()
    {
        btnOk.onClick.AddListener(OnOk);
        btnCancel.onClick.AddListener(OnClose);
        btnExit.onClick.AddListener(OnClose);

        Localize();
    }

    protected override void PrevOpen()
    {
        base.PrevOpen();

        if (_param.ContainsKey("marketUrl"))
            marketUrl = (string)_param["marketUrl"];
    }

    private void Localize()
    {
        txtTitle.text = ELocale.TTL_NOTICE.ToString().Locale();
        txtDesc.text = ELocale.DESC_REVIEW_L.ToString().Locale();
        txtBalloon.text = ELocale.DESC_REVIEW_S.ToString().Locale();
        txtBtnOk.text = ELocale.BTN_REVIEW_OK.ToString().Locale();
        txtBtnCancel.text = ELocale.BTN_REVIEW_CANCEL.ToString().Locale();
    }

    void OnOk()
    {
        // The popup closes first, and the URL then opens only when it is non-null and non-empty.
        Exit(true);

        if (marketUrl != null && marketUrl != string.Empty)
        {
            Application.OpenURL(marketUrl);
        }
    }

    public void OnClose()
    {
        Exit(true);
    }
    #endregion
}
