/*
 * Runs the startup steps shown when the main map opens: user profile, user flags and product info,
 * then notices, event lists, reward events, attendance, special packages and the starter reward,
 * ending with map setup in EndOfMainEvent. StartMainEventQueue runs the steps as coroutines, one
 * after another. Each step starts a server request or a popup, then polls a bool field every frame
 * until a callback sets it. A step whose flag is already set is skipped, and ResetFlag clears five
 * of the flags so those steps run again. The controller is a singleton that is kept across scene
 * loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using ServerStatic;
using AldeLia;


public class MainEventController : SYTARABehaviour {
	private static MainEventController _instance;
	
	private static bool isShuttingDown = false;

    public TreeMapManager treeMapManager;

	private bool _isFirstRun = true;
	
	/// <summary>
	/// Uses a MainEventController already in the scene if there is one. Otherwise it builds a
	/// GameObject carrying the component and marks it DontDestroyOnLoad, so the step flags survive
	/// scene changes. After OnApplicationQuit it returns null.
	/// </summary>
	public static MainEventController Instance {
		get {
			if (isShuttingDown) {
				return null;
			}
			
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(MainEventController)) as MainEventController;
				if (_instance == null) {
					GameObject _gameObject = new GameObject();
					_instance = _gameObject.AddComponent<MainEventController>();
					_gameObject.name = "MainEventController";
					
					DontDestroyOnLoad(_gameObject);
				}
					
			}
			
			return _instance;
		}
	}
	
	private void OnApplicationQuit()
	{
		isShuttingDown = true;
	}
	
	/// <summary>
	/// Clears only the profile, user flag, attendance, special attendance and starter reward flags,
	/// so the next StartMainEventQueue repeats those steps. The billing, notice, event list,
	/// register, time, sleep-user and share steps stay done.
	/// </summary>
	public void ResetFlag()
	{
		SYTARADebug.Log ("[ReLogin] Reset Main Event Flag.....");
		_isGetUserFlag = false;
		_isGetUserProfile = false;
		_isCheckAttend = false;
		_isShowStarterClearReward = false;
		_isCheckAttendSpecial = false;
	}
	#region GET API DATA
	/// <summary>
	/// Keeps the loading indicator up while product info for the payment product IDs is fetched.
	/// The coroutine ends once OnGetProductInfo sets the flag.
	/// </summary>
	private IEnumerator GetLineBillingInfo()
	{
		PopupManager.it.SetLoadingVisible(true);
		LineSDK.TridentSDKManager.Instance.Purchase_GetProductInfo (OnGetProductInfo, ShopItemInfo.GetPaymentProductIds());
		while (!_isGetLineBillingInfo) yield return new WaitForEndOfFrame();
	}
	
	/// <summary>
	/// Marks the step done and hides the loading indicator whether or not the query succeeded. The
	/// result and the list size only go to the log.
	/// </summary>
	void OnGetProductInfo (bool result, Dictionary<string,LineSDK.ProductInfo> productInfoList)
	{
		_isGetLineBillingInfo = true;
		SYTARADebug.Log (string.Format  ("TRIDENT get product info : {0}, \ninfoList: {1}", result, (productInfoList == null) ? "no data" : productInfoList.Count.ToString()));

		PopupManager.it.SetLoadingVisible(false);
	}
	
	bool _isGetLineBillingInfo = false;
	
    /// <summary>
    /// On failure the latest server error code and message go to the Nelo log and an alert is shown
    /// whose close quits the application. The flag is never set in that case, so the coroutine
    /// keeps waiting until the quit.
    /// </summary>
    IEnumerator GetUserFlag()
    {
        Server.Instance.lineUserflag (delegate(bool isSuccess) {
			if(isSuccess)
			{
				_isGetUserFlag = true;
			}
			else
			{
				LineSDK.TridentSDKManager.Instance.SendNeloLog (Trident.NeloServiceLogType.NeloServiceLogFatal, ENelo.ENeloPlace.MAIN_EVENT_CONTROLLER.ToString(), ServerModel.Instance.latestErrorCode.ToString(), ServerModel.Instance.latestErrorMessage, "MainEventController_GetUserFlag");
				PopupManager.it.Alert (string.Format("{0}\n{1}", AppExtensionMethod.Locale(ELocale.ERR_LOGIN_FAILED.ToString()), AppExtensionMethod.Locale(ELocale.ERR_FORCE_QUIT.ToString())), delegate (Hashtable data) {
					Application.Quit();
				});
			}
		}, false);
        while (!_isGetUserFlag) yield return new WaitForEndOfFrame();
    }
    bool _isGetUserFlag = false;

    /// <summary>
    /// The flag is set as soon as the request answers, success or not, so a failed profile fetch
    /// does not hold up the queue.
    /// </summary>
    IEnumerator GetUserProfile()
    {
        Server.Instance.lineUserProfile (delegate(bool isSuccess) {
			_isGetUserProfile = true;
		}, false);
        while (!_isGetUserProfile) yield return new WaitForEndOfFrame();
    }
    bool _isGetUserProfile;
    #endregion

    /// <summary>
    /// Each step is awaited before the next starts, so only one popup of the sequence is up at a
    /// time. Special packages are offered on every run. The starter reward popup opens only when
    /// StarterStageRewardInfo allows it; otherwise its flag is set at once, so later runs skip the
    /// check until ResetFlag.
    /// </summary>
    public IEnumerator StartMainEventQueue()
    {
        if(!_isGetUserProfile)
		{
			yield return StartCoroutine(GetUserProfile ());
		}
		if(!_isGetUserFlag)
		{
			yield return StartCoroutine(GetUserFlag ());
		}
		if(!_isGetLineBillingInfo)
		{
			yield return StartCoroutine(GetLineBillingInfo());
		}
        if (!_isCheckNotice)
        {
            yield return StartCoroutine(ShowNotice());
        }
		if(!_isShowEventList)
		{
			yield return StartCoroutine(ShowEventList());
		}
		if(!_isShowRegisterEvent)
		{
			yield return StartCoroutine(ShowRegisterEvent());
		}
		if (!_isCheckAttend)
        {
			yield return StartCoroutine(ShowAttend());
		}
        if(!_isCheckAttendSpecial)
		{
			yield return StartCoroutine(ShowAttendSpecial());
		}
        if (!_isShowTimeEvent)
        {
            yield return StartCoroutine(ShowTimeEvent());
        }
        if(!_isShowSleepUserEvent)
		{
			yield return StartCoroutine(ShowSleepUserEvent());
		}
        if (!_isShowShareEvent)
        {
            yield return StartCoroutine(ShowShareEvent());
        }
		Queue<Payment> items = SpecialPKGInfo.GetAvailableSpecialPackage();
		if(items != null)
		{
			yield return StartCoroutine(ShowSpecialPKG(items));
		}
        if (!_isShowStarterClearReward)
        {
            bool canGetStarterReward = StarterStageRewardInfo.CanGetStarterClearReward();
            if (canGetStarterReward)
            {
                yield return StartCoroutine(ShowStarterClearReward());
            }
            else
            {
                _isShowStarterClearReward = true;
            }
        }
       


        //처음 실행시.
        if (_isFirstRun)
        {
            // ShowSpecialPKG reads this flag, so it is cleared only after the package step has run
            // once.
            _isFirstRun = false;
        }
       
		EndOfMainEvent();
    }

	/// <summary>
	/// Rebinds the emoji button from the tree map's WorldPause, settles the selected emoji,
	/// refreshes the floating icons, sets GameState.loadComplete, restores the movement flag and
	/// may open a tutorial. treeMapManager must be assigned before the queue reaches this point.
	/// </summary>
	void EndOfMainEvent()
	{
		EmojiManager.it.btnEmoji = treeMapManager.worldPause.btnEmoji;
		EmojiManager.it.btnEmoji.gameObject.SetActive(true);
		// This runs at the end of every queue run. Removing the old listeners first keeps a single
		// click handler; otherwise each run would add another, and one click would call OnEmoji
		// several times.
		EmojiManager.it.btnEmoji.onClick.RemoveAllListeners();
		EmojiManager.it.btnEmoji.onClick.AddListener(() => {
			// Clicks are ignored until loading has completed and while treeMapManager.pinkyMove is
			// set.
			if(GameState.loadComplete == false)
			{
				return;
			}
			if(treeMapManager != null && treeMapManager.pinkyMove)
			{
				return;
			}
			
			EmojiManager.it.OnEmoji();
		});

		// A saved originEmoji with a positive id is moved back into selectEmoji, and originEmoji
		// is reset to an empty EmojiData.
		if(EmojiManager.it.originEmoji.id > 0)
		{
			EmojiManager.it.selectEmoji = EmojiManager.it.originEmoji;
			EmojiManager.it.originEmoji = new EmojiData();
		}
		else
		{
			if(EmojiManager.it.selectEmoji.id > 0)
			{
				//선택된 이모지가 있는데
				if(EmojiManager.it.selectEmoji.haveCount <= 0)
				{
					//가지고 있는게 없으면
					EmojiManager.it.selectEmoji = new EmojiData();
				}
				//선택되어 있을때 가지고 있는게 없으면 해제
			}
		}

		Server.Instance.lineMessage_stat (null);

        FloatingIconManager.it.RefreshIcon();
        
		// loadComplete is set only here, so the emoji button stays inert until the whole queue has
		// finished.
		GameState.loadComplete = true;

        // pinkyMove takes back its saved value, and tutorials are considered only when that value
        // is false.
        treeMapManager.pinkyMove = treeMapManager.savePinkyMove;
        if (treeMapManager.pinkyMove == false)
        {
            SYTARADebug.Log("[MainEvent] treeMapManager.pinkyMove == false");
            // The PlayerPrefs key TutorialKind picks the tutorial: 1 opens the Gacha tutorial and
            // 4 the Equip one, each given the tree map's WorldPause. Any other value opens
            // nothing, including the default 0 when the key is missing.
            int tutorialID = PlayerPrefs.GetInt("TutorialKind");
            switch (tutorialID)
            {
                case 1:
                    {
                        Hashtable hash = SYTARACommon.Hash(
                            "kind", PopupTutorial.TutorialKind.Gacha,
                            "worldPause", treeMapManager.worldPause);
                        PopupManager.it.Show(typeof(PopupTutorial), null, hash, PopupType.BasicPopup);
                    }
                    break;
                case 4:
                    {
                        Hashtable hash = SYTARACommon.Hash(
                            "kind", PopupTutorial.TutorialKind.Equip,
                            "worldPause", treeMapManager.worldPause);
                        PopupManager.it.Show(typeof(PopupTutorial), null, hash, PopupType.BasicPopup);
                    }
                    break;
            }            
        }
    }

    #region EVENT POPUPS
    //휴면 보상 아이템이 있으면 보여줌
	IEnumerator ShowSleepUserEvent()
    {
        SYTARADebug.Log("[MainEvent] ShowSleepUserEvent");

        // The step is skipped unless the server reports the comeback reward as sent and the
        // quiescence_user_reward system entry exists. The alert only announces the reward and
        // points to the message box.
        if (ServerModel.Instance.quiescence_reward_sent == false || Statics.Instance.systems.ContainsKey("quiescence_user_reward") == false)
        {
            _isShowSleepUserEvent = true;
            yield break;
        }

        Systems system = Statics.Instance.systems["quiescence_user_reward"];
        // The value is read as comma-separated fields, with the second field in the form
        // Type:SubType:Count. A second field such as X:3:10 makes the alert name item X of subtype
        // 3 with a count of 10. Too few fields end the step without an alert.
        string[] values = system.value.Split(',');
        if(values == null || values.Length < 2)
        {
            _isShowSleepUserEvent = true;
            yield break;
        }

        string[] rewardInfo = values[1].Split(':');
        if (rewardInfo == null || rewardInfo.Length < 3)
        {
            _isShowSleepUserEvent = true;
            yield break;
        }

        // Enum.Parse throws when the first part is not a PKGItemType name, and int.Parse throws
        // when the other parts are not whole numbers. Neither is caught in this method.
        ShopItemInfo.PKGItemType type = (ShopItemInfo.PKGItemType)System.Enum.Parse(typeof(ShopItemInfo.PKGItemType), rewardInfo[0]);
        int subType = int.Parse(rewardInfo[1]);
        string reward = ShopItemInfo.GetItemLocale (type, subType);
        int count = int.Parse(rewardInfo[2]);
        PopupManager.it.Alert(AppExtensionMethod.Locale(ELocale.INBOX_COMEBACK_USER_REWARD.ToString(), reward, count) + "\n" + 
        						AppExtensionMethod.Locale(ELocale.DESC_CHECK_REWARD_IN_MSG_BOX.ToString()), OnCloseSleepUserEvent);
        while (!_isShowSleepUserEvent) yield return new WaitForEndOfFrame();
    }
    bool _isShowSleepUserEvent = false;
    /// <summary>
    /// This alert close callback sets the flag that lets ShowSleepUserEvent finish.
    /// </summary>
    void OnCloseSleepUserEvent(Hashtable data)
    {
        _isShowSleepUserEvent = true;
    }
    
	//공유 하기 이벤트 보여줌:
	IEnumerator ShowShareEvent()
    {
        SYTARADebug.Log("[MainEvent] ShowShareEvent");

        // The alert is shown only when the server reports the share reward as sent; it just
        // announces that reward.
        if (ServerModel.Instance.share_reward_send == false)
        {
            _isShowShareEvent = true;
            yield break;
        }
        PopupManager.it.Alert(AppExtensionMethod.Locale(ELocale.DESC_SHARE_EVENT_CONNECT.ToString()) + "\n" +
			AppExtensionMethod.Locale(ELocale.DESC_CHECK_REWARD_IN_MSG_BOX.ToString()), OnCloseShareEvent);
        while (!_isShowShareEvent) yield return new WaitForEndOfFrame();
    }
    bool _isShowShareEvent = false;
    void OnCloseShareEvent(Hashtable data)
    {
        _isShowShareEvent = true;
    }
    
	//주어진 시간에 따른 보상
	IEnumerator ShowTimeEvent()
	{
        SYTARADebug.Log("[MainEvent] ShowTimeEvent");

        //맞는 이벤트 배치를 찾음
        LineGameEvent eventData = LineGameEvent.IsValidEventData(LineGameEvent.EventID.time_event, "TIME");
		// A null result from IsValidEventData for time_event with the TIME condition ends the step
		// without an alert.
		if(eventData == null)
		{
			_isShowTimeEvent = true;
			yield break;
		}
		//이벤트 받았는지 검사함
		//time_event_table
		bool getReward = false;
		// The reward counts as already received when any key of reward_event_set, parsed as an
		// integer, equals the event's static id. Every key must parse, or int.Parse throws.
		List<string> keys = new List<string> (ServerModel.Instance.reward_event_set.Keys);
		for(int i = 0, count = keys.Count; i < count; ++ i)
		{
			int event_static_id = int.Parse(keys[i]);
			if(eventData.event_static_id == event_static_id)
			{
				getReward = true;
				break;
			}
		}
		if(getReward)
		{
			_isShowTimeEvent = true;
			yield break;
		}

		// Sends one message per non-empty comma-separated item in the condition value, all in one
		// batch. When every item is empty no batch is sent and the step ends at once.
		string[] subString = eventData.condition_value.Split(',');
		if(subString.Length > 0)
		{
			JSONClass batchCalls = new JSONClass ();
			for(int i0 = 0, count = subString.Length; i0 < count; ++ i0)
			{
				if(subString[i0] == string.Empty)
				{
					continue;
				}

				JSONClass jc = new JSONClass ();
				// Each message carries the event id and one item field. For a condition value of
				// "11,12", two messages of type 56 addressed to the current user are added to the
				// batch.
				jc.Add ("time_event", eventData.event_static_id.ToString());
				jc.Add ("item_ids", subString[i0]);
				string[] ids = new string[1]{GameUserData.it.userID.ToString()};
				batchCalls.Add (Server.Instance.lineMessage_send (null, ids, 56, jc, true).PublishToJsonClass ());
			}
			if(batchCalls.Count > 0)
			{
				// A failed batch ends the step with no alert. On success the flag is set only when
				// the alert is closed.
				Server.Instance.lineBatch (delegate(bool isSuccess_batch) {
					if(isSuccess_batch)
					{
						PopupManager.it.Alert(AppExtensionMethod.Locale(ELocale.DESC_TIME_EVENT_CONNECT.ToString()) + "\n" +
							AppExtensionMethod.Locale(ELocale.DESC_CHECK_REWARD_IN_MSG_BOX.ToString()), OnCloseTimeEvent);
					}
					else
					{
						_isShowTimeEvent = true;
					}
				}, batchCalls);
			}
			else
			{
				_isShowTimeEvent = true;
			}
		}

		while (!_isShowTimeEvent) yield return new WaitForEndOfFrame();
	}
	bool _isShowTimeEvent = false;
	void OnCloseTimeEvent(Hashtable data)
	{
		_isShowTimeEvent = true;
	}

	/// <summary>
	/// Follows the same flow as ShowTimeEvent, but for the REGISTER condition, using message type
	/// 65 and the pre-reservation alert text.
	/// </summary>
	IEnumerator ShowRegisterEvent()
	{
		SYTARADebug.Log("[MainEvent] ShowRegisterEvent");

		//맞는 이벤트 배치를 찾음
		LineGameEvent eventData = LineGameEvent.IsValidEventData(LineGameEvent.EventID.time_event, "REGISTER");
		if(eventData == null)
		{
			_isShowRegisterEvent = true;
			yield break;
		}
		//이벤트 받았는지 검사함
		//time_event_table
		bool getReward = false;
		List<string> keys = new List<string> (ServerModel.Instance.reward_event_set.Keys);
		for(int i = 0, count = keys.Count; i < count; ++ i)
		{
			int event_static_id = int.Parse(keys[i]);
			if(int.Parse(eventData.event_static_id.ToString()) == event_static_id)
			{
				getReward = true;
				break;
			}
		}
		if(getReward)
		{
			_isShowRegisterEvent = true;
			yield break;
		}

		string[] subString = eventData.condition_value.Split(',');
		if(subString.Length > 0)
		{
			JSONClass batchCalls = new JSONClass ();
			for(int i0 = 0, count = subString.Length; i0 < count; ++ i0)
			{
				if(subString[i0] == string.Empty)
				{
					continue;
				}

				JSONClass jc = new JSONClass ();
				jc.Add ("time_event", eventData.event_static_id.ToString());
				jc.Add ("item_ids", subString[i0]);
				string[] ids = new string[1]{GameUserData.it.userID.ToString()};
				batchCalls.Add (Server.Instance.lineMessage_send (null, ids, 65, jc, true).PublishToJsonClass ());
			}
			if(batchCalls.Count > 0)
			{
				Server.Instance.lineBatch (delegate(bool isSuccess_batch) {
					if(isSuccess_batch)
					{
						PopupManager.it.Alert(AppExtensionMethod.Locale(ELocale.DESC_TIME_EVENT_PRE_RESERVATION.ToString()) + "\n" +
							AppExtensionMethod.Locale(ELocale.DESC_CHECK_REWARD_IN_MSG_BOX.ToString()), OnCloseRegisterEvent);
					}
					else
					{
						_isShowRegisterEvent = true;
					}
				}, batchCalls);
			}
			else
			{
				_isShowRegisterEvent = true;
			}
		}
		
		while (!_isShowRegisterEvent) yield return new WaitForEndOfFrame();
	}
	bool _isShowRegisterEvent = false;
	void OnCloseRegisterEvent(Hashtable data)
	{
		_isShowRegisterEvent = true;
	}
    
	/// <summary>
	/// Shows PopupStarterEvent and waits until its close callback sets the flag. Being public, it
	/// can also be started from outside the queue, and it shares the same flag.
	/// </summary>
	public IEnumerator ShowStarterClearReward()
    {
		SYTARADebug.Log("[MainEvent] ShowStarterClearReward");
        PopupManager.it.Show(typeof(PopupStarterEvent), OnCompleteShowStarterClearReward);
        while (!_isShowStarterClearReward) yield return new WaitForEndOfFrame();
    }
    bool _isShowStarterClearReward = false;

    void OnCompleteShowStarterClearReward(Hashtable data = null)
    {
        _isShowStarterClearReward = true;        
    }

	/// <summary>
	/// Offers each queued package in turn, waiting for one PopupPackage to close before dequeuing
	/// the next, so the queue is empty when this finishes. On runs after the first, a package whose
	/// floating icon is already showing is skipped. A package is marked timeLimit when any entry of
	/// line_user_flag_list has its product id as key.
	/// </summary>
	public IEnumerator ShowSpecialPKG(Queue<Payment> inItems)
	{
		bool waitng = false;

		while (inItems.Count > 0)
		{
			waitng = true;

			Payment item = inItems.Dequeue();

			if(!_isFirstRun && FloatingIconManager.it.IsShowingSpecialPKGWithID(item.product_id))
			{
				SYTARADebug.Log("[SpecialPKG] Already Showing Icon :" + item.product_id);
				waitng = false;
				continue;
			}

			bool timeLimit = false;
			for(int i = 0; i < ServerModel.Instance.line_user_flag_list.Count; ++ i)
			{
				if(ServerModel.Instance.line_user_flag_list[i].key == item.product_id)
					timeLimit = true;
			}

			Hashtable data = SYTARACommon.Hash(
				"itemPayment", item,
				"timeLimit", timeLimit);
			PopupManager.it.Show(typeof(PopupPackage), (Hashtable hash) =>
			                     {
				waitng = false;
			}, data);
			// The popup's close callback clears waitng, and yielding null re-checks it every
			// frame.
			while (waitng)
				yield return null;
		}
	}
	#endregion
	/// <summary>
	/// PopupEventNotice opens only when GetAvailableNotice(false) returns a non-empty list.
	/// Otherwise the step is marked done at once.
	/// </summary>
	IEnumerator ShowEventList()
	{
        List<LineGameNotice> noticeList = PopupNotice.GetAvailableNotice(false);
        if (noticeList != null && noticeList.Count > 0)
        {
            Hashtable data = SYTARACommon.Hash("noticeList", noticeList);
			PopupManager.it.Show(typeof(PopupEventNotice), OnCompleteShowEventList, data);
		}
		else
		{
			OnCompleteShowEventList();
		}

		while (!_isShowEventList) yield return new WaitForEndOfFrame();
	}
	bool _isShowEventList = false;
	
	void OnCompleteShowEventList(Hashtable data = null)
	{
		_isShowEventList = true;
	}
    #region ATTENDANCE CODE
    IEnumerator ShowNotice()
    {
        SYTARADebug.Log("[MainEvent] Show Notice");

        List<LineGameNotice> noticeList = PopupNotice.GetAvailableNotice();
        // Unlike ShowEventList, this opens PopupNotice for any non-null list, even an empty one.
        // Only a null list skips it.
        if (noticeList != null)
        {
            Hashtable data = SYTARACommon.Hash("noticeList", noticeList);
            PopupManager.it.Show(typeof(PopupNotice), OnCompleteCheckNotice, data);
        }
        else
        {
            SYTARADebug.Log("[MainEvent] Show Notice: Nothing to show");
            OnCompleteCheckNotice();
        }

        while (!_isCheckNotice) yield return new WaitForEndOfFrame();
    }
    bool _isCheckNotice = false;
  
    void OnCompleteCheckNotice(Hashtable data = null)
    {
        _isCheckNotice = true;
    }
	
    /// <summary>
    /// Asks the server for attendance state, then the callback either checks in through
    /// AttendCheckIn or ends the step. The flag is cleared after the wait, so every run of the
    /// queue repeats this step, whether or not ResetFlag was called.
    /// </summary>
    IEnumerator ShowAttend()
    {
        SYTARADebug.Log("[MainEvent] Show Attend");

        Server.Instance.lgstzPresence(delegate(bool isSuccess)
        {
            if (isSuccess)
            {
                // An empty today_aType is logged, reported to Nelo as invalid data with code 7003,
                // and ends the step.
                if (ServerModel.Instance.line_attend_info.today_aType.IsNullOrEmpty() == false)
                {
                    int currentAttendDay;
                    int.TryParse(ServerModel.Instance.line_attend_info.today_aType, out currentAttendDay);
                    // Only attendance types 1 and 2 are handled. Any other value, including one
                    // that does not parse (giving 0), ends the step at once.
                    if (currentAttendDay <= 0 || currentAttendDay >= 3)
                    {
                        OnCompleteCheckAttend();
                    }
                    if (currentAttendDay > 0 && currentAttendDay < 3)
                    {
						// With no line_attend_set entry for this type, the player is checked in
						// directly. With an entry, check-in happens only when CanGetAttendReward
						// accepts that entry's last value.
						List<string> keys = new List<string> (ServerModel.Instance.line_attend_set.Keys);
						if(keys.Contains(currentAttendDay.ToString()))
						{
			                //해당 출근일에 대해 data가 오면, todayb가 보상을 받지 않았으면 보상 가능함.
			                bool getRewardToday = AttendInfo.CanGetAttendReward(ServerModel.Instance.line_attend_set[currentAttendDay.ToString()].last);
			                if (getRewardToday)
			                {
			                    SYTARADebug.Log("[Attend] Can get reward for type: " + currentAttendDay);
			                    AttendCheckIn(currentAttendDay);
			                }
			                else
			                {
			                    SYTARADebug.Log("[Attend] Already received Reward TODAY!!");
			                    OnCompleteCheckAttend();
			                }
						}
						else
						{
							SYTARADebug.Log("[Attend] No attend data for Attend Type (first day): " + currentAttendDay);
							AttendCheckIn(currentAttendDay);
						}
                    }
                }
                else
                {
					SYTARADebug.LogError ("[Attend] attend_info has invalid type!");
					LineSDK.TridentSDKManager.Instance.SendNeloLog (Trident.NeloServiceLogType.NeloServiceLogError, ENelo.ENeloPlace.MAIN_EVENT_CONTROLLER.ToString(), 7003.ToString(), ENelo.ENeloErrorMessage.INVALID_DATA.ToString(), "MainEventController_ShowAttend");
                    OnCompleteCheckAttend();
                }
            }
            else
            {
                OnCompleteCheckAttend();
            }
        });

        while (!_isCheckAttend) yield return new WaitForEndOfFrame();
		_isCheckAttend = false;
    }
    bool _isCheckAttend = false;

    /// <summary>
    /// Checks in for the given type. On success PopupAttend opens with that type and ends the step
    /// when closed; on failure the step ends at once.
    /// </summary>
    void AttendCheckIn(int inType)
    {
        Server.Instance.lgstzPresence_checkin(delegate(bool isSuccess)
        {
            if (isSuccess && ServerModel.Instance.line_attend_info != null)
            {
				Hashtable data = SYTARACommon.Hash("type", inType);
                PopupManager.it.Show(typeof(PopupAttend), OnCompleteCheckAttend, data);
            }
            else
            {
                OnCompleteCheckAttend();
            }
        }, inType);
    }

    void OnCompleteCheckAttend(Hashtable data = null)
    {
        _isCheckAttend = true;
    }

	/// <summary>
	/// Gets the special attendance event and, if there is one, requests its presence data by event
	/// id before deciding. As in ShowAttend, the flag is cleared after the wait, so every run of
	/// the queue repeats this step.
	/// </summary>
	IEnumerator ShowAttendSpecial()
	{	
		SYTARADebug.Log("[MainEvent] Show Attend SPECIAL");
		
		LineGameEvent spAttend = PopupAttendSpecial.GetSpecialAttendEvent();
		if(spAttend != null)
		{
			Server.Instance.lgstzPresence(delegate(bool isSuccess)
			{
				// A missing special attendance record, or one with empty times, leads straight to
				// check-in.
				if(ServerModel.Instance.line_special_attend == null || 
					ServerModel.Instance.line_special_attend.times.IsNullOrEmpty())
				{
					//만약 특별 제비가 없으면 나와야함
					SYTARADebug.Log("[Attend Special] Can get reward for type: " + spAttend.id);
					AttendSpecialCheckIn(spAttend);
				}
				else
				{
					//만약 있으면
					//있는데 마지막 날수랑 현재 날짜랑 비교해서
					bool getRewardToday = AttendInfo.CanGetAttendReward(ServerModel.Instance.line_special_attend.last);

					//이미 다 받은 상태인가
					bool gotAllReward = false;
					// Check-in needs both a reward allowed today and a times value below the count
					// from GetAttendSpecialRewards. With 3 rewards, times 2 allows check-in and
					// times 3 does not.
					if (getRewardToday)
					{
						//특별 출석보상아이템 개수. 
						int rewardCount = AttendInfo.GetAttendSpecialRewards(spAttend).Count;
						gotAllReward = (ServerModel.Instance.line_special_attend.times.IntValue() >= rewardCount);
					}
                	
					if (getRewardToday && gotAllReward == false)
					{
						SYTARADebug.Log("[Attend Special] Can get reward for type: " + spAttend.id);
						AttendSpecialCheckIn(spAttend);
					}
					else
					{
						SYTARADebug.Log("[Attend Special] Alreday got reward for type: " + spAttend.id);
						OnDoneSpecialAttendance();
					}
				}

			}, spAttend.id);
		}
		else
		{
			SYTARADebug.Log("[Attend Special] No Event....");
			OnDoneSpecialAttendance();
		}

		while (!_isCheckAttendSpecial) yield return new WaitForEndOfFrame();
		_isCheckAttendSpecial = false;
	}
	bool _isCheckAttendSpecial = false;

	void OnDoneSpecialAttendance(Hashtable data = null)
	{
		_isCheckAttendSpecial = true;
	}

	/// <summary>
	/// On success PopupAttendSpecial opens with the event data and ends the step when closed. On
	/// failure the step ends at once.
	/// </summary>
	void AttendSpecialCheckIn(LineGameEvent inEventData)
	{
		Server.Instance.lgstzPresence_special(delegate(bool isSuccess)
		                              {
			if (isSuccess)
			{
				Hashtable data = SYTARACommon.Hash("eventData", inEventData);
				PopupManager.it.Show(typeof(PopupAttendSpecial), OnDoneSpecialAttendance, data);
			}
			else
			{
				OnDoneSpecialAttendance();
			}
		}, inEventData.id);
	}
    #endregion
}
