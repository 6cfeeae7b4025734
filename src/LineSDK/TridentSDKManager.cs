/*
 * Wraps the Trident SDK for a Unity game as one persistent MonoBehaviour that handles
 * initialization, guest or AuthProviderLINE sign-in, profile and friend paging, notices, billing,
 * push settings, analytics events, cheat detection, and message or timeline payload building. Most
 * public calls store the caller's delegate in a field and start a coroutine. The coroutine issues
 * an SDK request and yields each frame until the SDK callback clears a local waiting flag or the
 * shared callTimer reaches SDK_TIME_OUT, then reports through the stored delegate. SDK auth events
 * arrive through three handlers that only record values and raise flags. Update later forwards
 * those events to the login delegates and refreshes accessToken.
 */
using UnityEngine;
using Trident;
using System;
using System.Collections.Generic;
using AldeLia;
using System.Collections;
using SimpleJSON;

namespace LineSDK
{
    public class TridentSDKManager : MonoBehaviour
    {
        #region Public - Delegator & Define

		/// <summary>
		/// Result-only callback used by Init, Refresh, both logins, GetProfile, GetFriendList,
		/// SendLineMessage and GetPushNotificationStatus.
		/// </summary>
		public delegate void TridnetCallback(bool result);
		/// <summary>
		/// Purchase callback carrying the success flag, the SDK result string and the return
		/// parameters. Co_Purchase passes nulls when the billing service is missing and empty
		/// strings on timeout.
		/// </summary>
		public delegate void TridnetCallbackPurchase(bool result, string resultString, string returnParams);
        /// <summary>
        /// Notice callback: Co_GetNotice fills the flag from the service's white-list status, not
        /// from request success, and the array may be null.
        /// </summary>
        public delegate void TridnetCallbackNotification(bool result, LanNotificationInfo[] list);
        /// <summary>
        /// Receives the SDK's guest-reset handler. LoginGuest stores one of these, and Update
        /// invokes it when the SDK raises the reset event.
        /// </summary>
        public delegate void TridnetCallbackExistGuestUser(AuthManager.AuthResetGuestUserHandlerCallbackDelegate resetGuestUserHandle);
        /// <summary>
        /// Same pattern for the data-migration handler, which Login stores and Update invokes.
        /// </summary>
        public delegate void TridnetCallbackMigrationData (AuthManager.AuthUserDataMigrationHandlerCallbackDelegate dataMigrationHandler);
		/// <summary>
		/// Product callback. The dictionary passed is billingProductInfoSet itself, not a copy, so
		/// a later ParseProductInfo empties it in place.
		/// </summary>
		public delegate void TridnetCallbackProductInfo(bool result, Dictionary<string, ProductInfo> productInfoList);
        /// <summary>
        /// Parameterless hook type used by the ShowLoginButton and HideLoginButton fields.
        /// </summary>
        public delegate void UIControll();

        #endregion

        #region Inspector's Variable
        #endregion

        #region Public Method

        /// <summary>
        /// Seconds that every timed wait allows. The count is built from Time.deltaTime, so it
        /// follows Unity's scaled frame time rather than wall-clock time.
        /// </summary>
        private const float SDK_TIME_OUT = 20f;
        private const string ICON_URL_DEV = "https://assets-dev.example/image/";
        private const string ICON_URL_STAGE = "http://cdn.example/Alpha/image/";
        private const string ICON_URL_SERVICE = "http://cdn.example/Real/image/";
        private const string ICON_FOR_ANDROID = "icon256_android.png";
        /// <summary>
        /// Shared by every waiting coroutine. Each resets it to zero before its loop and the
        /// timeout checks read it afterwards, so overlapping waits advance and reset the same
        /// counter.
        /// </summary>
        private float callTimer = 0f;
        private bool isGuestLoginTry = false;

        public TridentSDKManager.UIControll ShowLoginButton;
        public TridentSDKManager.UIControll HideLoginButton;

        #endregion

        #region Public - Variables

		/// <summary>
		/// Backing field for Instance, set on the first access.
		/// </summary>
		static TridentSDKManager singleton = null;
		/// <summary>
		/// Assigned only in Instance's creation branch, then filled in by Co_Init before it is
		/// handed to initialize.
		/// </summary>
		TridentConfiguration config;

        /// <summary>
        /// Builds the preview and thumbnail image address from Config.Deploy. DEV and STAGE each
        /// get their own base, any other value falls back to the service base, and the file name is
        /// always the Android icon.
        /// </summary>
        private static string APP_ICON_FOR_LINE_MSG
        {
            get
            {
                string iconName = ICON_FOR_ANDROID;
                switch (Config.Deploy)
                {
                    case Config.DEPLOY.DEV:
                        return ICON_URL_DEV + iconName;
                    case Config.DEPLOY.STAGE:
                        return ICON_URL_STAGE + iconName;
                    default:
                        return ICON_URL_SERVICE + iconName;
                }
            }
        }

		/// <summary>
		/// Lazy lookup that reuses any TridentSDKManager already in the scene, otherwise creates a
		/// named GameObject that survives scene loads. Only the creation branch assigns config,
		/// which Co_Init dereferences, so Init depends on the instance having been created here.
		/// </summary>
		public static TridentSDKManager Instance {
			get {
				if (singleton == null) {
					singleton = GameObject.FindObjectOfType<TridentSDKManager> ();
					if (singleton == null) 
					{
						var go = new GameObject ();               
						singleton = go.AddComponent<TridentSDKManager>();
						go.name = "TridentSDKManager";
						DontDestroyOnLoad (go);
						singleton.config = new TridentConfiguration("YOUR_APP_ID");
					}
				}
				
				return singleton;
			}
		}

		/// <summary>
		/// skipLitmus starts true, so detection on focus loss stays off until OnLogin clears it
		/// after a successful sign-in. TuneManager is initialized once per component.
		/// </summary>
		void Awake(){
			skipLitmus = true;
            TuneManager.Init();
		}

		/// <summary>
		/// Update sets this when the SDK reports a signed-in credential change and resets it to
		/// null on a signed-out change.
		/// </summary>
		public string accessToken { get; private set; }

		/// <summary>
		/// Only one init callback is kept. A second Init before the first finishes replaces it, and
		/// both coroutines then report to the newer callback.
		/// </summary>
		public void Init(TridnetCallback callback){
			SYTARADebug.Log ("[ LINE ] Init");
			OnInitResult = callback;
			StartCoroutine (Co_Init ());
		}
        
		#endregion

		/// <summary>
		/// Callback fields like this hold a single pending caller each, so overlapping requests of
		/// the same kind share one target.
		/// </summary>
		TridnetCallback OnInitResult;
		/// <summary>
		/// Number of newly added notices in the last parsed payload.
		/// </summary>
		int noticeCount = 0;	
        public LanAppInfo lanAppInfo;
        public List<LanNotificationInfo> lanNotiInfoList;

        /// <summary>
        /// Configures the SDK, registers the three auth handlers before calling initialize so
        /// events raised during start-up reach them, then waits up to SDK_TIME_OUT for the
        /// initialize callback. On timeout isSuccess stays false and error stays null, so no error
        /// popup appears and the caller simply receives false.
        /// </summary>
        IEnumerator Co_Init(){

			// default value
			config.setApplicationPhase(GameInfo.AppPhase)
				.setGcmProjectNumber("YOUR_GCM_PROJECT_NUMBER")
				.setDebugLevel(GameInfo.AppDebugLevel)
				.setLCNoticeTimeoutSeconds(30)
				.setLineAdapterTimeoutSeconds(30)
				.setOffLineMode(false)
				.setUILanguage(GameInfo.Language)
			// networkConfiguration
			.networkConfiguration()
				.setMaximumOperationNumber(4)
				.setTimeout(30)
				.setMaximumCacheSize(5*1024*1024);
			
			// neloConfiguration (Error reporting tool)
			config.neloConfiguration()
				.setProjectName("sushi.trip")
				.setServerDomain("nelo2-col.nhncorp.jp")
				.setServerPort(10006)
				.setStabilityKey("StabilityCode");

			// Locals captured by the SDK lambda. The coroutine polls isWaiting each frame to learn
			// that the callback has run.
			bool isSuccess = false;
			NotificationPayload payload = null;
			Error error = null;
			bool isWaiting = true;

			using (TridentSDK trident = TridentSDK.getInstance ()) {

                //AuthService 관련 델리게이트 설정
                AuthManager.getInstance().setAuthResetGuestUserHandler(OnAuthResetGuestUserHandler);
                AuthManager.getInstance().setAuthUserDataMigrationOptionHandler(OnAuthUserDataMigrationHandler);
                AuthManager.getInstance().setCredentialsChangedCallback(OnAuthManagerCredentialsChangedCallbackDelegate);

                // The callback only copies its results into the locals and clears isWaiting; all
                // follow-up work happens in the coroutine after the wait.
                trident.initialize (config, (inIsSuccess, inPayload, inError) =>
				{
					isSuccess = inIsSuccess;
					error = inError;
					isWaiting = false;
				});
			}

			// 서비스 초기화 대기 ( 타임아웃 설정 )
			callTimer = 0.0f;
			// Polls once per frame and exits when the callback has run or callTimer reaches
			// SDK_TIME_OUT.
			while (isWaiting && callTimer < SDK_TIME_OUT) {
				callTimer += Time.deltaTime;
				yield return null;
			}

			// One extra frame passes after the wait before the results are acted on; the other
			// coroutines follow the same pattern.
			yield return null;

            SYTARADebug.Log("[ LINE ] TridentSDK initialize callback: " + isSuccess);

            // 싱크 초기화
            if (isSuccess) 
            {
                (Sns.Instance as SnsDataLine).SetCoreInfo();
            } 
            else if (error != null)
            {
                // ShowLoginError decides whether to hold the flow. When it returns true, the loop
                // below yields every frame from then on and OnInitResult is not reached.
                bool isQuit = (Sns.Instance as SnsDataLine).ShowLoginError(error.getCode(), error.getMessage());
                SYTARADebug.Log("[ LINE ] Error[" + error.getCode () + "]: " + error.getMessage () + "");

                while (isQuit) {
                    yield return null;
                }
			}
			
			yield return null;
			
			// Reached on success, on an SDK error that ShowLoginError did not hold, and on
			// timeout; all three report through this one callback.
			OnInitResult(isSuccess);
		}

