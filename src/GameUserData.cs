/*
 * Gives game code one shared object that reads the player's profile, currency balances and stage
 * progress from ServerModel.Instance and Statics.Instance, and reports currency changes to the
 * analytics logs. Balances are split into pay, free and CP free parts; reads and decrements go
 * straight to line_user_attr, which also holds the previous values that the money logs compare
 * against. Stage progress is stored as strings in stage_info and stage_set, so the getters parse
 * them and fall back to defaults, and event stages are shifted above
 * EventTreeMapManager.EVENT_STAGE_START_NUM. The money log methods must run after a balance has
 * changed in line_user_attr, since each log is built from current minus previous values. When
 * syncing is requested, they then send a profile log and call line_user_attr.Sync().
 */
using UnityEngine;
using AldeLia;
using System.Collections.Generic;
using static ENelo;
using Trident;
using LineSDK;

public class GameUserData {
	// 유저 데이터
	private Growthy.UserInfo _userInfo;
    private Growthy.MoneyLog _moneyLog;
	/// <summary>
	/// Backing field for it; it is created on the first read and only assigned there.
	/// </summary>
	private static GameUserData singleton = null;
	private int _lastStage = 0; //  마지막으로 진행한 스테이지
	private int _lastEventStage = 0;
	private long prev_free_coin;

	public static GameUserData it
	{
		get{

			// Lazy creation with no arguments; all state is read on demand from the server model
			// singletons.
			if( singleton == null) 
			{
                singleton = new GameUserData();
			}

			return singleton;
		}
	}

    public string MyName(bool isShorten = true)
    {
        // Falls back to the fixed label "ME" when the SNS nickname is null or empty.
        string nickName = null;
        if (Sns.Instance.userInfo.nickName.IsNullOrEmpty() == false)
        {
            nickName = Sns.Instance.userInfo.nickName;
		}
		else
		{
            nickName = "ME";
        }
            
            

        // Longer names are cut to NICKNAME_MAX_LENGTH characters and get ".." appended, e.g. with
        // a limit of 5 "Rainbow" becomes "Rainb..". Passing false returns the full name.
        if(isShorten
            && nickName.Length > MessageManager.NICKNAME_MAX_LENGTH)
        {
            nickName = string.Format("{0}..", nickName.Substring(0,MessageManager.NICKNAME_MAX_LENGTH));
        }

        return nickName;
    }

    public string GetProfileUrl(bool isSmall = false)
    {
        // Only a null URL gives an empty string; otherwise "/small" or "/large" is appended, e.g.
        // "base" becomes "base/large" by default.
        if (Sns.Instance.userInfo.profileImageUrl == null)
            return string.Empty;
        
		string size = isSmall ? "small" : "large";
		return string.Format ("{0}/{1}", Sns.Instance.userInfo.profileImageUrl, size);
            
    }

	#region getUserInfo 

	public int userID
	{
		get
		{
            // A null or empty id maps to 0, which isRegisterUser treats as unregistered; any other
            // value goes through int.Parse, so it must be a decimal integer within int range.
            return ServerModel.Instance.line_user_info.id.IsNullOrEmpty() ? 0 : int.Parse(ServerModel.Instance.line_user_info.id);
		}
	}
	

	public string myWord
    {
	    get
        {
            // Empty string while no profile has been loaded.
            return ServerModel.Instance.line_user_profile == null ? string.Empty : ServerModel.Instance.line_user_profile.GetMyWord();
        }
    }

    public bool isRegisterUser
    {
        get
        {
            return userID > 0 ? true : false;
        }
    }
    #endregion

	#region get 
	//=============================================================================================================================
	//
	//		FRAMEWORK
	//
	//=============================================================================================================================


	public long GetCash()
	{
		// The Get methods below read the live balances from line_user_attr on every call, so
		// results include any Dec call made just before.
		return ServerModel.Instance.line_user_attr.GetCash ();
	}

	public long GetCoin()
	{
		return ServerModel.Instance.line_user_attr.GetCoin ();
	}

	public long GetHeart()
	{
		return ServerModel.Instance.line_user_attr.GetHeart ();
	}


	/// <summary>
	/// Forwards to DecCash, the cash counterpart of DecCoins and DecHeart.
	/// </summary>
	public void DecPeri(long inValue)
	{
		ServerModel.Instance.line_user_attr.DecCash (inValue);
	}

