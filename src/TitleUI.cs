/*
 * Controls the title screen: the splash, a status line, a brand image chosen by language, and the
 * login, guest and start buttons. Init must come first, because it stores the GameApp that every
 * login action forwards to. The LINE login button is picked lazily, by ChangeButtonToCoreInfo or
 * by the first ShowLoginBtns, and click listeners are attached when that choice is made.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TitleUI : UIBehaviour
{
    [SerializeField] private Text txtStatus;
    [SerializeField] private GameObject splash;

    //언어 타이틀 이미지.
    [SerializeField] private GameObject imgBI_en;
    [SerializeField] private GameObject imgBI_jp;

    //LCBC 위험 오브젝트 모음.
    [SerializeField] private Text txtIOSGuest1;
    [SerializeField] private Text txtIOSGuest2;
    [SerializeField] private Text[] txtLineLogins;
    [SerializeField] private Button btnIOSGuest1;
    [SerializeField] private Button btnIOSGuest2;
    [SerializeField] private Button btnAOSLineLogin;
    [SerializeField] private Button btnIOSLineLogin1;
    [SerializeField] private Button btnIOSLineLogin2;
    
    [SerializeField] private Button btnStart;

    private const int TOTAL_COUNT = 10;

    private GameApp _gameApp;

    private Button currentGuestButton;
    private Button currentLineLoginButton;

    public void Init(GameApp gameApp)
    {
        _gameApp = gameApp;
        SetVisibleSplash(true);

        btnStart.onClick.AddListener(OnStartGame);
    }

    public void Localize()
    {
        txtIOSGuest1.text = ELocale.BTN_GUEST_LOGIN.ToString().Locale();
        txtIOSGuest2.text = ELocale.BTN_PLAY.ToString().Locale();
        foreach(var txt in txtLineLogins)
        {
            txt.text = ELocale.BTN_LINE_LOGIN.ToString().Locale();
        }
    }

    public void ChangeButtonToCoreInfo()
    {
        // Both images are hidden first so that ChangeBI leaves exactly one of them visible.
        imgBI_en.gameObject.SetActive(false);
        imgBI_jp.gameObject.SetActive(false);

        ChangeBI();
        ChangeLineButton();
        
        // Listeners are added on each call to this method, not replaced.
        currentLineLoginButton.onClick.AddListener(LoginSns);
        if (currentGuestButton != null)
            currentGuestButton.onClick.AddListener(ShowGuestLoginWarning);
    }

    private void ChangeBI()
    {
        // With no saved language the English image is shown; "ja" shows the Japanese image, and
        // any other code falls back to English.
        if (PopupLanguage.GetUserLanguage().IsNullOrEmpty())
        {
            imgBI_en.gameObject.SetActive(true);
            return;
        }

        switch (PopupLanguage.GetUserLanguage())
        {
            case "ja":
                imgBI_jp.gameObject.SetActive(true);
                break;
            default:
                imgBI_en.gameObject.SetActive(true);
                break;
        }
    }

    private void ChangeLineButton()
    {
        // With no core info, or a country of JP, TW, TH or ID, the target-country branch runs;
        // other countries use the default branch. Both branches pick btnAOSLineLogin.
        var coreInfo = Sns.Instance.coreInfo;
        if (coreInfo == null)
        {
            SetTargetCountryButton();
            return;
        }
        switch (coreInfo.country)
        {
            case "JP":
            case "TW":
            case "TH":
            case "ID":
                SetTargetCountryButton();
                break;

            default:
                SetDefaultButton();
                break;
        }
    }

    private void SetTargetCountryButton()
    {
        currentLineLoginButton = btnAOSLineLogin;
    }

    private void SetDefaultButton()
    {
        currentLineLoginButton = btnAOSLineLogin;
    }

    public void ShowLineLogin(bool visible)
    {
        currentLineLoginButton.gameObject.SetActive(visible);
    }

    public void ShowLoginBtns(bool visible)
    {
        // The login button is resolved on first use, so this can be called before
        // ChangeButtonToCoreInfo.
        if (currentLineLoginButton == null)
            ChangeButtonToCoreInfo();

        currentLineLoginButton.gameObject.SetActive(visible);

        // Showing the buttons also hides the loading overlay so that they can be pressed.
        if (visible == true) PopupManager.it.SetLoadingVisible(false);

        if (currentGuestButton != null)
            currentGuestButton.gameObject.SetActive(visible);
    }

    public void SetStatus(string status)
    {
        txtStatus.text = status;
    }

    public void SetLoadingInfo(int currentStep)
    {
        // For example, step 3 shows "Loading (3/10)"; TOTAL_COUNT fixes the denominator.
        txtStatus.text = string.Format("Loading ({0}/{1})", currentStep, TOTAL_COUNT);
    }

    public void SetVisibleSplash(bool visible)
    {
        splash.gameObject.SetActive(visible);
    }

    private void OnStartGame()
    {
        // The button is hidden before login so that a second tap cannot reach it.
        btnStart.gameObject.SetActive(false);
        LoginSns();
    }

    public void ShowStartGameButton()
    {
        // The login buttons are hidden, leaving the start button as the only way in.
        ShowLoginBtns(false);
        btnStart.gameObject.SetActive(true);
    }

    private void LoginSns()
    {
        _gameApp.LoginSns();
    }

    /// <summary>
    /// Warns before a guest login. The wide confirm popup offers LINE login, which calls
    /// GameApp.LoginSns, or guest login, which calls GameApp.LoginGuest.
    /// </summary>
    private void ShowGuestLoginWarning()
    {
        PopupManager.it.ConfirmWideButton(
            ELocale.TTL_WARNING.ToString().Locale(),
            ELocale.DESC_GUEST_LOGIN.ToString().Locale(),
            ELocale.TITLE_UI_LINE_LOGIN.ToString().Locale(),
            (hash) => {
                _gameApp.LoginSns();
            }, 
            ELocale.TITLE_UI_GUEST_LOGIN.ToString().Locale(),
            (hash) => {
                _gameApp.LoginGuest();
            }, true, PopupType.SystemPopup);
    }
}