        /// <summary>
        /// Copies the SDK payload into LanAppInfo and LanNotificationInfo objects and keeps only
        /// notices that are currently showable. A notice is kept when it is not both confirmed and
        /// non-repeating, its close time is still ahead and its open time has passed. A repeating
        /// notice also needs marked plus interval hours to have passed.
        /// </summary>
        private void ParsingNotificationInfo(NotificationPayload payload)
        {
            noticeCount = payload.getAddedNoticesCount();
            NotificationAppInfo info = payload.getAppInfo();

            this.lanAppInfo = new LanAppInfo
            {
                MarketAppLink = info.getMarketAppLink(),
                Version = info.getVersion(),
                MarketBrowserLink = info.getMarketBrowserLink(),
            };

            // A fresh list on every parse, so notices from an earlier payload never carry over.
            this.lanNotiInfoList = new List<LanNotificationInfo>();

            NotificationInfoList noticeList = payload.getNotificationInfoList();

            foreach (NotificationInfo notiInfo in noticeList)
            {
                LanNotificationInfo info1 = new LanNotificationInfo
                {
                    close = notiInfo.getClose(),
                    content = notiInfo.getContent(),
                    contentURL = notiInfo.getContentUrl(),
                    immediately = notiInfo.getImmediately(),
                    repeat = notiInfo.getRepeat(),
                    interval = notiInfo.getInterval(),
                    startupOnly = notiInfo.getStartupOnly(),
                    format = notiInfo.getFormat(),
                    id = notiInfo.getNoticeId(),
                    linkUrl = notiInfo.getLink(),
                    open = notiInfo.getOpen(),
                    revision = notiInfo.getRevision(),
                    title = notiInfo.getTitle(),
                    type = notiInfo.getType(),
                    marketBrowserLink = info.getMarketBrowserLink()
                };

                LanNotificationInfo current = info1;

                // Confirmed notices that do not repeat fall into the empty branch and are never
                // added.
                if (current.confirmed && !current.repeat)
                {

                }
                else
                {
                    // close and open are Unix timestamps. A negative remaining span means the
                    // window has ended; a positive start span means it has not opened yet.
                    TimeSpan close = TimeManager.GetTimeFromUnixTimeStamp(current.close) - TimeManager.GetNow();
                    if (close.TotalSeconds < 0)
                    {
                        continue;
                    }
                    TimeSpan startTime = TimeManager.GetTimeFromUnixTimeStamp(current.open) - TimeManager.GetNow();
                    if (startTime.TotalSeconds > 0)
                    {
                        continue;
                    }
                    if (current.repeat)
                    {
                        // Worked example: marked at 10:00 with an interval of 6 gives 16:00. At
                        // 14:00 the span is +2 hours and the notice is skipped; at 17:00 it is -1
                        // hour and the notice is added.
                        TimeSpan markTime = (TimeManager.GetTimeFromUnixTimeStamp(current.marked).AddHours(current.interval)) - TimeManager.GetNow();
                        if (markTime.TotalSeconds > 0)
                        {
                            continue;
                        }
                    }

                    this.lanNotiInfoList.Add(current);
                }
            }
        }

		TridnetCallbackNotification OnGetNoticeResult;
		/// <summary>
		/// Runs Litmus_Update first, which refreshes cheat-pattern data at most once per component,
		/// then starts the notice request.
		/// </summary>
		public void GetNotice(TridnetCallbackNotification callback){
            SYTARADebug.Log("[ LINE ] GetNotice");
			OnGetNoticeResult = callback;
            Litmus_Update();
            StartCoroutine (Co_GetNotice ());
		}		

		IEnumerator Co_GetNotice() {

            // If the notice service is absent, the caller gets true with a null array, and no
            // request or list clearing happens.
            LCNoticeService noticeService = ServiceManager.getInstance().getService<LCNoticeService>(ServiceType.ServiceLAN);

            bool isWaiting = true;
            Error error = null;

            if (noticeService == null)
            {
                OnGetNoticeResult(true, null);
                yield break;
            }

            // clear list
            ClearNoticeList();
            // The list was nulled just before this request. A failed request therefore leaves
            // lanNotiInfoList null and the caller receives a null array, while a success rebuilds
            // it in ParsingNotificationInfo.
            noticeService.getNotice(true, (isSuccessGetNotice, inPayload, inNoticeError) =>
            {
                error = inNoticeError;
                SYTARADebug.Log("GetNotice : LCNoticeService - Refresh callback: " + isSuccessGetNotice);

                // Both branches clear isWaiting; only the success branch rebuilds lanAppInfo and
                // the notice list.
                if (isSuccessGetNotice)
                {
                    ParsingNotificationInfo(inPayload);
                    isWaiting = false;
                }
                else
                {
                    SYTARADebug.Log("Error[" + error.getCode() + "]: " + error.getMessage() + "");
                    isWaiting = false;
                }
            });

            // 서비스 초기화 대기 ( 타임아웃 설정 )
            callTimer = 0.0f;
            while (isWaiting && callTimer < SDK_TIME_OUT)
            {
                callTimer += Time.deltaTime;
                yield return null;
            }

            //timeout
            if (callTimer >= SDK_TIME_OUT)
            {
                // On timeout the white-list status is still reported, but the notice list is
                // withheld as null.
                OnGetNoticeResult(noticeService.isWhiteListUser(), null);

                yield break;
            }

            SYTARADebug.Log(string.Format("[ LINE ] isWhiteListUser : {0}", noticeService.isWhiteListUser()));
            if (lanNotiInfoList != null)
            {
                SYTARADebug.Log(string.Format("[ LINE ] GetNotice Notice Count : {0}", lanNotiInfoList.Count));
            }

            // ToArray hands the caller its own array, so later ClearNoticeList calls do not empty
            // what was already delivered.
            OnGetNoticeResult(noticeService.isWhiteListUser(), lanNotiInfoList == null ? null : lanNotiInfoList.ToArray());
		}

        /// <summary>
        /// Marks one notice as read by its id through the same notice service that GetNotice uses.
        /// </summary>
        public void SetNoticeReadMark(long id)
        {
            LCNoticeService service = ServiceManager.getInstance().getService<LCNoticeService>(ServiceType.ServiceLAN);
            service.markNotificationRead(id);
        }
        /// <summary>
        /// Empties and then drops the list. Arrays already passed to callers are separate copies
        /// and stay intact.
        /// </summary>
        public void ClearNoticeList()
        {
            if (lanNotiInfoList != null)
            {
                lanNotiInfoList.Clear();
            }
            lanNotiInfoList = null;
        }
        /// <summary>
        /// lanAppInfo is assigned only by ParsingNotificationInfo, so a successful GetNotice has to
        /// come first.
        /// </summary>
        public void GoToMarket()
        {
            Application.OpenURL(lanAppInfo.MarketBrowserLink);
        }

        /// <summary>
        /// Gets the core info.
        /// </summary>
        /// <returns>The core info.</returns>