	public void DecCoin(long inValue)
	{
		// None of the Dec methods writes a money log or calls Sync; that is done separately
		// through SendUseMoneyLog or SendTotalMoneyLog.
		ServerModel.Instance.line_user_attr.DecCoins (inValue);
	}

	public void DecHeart(long inValue)
	{
		ServerModel.Instance.line_user_attr.DecHeart (inValue);
	}

	//=============================================================================================================================
	//
	//		Custom
	//
	//=============================================================================================================================

	public long GetFreeCash()
	{
		// Free cash is kept in two parts, free and CP free; the profile and money logs add the two
		// and report pay cash separately.
		return ServerModel.Instance.line_user_attr.GetFreeCash ();
	}

	public long GetCPFreeCash()
	{
		return ServerModel.Instance.line_user_attr.GetCPFreeCash ();
	}


	public long GetPayCash()
	{
		return ServerModel.Instance.line_user_attr.GetPayCash ();
	}

	public long GetFreeCoin()
	{
		return ServerModel.Instance.line_user_attr.GetFreeCoin ();
	}

	public long GetCPFreeCoin()
	{
		return ServerModel.Instance.line_user_attr.GetCPFreeCoin ();
	}

	public long GetPayCoin()
	{
		return ServerModel.Instance.line_user_attr.GetPayCoin ();
	}

	public long GetCPFreeHeart()
	{
		return ServerModel.Instance.line_user_attr.GetCPFreeHeart ();
	}

	public long GetFreeHeart()
	{
		return ServerModel.Instance.line_user_attr.GetFreeHeart ();
	}
		
	public long GetPayHeart()
	{
		return ServerModel.Instance.line_user_attr.GetPayHeart ();
	}

	#endregion


	// 마지막으로 진행한 일반 스테이지
	public int lastStage 
	{
		get { 
            int stage;
            // An unparsable current_stage (null, empty or non-numeric) gives stage 1, and a value
            // above DataManager.it.NumOfStage() is clamped to it, e.g. "250" with 200 stages
            // returns 200; values below 1 are returned unchanged.
            int result = int.TryParse(ServerModel.Instance.stage_info.current_stage,out stage) ? stage : 1;
            if(result > DataManager.it.NumOfStage())
            {
                result = DataManager.it.NumOfStage();
            }
            return result;
		}

		// Writes the number back into stage_info as a string, which is what the getter parses.
		set { _lastStage = value; ServerModel.Instance.stage_info.current_stage = _lastStage.ToString(); }
	}
	// 마지막으로 진행한 이벤트 스테이지
	public int eventLastStage 
	{
		get { 
            int eventStage;
            // Event stages share the stage_set key space with normal stages but lie above
            // EVENT_STAGE_START_NUM, so an unparsable value or anything at or below that number
            // becomes EVENT_STAGE_START_NUM + 1; there is no upper clamp.
            int result = int.TryParse(ServerModel.Instance.stage_info.current_event_stage,out eventStage) ? eventStage : EventTreeMapManager.EVENT_STAGE_START_NUM + 1;
            if(result < EventTreeMapManager.EVENT_STAGE_START_NUM + 1)
            {
                //  이벤트 스테이지는 반드시 EventTreeMapManager.EVENT_STAGE_START_NUM 초과해야함.
                result = EventTreeMapManager.EVENT_STAGE_START_NUM + 1;
            }
            return result;
        }
		set { _lastEventStage = value; ServerModel.Instance.stage_info.current_event_stage = _lastEventStage.ToString(); }
	}

