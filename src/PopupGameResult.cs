/*
 * Drives the stage result popup: it reads the outcome passed in `_param`, shows the clear or fail
 * screen, pays out rewards and reports progress to the server. Clear and fail take different
 * routes. On a clear, PostOpen plays the star effect, and a chain of server callbacks follows:
 * stage info, then an optional starter reward, then the score upload, then the star rank. A fail
 * goes straight to the star rank from PrevOpen. Both routes end in CheckRankingChange, which may
 * show follow-up popups in a fixed order before SetButtonsToStatus shows the buttons. Fields such
 * as `_isClear`, `_curStageData`, `getMaterial` and `_previousRank` hold state across these
 * callbacks, so PrevOpen must run before the rest.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using AldeLia;


[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupGameResult")]
public class PopupGameResult : BasePopup
{
	[SerializeField]
	Button btnChallenge;
	[SerializeField]
	Button btnNextStage;
	[SerializeField]
	Button btnRetry;
	[SerializeField]
	Button btnWorld;
	[SerializeField]
	Button btnRoulette;
	[SerializeField]
	Button btnExit;
	[SerializeField]
	GameObject clear;
	[SerializeField]
	GameObject fail;
	[SerializeField]
	GameObject rewardGem;
	[SerializeField]
	GameObject rewardHeart;
	[SerializeField]
	GameObject rewardCoin;
	[SerializeField]
	GameObject rewardMaterial;
	[SerializeField]
	Text txtStage;
	[SerializeField]
	Text txtBtnWorldMap;
	[SerializeField]
	Text txtBtnNextStage;
	[SerializeField]
	Text txtBtnChallenge;
	[SerializeField]
	Text txtBtnRetry;
	[SerializeField]
	Text txtStageScore;
	[SerializeField]
	Text txtAllClear;
	[SerializeField]
	Text txtFailed;
	[SerializeField]
	Text txtFailedMissionCount;
	[SerializeField]
	Text txtGem;	
	[SerializeField]
	Text txtHeart;
	[SerializeField]
	Text txtCoin;
	[SerializeField]
	Text txtMaterial;
	[SerializeField]
	GameObject[] resources;
	[SerializeField]
	RankingView rankingView;
	[SerializeField]
	AnimationController	starEffect;
	[SerializeField]
	GameObject[] starClearedItems;
	[SerializeField]
	GameObject[] starFailedItems;
	[SerializeField]
	GameObject[] failedObjects;
	[SerializeField]
	Image emojiCharacter;
	[SerializeField]
	EmojiRewardInfo rewardInfo;
	[SerializeField]
	GameObject balloon;
	[SerializeField]
	AnimationController balloonEffect;
	public Image btnChallengeDisabled;
	
public Image challengeThreeStar;
	public Text txtBtnChallengeDisabled;
	
	/// <summary>
	/// -1 means no rank was read yet; IsRankUp treats any negative value as a rank-up.
	/// </summary>
	int _previousRank = -1;
	/// <summary>
	/// Progress marker taken in PrevOpen before any server update. For event stages it is shifted
	/// by EVENT_STAGE_START_NUM so it matches the numbering of `GameState.selectStage`.
	/// </summary>
	int userLastStage;
	int _beforeStarRank;
	int _currentStarRank;
	int _currentRank;
	int _previousScore;
	bool _isClear;
	GameStageData _curStageData;
	int missionType;
	int collectedCount;
	int targetCount;
	bool eventStage;//이벤트 스테이지 여부
	/// <summary>
	/// Set in PrevOpen once the failure streak reaches FAILED_COUNT. CheckRankingChange reads it to
	/// show the fail package popup.
	/// </summary>
	bool showFailedPackage;
	
	bool emojiTutorialStage;
	/// <summary>
	/// Set by GetMaterial when a material drop was granted. OnIncreaseBonusReward then adds a
	/// material icon from `materialData`, but only on a first clear.
	/// </summary>
	bool getMaterial;
	EmojiAddData materialData;
	bool showBalloonEffect;
	ServerStatic.StarterClearReward starterReward;
	
	/// <summary>
	/// Stores the success flag passed to CheckTutorialReward so it can reach UpdateStageScore after
	/// the starter reward request returns.
	/// </summary>
	bool checkTutorialisSuccess;
	/// <summary>
	/// Horizontal gap in local units between reward icons laid out by SetItemType.
	/// </summary>
	public static readonly int ICON_GAPX = 120;
	/// <summary>
	/// Number of failures in a row after which the fail package popup is offered and the counter
	/// resets.
	/// </summary>
	public static readonly int FAILED_COUNT = 3;
	
	/// <summary>
	/// Fixed local positions for the result buttons; SetActiveWithButtonPosition places a button at
	/// one of these three slots.
	/// </summary>
	Vector3 posBtnLeft = new Vector3(-151,-326.5f,0);
	Vector3 posBtnMiddle = new Vector3(0,-326.5f,0);
	Vector3 posBtnRight = new Vector3(151,-326.5f,0);
/// <summary>
/// Emoji skill rewards from `_param`; PrevOpen uses them for the reward bubble and
/// OnIncreaseBonusReward uses them for the heart sync.
/// </summary>
List<EmojiRewardData> rewardList = new List<EmojiRewardData>();
/// <summary>
/// Icons to show in the reward row, rebuilt on each OnIncreaseBonusReward call.
/// </summary>
List<ResultRewardData> rewardItemList = new List<ResultRewardData>();
List<ServerStatic.ItemPackage> itemPackageAll = new List<ServerStatic.ItemPackage>();


	/// <summary>
	/// Handles the hardware back key only when back is enabled, no loading is shown and this popup
	/// is in front. Disabling the component stops a second press from running OnQuit twice.
	/// </summary>
	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (!enableBackKey || PopupManager.it.isSkipBackKey || PopupManager.it.IsLoading()) {
				return;
			}
			if (PopupManager.it.frontPopUp != this) {
				return;
			}

			// Turn this component off before quitting so later frames don't handle Escape again
			// while the scene loads.
			enabled = false;
			
			OnQuit();
			Exit();
		}
	}

	/// <summary>
	/// The challenge button and its disabled overlay stay hidden until SetButtonsToStatus decides
	/// which buttons to show.
	/// </summary>
	protected override void Initialize() {
		Localize();
		SetButtonListener();
		btnChallenge.gameObject.SetActive(false);
		btnChallengeDisabled.gameObject.SetActive(false);
		txtBtnChallengeDisabled.gameObject.SetActive(false);
	}
	void Localize()
	{
		txtFailed.text = ELocale.DESC_FAILE_DON_RESULT.ToString().Locale();
		txtBtnWorldMap.text = ELocale.BTN_WORLD_MAP.ToString().Locale();
		txtBtnNextStage.text = ELocale.BTN_NEXT_STAGE.ToString().Locale();
		txtBtnRetry.text = ELocale.BTN_RETRY.ToString().Locale();
	}
	/// <summary>
	/// Exit and World map both go to OnQuit. The challenge button gets its listener later in
	/// SetChallengeButton, because its action depends on the star count.
	/// </summary>
	void SetButtonListener() {
		btnNextStage.onClick.AddListener( OnNextStage );
		btnRetry.onClick.AddListener( OnRetry );	
		btnExit.onClick.AddListener( OnQuit );
		btnWorld.onClick.AddListener( OnQuit );
		btnRoulette.onClick.AddListener( OnSelectRoulette );
	}
	/// <summary>
	/// Plays the star animation for the rank earned by the current score. It then times one to
	/// three star sounds, then the success jingle, and starts the server chain through
	/// UpdateUserLastStage.
	/// </summary>
	void ShowStarEffect()
	{
		starEffect.gameObject.SetActive(true);
		int currentStarRank = StageClearDataManager.it.CalcStarRank(GameState.score, _curStageData);
		// The clip name carries the rank, so a rank of 2 plays "StageClear_Star_2".
		string steadyName = string.Format("StageClear_Star_{0}", currentStarRank);	// 0, 1, 2, 3
		starEffect.Play(steadyName);
		// Ranks outside 2 and 3, including 0, use the default branch: one star sound at 0.4s and
		// the jingle at 1.4s. Each extra star adds 0.5s before the jingle.
		switch(currentStarRank)
		{
		case 1:
		default:
			Invoke("PlayStarSound1", 0.4f);
			Invoke("successSoundPlay", 1.4f);
			UpdateUserLastStage(_isClear);
			break;
		case 2:
			Invoke("PlayStarSound1", 0.4f);
			Invoke("PlayStarSound2", 0.9f);
			Invoke("successSoundPlay", 1.9f);
			UpdateUserLastStage(_isClear);
			break;
		case 3:
			Invoke("PlayStarSound1", 0.4f);
			Invoke("PlayStarSound2", 0.9f);
			Invoke("PlayStarSound3", 1.4f);
			Invoke("successSoundPlay", 2.4f);
			UpdateUserLastStage(_isClear);
			break;
		}
	}
	void PlayStarSound1()
	{
		SoundManager.it.PlaySFX("sfx_star1");
	}
	void PlayStarSound2()
	{
		SoundManager.it.PlaySFX("sfx_star2");
	}
	void PlayStarSound3()
	{
		SoundManager.it.PlaySFX("sfx_star3");
		SoundManager.it.PlayVoice(SoundManager.VOICE_GOOD);
	}
	/// <summary>
	/// Reads the result parameters, updates the failure streak and emoji selection, and fills in
	/// the stage title, balloon and score. It then starts reward syncing through SetScore. On a
	/// fail it also starts the star rank update directly.
	/// </summary>
	protected override void PrevOpen () {
		base.PrevOpen();
		rankingView.controller.UpdateList();
		rankingView.controller.Reload();
		// A stage number of zero or less is rewritten to 1 in GameState before the stage data is
		// looked up.
		int stage = GameState.selectStage <= 0 ? (GameState.selectStage = 1) : GameState.selectStage;
		eventStage = GameState.isEventStage;//이벤트 스테이지 여부
		_curStageData = DataManager.it.GetCurrentModeStage(stage);
		// `isClear`, `numLeftBlock` and `getCoin` are required keys. `getEmojiCoin`, `rewardList`
		// and `emojiTutorial` are optional and keep their defaults when missing.
		_isClear = (bool)_param["isClear"];
		int numLeftBlock = (int)_param["numLeftBlock"];
		int getCoin = (int)_param["getCoin"];
		int getEmojiCoin = 0;
		if(_param.ContainsKey("getEmojiCoin")){
			getEmojiCoin = (int)_param["getEmojiCoin"];
		}
		rewardList.Clear();
		if(_param.ContainsKey("rewardList")) {
			rewardList = (List<EmojiRewardData>)_param["rewardList"];
		}
		// Failure results must also carry `missionType`, `collectedCount` and `targetCount`;
		// SetScore uses them to show which mission was missed.
		if (_isClear == false) {
			missionType = (int)_param["missionType"];
			//TIME.. 스테이지 실패의 경우 missionID
			collectedCount = (int)_param["collectedCount"];
			targetCount = (int)_param["targetCount"];
			// Example: the third fail in a row raises the count to 3, which resets it to 0 and
			// sets showFailedPackage. Any clear resets the count to 0.
			GameState.failedCount++;
			if(GameState.failedCount >= FAILED_COUNT) {
				GameState.failedCount = 0;
				showFailedPackage = true;
			}
		}		

		SoundManager.it.StopBGM(false);

		clear.SetActive(_isClear);
		fail.SetActive( !_isClear );
		
		// An emoji stored in `originEmoji` is restored as the selection and the slot is cleared.
		// Otherwise a selected emoji with no count left is deselected.
		if (EmojiManager.it.originEmoji.id > 0) { 
			EmojiManager.it.selectEmoji = EmojiManager.it.originEmoji;
			EmojiManager.it.originEmoji = new EmojiData();
		}
		else if(EmojiManager.it.selectEmoji.id>0 && EmojiManager.it.selectEmoji.haveCount <= 0){
			EmojiManager.it.selectEmoji = new EmojiData();
		}
		if(_isClear == true){
			if(_param.ContainsKey("emojiTutorial")) {
				emojiTutorialStage = (bool)_param["emojiTutorial"];
			}
			GameState.failedCount = 0;
			
			if(EmojiManager.it.selectEmoji.id>0) {
				EmojiData tempData =  EmojiManager.it.selectEmoji;
				if(tempData != null) {
					emojiCharacter.enabled = true;
					// The sprite name adds "_2" to the emoji image name. The reward bubble grows
					// from zero scale after a 0.7s delay.
					emojiCharacter.sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, tempData.img_name+"_2");
					if(rewardList.Count > 0){
						rewardInfo.transform.localScale = Vector3.zero;
						rewardInfo.gameObject.SetActive(true);
						rewardInfo.SetReward(rewardList);
						rewardInfo.transform.DOScale(Vector3.one, 0.5f)
							.SetDelay(0.7f)
							.SetEase(Ease.InOutBounce);
					}
				}
			}
			
			// The material drop roll runs only on normal stage clears. It must run before
			// SetScore, because OnIncreaseBonusReward reads `getMaterial`.
			if(!eventStage)
				CheckRewardMaterial();
		}
		
		StringBuilder sb = new StringBuilder();
		sb.AppendFormat( "STAGE {0}", GameState.selectStage.ToString() );
		txtStage.text = sb.ToString();

		GameUserData im = GameUserData.it;
		// The stored star count is read before this result is uploaded, so `_beforeStarRank` is
		// the best rank before this play.
		UserStage userStage = im.GetUserStageDataAt( GameState.selectStage, eventStage );
		_beforeStarRank = userStage.numStar;
		
		// The balloon shows only while the stage has fewer than 3 stars. It bobs 5 units up and
		// down forever. DOKill removes any earlier tween so loops don't stack when the popup
		// reopens.
		balloon.SetActive(false);
		if(_beforeStarRank < 3){
			balloon.SetActive(true);
			balloon.transform.DOKill();
			Vector2 pos = balloon.transform.localPosition;
			pos.y = pos.y + 5.0f;
			balloon.transform.DOLocalMoveY(pos.y, 0.5f).SetLoops(-1, LoopType.Yoyo);
		}
		userLastStage = eventStage? im.eventLastStage - EventTreeMapManager.EVENT_STAGE_START_NUM : im.lastStage;
		// Computed here, before any server update. SetScore, CheckTutorialReward and
		// SetButtonsToStatus all read this flag.
		GameState.firstClear = StageClearDataManager.it.IsFirstClear(GameState.selectStage, eventStage);		

		// Score is zero on a fail, so SetScore shows the mission counter instead and goes to
		// OnIncreaseBonusReward without a server sync.
		SetScore( _isClear, numLeftBlock, getCoin, getEmojiCoin);
		GameState.retryPlayGame = false;

		// A fail hides the reward icons and moves on to the star rank update. A clear waits for
		// PostOpen's star effect instead.
		if(_isClear == false) {	//clear일 경우는 타이틀과 동시에 별 획득 팝업과 보물 팝업을 보이게 한다.
			HideAllReward();
			UpdateUserLastStage(_isClear);			
		}
	}
	/// <summary>
	/// Rolls a material drop from the "drop_material" system value, which must hold three
	/// colon-separated fields. Any other shape gives no drop.
	/// </summary>
	void CheckRewardMaterial(){
		int rewardCount = 0;
		string strRate = Statics.Instance.systems["drop_material"].value.ToString();
		string[] rateArray = strRate.Split(new char[]{':'});
		int arrayLength = rateArray.Length;
		
		if(arrayLength == 3) {
			int per = UnityEngine.Random.Range(0, 100);
			// Random.Range(0, 100) gives 0 to 99, so a first field of 30 gives a 30% chance.
			if(per < int.Parse(rateArray[0])){
				// The integer Random.Range excludes its upper bound, so the count always equals
				// the second field. For example, "30:2:x" gives 2.
				rewardCount = UnityEngine.Random.Range(int.Parse(rateArray[1]), int.Parse(rateArray[1]) + 1);
			}
		}		
		
		if(rewardCount > 0){
			GetMaterial(rewardCount);
		}
		
	}
	/// <summary>
	/// Picks one material item allowed for the current chapter by weighted random choice, asks the
	/// server to add it, and records it for the reward row.
	/// </summary>
	void GetMaterial(int rewardCount = 0){
		List<ServerStatic.Item> items = new List<ServerStatic.Item>(Statics.Instance.item.Values);
		ServerStatic.Item data;
		List<ServerStatic.Item> materials = new List<ServerStatic.Item>();
		List<int> rates = new List<int>();
		GameUserData im = GameUserData.it;
		int lastStage = im.lastStage;
		int currentChapter = im.GetCurrentChapter( GameState.selectStage );
		for(int i=0;i<items.Count;i++){
			data = items[i];
			// Only type 8 items are candidates. Their `drop_value` is split into three fields: the
			// first is the lowest chapter and the third is the weight.
			if(data.type == 8){
				string[] rateArray = data.drop_value.Split(new char[]{':'});
				int arrayLength = rateArray.Length;
				if(arrayLength == 3) {
					int per = int.Parse(rateArray[0]);
					// Example: an item with drop_value "3:0:20" qualifies from chapter 3 on and
					// adds weight 20.
					if(currentChapter >= per){
						materials.Add(data);
						rates.Add(int.Parse(rateArray[2]));
					}						
				}
			}
		}
		if(materials.Count > 0){
			int index = randRatio(rates);
			ServerStatic.Item reward = materials[index];
			
			if(reward != null) {
				SimpleJSON.JSONClass line_item_id = new SimpleJSON.JSONClass();
				SimpleJSON.JSONClass countNode = new SimpleJSON.JSONClass();
				line_item_id.Add(reward.id.ToString(), countNode);
				countNode.Add("count", rewardCount.ToString());
				PopupManager.it.SetLoadingVisible(true);
				// The add request passes no callback. The loading indicator shown here is hidden
				// later by OnIncreaseBonusReward.
				Server.Instance.lineItem_add( null, line_item_id);
				ItemLogHelper.StageClearRewardLog(reward.id,rewardCount);
				getMaterial = true;
				materialData = new EmojiAddData();
				materialData.id = reward.id;
				materialData.count = rewardCount;
			}
		}
	}
	
	/// <summary>
	/// Weighted random index: each entry owns a span of its weight on the line from 0 to the total.
	/// Returns -1 when the list is empty or the weights sum to zero or less.
	/// </summary>
	int randRatio( List<int> rate ){
		int index = -1;
		float rateValue = 0;
		float	rangeMin = 0;
        float	rangeMax = 0;
        float totalRate = 0;
		float randomValue = 0;
        if( rate.Count <= 0 )
            return index;   // 빈 리스트는 -1

        for( int i = 0; i < rate.Count; i++ )
            totalRate += rate[i];

        if( totalRate <= 0 )
            return index;   // 빈 리스트는 -1

        // Example: weights [10, 30] give a total of 40. A draw of 7 picks index 0, and a draw of
        // 25 falls in [10, 40) and picks index 1.
        randomValue = UnityEngine.Random.Range( 0, totalRate );

        for( int i = 0; i < rate.Count; i++ )
        {
            if( i == 0 )
            {
                if( randomValue < rate[i] )
                {
                    index = i;
                    break;
                }
                else
                {
                    rateValue += rate[i];
                }
            }
            else
            {
                rangeMin = rateValue;
                rangeMax = rateValue + rate[i];

                if( randomValue >= rangeMin && randomValue < rangeMax )
                {
                    index = i;
                    break;
                }
                else
                {
                    rateValue += rate[i];
                }
            }
        }
		return index;
	}
	
	/// <summary>
	/// Resets the hurdle and next stage flags. On a clear it reports progress to the server and
	/// continues in CheckTutorialReward. On a fail it goes straight to UpdateStarRank.
	/// </summary>
	void UpdateUserLastStage(bool isClear){
		GameState.firstOpenHurdle = false;
		GameState.nextStage = 0;		
		if(isClear) {
			bool isEvent = GameState.isEventStage;
			GameUserData im = GameUserData.it;
			int lastStage = 0;
			int offset = 0;
			if(!isEvent) {
				lastStage = im.lastStage;
				offset = 0;
			}
			else {
				lastStage = im.eventLastStage;
				offset = EventTreeMapManager.EVENT_STAGE_START_NUM;
			}
			
			// When the stored progress, made relative with the offset, is not a multiple of
			// HURDLE_STAGE_GAP, progress is sent to the server. At a multiple it marks a hurdle
			// opening and skips the request.
			if( (lastStage - offset) % TreeMapManager.HURDLE_STAGE_GAP != 0 ) {			
				SYTARADebug.Log("In Hurdle = "+im.lastStage);
				// Normal stages send `selectStage + 1` as the new normal progress and keep the
				// event progress. Event stages keep the normal progress and send `selectStage + 1`
				// plus the event offset.
				if(!isEvent) {
					int episode = im.GetCurrentEpisode( GameState.selectStage+1 );
					Server.Instance.lineStage_info_set(CheckTutorialReward, GameState.selectStage+1, episode, im.eventLastStage);
				}
				else {
					int episode = im.GetCurrentEpisode( GameState.selectStage );
					Server.Instance.lineStage_info_set(CheckTutorialReward, im.lastStage, episode, GameState.selectStage+1 + offset);
				}
			}
			else {	//허들과 같은 스테이지인 경우 다음 챕터로 넘어간다.
				// At a hurdle no stage info request is sent; the flow goes on as if the server
				// call had succeeded.
				SYTARADebug.Log("Not In Hurdle = "+lastStage);
				GameState.firstOpenHurdle = true;
				CheckTutorialReward(true);
			}
		}
		else {
			UpdateStarRank();
		}
	}
	
	/// <summary>
	/// Records analytics milestones for normal stages 1, 5, 10, 15, 20, 25 and 30. Event stages and
	/// other numbers record nothing.
	/// </summary>
	void CheckCompleteLevelTune(){
		//=> 특별 스테이지를 제외한 진행 스테이지만 측정 합니다. 
		if(GameState.isEventStage) {
			return;
		}
		
		switch( GameState.selectStage ) {
		case 1:TuneManager.MeasureEvent(TuneManager.Event_ID.level1_clear);break;
		case 5:TuneManager.MeasureEvent(TuneManager.Event_ID.level5_clear);break;
		case 10:TuneManager.MeasureEvent(TuneManager.Event_ID.level10_clear);break;
		case 15:TuneManager.MeasureEvent(TuneManager.Event_ID.level15_clear);break;
		case 20:TuneManager.MeasureEvent(TuneManager.Event_ID.level20_clear);break;
		case 25:TuneManager.MeasureEvent(TuneManager.Event_ID.level25_clear);break;
		case 30:TuneManager.MeasureEvent(TuneManager.Event_ID.level30_clear);break;
		}
	}
	
	/// <summary>
	/// Runs after the stage info update. On a first clear of a normal stage that has a starter
	/// reward entry, it asks for that reward first. Every other success goes straight to
	/// UpdateStageScore, and a failure only refreshes the ranking list.
	/// </summary>
	void CheckTutorialReward(bool isSuccess){
		if(isSuccess) {
			CheckCompleteLevelTune();
			
			if(GameState.firstClear == true){
				bool isEvent = GameState.isEventStage;
				if (isEvent == false) {
					//일반스테이지 클리어, Event 보상 테이블 검사				
					starterReward = CheckNewbieEventReward();
					if(starterReward != null) {
						PopupManager.it.SetLoadingVisible(true);
						checkTutorialisSuccess = isSuccess;
						Server.Instance.lineReward_eventStage(this.OnGetStarterEventRewardComplete, starterReward.item_id);
					}
					else
					{
						UpdateStageScore(isSuccess);
					}
				}
				else {
					UpdateStageScore(isSuccess);
				}
			}
			else {
				UpdateStageScore(isSuccess);
			}
			
		}
		else {
			 rankingView.controller.UpdateList();
			rankingView.controller.Reload();
		}
	}
	/// <summary>
	/// The reward `item_id` is expected as three colon-separated fields, with the item count third.
	/// The alert shows the reward name and count and continues to UpdateStageScore when closed.
	/// Every other outcome continues at once.
	/// </summary>
	void OnGetStarterEventRewardComplete(bool isSuccess) {
		PopupManager.it.SetLoadingVisible(false);
		if (isSuccess) {
			string[] rate =  starterReward.item_id.Split(new char[]{':'});
			if(rate.Length == 3) {
				int reward_type = ExtensionMethod.IntValue(rate[0]);
				int itemID = ExtensionMethod.IntValue(rate[1]);
				int itemCount = ExtensionMethod.IntValue(rate[2]);
				string localeStr = ELocale.DESC_REWARD_CONFIRM.ToString().Locale(starterReward.name.Locale(), itemCount);
				PopupManager.it.Alert(ELocale.TTL_EVENT_REWARD.ToString().Locale(), localeStr, ELocale.BTN_OK.ToString().Locale(), (hash) => UpdateStageScore(checkTutorialisSuccess), PopupType.SystemPopup);
			}else{
				UpdateStageScore(checkTutorialisSuccess);
			}
		}
		else {
			UpdateStageScore(checkTutorialisSuccess);
		}
	}
	/// <summary>
	/// Returns the first starter clear reward whose `stage_num` equals the selected stage, in the
	/// order of the dictionary's keys, or null if there is none.
	/// </summary>
	ServerStatic.StarterClearReward CheckNewbieEventReward() {
		List<int> keys = new List<int>(Statics.Instance.starter_clear_reward.Keys);
		for (int i = 0; i < keys.Count; i++) {
			ServerStatic.StarterClearReward current = Statics.Instance.starter_clear_reward[keys[i]];
			if(current != null && current.stage_num == GameState.selectStage){
				return current; 
			}
		}
		return null;
	}
	/// <summary>
	/// Grants one normal coupon, shows the tutorial reward alert, and uploads the score when the
	/// alert closes. The "TutorialKind" pref moves from 0 to 1 and is never lowered.
	/// </summary>
	void GetTutorialReward()
	{
		SimpleJSON.JSONClass line_item_id = new SimpleJSON.JSONClass();
		SimpleJSON.JSONClass countNode = new SimpleJSON.JSONClass();
		line_item_id.Add(EmojiManager.NORMAL_COUPON.ToString(), countNode);
		countNode.Add("count", 1.ToString());	

		PopupManager.it.SetLoadingVisible(true);
		Server.Instance.lineItem_add( OnGetReward, line_item_id);
		string localeStr = ELocale.DESC_REWARD_CONFIRM.ToString().Locale(ELocale.NAME_COUPON1.ToString().Locale(), 1);
		PopupManager.it.Alert(ELocale.TTL_TUTORIAL_REWARD.ToString().Locale(), localeStr, ELocale.BTN_OK.ToString().Locale(), (hash) => { 
			UpdateStageScore(true);
			if (PlayerPrefs.GetInt("TutorialKind") == 0) {
				PlayerPrefs.SetInt("TutorialKind", 1);
			}
		}, PopupType.SystemPopup);
	}
	/// <summary>
	/// Grants one normal coupon only on the first clear of an emoji tutorial stage.
	/// SetButtonsToStatus shows the matching alert later.
	/// </summary>
	void GetToturialItem(){
		if( GameState.firstClear && emojiTutorialStage)
		{
			SimpleJSON.JSONClass line_item_id = new SimpleJSON.JSONClass();
			SimpleJSON.JSONClass countNode = new SimpleJSON.JSONClass();
			line_item_id.Add(EmojiManager.NORMAL_COUPON.ToString(), countNode);
			countNode.Add("count", 1.ToString());	

			PopupManager.it.SetLoadingVisible(true);
			Server.Instance.lineItem_add( OnGetReward, line_item_id);
			if (PlayerPrefs.GetInt("TutorialKind") == 0) {
				PlayerPrefs.SetInt("TutorialKind", 1);
			}
		}	
	}
	
	/// <summary>
	/// Shared callback for coupon grants: it hides loading and logs one NORMAL_COUPON as a stage
	/// clear reward.
	/// </summary>
	void OnGetReward(bool isSuccess) {
		PopupManager.it.SetLoadingVisible(false);
		ItemLogHelper.StageClearRewardLog(EmojiManager.NORMAL_COUPON , 1);
	}
	
	
	/// <summary>
	/// Reads the previous rank and score, inserts the new score locally, then uploads the score,
	/// play count and star rank. The play count is 1 when there is no user stage record, otherwise
	/// the stored count plus one.
	/// </summary>
	void UpdateStageScore(bool isSuccess){
		SYTARADebug.Log("User Last Stage is "+GameUserData.it.lastStage);
		if(isSuccess) {
			bool isEvent = GameState.isEventStage;
			UserStage userStage = GameUserData.it.GetUserStageDataAt( GameState.selectStage, isEvent);
			_previousRank = StageRankingManager.it.GetMyRankAtStage(GameState.selectStage);
			_previousScore = StageRankingManager.it.GetMyScoreAtStage(GameState.selectStage);
			// The rank is read before inserting the new score so IsRankUp can later compare the
			// rank before and after this play.
			StageRankingManager.it.InsertMyScoreAtStage(GameState.selectStage, GameState.score, isEvent);
			int offset = 0;
			if(isEvent) {
				offset = EventTreeMapManager.EVENT_STAGE_START_NUM;
			}
			PopupManager.it.SetLoadingVisible(true);
			Server.Instance.lineStage_attr_set( OnUpdatedFriendScore, GameState.selectStage+offset, GameState.score, userStage == null ? 1 : userStage.playCount + 1,
			StageClearDataManager.it.CalcStarRank(GameState.score, _curStageData));
			
			
		}
		rankingView.controller.UpdateList();
		rankingView.controller.Reload();
	}
	/// <summary>
	/// After the score upload, a clear may grant the tutorial coupon; both outcomes then move to
	/// the star rank update.
	/// </summary>
	void OnUpdatedFriendScore( bool isSuccess ) {
		PopupManager.it.SetLoadingVisible(false);
		if(_isClear == true){
			GetToturialItem();
		}
		UpdateStarRank();
	}
	
	/// <summary>
	/// Works out the star rank and shows the stored stars. On a clear that raises the rank while
	/// the stored star count is 3 or more, it first runs the 3-star reward sequence. Every other
	/// case goes straight to CheckRankingChange.
	/// </summary>
	void UpdateStarRank(){
	    SYTARADebug.Log(string.Format("[SEVER] UpdateStarRank  {0}",GameState.selectStage.ToString()));
		bool higherStarRank = false;
		
		GameUserData im = GameUserData.it;
		UserStage userStage = im.GetUserStageDataAt(GameState.selectStage, GameState.isEventStage);
		GameObject[] stars = null;
		
		if(_isClear == true){
			GameState.clearGame = true;
			_currentStarRank = StageClearDataManager.it.CalcStarRank(GameState.score, _curStageData);
			if(_currentStarRank > _beforeStarRank) {
				higherStarRank = true;
			}
			// Repeat clears show the stored star count on the star row. For example, 2 stored
			// stars turn on items 0 and 1.
			if(!GameState.firstClear) {
				stars = starFailedItems;
				for (int i = 0; i < stars.Length; i++)
					stars[i].SetActive(i < userStage.numStar);
			}
			// Returns early because Show3StarClearReward calls CheckRankingChange itself when the
			// daily reward popup closes.
			if(higherStarRank && userStage.numStar >= 3) {
				showBalloonEffect = true;
				StartCoroutine(Show3StarClearReward(higherStarRank, userStage.numStar));
				return;
			}
			
		}
		else {
			rankingView.controller.UpdateList();
			rankingView.controller.Reload();
			GameState.clearGame = false;
			stars = starFailedItems;
			for (int i = 0; i < stars.Length; i++)
				stars[i].SetActive( i < userStage.numStar );
			SoundManager.it.ResultBGM(false);
		}
		CheckRankingChange(higherStarRank, userStage.numStar);
	}
	
	/// <summary>
	/// Waits 1s, plays the balloon effect, waits another 1s, then opens the daily reward popup in
	/// play mode. The ranking check resumes when that popup closes.
	/// </summary>
	IEnumerator Show3StarClearReward(bool higherStarRank, int numStar) {
		yield return new WaitForSeconds(1f);
		if(showBalloonEffect){
			balloonEffect.gameObject.SetActive(true);
			balloonEffect.Play( "Roulette_1", CompleteActive);
		}
		yield return new WaitForSeconds(1f);
		Hashtable param = SYTARACommon.Hash("type", 0,"enableBackKey", false,"play", true);
		PopupManager.it.Show(typeof(PopupDailyReward), (hash) => {
			CheckRankingChange(higherStarRank, numStar);
		}, param);
	}
	/// <summary>
	/// Hides the balloon effect once its clip finishes playing.
	/// </summary>
	void CompleteActive(AnimationController controller, Hashtable data){
		balloonEffect.gameObject.SetActive(false);
	}
	/// <summary>
	/// Chooses at most one follow-up popup, in this order: rank-up with passed friends on a clear,
	/// then the fail package, then the daily recommend popup on a fail. Each one shows the buttons
	/// when it closes; with none, the buttons show at once.
	/// </summary>
	void CheckRankingChange(bool higherStarRank, int numStar){
		if(_isClear == true && IsRankUp() ==true) {
			_currentRank = StageRankingManager.it.GetMyRankAtStage(GameState.selectStage);
			List<ServerData.FriendScore> friendList = StageRankingManager.it.GetPassedFriendData(GameState.selectStage, _currentRank);
			if( friendList != null && friendList.Count > 0 ) {
				ShowRankingChange(friendList, higherStarRank, numStar, GameState.selectStage);
				return;
			}
		
		}
		if(showFailedPackage == true){
			itemPackageAll.Clear();
			// The package list is filtered by "pack_fail", and the entry with id
			// "pack_fail_heart10" is passed on, which may be null if it is not there.
			itemPackageAll = ShopItemInfo.GetPackagesList("pack_fail");
			ServerStatic.ItemPackage itemPackage = GetPackage("pack_fail_heart10");
			
			Hashtable param = SYTARACommon.Hash("itemPackage", itemPackage);
			PopupManager.it.Show(typeof(PopupPackage), (hash) => {
				SetButtonsToStatus(higherStarRank, numStar);
			}, param);
		}else{
			if (_isClear == false) {
				bool isPopRecommend = SyncTimeUtil.CanShowDailyLineTimeZone(SyncTimeUtil.PrefEventLabel.DailyRecommend);
				if( isPopRecommend ) {
					Hashtable param = SYTARACommon.Hash("position", 0);
					PopupManager.it.Show(typeof(PopupRecommend), (hash) => {
						SetButtonsToStatus(higherStarRank, numStar);
					}, param);
				}
				else {
					SetButtonsToStatus(higherStarRank, numStar);
				}
			}
			else	// if( _isClear == true )
			{
				SetButtonsToStatus(higherStarRank, numStar);
			}
		}
	}
	/// <summary>
	/// Linear search of `itemPackageAll` by `line_item_id`. Returns null if nothing matches.
	/// </summary>
	ServerStatic.ItemPackage GetPackage(string name){
		for(int i=0;i<itemPackageAll.Count;i++){
			ServerStatic.ItemPackage data = itemPackageAll[i];
			if( data != null && data.line_item_id == name){
				return data;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Re-reads the current rank. With no known previous rank it counts as a rank-up; otherwise a
	/// smaller number means higher. For example, 5 becomes 3 and gives true.
	/// </summary>
	bool IsRankUp(){
		_currentRank = StageRankingManager.it.GetMyRankAtStage(GameState.selectStage);
		return _previousRank >= 0 ? _currentRank < _previousRank : true;
	}

	/// <summary>
	/// Passes the user ids of the friends that were overtaken, along with both ranks and the score,
	/// to the rank-up popup. The buttons are shown when it closes.
	/// </summary>
	void ShowRankingChange(List<ServerData.FriendScore> friendList, bool isHigherStarRank, int inNumStar, int numStage) {
		List<string> networkIds = new List<string>();
		for (int i = 0; i < friendList.Count; i++)
			networkIds.Add(friendList[i].user_id);

		SYTARADebug.Log(string.Format("[Ranking change] My Rank: {0}, Num Friends Behind : {1}", _currentRank.ToString(), networkIds.Count));

		Hashtable param = SYTARACommon.Hash("friendList", networkIds, "myScore", GameState.score, "stage", numStage, "previousRank", _previousRank, "currentRank", _currentRank, "type",PopupRankUp.RankType.SCORE);
		PopupManager.it.Show(typeof(PopupRankUp), (hash) => {
			SetButtonsToStatus(isHigherStarRank, inNumStar);
		}, param);

	}
	
	/// <summary>
	/// Only a clear plays the star effect, which is what starts the server chain on a clear.
	/// </summary>
	protected override void PostOpen() {
		if( _isClear )
			ShowStarEffect();
		if(ResourceTopUI.Instance != null){
			ResourceTopUI.Instance.Show();
		}
		base.PostOpen();
	}

	/// <summary>
	/// Waits, plays every child particle system of the star, plays a star sound with the count
	/// clamped to 1 to 3, and shows the star image 0.2s later. When `finish` is set it also
	/// schedules the jingle and the progress update.
	/// </summary>
	IEnumerator ShowStarParticle(GameObject star, float interval, bool finish, int count) {
		yield return new WaitForSeconds(interval);
		ParticleSystem[] particles = star.GetComponentsInChildren<ParticleSystem>();
		for (int i = 0; i < particles.Length; i++)
			particles[i].Play();
		int starSoundNum = Mathf.Clamp(count, 1, 3);
		SoundManager.it.PlaySFX(string.Format("sfx_star{0}", starSoundNum));

		yield return new WaitForSeconds(0.2f);
		star.GetComponent<Image>().enabled = true;
		if( finish ) {
			Invoke("successSoundPlay", 1f);
			UpdateUserLastStage(_isClear);
		}
	}
	/// <summary>
	/// Plays the result music only when UpdateStarRank has already set `clearGame` for this clear.
	/// </summary>
	void successSoundPlay(){
		if(GameState.clearGame == true){
			SoundManager.it.ResultBGM(true);
		}
	}
	public enum ITEM_TYPE {
		Peri,
		Coin,
		Heart,
		Material
	}
	enum BTN_POS {
		Left,
		Middle,
		Right,
	}
	
	/// <summary>
	/// Shows a button at one of the three slots. It also makes Exit interactable and turns the back
	/// key on, so Update handles Escape only after buttons appear.
	/// </summary>
	void SetActiveWithButtonPosition(Button inButton, BTN_POS pos){
		inButton.gameObject.SetActive(true);
		btnExit.interactable = true;
		enableBackKey = true;
		switch(pos) {
			case BTN_POS.Left :
				inButton.transform.localPosition = posBtnLeft;
				break;
			case BTN_POS.Middle :
				inButton.transform.localPosition = posBtnMiddle;
				break;
			case BTN_POS.Right :
				inButton.transform.localPosition = posBtnRight;
				break;
		}
	}
	
	/// <summary>
	/// On a clear: challenge on the left and either next stage or world map on the right. On a
	/// fail: retry in the middle. `isNewHighScore` is not read here.
	/// </summary>
	void SetButtonsToStatus(bool isNewHighScore, int numStar) {
		bool isLastStage;
		if (GameState.isEventStage)
			isLastStage = DataManager.it.IsLastEventStage( GameState.selectStage );
		else
			isLastStage = DataManager.it.IsLastStage( GameState.selectStage );

		if( _isClear == true )
		{
			
			// The coupon was granted earlier in GetToturialItem; this only shows the confirmation
			// alert.
			if(GameState.firstClear &&  emojiTutorialStage){
				string localeStr = ELocale.DESC_REWARD_CONFIRM.ToString().Locale(ELocale.NAME_COUPON1.ToString().Locale(), 1);
				PopupManager.it.Alert(ELocale.TTL_TUTORIAL_REWARD.ToString().Locale(), localeStr, ELocale.BTN_OK.ToString().Locale(), null, PopupType.SystemPopup);
			}

			SetActiveWithButtonPosition(btnChallenge, BTN_POS.Left);

			if ( isLastStage ) {
				SetActiveWithButtonPosition(btnWorld, BTN_POS.Right);
			}
			else if(GameState.firstClear && userLastStage == GameState.selectStage) {		//최초 클리어가 새로운 스테이지인 경우.엑스트라 스테이지인 경우.
				SetActiveWithButtonPosition(btnNextStage, BTN_POS.Right);
			}
			else {
				SetActiveWithButtonPosition(btnWorld, BTN_POS.Right);
			}
			
			// Fewer than 3 stars leaves the challenge button as a replay; 3 stars makes it a
			// timeline post.
			SetChallengeButton(numStar < 3);
		}
		else // _isClear == false
		{
			SetActiveWithButtonPosition(btnRetry, BTN_POS.Middle);
		}
	}
	
	/// <summary>
	/// Each call adds a listener without removing earlier ones, so the choice depends on what was
	/// added in this popup's lifetime.
	/// </summary>
	void SetChallengeButton(bool isChallenge) {
		if (isChallenge) {
			txtBtnChallenge.text = ELocale.BTN_CHALLENGE.ToString().Locale();
			btnChallenge.onClick.AddListener( OnSpecialStage );
		}
		else {
			txtBtnChallengeDisabled.text = txtBtnChallenge.text = ELocale.BTN_TIMELINE.ToString().Locale();
			btnChallenge.onClick.AddListener(ConfirmPostTimeline);
		}
	}
	
	/// <summary>
	/// On a fail or a zero score, shows the mission counter and only the failure icon at index
	/// `missionType`. Otherwise it shows the score and syncs coins and hearts when something was
	/// earned.
	/// </summary>
	void SetScore(bool isClear, int numLeftBlock, int getCoin = 0, int getEmojiCoin = 0) {
		int stageScore = isClear ? GameState.score : 0;
		// Example: collectedCount 7 and targetCount 10 show "7/10".
		if (stageScore <= 0) {
			txtFailedMissionCount.text = string.Format("{0}/{1}",collectedCount,targetCount);
			for (int i = 0; i < failedObjects.Length; ++i) {
				failedObjects[i].SetActive(false);
				if (i == missionType)
					failedObjects[i].SetActive(true);
			}
			return;
		}
		
		// Scores at or above the inherited SYSTEM_POPUP_START_DEPTH value get group separators
		// through "{0:#,#}"; smaller scores print plainly.
		txtStageScore.text = stageScore  >= SYSTEM_POPUP_START_DEPTH ? string.Format("{0:#,#}",stageScore) : stageScore.ToString();
		
		// A sync is needed when any coin source is positive or on a first clear, which grants one
		// heart.
		if (numLeftBlock > 0 || getCoin > 0 || getEmojiCoin > 0 || GameState.firstClear == true || (GameState.firstClear == true && _currentStarRank == 4)) {
			GameUserData userInfo = GameUserData.it;
			PopupManager.it.SetLoadingVisible(true);
			// The synced heart total adds 1 only on a first clear. The coin total adds all three
			// coin sources to the current coins.
			long heartSc = GameState.firstClear == false ? userInfo.GetHeart() : userInfo.GetHeart() + 1;

			// Money logs are sent only when the sync succeeds, but OnIncreaseBonusReward runs
			// either way so the reward row still appears.
			Server.Instance.lineUserAttr_sync( ( bool isSuccess ) => {
				if( isSuccess ) {
					if(numLeftBlock + getCoin + getEmojiCoin >0) {
						GameUserData.it.SendGetMoneyLog(Growthy.MoneyLog.TAG.SC, Growthy.MoneyLog.EMrsn.G_GAME_PLAY, "", !GameState.firstClear);
					}
					if(GameState.firstClear) {
						GameUserData.it.SendGetMoneyLog(Growthy.MoneyLog.TAG.AP, Growthy.MoneyLog.EMrsn.G_GAME_PLAY, "", true);
					}
                }
                this.OnIncreaseBonusReward();
            },
				userInfo.GetCoin() + numLeftBlock + getCoin + getEmojiCoin, "stage_clear_reward", "f_stage_coin", heartSc, ServerModel.Instance.line_user_attr.heart_last_changed);
			// Part-time mission counters count the stage's mission, the resources gained and a
			// clear in the current episode.
			PartTimeManager.it.IncreasePartTimeCount(PartTimeManager.MissionType.Mission, _curStageData.mission, 1);
			PartTimeManager.it.IncreasePartTimeCount(PartTimeManager.MissionType.ResourceGet, 0, numLeftBlock + getCoin + getEmojiCoin);
			int currentEpisode = userInfo.GetCurrentEpisode( GameState.selectStage );
			PartTimeManager.it.IncreasePartTimeCount(PartTimeManager.MissionType.Clear, currentEpisode, 1);
		}
		else {
			OnIncreaseBonusReward();
		}
	}
	
	/// <summary>
	/// Builds the reward row: coins always, plus one heart and any material on a first clear. It
	/// then lays out the icons and syncs extra hearts from the emoji's skill rewards.
	/// </summary>
	void OnIncreaseBonusReward() {
		rewardItemList.Clear();
		
		PopupManager.it.SetLoadingVisible(false);
		
		if(GameState.firstClear == true){
			ResultRewardData coinData = new ResultRewardData();
			coinData.type = ITEM_TYPE.Coin;
			// The coin count shown is `numLeftBlock + getCoin` from `_param`; `getEmojiCoin` is
			// not included in the row.
			coinData.count = (int)_param["numLeftBlock"] + (int)_param["getCoin"];
			rewardItemList.Add(coinData);
			
			ResultRewardData heartData = new ResultRewardData();
			heartData.type = ITEM_TYPE.Heart;
			heartData.count = 1;
			rewardItemList.Add(heartData);
			if(getMaterial){
				ResultRewardData materialData00 = new ResultRewardData();
				materialData00.type = ITEM_TYPE.Material;
				materialData00.id = materialData.id;
				materialData00.count = materialData.count;
				rewardItemList.Add(materialData00);
			}
		}else{
			ResultRewardData coinData = new ResultRewardData();
			coinData.type = ITEM_TYPE.Coin;
			coinData.count = (int)_param["numLeftBlock"] + (int)_param["getCoin"];
			rewardItemList.Add(coinData);
		}
		
		SetItemType();
		
		if(_isClear){
			if(EmojiManager.it.selectEmoji.id>0) {
				EmojiData tempData =  EmojiManager.it.selectEmoji;
				if(tempData != null && rewardList.Count > 0) {
					int addCoin = 0;
					int addHeart = 0;
					EmojiRewardData rewardData;
					// Coin-type emoji rewards are skipped; only the heart counts are added up and
					// synced.
					for(int i=0;i<rewardList.Count;i++) {
						rewardData = rewardList[i];
						if(rewardData != null){
							switch(rewardData.type){
								case EmojiManager.RewardType.Coin: continue;
								case EmojiManager.RewardType.Heart: addHeart += rewardData.count; break;
							}
						}
					}
					// The heart sync runs only when the emoji rewards add at least one heart.
					if(addHeart > 0){
						SYTARADebug.Log("emoji reward skill coin = "+addCoin + ", heart = "+addHeart);
						GameUserData userInfo = GameUserData.it;
						PopupManager.it.SetLoadingVisible(true);
						Server.Instance.lineUserAttr_sync( ( bool isSuccess ) => {
							PopupManager.it.SetLoadingVisible(false);
							if(addCoin > 0) {
								GameUserData.it.SendGetMoneyLog(Growthy.MoneyLog.TAG.SC, Growthy.MoneyLog.EMrsn.G_CHARACTER_SKILL, "", addHeart <= 0);
							}
							if(addHeart > 0) {
								GameUserData.it.SendGetMoneyLog(Growthy.MoneyLog.TAG.AP, Growthy.MoneyLog.EMrsn.G_CHARACTER_SKILL, "", true);
							}
						}, 
						userInfo.GetCoin() + addCoin, "stage_clear_emoji_reward", "f_emoji_skill", userInfo.GetHeart() + addHeart, ServerModel.Instance.line_user_attr.heart_last_changed);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Hides all four reward icons; used on a fail so no reward row shows.
	/// </summary>
	void HideAllReward(){
		rewardGem.SetActive(false);
		rewardHeart.SetActive(false);
		rewardCoin.SetActive(false);
		rewardMaterial.SetActive(false);
	}
	/// <summary>
	/// Centers the reward icons around x = 0 using ICON_GAPX. Two icons sit at -60 and 60, three at
	/// -120, 0 and 120, and four at -180, -60, 60 and 180.
	/// </summary>
	void SetItemType() {
		int count = rewardItemList.Count;
		if(count > 0){
			if(count == 1) {
				ResultRewardData data = rewardItemList[0];
				if(data != null) {
					SetIconPos(data, 0);
				}
			}
			else{
				
				// The flag named `even` is true for an odd count. When it is false, every icon
				// shifts by half a gap so the pair around the middle stays centered.
				bool even = count % 2 == 1 ? true : false;
				int x;
				// The center index is ceil(count/2) - 1. For example, a count of 3 gives 1 and a
				// count of 4 gives 1.
				int centerIndex = (int)Mathf.Ceil(count/2f) -1;
				for(int i=0;i<count;i++){
					ResultRewardData data = rewardItemList[i];
					if(data != null) {
						x=0;
						if(i == centerIndex){
							x = even == false ? ICON_GAPX/2-ICON_GAPX : 0;
							SetIconPos(data, x);
						}else if(i<centerIndex){
							x = (centerIndex - i)* ICON_GAPX -( even == false ? ICON_GAPX/2-ICON_GAPX : 0);
							
							SetIconPos(data, -x);
						}
						else{
							x = (i - centerIndex)* ICON_GAPX +( even == false ? ICON_GAPX/2-ICON_GAPX : 0);
							
							SetIconPos(data, x);
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Shows the icon for the reward type at the given x, keeps its y, and writes the count.
	/// </summary>
	void SetIconPos(ResultRewardData data, int x){
		switch(data.type){
			case ITEM_TYPE.Peri :
				rewardGem.SetActive(true);
				rewardGem.transform.localPosition = new Vector2(x, rewardGem.transform.localPosition.y);
				txtGem.text = data.count.ToString();
			break;
			case ITEM_TYPE.Coin :
				rewardCoin.SetActive(true);
				rewardCoin.transform.localPosition = new Vector2(x, rewardCoin.transform.localPosition.y);
				txtCoin.text = data.count.ToString();
			break;
			case ITEM_TYPE.Heart:
				rewardHeart.SetActive(true);
				rewardHeart.transform.localPosition = new Vector2(x, rewardHeart.transform.localPosition.y);
				txtHeart.text = data.count.ToString();
			break;
			case ITEM_TYPE.Material :
				rewardMaterial.SetActive(true);
				rewardMaterial.transform.localPosition = new Vector2(x, rewardMaterial.transform.localPosition.y);
				txtMaterial.text = data.count.ToString();
				// The resource sprite index is the item id minus RESOURCE_START_ID minus 1,
				// clamped to the array. The id RESOURCE_START_ID + 1 selects index 0.
				int itemIndex = Mathf.Clamp(data.id - EmojiManager.RESOURCE_START_ID - 1, 0, resources.Length -1);
				resources[itemIndex].gameObject.SetActive(true);
			break;
		}
	}
	/// <summary>
	/// Places a gem, coin or heart icon at fixed x positions for one to three icons, with `index`
	/// counting from 1. Index 1 hides all icons first. Other types return without changes.
	/// </summary>
	void SetItemType(ITEM_TYPE type, int index, int totalItem, int inNum = 1) {
		if(index == 1)
			HideAllReward();
		GameObject obj = null;
		Text txtCnt = null;
		Vector3 itemPos;
		switch(type){
		case ITEM_TYPE.Peri:
			obj = rewardGem;
			txtCnt = txtGem;
			break;			
		case ITEM_TYPE.Coin:
			obj = rewardCoin;
			txtCnt = txtCoin;
			break;
		case ITEM_TYPE.Heart:
			obj = rewardHeart;
			txtCnt = txtHeart;
			break;
		default: break;
		}
		if(obj == null || txtCnt == null)
			return;
		
		obj.SetActive(true);
		Vector3 tempPos = obj.transform.localPosition;
		itemPos = new Vector3(tempPos.x, obj.transform.localPosition.y, 0);
		// With one icon it sits at x = -33. With a total above 3, the icon keeps its current x.
		if(totalItem == 1) { itemPos.x = -33; }
		
		if (totalItem == 2) {
			switch(index){
			case 1: itemPos.x = -122; break;
			case 2: itemPos.x = 67; break;			
			};	
		}
		if (totalItem == 3) {
			switch (index) {
			case 1: itemPos.x = -190; break;
			case 2: itemPos.x = -33; break;
			case 3: itemPos.x = 126; break;
			}
		}
		obj.transform.localPosition = itemPos;
		txtCnt.text = inNum.ToString();
	}
	/// <summary>
	/// Reopens the start popup for the same stage, marking the run as a retry. It is used by the
	/// challenge button when the stage has fewer than 3 stars.
	/// </summary>
	void OnSpecialStage() {
		GameState.retryPlayGame = true;
		GameState.selectStage = _curStageData.stage;
		Exit();
		Hashtable param = SYTARACommon.Hash("numStage", GameState.selectStage, "stageData", _curStageData);
		PopupManager.it.Show( typeof(PopupGameStart), null, param, PopupType.BasicPopup );
	}

	/// <summary>
	/// Guests are asked to log in, which creates a new GameObject with a MigrationHandler.
	/// Logged-in users are asked to confirm the timeline post.
	/// </summary>
	void ConfirmPostTimeline() {
		if(Sns.Instance.isGuest) {
            string message = string.Format("{0}\n{1}", ELocale.DESC_LINE_LOGIN_NEEDED.ToString().Locale(), ELocale.MSG_CONFIRM_LINE_LOGIN.ToString().Locale());
			PopupManager.it.Confirm(message, (hash) => {
				GameObject obj = new GameObject();
				MigrationHandler handler = obj.AddComponent<MigrationHandler>();
				handler.Login();
			}, null, PopupType.SystemPopup);
		}
		else {
			PopupManager.it.Confirm(ELocale.DESC_CONFIRM_POST_TIMELINE.ToString().Locale(), (hash) => OnPostTimeline(), null, PopupType.SystemPopup);
		}
	}
	
	/// <summary>
	/// Swaps the challenge button for its disabled image and label after a successful post.
	/// </summary>
	void DeactivateTimeLineButton() {
		btnChallenge.gameObject.GetComponent<Image>().enabled = false;
		btnChallenge.interactable = false;
		btnChallengeDisabled.gameObject.SetActive(true);
		txtBtnChallengeDisabled.gameObject.SetActive(true);
		txtBtnChallenge.gameObject.SetActive(false);
	}
	/// <summary>
	/// Posts the 3-star clear with the stage number. On success it disables the button, offers to
	/// open the app's timeline and sends a social log.
	/// </summary>
	void OnPostTimeline() {
		PopupManager.it.SetLoadingVisible(true);
		Sns.Instance.PostAction( (bool isSuccess) => {
			PopupManager.it.SetLoadingVisible(false);
			if(isSuccess == true) {
				SYTARADebug.Log("TimeLine action");
				DeactivateTimeLineButton();
				PopupManager.it.Confirm(ELocale.DESC_TIMELINE.ToString().Locale(), OnGotoTimeline, null, PopupType.SystemPopup);
				Growthy.SocialLog log = new Growthy.SocialLog();
				log.L_TAG = Growthy.SocialLog.TAG.SOCIAL;
				log.L_RSN = Growthy.SocialLog.ERsn.POSTING_3_STAR;
				LogManager.SendSocialLog(log);
            }
		}, SnsDataLine.PostType.Stage3StarClear, ELocale.DESC_TIMELINE_STAGE3STARCLEAR.ToString().Locale(GameState.selectStage));
	}
	
	void OnGotoTimeline(Hashtable data = null) {
		AppManager.it.GoToLineApp();
	}

	/// <summary>
	/// Loads the stage after this one in the current mode, records it as the next stage and scene,
	/// and loads "GameLoading".
	/// </summary>
	void OnGetFriendScore( bool isSuccess ) {
		PopupManager.it.SetLoadingVisible(false);
		GameStageData currentStageData;
		if (GameState.isEventStage) {
			currentStageData = DataManager.it.GetEventStageDataAt(_curStageData.stage+1);
			GameState.nextStage = currentStageData.stage;
			GameState.nextSceneName = "EventTreeMap";
		}
		else {
			currentStageData = DataManager.it.GetStageDataAt(_curStageData.stage+1);
			GameState.nextStage = currentStageData.stage;
			GameState.nextSceneName = "TreeMap";
		}
		Application.LoadLevel("GameLoading");
		Exit();
	}

	/// <summary>
	/// If the user's progress is already beyond the next stage, friend scores for that stage are
	/// fetched before loading it. Otherwise this behaves like OnQuit.
	/// </summary>
	void OnNextStage(){
		_canvasGroup.interactable = false;
		GameState.result = ResultType.EXIT;
        bool isEvent = GameState.isEventStage;
        if (isEvent) {
            GameStageData nextStageData = DataManager.it.GetEventStageDataAt( _curStageData.stage + 1 );
            GameUserData im = GameUserData.it;
            // Event progress is made relative with EVENT_STAGE_START_NUM before it is compared
            // with the next stage number.
            if (im.eventLastStage - EventTreeMapManager.EVENT_STAGE_START_NUM > nextStageData.stage ) {
				PopupManager.it.SetLoadingVisible(true);
                Server.Instance.lineStage_friend_score( OnGetFriendScore, GameState.selectStage = nextStageData.stage);
                return;
            }
        }
        else {
            GameStageData nextStageData = DataManager.it.GetStageDataAt( _curStageData.stage + 1 );
            GameUserData im = GameUserData.it;
            if (im.lastStage > nextStageData.stage ) {
				PopupManager.it.SetLoadingVisible(true);
                Server.Instance.lineStage_friend_score( OnGetFriendScore, GameState.selectStage = nextStageData.stage);
                return;
            }
        }
		OnQuit();
    }
	void OnSelectRoulette() {
		Hashtable param = SYTARACommon.Hash("type", 0,"enableBackKey", false,"play", false);
		PopupManager.it.Show(typeof(PopupDailyReward), null, param);
	}

	/// <summary>
	/// Leaves to the map scene through "GameLoading". After a clear it may first fetch friend
	/// scores and jump to the next stage. A fail returns to the same stage.
	/// </summary>
	public void OnQuit() {
		_canvasGroup.interactable = false;
		GameState.result = ResultType.EXIT;
		GameUserData im = GameUserData.it;
		GameStageData nextStageData;
		if (_isClear == true) {
			if (GameState.isEventStage) {
				nextStageData = DataManager.it.GetEventStageDataAt(_curStageData.stage+1);
				// With no next stage, the map focus moves forward to the user's event progress if
				// the played stage was behind it.
				if(nextStageData ==null) {
					if(GameState.selectStage < im.eventLastStage - EventTreeMapManager.EVENT_STAGE_START_NUM){
						GameState.selectStage = im.eventLastStage - EventTreeMapManager.EVENT_STAGE_START_NUM;
					}
				}
				else {
					// Progress already past the next stage means it was cleared before, so the
					// popup fetches friend scores and goes there through OnGetFriendScore.
					if( im.eventLastStage - EventTreeMapManager.EVENT_STAGE_START_NUM > nextStageData.stage ) {
						PopupManager.it.SetLoadingVisible(true);
						Server.Instance.lineStage_friend_score( OnGetFriendScore, GameState.selectStage = nextStageData.stage);
						return;
					}
					if(GameState.selectStage < im.eventLastStage - EventTreeMapManager.EVENT_STAGE_START_NUM){
						GameState.selectStage = im.eventLastStage - EventTreeMapManager.EVENT_STAGE_START_NUM;
					}
				}
				
				GameState.nextSceneName = "EventTreeMap";
			}
			else {
				nextStageData = DataManager.it.GetStageDataAt(_curStageData.stage+1);
				if(nextStageData == null) {
					if(GameState.selectStage < im.lastStage){
						GameState.selectStage = im.lastStage;
					}
				}
				else {
					if( im.lastStage > nextStageData.stage ) {
						PopupManager.it.SetLoadingVisible(true);
						Server.Instance.lineStage_friend_score( OnGetFriendScore, GameState.selectStage = nextStageData.stage);
						return;
					}
					if(GameState.selectStage < im.lastStage){
						GameState.selectStage = im.lastStage;
					}
				}
				GameState.nextSceneName = "TreeMap";
			}
		}
		else {
			// A fail sets `nextStage` to the stage just played.
			if (GameState.isEventStage) {
				nextStageData = DataManager.it.GetEventStageDataAt(_curStageData.stage);
				GameState.nextStage = nextStageData.stage;
				GameState.nextSceneName = "EventTreeMap";
			}
			else {
				nextStageData = DataManager.it.GetStageDataAt(_curStageData.stage);
				GameState.nextStage = nextStageData.stage;
				GameState.nextSceneName = "TreeMap";
			}
		}
		Application.LoadLevel("GameLoading");
	}

	/// <summary>
	/// Restarts the same stage through the start popup. The canvas is locked first so no other
	/// button can fire during the switch.
	/// </summary>
	void OnRetry() {		
		_canvasGroup.interactable = false;
		GameState.result = ResultType.EXIT;
		
		GameState.retryPlayGame = true;
		GameState.selectStage = _curStageData.stage;
		Exit();
		Hashtable param = SYTARACommon.Hash("numStage", GameState.selectStage, "stageData", _curStageData);
		PopupManager.it.Show( typeof(PopupGameStart), null, param, PopupType.BasicPopup );
	}
	/// <summary>
	/// Hides the resource bar that PostOpen showed.
	/// </summary>
	protected override void PrevClose() 
	{
		if(ResourceTopUI.Instance != null){
			ResourceTopUI.Instance.Hide();
		}
	}
	
}