        public CoreInfo GetCoreInfo(){
			
            // Stays empty when the SDK is missing or not initialized; otherwise device fields are
            // filled first, then telephony fields.
            CoreInfo cInfo = new CoreInfo();

			using (TridentSDK sdk = TridentSDK.getInstance ()) {

				if ((null != sdk) && sdk.isInitialized ())
				{
					cInfo.uuid						= sdk.getUUID ();

					DeviceDetails	DeviceDetails	= sdk.getDeviceDetails ();

					if (null != DeviceDetails)
					{
                        cInfo.platform 				= DeviceDetails.getPlatform();
                        cInfo.platformVersion 		= DeviceDetails.getPlatformVersion();
                        cInfo.manufacturer 		= DeviceDetails.getManufacturer();
                        cInfo.model 				= DeviceDetails.getModel();
                        cInfo.modelVersion 		= DeviceDetails.getModelVersion();
                        cInfo.deviceIdentifier 	= DeviceDetails.getDeviceIdentifier();
                        cInfo.locale 				= DeviceDetails.getLocale();
                        cInfo.localeLanguage 		= DeviceDetails.getLocaleLanguage();
                        // country and localeCountryCode both start as the locale country code. A
                        // non-empty telephony country code later overwrites country and fills
                        // countryCode. For example, locale JP with a carrier country of TH ends
                        // with country TH and localeCountryCode JP.
                        cInfo.country 				= cInfo.localeCountryCode = DeviceDetails.getLocaleCountryCode();

						SYTARADebug.Log (string.Format ("[Line] CoreInfo Detail = (platform:{0}) (platformVersion:{1}) (locale:{2}) (localeLanguage:{3}) (country:{4})",
							(cInfo.platform != null ? cInfo.platform : string.Empty),
							(cInfo.platformVersion != null ? cInfo.platformVersion : string.Empty),
							(cInfo.locale != null ? cInfo.locale : string.Empty),
							(cInfo.localeLanguage != null ? cInfo.localeLanguage : string.Empty),
							(cInfo.country != null ? cInfo.country : string.Empty)));
					}

					TelephonyDetails info = sdk.getTelephonyDetails();

					if(null != info)
					{
						cInfo.carrier 			= info.carrier();
						cInfo.mcc 				= info.mcc();
						cInfo.mnc 				= info.mnc();

						// A null or empty telephony country code leaves the locale-based country
						// in place.
						if (false == info.countryCode().IsNullOrEmpty ()) {
							cInfo.country = cInfo.countryCode = info.countryCode ();
						}

						cInfo.operatorCode 	    = info.operatorCode();
					}
				}

			}
            return cInfo;
        }
		TridnetCallback OnRefreshResult;

        /// <summary>
        /// Refreshes if not refreshed yet by SDK.
        /// </summary>

		public void Refresh(TridnetCallback callback){

            SYTARADebug.Log("[ LINE ] Refresh");

			OnRefreshResult = callback;

			StartCoroutine (Co_Refresh());
		}

		/// <summary>
		/// Asks AuthManager to refresh and waits up to SDK_TIME_OUT. A timeout reports false
		/// because isSuccess keeps its initial value, and a missing AuthManager reports false
		/// immediately.
		/// </summary>
		IEnumerator Co_Refresh(){
			bool isSuccess = false;
			Error error = null;
			bool isWaiting = true;

			using (AuthManager authManager = AuthManager.getInstance ()) {

				if (authManager == null)
				{
					OnRefreshResult(false);
					yield break;
				}

                // The callback logs the error code and message on failure before the coroutine
                // resumes.
                authManager.refresh ((inIsSuccess, inError) =>
				{
					isSuccess = inIsSuccess;
					error = inError;
					isWaiting = false;

					SYTARADebug.Log("AuthManager - Refresh callback: " + isSuccess);
					if (!isSuccess)
					{
						SYTARADebug.Log("Error[" + error.getCode() + "]: " + error.getMessage() + "");
					}
				});
			}

			//Wait for callback (Handle time-out)
			callTimer = 0.0f;
			while (isWaiting && callTimer < SDK_TIME_OUT) {
				callTimer += Time.deltaTime;
				yield return null;
			}

			yield return null;

			SYTARADebug.Log ("[ LINE ] AuthManager Refresh callback: " + isSuccess);

			OnRefreshResult (isSuccess);	        
        }
        
		TridnetCallback OnLoginResult;
		/// <summary>
		/// Caller handlers kept until Update forwards a matching SDK event, or until a credentials
		/// change clears both.
		/// </summary>
		TridnetCallbackExistGuestUser _existGuestUser;
        TridnetCallbackMigrationData _exitPrvLoginData;

        /// <summary>
        /// Guest sign-in. Only the guest-reset handler is stored here, and Update calls it if the
        /// SDK reports an existing guest account to reset.
        /// </summary>
        public void LoginGuest(TridnetCallback callback, TridnetCallbackExistGuestUser existGuestUser)
        {
            SYTARADebug.Log("[ LINE ] Login Guest");
            OnLoginResult = callback;
            _existGuestUser = existGuestUser;
            StartCoroutine(Co_Login(true));
        }

        /// <summary>
        /// Sign-in with AuthProviderLINE. Only the migration handler is stored here, and Update
        /// calls it when the SDK asks how to handle existing user data.
        /// </summary>
        public void Login(TridnetCallback callback, TridnetCallbackMigrationData exitPrvLoginData)
        {
            SYTARADebug.Log("[ LINE ] Login ");
            OnLoginResult = callback;
            _exitPrvLoginData = exitPrvLoginData;
            StartCoroutine(Co_Login(false));
		}

		/// <summary>
		/// Signs in with the guest or AuthProviderLINE provider depending on isGuest. The wait loop
		/// ends only when the callback clears isWaiting; callTimer is reset but not advanced here.
		/// </summary>
		IEnumerator Co_Login(bool isGuest){
			bool isSuccess = false;
			Error error = null;
			bool isWaiting = true;

			using (AuthManager authManager = AuthManager.getInstance ()) {

				if (authManager == null)
				{
					OnLoginResult(false);
					yield break;
				}

                authManager.signIn (isGuest ? AuthProvider.AuthProviderGuest : AuthProvider.AuthProviderLINE, (inIsSuccess, inError) =>
				{
					isSuccess = inIsSuccess;
					error = inError;
					isWaiting = false;
				});
			}

            // Callback Waiting
			callTimer = 0.0f;
			while (isWaiting) {
				yield return null;
			}

			yield return null;

			SYTARADebug.Log ("[ LINE ] Login callback: " + isSuccess);

			if (isSuccess) {
                // On success OnLogin registers for push and enables cheat detection before the
                // caller is told the result.
                OnLogin();
			}
            // fail to login
            else if (error != null)
            {
               
                SYTARADebug.LogWarning(string.Format("[ LINE ] Login Error Code: {0}, Message: {1}", error.getCode(), error.getMessage()));
                // As in Co_Init, a true result from ShowLoginError keeps the coroutine in the loop
                // below, so OnLoginResult is not reached.
                bool isQuit = (Sns.Instance as SnsDataLine).ShowLoginError(error.getCode(), error.getMessage());

                while (isQuit)
                {
                    yield return null;
                }
            }

            yield return null;

			OnLoginResult (isSuccess);
		}


        /// <summary>
        /// Runs only after a successful sign-in. Clearing skipLitmus lets later focus-loss events
        /// run Litmus_Detect.
        /// </summary>
        private void OnLogin()
        {
            RegistPushNotification();
            skipLitmus = false;
        }

		/// <summary>
		/// Signs out. If the SDK reports the change through the credentials callback, Update then
		/// clears accessToken.
		/// </summary>
		public void Logout(){
			using (AuthManager authManager = AuthManager.getInstance ()) {

				if (authManager == null)
					return;
				
				authManager.signOut ();
			}
		}

		TridnetCallback OnGetProfile;
		/// <summary>
		/// Guest accounts get a local SnsUser built from the credential fields and core info, with
		/// no graph request. Other providers fetch their profile through Co_GetProfile. _providerId
		/// comes from the credentials callback, so it reflects the last sign-in the SDK reported.
		/// </summary>
		public void GetProfile(TridnetCallback callback){
            SYTARADebug.Log("[ LINE ] GetProfile ");
			OnGetProfile = callback;

			if (_providerId == AuthProvider.AuthProviderGuest)
			{
				var snsLine = (Sns.Instance as SnsDataLine);
				var user = new SnsUser ();
				user.nickName = "ME";
				user.profileImageUrl = string.Empty;
				user.userId = _userKey;
				user.providerKey = _providerKey;
				user.countryIso = Sns.Instance.coreInfo.country;
                
				snsLine.OnRefreshedLocalUser (user, true);

				OnGetProfile (true);
			}
			else
			{
				StartCoroutine (Co_GetProfile ());
			}
		}