    /// <summary>
    /// 레벨 정보 넘기기
    /// </summary>
    /// <param name="stageNum"></param>
    /// <param name="eventStage"></param>
    /// <returns></returns>
    public UserStage GetUserStageDataAt(int stageNum,bool eventStage = false)
	{
		// For event stages the caller passes a number relative to the event range and it is
		// shifted before the lookup, e.g. event stage 3 reads key (EVENT_STAGE_START_NUM +
		// 3).ToString(); the returned numStage is the shifted value.
		int diff = 0;
		if (eventStage) 
		{
			diff = EventTreeMapManager.EVENT_STAGE_START_NUM;
		}
        stageNum = stageNum + diff;

		UserStage data = new UserStage ();
		// 스테이지 넘버 
        if (ServerModel.Instance.stage_set.ContainsKey(stageNum.ToString()))
        {
            // Each field is parsed on its own and falls back to 0 when its string is not an
            // integer, so a record with only a score still yields playCount and numStar of 0.
            int myScore = 0;

			data.numStage = stageNum;
            if (int.TryParse(ServerModel.Instance.stage_set[stageNum.ToString()].score, out myScore))
            {
                data.score = int.Parse (ServerModel.Instance.stage_set[stageNum.ToString()].score);
            }
            else
            {
                data.score = 0;
            }
            if (int.TryParse(ServerModel.Instance.stage_set[stageNum.ToString()].play_time, out myScore))
            {
                data.playCount = int.Parse (ServerModel.Instance.stage_set[stageNum.ToString()].play_time);
            }
            else
            {
                data.playCount = 0;
            }

            if (int.TryParse(ServerModel.Instance.stage_set[stageNum.ToString()].star_cnt, out myScore))
            {
                data.numStar = int.Parse (ServerModel.Instance.stage_set[stageNum.ToString()].star_cnt);
            }
            else
            {
                data.numStar = 0;
            }
		}
		else
		{
			// No record for this stage: only numStage is set and the other fields keep their
			// UserStage defaults.
			data.numStage = stageNum;
		}

		return data;
	}


