/*
 * Shows the part-time job popup from a PartTimeManager and a PartTimeData passed in the open
 * parameters. It lays out texts, reward icons, mission icons and one of two buttons according to
 * the manager's state. PrevOpen must run before anything else, because every other method reads
 * those two fields. Both buttons go to OnStart, which starts a job (Wait to Play, saving state and
 * the job record to PlayerPrefs), claims a reward through the server, or closes. OnQuit turns a
 * Failed or Sucess state into Delay with a cooldown deadline before closing, so the next open
 * shows the waiting text.
 */
using UnityEngine;
using UnityEngine.UI;
using GameService;

[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupPartTime")]
public class PopupPartTime : BasePopup
{
    [SerializeField]
    private Button btnExit;
    [SerializeField]
    private Text txtTitle;
    [SerializeField]
    private Text txtMent;

    /// <summary>
    /// Reward icons by slot: 0 to 3 for item subs 1 to 4, 4 for reward type 1, 5 for type 2 and 6
    /// for type 5. SetVisible hides them all before SetMissionReward turns on at most one.
    /// </summary>
    [SerializeField]
    private GameObject[] rewardItems;
    [SerializeField]
    private Text txtRewardCount;

    /// <summary>
    /// One panel per mission type, indexed by type minus 1, so type 1 uses index 0 and type 6 uses
    /// index 5.
    /// </summary>
    [SerializeField]
    GameObject[] missionObjects;

    /// <summary>
    /// The six arrays from here on hold the variants for mission types 1 to 6 in order.
    /// SetMissionState shows the entry at index sub minus 1 within the array for the current type.
    /// </summary>
    [SerializeField]
    GameObject[] missions;
    [SerializeField]
    GameObject[] blocks;
    [SerializeField]
    GameObject[] items;
    [SerializeField]
    GameObject[] uses;
    [SerializeField]
    GameObject[] gets;
    [SerializeField]
    GameObject[] episodes;

    [SerializeField]
    private Text txtMissionMent;
    [SerializeField]
    private Text txtMission;
    [SerializeField]
    private Text txtMissionCount;

    public Text txtStart;
    public Button btnStart;

    public Button btnComplete;
    public Text txtComplete;

    private PartTimeManager partTimeManager;

    [HideInInspector]
    public PartTimeData partimeData;

    [HideInInspector]
    public ServerStatic.ParttimeJob job;

    protected override void Initialize() 
    {
        Localize();


        // Both buttons share OnStart, which picks its action from the manager state, not from
        // which button was pressed.
        btnStart.onClick.AddListener(OnStart);
        btnComplete.onClick.AddListener(OnStart);
        btnExit.onClick.AddListener(OnQuit);
    }

    void Localize()
    {
        txtTitle.text = ELocale.TTL_PARTTIME.Locale();
    }
    void SetWaiting()
    {
    }

    /// <summary>
    /// Turns on the icon for partimeData.reward_type. Types 4 and 6 and any unlisted type show no
    /// icon. For type 3 the icon comes from reward_sub, e.g. sub 2 shows rewardItems[1], and subs
    /// outside 1 to 4 show none.
    /// </summary>
    void SetMissionReward()
    {
        int type = partimeData.reward_type;

        switch (type)
        {
            case 1: //하트 - 즉시 수급
                {
                    rewardItems[4].SetActive(true);
                }
                break;
            case 2: //골드 - 즉시 수급
                {
                    rewardItems[5].SetActive(true);
                }
                break;
            case 3: //아이템
                {
                    int sub = partimeData.reward_sub;

                    switch (sub)
                    {
                        case 1:
                            rewardItems[0].SetActive(true);
                            break;
                        case 2:
                            rewardItems[1].SetActive(true);
                            break;
                        case 3:
                            rewardItems[2].SetActive(true);
                            break;
                        case 4:
                            rewardItems[3].SetActive(true);
                            break;
                        default:
                            break;
                    }
                }
                break;
            case 4:
                {
                    //코인 - 표현하지 x
                }
                break;

            case 5:
                {
                    rewardItems[6].SetActive(true);
                }
                break;
            case 6:
                {
                    //파워링크(하트,3일타임) - 표현 x
                }
                break;
            default:
                break;
        }

        // A zero or negative count leaves the label with whatever text it already had.
        if(partimeData.reward_count > 0)
        {
            txtRewardCount.text = partimeData.reward_count+"";
        }

    }

    /// <summary>
    /// Shows the panel for partimeData.type and, inside it, exactly one variant chosen by sub.
    /// Types outside 1 to 6 leave every panel hidden.
    /// </summary>
    void SetMissionState()
    {
        int type = (int)partimeData.type;
        // Index is sub minus 1, floored at 0. For example, sub 3 gives index 2, and sub 0 gives
        // Clamp(-1, 0, 0) = 0.
        int reward = Mathf.Clamp(partimeData.sub-1, 0, partimeData.sub);

        switch (type)
        {
            case 1:
                {
                    missionObjects[type-1].SetActive(true);

                    // Each case hides every variant in its array before showing one, which clears
                    // any variant left on by an earlier SetVisible call.
                    for (int i = 0; i < missions.Length; i++)
                    {
                        missions[i].SetActive(false);                       
                    }

                    missions[reward].SetActive(true);
                }
                break;
            case 2:
                {
                    missionObjects[type - 1].SetActive(true);

                    for (int i = 0; i < blocks.Length; i++)
                    {
                        blocks[i].SetActive(false);
                    }

                    blocks[reward].SetActive(true);
                }
                break;
            case 3:
                {
                    missionObjects[type - 1].SetActive(true);

                    for (int i = 0; i < items.Length; i++)
                    {
                        items[i].SetActive(false);
                    }

                    items[reward].SetActive(true);
                }
                break;
            case 4:
                {
                    missionObjects[type - 1].SetActive(true);

                    for (int i = 0; i < uses.Length; i++)
                    {
                        uses[i].SetActive(false);
                    }

                    uses[reward].SetActive(true);
                }
                break;
            case 5:
                {
                    missionObjects[type - 1].SetActive(true);

                    for (int i = 0; i < gets.Length; i++)
                    {
                        gets[i].SetActive(false);
                    }

                    gets[reward].SetActive(true);
                }
                break;
            case 6:
                {
                    missionObjects[type - 1].SetActive(true);

                    for (int i = 0; i < episodes.Length; i++)
                    {
                        episodes[i].SetActive(false);
                    }
                    episodes[reward].SetActive(true);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Rebuilds the whole popup from the manager state, so it can be called again to refresh. All
    /// icons, panels and optional texts are hidden first, and then only those for the current state
    /// are shown again.
    /// </summary>
    public void SetVisible()
    {
        // Fetched even in Delay, where the job texts are not displayed.
        job= partTimeManager.GetPartTimeInfo(partimeData.id);

        for (int i = 0; i < rewardItems.Length; i++)
        {
            rewardItems[i].SetActive(false);
        }

        for (int i = 0; i < missionObjects.Length; i++)
        {
            missionObjects[i].SetActive(false);
        }

        txtMent.gameObject.SetActive(false);
        txtMissionMent.gameObject.SetActive(false);
        txtMission.gameObject.SetActive(false);
        txtMissionCount.gameObject.SetActive(false);
        txtRewardCount.gameObject.SetActive(false);

        // Delay shows only the two waiting texts. Every other state, None included, shows the job
        // title, descriptions, progress and reward.
        if ( partTimeManager.state == PartTimeManager.ParttimeState.Delay)
        {
            txtMent.gameObject.SetActive(true);
            txtMissionMent.gameObject.SetActive(true);

            txtMent.text = ELocale.TTL_PARTTIME_WATING.Locale();
            txtMissionMent.text = ELocale.DESC_PARTTIME_WATING.Locale();
        }
        else
        {
            txtMent.gameObject.SetActive(true);
            txtMissionMent.gameObject.SetActive(true);
            txtMission.gameObject.SetActive(true);
            txtMissionCount.gameObject.SetActive(true);
            txtRewardCount.gameObject.SetActive(true);

            txtMent.text = Statics.Instance.locale.GetText(job.title_text);
            txtMissionMent.text = Statics.Instance.locale.GetText(job.desc_text);
            txtMission.text = Statics.Instance.locale.GetText(job.desc_text2);

            // Progress reads as current over target, for example 3 / 10.
            txtMissionCount.text = string.Format("{0} / {1}", partimeData.currentCount, partimeData.targetCount);

            SetMissionReward();
            SetMissionState();
        }

        ///timer button
        btnStart.gameObject.SetActive(false);
        btnComplete.gameObject.SetActive(false);


        RemainTimeData remainDatas;

        string msg = string.Empty;

        // Wait and Delay put a countdown from GetDelayTime on the start button, and Play puts one
        // from GetRemainTime. Failed and Sucess show the complete button instead, and None leaves
        // both buttons hidden.
        switch (partTimeManager.state)
        {
            case PartTimeManager.ParttimeState.None:
                break;
            case PartTimeManager.ParttimeState.Wait:
                {
                    btnStart.gameObject.SetActive(true);

                    remainDatas = partTimeManager.GetDelayTime();

                    // A remaining-time type of 1 picks the seconds wording. Any other type uses
                    // the plain wording, and both are filled with remainDatas.str.
                    msg = (remainDatas.type == 1) ? ELocale.BTN_PARTTIME_WATING_SEC.Locale(remainDatas.str) : ELocale.BTN_PARTTIME_WATING.Locale(remainDatas.str);

                    txtStart.text = msg;
                }
                break;
            case PartTimeManager.ParttimeState.Delay:
                {
                    btnStart.gameObject.SetActive(true);

                    remainDatas = partTimeManager.GetDelayTime();

                    msg = (remainDatas.type == 1) ? ELocale.BTN_PARTTIME_WATING_SEC.Locale(remainDatas.str) : ELocale.BTN_PARTTIME_WATING.Locale(remainDatas.str);

                    txtStart.text = msg;
                }
                break;
            case PartTimeManager.ParttimeState.Play:
                {
                    btnStart.gameObject.SetActive(true);
                    remainDatas = partTimeManager.GetRemainTime();

                    msg = (remainDatas.type == 1) ? ELocale.BTN_PARTTIME_GETJOB_SEC.Locale(remainDatas.str) : ELocale.BTN_PARTTIME_GETJOB.Locale(remainDatas.str);

                    txtStart.text = msg;
                    
                }
                break;
            case PartTimeManager.ParttimeState.Failed:
                {
                    btnComplete.gameObject.SetActive(true);
                    txtComplete.text = ELocale.BTN_PARTTIME_FAIL.Locale();
                }
                break;
            case PartTimeManager.ParttimeState.Sucess:
                {
                    btnComplete.gameObject.SetActive(true);
                    txtComplete.text = ELocale.BTN_PARTTIME_DONE.Locale();
                }
                break;
            default:
                break;
        }
    }

    protected override void PrevOpen()
    {
        base.PrevOpen();

        // Both parameters must be supplied by the caller, since SetVisible uses them straight
        // away.
        partTimeManager = (PartTimeManager)_param["partTimeManager"];
        partimeData = (PartTimeData)_param["partimeData"];

        Localize();

        SetVisible();

    }


    /// <summary>
    /// Wait starts the job, Delay and Failed close, and Sucess claims the reward and then closes.
    /// Play and None only log.
    /// </summary>
    void OnStart()
    {
        string msg = string.Empty;

        switch (partTimeManager.state)
        {
            case PartTimeManager.ParttimeState.None:
                AldeLia.SYTARADebug.Log("popup touch = [None]");
                break;
            case PartTimeManager.ParttimeState.Wait://연계 - 연계도 결국 아직 뽑지 않았기 때문에 wait 으로 빠질 것
                {
                    AldeLia.SYTARADebug.Log("popup touch = [Wait]");

                    // The Play state is saved first. The job record saved a few lines below then
                    // carries the new start and finish times.
                    partTimeManager.state = PartTimeManager.ParttimeState.Play;
                    PlayerPrefs.SetInt("parttime_state", (int)partTimeManager.state);

                    partimeData.startTime = TimeManager.GetUnixTimeStampServerNow();

                    // finishTime is the start stamp moved forward by playTime seconds, so a
                    // playTime of 600 puts it ten minutes after the start.
                    System.DateTime deadTime = GameService.Misc.GetTimeFromUnixTimeStamp(partimeData.startTime) + System.TimeSpan.FromSeconds(partTimeManager.playTime);
                    partimeData.finishTime = TimeManager.GetUnixTimeStamp(deadTime);

                    // The manager serializes the record and it is kept in PlayerPrefs, so the
                    // running job persists across sessions.
                    string str = partTimeManager.MakePartTimeStringData(partimeData);
                    PlayerPrefs.SetString("parttime_data", str);



                    // Only the label changes here. The button stays visible and the popup stays
                    // open, now in Play.
                    RemainTimeData remainDatas = partTimeManager.GetRemainTime();

                    msg = (remainDatas.type == 1) ? ELocale.BTN_PARTTIME_GETJOB_SEC.Locale(remainDatas.str) : ELocale.BTN_PARTTIME_GETJOB.Locale(remainDatas.str);
                    txtStart.text = msg;
                    

                }
                break;
            case PartTimeManager.ParttimeState.Delay:
                {
                    AldeLia.SYTARADebug.Log("popup touch = [Delay]");
                    OnQuit();
                }
                break;
            case PartTimeManager.ParttimeState.Play:
                {
                    AldeLia.SYTARADebug.Log("popup touch = [Play]");
                }
                break;
            case PartTimeManager.ParttimeState.Failed:
                {
                    AldeLia.SYTARADebug.Log("popup touch = [Failed]");
                    
                    OnQuit();
                    
                }
                break;
            case PartTimeManager.ParttimeState.Sucess:
                {
                    AldeLia.SYTARADebug.Log("popup touch = [Sucess]");


                    // OnQuit runs as soon as GetReward returns, without waiting for the server
                    // callback.
                    GetReward();
                    OnQuit();
                }
                break;
            default:
                break;
        }


    }

    /// <summary>
    /// Grants the reward by type. Type 2 syncs coin to current coin plus count, 3 adds an item
    /// keyed by reward_sub, and 5 syncs heart to current heart plus count. Types 1, 4 and 6 send no
    /// request and just hide the loading overlay again.
    /// </summary>
    void GetReward()
    {
        GameUserData user_data = GameUserData.it;

        PopupManager.it.SetLoadingVisible(true);
        int reward_type = partimeData.reward_type;
        string reward_sub = partimeData.reward_sub.ToString();
        int reward_count = partimeData.reward_count;

        switch (partimeData.reward_type)
        {
            case 1: //하트 - 즉시 수급        
                PopupManager.it.SetLoadingVisible(false);
                break;
            case 2: //골드 - 즉시 수급
                Server.Instance.lineUserAttr_sync_coin_only(OnGetCoinHeart, user_data.GetCoin() + reward_count, "f_parttime_coin", false);
                break;
            case 3: //아이템
		    {
			    // The request body has the shape {"<sub>":{"count":"<count>"}}, so sub 12 with
			    // count 3 sends {"12":{"count":"3"}}.
			    SimpleJSON.JSONClass param= new SimpleJSON.JSONClass();
			    SimpleJSON.JSONClass childNode= new SimpleJSON.JSONClass();
			    param.Add( reward_sub, childNode);
			    childNode.Add( "count", reward_count.ToString());
			    Server.Instance.lineItem_add( OnGetReward, param);
            }
                break;
            case 4:
                {
                    //코인 - 표현하지 x
                    PopupManager.it.SetLoadingVisible(false);
                }
                break;
            case 5:
                {
                    // The server receives the new total, not the increase: 20 hearts plus a reward
                    // of 5 sends 25.
                    long modify = user_data.GetHeart() + reward_count;

                    Server.Instance.lineUserAttr_sync_heart_only(OnGetCoinHeart, modify);
                }
                break;
            case 6:
                {
                    //파워링크(하트,3일타임) - 표현 x
                    PopupManager.it.SetLoadingVisible(false);
                }
                break;
        }
    }    

    /// <summary>
    /// Callback for the coin and heart syncs. It always hides the overlay, and on success it queues
    /// a reward message for types 2 and 5 and refreshes the top resource bar.
    /// </summary>
    void OnGetCoinHeart(bool isSuccess)
    {
        PopupManager.it.SetLoadingVisible(false);
        if (isSuccess)
        {
            // 하트와 코인은 안드에서 sync를 이미 맞춘 셈이다... 이미 Local은 수정되어있는 상태.
            switch (partimeData.reward_type)
            {
                case 2:
                    {
                        MsgQueueManager.it.push(EMsgType.Message, ELocale.DESC_GET_REWARD.Locale(ELocale.NAME_COIN.Locale(), partimeData.reward_count));
                    }
                    break;
                case 5:
                    {
                        MsgQueueManager.it.push(EMsgType.Message, ELocale.DESC_GET_REWARD.Locale(ELocale.NAME_HEART.Locale(), partimeData.reward_count));
                    }
                    break;
            }

            ResourceTopUI.Instance.Refresh();
        }
    }


    /// <summary>
    /// Callback for the item request. On success, only subs 12, 13 and 14 get a message, and other
    /// subs are added without one.
    /// </summary>
    void OnGetReward(bool isSuccess)
    {
        PopupManager.it.SetLoadingVisible(false);

        if (isSuccess)
        {

            if(partimeData.reward_type == 3)
            {
                string sub = string.Empty;

                //서버에서 카운트 뿌려 주는 대신 직접 표현
                switch (partimeData.reward_sub)
                {
                    case 12:
                        sub = ELocale.NAME_CHANGE.Locale();
                        break;
                    case 13:
                        sub = ELocale.NAME_MISSILE.Locale();
                        break;
                    case 14:
                        sub = ELocale.NAME_GOLD_PANG_HAMMER.Locale();
                        break;

                }

                // An empty name means the sub has no message, so nothing is queued.
                if(sub!=string.Empty)
                MsgQueueManager.it.push(EMsgType.Message, ELocale.DESC_GET_REWARD.Locale(sub, partimeData.reward_count));
            }
            AldeLia.SYTARADebug.Log("dailyReward complete!!!");
        }
        
    }

    /// <summary>
    /// Closes the popup. For Failed and Sucess it first starts the cooldown: the state becomes
    /// Delay, finishDelayTime becomes server now plus delayTime seconds, and both are saved to
    /// PlayerPrefs. Other states close unchanged.
    /// </summary>
    public void OnQuit()
    {
        switch (partTimeManager.state)
        {
            case PartTimeManager.ParttimeState.None:
                AldeLia.SYTARADebug.Log("popup close = [None]");
                break;
            case PartTimeManager.ParttimeState.Wait:
                {
                    //대기 //연계 - 연계도 결국 아직 뽑지 않았기 때문에 wait 으로 빠질 것
                    AldeLia.SYTARADebug.Log("popup close = [Wait]");
                }
                break;
            case PartTimeManager.ParttimeState.Delay:
                {
                    AldeLia.SYTARADebug.Log("popup close = [Delay]");
                }
                break;
            case PartTimeManager.ParttimeState.Play:
                {
                    AldeLia.SYTARADebug.Log("popup close = [Play]");
                }
                break;
            case PartTimeManager.ParttimeState.Failed:
                {
                    AldeLia.SYTARADebug.Log("popup close = [Failed]");

                    System.DateTime deadTime = GameService.Misc.GetTimeFromUnixTimeStamp(TimeManager.GetUnixTimeStampServerNow()) + System.TimeSpan.FromSeconds(partTimeManager.delayTime);
                    partTimeManager.finishDelayTime = TimeManager.GetUnixTimeStamp(deadTime);

                    PlayerPrefs.SetString("parttime_delay", partTimeManager.finishDelayTime.ToString());

                    partTimeManager.state = PartTimeManager.ParttimeState.Delay;
                    PlayerPrefs.SetInt("parttime_state", (int)partTimeManager.state);
                }
                break;
            case PartTimeManager.ParttimeState.Sucess:
                {
                    AldeLia.SYTARADebug.Log("popup close = [Sucess]");

                    System.DateTime deadTime = GameService.Misc.GetTimeFromUnixTimeStamp(TimeManager.GetUnixTimeStampServerNow()) + System.TimeSpan.FromSeconds(partTimeManager.delayTime);
                    partTimeManager.finishDelayTime = TimeManager.GetUnixTimeStamp(deadTime);

                    PlayerPrefs.SetString("parttime_delay", partTimeManager.finishDelayTime.ToString());

                    partTimeManager.state = PartTimeManager.ParttimeState.Delay;
                    PlayerPrefs.SetInt("parttime_state", (int)partTimeManager.state);
                }
                break;
            default:
                break;
        }

        // Exit runs for every state, after any state change has been saved.
        Exit();
    }


}