		/// <summary>
		/// Looks up the profile graph interface, requests the profile and waits up to SDK_TIME_OUT.
		/// A failed request that carries an error shows a localized alert with the error code.
		/// After the wait, any missing userId or providerKey on the stored user is filled from the
		/// credential fields.
		/// </summary>
		IEnumerator Co_GetProfile(){
			bool isSuccess_ = false;
			bool isCache_ = false;
			UserProfile userProfile_ = null;
			Error error_ = null;
			bool isWaiting = true;

			GraphService graphService = ServiceManager.getInstance ().getService<GraphService> (ServiceType.ServiceGraph);

			if (graphService == null) {
                SYTARADebug.LogWarning ("Co_GetProfile GraphService is NULL");
				OnGetProfile (false);
				yield break;
			}

			ProfileGraphInterface profileProvider = graphService.getGraphInterface<ProfileGraphInterface> ();

			if (profileProvider == null) {
                SYTARADebug.LogWarning ("Co_GetProfile ProfileGraphInterface is NULL");
				OnGetProfile (false);
				yield break;
			}

            profileProvider.getProfile ((isSuccess, isCache, userProfile, error) =>
			{
				isSuccess_ = isSuccess;
				isCache_ = isCache;
				userProfile_ = userProfile;
				error_ = error;

                (Sns.Instance as SnsDataLine).OnRefreshedLocalUser (userProfile);
                
				// By this point OnRefreshedLocalUser has already received userProfile, even when
				// the request failed.
				if(!isSuccess && error != null)
				{
					string msg = string.Format("{0}\n[{1}]", ELocale.ERR_LOGIN_FAILED.ToString().Locale(), error.getCode ());
                    PopupManager.it.Alert(msg, PopupType.SystemPopup);
                }
                
				isWaiting = false;
            }, true);

			//Wait for callback (Handle time-out)
			callTimer = 0.0f;
            while (isWaiting && callTimer < SDK_TIME_OUT)
            {
                callTimer += Time.deltaTime;
                yield return null;
            }

            yield return null;

			// This backfill runs after the wait whatever the outcome, so the stored user is
			// patched even on timeout.
			if (Sns.Instance.userInfo != null) {
				if (Sns.Instance.userInfo.userId.IsNullOrEmpty()) {
					Sns.Instance.userInfo.userId = _userKey;
				}
				if (Sns.Instance.userInfo.providerKey.IsNullOrEmpty()) {
					Sns.Instance.userInfo.providerKey = _providerKey;
				}
			}

			SYTARADebug.Log ("[ LINE ] GetProfile callback: " + isSuccess_);
			OnGetProfile (isSuccess_);

			// DEV builds also write the fetched profile to a local file through SaveTestUserData.
			if (Config.Deploy == Config.DEPLOY.DEV) {
				if (userProfile_ != null) {
					SaveTestUserData (userProfile_);
				}
			}
		}

		TridnetCallback OnGetGameFriend;
		public void GetFriendList(TridnetCallback callback){
            SYTARADebug.Log("[ LINE ] GetGameFriend ");
			OnGetGameFriend = callback;
            StartCoroutine(Co_GetFriendList());
		}
		/// <summary>
		/// Pages through game friends first, then non-game friends, passing each page to
		/// OnRefreshedFriends, and reports once at the end. A timeout in either phase reports false
		/// immediately. Otherwise the result combines the status of the last page in each phase.
		/// </summary>
		IEnumerator Co_GetFriendList() {
			//NoGame 친구만 따로 받도록 처리
			//GameFriend 부터 가져오고, 그 다음 NonGame 친구를 가져온다.

			// [GameFriends - 시작]

			//noGame Friend 를 받아오기 위한 코드
			int noGameFriendCounter = 0;
			bool noGameFriendExit = false;
			bool noGameFriendWaiting = false;
			int noGameFriendTotal = 0;

            int gameFriendcounter = 0;
            bool gameFriendexit = false;
            int gameFriendtotal = 0;

            bool gameFriendIsWaiting = true;

            bool isSuccess_gameFriend = false;
            bool isSuccess_nogameFriend = false;

            Error error_ = null;

            GraphService graphService = ServiceManager.getInstance().getService<GraphService>(ServiceType.ServiceGraph);

            if (graphService == null)
            {
                SYTARADebug.LogWarning("Co_GetFriendList GraphService is NULL");
                OnGetGameFriend(false);
                yield break;
            }

            GameFriendsGraphInterface gameFriendsProvider = graphService.getGraphInterface<GameFriendsGraphInterface>();

            if (gameFriendsProvider == null)
            {
                SYTARADebug.LogWarning("Co_GetFriendList GameFriendsGraphInterface is NULL");
                OnGetGameFriend(false);
                yield break;
            }

            // Each pass requests one page at offset gameFriendcounter, and the loop stops once the
            // counter reaches the total from the latest response. With a limit of 100 and a total
            // of 250, offsets 0, 100 and 200 are fetched and the counter ends at 300.
            while (!gameFriendexit)
            {
                gameFriendIsWaiting = true;
                gameFriendsProvider.getGameFriends((isSuccess, isCache, graphProfileResponse, error) =>
                {
                    isSuccess_gameFriend = isSuccess;
                    error_ = error;
                    gameFriendIsWaiting = false;

                    // The counter is increased before OnRefreshedFriends is called, so the first
                    // page is the one where it equals the limit. The counter is also the offset
                    // for the next request.
                    gameFriendcounter += GraphService.GRAPH_LIMIT_MAX;

                    (Sns.Instance as SnsDataLine).OnRefreshedFriends(graphProfileResponse.userProfiles, true, gameFriendcounter == GraphService.GRAPH_LIMIT_MAX);

                    // The total is refreshed from every page, so the stop test uses the most
                    // recent total.
                    gameFriendtotal = graphProfileResponse.total;
                }, gameFriendcounter, GraphService.GRAPH_LIMIT_MAX, true);

                //Wait for callback (Handle time-out)
                callTimer = 0.0f;
                while (gameFriendIsWaiting && callTimer < SDK_TIME_OUT)
                {
                    callTimer += Time.deltaTime;
                    yield return null;
                }

                yield return null;

                // 초과 시간 발생
                if (callTimer >= SDK_TIME_OUT)
                {
                    OnGetGameFriend(false);
                    yield break;
                }

                Debug.Log("counter " + gameFriendcounter + ":" + gameFriendtotal);
                // Short pause between page requests.
                yield return new WaitForSeconds(0.1f);

                if (gameFriendcounter >= gameFriendtotal)
                {
                    gameFriendexit = true; // gameFriend 마무리
                }
            }

            yield return null;

            SYTARADebug.Log("[ LINE ] GetGameFriend callback: " + isSuccess_gameFriend);

            gameFriendIsWaiting = true;
            //NonGameFriend 끝나면 OnGetGameFriend
            NonGameFriendsGraphInterface nonGameFriendsProvider = graphService.getGraphInterface<NonGameFriendsGraphInterface>();


            if (nonGameFriendsProvider == null)
            {
                OnGetGameFriend(false);
                yield break;
            }

            yield return null;

            // Non-game paging has no total. It stops when a page's count differs from
            // GRAPH_LIMIT_MAX, or once the offset counter reaches 1000.
            while (!noGameFriendExit)
            {
                noGameFriendWaiting = true;
                nonGameFriendsProvider.getNonGameFriends((isSuccess, isCache, noGraphProfileResponse, error) =>
                {
                    isSuccess_nogameFriend = isSuccess;
                    error_ = error;
                    noGameFriendWaiting = false;

                    // Same offset and first-page rule as the game-friend loop, so the false flag
                    // marks these as non-game friends.
                    noGameFriendCounter += GraphService.GRAPH_LIMIT_MAX;

                    (Sns.Instance as SnsDataLine).OnRefreshedFriends(noGraphProfileResponse.userProfiles, false, noGameFriendCounter == GraphService.GRAPH_LIMIT_MAX);

                    if (noGraphProfileResponse.count != GraphService.GRAPH_LIMIT_MAX)
                    {
                        noGameFriendExit = true; // noGame 마무리.
                    }

                },noGameFriendCounter, GraphService.GRAPH_LIMIT_MAX);

                //Wait for callback (Handle time-out)
                callTimer = 0.0f;
                while (noGameFriendWaiting && callTimer < SDK_TIME_OUT)
                {
                    callTimer += Time.deltaTime;
                    yield return null;
                }

                yield return null;

                // 초과 시간 발생
                if (callTimer >= SDK_TIME_OUT)
                {
                    OnGetGameFriend(false);
                    yield break;
                }

                // no game friend 정보 형성이 다 될 때까지 대기
                Debug.Log("noGameFriendCounter " + noGameFriendCounter + ":" + noGameFriendTotal);
                yield return new WaitForSeconds(0.1f);

                // Hard stop at an offset of 1000; with a limit of 100 that caps this phase at ten
                // pages.
                if (noGameFriendCounter >= 1000)
                {
                    noGameFriendExit = true; // noGame 마무리
                }
            }

            yield return null;
            
            SYTARADebug.Log("[ LINE ] GetNoGameFriend callback: " + isSuccess_nogameFriend);

            // The single & evaluates both bools, so the caller gets true only when the last page
            // in both phases succeeded.
            OnGetGameFriend(isSuccess_nogameFriend & isSuccess_gameFriend);

            if (Config.Deploy == Config.DEPLOY.DEV)
            {
                // DEV builds also write both friend dictionaries to a local file.
                SaveTestUserFriendData();
            }
		}

