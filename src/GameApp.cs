/*
 * Runs the startup sequence from title screen to first game scene. On a fresh launch, Awake
 * applies device settings and loads the locally stored statics and locale, then PreInit waits for
 * the network, initializes the LINE SDK and the native plugin, shows the title and starts
 * PostInit. On re-login, Awake clears cached user and friend data and shows the title, which
 * starts PostInit itself. PostInit logs in, loads game data, refreshes the locale, downloads
 * bundles on first launch only, fetches stage and friend data and then picks the next scene.
 * Coroutines hand off through member flags that callbacks set and polling loops reset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LineSDK;
using AldeLia;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameApp : SYTARABehaviour
{
	/// <summary>
	/// CheckDeployURL rewrites only URLs containing this prefix, replacing it with the stage or
	/// service prefix below.
	/// </summary>
	private const string DEV_URL_PREFIX = "https://static.example/dev/";

	private const string STAGE_URL_PREFIX = "https://cdn.example/Alpha/";

	private const string SERVICE_URL_PREFIX = "https://cdn.example/Real/";

	[SerializeField]
	private TitleUI titleUI;

	/// <summary>
	/// Passed to LoginManager.Instance.InitializeGame during PostInit.
	/// </summary>
	public bool isResetStatics;

	/// <summary>
	/// Set only by a successful OnCompleteInitLine; InitLine polls it and resets it so a later wait
	/// starts from false.
	/// </summary>
	private bool _isCompleteInitLine;

	/// <summary>
	/// Locale URL from the statics loaded at Awake; PostInit compares it with the URL from the
	/// server statics to decide whether to download again.
	/// </summary>
	private string _localeUrl;

	private bool _localeSuccess;

	private string _staticLocale;

	/// <summary>
	/// Set by the CheckNetwork callback on success; InitLine and RetryInitLine consume it and set
	/// it back to false.
	/// </summary>
	private bool _isConnected;

	/// <summary>
	/// True while the CDN download runs; PostInit polls it until a run of Co_DownloadCDN reaches
	/// its end, including a run restarted after a download error.
	/// </summary>
	private bool _waiting;

	private bool _isLoaded;

	public GameApp() : base()
	{
		return;
	}

	private void Awake()
	{
		this.titleUI.Init(this);
		// Re-login skips device setup and plugin initialization; ShowTitle(false) starts PostInit
		// on its own.
		if (AppManager.it.isReLogin)
		{
			AppManager.ClearUserModel();
			AppManager.ClearSNSFriend();
			PopupManager.it.SetLoadingVisible(false);
			base.StartCoroutine(this.ShowTitle(false));
			return;
		}
		AppManager.it.isFirstLogin = true;
		Input.multiTouchEnabled = true;
		// 0x3c is 60 frames per second; a sleepTimeout of -2 is Unity's
		// SleepTimeout.SystemSetting.
		Application.targetFrameRate = 0x3c;
		Screen.sleepTimeout = -2;
		Statics.Instance.LoadLocalStatics();
		// With no locale the URL is empty and _localeSuccess is false, so PostInit treats the
		// local locale as unusable.
		this._localeUrl = ((Statics.Instance.locale != null) ? Statics.Instance.locale.GetUrl() : string.Empty);
		this._localeSuccess = (Statics.Instance.locale != null) && Statics.Instance.locale.LoadFromLocal(this._localeUrl);
		UrlImageLoader.it.Init(PathManager.GetDocumentsPath(), null, null, 604800000.0, 50, 0x15e);
		AES.Initalize(AES.GetGeneratedKey());
		base.StartCoroutine(this.PreInit());
		return;
	}

	private IEnumerator ShowTitle(bool isInitialLaunch)
	{
		SYTARADebug.Log("Show Title");
		LogManager.SendSequentialEvent(LogManager.UserInflow_ITEM.SPLASH);
		this.titleUI.Localize();
		this.titleUI.ChangeButtonToCoreInfo();
		if (ServerStatic.LineGameEvent.IsValid(ServerStatic.LineGameEvent.EventID.event_title_image))
		{
		}
		yield return new WaitForSeconds(1f);
		this.titleUI.SetVisibleSplash(false);
		SoundManager.it.InTitleBGM();
		// On first launch PreInit starts PostInit after this coroutine returns, so starting it
		// here as well would run it twice.
		if (!isInitialLaunch)
		{
			base.StartCoroutine(this.PostInit());
		}
		yield break;
	}

	private IEnumerator PreInit()
	{
		SYTARADebug.Log("Start Pre App Initializing...");
		// The user locale is changed only after the SDK has finished initializing, and before the
		// plugins start.
		yield return base.StartCoroutine(this.InitLine());
		PopupLanguage.SetLineLanguage();
		Statics.Instance.locale.ChangeUserLocaleTo(PopupLanguage.GetUserLanguage());
		yield return base.StartCoroutine(this.InitializePlugins());
		SYTARADebug.Log("End of Pre App Initializing");
		yield return base.StartCoroutine(this.ShowTitle(true));
		base.StartCoroutine(this.PostInit());
		yield break;
	}

	private IEnumerator InitLine()
	{
		this.CheckNetwork();
		// A failed check shows an alert whose button runs CheckNetwork again, so this loop waits
		// through any number of retries.
		while (!this._isConnected)
		{
			yield return new WaitForEndOfFrame();
		}
		// Reset so that the next wait on a network check, such as in RetryInitLine, does not pass
		// at once.
		this._isConnected = false;
		Sns.SetPlatform(Sns.Platform.Line);
		Sns.Instance.Init(new Sns.Callback(this.OnCompleteInitLine));
		// A failed init does not end this wait; the retry path calls Init again with the same
		// callback, and only a success releases the loop.
		while (!this._isCompleteInitLine)
		{
			yield return null;
		}
		this._isCompleteInitLine = false;
		yield break;
	}

	private IEnumerator RetryInitLine()
	{
		this.CheckNetwork();
		while (!this._isConnected)
		{
			yield return new WaitForEndOfFrame();
		}
		this._isConnected = false;
		Sns.Instance.Init(new Sns.Callback(this.OnCompleteInitLine));
		yield break;
	}

	private void OnCompleteInitLine(bool isSuccess)
	{
		if (!isSuccess)
		{
			TridentSDKManager.Instance.SendNeloLog(Trident.NeloServiceLogType.NeloServiceLogError, ENelo.ENeloPlace.GAME_APP.ToString(), string.Empty, ENelo.ENeloErrorMessage.FAILED_TRIDENT_SDK_INITIALIZE.ToString(), "GameApp_InitLine");
			// On failure the player can only retry. The retry runs the network check and the SDK
			// init again, while the running InitLine keeps waiting.
			PopupManager.it.Alert(string.Format("{0}\n{1}\n(SDK Failed)", ELocale.ERR_ERROR.ToString().Locale(), ELocale.ERR_TRYAGAIN.ToString().Locale()), (Hashtable Hashtable) => {
				base.StartCoroutine(this.RetryInitLine());
			}, PopupType.SystemPopup);
		}
		else
		{
			SYTARADebug.Log("Line SDK initialized successfully.");
			this._isCompleteInitLine = true;
			(Sns.Instance as SnsDataLine).StartGrowthy();
		}
		return;
	}

	private IEnumerator InitializePlugins()
	{
		SYTARADebug.Log("[INIT_STEP] InitializePlugins...");
		// A local flag captured by the callback, so this wait does not share state with other
		// coroutines.
		bool waiting = true;
		WeltabexNativeExtension.Instance.Initialize(delegate(string inStatus, SimpleJSON.JSONNode inResult)
		{
			SYTARADebug.Log(string.Format("device_name: {0}\ncarrier: {1}\nos_version: {2}\ncountry: {3}\napp_params: {4}\napi_level: {5}", new object[] { inResult[SytaraNativeStringKeys.Params.device_name].Value, inResult[SytaraNativeStringKeys.Params.carrier].Value, inResult[SytaraNativeStringKeys.Params.os_version].Value, inResult[SytaraNativeStringKeys.Params.country].Value, inResult[SytaraNativeStringKeys.Params.app_params].Value, inResult[SytaraNativeStringKeys.Params.api_level].Value }));
			waiting = false;
		});
		// Only completion of the native call is awaited; the device fields it returns are only
		// logged.
		while (waiting)
		{
			yield return new WaitForEndOfFrame();
		}
		yield break;
	}

	private IEnumerator PostInit()
	{
		SYTARADebug.Log("Start Post App Initializing...");
		if (!AppManager.it.isReLogin)
		{
			AndroidButtonManager.it.Start();
		}
		WeltabexNativeExtension.Instance.CancelLocalNotificationAll();
		// Loading steps advance from 1 to 10 as PostInit moves through its stages.
		this.titleUI.SetLoadingInfo(1);
		this.titleUI.SetLoadingInfo(2);
		yield return base.StartCoroutine(this.Co_LineLogin());
		LogManager.SendSequentialEvent(LogManager.UserInflow_ITEM.GAME_LOGIN_S);
		this.titleUI.SetLoadingInfo(3);
		yield return base.StartCoroutine(LoginManager.Instance.InitializeGame(null, this.isResetStatics));
		LogManager.SendSequentialEvent(LogManager.UserInflow_ITEM.GAME_LOGIN_E);
		DataManager.it.SyncStatics();
		this.titleUI.SetLoadingInfo(4);
		this._staticLocale = ((Statics.Instance.locale != null) ? Statics.Instance.locale.GetUrl() : string.Empty);
		// Example: the local locale loaded from URL A and the server statics give URL B, so B is
		// downloaded; if the local load failed, even an unchanged URL is downloaded; an empty
		// server URL never triggers a download.
		if ((!this._localeSuccess || this._localeUrl != this._staticLocale) && !(this._staticLocale == string.Empty))
		{
			yield return base.StartCoroutine(this.DownloadLocale(this._staticLocale));
		}
		// If the locale cannot switch to the user's language, the file for that language is
		// fetched instead.
		if (!Statics.Instance.locale.ChangeUserLocaleTo(PopupLanguage.GetUserLanguage()))
		{
			yield return base.StartCoroutine(this.DownloadLocale(Statics.Instance.locale.GetUrlForUserSelection(PopupLanguage.GetUserLanguage())));
		}
		// CDN bundles, sprite generation and the popup and effect preloads run only on first
		// launch.
		if (!AppManager.it.isReLogin)
		{
			LogManager.SendSequentialEvent(LogManager.UserInflow_ITEM.CDN_DOWNLOAD_S);
			this._waiting = true;
			// Started by name so that DownloadAssetBundle and DownloadLanguagePack can stop and
			// restart it under the same name after an error.
			yield return base.StartCoroutine("Co_DownloadCDN");
			while (this._waiting)
			{
				yield return new WaitForEndOfFrame();
			}
			yield return base.StartCoroutine("Co_GenerateSprite");
			yield return base.StartCoroutine("Co_PreloadPopup");
			yield return base.StartCoroutine("Co_PreloadEffect");
		}
		this.titleUI.SetLoadingInfo(7);
		yield return base.StartCoroutine(LoginManager.Instance.GetMyStage());
		yield return base.StartCoroutine(LoginManager.Instance.GetMyEpisode());
		this.titleUI.SetLoadingInfo(8);
		yield return base.StartCoroutine(LoginManager.Instance.LoadSNSFriends());
		this.titleUI.SetLoadingInfo(9);
		yield return base.StartCoroutine(LoginManager.Instance.SetupGameServiceServerModel());
		this.titleUI.SetLoadingInfo(10);
		yield return base.StartCoroutine(LoginManager.Instance.GetFriendStage());
		LoginManager.Instance.SendGrowthyProfile();
		LoginManager.Instance.SetNotification();
		// Both flags are cleared before the scene changes, so only a later re-login sets isReLogin
		// again.
		AppManager.it.isFirstLogin = false;
		AppManager.it.isReLogin = false;
		this.ReplaceWorldMap();
		yield break;
	}

	private void CheckNetwork()
	{
		// Each failure shows a popup whose button starts a new check; _isConnected is set only on
		// success.
		base.StartCoroutine(AppManager.it.CheckInternetConnection(delegate(bool isSuccess)
		{
			if (isSuccess)
			{
				this._isConnected = true;
			}
			else
			{
				PopupManager.it.Alert(string.Format("{0}\n{1}", ELocale.ERR_NOT_CONNECTED.ToString().Locale(), ELocale.ERR_CHECK_NETWORK_AND_RETRY.ToString().Locale()), delegate(Hashtable Hashtable)
				{
					this.CheckNetwork();
				}, PopupType.SystemPopup);
			}
		}));
		return;
	}

	private void SetNotification()
	{
		TridentSDKManager.Instance.GetPushNotificationStatus(delegate(bool enable)
		{
			AlertManager.Instance.pushEnabled = enable;
		});
		AlertManager.Instance.messageEnabled = ServerModel.Instance.user_data.msg_blocked.IntValue() == 0;
		AppManager.it.SetUserPushNoticicationStatus();
		return;
	}

	private IEnumerator Co_PreloadPopup()
	{
		// Runs only when the mission popup is not cached and the next scene name contains "Game".
		// Each PreloadPopup enum name is resolved with Type.GetType, so the names must match popup
		// class names. The popups are created hidden and then removed.
		if (!PopupManager.it.ContainsCachePopup(Type.GetType(PreloadPopup.PopupMission.ToString())) && GameState.nextSceneName.Contains("Game"))
		{
			Array popupTypes = Enum.GetValues(typeof(PreloadPopup));
			int i = 0;
			while (i < popupTypes.Length)
			{
				BasePopup popup = PopupManager.it.CreatePopUp(Type.GetType(popupTypes.GetValue(i).ToString()), PopupType.SystemPopup);
				popup.gameObject.SetActive(false);
				i++;
			}
			PopupManager.it.RemoveAll();
		}
		yield return null;
		yield break;
	}

	private IEnumerator Co_PreloadEffect()
	{
		bool waiting = true;
		GameEffectManager.it.LoadResouces(delegate
		{
			SYTARADebug.Log("OnComplete PreloadEffect");
			waiting = false;
		});
		while (waiting)
		{
			yield return null;
		}
		yield break;
	}

	private IEnumerator Co_GenerateSprite()
	{
		List<string> theme_resources = new List<string>();
		// Collects the key of every block resource, in dictionary order, and hands them to
		// ThemeResourceManager in one call.
		List<int> keys = new List<int>(Statics.Instance.block_resources.Keys);
		int i = 0;
		while (i < keys.Count)
		{
			ServerStatic.BlockResources resources = Statics.Instance.block_resources[keys[i]];
			theme_resources.Add(resources.key);
			i++;
		}
		ThemeResourceManager.it.GenerateSprite(theme_resources);
		yield return null;
		yield break;
	}

	private IEnumerator Co_LineLogin()
	{
		bool waiting = true;
		bool isAuthorized = false;
		SYTARADebug.Log("[INIT_STEP] Refresh Token...");
		// The token refresh and the LAN check run only on first launch; on re-login isAuthorized
		// stays false.
		if (!AppManager.it.isReLogin)
		{
			(Sns.Instance as SnsDataLine).RefreshToken(delegate(bool isSuccess)
			{
				isAuthorized = isSuccess;
				waiting = false;
			});
			while (waiting)
			{
				yield return null;
			}
			waiting = true;
			LogManager.SendSequentialEvent(LogManager.UserInflow_ITEM.SDK_NOTICE_S);
			// The result of CheckLAN is ignored; only its completion is awaited.
			base.StartCoroutine(AppManager.it.CheckLAN(delegate(bool onCheck)
			{
				waiting = false;
			}));
			while (waiting)
			{
				yield return null;
			}
			LogManager.SendSequentialEvent(LogManager.UserInflow_ITEM.SDK_NOTICE_E);
		}
		// After logging out, this waits until Sns reports a login again, for example after the
		// player uses the buttons that OnLogout shows.
		if (AppManager.it.isReLogin)
		{
			SYTARADebug.Log("ReLogin ::Logging out");
			Sns.Instance.Logout(new Sns.Callback(this.OnLogout));
			while (!Sns.Instance.isLogin)
			{
				yield return null;
			}
		}
		// Traced cases: token refresh failed, so login buttons show; refresh succeeded and
		// FIRST_INSTALL is still 0, so a logout runs and OnLogout shows the buttons; otherwise the
		// start button shows. FIRST_INSTALL is then set to 1, so the forced logout happens only on
		// the first run.
		while (!Sns.Instance.isLogin)
		{
			if (!isAuthorized)
			{
				this.titleUI.ShowLoginBtns(true);
			}
			else if (PlayerPrefs.GetInt("FIRST_INSTALL") == 0)
			{
				SYTARADebug.Log("App's First Installation! Logout.....!!!");
				Sns.Instance.Logout(new Sns.Callback(this.OnLogout));
			}
			else
			{
				this.titleUI.ShowStartGameButton();
			}
			PlayerPrefs.SetInt("FIRST_INSTALL", 1);
			while (!Sns.Instance.isLogin)
			{
				yield return null;
			}
		}
		yield break;
	}

	private void OnLogout(bool isSuccess)
	{
		this.titleUI.ShowLoginBtns(true);
		return;
	}

	public void LoginSns()
	{
		// The buttons are hidden while the request runs and shown again only on failure; on
		// success the login loop in Co_LineLogin sees isLogin.
		this.titleUI.ShowLoginBtns(false);
		LoginManager.Instance.LoginSNS(delegate(bool isSuccess)
		{
			if (!isSuccess)
			{
				this.titleUI.ShowLoginBtns(true);
			}
		});
		return;
	}

	public void LoginGuest()
	{
		this.titleUI.ShowLoginBtns(false);
		Sns.Instance.LoginGuest(delegate(bool isSuccess)
		{
			if (!isSuccess)
			{
				this.titleUI.ShowLoginBtns(true);
			}
		});
		return;
	}

	private bool CheckGuestLoginWarning()
	{
		// Returns false only when the stored date falls on today's local date; an empty value
		// returns true.
		string warnedDate = PlayerPrefs.GetString("guest_warning");
		if (warnedDate.IsNullOrEmpty())
		{
			return true;
		}
		DateTime warned = DateTime.Parse(warnedDate);
		if (warned.Day == DateTime.Now.Day && warned.Month == DateTime.Now.Month && warned.Year == DateTime.Now.Year)
		{
			return false;
		}
		return true;
	}

	private IEnumerator Co_DownloadCDN()
	{
		// Steps 5 and 6 cover the asset and font bundles; _waiting is cleared only after both
		// finish.
		this.titleUI.SetLoadingInfo(5);
		yield return base.StartCoroutine("DownloadAssetBundle");
		this.titleUI.SetLoadingInfo(6);
		yield return base.StartCoroutine("DownloadLanguagePack");
		LogManager.SendSequentialEvent(LogManager.UserInflow_ITEM.CDN_DOWNLOAD_E);
		this._waiting = false;
		yield break;
	}

	private IEnumerator DownloadAssetBundle()
	{
		ServerStatic.GameResources assetResources = null;
		// Linear search for the first resource keyed "ASSET_AOS".
		List<int> keys = new List<int>(Statics.Instance.game_resources.Keys);
		int i = 0;
		while (i < keys.Count)
		{
			ServerStatic.GameResources target = Statics.Instance.game_resources[keys[i]];
			if (target.key == "ASSET_AOS")
			{
				assetResources = target;
				break;
			}
			i++;
		}
		// A missing entry, an empty URL or version 0 shows the exit popup and ends without
		// loading.
		if (assetResources == null || assetResources.url.IsNullOrEmpty() || assetResources.version == 0)
		{
			SYTARADebug.Log("Empty Asset Bunndle Data");
			AssetBundleLoader.ShowExitPopup();
			yield break;
		}
		string url = GameApp.CheckDeployURL(assetResources.url);
		bool bundleCached = AssetBundleLoader.IsVersionCached(url, assetResources.version);
		// AssetManager.it.CreateBundle receives the loaded bundle through the ReturnMethod
		// callback.
		AssetBundleLoader.GetAsset(url, assetResources.version, new AssetBundleLoader.ReturnMethod(AssetManager.it.CreateBundle), false);
		// If the loader has already finished, the progress loop is skipped.
		if (!AssetBundleLoader.IsDone)
		{
			while (!AssetBundleLoader.IsDone)
			{
				// On error the cache is cleared and Co_DownloadCDN is restarted by name, which
				// repeats both downloads starting from the asset bundle.
				if (AssetBundleLoader.IsError)
				{
					Caching.CleanCache();
					base.StopCoroutine("Co_DownloadCDN");
					base.StartCoroutine("Co_DownloadCDN");
					yield break;
				}
				bool loadingShowed = false;
				if (AssetBundleLoader.Progress > 0f && AssetBundleLoader.Progress < 1f && !loadingShowed)
				{
					loadingShowed = true;
				}
				if (loadingShowed)
				{
					// Example: a progress of 0.421 gives CeilToInt(42.1) = 43, shown as "(43%)".
					this.titleUI.SetStatus(string.Format("{0} ({1}%)", ELocale.DOWNLOAD_ASSET_PACK.ToString().Locale(), Mathf.CeilToInt(AssetBundleLoader.Progress * 100f)));
				}
				yield return null;
			}
		}
		yield return null;
		yield break;
	}

	private IEnumerator DownloadLanguagePack()
	{
		ServerStatic.GameResources fontResources = null;
		// Same flow as DownloadAssetBundle, but for the "FONT_AOS" entry; an error here also
		// restarts from the asset bundle.
		List<int> keys = new List<int>(Statics.Instance.game_resources.Keys);
		int i = 0;
		while (i < keys.Count)
		{
			ServerStatic.GameResources target = Statics.Instance.game_resources[keys[i]];
			if (target.key == "FONT_AOS")
			{
				fontResources = target;
				break;
			}
			i++;
		}
		if (fontResources == null || fontResources.url.IsNullOrEmpty() || fontResources.version == 0)
		{
			SYTARADebug.Log("Empty Font Bunndle Data");
			AssetBundleLoader.ShowExitPopup();
			yield break;
		}
		string url = GameApp.CheckDeployURL(fontResources.url);
		bool bundleCached = AssetBundleLoader.IsVersionCached(url, fontResources.version);
		AssetBundleLoader.GetFontAsset(url, fontResources.version, new AssetBundleLoader.ReturnMethod(AssetManager.it.CreateFontBundle), false);
		if (!AssetBundleLoader.IsDone)
		{
			while (!AssetBundleLoader.IsDone)
			{
				if (AssetBundleLoader.IsError)
				{
					Caching.CleanCache();
					base.StopCoroutine("Co_DownloadCDN");
					base.StartCoroutine("Co_DownloadCDN");
					yield break;
				}
				bool loadingShowed = false;
				if (AssetBundleLoader.Progress > 0f && AssetBundleLoader.Progress < 1f && !loadingShowed)
				{
					loadingShowed = true;
				}
				if (loadingShowed)
				{
					this.titleUI.SetStatus(string.Format("{0} ({1}%)", ELocale.DOWNLOAD_LANGUAGE_PACK.ToString().Locale(), Mathf.CeilToInt(AssetBundleLoader.Progress * 100f)));
				}
				yield return null;
			}
		}
		yield return null;
		yield break;
	}

	private string LoadFromLocal()
	{
		SYTARADebug.Log(PathManager.GetDocumentsPath());
		string path = string.Format("{0}/{1}", PathManager.GetDocumentsPath(), "Statics");
		if (!System.IO.File.Exists(path))
		{
			// When no file exists at the documents path, the text asset "Statics/Statics" from
			// Resources is used, or null if that is absent too.
			TextAsset textAsset = Resources.Load<TextAsset>(string.Format("Statics/{0}", "Statics"));
			if (textAsset == null)
			{
				return null;
			}
			return textAsset.text;
		}
		else
		{
			SYTARADebug.LogError("NO STATIC FILE IN THIS PACKAGE!!!");
			TridentSDKManager.Instance.SendNeloLog(Trident.NeloServiceLogType.NeloServiceLogError, ENelo.ENeloPlace.GAME_APP.ToString(), 0x1b5a.ToString(), ENelo.ENeloErrorMessage.EMPTY_STATIC_FILE_IN_LOCAL.ToString(), "GameApp_LoadFromLocal");
			return null;
		}
	}

	private void LineLogin()
	{
		this.ShowLoginButtons(false);
		return;
	}

	private void ShowLoginButtons(bool isShowLine = false)
	{
		this.titleUI.ShowLineLogin(isShowLine);
		return;
	}

	private void ReplaceWorldMap()
	{
		// The intro plays when stage "1" has a score of 0 or less, or when current_stage parses to
		// 1 or less.
		bool playIntro = false;
		List<string> keys = new List<string>(ServerModel.Instance.stage_set.Keys);
		int i = 0;
		while (i < keys.Count)
		{
			ServerData.Stage stage = ServerModel.Instance.stage_set[keys[i]];
			if (keys[i] == "1" && int.Parse(stage.score) <= 0)
			{
				playIntro = true;
				break;
			}
			else
			{
				i++;
			}
		}
		if (ServerModel.Instance.stage_info.current_stage != null && float.Parse(ServerModel.Instance.stage_info.current_stage) <= 1f)
		{
			playIntro = true;
		}
		if (playIntro)
		{
			// The intro is followed by GameLoading for stage 1 through GameState.nextSceneName.
			GameState.selectStage = 1;
			GameState.nextSceneName = "GameLoading";
			UnityEngine.SceneManagement.SceneManager.LoadScene("Intro");
		}
		else
		{
			float value = 1f;
			// Example: current_stage "12" sets beforeStage and selectStage to 12, and the episode
			// comes from DataManager.CheckEpisode(12).
			float.TryParse(ServerModel.Instance.stage_info.current_stage, out value);
			GameState.beforeStage = (int)value;
			GameState.selectStage = (int)value;
			GameState.currentEpisode = DataManager.CheckEpisode(GameState.selectStage);
			UnityEngine.SceneManagement.SceneManager.LoadScene("TreeMap");
		}
		return;
	}

	private IEnumerator DownloadLocale(string url)
	{
		PopupManager.it.SetLoadingVisible(true);
		// The URL is rewritten before the request, and SetLocale stores the rewritten URL.
		url = GameApp.CheckDeployURL(url);
		WWW www = new WWW(url);
		yield return www;
		// On a request error the failure is only logged and reported; the locale stays as it was
		// and the loading indicator is hidden.
		if (www.error == null)
		{
			if (!(Statics.Instance == null || Statics.Instance.locale == null))
			{
				Statics.Instance.locale.SetLocale(url, www.text);
			}
			else
			{
				SYTARADebug.Log("[ locale==null ]");
				PopupManager.it.SetLoadingVisible(false);
				yield break;
			}
		}
		else
		{
			SYTARADebug.Log("[ Co_DownloadLocale ]" + www.error);
			TridentSDKManager.Instance.SendNeloLog(Trident.NeloServiceLogType.NeloServiceLogError, ENelo.ENeloPlace.GAME_APP.ToString(), www.error, ENelo.ENeloErrorMessage.FAIL_DOWNLOAD_LOCALE.ToString(), "GameApp_DownloadLocale");
		}
		yield return null;
		PopupManager.it.SetLoadingVisible(false);
		yield break;
	}

	public static string CheckDeployURL(string url)
	{
		string path = url;
		// IndexOf finds the prefix anywhere, so any text before it is dropped. For example, under
		// STAGE, the dev prefix followed by "a/b.txt" becomes the stage prefix followed by
		// "a/b.txt". DEV and any unlisted Deploy value return the URL unchanged.
		int pathStart = url.IndexOf(DEV_URL_PREFIX);
		if (pathStart < 0)
		{
			return url;
		}
		pathStart += DEV_URL_PREFIX.Length;
		switch (Config.Deploy)
		{
			case Config.DEPLOY.DEV:
			{
				path = url;
				break;
			}
			case Config.DEPLOY.STAGE:
			{
				path = STAGE_URL_PREFIX + url.Substring(pathStart, url.Length - pathStart);
				break;
			}
			case Config.DEPLOY.SERVICE:
			{
				path = SERVICE_URL_PREFIX + url.Substring(pathStart, url.Length - pathStart);
				break;
			}
		}
		return path;
	}

	private IEnumerator DownloadAllLocaleExceptKorean()
	{
		// Downloads the en, ja, th and zh_trad locales in that order, one after another, skipping
		// empty URLs.
		List<string> langs = new List<string>();
		langs.Add(Statics.Instance.locale.en);
		langs.Add(Statics.Instance.locale.ja);
		langs.Add(Statics.Instance.locale.th);
		langs.Add(Statics.Instance.locale.zh_trad);
		int i = 0;
		while (i < langs.Count)
		{
			string url = langs[i];
			if (!url.IsNullOrEmpty())
			{
				yield return base.StartCoroutine(this.DownloadLocale(url));
			}
			i++;
		}
		yield break;
	}
}
