/*
 * Lets the player pick one of five interface languages and then reloads the map scene. Selecting a
 * toggle calls ShowConfirmChangeLanguage, which asks for confirmation. On yes, it switches locales
 * directly when ChangeUserLocaleTo succeeds. Otherwise it downloads the locale file through
 * DownloadLanguage and DownloadLocale and then saves the code in PlayerPrefs. Both paths pass the
 * language to the SDK through SetLineLanguage, clear popups, rebuild the emoji list and load
 * TreeMap or EventTreeMap. On no, the tapped toggle is turned off and the previous one is turned
 * back on.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using LineSDK;
using AldeLia;

[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupLanguage")]
public class PopupLanguage : BasePopup
{
    /// <summary>
    /// PlayerPrefs key for the chosen language code. It is written after a download, and by
    /// SetLineLanguage when it is empty.
    /// </summary>
    public static string USER_LANG = "SEL_LANG";
    public const string KOREAN = "ko";
    public const string JAPANESE = "ja";
    public const string THAI = "th";
    public const string CHINESE_T = "zh-Hant";
    public const string ENGLISH = "en";

    [SerializeField] private Button btnClose = null;
    [SerializeField] private CommonToggle btnJa = null;
    [SerializeField] private CommonToggle btnEn = null;
    [SerializeField] private CommonToggle btnZhTrad = null;
    [SerializeField] private CommonToggle btnTh = null;
    [SerializeField] private CommonToggle btnKo = null;

    [SerializeField] private Text txtTitle = null;

    private CommonToggle currentToggle = null;

    /// <summary>
    /// PlayerPrefs.GetString returns an empty string when nothing has been saved under USER_LANG.
    /// </summary>
    public static string GetUserLanguage()
    {
        return PlayerPrefs.GetString(USER_LANG);
    }

    protected override void Initialize()
    {
        base.Initialize();
        Localize();

        //INIT
        switch (GetUserLanguage())
        {
            case KOREAN: currentToggle = btnKo; break;
            case JAPANESE: currentToggle = btnJa; break;
            case THAI: currentToggle = btnTh; break;
            case CHINESE_T: currentToggle = btnZhTrad; break;
            // Any unlisted code, including an empty one, selects the English toggle.
            default: currentToggle = btnEn; break;
        }
        currentToggle.On(true);

        //CHANGELANG EVT
        btnClose.onClick.AddListener(OnSelectClose);
        btnKo.Init(OnSelectKo);
        btnJa.Init(OnSelectJa);
        btnTh.Init(OnSelectTh);
        btnZhTrad.Init(OnSelectZhTrad);
        btnEn.Init(OnSelectEn);
    }

    private void Localize()
    {
        txtTitle.text = ELocale.DESC_OPTION_LANGUAGE.msg();
    }

    /// <summary>
    /// Used when the locale cannot be switched without a download. The code is saved to PlayerPrefs
    /// only after DownloadLocale returns, and the scene reload follows.
    /// </summary>
    private IEnumerator DownloadLanguage(string inLanguage)
    {
        SYTARADebug.Log("[LANG] No Language Pack..Downloading language file : " + inLanguage);
        PopupManager.it.SetLoadingVisible(true);
        SYTARADebug.Log("[LANG] Download file name : " + Statics.Instance.locale.GetUrlForUserSelection(inLanguage));
        yield return StartCoroutine(DownloadLocale(Statics.Instance.locale.GetUrlForUserSelection(inLanguage)));
        PopupManager.it.SetLoadingVisible(false);
        PopupManager.it.RemoveAll();    
        PlayerPrefs.SetString(USER_LANG, inLanguage);
        SetLineLanguage();
        EmojiManager.it.CreateEmojiList(true);
        LoadLevel();
    }

    /// <summary>
    /// Fetches the locale text from url and passes it to SetLocale together with that url. A
    /// network error is only logged, and the loading indicator is hidden on every way out.
    /// </summary>
    private IEnumerator DownloadLocale(string url)
    {
        PopupManager.it.SetLoadingVisible(true);
        WWW www = new WWW(url);
        yield return www;

        if (www.error == null)
        {
            if (Statics.Instance == null || Statics.Instance.locale == null)
            {
                SYTARADebug.Log("[ locale==null ]");
                PopupManager.it.SetLoadingVisible(false);
                yield break;
            }
            Statics.Instance.locale.SetLocale(url, www.text);
        }
        else
        {
            SYTARADebug.Log("[ Co_DownloadLocale ] " + www.error);
        }

        // Waits one frame after applying the locale, then hides the loading indicator.
        yield return null;
        PopupManager.it.SetLoadingVisible(false);
    }

    private void ShowConfirmChangeLanguage(string inCode)
    {
        string msg = null;
        CommonToggle tb = null;
        switch (inCode)
        {
            case KOREAN: msg = ELocale.DESC_CONFIRM_LANGUAGE_KO.msg(); tb = btnKo; break;
            case ENGLISH: msg = ELocale.DESC_CONFIRM_LANGUAGE_EN.msg(); tb = btnEn; break;
            case JAPANESE: msg = ELocale.DESC_CONFIRM_LANGUAGE_JA.msg(); tb = btnJa; break;
            case CHINESE_T: msg = ELocale.DESC_CONFIRM_LANGUAGE_ZH_TRAD.msg(); tb = btnZhTrad; break;
            case THAI: msg = ELocale.DESC_CONFIRM_LANGUAGE_TH.msg(); tb = btnTh; break;
        }
        
        // Only the five known codes produce a message. Any other code returns without showing a
        // dialog.
        if (msg == null) { return; }

        PopupManager.it.Confirm(ELocale.DESC_CONFIRM_LANGUAGE.msg(msg), (Hashtable) => {
            PopupManager.it.SetLoadingVisible(true);

            // True means the locale switched without a download. False falls back to
            // DownloadLanguage.
            if (Statics.Instance.locale.ChangeUserLocaleTo(inCode))
            {
                SetLineLanguage();
                PopupManager.it.SetLoadingVisible(false);
                PopupManager.it.RemoveAll();
                EmojiManager.it.CreateEmojiList(true);
                LoadLevel();
            }
            else
            {
                StartCoroutine(DownloadLanguage(inCode));
            }
        }, (Hashtable) => {
            // Cancel turns off the toggle just tapped and restores the one set in Initialize.
            tb.Off();
            if (currentToggle != null)
            {
                currentToggle.On(true);
            }
        }, PopupType.SystemPopup);
    }

    /// <summary>
    /// When no choice is saved, takes the SNS core locale and stores it. It then maps the code to a
    /// SystemLanguage for TridentSDKManager, with any unknown code mapping to English.
    /// </summary>
    public static void SetLineLanguage()
    {
        SystemLanguage lang;
        string code = null;
        if (GetUserLanguage().IsNullOrEmpty())
        {
            SYTARADebug.Log("[SetLineLanguage] User Language is null / Setting Line Language : " + Sns.Instance.coreInfo.localeLanguage);
            code = Sns.Instance.coreInfo.localeLanguage;
            PlayerPrefs.SetString(USER_LANG, code);
        }
        else
        {
            SYTARADebug.Log("[SetLineLanguage] Set with User Language : " + GetUserLanguage());
            code = GetUserLanguage();
        }

        switch (code)
        {
            case KOREAN: lang = SystemLanguage.Korean; break;
            case JAPANESE: lang = SystemLanguage.Japanese; break;
            case THAI: lang = SystemLanguage.Thai; break;
            case CHINESE_T: lang = SystemLanguage.ChineseTraditional; break;
            default: lang = SystemLanguage.English; break;
        }

        TridentSDKManager.Instance.SetLanguage(lang);
    }

    /// <summary>
    /// Each handler reacts only when a toggle turns on, so turning one off never opens the
    /// confirmation.
    /// </summary>
    private void OnSelectKo(bool value)
    {
        if (value)
        {
            ShowConfirmChangeLanguage(KOREAN);
        }
    }

    private void OnSelectJa(bool value)
    {
        if (value)
        {
            ShowConfirmChangeLanguage(JAPANESE);
        }
    }

    private void OnSelectTh(bool value)
    {
        if (value)
        {
            ShowConfirmChangeLanguage(THAI);
        }
    }

    private void OnSelectZhTrad(bool value)
    {
        if (value)
        {
            ShowConfirmChangeLanguage(CHINESE_T);
        }
    }

    private void OnSelectEn(bool value)
    {
        if (value)
        {
            ShowConfirmChangeLanguage(ENGLISH);
        }
    }

    private void OnSelectClose()
    {
        Exit();
    }

    private void LoadLevel()
    {
        // Resets firstClear, then loads EventTreeMap when GameState.isEventStage is set and
        // TreeMap otherwise.
        GameState.firstClear = false;

        if (GameState.isEventStage)
        {
            Application.LoadLevel("EventTreeMap");
        }
        else
        {
            Application.LoadLevel("TreeMap");
        }
    }
}