		/// <summary>
		/// Stores the SDK's reset callback and raises a flag; Update hands the callback to
		/// _existGuestUser on the next frame.
		/// </summary>
		void OnAuthResetGuestUserHandler(AuthManager.AuthResetGuestUserHandlerCallbackDelegate resetCallback)
		{
			_resetGuestUserHandler = resetCallback;
			_isAuthResetGuestUserHandler =  true;
		}
		//Credential Callback in Main Thread
		bool _isAuthResetGuestUserHandler = false;
		AuthManager.AuthResetGuestUserHandlerCallbackDelegate _resetGuestUserHandler = null;

		/// <summary>
		/// Same two-step pattern for the data-migration callback, which Update forwards to
		/// _exitPrvLoginData.
		/// </summary>
		void OnAuthUserDataMigrationHandler(AuthManager.AuthUserDataMigrationHandlerCallbackDelegate callback)
		{
			_dataMigrationHandler = callback;
			_isAuthUserDataMigrationHandler = true;
		}

		bool _isAuthUserDataMigrationHandler = false;		
		AuthManager.AuthUserDataMigrationHandlerCallbackDelegate _dataMigrationHandler = null;
		
		
		/// <summary>
		/// Records the new credential state and raises a flag. Update reads these fields to refresh
		/// accessToken, and GetProfile and Co_GetProfile read the user and provider keys.
		/// </summary>
		void OnAuthManagerCredentialsChangedCallbackDelegate(bool isSignedIn, string userKey, AuthProvider providerId, string providerKey, string providerToken)
		{
			_isSignedIn = isSignedIn;
			_userKey = userKey;
			_providerId = providerId;
			_providerKey = providerKey;
			_providerToken = providerToken;

			_isAuthManagerCredentialsChangedCallbackDelegate = true;
		}

		bool _isAuthManagerCredentialsChangedCallbackDelegate = false;

		// 유니티 Thread에서 동작하지 않는 로직 분리를 위한 변수들
		bool _isSignedIn = false;
		string _userKey = "";
		AuthProvider _providerId;
		string _providerKey = "";
		string _providerToken = "";

        /// <summary>
        /// Sets the notice language, or does nothing when the notice service is unavailable.
        /// </summary>
        public void SetNoticeLanguage(string locale)
        {

            LCNoticeService service =
                ServiceManager.getInstance ().getService<LCNoticeService> (ServiceType.ServiceLAN);
            if (service != null)
            {
                service.setNoticeLanguage (locale);
            }
        }

        /// <summary>
        /// Maps Japanese, Traditional Chinese, Thai and Korean to their SDK languages; every other
        /// system language falls back to English.
        /// </summary>
        public void SetLanguage(SystemLanguage lang)
        {
            using (TridentSDK trident = TridentSDK.getInstance ())
            {

                TridentLanguage TargetLang = TridentLanguage.TridentEnglish;

                switch (lang)
                {
                    case SystemLanguage.Japanese:
                        TargetLang = TridentLanguage.TridentJapanese;
                        break;
                    case SystemLanguage.ChineseTraditional:
                        TargetLang = TridentLanguage.TridentChineseTraditional;
                        break;
                    case SystemLanguage.Thai:
                        TargetLang = TridentLanguage.TridentThai;
                        break;
                    case SystemLanguage.Korean:
                        TargetLang = TridentLanguage.TridentKorean;
                        break;
                    default:
                        TargetLang = TridentLanguage.TridentEnglish;
                        break;
                }
                trident.setUILanguage(TargetLang);
            }
        }
        #region Cheat Detect
        /// <summary>
        /// Read by Litmus_Detect; true from Awake until OnLogin sets it false.
        /// </summary>
        public static bool skipLitmus
        {
            get;
            private set;
        }

        bool litmusUpdated = false;
        /// <summary>
        /// The litmusUpdated guard limits the pattern-data update to once per component, even when
        /// the service was missing on that first call.
        /// </summary>
        void Litmus_Update() {
            if (litmusUpdated) return;
            litmusUpdated = true;
               
            LitmusService litmusService = ServiceManager.getInstance().getService<LitmusService>(ServiceType.ServiceLitmus);
            if (litmusService != null) litmusService.updatePatternData();
        }
  
        /// <summary>
        /// Runs detection when skipLitmus allows it. Only a LitmusCheat result is routed to
        /// ShowCheatDetectPopup; other results are ignored.
        /// </summary>
        void Litmus_Detect () {
            if (skipLitmus) return;

            LitmusService litmusService = ServiceManager.getInstance().getService<LitmusService>(ServiceType.ServiceLitmus);
            if (litmusService == null) {
                return;
            }

            litmusService.detect(detectionResult =>
            {
                if (detectionResult == LitmusService.LitmusDetectionResult.LitmusCheat)
                {
                    ShowCheatDetectPopup();
                }
            });
        }

        void ShowCheatDetectPopup () {
        }
        #endregion

        /// <summary>
        /// Registers the device token for push after login; the result is only logged.
        /// </summary>
        void RegistPushNotification () {
            PushService pushService =
                ServiceManager.getInstance().getService<PushService>(ServiceType.ServicePush);
            if (pushService != null)
            {
                pushService.registerDeviceToken((isSuccess, error) =>
                {
                    SYTARADebug.Log("PushService - registerDeviceToken callback: " + isSuccess);
                    if(!isSuccess) {
                        SYTARADebug.Log("Error[" + error.getCode() + "]: " + error.getMessage() + "");
                    }
                });
            }
        }

		/// <summary>
		/// Reports true only when the SDK status is PushStatusOn; any other status reports false,
		/// whatever isSuccess says. A missing service reports false at once, and a null callback is
		/// tolerated on both paths.
		/// </summary>
		public void GetPushNotificationStatus (TridnetCallback callback) {
            PushService pushService =
                ServiceManager.getInstance().getService<PushService>(ServiceType.ServicePush);
            if (pushService == null) {
                if (callback != null) callback(false);
                return;
            }
            pushService.getPushStatus((isSuccess, status, error) =>
            {
                if(callback == null) {
                    return;
                }
                SYTARADebug.Log("PushService - GetPushNotificationStatus : " + status);
                if(status == PushStatus.PushStatusOn) {
                    callback(true);
                } else {
                    callback(false);
                }
            });
        }

		/// <summary>
		/// Sends the new state without waiting for it; OnCompleteChangePushStatus only logs the
		/// outcome.
		/// </summary>
		public void SetPushNotificationStatus (bool enabled) {
            PushService pushService =
                ServiceManager.getInstance().getService<PushService>(ServiceType.ServicePush);
            if (pushService == null) {
                return;
            }

            PushStatus pushStatus = enabled == true ? PushStatus.PushStatusOn : PushStatus.PushStatusOff;
            pushService.setPushStatus(pushStatus, OnCompleteChangePushStatus);
            SYTARADebug.Log("PushService - SetPushNotificationStatus : " + pushStatus);
        }
        void OnCompleteChangePushStatus (bool isSuccess, Trident.Error error) {
            SYTARADebug.Log("PushService - OnCompleteChangePushStatus Result : " + isSuccess);
        }


        bool growthyStarted = false;
        /// <summary>
        /// Starts the analytics service once. growthyStarted is set only when the service exists,
        /// so a call made while it is missing can be repeated later.
        /// </summary>
        public void Growthy_Start () {
            if (growthyStarted) return;

            GrowthyService growthyService = ServiceManager.getInstance().getService<GrowthyService>(ServiceType.ServiceGrowthy);
            if (growthyService != null) {
                growthyService.startService();
                growthyStarted = true;
            } else {
                SYTARADebug.Log("[Growthy] Growthy Service Fail to Start! growthyService is null.");
            }
        }

        void Growthy_FlushAllEvents () {
            GrowthyService growthyService = ServiceManager.getInstance().getService<GrowthyService>(ServiceType.ServiceGrowthy);
            if (growthyService != null) {
                growthyService.flushAllEvents();
            }
        }

        /// <summary>
        /// Called from OnApplicationQuit.
        /// </summary>
        void Growthy_Stop () {
            GrowthyService growthyService = ServiceManager.getInstance().getService<GrowthyService>(ServiceType.ServiceGrowthy);
            if (growthyService != null) {
                growthyService.stopService();
            }
        }

		/// <summary>
		/// The value goes to trackSequentialEvent before the key, and the event is flushed right
		/// after being tracked.
		/// </summary>
		public void Growthy_SequentialEvent (string growthyTrackSequentialVal, string growthyTrackSequentialKey) {
            SYTARADebug.Log("[Growthy] Track Sequential Event : " + growthyTrackSequentialVal);
            GrowthyService growthyService = ServiceManager.getInstance().getService<GrowthyService>(ServiceType.ServiceGrowthy);
			if(growthyService != null) 
			{
                growthyService.trackSequentialEvent(growthyTrackSequentialVal, growthyTrackSequentialKey);
                growthyService.flushSequentialEvents();
			}
			else
			{
				SYTARADebug.LogWarning("[Growthy] Track Sequential Event Failed. GrowthyService is null.");
			}
        }