	// stage numbers
	public bool InHurdle(int stageNum)
	{
		// True means the stage is the last stage of some episode and already has a nonzero score.
		bool hurdleMessage = CheckInHurdle(stageNum);
		if (hurdleMessage)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Visits episode keys 0 to Count - 1, skipping absent ones, and looks for an episode whose
	/// stage_end equals stageNum. The score lookup passes GameState.isEventStage, so during an
	/// event stage stageNum is offset into the event range first. A stage that ends no episode
	/// returns false.
	/// </summary>
	private bool CheckInHurdle(int stageNum)
	{
		bool result = false;

		// 허들 정보
		for (int index = 0; index < Statics.Instance.episode.Count; index++) 
		{
			// 에피소드 범위를 벗어난 에피소드 건너 뛰기
			if ( !Statics.Instance.episode.ContainsKey (index) ) 
			{
				continue;
			}

			// 스테이지 끝 번호 확인
			int thenEnd = Statics.Instance.episode [index].stage_end;
			if (stageNum == thenEnd) 
			{
				// 해당스테이지 데이터
                var userStage = GetUserStageDataAt(stageNum, GameState.isEventStage);

                if (userStage.score != 0)
                { 
					result = true;
				}
			}
		}

		return result;
	}

	// GET EPISODE INFO
	public int GetCurrentEpisode(int stageNum)
	{
		// Keeps the episode_num of the last episode whose inclusive stage_start..stage_end range
		// contains stageNum, or 1 if none does; e.g. with episodes 1-20 and 21-40, stage 20 gives
		// the first and stage 21 the second.
		int currentEpisodeNum = 1;
		// 허들 정보
		for (int index = 0; index < Statics.Instance.episode.Count; index++) 
		{
			// 에피소드 범위를 벗어난 에피소드 건너 뛰기
			if ( !Statics.Instance.episode.ContainsKey (index) ) 
			{
				continue;
			}

			int thenStrat = Statics.Instance.episode [index].stage_start;
			int thenEnd = Statics.Instance.episode [index].stage_end;

			if ( stageNum >= thenStrat && stageNum <= thenEnd )
			{
				// 스테이지의 에피소드 저장
				currentEpisodeNum = Statics.Instance.episode [index].episode_num;
			}
		}

		return currentEpisodeNum;
	}

    public int GetCurrentChapter(int stageNum)
    {
        // Same scan as GetCurrentEpisode but returns chapter_num, default 1.
        int currentChapterNum = 1;
        // 허들 정보
        for (int index = 0; index < Statics.Instance.episode.Count; index++) 
        {
            // 에피소드 범위를 벗어난 에피소드 건너 뛰기
            if ( !Statics.Instance.episode.ContainsKey (index) ) 
            {
                continue;
            }

            int thenStrat = Statics.Instance.episode [index].stage_start;
            int thenEnd = Statics.Instance.episode [index].stage_end;

		if ( stageNum >= thenStrat && stageNum <= thenEnd )
		{
			// 스테이지의 에피소드 저장
                currentChapterNum = Statics.Instance.episode [index].chapter_num;
		}
	}

	return currentChapterNum;
	}

	public int GetCurrentBgNum(int stageNum)
	{
		// Same scan again, returning bg_img; the default here is 0, not 1.
		int currentBgNum = 0;
		// 허들 정보
		for (int index = 0; index < Statics.Instance.episode.Count; index++) 
		{
			// 에피소드 범위를 벗어난 에피소드 건너 뛰기
			if ( !Statics.Instance.episode.ContainsKey (index) ) 
			{
				continue;
			}

			int thenStrat = Statics.Instance.episode [index].stage_start;
			int thenEnd = Statics.Instance.episode [index].stage_end;

			if ( stageNum >= thenStrat && stageNum <= thenEnd )
			{
				// 스테이지의 에피소드 저장
				currentBgNum = Statics.Instance.episode[index].bg_img;
			}
		}

		return currentBgNum;
	}

	#region Growty

	private Growthy.UserInfo GetUserProfileData()
	{
		// Cash and coin are split into pay and free, with free being free plus CP free, while
		// hearts are one total from GetHeart; all values are sent as strings and character info is
		// left unset.
		Growthy.UserInfo userInfoData = new Growthy.UserInfo();

		userInfoData.L_PCASH = GetPayCash().ToString();
		userInfoData.L_FCASH = (GetFreeCash() + GetCPFreeCash()).ToString();
		userInfoData.L_PGOLD = GetPayCoin().ToString();
		userInfoData.L_FGOLD = (GetFreeCoin() + GetCPFreeCoin()).ToString();
		userInfoData.L_APNT = GetHeart().ToString();

		return userInfoData;
	}

	private void UpdateProfileLog()
	{
		// Sends the snapshot without character data; SyncUserAttr calls this.
		LogManager.SendProfile(GetUserProfileData(), true);
	}

	public Growthy.UserInfo.CharInfo[] GetAllCHAR()
	{
		// 보유 캐릭터
		EmojiManager.it.CreateEmojiGrowthyList();
		return GetCHAR( EmojiManager.it.emojiGrowthyList );
	}

	public Growthy.UserInfo.CharInfo[] GetCHAR(List<EmojiData> resultData = null)
	{
		// A null list gives null and an empty list an empty array. Each emoji becomes one entry
		// with its id in both L_CUID and L_CID, haveCount as L_LEV and level as L_LV.
		if (resultData == null) return null;

		// 보유 캐릭터
		Growthy.UserInfo.CharInfo[] charList = new Growthy.UserInfo.CharInfo[resultData.Count];

		for (int i = 0; i < resultData.Count; i++) 
		{
			Growthy.UserInfo.CharInfo character = new Growthy.UserInfo.CharInfo ();
			character.L_CUID = resultData [i].id.ToString ();
			character.L_CID = resultData [i].id.ToString ();
			character.L_LEV = resultData [i].haveCount;

			// 장착중
			if (EmojiManager.it.selectEmoji.id > 0) {
				if (EmojiManager.it.selectEmoji.id == resultData [i].id) {
					character.L_STAT = "EQUIP";
				} else {
					character.L_STAT = "OWN";
				}
			} else {
				character.L_STAT = "OWN";
			}

			// Grades 1, 2 and 3 map to bronze, silver and gold; any other grade is reported as
			// bronze.
			switch (resultData [i].grade) {
			case 1:
				character.L_GRD = "bronze";
				break;
			case 2:
				character.L_GRD = "silver";
				break;
			case 3:
				character.L_GRD = "gold";
				break;
			default:
				character.L_GRD = "bronze";
				break;
			}

			character.L_LV = resultData [i].level;

			charList [i] = character;
		}

		return charList;
	}


	public void UpdateCharacterInfoLog( List<EmojiData> resultData = null)
	{
        // A null list sends nothing; otherwise the full balance snapshot goes out together with
        // the character entries.
        if (resultData != null)
        {
            Growthy.UserInfo userInfoData = GetUserProfileData();
            userInfoData.L_CHAR = GetCHAR(resultData);
            LogManager.SendProfile(userInfoData, true);
        }
	}




    //======================================================================================
    // MONEY LOG 
    //

    public enum EMrsnType
    {
        /// <summary>
        /// SendGetMoneyLog passes MoneyGet and SendUseMoneyLog passes MoneyUse to SendMoneyLog.
        /// </summary>
        None = 0,

        //돈 얻기
        MoneyGet  = 1,

            
        //돈 사용하기
        MoneyUse = 2,
    }

    public void SendTotalMoneyLog(Growthy.MoneyLog.TAG get_tag, Growthy.MoneyLog.EMrsn get_emrsn, Growthy.MoneyLog.TAG use_tag, Growthy.MoneyLog.EMrsn use_emrsn, string inDetail,bool isForceNotSync = false)
    {
        // needToSync is true only when the use side is None/None; then the gain log syncs and the
        // use step is skipped. Otherwise the gain log does not sync and the use log, sent last,
        // does, so the sync runs once after both. With isForceNotSync and an empty use side,
        // neither call syncs.
        bool needToSync = false;

        if (use_tag == Growthy.MoneyLog.TAG.None && use_emrsn == Growthy.MoneyLog.EMrsn.None)
        {
            needToSync = true;
        }

        if(isForceNotSync)
        {
            needToSync = false;
        }

        // 돈 얻기
        SendGetMoneyLog(get_tag, get_emrsn, inDetail, needToSync);

        // 돈 사용
        if (!needToSync)
        {
            SendUseMoneyLog(use_tag, use_emrsn, inDetail, true);
        }
    }

    public void SendGetMoneyLog(Growthy.MoneyLog.TAG tag ,Growthy.MoneyLog.EMrsn get_emrsn, string inDetail ="", bool needToSync = true)
    {
        // None tag with None reason means nothing to report; this return also skips the sync.
        if (tag == Growthy.MoneyLog.TAG.None && get_emrsn == Growthy.MoneyLog.EMrsn.None)
            return;

        SendMoneyLog( tag, get_emrsn, GameUserData.EMrsnType.MoneyGet,inDetail);

        if (needToSync)
        {
            SyncUserAttr();
         }
    }

    public void SendUseMoneyLog(Growthy.MoneyLog.TAG tag, Growthy.MoneyLog.EMrsn use_emrsn, string inDetail,bool needToSync = true)
    {
        // Same early return as the gain side; nothing is logged or synced.
        if (tag == Growthy.MoneyLog.TAG.None && use_emrsn == Growthy.MoneyLog.EMrsn.None)
            return;

        SendMoneyLog(tag, use_emrsn, GameUserData.EMrsnType.MoneyUse, inDetail);

        if (needToSync)
        {
            SyncUserAttr();
        }

    }

    private void SyncUserAttr()
    {
        // 프로필 (보유재화) 로그 남김
        UpdateProfileLog();

        // 모든 재화 대장 서버 보냄.
        ServerModel.Instance.line_user_attr.Sync();
    }


    private void SendMoneyLog(Growthy.MoneyLog.TAG tag ,Growthy.MoneyLog.EMrsn emrsn, EMrsnType emrsn_type, string inDetail)
    {
        // 로그 정보
        Growthy.MoneyLog moneyLogData = new Growthy.MoneyLog();

        moneyLogData.L_TAG = tag;
        moneyLogData.L_MRSN = emrsn;
        moneyLogData.L_MRSN_DTL = inDetail;

        long payMoneyDiff = 0;
        long freeMoneyDiff = 0;
        long payMoney = 0;
        long freeMoney = 0;
        switch(tag)
        {
            case Growthy.MoneyLog.TAG.FC:
                payMoneyDiff = GetPayCashDiff();
                freeMoneyDiff = GetFreeCashDiff();
                payMoney = GetPayCash();
                freeMoney = (GetCPFreeCash() + GetFreeCash());
                break;

            case Growthy.MoneyLog.TAG.SC:
                payMoneyDiff = GetPayCoinDiff();
                freeMoneyDiff = GetFreeCoinDiff();
                payMoney = GetPayCoin();
                freeMoney = (GetCPFreeCoin() + GetFreeCoin());
                break;

            case Growthy.MoneyLog.TAG.AP:
                payMoneyDiff = GetPayHeartDiff();
                freeMoneyDiff = GetFreeHeartDiff();
                payMoney = GetPayHeart();
                freeMoney = (GetCPFreeHeart() + GetFreeHeart());
                break;

            case Growthy.MoneyLog.TAG.None:
                // A None tag leaves every amount at 0, which the zero-change check below routes to
                // the Nelo log.
                break;
        }   
  
        // (190426 요구사항)초기 보상은 FRE가 들어가 있어도 어쩔 수 없으니 (현금+엽전) 현재가치로
        if (emrsn == Growthy.MoneyLog.EMrsn.G_FIRST_USE_REWARD)
        {
            // The current totals are reported as the change, e.g. pay 0 and free 50 are logged as
            // changes of 0 and 50 whatever the previous values were.
            payMoneyDiff = payMoney;
            freeMoneyDiff = freeMoney;
        }

        // The change fields are int, so the long differences are narrowed here; the totals stay
        // long.
        moneyLogData.L_PMONEY_C = (int)payMoneyDiff;
        moneyLogData.L_FMONEY_C = (int)freeMoneyDiff;
        moneyLogData.L_PMONEY_A = payMoney;
        moneyLogData.L_FMONEY_A = freeMoney;

        SYTARADebug.Log(string.Format("[GROWTHY] {0}:{5} PayMoneyChange : {1}, FreeMoneyChange : {2}, CUR_PAY({3}), CUR_FREE({4})",
            tag.ToString(),payMoneyDiff,freeMoneyDiff,payMoney,freeMoney,emrsn.ToString()));

        // 돈 변경이 없는 재화 대장이 있을 경우 LineSDK to AWS NELO로 로그
        if (payMoneyDiff == 0 && freeMoneyDiff == 0)
        {
            TridentSDKManager.Instance.SendNeloLog(NeloServiceLogType.NeloServiceLogInfo,ENeloPlace.MONEY_LOG.ToString(),
                "No Change on Free/Pay Diff : " + tag, emrsn.ToString(), "Money Log Diff Error");
        }
        else
        {
            // Only a nonzero pay or free change reaches LogManager.SendMoneyLog.
            LogManager.SendMoneyLog(moneyLogData);
        }
    }

    private long GetFreeCoinDiff()
    {
        // Each Diff method returns current minus the previous value held in line_user_attr, so
        // spending gives a negative number; the free variants add the CP free part on both sides,
        // e.g. 10 + 5 against 10 + 8 gives -3.
        long currentFreeCoin = GetCPFreeCoin() + GetFreeCoin();
        long prevFreeCoin = ServerModel.Instance.line_user_attr.GetPrevCPFreeCoin() + ServerModel.Instance.line_user_attr.GetPrevFreeCoin();

        return (currentFreeCoin - prevFreeCoin);
    }

    private long GetPayCoinDiff()
    {
        // Pay amounts have no CP part, so a single value is compared.
        long currentPayCoin = GetPayCoin();
        long prevPayCoin = ServerModel.Instance.line_user_attr.GetPrevPayCoin();

        return (currentPayCoin - prevPayCoin);
    }
 

    private long GetFreeCashDiff()
    {
        long currentFreeCash = GetCPFreeCash() + GetFreeCash();
        long prevFreeCash = ServerModel.Instance.line_user_attr.GetPrevCPFreeCash() + ServerModel.Instance.line_user_attr.GetPrevFreeCash();

        return (currentFreeCash - prevFreeCash);
    }

    private long GetPayCashDiff()
    {
        long currentPayCash = GetPayCash();
        long prevPayCash =  ServerModel.Instance.line_user_attr.GetPrevPayCash();

        return (currentPayCash - prevPayCash);
    }

    private long GetPayHeartDiff()
    {
        long currentPayHeart = GetPayHeart();
        long prevPayHeart = ServerModel.Instance.line_user_attr.GetPrevPayHeart();

        return (currentPayHeart - prevPayHeart);
    }

    private long GetFreeHeartDiff()
    {
        long currentFreeHeart = GetCPFreeHeart() + GetFreeHeart();
        long prevFreeHeart = ServerModel.Instance.line_user_attr.GetPrevCPFreeHeart() + ServerModel.Instance.line_user_attr.GetPrevFreeHeart();

        return (currentFreeHeart - prevFreeHeart);
    }

	#endregion
}
