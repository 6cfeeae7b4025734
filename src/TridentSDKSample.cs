/*
 * Drives an immediate-mode Unity test screen for the Trident SDK. Start builds a
 * TridentConfiguration and the combo boxes from it, and every OnGUI call redraws the menu chosen
 * by menuId. Its buttons call SDK, auth, notice, billing, Litmus and network methods, and their
 * asynchronous callbacks write results into a scrolling text log through LogDebug. One
 * dialogWindowId field switches OnGUI into modal mode: while it is not None, only the matching
 * dialog is drawn, and each dialog resets it to None when the user confirms or cancels. The auth
 * handlers registered at Init keep the SDK's continuation delegates in fields until a dialog
 * button passes back the user's choice.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Trident;

/// <summary>
/// Sample to use the Trident SDK.
/// </summary>
public class TridentSDKSample : MonoBehaviour
{
    /// <summary>
    /// The Trident Unity Sample version.
    /// </summary>
    public const string VERSION = "2.0";

    /// <summary>
    /// Selects which buttons OnGUI draws below the console. Main lists one button for each of the
    /// other eight values, and every non-Main value also gets a Back button that returns to Main.
    /// </summary>
    private enum MenuID
    {
        Main,
        Config,
        SDK,
        Auth,
        Litmus,
        Notice,
        Billing,
        Network,
        Help
    }

    /// <summary>
    /// Single configuration object shared by the whole sample. Start fills it, the Config menu
    /// reads and writes it on every GUI call, and the SDK menu's Init button passes it to
    /// initialize.
    /// </summary>
    private TridentConfiguration config = new TridentConfiguration("YOUR_APP_ID"); // Application ID

    /// <summary>
    /// Starts at Main and changes only through button presses in OnGUI.
    /// </summary>
    private MenuID menuId = MenuID.Main;

    /// <summary>
    /// Parallel to LanguageValues: Enum.GetNames and Enum.GetValues return entries in the same
    /// order, so index i in one names value i in the other. The language combo box setup in Start
    /// relies on that.
    /// </summary>
    private static string[] LanguageNames = System.Enum.GetNames(typeof(TridentLanguage));
    /// <summary>
    /// Searched with Array.IndexOf in Start to find the combo entry for the configured language, so
    /// that lookup goes by value rather than by position.
    /// </summary>
    private static System.Array LanguageValues = System.Enum.GetValues(typeof(TridentLanguage));

    /// <summary>
    /// List style shared by the notice board category, network method and network cache control
    /// combo boxes. The phase, debug level, language and cache policy combos each build an
    /// identical local style instead.
    /// </summary>
    private GUIStyle comboBoxListStyle;

    /// <summary>
    /// Combo boxes are created once in Start with fixed rectangles and drawn through Show inside
    /// OnGUI or a dialog. Their positions do not follow the x/y layout cursor.
    /// </summary>
    private ComboBox phaseComboBox;
    private ComboBox debugLevelComboBox;
    private ComboBox cachePolicyComboBox;
    /// <summary>
    /// Labels for every CacheLoadControl value. Start builds the list, and both cachePolicyComboBox
    /// and networkRequestCacheControlComboBox use it as their item list.
    /// </summary>
    private GUIContent[] cachePolicyList;
    private ComboBox languageComboBox;

    /// <summary>
    /// Language code typed on the Notice menu. It is sent to the service only when Set Notice
    /// Language is pressed, not on each edit.
    /// </summary>
    private string noticeLanguage = "en";
    private ComboBox noticeBoardCategoryComboBox;
    /// <summary>
    /// Holds the last notice ID that parsed as a long. The text field always redisplays this value,
    /// so input that fails to parse is dropped on the next GUI call.
    /// </summary>
    private long noticeId = 0L;

    private ComboBox networkRequestMethodComboBox;
    /// <summary>
    /// Cache policy for the Network menu's request. Start uses its integer value as an index into
    /// cachePolicyList to pick the combo's first label. After that, the Network menu overwrites it
    /// on every call from the combo's selected index.
    /// </summary>
    private CacheLoadControl networkRequestCacheControl = CacheLoadControl.UseProtocol;
    private ComboBox networkRequestCacheControlComboBox;

    /// <summary>
    /// Banner slot passed to getBanners; it can be edited on the Notice menu.
    /// </summary>
    private string bannerViewId = "aos2"; // Slot ID

    /// <summary>
    /// Comma-separated product identifiers for Get Product Info. Whitespace around each entry is
    /// trimmed before the request.
    /// </summary>
    private string productIds = "a_sdktest_r_0001"; // Product Identifier

    /// <summary>
    /// Default target of the Network menu's Send button. Whatever is typed in the URL field
    /// replaces it.
    /// </summary>
    private string networkRequestUrl = "https://www.google.co.jp"; 
    /// <summary>
    /// Parsed at send time as 'key: value' pairs separated by ';'.
    /// </summary>
    private string networkRequestHeaders = string.Empty;
    /// <summary>
    /// When this is empty, setBody is not called at all.
    /// </summary>
    private string networkRequestBody = string.Empty;
    /// <summary>
    /// Only the starting value: the Network menu overwrites it on each call from the method combo
    /// box.
    /// </summary>
    private NetworkRequest.Method networkRequestMethod = NetworkRequest.Method.GET;

    /// <summary>
    /// Console text shown in the scroll view. LogDebug appends to it and ClearLog empties it, so it
    /// keeps growing until cleared.
    /// </summary>
    private string traceLog = string.Empty;

    /// <summary>
    /// Scroll offset of the console. LogDebug pushes y to infinity to follow new output, and
    /// ClearLog puts it back at the top.
    /// </summary>
    private Vector2 scrollPosition;

    /// <summary>
    /// Layout constants: 300 is the button width, 50 the main row step, 40 and 30 the smaller
    /// dialog row steps, and 10 the offset added to every control's y.
    /// </summary>
    private const int width = 300;
    private const int height = 50;
    private const int subHeight = 40;
    private const int minHeight = 30;
    private const int padding = 10;
    /// <summary>
    /// Dialog size is 420 by 500 pixels; the two auth dialogs use half that height. The Network
    /// menu also reuses w as its starting y.
    /// </summary>
    private const int w = 420;
    private const int h = 500;

    /// <summary>
    /// Layout cursor shared by OnGUI and the dialog windows. Every drawing pass resets it before
    /// placing controls, so its value between calls carries no meaning.
    /// </summary>
    private int x = 0;
    private int y = 0;

    // Dialog Window
    private enum DialogWindowId
    {
        /// <summary>
        /// None means no modal is open; OnGUI checks for it before drawing the menus.
        /// </summary>
        None = 0x00,

        /// <summary>
        /// Start has the same value as the first dialog ID, so subtracting it gives a zero-based
        /// index into DialogWindowRects and DialogWindowTitles. The members after it
        /// auto-increment, so adding a dialog means keeping this enum's order, both arrays and the
        /// showDialogWindow switch in step.
        /// </summary>
        Start = 0x3E8,

        GuestResetConfirmWindowId = 0x3E8, // 1000
        UserDataMigrationWindowId, // 1001
        GetNoticeWindowId, // 1002
        ShowBoardWindowId, // 1003

        DoPurchaseWindowId, // 1004
    };

    /// <summary>
    /// Set by menu buttons or by the auth handlers and reset to None by the dialog buttons. While
    /// it is not None, OnGUI draws only the dialog.
    /// </summary>
    private DialogWindowId dialogWindowId = DialogWindowId.None;

    /// <summary>
    /// One rectangle per dialog, in enum order, centred on the screen size read when the component
    /// is created. For example, x = (Screen.width - 420) / 2, so a 1080-pixel-wide screen gives
    /// 330. The first two rectangles are 250 high, the rest 500.
    /// </summary>
    private Rect[] DialogWindowRects = new Rect[] 
    { 
        new Rect((Screen.width - w) / 2, (Screen.height - h / 2) / 2, w, h / 2), // 1000
        new Rect((Screen.width - w) / 2, (Screen.height - h / 2) / 2, w, h / 2), // 1001
        new Rect((Screen.width - w) / 2, (Screen.height - h) / 2, w, h), // 1002
        new Rect((Screen.width - w) / 2, (Screen.height - h) / 2, w, h), // 1003
        new Rect((Screen.width - w) / 2, (Screen.height - h) / 2, w, h) // 1004
    };

    /// <summary>
    /// Titles in the same order as DialogWindowRects. Both arrays are indexed by dialogWindowId
    /// minus Start.
    /// </summary>
    private string[] DialogWindowTitles = new string[]
    {
        "Auth - Reset Guest User", // 1000
        "Auth - User Data Migration", // 1001
        "Notice - Get Notice", // 1002
        "Notice - Show Board", // 1003
        "Billing - Do InApp Purchase", // 1004
    };

    // Auth
    private AuthManager.AuthResetGuestUserHandlerCallbackDelegate resetGuestUserHandlerCallback;
    /// <summary>
    /// Continuation delegates handed over by the SDK through the handlers set at Init. This one and
    /// the reset delegate above it are kept until the matching dialog calls them with the user's
    /// answer, and they stay assigned after use.
    /// </summary>
    private AuthManager.AuthUserDataMigrationHandlerCallbackDelegate userDataMigrationHandlerCallback;

    // Notice
    private bool noticeGetNoticeIsRequestServer = true;

    /// <summary>
    /// Notice types the Get Notice dialog requests when customization is on. All start enabled, and
    /// their state is kept between openings of the dialog.
    /// </summary>
    private bool noticeGetNoticeContainsForceUpdate = true;
    private bool noticeGetNoticeContainsMaintenance = true;
    private bool useCustomNoticeTypes = true;
    private bool noticeGetNoticeContainsUpdate = true;
    private bool noticeGetNoticeContainsSystem = true;
    private bool noticeGetNoticeContainsPage = true;

    /// <summary>
    /// Show Board inputs. The category is read back from its combo box every time the dialog draws.
    /// </summary>
    private LCNoticeServiceBoardCategory noticeBoardCategory;
    private string noticeBoardDocumentId = string.Empty;
    private string noticeBoardTitle = string.Empty;

    // Billing
    private string billingProductId = "a_sdktest_r_0001";
    /// <summary>
    /// Inputs of the InApp Purchase dialog, passed to doPurchase exactly as typed. The service URL
    /// starts empty.
    /// </summary>
    private string billingCpId = "YOUR_CP_ID"; // Billing CP ID
    private string billingServiceUrl = string.Empty;
    private string billingReturnParam = "Trident Unity Sample";
    private string billingShopOrderId = "10000001";
    private string billingComment = "Trident Unity Sample - doPurchase";

    /// <summary>
    /// Converts to string with specific AuthProvider.
    /// </summary>
    /// <returns>string, casted from AuthProvider.</returns>
    /// <param name="providerId">Provider identifier.</param>
    public static string ProviderIdToString(AuthProvider providerId)
    {
        // Two provider values get literal names, and every other value falls back to the enum's
        // ToString.
        string result;
        if (providerId == AuthProvider.AuthProviderNone)
        {
            result = "AuthProviderNone";
        }
        else if (providerId == AuthProvider.AuthProviderGoogle)
        {
            result = "AuthProviderGoogle";
        }
        else
        {
            result = providerId.ToString();
        }
        return result;
    }

    /// <summary>
    /// Gets the trident info for debugging.
    /// </summary>
    /// <returns>The trident info.</returns>
    private string getTridentInfo()
    {
        // Returns an empty string when the SDK instance is null or not initialized, so Show SDK
        // Info logs nothing useful until Init has succeeded.
        string buffer = string.Empty;
        // getInstance is wrapped in using, so Dispose runs on the returned object when the block
        // ends. The same pattern appears wherever this class fetches TridentSDK or AuthManager.
        using (TridentSDK tridentSDK = TridentSDK.getInstance())
        {
            if (tridentSDK != null && tridentSDK.isInitialized())
            {
                buffer += "-----------------------------------------------\n";
                buffer += "   SDK Version: " + TridentSDK.SdkVersion + "\n";
                buffer += "-----------------------------------------------\n";
                buffer += "AppID:              " + tridentSDK.getAppId() + ";\n";
                buffer += "Phase:              " + tridentSDK.getPhase().ToString() + ";\n";
                buffer += "UUID:               " + tridentSDK.getUUID() + ";\n";
                buffer += "OfflineMode:        " + tridentSDK.isOfflineMode() + ";\n";
                buffer += "Language:           " + tridentSDK.getUILanguage().ToString() + ";\n";
                buffer += "-----------------------------------------------\n";
                // The auth section is nested inside the initialization check, so auth state is
                // reported only for an initialized SDK.
                using (Trident.AuthManager authManager = Trident.AuthManager.getInstance())
                {
                    buffer += "Signed in:          " + authManager.isAuthorized() + ";\n";
                    buffer += "AccessToken:        " + authManager.getAccessToken() + ";\n";
                    buffer += "UserKey:            " + authManager.getUserKey() + ";\n";
                    buffer += "ProviderType:       " + ProviderIdToString(authManager.getProviderId()) + ";\n";
                    buffer += "ProviderKey:        " + authManager.getProviderKey() + ";\n";
                    buffer += "ProviderToken:      " + authManager.getProviderToken() + ";\n";
                    buffer += "CreateTime:         " + authManager.getAccessTokenCreatedTime().ToString() + ";\n";
                    buffer += "ExpireTime:         " + authManager.getAccessTokenExpireTime().ToString() + ";\n";
                    buffer += "-----------------------------------------------\n";
                }
                buffer += "Proxy Server:       " + tridentSDK.getPreferedProxyServerHost() + ";\n";
                buffer += "Game  Server:       " + tridentSDK.getGameServerUrl() + ";\n";
                buffer += "Secure Game Server: " + tridentSDK.getSecureGameServerUrl() + ";\n";
                buffer += "CDN   Server:       " + tridentSDK.getCdnServerUrl() + ";\n";
                buffer += "-----------------------------------------------\n";
                // The current cache size is shown in KB and the maximum in MB. With the 5 * 1024 *
                // 1024 limit from setupTridentConfiguration, the maximum prints as 5 MB.
                buffer += "Network cache:      " + (tridentSDK.getCurrentNetworkCacheSize()/1024)+" KB / "+ (tridentSDK.getMaxNetworkCacheSize()/1024/1024) + " MB;\n";
                buffer += "-----------------------------------------------\n";
            }
        }
        return buffer;
    }

    /// <summary>
    /// Gets the device details for debugging.
    /// </summary>
    /// <returns>The device details.</returns>
    private string getDeviceDetails()
    {
        // Built the same way as getTridentInfo: the result is empty unless the SDK is initialized
        // and returns device details.
        string buffer = string.Empty;
        using (TridentSDK tridentSDK = TridentSDK.getInstance())
        {
            if (tridentSDK != null && tridentSDK.isInitialized())
            {
                DeviceDetails device = tridentSDK.getDeviceDetails();
                    
                // A null DeviceDetails also gives an empty string instead of an error.
                if (device != null)
                {
                    buffer += "-----------------------------------------------\n";
                    buffer += "Platform          : " + device.getPlatform() + ";\n";
                    buffer += "Platform Version  : " + device.getPlatformVersion() + ";\n";
                    buffer += "Manufacturer      : " + device.getManufacturer() + ";\n";
                    buffer += "Model             : " + device.getModel() + ";\n";
                    buffer += "Model Version     : " + device.getModelVersion() + ";\n";
                    buffer += "Device Identifier : " + device.getDeviceIdentifier() + ";\n";
                    buffer += "-----------------------------------------------\n";
                    buffer += "Locale            : " + device.getLocale() + ";\n";
                    buffer += "Locale Language   : " + device.getLocaleLanguage() + ";\n";
                    buffer += "Locale CountryCode: " + device.getLocaleCountryCode() + ";\n";
                    buffer += "-----------------------------------------------\n";
                    buffer += "Advertising Id enabled: " + device.getASIdentifierEnabled() + ";\n";
                    buffer += "Advertising Id        : " + device.getASIdentifier() + ";\n";
                    buffer += "-----------------------------------------------\n";
                }
            }
        }

        return buffer;
    }

    /// <summary>
    /// Gets the telephony details.
    /// </summary>
    /// <returns>The telephony details.</returns>
    private string getTelephonyDetails()
    {
        // An uninitialized SDK or a null TelephonyDetails gives an empty string.
        string buffer = string.Empty;
        using (TridentSDK tridentSDK = TridentSDK.getInstance())
        {
            if (tridentSDK != null && tridentSDK.isInitialized())
            {
                TelephonyDetails tel = tridentSDK.getTelephonyDetails();

                // Each carrier field is read through its own method call on the details object.
                if (tel != null)
                {
                    buffer += "-----------------------------------------------\n";
                    buffer += "Carrier     : " + tel.carrier() + ";\n";
                    buffer += "MCC         : " + tel.mcc() + ";\n";
                    buffer += "MNC         : " + tel.mnc() + ";\n";
                    buffer += "CountryCode : " + tel.countryCode() + ";\n";
                    buffer += "OperatorCode: " + tel.operatorCode() + ";\n";
                    buffer += "-----------------------------------------------\n";
                }
            }
        }
        return buffer;
    }

    /// <summary>
    /// Builds the startup defaults from GameInfo plus fixed values. Each setter returns the
    /// configuration for chaining, and networkConfiguration() switches the chain to the nested
    /// network settings, so the last three calls apply there.
    /// </summary>
    private void setupTridentConfiguration()
    {
        // Timeouts of 30 seconds each, at most 4 network operations, and a cache of 5,242,880
        // bytes (5 MB), which the Config menu later shows as 5.
        config.setApplicationPhase(GameInfo.AppPhase)
              .setDebugLevel(GameInfo.AppDebugLevel)
              .setLCNoticeTimeoutSeconds(30)
              .setLineAdapterTimeoutSeconds(30)
              .setOffLineMode(false)
              .setUILanguage(GameInfo.Language)
              .networkConfiguration()
                .setMaximumOperationNumber(4)
                .setTimeout(30)
                .setMaximumCacheSize(5 * 1024 * 1024);
    }

    /// <summary>
    /// Runs once before the first OnGUI. The configuration must be set up first, because each combo
    /// box below takes its first selection from config.
    /// </summary>
    void Start()
    {
        setupTridentConfiguration();

        // Shared list style: white text, 4-pixel padding on every side, and a new 2x2 texture as
        // the hover background.
        comboBoxListStyle = new GUIStyle();
        comboBoxListStyle.normal.textColor = Color.white;
        comboBoxListStyle.onHover.background =
        comboBoxListStyle.hover.background = new Texture2D(2, 2);
        comboBoxListStyle.padding.left =
        comboBoxListStyle.padding.right =
        comboBoxListStyle.padding.top =
        comboBoxListStyle.padding.bottom = 4;

        // Setup Phase Controller
        {
            // Builds one label per Phase value in GetValues order, then selects the entry
            // Array.IndexOf finds for the configured phase. A phase value not defined in the enum
            // would give -1, and indexing phaseNames with it would throw.
            System.Array phaseValues = System.Enum.GetValues(typeof(Phase));
            GUIContent[] phaseNames = new GUIContent[phaseValues.Length];
            int index = 0;
            foreach (Phase phase in phaseValues)
            {
                phaseNames[index++] = new GUIContent(phase.ToString());
            }

            GUIStyle listStyle = new GUIStyle();
            listStyle.normal.textColor = Color.white;
            listStyle.onHover.background =
            listStyle.hover.background = new Texture2D(2, 2);
            listStyle.padding.left =
            listStyle.padding.right =
            listStyle.padding.top =
            listStyle.padding.bottom = 4;

            phaseComboBox = new ComboBox(new Rect(100, 540, 150, 40), phaseNames[System.Array.IndexOf(phaseValues, config.getApplicationPhase())], phaseNames, "button", "box", listStyle);
        }

        // Setup Debug Controller
        {
            // Same pattern for the debug level: labels in GetValues order, and the first selection
            // found by value.
            System.Array debugLevelValues = System.Enum.GetValues(typeof(DebugLevel));
            GUIContent[] debugLevelNames = new GUIContent[debugLevelValues.Length];
            int index = 0;
            foreach (DebugLevel debugLevel in debugLevelValues)
            {
                debugLevelNames[index++] = new GUIContent(debugLevel.ToString());
            }

            GUIStyle listStyle = new GUIStyle();
            listStyle.normal.textColor = Color.white;
            listStyle.onHover.background =
            listStyle.hover.background = new Texture2D(2, 2);
            listStyle.padding.left =
            listStyle.padding.right =
            listStyle.padding.top =
            listStyle.padding.bottom = 4;

            debugLevelComboBox = new ComboBox(new Rect(100, 590, 150, 40), debugLevelNames[System.Array.IndexOf(debugLevelValues, config.getDebugLevel())], debugLevelNames, "button", "box", listStyle);
        }

        // Setup Language Controller
        {
            // Labels come from LanguageNames while the first index is looked up in LanguageValues.
            // This works because both arrays share the same order.
            GUIContent[] languageNames = new GUIContent[LanguageValues.Length];
            int index = 0;
            foreach (string name in LanguageNames)
            {
                languageNames[index++] = new GUIContent(name);
            }

            GUIStyle listStyle = new GUIStyle();
            listStyle.normal.textColor = Color.white;
            listStyle.onHover.background =
            listStyle.hover.background = new Texture2D(2, 2);
            listStyle.padding.left =
            listStyle.padding.right =
            listStyle.padding.top =
            listStyle.padding.bottom = 4;

            languageComboBox = new ComboBox(new Rect(100, 640, 150, 40), languageNames[System.Array.IndexOf(LanguageValues, config.getUILanguage())], languageNames, "button", "box", listStyle);
        }

        // Setup CachePolicy Controller
        {
            // Fills the cachePolicyList field rather than a local, so the network cache control
            // combo created later in Start can reuse it. This block must therefore run before the
            // NetworkRequest block.
            System.Array cachePolicyValues = System.Enum.GetValues(typeof(CacheLoadControl));

            cachePolicyList = new GUIContent[cachePolicyValues.Length];
            int index = 0;
            foreach (CacheLoadControl debugLevel in cachePolicyValues)
            {
                cachePolicyList[index++] = new GUIContent(debugLevel.ToString());
            }

            GUIStyle listStyle = new GUIStyle();
            listStyle.normal.textColor = Color.white;
            listStyle.onHover.background =
            listStyle.hover.background = new Texture2D(2, 2);
            listStyle.padding.left =
            listStyle.padding.right =
            listStyle.padding.top =
            listStyle.padding.bottom = 4;

            // This combo starts on the PreferNetwork entry, found by value.
            cachePolicyComboBox = new ComboBox(new Rect(100, 520, 150, 40), cachePolicyList[System.Array.IndexOf(cachePolicyValues, CacheLoadControl.PreferNetwork)], cachePolicyList, "button", "box", listStyle);
        }

        // Setup NoticeBoard Category Controller
        {
            System.Array values = System.Enum.GetValues(typeof(LCNoticeServiceBoardCategory));
            GUIContent[] names = new GUIContent[values.Length];
            int index = 0;
            foreach (LCNoticeServiceBoardCategory type in values)
            {
                names[index++] = new GUIContent(type.ToString());
            }

            // Starts on the first category. Its rectangle is in window coordinates, because it is
            // drawn only inside the Show Board dialog.
            noticeBoardCategoryComboBox = new ComboBox(new Rect(105, 25, 120, 40), names[0], names, "button", "box", comboBoxListStyle);
        }

        // Setup NetworkRequest - Method Controller
        {
            System.Array networkMethodValues = System.Enum.GetValues(typeof(NetworkRequest.Method));
            GUIContent[] networkMethodNames = new GUIContent[networkMethodValues.Length];
            int index = 0;
            foreach (NetworkRequest.Method id in networkMethodValues)
            {
                networkMethodNames[index++] = new GUIContent(id.ToString());
            }

            // The method combo starts on its first entry. The Network menu adds 1 to the selected
            // index when converting back, so entry 0 becomes NetworkRequest.Method value 1.
            networkRequestMethodComboBox = new ComboBox(new Rect(100, 430, 150, 40), 
                networkMethodNames[0], 
                networkMethodNames, "button", "box", comboBoxListStyle);

            // The first label is found by using networkRequestCacheControl's integer value,
            // UseProtocol at this point, as a position in cachePolicyList.
            networkRequestCacheControlComboBox = new ComboBox(new Rect(100, 480, 150, 40), 
                cachePolicyList[(int)networkRequestCacheControl],
                cachePolicyList, "button", "box", comboBoxListStyle);
        }
    }

    void Stop()
    {
    }

    /// <summary>
    /// Empty: all per-frame input handling and drawing happen in OnGUI.
    /// </summary>
    void Update()
    {
    }

    /// <summary>
    /// Every result the sample reports passes through here. It writes to the Unity console, appends
    /// to the on-screen log with a blank line after each entry, and scrolls to the end.
    /// </summary>
    private void LogDebug(string msg)
    {
        Debug.Log(msg);
        traceLog += msg + "\n\n";
        // The scroll view clamps infinity to its maximum offset, so the next layout shows the
        // newest text.
        scrollPosition.y = Mathf.Infinity;
    }

    /// <summary>
    /// Empties the on-screen log and scrolls back to the top; the Unity console keeps its entries.
    /// </summary>
    private void ClearLog()
    {
        traceLog = string.Empty;
        scrollPosition.y = 0f;
    }

    /// <summary>
    /// Unity may call this several times per frame, once per GUI event. Every control is redrawn
    /// and its value read back on each call, so all state lives in this class's fields, not in the
    /// controls.
    /// </summary>
    void OnGUI()
    {
        // While a dialog is open, the modal window replaces the whole main screen for this call,
        // so menu buttons cannot be clicked behind it.
        if (updateDialogWindow()) {
          return;
        }

        GUILayout.BeginArea(new Rect(15, 10, 600, 300));

        // The scroll view is 450 by 300 inside a 600 by 300 area at (15, 10). The label inside it
        // grows with traceLog.
        scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.Width(450), GUILayout.Height(300));

        GUILayout.Label(traceLog);

        GUILayout.EndScrollView();

        GUILayout.EndArea();

        // Resets the layout cursor on every call. The dialogs move x and y too, so without this
        // reset the menu would start where a dialog left off.
        x = 15;
        y = 310;

        // Each row is a 50-high control drawn at y + 10 and followed by y += 60, so rows sit 10
        // pixels apart.
        if (GUI.Button(new Rect(x, y + padding, 300, 50), "Clear Console")) ClearLog();
        y += 60;

        if (menuId != MenuID.Main)
        {
            if (GUI.Button(new Rect(x, y + padding, 300, 50), "Back"))
            {
                menuId = MenuID.Main;
            }
            y += 60;
        }

        switch (menuId)
        {
            case MenuID.Main:
                // Main buttons only change menuId, so the chosen menu appears on the next GUI
                // call.
                if (GUI.Button(new Rect(x, y + padding, 300, 50), "Configuration")) menuId = MenuID.Config;
                y += 60;
                if (GUI.Button(new Rect(x, y + padding, 300, 50), "SDK")) menuId = MenuID.SDK;
                y += 60;
                if (GUI.Button(new Rect(x, y + padding, 300, 50), "Auth")) menuId = MenuID.Auth;
                y += 60;
                if (GUI.Button(new Rect(x, y + padding, 300, 50), "Litmus")) menuId = MenuID.Litmus;
                y += 60;
                if (GUI.Button(new Rect(x, y + padding, 300, 50), "Notice")) menuId = MenuID.Notice;
                y += 60;
                if (GUI.Button(new Rect(x, y + padding, 300, 50), "Billing")) menuId = MenuID.Billing;
                y += 60;
                if (GUI.Button(new Rect(x, y + padding, 300, 50), "Network")) menuId = MenuID.Network;
                y += 60;
                if (GUI.Button(new Rect(x, y + padding, 300, 50), "Help")) menuId = MenuID.Help;
                y += 60;
                break;
            case MenuID.Config:

                if (GUI.Button(new Rect(x, y + padding, 300, 50), "Show Configuration"))
                {
                    // Builds a JSON-like dump of the current configuration values and sends it to
                    // the log.
                    string debugString = "{\n";
                    debugString += "\tappId: " + this.config.getApplicationIdentifier() + ",\n";
                    debugString += "\tphase: " + this.config.getApplicationPhase().ToString() + ",\n";
                    debugString += "\tofflineMode: " + this.config.getOffLineMode() + ",\n";
                    debugString += "\tlanguage: " + this.config.getUILanguage().ToString() + ",\n";
                    debugString += "\tdebugLevel: " + this.config.getDebugLevel() + ",\n";
                    debugString += "\tnoticeTimeout: " + this.config.getLCNoticeTimeoutSeconds() + ",\n";
                    debugString += "\tlineAdapterTimeout: " + this.config.getLineAdapterTimeoutSeconds() + ",\n";
                    debugString += "\tnetwork: {\n";
                    debugString += "\t\ttimeout: " + this.config.getNetworkConfiguration().getTimeOut() + ",\n";
                    debugString += "\t\tmaxOperation: " + this.config.getNetworkConfiguration().getMaximumOperationNumber() + ",\n";
                    debugString += "\t\tmaxCacheSize: " + this.config.getNetworkConfiguration().getMaximumCacheSize() + "\n";
                    debugString += "\t},\n";
                    debugString += "}";

                    LogDebug(debugString);
                }

                y += 60;

                // These GUILayout groups wrap controls placed with explicit GUI rectangles, which
                // ignore layout groups, so positions come only from the x/y cursor.
                GUILayout.BeginHorizontal();
                GUI.Label(new Rect(x, y+padding, 50, 40), "AppId: ");
                // Immediate-mode editing: the field shows the current config value and whatever it
                // returns is written straight back, so every keystroke updates config.
                string appId = GUI.TextField(new Rect(x + 60, y+padding, 240, 40), this.config.getApplicationIdentifier());
                this.config.setApplicationIdentifier(appId);
                GUILayout.EndHorizontal();

                y += height;

                GUILayout.BeginHorizontal();
                GUI.Label(new Rect(x, y+padding, 50, 40), "Phase: ");
                // The enum's integer value is pushed in as the selected index before Show, and
                // Show's result is cast back to Phase. The combo therefore follows config, and any
                // pick is written back at once. This requires the enum values to match list
                // positions.
                this.phaseComboBox.SelectedItemIndex = (int)this.config.getApplicationPhase();
                Phase phase = (Phase)this.phaseComboBox.Show();
                this.config.setApplicationPhase(phase);
                GUILayout.EndHorizontal();

                y += height;

                GUILayout.BeginHorizontal();
                GUI.Label(new Rect(x, y+padding, 120, 40), "Debug Level: ");
                // Same two-way link as the phase combo, for the debug level.
                this.debugLevelComboBox.SelectedItemIndex = (int)this.config.getDebugLevel();
                DebugLevel debugLevel = (DebugLevel)this.debugLevelComboBox.Show();
                this.config.setDebugLevel(debugLevel);
                GUILayout.EndHorizontal();

                y += height;

                GUILayout.BeginHorizontal();
                GUI.Label(new Rect(x, y+padding, 80, 50), "UI Language: ");
                // The same combo is reused on the SDK menu, where it follows the SDK's live
                // language instead. Here the change is logged and applied only when the pick
                // differs from the configured language.
                languageComboBox.SelectedItemIndex = (int)this.config.getUILanguage();
                TridentLanguage lang = (TridentLanguage)this.languageComboBox.Show();
                if (lang != this.config.getUILanguage())
                {
                    LogDebug("Set Language: " + lang.ToString());
                    this.config.setUILanguage(lang);
                }
                GUILayout.EndHorizontal();

                y += 60;

                // Offline mode is written back on every call, whether or not the toggle changed.
                bool offlineMode = GUI.Toggle(new Rect(x + 60, y+padding, 240, 40), this.config.getOffLineMode(), "Offline Mode: ");
                this.config.setOffLineMode(offlineMode);

                y += height;
                
                GUILayout.BeginHorizontal();
                GUI.Label(new Rect(x, y+padding, 100, 40), "LCNotice Timeout(sec): ");
                int noticeTimeout;
                // A failed parse, such as empty or non-numeric text, leaves the timeout unchanged,
                // and the field redisplays the stored number on the next call, so invalid input
                // does not stay.
                if (int.TryParse(GUI.TextField(new Rect(x + 110 , y+padding, 100, 40), this.config.getLCNoticeTimeoutSeconds().ToString()), out noticeTimeout))
                    this.config.setLCNoticeTimeoutSeconds(noticeTimeout);
                GUILayout.EndHorizontal();

                y += height;

                GUILayout.BeginHorizontal();
                GUI.Label(new Rect(x, y+padding, 100, 40), "LineAdapter Timeout(sec): ");
                int lineAdapterTimeout;
                if (int.TryParse(GUI.TextField(new Rect(x + 110, y+padding, 100, 40), this.config.getLineAdapterTimeoutSeconds().ToString()), out lineAdapterTimeout))
                    this.config.setLineAdapterTimeoutSeconds(lineAdapterTimeout);
                GUILayout.EndHorizontal();

                y += height;

                GUILayout.BeginHorizontal();
                GUI.Label(new Rect(x, y+padding, 100, 40), "Connection Timeout(sec): ");
                int networkTimeout;
                // The connection timeout belongs to the nested network configuration and follows
                // the same parse-or-keep rule.
                if (int.TryParse(GUI.TextField(new Rect(x + 110, y+padding, 100, 40), this.config.getNetworkConfiguration().getTimeOut().ToString()), out networkTimeout))
                    this.config.getNetworkConfiguration().setTimeout(networkTimeout);
                GUILayout.EndHorizontal();

                y += height;

                GUILayout.BeginHorizontal();
                GUI.Label(new Rect(x, y+padding, 100, 40), "Max Operations: ");
                int maximumOperations;
                // The parsed int is cast to ushort before storing, so only values from 0 to 65535
                // arrive as typed.
                bool maximumOperationsParsed = int.TryParse(GUI.TextField(new Rect(x + 110, y+padding, 100, 40), this.config.getNetworkConfiguration().getMaximumOperationNumber().ToString()), out maximumOperations);
                if (maximumOperationsParsed)
                    this.config.getNetworkConfiguration().setMaximumOperationNumber((ushort)maximumOperations);
                GUILayout.EndHorizontal();

                y += height;

                GUILayout.BeginHorizontal();
                GUI.Label(new Rect(x, y+padding, 100, 40), "Max Cache Size(MB): ");
                int maximumCacheSize;
                // Shown in whole MB (5242880 bytes divided by 1024.0 * 1024.0 gives 5) and stored
                // back in bytes, so typing 8 stores 8388608. The multiplication is done in int, so
                // only inputs below 2048 fit.
                if (int.TryParse(GUI.TextField(new Rect(x + 110, y+padding, 100, 40), ((int)(this.config.getNetworkConfiguration().getMaximumCacheSize() / (1024.0 * 1024.0))).ToString()), out maximumCacheSize))
                    this.config.getNetworkConfiguration().setMaximumCacheSize(maximumCacheSize * 1024 * 1024);
                GUILayout.EndHorizontal();

                y += height;

                break;
            case MenuID.SDK:
                // Init is always shown; the other SDK buttons appear only once isInitialized
                // reports true.
                using (TridentSDK tridentSDK = TridentSDK.getInstance())
                {
                    if (tridentSDK != null)
                    {

                        // Init installs the two auth prompt handlers before calling initialize.
                        // Each handler stores the SDK's continuation delegate and opens the
                        // matching dialog, and a dialog button later calls that delegate with the
                        // user's answer.
                        if (GUI.Button(new Rect(x, y + padding, 300, 50), "Init"))
                        {
                            // Setup AuthDelegate for the relative APIs.
                            AuthManager.getInstance().setAuthResetGuestUserHandler(
                                (AuthManager.AuthResetGuestUserHandlerCallbackDelegate resetCallback) =>
                                {
                                    resetGuestUserHandlerCallback = resetCallback;
                                    dialogWindowId = DialogWindowId.GuestResetConfirmWindowId;
                                }
                            );
                            AuthManager.getInstance().setAuthUserDataMigrationOptionHandler(
                                (AuthManager.AuthUserDataMigrationHandlerCallbackDelegate callback) =>
                                {
                                    userDataMigrationHandlerCallback = callback;
                                    dialogWindowId = DialogWindowId.UserDataMigrationWindowId;
                                }
                            );

                            // initialize reports through a callback. On success the payload's
                            // maintenance, force-update and added-notice values are logged; on
                            // failure only the error is read, and payload is not used.
                            tridentSDK.initialize(config, 
                                (bool isSuccess, NotificationPayload payload, Error error) => 
                                {
                                LogDebug("TridentSDK initialize callback: " + isSuccess);
                                if (isSuccess)
                                {
                                    LogDebug("IsMaintenance:     " + payload.getIsMaintenance());
                                    LogDebug("IsForceUpdate:     " + payload.getIsForceUpdate());
                                    LogDebug("AddedNoticesCount: " + payload.getAddedNoticesCount());
                                }
                                else
                                {
                                    LogDebug("Error[" + error.getCode() +"]: " + error.getMessage());
                                }
                            });
                        }
                        y += 60;

                        if (tridentSDK.isInitialized())
                        {
                            // Set Online Mode is offered only while offline. The cursor still
                            // advances afterwards, so the rows below keep their positions in
                            // either mode.
                            if (tridentSDK.isOfflineMode())
                            {
                                if (GUI.Button(new Rect(x, y + padding, 300, 50), "Set Online Mode"))
                                {
                                    tridentSDK.setOnlineMode(
                                            (bool isSuccess, NotificationPayload payload, Error error) =>
                                    {
                                            LogDebug("TridentSDK setOnlineMode callback: " + isSuccess);
                                            if (isSuccess)
                                            {
                                                LogDebug("IsMaintenance:     " + payload.getIsMaintenance());
                                                LogDebug("IsForceUpdate:     " + payload.getIsForceUpdate());
                                                LogDebug("AddedNoticesCount: " + payload.getAddedNoticesCount());
                                           }
                                            else
                                            {
                                                LogDebug("Error[" + error.getCode() + "]: " + error.getMessage());
                                            }
                                    });
                                }
                            }
                            y += 60;

                            if (GUI.Button(new Rect(x, y + padding, 300, 50), "Show SDK Info"))
                            {
                                string trideninfo = getTridentInfo();
                                LogDebug(trideninfo);
                            }
                            y += 60;

                            GUILayout.BeginHorizontal();
                            GUI.Label(new Rect(x, y + 20, 80, 50), "Set Language: ");
                            // The language combo shared with Config, here synced to the SDK's
                            // current language and applied through setUILanguage only when the
                            // pick changes.
                            languageComboBox.SelectedItemIndex = (int)tridentSDK.getUILanguage();
                            TridentLanguage tridentLanguage = (TridentLanguage)this.languageComboBox.Show();
                            if (tridentLanguage != tridentSDK.getUILanguage())
                            {
                                LogDebug("Set Language: " + tridentLanguage.ToString());
                                tridentSDK.setUILanguage(tridentLanguage);
                            }
                            GUILayout.EndHorizontal();

                            y += 70;

                            if (GUI.Button(new Rect(x, y + padding, 300, 50), "Get UI Language"))
                            {
                                LogDebug("Get UI Language: " + tridentSDK.getUILanguage().ToString());
                            }
                            y += 60;

                            if (GUI.Button(new Rect(x, y + padding, 300, 50), "Clear Network Cache"))
                            {
                                LogDebug("Clear Network Cache");
                                tridentSDK.clearNetworkCache();
                            }
                            y += 60;
                        }
                    }
                }
                break;
            case MenuID.Auth:
                // All auth buttons act on the AuthManager instance. Results arrive through
                // callbacks that log success and, on failure, the error code and message.
                using (AuthManager authManager = AuthManager.getInstance())
                {
                    if (authManager != null)
                    {
                        if (GUI.Button(new Rect(x, y + padding, 300, 50), "Add CredentialsChangedCallback"))
                        {
                            // Registers a listener that logs each credential change and then the
                            // full SDK info. Pressing the button again calls
                            // setCredentialsChangedCallback again with a new lambda.
                            authManager.setCredentialsChangedCallback((bool isSignedIn, string userKey, AuthProvider providerId, string providerKey, string providerToken) =>
                            {
                                LogDebug(string.Format("onCredentialsChanged:\n----\n\tisSignedIn: {0},\n\tuserKey: {1}\n\tproviderId: {2}\n\tproviderKey: {3}\n\tproviderToken: {4}\n----", isSignedIn, userKey, providerId.ToString(), providerKey, providerToken));
                                LogDebug(getTridentInfo());
                            });
                        }
                        y += 60;

                        if (GUI.Button(new Rect(x, y + padding, 300, 50), "Refresh"))
                        {
                            authManager.refresh((bool isSuccess, Error error) => {
                                LogDebug("AuthManager Refresh callback: " + isSuccess);
                                if (!isSuccess)
                                {
                                    LogDebug("Error[" + error.getCode() + "]: " + error.getMessage());
                                }
                            });
                        }
                        y += 60;

                        if (GUI.Button(new Rect(x, y + padding, 300, 50), "Guest Login"))
                        {
                            // Guest and LINE sign-in share the same callback shape and differ only
                            // in the AuthProvider value passed.
                            authManager.signIn(AuthProvider.AuthProviderGuest, (bool isSuccess, Error error) => {
                                LogDebug("AuthManager Guest Login callback: " + isSuccess);
                                if (!isSuccess)
                                {
                                    LogDebug("Error[" + error.getCode() + "]: " + error.getMessage());
                                }
                            });
                        }
                        y += 60;

                        if (GUI.Button(new Rect(x, y + padding, 300, 50), "LINE Login"))
                        {
                            authManager.signIn(AuthProvider.AuthProviderLINE, (bool isSuccess, Error error) => {
                                LogDebug("AuthManager LINE Login callback: " + isSuccess);
                                if (!isSuccess)
                                {
                                    LogDebug("Error[" + error.getCode() + "]: " + error.getMessage());
                                }
                            });
                        }
                        y += 60;

                        // signOut takes no callback, so completion is logged as soon as the call
                        // returns.
                        if (GUI.Button(new Rect(x, y + padding, 300, 50), "Signout"))
                        {
                            authManager.signOut();
                            LogDebug("AuthManager Signout completed.");
                        }
                        y += 60;
                    }
                }
                break;
            case MenuID.Litmus:
                // Litmus buttons appear only if ServiceManager returns the Litmus service;
                // otherwise only Clear Console and Back are shown.
                LitmusService litmusService = ServiceManager.getInstance().getService<LitmusService>(ServiceType.ServiceLitmus);
                if (litmusService != null)
                {
                    if (GUI.Button(new Rect(x, y + padding, 300, 50), "Litmus Version"))
                    {
                        LogDebug("Litmus Version: " + litmusService.getVersion());
                    }
                    y += 60;

                    if (GUI.Button(new Rect(x, y + padding, 300, 50), "Update Pattern Data"))
                    {
                        LogDebug("Litmus updating pattern data...");
                        // updatePatternData gives nothing back here, so only the request is
                        // logged.
                        litmusService.updatePatternData();
                    }
                    y += 60;

                    if (GUI.Button(new Rect(x, y + padding, 300, 50), "Detect"))
                    {
                        // The detection result is logged through its ToString.
                        litmusService.detect(
                                (LitmusService.LitmusDetectionResult detectionResult) =>
                                {
                                LogDebug("LitmusService detect callback: " + detectionResult.ToString());
                            });
                    }
                    y += 60;
                }
                break;
            case MenuID.Notice:
                // The notice service is looked up with ServiceType.ServiceLAN. When it is null, no
                // notice buttons are drawn.
                LCNoticeService lcNoticeService = ServiceManager.getInstance().getService<LCNoticeService>(ServiceType.ServiceLAN);
                if (lcNoticeService != null)
                {
                    if (GUI.Button(new Rect(x, y + padding, 300, 50), "Notice Version"))
                    {
                        LogDebug("Notice Version: " + lcNoticeService.moduleVersion());
                    }
                    y += 60;
                    GUILayout.BeginHorizontal();
                    // The notice language can be edited freely but is applied only when the button
                    // next to the field is pressed.
                    noticeLanguage = GUI.TextField(new Rect(x, y + padding, 50, 50), noticeLanguage);
                    if (GUI.Button(new Rect(x + 60, y + padding, 240, 50), "Set Notice Language"))
                    {
                        lcNoticeService.setNoticeLanguage(noticeLanguage);
                    }
                    GUILayout.EndHorizontal();
                    y += 60;

                    if (GUI.Button(new Rect(x, y + padding, 300, 50), "Check Whitelist User"))
                    {
                        LogDebug("Is LAN Whitelist User: " + lcNoticeService.isWhiteListUser());
                    }
                    y += 60;

                    // Opens the Get Notice dialog instead of calling the service; the request is
                    // made from that dialog's OK button.
                    if (GUI.Button(new Rect(x, y + padding, 300, 50), "Get Notice"))
                    {
                        dialogWindowId = DialogWindowId.GetNoticeWindowId;
                    }
                    y += 60;

                    GUILayout.BeginHorizontal();
                    GUI.Label(new Rect(x, y + padding, 70, 40), "ViewId(Position): ");
                    // Field width is width - x - 70, that is 300 - 15 - 70 = 215.
                    bannerViewId = GUI.TextField(new Rect(x + 70 + padding, y + padding, width - x - 70, 40), bannerViewId);
                    y += height;
                    GUILayout.EndHorizontal();

                    if (GUI.Button(new Rect(x, y + padding, 300, 50), "Get Banner"))
                    {
                        lcNoticeService.getBanners(bannerViewId, 
                            (bool isSuccess, NotificationBannerInfoList bannerInfoList, Error error) =>
                            {
                                LogDebug("LCNoticeService - GetBanners callback: " + isSuccess);
                                if (!isSuccess)
                                {
                                    LogDebug("Error[" + error.getCode() +"]: " + error.getMessage());
                                }
                                else
                                {
                                    // Lists each banner with both of its button infos, numbering
                                    // entries from 0 with a running index.
                                    string buffer = string.Format("Fetched Banners[{0}]: [\n", bannerInfoList.Count);
                                    int index = 0;
                                    foreach (NotificationBannerInfo banner in bannerInfoList)
                                    {
                                        // Doubled braces are literal braces in string.Format,
                                        // while {0} to {10} are filled from the arguments in
                                        // order.
                                        buffer += string.Format("\t[{0}] {{" +
                                            "\t\t viewId:               {1},\n" +
                                            "\t\t backgroundColor:      {2},\n" +
                                            "\t\t titleText:            {3},\n" +
                                            "\t\t titleColor:           {4},\n" +
                                            "\t\t descriptionText:      {5},\n" +
                                            "\t\t descriptionColor:     {6},\n" +
                                            "\t\t bannerType:           {7},\n" +
                                            "\t\t contentUrl:           {8},\n" +
                                            "\t\t buttonInfo1:          {9},\n" +
                                            "\t\t buttonInfo2:          {10},\n" +
                                            "\t}},\n",
                                            index++,
                                            banner.getViewId(),
                                            banner.getBackgroundColor().toJson(),
                                            banner.getTitleText(),
                                            banner.getTitleColor().toJson(),
                                            banner.getDescriptionText(),
                                            banner.getDescriptionColor().toJson(),
                                            banner.getBannerType().ToString(),
                                            banner.getContentUrl(),
                                            string.Format("{{" +
                                                          "\t\t\t buttonText:       {0},\n" +
                                                          "\t\t\t buttonUrl:        {1}\n" +
                                                          "\t\t\t buttonTextColor:  {2}\n" +
                                                          "\t\t}}",
                                                          banner.getButtonInfo1().getButtonText(),
                                                          banner.getButtonInfo1().getButtonUrl(),
                                                          banner.getButtonInfo1().getButtonTextColor().toJson()),
                                            string.Format("{{" +
                                                          "\t\t\t buttonText:       {0},\n" +
                                                          "\t\t\t buttonUrl:        {1}\n" +
                                                          "\t\t\t buttonTextColor:  {2}\n" +
                                                          "\t\t}}",
                                                          banner.getButtonInfo2().getButtonText(),
                                                          banner.getButtonInfo2().getButtonUrl(),
                                                          banner.getButtonInfo2().getButtonTextColor().toJson())
                                            );
                                    }
                                    buffer += "]";
                                    LogDebug(buffer);
                                }
                            }
                        );
                    }
                    y += 60;

                    // Like Get Notice, this only opens a dialog where the board inputs are
                    // gathered.
                    if (GUI.Button(new Rect(x, y + padding, 300, 50), "Show Board"))
                    {
                        dialogWindowId = DialogWindowId.ShowBoardWindowId;
                    }
                    y += 60;

                    GUILayout.BeginHorizontal();
                    GUI.Label(new Rect(x, y + padding, 55, 40), "Notice ID: ");
                    long parsedNoticeId;
                    // Keeps the previous ID when the text does not parse as a long, for example
                    // when the field is emptied.
                    if (long.TryParse(GUI.TextField(new Rect(x + 60, y + padding, 200, 40), noticeId.ToString()), out parsedNoticeId))
                        noticeId = parsedNoticeId;
                    GUILayout.EndHorizontal();

                    y += height;

                    // Sends the last ID that parsed, which stays 0 until a number is entered.
                    if (GUI.Button(new Rect(x + 60, y + padding, 300, 50), "Mark Notification Read"))
                    {
                        LogDebug("LCNoticeService - markNotificationRead: " + noticeId);
                        lcNoticeService.markNotificationRead(noticeId);
                    }
                    y += 60;
            }
            break;
            case MenuID.Billing:
                // Billing controls appear only if ServiceManager returns the billing service.
                BillingService billingService = ServiceManager.getInstance().getService<BillingService>(ServiceType.ServiceBilling);
                if (billingService != null)
                {
                    GUILayout.BeginHorizontal();
                    GUI.Label(new Rect(x, y + padding, 50, 40), "Product Identifiers:");
                    productIds = GUI.TextArea(new Rect(x + 60, y + padding, 300, 150), productIds);
                    GUILayout.EndHorizontal();

                    y += 160;

                    if (GUI.Button(new Rect(x, y + padding, 300, 50), "Get Product Info"))
                    {
                        // Splits on commas and trims each part, so 'a, b' gives 'a' and 'b'. A
                        // trailing comma adds an empty entry that is still sent.
                        string[] productIdArray = productIds.Split(',');
                        StringList productIdList = new StringList(productIdArray.Length);
                        foreach (string productId in productIdArray)
                        {
                            productIdList.Add(productId.Trim());
                        }

                        // Request for product information
                        billingService.getProductInfo(productIdList,
                                (bool isSuccess, BillingProductInfoList result, Error error) => {
                                LogDebug("BillingService getProductInfo callback: " + isSuccess);
                                if (isSuccess)
                                {
                                    // Each product in the result is logged as its own block.
                                    BillingProductInfoVector productInfolist = result.getProductList();
                                    foreach (BillingProductInfo info in productInfolist)
                                    {
                                        string productInfo = string.Format("{{\r\nProductId: {0},\r\nCurrency: {1},\r\nPrice: {2},\r\nDisplayPrice: {3},\r\nStoreLocation: {4}\r\n}}",
                                                                    info.getProductId(),
                                                                    info.getCurrency(),
                                                                    info.getPrice(),
                                                                    info.getDisplayPrice(),
                                                                    info.getStoreLocation());
                                        LogDebug(productInfo);
                                    }
                                }
                                else
                                {
                                    LogDebug("Error[" + error.getCode() + "]: " + error.getMessage());
                                }
                        });
                    }
                    y += 60;

                    if (GUI.Button(new Rect(x, y + padding, 300, 50), "InApp Purchase"))
                    {
                        // Purchase parameters are gathered in a dialog; nothing is requested until
                        // its OK button is pressed.
                        dialogWindowId = DialogWindowId.DoPurchaseWindowId;
                    }
                    y += 60;
                }
                break;
            case MenuID.Network:

                // The Network menu restarts the cursor at 420 (the w constant), wherever the Back
                // button left it.
                y = w;

                GUILayout.BeginHorizontal();
                GUI.Label(new Rect(x, y + padding, 70, 40), "Method: ");
                // Combo index i becomes method value i + 1, so the first listed method maps to 1.
                // The offset must match the enum for the request to use the method the user sees.
                networkRequestMethod = (NetworkRequest.Method)(networkRequestMethodComboBox.Show() + 1);
                y += height;
                GUILayout.EndHorizontal();
                
                GUILayout.BeginHorizontal();
                GUI.Label(new Rect(x, y + padding, 70, 40), "Method: ");
                // The cache control is cast straight from the selected index, without the offset
                // used for the method.
                networkRequestCacheControl = (CacheLoadControl)networkRequestCacheControlComboBox.Show();
                y += height;
                GUILayout.EndHorizontal();
                
                GUILayout.BeginHorizontal();
                GUI.Label(new Rect(x, y + padding, 70, 40), "URL: ");
                networkRequestUrl = GUI.TextField(new Rect(x + 70 + padding, y + padding, 220, 40), networkRequestUrl);
                y += height;
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                GUI.Label(new Rect(x, y + padding, 70, 30), string.Format("Headers(split with ';'): "));
                networkRequestHeaders = GUI.TextArea(new Rect(x + 70 + padding, y + padding, 220, 150), networkRequestHeaders);
                y += 160;
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                GUI.Label(new Rect(x, y + padding, 70, 30), string.Format("Body: "));
                networkRequestBody = GUI.TextArea(new Rect(x + 70 + padding, y + padding, 220, 150), networkRequestBody);
                y += 160;
                GUILayout.EndHorizontal();

                // Builds the request only when Send is pressed, from the method, cache control,
                // URL, body and headers chosen above.
                if (GUI.Button(new Rect(x + 60, y + padding, 240, 50), "Send"))
                {
                    LogDebug("NetworkManager start to send request to " + this.networkRequestUrl);

                    NetworkRequest request = new NetworkRequest(networkRequestUrl);
                    LogDebug("method: " + this.networkRequestMethod.ToString());
                    request.setMethod(this.networkRequestMethod);
                    LogDebug("cache control: " + this.networkRequestCacheControl.ToString());
                    request.setCacheLoadControl(this.networkRequestCacheControl);
                    // An empty body skips setBody entirely.
                    if (this.networkRequestBody.Length > 0)
                    {
                        LogDebug("body: '" + this.networkRequestBody + "'");
                        // The request body is encoded with Encoding.Default, whereas the response
                        // below is decoded with Encoding.UTF8.
                        request.setBody(Encoding.Default.GetBytes(this.networkRequestBody));
                    }

                    // Splits headers on ';' and each entry on ':', using only the first two parts.
                    // 'Accept: text/html; X-A: 1' gives two headers, and a value that itself
                    // contains ':' keeps only the part before that colon.
                    string[] headerList = this.networkRequestHeaders.Trim().Split(';');
                    foreach (string headerItem in headerList)
                    {
                        string[] headerKeyValue = headerItem.Trim().Split(':');
                        if (headerKeyValue.Length >= 2)
                        {
                            string headerKey = headerKeyValue[0].Trim();
                            string headerValue = headerKeyValue[1].Trim();
                            // Entries without a colon, or with an empty key or value, are skipped
                            // without a log line.
                            if (headerKey.Length > 0 && headerValue.Length > 0)
                            {
                                LogDebug("add header - '" + headerKey + "':'" + headerValue + "'");
                                request.appendHeader(headerKey, headerValue);
                            }
                        }
                    }

                    // The callback reports success, cache use and connection type. It then logs
                    // either every header and the body, or the status and error message.
                    NetworkManager.getSharedNetworkManager().send(request, (NetworkResponse response) => {
                        LogDebug("NetworkManager send request callback\n\t isSuccess: " + response.isSucceed() + "; isCache: " + response.isCached());
                        LogDebug("\t Connection type: " + response.getConnectionType().ToString());
                        if (response.isSucceed())
                        {
                            LogDebug("------ Response headers ---------");
                            StringStringMap headers = response.getHeaders();
                            foreach (KeyValuePair<string, string> keyValue in headers)
                            {
                                LogDebug(keyValue.Key + ": " + keyValue.Value);
                            }

                            LogDebug("------ Response body ---------");
                            // A null body is logged as (null); otherwise its byte count and then
                            // its text.
                            byte[] body = response.getBody();
                            if (body == null)
                            {
                                LogDebug("(null)");
                            }
                            else
                            {
                                LogDebug(body.Length + "bytes");
                                LogDebug(Encoding.UTF8.GetString(body));
                            }
                        }
                        else
                        {
                            LogDebug("Error[" + response.getStatus() + "]: " + response.getErrorMessage());
                        }
                    });
                }
                break;
            case MenuID.Help:
                // Help buttons only read data and log it; none of them changes SDK state.
                if (GUI.Button(new Rect(x, y + padding, 300, 50), "Sample Version"))
                {
                    LogDebug("-----------------------------------------------\n" + "TridentUnitySample v2.0" + "\n-----------------------------------------------\n");
                }
                y += 60;

                if (GUI.Button(new Rect(x, y + padding, 300, 50), "Device Details"))
                {
                    LogDebug(getDeviceDetails());
                }
                y += 60;

                if (GUI.Button(new Rect(x, y + padding, 300, 50), "Telephony Details"))
                {
                    LogDebug(getTelephonyDetails());
                }
                y += 60;

                break;
        }
    }

    /// <summary>
    /// Updates the dialog window.
    /// </summary>
    /// <returns><c>true</c>, if dialog window was updated, <c>false</c> otherwise.</returns>
    private bool updateDialogWindow()
    {

        // Returns false when no dialog is open, so OnGUI draws the menus; otherwise it draws the
        // modal and returns true.
        if (dialogWindowId == DialogWindowId.None)
        {
            return false;
        }

        // Zero-based offset from the enum. For example, ShowBoardWindowId (1003) minus Start
        // (1000) gives 3, which selects the fourth rectangle and title.
        int index = dialogWindowId - DialogWindowId.Start;

        // The dialog ID doubles as the Unity window ID, and showDialogWindow draws the contents.
        // The rectangle ModalWindow returns is discarded, so the window stays at its fixed
        // rectangle.
        GUI.ModalWindow((int)dialogWindowId, DialogWindowRects[index], showDialogWindow, DialogWindowTitles[index]);
        return true;

    }

    /// <summary>
    /// Shows the dialog window.
    /// </summary>
    /// <param name="windowId">Window identifier.</param>
    private void showDialogWindow(int windowId)
    {
        // Switches on the field rather than on the windowId argument. Both hold the same value,
        // because updateDialogWindow passes the field as the window ID.
        switch (this.dialogWindowId)
        {
            case DialogWindowId.GuestResetConfirmWindowId:
                showGuestResetConfirmWindow();
                break;
            case DialogWindowId.UserDataMigrationWindowId:
                showUserDataMigrationWindow();
                break;
            case DialogWindowId.GetNoticeWindowId:
                showGetNoticeWindow();
                break;
            case DialogWindowId.ShowBoardWindowId:
                showShowBoardWindow();
                break;
            case DialogWindowId.DoPurchaseWindowId:
                showDoPurchaseWindow();
                break;
            // None never reaches this switch, because updateDialogWindow returns before opening a
            // window.
            default:
                break;
        }

    }

    /// <summary>
    /// Shows the guest reset confirm window.
    /// </summary>
    private void showGuestResetConfirmWindow()
    {
        // Fixed prompt text shown as is. The buttons below pass true to create a new guest user or
        // false to cancel, then close the dialog.
        GUI.Label(new Rect(10, 50, 400, 100), "前のプレイデータが残っています、その続きでプレイしますか？それとも最初からプレイしますか？（前のプレイデータが消えます）");

        GUILayout.BeginHorizontal();
        // This dialog opens only from the reset handler, which stores the delegate first, so the
        // field is set whenever these buttons run.
        if (GUI.Button(new Rect(10, 160, 200, 60), "Create New Guest User")) {
            LogDebug("Guest User Reset Confirm Result: create a new guest user");
            resetGuestUserHandlerCallback(true); // create
            dialogWindowId = DialogWindowId.None;
        }
        // The Cancel button is 50 wide (200 - 150) and sits 210 pixels to the right of the first
        // button.
        if (GUI.Button(new Rect(10 + 210, 160, 200 - 150, 60), "Cancel")) {
            LogDebug("Guest User Reset Confirm Result: don't create a new guest user");
            resetGuestUserHandlerCallback(false); // cancel
            dialogWindowId = DialogWindowId.None;
        }
        GUILayout.EndHorizontal();

    }

    /// <summary>
    /// Shows the user data migration window.
    /// </summary>
    private void showUserDataMigrationWindow()
    {
        // Fixed prompt text shown as is. Each of the three buttons passes one
        // AuthUserDataMigrationOption to the stored delegate and closes the dialog.
        GUI.Label(new Rect(10, 50, 400, 100), "ログインしようとするアカウントはすでにプレイデータが存在します。\n現在のプレイデータを放棄してそのアカウントでログインするか、それともアカウントのデータを放棄し、現在のプレイデータをアカウントのほうに引ておい継ぎするか選択してください。");

        GUILayout.BeginHorizontal();
        // Buttons are 130 wide and spaced 140 apart, so all three fit across the 420-wide window.
        if (GUI.Button(new Rect(10, 160, 130, 60), "Load data"))
        {
            LogDebug("User data migration: Load previous user data");
            userDataMigrationHandlerCallback(AuthUserDataMigrationOption.AuthLoadExistingUserData); // loadExistingData
            dialogWindowId = DialogWindowId.None;
        }
        if (GUI.Button(new Rect(10 + 140, 160, 130, 60), "Migrate current data"))
        {
            LogDebug("User data migration: Migrate current user data");
            userDataMigrationHandlerCallback(AuthUserDataMigrationOption.AuthMigrateCurrentUserData); // keepCurrentData
            dialogWindowId = DialogWindowId.None;
        }
        if (GUI.Button(new Rect(10 + 280, 160, 130, 60), "Cancel Authorization"))
        {
            LogDebug("User data migration: user canceled current authorization");
            userDataMigrationHandlerCallback(AuthUserDataMigrationOption.AuthMigrationUserCancel); // userCanceled
            dialogWindowId = DialogWindowId.None;
        }
        GUILayout.EndHorizontal();

    }

    /// <summary>
    /// Shows the get notice window.
    /// </summary>
    private void showGetNoticeWindow()
    {
        // Coordinates are relative to the 420 by 500 window, and the cursor restarts at (15, 15)
        // on every draw.
        this.x = 15;
        y = 15;
        GUILayout.BeginVertical();
        // The Request Server flag is passed as the first getNotice argument in both branches
        // below.
        noticeGetNoticeIsRequestServer = GUI.Toggle(new Rect(x, y + padding, 300, 30), noticeGetNoticeIsRequestServer, "Request Server");
        y += subHeight;

        useCustomNoticeTypes = GUI.Toggle(new Rect(x, y + padding, width - x - 100, 40), useCustomNoticeTypes, "Cutomize Notice Types");
        y += subHeight;

        // The five type toggles appear only while customization is on. Each row advances 35 (30 +
        // 10 / 2), so with all of them shown the OK row lands at y = 270, drawn at 280.
        if (useCustomNoticeTypes)
        {
            noticeGetNoticeContainsForceUpdate = GUI.Toggle(new Rect(x + 100 + padding, y + padding, 300, 30), noticeGetNoticeContainsForceUpdate, "ForceUpdate Notice");
            y += minHeight + padding / 2;
            noticeGetNoticeContainsMaintenance = GUI.Toggle(new Rect(x + 100 + padding, y + padding, 300, 30), noticeGetNoticeContainsMaintenance, "Maintenance Notice");
            y += minHeight + padding / 2;
            noticeGetNoticeContainsUpdate = GUI.Toggle(new Rect(x + 100 + padding, y + padding, 300, 30), noticeGetNoticeContainsUpdate, "Update Notice");
            y += minHeight + padding / 2;
            noticeGetNoticeContainsSystem = GUI.Toggle(new Rect(x + 100 + padding, y + padding, 300, 30), noticeGetNoticeContainsSystem, "System Notice");
            y += minHeight + padding / 2;
            noticeGetNoticeContainsPage = GUI.Toggle(new Rect(x + 100 + padding, y + padding, 300, 30), noticeGetNoticeContainsPage, "Page Notice");
            y += minHeight + padding / 2;
        }

        GUILayout.BeginHorizontal();
        // OK closes the dialog whether or not the notice service was found; results arrive later
        // through the callback.
        if (GUI.Button(new Rect(x, y + padding, 80, 50), "OK"))
        {
            LCNoticeService lcNoticeService = ServiceManager.getInstance().getService<LCNoticeService>(ServiceType.ServiceLAN);
            if (lcNoticeService != null)
            {
                // With customization, the enabled types are gathered in a fixed order:
                // ForceUpdate, Maintenance, Update, System, Page. They are collected first as log
                // text, then as the array passed to getNotice. With every toggle off, an empty
                // array is sent.
                if (useCustomNoticeTypes)
                {
                    string debugInfo = "[\n";
                    if (noticeGetNoticeContainsForceUpdate)
                    {
                        debugInfo += "\t" + LCNoticeServiceType.LCNoticeForceUpdate.ToString() + ",\n"; 
                    }

                    if (noticeGetNoticeContainsMaintenance)
                    {
                        debugInfo += "\t" + LCNoticeServiceType.LCNoticeMaintenance.ToString() + ",\n"; 
                    }

                    if (noticeGetNoticeContainsUpdate)
                    {
                        debugInfo += "\t" + LCNoticeServiceType.LCNoticeUpdate.ToString() + ",\n"; 
                    }

                    if (noticeGetNoticeContainsSystem)
                    {
                        debugInfo += "\t" + LCNoticeServiceType.LCNoticeSystem.ToString() + ",\n"; 
                    }

                    if (noticeGetNoticeContainsPage)
                    {
                        debugInfo += "\t" + LCNoticeServiceType.LCNoticePage.ToString() + ",\n"; 
                    }

                    debugInfo += "]";
                    LogDebug(string.Format("LCNoticeService - GetNotice {{\n\tisRequestToServer: {0},\n\tnoticeTypeList: {1}\n}}", noticeGetNoticeIsRequestServer, debugInfo));

                    // ArrayList.ToArray(typeof(LCNoticeServiceType)) creates a typed array, which
                    // is why the cast to LCNoticeServiceType[] below is valid.
                    ArrayList list = new ArrayList();
                    if (noticeGetNoticeContainsForceUpdate)
                    {
                        list.Add(LCNoticeServiceType.LCNoticeForceUpdate);
                    }

                    if (noticeGetNoticeContainsMaintenance)
                    {
                        list.Add(LCNoticeServiceType.LCNoticeMaintenance);
                    }

                    if (noticeGetNoticeContainsUpdate)
                    {
                        list.Add(LCNoticeServiceType.LCNoticeUpdate);
                    }

                    if (noticeGetNoticeContainsSystem)
                    {
                        list.Add(LCNoticeServiceType.LCNoticeSystem);
                    }

                    if (noticeGetNoticeContainsPage)
                    {
                        list.Add(LCNoticeServiceType.LCNoticePage);
                    }
                    lcNoticeService.getNotice(noticeGetNoticeIsRequestServer, (LCNoticeServiceType[])list.ToArray(typeof(LCNoticeServiceType)), 
                        (bool isSuccess, NotificationPayload payload, Error error) => {
                            LogDebug("LCNoticeService - GetNotice callback: isSuccess: " + isSuccess);
                            if (isSuccess)
                            {
                                int addedNoticesCount = payload.getAddedNoticesCount();
                                LogDebug("new notices count: " + addedNoticesCount);
                                NotificationAppInfo appInfo = payload.getAppInfo();
                                // On success, the app info and its extras are logged first, then
                                // each notification.
                                string appInfoBuffer = string.Format("{{\n\tversion: {0},\n\tmarketAppLink: {1},\n\tmarketBrowserLink: {2},\n", appInfo.getVersion(), appInfo.getMarketAppLink(), appInfo.getMarketBrowserLink());
                                appInfoBuffer += "\textras: {\n";
                                foreach (KeyValuePair<string, string> keyValue in appInfo.getExtras())
                                {
                                    appInfoBuffer += "\t\t" + keyValue.Key + ": " + keyValue.Value + ",\n";
                                }
                                appInfoBuffer += "\t}\n}";
                                LogDebug("noticeAppInfo: " + appInfoBuffer);

                                NotificationInfoList noticeInfoList = payload.getNotificationInfoList();
                                int index = 0;
                                string notificationInfoListBuffer = "[\n";
                                // Each notification's extras are flattened into a brace-wrapped
                                // string before the main format call.
                                foreach (NotificationInfo notificationInfo in noticeInfoList)
                                {
                                    string extras = "{";
                                    foreach (KeyValuePair<string, string> keyValue in notificationInfo.getExtras())
                                    {
                                        extras += "\t\t\t" + keyValue.Key + ": " + keyValue.Value + ",\n";
                                    }
                                    extras += "\t\t }";

                                    // Placeholder {18} is the running counter, so the listing
                                    // starts at [0]; the other placeholders follow the numbered
                                    // getters.
                                    notificationInfoListBuffer += string.Format ("\t[{18}]{{\t\t noticeId:      {0},\n" +
                                            "\t\t revision:      {1},\n" +
                                            "\t\t status:        {2},\n" +
                                            "\t\t type:          {3},\n" +
                                            "\t\t title:         {4},\n" +
                                            "\t\t content:       {5},\n" +
                                            "\t\t contentUrl:    {6},\n" +
                                            "\t\t format:        {7},\n" +
                                            "\t\t immediately:   {8},\n" +
                                            "\t\t startupOnly:   {9},\n" +
                                            "\t\t repeat:        {10},\n" +
                                            "\t\t interval:      {11},\n" +
                                            "\t\t buttonType:    {12},\n" +
                                            "\t\t marketAppLink: {13},\n" +
                                            "\t\t open:          {14},\n" +
                                            "\t\t close:         {15},\n" +
                                            "\t\t link:          {16},\n" +
                                            "\t\t extras:        {17}\n" +
                                            "\t}},\n", 
                                            notificationInfo.getNoticeId(), //0
                                            notificationInfo.getRevision(), //1
                                            notificationInfo.getStatus().ToString(), //2
                                            notificationInfo.getType().ToString(), //3
                                            notificationInfo.getTitle(), //4
                                            notificationInfo.getContent(), //5
                                            notificationInfo.getContentUrl(), //6
                                            notificationInfo.getFormat(), //7
                                            notificationInfo.getImmediately(), //8
                                            notificationInfo.getStartupOnly(), //9
                                            notificationInfo.getRepeat(), //10
                                            notificationInfo.getInterval(), //11
                                            notificationInfo.getBtnType(), //12
                                            notificationInfo.getMarketAppLink(), //13
                                            notificationInfo.getOpen(), //14
                                            notificationInfo.getClose(), //15
                                            notificationInfo.getLink(), //16
                                            extras, //17
                                            index++
                                    );
                                }

                                notificationInfoListBuffer += "]";

                                LogDebug("notifications[" + noticeInfoList.Count + "]: " + notificationInfoListBuffer);
                            }
                            else
                            {
                                LogDebug("Error[" + error.getCode() + "]: " + error.getMessage());
                            }
                        });
                }
                else
                {
                    // Without customization, the overload without a type list is used. Its
                    // callback logs the same fields as the customized branch.
                    LogDebug(string.Format("LCNoticeService - GetNotice( isRequestToServer: {0} )", noticeGetNoticeIsRequestServer));
                    lcNoticeService.getNotice(noticeGetNoticeIsRequestServer, 
                        (bool isSuccess, NotificationPayload payload, Error error) => {
                        LogDebug("LCNoticeService - GetNotice callback: isSuccess: " + isSuccess);
                        if (isSuccess)
                        {
                            int addedNoticesCount = payload.getAddedNoticesCount();
                            LogDebug("new notices count: " + addedNoticesCount);
                            NotificationAppInfo appInfo = payload.getAppInfo();
                            string appInfoBuffer = string.Format("{{\n\tversion: {0},\n\tmarketAppLink: {1},\n\tmarketBrowserLink: {2},\n", appInfo.getVersion(), appInfo.getMarketAppLink(), appInfo.getMarketBrowserLink());
                            appInfoBuffer += "\textras: {\n";
                            foreach (KeyValuePair<string, string> keyValue in appInfo.getExtras())
                            {
                                appInfoBuffer += "\t\t" + keyValue.Key + ": " + keyValue.Value + ",\n";
                            }
                            appInfoBuffer += "\t}\n}";
                            LogDebug("noticeAppInfo: " + appInfoBuffer);

                            NotificationInfoList noticeInfoList = payload.getNotificationInfoList();
                            int index = 0;
                            string notificationInfoListBuffer = "[\n";
                            foreach (NotificationInfo notificationInfo in noticeInfoList)
                            {
                                string extras = "{";
                                foreach (KeyValuePair<string, string> keyValue in notificationInfo.getExtras())
                                {
                                    extras += "\t\t\t" + keyValue.Key + ": " + keyValue.Value + ",\n";
                                }
                                extras += "\t\t }";

                                notificationInfoListBuffer += string.Format ("\t[{18}]{{\t\t noticeId:      {0},\n" +
                                    "\t\t revision:      {1},\n" +
                                    "\t\t status:        {2},\n" +
                                    "\t\t type:          {3},\n" +
                                    "\t\t title:         {4},\n" +
                                    "\t\t content:       {5},\n" +
                                    "\t\t contentUrl:    {6},\n" +
                                    "\t\t format:        {7},\n" +
                                    "\t\t immediately:   {8},\n" +
                                    "\t\t startupOnly:   {9},\n" +
                                    "\t\t repeat:        {10},\n" +
                                    "\t\t interval:      {11},\n" +
                                    "\t\t buttonType:    {12},\n" +
                                    "\t\t marketAppLink: {13},\n" +
                                    "\t\t open:          {14},\n" +
                                    "\t\t close:         {15},\n" +
                                    "\t\t link:          {16},\n" +
                                    "\t\t extras:        {17}\n" +
                                    "\t}},\n", 
                                    notificationInfo.getNoticeId(), //0
                                    notificationInfo.getRevision(), //1
                                    notificationInfo.getStatus().ToString(), //2
                                    notificationInfo.getType().ToString(), //3
                                    notificationInfo.getTitle(), //4
                                    notificationInfo.getContent(), //5
                                    notificationInfo.getContentUrl(), //6
                                    notificationInfo.getFormat(), //7
                                    notificationInfo.getImmediately(), //8
                                    notificationInfo.getStartupOnly(), //9
                                    notificationInfo.getRepeat(), //10
                                    notificationInfo.getInterval(), //11
                                    notificationInfo.getBtnType(), //12
                                    notificationInfo.getMarketAppLink(), //13
                                    notificationInfo.getOpen(), //14
                                    notificationInfo.getClose(), //15
                                    notificationInfo.getLink(), //16
                                    extras, //17
                                    index++
                                );
                            }

                            notificationInfoListBuffer += "]";

                            LogDebug("notifications[" + noticeInfoList.Count + "]: " + notificationInfoListBuffer);
                        }
                        else
                        {
                            LogDebug("Error[" + error.getCode() + "]: " + error.getMessage());
                        }
                    });
                }
            }
            dialogWindowId = DialogWindowId.None;
        }

        if (GUI.Button(new Rect(x + 90, y + padding, 80, 50), "Cancel"))
        {
            dialogWindowId = DialogWindowId.None;
        }
        GUILayout.EndHorizontal();

        GUILayout.EndVertical();
    }

    /// <summary>
    /// Shows the user show board window.
    /// </summary>
    private void showShowBoardWindow()
    {
        // Same window-relative cursor reset as the Get Notice dialog.
        this.x = 15;
        y = 15;
        GUILayout.BeginVertical();
        GUILayout.BeginHorizontal();
        GUI.Label(new Rect(x, y + padding, 80, 40), "Board Type: ");
        // The category comes from the combo's selected index cast to the enum, so list order and
        // enum values must agree.
        noticeBoardCategory = (LCNoticeServiceBoardCategory)noticeBoardCategoryComboBox.Show();
        y += height;
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUI.Label(new Rect(x, y + padding, 80, 30), "Document ID: ");
        noticeBoardDocumentId = GUI.TextField(new Rect(x + 80 + padding, y + padding, 100, 30), noticeBoardDocumentId);
        y += subHeight;
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUI.Label(new Rect(x, y + padding, 80, 30), "Board Title: ");
        noticeBoardTitle = GUI.TextField(new Rect(x + 80 + padding, y + padding, 100, 30), noticeBoardTitle);
        y += subHeight;
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        if (GUI.Button(new Rect(x, y + padding, 80, 50), "OK"))
        {
            LCNoticeService lcNoticeService = ServiceManager.getInstance().getService<LCNoticeService>(ServiceType.ServiceLAN);
            if (lcNoticeService != null)
            {               
                LogDebug(string.Format("LCNoticeService - ShowBoard: category: {0}, documentId: {1}, title: {2}", noticeBoardCategory.ToString(), noticeBoardDocumentId, noticeBoardTitle));
                // showBoard gives no callback here, so only the request is logged.
                lcNoticeService.showBoard(noticeBoardCategory, noticeBoardDocumentId, noticeBoardTitle);
            }
            // The dialog closes after OK even when the notice service lookup returns null.
            dialogWindowId = DialogWindowId.None;
        }

        if (GUI.Button(new Rect(x + 90, y + padding, 80, 50), "Cancel"))
        {
            dialogWindowId = DialogWindowId.None;
        }
        GUILayout.EndHorizontal();

        GUILayout.EndVertical();
    }

    /// <summary>
    /// Shows the user do purchase window.
    /// </summary>
    private void showDoPurchaseWindow()
    {
        // Starts 10 pixels lower than the other dialogs (padding + 15 = 25).
        this.x = 15;
        y = padding + 15;
        GUILayout.BeginVertical();

        GUILayout.BeginHorizontal();
        GUI.Label(new Rect(x, y + padding, 90, 40), "Product ID: ");
        billingProductId = GUI.TextField(new Rect(x + 90 + padding, y + padding, 200, 40), billingProductId);
        y += height;
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUI.Label(new Rect(x, y + padding, 90, 40), "CP ID: ");
        billingCpId = GUI.TextField(new Rect(x + 90 + padding, y + padding, 200, 40), billingCpId);
        y += height;
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUI.Label(new Rect(x, y + padding, 90, 40), "Service URL: ");
        billingServiceUrl = GUI.TextField(new Rect(x + 90 + padding, y + padding, 200, 40), billingServiceUrl);
        y += height;
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUI.Label(new Rect(x, y + padding, 90, 40), "Return Param: ");
        billingReturnParam = GUI.TextField(new Rect(x + 90 + padding, y + padding, 200, 40), billingReturnParam);
        y += height;
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUI.Label(new Rect(x, y + padding, 90, 40), "Shop Order ID: ");
        billingShopOrderId = GUI.TextField(new Rect(x + 90 + padding, y + padding, 200, 40), billingShopOrderId);
        y += height;
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUI.Label(new Rect(x, y + padding, 90, 40), "Comment: ");
        billingComment = GUI.TextField(new Rect(x + 90 + padding, y + padding, 200, 40), billingComment);
        y += height;
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        // Six rows of 50 put the OK and Cancel row at y = 325, drawn at 335 inside the 500-high
        // window.
        if (GUI.Button(new Rect(x, y + padding, 80, 50), "OK"))
        {
            BillingService billingService = ServiceManager.getInstance().getService<BillingService>(ServiceType.ServiceBilling);
            if (billingService != null) {
                LogDebug(string.Format("BillingService - DoPurchase {{\n" +
                    "\t productId:      {0},\n" +
                    "\t cpId:           {1},\n" +
                    "\t serviceUrl:     {2},\n" +
                    "\t returnParam:    {3},\n" +
                    "\t shopOrderId:    {4},\n" +
                    "\t comment:        {5}\n" +
                    "}}", this.billingProductId, this.billingCpId, this.billingServiceUrl, this.billingReturnParam, this.billingShopOrderId, this.billingComment));
                // doPurchase takes productId, cpId and serviceUrl, then the callback, then
                // returnParam, shopOrderId and comment. The order matters because all these
                // strings share one type.
                billingService.doPurchase(this.billingProductId, 
                    this.billingCpId, 
                    this.billingServiceUrl, 
                    (bool isSuccess, string result, string returnParam, Error error) => {
                        LogDebug("BillingService - DoPurchase callback: isSuccess: " + isSuccess);
                        // result is logged whenever it is present, even on failure. returnParam is
                        // logged only on success and the error only on failure.
                        if (result != null)
                        {
                            LogDebug("\tresult: " + result);
                        }

                        if (isSuccess)
                        {
                            LogDebug("\treturnParam: " + returnParam);
                        }
                        else
                        {
                            LogDebug("\tError[" + error.getCode() + "]: " + error.getMessage());
                        }
                    }, 
                    this.billingReturnParam, 
                    this.billingShopOrderId,
                    this.billingComment);
                }
            // The dialog closes as soon as the request is sent; the outcome shows up later in the
            // log.
            dialogWindowId = DialogWindowId.None;
        }

        if (GUI.Button(new Rect(x + 90, y + padding, 80, 50), "Cancel"))
        {
            dialogWindowId = DialogWindowId.None;
        }
        GUILayout.EndHorizontal();

        GUILayout.EndVertical();
    }
}