		/// <summary>
		/// Also passes the value before the key to trackCustomizedEvent, then flushes immediately.
		/// </summary>
		public void Growthy_TrackCustomKey (string growthyTrackCustomKey, string growthyTrackCustomVal) {
            SYTARADebug.Log("[ LINE ] Growthy_TrackCustomKey : " + growthyTrackCustomKey + "\n - " + growthyTrackCustomVal);
            GrowthyService growthyService = ServiceManager.getInstance().getService<GrowthyService>(ServiceType.ServiceGrowthy);
            if (growthyService == null) return;
            growthyService.trackCustomizedEvent(growthyTrackCustomVal, growthyTrackCustomKey);
            growthyService.flushCustomizedEvents();
        }

		/// <summary>
		/// Forwards the JSON profile string unchanged; the update flag defaults to true.
		/// </summary>
		public void Growthy_Profile (string growthySendProfileJsonProfile, bool growthySendProfileIsUpdate = true) {
            SYTARADebug.Log("[ LINE ] Growthy_Profile : " + growthySendProfileJsonProfile + " - " + growthySendProfileIsUpdate);
            GrowthyService growthyService = ServiceManager.getInstance().getService<GrowthyService>(ServiceType.ServiceGrowthy);
            if (growthyService != null) {
                growthyService.sendProfile(growthySendProfileJsonProfile, growthySendProfileIsUpdate);
            }
        }
		#region BillingService

		TridnetCallbackProductInfo OnGetProductInfo;
		/// <summary>
		/// Rebuilt by ParseProductInfo on each product query and handed to callers directly, not
		/// copied.
		/// </summary>
		public Dictionary<string, ProductInfo> billingProductInfoSet;
		TridnetCallbackPurchase OnBillingCallback;

		//! @brief billing 서비스를 통해 상품정보를 요청하고 결과를 받습니다.
		public void Purchase_GetProductInfo(TridnetCallbackProductInfo callback, string[] productIds){

            SYTARADebug.Log(string.Format("[ LINE ] Purchase_GetProductInfo"));

            OnGetProductInfo = callback;

			StartCoroutine (Co_GetProductInfo (productIds));
		}

		/// <summary>
		/// Trims each id, queries product info and waits up to SDK_TIME_OUT. A missing service or
		/// an empty id array reports false together with whatever billingProductInfoSet already
		/// holds, which is null before the first parse.
		/// </summary>
		IEnumerator Co_GetProductInfo(string[] productIds)
		{
			BillingService billingService = ServiceManager.getInstance().getService<BillingService>(ServiceType.ServiceBilling);
			if (billingService == null || productIds.Length == 0) {
                SYTARADebug.Log("BillingService is not availiable.");
				OnGetProductInfo(false, billingProductInfoSet);
				yield break;
			}

			// Each id is trimmed, so " p1 " is requested as "p1".
			StringList productIdList = new StringList(productIds.Length);
            foreach (string pid in productIds ) 
			{
				productIdList.Add(pid.Trim());
			}

			// 결과와 result는 비동기로 처리되므로 콜백에서 처리되도록 분리합니다.
			bool isSuccess_ = false;
			Error error_ = null;
			bool isWaiting = true;

			billingService.getProductInfo(productIdList, (isSuccess, result, error) => {
				isSuccess_ = isSuccess;
				error_ = error;
				isWaiting = false;

				// Parsing happens inside the callback, so billingProductInfoSet has already been
				// replaced when the coroutine resumes.
				ParseProductInfo(result.getProductList());
			});

			//Wait for callback (Handle time-out)
			callTimer = 0.0f;
			while (isWaiting && callTimer < SDK_TIME_OUT) {
				callTimer += Time.deltaTime;
				yield return null;
			}

			yield return null;

            if (callTimer >= SDK_TIME_OUT)
            {
                // On timeout the previous dictionary is reported along with false.
                OnGetProductInfo(false, billingProductInfoSet);
                yield break;
            }

            if (OnGetProductInfo != null)
                OnGetProductInfo(isSuccess_, billingProductInfoSet);
        }

        /// <summary>
        /// Clears the old dictionary in place before replacing it, so a caller still holding the
        /// old reference sees it empty. Entries are keyed by product id, and Dictionary.Add throws
        /// if the same id appears twice.
        /// </summary>
        void ParseProductInfo(BillingProductInfoVector products)
        {
            if (billingProductInfoSet != null)
            {
                billingProductInfoSet.Clear();
            }

            billingProductInfoSet = new Dictionary<string, ProductInfo>();

            foreach (Trident.BillingProductInfo billingProductInfo in products)
            {
                string currentId = billingProductInfo.getProductId();
                billingProductInfoSet.Add (currentId,
                    new ProductInfo{
                        productId       = currentId,
                        currency 	    = billingProductInfo.getCurrency(),
                        price           = billingProductInfo.getPrice(),
                        displayPrice    = billingProductInfo.getDisplayPrice(),
                        storeLocation   = billingProductInfo.getStoreLocation()
                    }
                );

                SYTARADebug.Log(string.Format("[BillingProductInfo] pId : {0}, price : {1}, store : {2}",
                    currentId, billingProductInfo.getDisplayPrice(), billingProductInfo.getStoreLocation()));
            }
        }

		/// <summary>
		/// Uses a fixed content-provider id and starts the purchase coroutine. With a single
		/// OnBillingCallback, a second purchase started before the first returns takes over the
		/// callback.
		/// </summary>
		public void Purchase_DoBillingPurchase(TridnetCallbackPurchase callback, string billingProductId)
		{
			//billingCpId도 서버에서 받아오는데, 우리는 추가 개발이 필요도했음
			string cpId = "SYTARA_GG";
		
			SYTARADebug.Log(string.Format("BillingService - DoPurchase {{\n\t " +
                                   "productId:      {0},\n\t " +
                                   "cpId:           {1},\n}}", billingProductId, cpId));

			OnBillingCallback = callback;

			StartCoroutine (Co_Purchase (billingProductId, cpId));
		}

		/// <summary>
		/// Starts the store purchase and waits up to SDK_TIME_OUT. A missing service reports nulls
		/// and a timeout reports empty strings. Otherwise the SDK's success flag, result and return
		/// parameters are forwarded unchanged.
		/// </summary>
		IEnumerator Co_Purchase(string billingProductId, string billingCpId){
			BillingService service = ServiceManager.getInstance().getService<BillingService>(ServiceType.ServiceBilling);
			if (service == null)
			{
                SYTARADebug.Log("BillingService is not availiable.");
				OnBillingCallback (false, null, null);
				yield break;
                }

			// 결과와 result는 비동기로 처리되므로 콜백에서 처리되도록 분리합니다.
			bool isSuccess_ = false;
			string result_ = null;
			string returnParam_ = null;
			Error error_ = null;
			bool isWaiting = true;

			service.doPurchase(billingProductId, billingCpId, string.Empty, (isSuccess, result, returnParam, error) => {
				isSuccess_ = isSuccess;
				result_ = result;
				returnParam_ = returnParam;
				error_ = error;
				isWaiting = false;
			}, string.Empty, string.Empty, string.Empty);
            callTimer = 0.0f;

			//Wait for callback (Handle time-out)
			while (isWaiting && callTimer < SDK_TIME_OUT) {
				callTimer += Time.deltaTime;
				yield return null;
			}

			yield return null;

			if (callTimer >= SDK_TIME_OUT)
			{
                SYTARADebug.Log("BillingService - DoPurchase TimeOut : billingProductId : " + billingProductId);
                OnBillingCallback(false, string.Empty, string.Empty);
                yield break;
            }
            
			SYTARADebug.Log("BillingService - DoPurchase callback: isSuccess: " + isSuccess_);
            if (result_ != null)
            {
                SYTARADebug.Log("\tresult: " + result_);
            }
			// On success only the return parameters are logged; on failure the error code and
			// message are logged instead.
			if (isSuccess_) {
                SYTARADebug.Log ("\treturnParam: " + returnParam_);
			} else {
				SYTARADebug.Log ("\tError[" + error_.getCode () + "]: " + error_.getMessage ()+"");
			}

			OnBillingCallback (isSuccess_, result_, returnParam_);

		}

