
/// <summary>
/// Shows a web page inside a popup with an optional title. PrevOpen loads the url parameter into
/// the child UniWebView and hides the title text when no title is given. Closing hides the web view
/// and exits, and destroying the popup destroys the web view component.
/// </summary>
[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupWebView")]
public class PopupWebView : BasePopup 
{
	public UnityEngine.UI.Button btnClose;
	public UnityEngine.UI.Text txtTitle;
    private UniWebView _webView;

	protected override void PrevOpen()
    {
		base.PrevOpen();
		AldeLia.SYTARADebug.LogWarning("[WebView] preopen");
        btnClose.onClick.AddListener(OnClose);
		AldeLia.SYTARADebug.LogWarning((string)_param["url"]);
        if (_param.ContainsKey("url"))
        {
            ShowWebPageWith((string)_param["url"]);
        }
        if (_param.ContainsKey("title"))
        {
			txtTitle.text = (string)_param["title"];
        }
        else
        {
			txtTitle.gameObject.SetActive(false);
        }
	}

    private void ShowWebPageWith(string inUrl)
    {
        if (string.IsNullOrEmpty(inUrl))
        {
            AldeLia.SYTARADebug.LogWarning("[WebView] Invalid URL");
            return;
        }

        _webView = transform.GetComponentInChildren<UniWebView>();

        var h_inset = 0;
        // The top inset is one fourteenth of the screen height, e.g. 1400 pixels gives 100, which
        // leaves room for the header.
        var top_inset = (int)(UniWebViewHelper.screenHeight / 14.0f);
        
        _webView.insets = new UniWebViewEdgeInsets(top_inset, h_inset, 0, h_inset);

        // Spaces are replaced with %20 before loading; every other character is passed through
        // unchanged.
        _webView.Load(inUrl.Replace(" ", "%20"));
    }

	private void OnDestroy()
	{
		if (_webView != null)
		{
			UnityEngine.MonoBehaviour.Destroy(_webView);
		}
	}

	private void OnClose() {
        if (_webView != null)
            _webView.Hide(false, UniWebViewTransitionEdge.None, 0.4f, null);
        Exit(true); 
	}
}