        /// <summary>
        /// Logs the request and hands off to Co_SendLineMessage. The callback is passed through as
        /// an argument, not stored in a field, so concurrent sends keep separate callbacks.
        /// </summary>
        public void SendLineMessage(TridnetCallback callback, string templateId,
            GraphEventType eventType, string receiverIds, Dictionary<string, string> metaInfo = null)
        {
            SYTARADebug.Log(string.Format("[ LINE ] SendLineMessage templateId({0}), receiverId({1}), metaInfo(count {2})", templateId, receiverIds, metaInfo == null ? 0: metaInfo.Count));

            StartCoroutine(Co_SendLineMessage(callback, templateId, eventType, receiverIds, metaInfo));
        }
        /// <summary>
        /// Builds a message JSON for the template, sends it to the comma-separated receivers
        /// through the line-provider graph interface, and waits up to SDK_TIME_OUT. A timeout
        /// reports false because result keeps its initial value.
        /// </summary>
        IEnumerator Co_SendLineMessage(TridnetCallback callback, string templateId,
            GraphEventType eventType, string receiverIds, Dictionary<string, string> metaInfo = null)
        {
            bool result = false;
            Error error = null;
            bool isWaiting = true;

            GraphService graphService = ServiceManager.getInstance().getService<GraphService>(ServiceType.ServiceGraph);

            if (graphService == null)
            {
                callback(false);
                yield break;
            }

            LineProviderGraphInterface lineProvider = graphService.getGraphInterface<LineProviderGraphInterface>();

            if (lineProvider == null)
            {
                callback(false);
                yield break;
            }

            SimpleJSON.JSONClass jObj = new SimpleJSON.JSONClass();
            SimpleJSON.JSONClass tParam = new SimpleJSON.JSONClass();

            jObj.Add("templateId", templateId);
            // textParams always carries a "text" entry, and each metaInfo pair is added after it.
            // For example, metaInfo {score: "10"} gives textParams {"text": "TridentSDK", "score":
            // "10"}.
            tParam.Add("text", "TridentSDK");
            if (metaInfo != null)
            {
                foreach (var key in metaInfo.Keys)
                {
                    tParam.Add(key, metaInfo[key]);
                }
            }
            jObj.Add("textParams", tParam);

            SimpleJSON.JSONClass ltParam = new SimpleJSON.JSONClass();
            ltParam.Add("title", ELocale.TTL_GAME_TITLE.ToString().Locale());
            ltParam.Add("lt_p", "0");
            jObj.Add("linkTextParams", ltParam);

            // android setting.
            jObj.Add("previewUrl", APP_ICON_FOR_LINE_MSG);

            SimpleJSON.JSONClass stParam = new SimpleJSON.JSONClass();
            // Child objects are attached before their keys are added. They are held by reference,
            // so keys added afterwards still appear when jObj is serialized.
            jObj.Add("subTextParams", stParam);
            stParam.Add("subtext", "subtext message");

            SimpleJSON.JSONClass atParam = new SimpleJSON.JSONClass();
            jObj.Add("altTextParams", atParam);
            atParam.Add("alttext", "alttext param");

            SimpleJSON.JSONClass alParam = new SimpleJSON.JSONClass();
            jObj.Add("aLinkUriParams", alParam);
            alParam.Add("android_link_uri", "android_uri");

            SimpleJSON.JSONClass ilParam = new SimpleJSON.JSONClass();
            jObj.Add("iLinkUriParams", ilParam);
            ilParam.Add("ios_link_uri", "ios_uri");

            SimpleJSON.JSONClass lParam = new SimpleJSON.JSONClass();
            jObj.Add("linkUriParams", lParam);
            lParam.Add("link_uri", "uri");


            StringList idList = new StringList();
            // Split on commas without trimming. "a,b" gives two ids, "a, b" keeps the leading
            // space on the second id, and an empty string yields one empty id.
            string[] receiverList = receiverIds.Split(',');
            for (int i = 0;i<receiverList.Length;i++)
            {
                idList.Add(receiverList[i]);
            }

            if (Config.Deploy == Config.DEPLOY.DEV)
                SYTARADebug.Log("[ LINE ] SendLineMessage : " + jObj.ToString());
            // eventType is sent as its integer value and the payload as serialized JSON text.
            lineProvider.sendMessage((int)eventType, idList, jObj.ToString(), (isSuccess, inError) =>
            {
                result = isSuccess;
                error = inError;
                isWaiting = false;
            });

            //Wait for callback (Handle time-out)
            callTimer = 0.0f;
            while (isWaiting && callTimer < SDK_TIME_OUT)
            {
                callTimer += Time.deltaTime;
                yield return null;
            }

            yield return null;

            SYTARADebug.Log("[ LINE ] SendLineMessage callback: " + result);
            callback(result);
        }

        /// <summary>
        /// The three Timeline_GetContent wrappers pass identical arguments apart from numFeed and
        /// postText. The test flag is true in every phase except ReleasePhase.
        /// </summary>
        public SimpleJSON.JSONClass Timeline_GetContent_StageAllClear (int numFeed, string postText) {
            return Timeline_GetTimelineContent(Sns.Instance.userInfo.providerKey,
                "YOUR_LINE_CHANNEL_ID".IntValue(),
                Sns.Instance.coreInfo.modelVersion,
                Sns.Instance.coreInfo.country, numFeed,
                Trident.GameInfo.AppPhase != Trident.Phase.ReleasePhase,
                ELocale.TTL_GAME_TITLE.ToString().Locale(),
                ELocale.DESC_GAME.ToString().Locale(),
                string.Empty,
                postText);
        }
        public SimpleJSON.JSONClass Timeline_GetContent_ScoreNo1 (int numFeed, string postText) {
            return Timeline_GetTimelineContent(Sns.Instance.userInfo.providerKey,
                "YOUR_LINE_CHANNEL_ID".IntValue(),
                Sns.Instance.coreInfo.modelVersion,
                Sns.Instance.coreInfo.country, numFeed,
                Trident.GameInfo.AppPhase != Trident.Phase.ReleasePhase,
                ELocale.TTL_GAME_TITLE.ToString().Locale(),
                ELocale.DESC_GAME.ToString().Locale(),
                string.Empty,
                postText);
        }

        public SimpleJSON.JSONClass Timeline_GetContent_Stage3SatrClearBoast (int numFeed, string postText) {
            return Timeline_GetTimelineContent(Sns.Instance.userInfo.providerKey,
                "YOUR_LINE_CHANNEL_ID".IntValue(),
                Sns.Instance.coreInfo.modelVersion,
                Sns.Instance.coreInfo.country, numFeed,
                Trident.GameInfo.AppPhase != Trident.Phase.ReleasePhase,
                ELocale.TTL_GAME_TITLE.ToString().Locale(),
                ELocale.DESC_GAME.ToString().Locale(),
                string.Empty,
                postText);
        }

        /// <summary>
        /// Assembles a nested timeline post. data holds the sender and content, and content carries
        /// the request fields, a template with title, main and sub text, a 51 by 51 thumbnail using
        /// the deploy-specific icon, and one target URL entry per device.
        /// </summary>
        SimpleJSON.JSONClass Timeline_GetTimelineContent (string user_mid,
            int channelId,
            string device,
            string region,
            int feedNo,
            bool test,
            string titleText,
            string mainText,
            string subText,
            string postText) {

            Debug.Log (user_mid);

            SimpleJSON.JSONClass jObj = new SimpleJSON.JSONClass ();
            SimpleJSON.JSONClass data = new SimpleJSON.JSONClass ();

            SimpleJSON.JSONClass content = new SimpleJSON.JSONClass ();
            SimpleJSON.JSONClass template = new SimpleJSON.JSONClass ();

            SimpleJSON.JSONClass thumbnail = new SimpleJSON.JSONClass ();

            SimpleJSON.JSONArray url =	new SimpleJSON.JSONArray ();

            SimpleJSON.JSONClass url_google = new SimpleJSON.JSONClass ();
            SimpleJSON.JSONClass url_aq = new SimpleJSON.JSONClass ();

            jObj.Add ("data", data);

            data.Add ("from", user_mid);

            data.Add ("content", content);

            content.Add ("apiVer", "2");
            content.Add ("cmd", "create");
            content.Add ("channelId", channelId.ToString ());
            content.Add ("device", device);
            content.Add ("region", region);
            content.Add ("feedNo", feedNo.ToString ());
            // bool.ToString gives "True" or "False", which is lower-cased here to "true" or
            // "false".
            content.Add ("test", test.ToString ().ToLower ());
            content.Add ("postText", postText);

            content.Add ("template", template);
            template.Add ("titleText", titleText);
            template.Add ("mainText", mainText);
            template.Add ("subText", subText);

            content.Add ("thumbnail", thumbnail);
            thumbnail.Add ("height", "51");
            thumbnail.Add ("width", "51");
            thumbnail.Add ("url", APP_ICON_FOR_LINE_MSG);

            content.Add ("url", url);

            url.Add (url_google);
            url_google.Add ("device", "ANDROID");
            url_google.Add ("targetUrl", "LGSTZ://");

            url.Add (url_aq);
            url_aq.Add ("device", "IPHONE");
            url_aq.Add ("targetUrl", "line3rdp.com.linecorp.LGSTZ://");

            // The user identifier appears twice: as data.from and again inside content as userMid.
            content.Add ("userMid", user_mid);

            return jObj;
        }

		/// <summary>
		/// Forwards one log entry to the error-reporting service, or does nothing if that service
		/// is missing.
		/// </summary>
		public void SendNeloLog(NeloServiceLogType logType, string neloStability, string neloErrorCode, string neloErrorMessage, string neloLocation)
		{
			NeloService service = ServiceManager.getInstance().getService<NeloService>(ServiceType.ServiceNelo);
			if(null == service) { return; }

			service.sendNeloLog(logType, neloStability, neloErrorCode, neloErrorMessage, neloLocation);
		}

		#endregion
        #region NoticeService

        //! @brief notice 서비스를 통해 약관, 도움말, 공지사항 페이지를 우편함 화면과 연결하여 보여줍니다.
        public void ShowBoard(LCNoticeServiceBoardCategory noticeBoardCategory) {
            // Looks up the document id and localized title for the category. Only Help, Notice and
            // Terms have entries, so any other category makes the dictionary indexer throw
            // KeyNotFoundException. Nothing happens if the notice service is missing.
            LCNoticeService informationService =
                                ServiceManager.getInstance().getService<LCNoticeService>(ServiceType.ServiceLAN);
            if(informationService == null) { return; }
            
            informationService.showBoard(noticeBoardCategory,
                _documentsIDs[noticeBoardCategory],
                _boardTitles[noticeBoardCategory].Locale());
        }

        public void ShowFSMTerms()
        {
            LCNoticeService informationService =
                                ServiceManager.getInstance().getService<LCNoticeService>(ServiceType.ServiceLAN);
            if (informationService == null) { return; }

            // Opens the Terms board with a fixed document id and a fixed title, bypassing both
            // lookup dictionaries; ShowSCTLTerms does the same with its own id and title.
            informationService.showBoard(LCNoticeServiceBoardCategory.LCNoticeBoardTerms,
                "LGSTZ_sikin",
                "資金決済法に基づく表示");
        }

        public void ShowSCTLTerms()
        {
            LCNoticeService informationService =
                                ServiceManager.getInstance().getService<LCNoticeService>(ServiceType.ServiceLAN);
            if (informationService == null) { return; }

            informationService.showBoard(LCNoticeServiceBoardCategory.LCNoticeBoardTerms,
                "LGAPP_ebiz_rules",
                "特定商取引法の表記");
        }

        Dictionary<LCNoticeServiceBoardCategory, string> _documentsIDs =
          new Dictionary<LCNoticeServiceBoardCategory, string>(){
                { LCNoticeServiceBoardCategory.LCNoticeBoardHelp,   string.Empty},
                { LCNoticeServiceBoardCategory.LCNoticeBoardNotice,  string.Empty},
                { LCNoticeServiceBoardCategory.LCNoticeBoardTerms,   string.Empty}
            };

        /// <summary>
        /// Titles are stored as locale keys and translated by Locale at display time, so a language
        /// change takes effect on the next ShowBoard.
        /// </summary>
        Dictionary<LCNoticeServiceBoardCategory, string> _boardTitles =
          new Dictionary<LCNoticeServiceBoardCategory, string>(){
                { LCNoticeServiceBoardCategory.LCNoticeBoardHelp,   ELocale.DESC_OPTION_HELP.ToString()},
                { LCNoticeServiceBoardCategory.LCNoticeBoardNotice,  ELocale.DESC_OPTION_NOTICE.ToString()},
                { LCNoticeServiceBoardCategory.LCNoticeBoardTerms,   ELocale.DESC_POLICIES_TITLE.ToString()}
            };
        #endregion

        private bool paused = false;
        void OnApplicationFocus (bool focusStatus) {
            // focusStatus is true when the app gains focus, so detection runs each time focus is
            // lost, subject to skipLitmus.
            paused = focusStatus;

            if (!paused)
            {
                Litmus_Detect ();
            }
        }

		void OnApplicationQuit () {
            Growthy_Stop ();
        }

        /// <summary>
        /// Drains, once per frame, the flags raised by the SDK handlers. Guest-reset and migration
        /// handlers go to the stored login delegates when those are set. The flags are cleared even
        /// when no delegate is stored, so an event with no listener is dropped.
        /// </summary>
        private void Update()
        {
            if(_isAuthResetGuestUserHandler)
            {
                if(_existGuestUser != null)
                {
                    _existGuestUser(_resetGuestUserHandler);
                }
                
                _isAuthResetGuestUserHandler = false;
            }
            
            if(_isAuthUserDataMigrationHandler)
            {
                if(_exitPrvLoginData != null)
                {
                    _exitPrvLoginData(_dataMigrationHandler);
                }
                
                _isAuthUserDataMigrationHandler = false;
            }

            if(_isAuthManagerCredentialsChangedCallbackDelegate)
            {
                if(_isSignedIn)
                {
                    using (AuthManager authManager = AuthManager.getInstance ()) {

                        // Returning here leaves the credentials flag set, so the next frame tries
                        // again.
                        if (authManager == null)
                            return;
                        accessToken = authManager.getAccessToken();
                    }

                }
                else
                {
                    accessToken = null;
                }
                
                _isAuthManagerCredentialsChangedCallbackDelegate = false;

                // Any credentials change drops both stored login delegates, so later reset or
                // migration events are not forwarded until another login stores new ones.
                if (_existGuestUser != null || _exitPrvLoginData != null)
                {
                    _existGuestUser = null;
                    _exitPrvLoginData = null;
                }
            }
        }

        private bool checkGameOnPauseTrigger () {
			return true;
		}

		void OnApplicationPause (bool pauseStatus) {
            // pauseStatus is false on resume, and a session measurement is recorded at that point.
            if (!pauseStatus) {
                TuneManager.MeasureSession();
            }
        }

		/// <summary>
		/// Writes the profile to LocalUser.txt under persistentDataPath, wrapped as {"result":
		/// {...}}, with message_blocked always "false". A missing nickname or user key is logged
		/// and its entry omitted. The country, device, image and providerKey entries are omitted
		/// whenever coreInfo is null.
		/// </summary>
		void SaveTestUserData(UserProfile profile){

			var local = new JSONClass();
			var result = new JSONClass();

			if(profile.getDisplayName() != null)
				result.Add("nickname",profile.getDisplayName());
			else 
				SYTARADebug.LogWarning("nickname is null");

			if(Sns.Instance.coreInfo != null)
				result.Add("country_iso",Sns.Instance.coreInfo.country);
			else
				SYTARADebug.LogWarning("country_iso is null");

			result.Add("message_blocked","false");

			if(profile.getUserKey() != null)
				result.Add("user_id",profile.getUserKey());
			else 
				SYTARADebug.LogWarning("user_id is null");

			if(Sns.Instance.coreInfo != null)
				result.Add("device_id",Sns.Instance.coreInfo.uuid);
			else
				SYTARADebug.LogWarning("device_id is null");

			if(Sns.Instance.coreInfo != null)
				result.Add("profile_image_url",profile.getPictureUrl());
			else
				SYTARADebug.LogWarning("profile_image_url is null");

			if(Sns.Instance.coreInfo != null)
				result.Add("providerKey",profile.getProviderKey());
			else
				SYTARADebug.LogWarning("providerKey is null");

			local.Add("result", result);
			string path = Application.persistentDataPath;
			FileManager.FileWriteAllText (String.Format ("{0}/{1}", path, "LocalUser.txt"), local.ToString());
		}
		/// <summary>
		/// Writes both friend dictionaries to SnsFriendsInfo.txt under persistentDataPath. App
		/// friends go under app_friends_info and non-app friends under friends_info, each entry
		/// with the same five keys and message_blocked always "false".
		/// </summary>
		void SaveTestUserFriendData(){
			var friendInfoDic = Sns.Instance.appFriends;
			var nofriendInfoDic = Sns.Instance.noAppFriends;

			JSONClass jObj = new JSONClass();

			JSONClass result = new JSONClass();

			JSONArray friendInfoList = new JSONArray ();
			JSONArray noFriendInfoList = new JSONArray ();

			jObj.Add ("result", result);
			JSONClass subJobj= null;
			foreach (var k in friendInfoDic.Keys) {
				subJobj = new JSONClass();
				subJobj.Add("nickname",friendInfoDic[k].nickname);
				subJobj.Add("message_blocked","false");
				subJobj.Add("user_id",friendInfoDic[k].userid);
				subJobj.Add("profile_image_url",friendInfoDic[k].profileImageUrl);
				subJobj.Add("providerKey",friendInfoDic[k].providerKey);
				friendInfoList.Add(subJobj);
			}
			result.Add ("app_friends_info", friendInfoList);

			foreach (var k in nofriendInfoDic.Keys) {
				subJobj = new JSONClass();
				subJobj.Add("nickname",nofriendInfoDic[k].nickname);
				subJobj.Add("message_blocked","false");
				subJobj.Add("user_id",nofriendInfoDic[k].userid);
				subJobj.Add("profile_image_url",nofriendInfoDic[k].profileImageUrl);
				subJobj.Add("providerKey",nofriendInfoDic[k].providerKey);
				noFriendInfoList.Add(subJobj);
			}
			result.Add ("friends_info", noFriendInfoList);

			Debug.Log (jObj.ToString());
			string path = Application.persistentDataPath;
			FileManager.FileWriteAllText (String.Format ("{0}/{1}", path, "SnsFriendsInfo.txt"), jObj.ToString());
		}
        
    }
}
