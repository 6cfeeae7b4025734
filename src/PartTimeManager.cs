/*
 * Runs a timed part-time job loop. It loads enabled, version-eligible jobs from static data and
 * starts one when the world button is tapped. It counts progress reported through
 * IncreasePartTimeCount and advances state with a one-second coroutine. On a tap, None goes to
 * Wait. Wait and Delay alternate as each delay deadline passes. Play goes to Failed when play time
 * runs out, and to Sucess when the target is reached. Failed goes to Delay once the popup closes.
 * State, job data and the delay deadline are each saved to PlayerPrefs, and CheckPartTime restores
 * them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using AldeLia;

/// <summary>
/// Result of GetRemainTime and GetDelayTime: type 0 means expired or no deadline (str "0"), 1 means
/// str holds seconds, and 2 means str holds whole minutes.
/// </summary>
public class RemainTimeData
{
	public int type;
	public string str;

	public RemainTimeData()
	{
		type = 0;
		str = "0";
	}
}

/// <summary>
/// Reached through the singleton property it; Awake runs init, which reads Statics.Instance, so the
/// static tables must be available when this component is created.
/// </summary>
public class PartTimeManager : SYTARABehaviour
{
	private static PartTimeManager _instance;

	/// <summary>
	/// Mission categories, numbered from 1; they are parsed from the first field of a job's
	/// mission_type string and saved as ints, so the numbers must stay stable.
	/// </summary>
	public enum MissionType
	{
		Mission 	= 1,
		Block,		//= 2,
		ItemUse,	//= 3,
		ResourceUse,	//= 4,
		ResourceGet,	//= 5
		Clear,		//= 6
	}

	/// <summary>
	/// Sub-codes for Block missions; the manager keeps sub as a plain int and compares it with the
	/// value passed to IncreasePartTimeCount.
	/// </summary>
	public enum BlockSub
	{
		Normal1		= 1,
		Normal2		= 2,
		Normal3		= 3,
		Normal4		= 4,
		Normal5		= 5,
		Normal6		= 6,
		Normal7		= 7,
		Normal8		= 8,

		Wall		= 9,
	}

	public enum ItemUseSub
	{
		Hammer		= 1,
		Change		= 2,
		Shuffle		= 3,
		GoldHammer	= 4,
		LuckyBox	= 5,
	}

	public enum ResourceUseSub
	{
		Coin		= 1,
		Heart		= 2,
	}

	public enum MissionSub
	{
		Sheep = 1,
		Chicken,		//= 2,
		Cow,			//= 3,
		Rabbit,			//= 4
	}

	/// <summary>
	/// Saved as an int under "parttime_state"; 0, which is also what PlayerPrefs returns for a
	/// missing key, means None. Values without a named case in Co_PartTimeTimer, such as
	/// ParttimeMax, fall to its default branch.
	/// </summary>
	public enum ParttimeState
    {
        None    = 0,
        Wait    = 1,
        Delay   = 2,
		Play	= 3,
		Failed	= 4,
		Sucess	= 5,

		ParttimeMax
    }

    /// <summary>
    /// Jobs kept by init after the enable and version filters; an empty list means the timer is
    /// never started and the button is hidden.
    /// </summary>
    private List<ServerStatic.ParttimeJob> parttimeJobList = new List<ServerStatic.ParttimeJob>();
    /// <summary>
    /// Current job; it becomes null when CheckPartTime restores a stored string with fewer than 11
    /// fields, which is why readers check it for null.
    /// </summary>
    public PartTimeData partimeData = new PartTimeData();
    public Button btnPartTime;
    public Text txtPartTime;
    public ParttimeState state;    

    /// <summary>
    /// delayTime and playTime are in seconds, converted from the minutes in the "parttime_delay"
    /// system value.
    /// </summary>
    public int delayTime;  //second
    public int playTime;
    /// <summary>
    /// Timestamp at which the current delay or wait ends; 0 means no deadline, and GetDelayTime
    /// resets it to 0 once it has passed.
    /// </summary>
    public double finishDelayTime;

	/// <summary>
	/// Creates the singleton object on first access when none is stored yet.
	/// </summary>
	public static PartTimeManager it
	{
		get
		{
			if (_instance == null)
				_instance = SYTARACommon.CreateSingleton<PartTimeManager>("(Singleton)PartTimeManager");
			return _instance;
		}
	}

    void Awake()
    {
        init();        
    }

    private void init()
    {
        //Init PartTime data info
        state = ParttimeState.None;

        // The value has the form "delay:play" in minutes, so "30:10" gives delayTime 1800 and
        // playTime 600 seconds.
        string str = Statics.Instance.systems["parttime_delay"].value.ToString();
        string[] timedata = str.Split(':');
        int count = timedata.Length;
        if (count > 0)
        {
            delayTime = timedata[0].ToInt() * 60;
            playTime = timedata[1].ToInt() * 60;
        }
        finishDelayTime = 0;

        string curr_version = Config.CLIENT_VERSION.ToString();        
        parttimeJobList.Clear();
        // A job is kept only if it is non-null, its enable is 1, both version strings are
        // non-empty, and the client version is not lower than the job's version.
        foreach(KeyValuePair<int, ServerStatic.ParttimeJob> pair in Statics.Instance.parttime_job)
        {
            ServerStatic.ParttimeJob dataInfo = pair.Value;

            if(dataInfo != (ServerStatic.ParttimeJob)null)
            {            
                if(dataInfo.enable == 1)
                {
                    if(curr_version != string.Empty && dataInfo.version != string.Empty)
                    {
                        if(SYTARACommon.CompareVersionLessThan(curr_version, dataInfo.version) == false)
                        {                        
                            parttimeJobList.Add(dataInfo);                        
                        }
                    }
                }    
            }
        }

        // The timer coroutine is started by name and only when at least one job exists, so with no
        // jobs the state never advances.
        if (parttimeJobList.Count > 0)
        {
			StartCoroutine("Co_PartTimeTimer");
        }
    }

    /// <summary>
    /// Restores state from PlayerPrefs, or hides the world button when no jobs exist. Job data and
    /// the delay deadline are reloaded only when the saved state is non-zero.
    /// </summary>
    public void CheckPartTime()
    {
        if (parttimeJobList.Count <= 0)
        {
            btnPartTime.gameObject.SetActive(false);
            return;
        }
        
        int loadState = PlayerPrefs.GetInt("parttime_state");
        if (loadState == 0)
        {
            state = ParttimeState.None;
        }
        else
        {
            state = (ParttimeState)loadState;

            string getstr = PlayerPrefs.GetString("parttime_data");
            if (getstr != string.Empty)
            {
                // GetPartTimeData returns null for a malformed string, and that null replaces the
                // current data.
                partimeData = GetPartTimeData(getstr);                
            }

            finishDelayTime = 0;
            getstr = PlayerPrefs.GetString("parttime_delay");
            if (getstr != string.Empty)
                finishDelayTime = getstr.ToDouble();
        }
    }

    /// <summary>
    /// Passes this manager and the current data object to the popup in a Hashtable under these two
    /// keys.
    /// </summary>
    public void ShowPopup()
    {
        Hashtable ht = new Hashtable();
        ht.Add("partTimeManager", this);
        ht.Add("partimeData", partimeData);

        PopupManager.it.Show(typeof(PopupPartTime), null, ht, PopupType.BasicPopup);
    }

    /// <summary>
    /// Picks a random job and fills partimeData from it; false when no job could be chosen.
    /// </summary>
    private bool SetPartTime()
    {
        int idx = PickPartTime();
        return SetPartTimeInfo(idx);
    }

    /// <summary>
    /// Returns the id of a uniformly random non-null job, or 0 when there are none; SetPartTimeInfo
    /// rejects 0.
    /// </summary>
    public int PickPartTime()
    {
        int idx = 0;
        if(parttimeJobList.Count <= 0)
            return idx;            

        List<ServerStatic.ParttimeJob> randList = new List<ServerStatic.ParttimeJob>();

        for(int i=0; i<parttimeJobList.Count; i++)
        {
            ServerStatic.ParttimeJob info = parttimeJobList[i];
            if(info != null)
            {
                randList.Add(info);
            }
        }
       
        reshuffle(randList);        
        if (randList.Count > 0)
            idx = randList[0].id;
        
        return idx;
    }

    /// <summary>
    /// Builds a fresh job from the static entry, where mission and reward are each
    /// "type:sub:min:max" strings with counts rolled in [min, max]. For example, mission_type
    /// "2:3:10:20" gives type Block, sub 3 and a target from 10 to 20. The job is saved here, but
    /// state is not changed.
    /// </summary>
    public bool SetPartTimeInfo(int idx)
    {
        if (idx <= 0)
            return false;

        ServerStatic.ParttimeJob dataInfo = GetPartTimeInfo(idx);
        if (dataInfo != null)
        {
            string saveString = string.Empty;

            //Mission
            partimeData.id              = dataInfo.id;
            partimeData.type            = (MissionType)GetItemElement(dataInfo.mission_type, 0);
            partimeData.sub             = GetItemElement(dataInfo.mission_type, 1);
            partimeData.currentCount    = 0;

            int min = GetItemElement(dataInfo.mission_type, 2);
            int max = GetItemElement(dataInfo.mission_type, 3);
            // Random.Range with int arguments excludes max, so the +1 makes max itself reachable.
            partimeData.targetCount = UnityEngine.Random.Range(min, max + 1);

            //Reward
            partimeData.reward_type     = GetItemElement(dataInfo.reward_type, 0);
            partimeData.reward_sub      = GetItemElement(dataInfo.reward_type, 1);
            min = GetItemElement(dataInfo.reward_type, 2);
            max = GetItemElement(dataInfo.reward_type, 3);
            partimeData.reward_count = UnityEngine.Random.Range(min, max + 1);

            //Time
            partimeData.startTime = TimeManager.GetUnixTimeStampServerNow();
            // finishTime is the start timestamp plus playTime seconds, computed through DateTime
            // and converted back to a timestamp.
            DateTime fTime = GameService.Misc.GetTimeFromUnixTimeStamp(partimeData.startTime) + TimeSpan.FromSeconds(playTime);
            partimeData.finishTime = TimeManager.GetUnixTimeStamp(fTime);

            saveString = MakePartTimeStringData(partimeData);          

            PlayerPrefs.SetString("parttime_data", saveString);
            return true;
        }

        return false;
    }

    /// <summary>
    /// In-place Fisher–Yates shuffle: each position i swaps with a random index from i to the end
    /// (the int Range excludes the upper bound), so every order is equally likely.
    /// </summary>
    void reshuffle(List<ServerStatic.ParttimeJob> randList)
    {
        for (int i = 0; i < randList.Count; i++)
        {
            ServerStatic.ParttimeJob temp = randList[i];
            int randomIdx = UnityEngine.Random.Range(i, randList.Count);
            randList[i] = randList[randomIdx];
            randList[randomIdx] = temp;
        }
    }

    /// <summary>
    /// Linear search by id among the filtered jobs; returns null for ids of 0 or below, or when no
    /// job matches.
    /// </summary>
    public ServerStatic.ParttimeJob GetPartTimeInfo(int idx)
    {
        if (idx <= 0)
            return null;

        if(parttimeJobList.Count <= 0)    
            return null;

        for(int i=0; i<parttimeJobList.Count; i++)
        {
            ServerStatic.ParttimeJob info = parttimeJobList[i];
            if(info != null)
            {
                if(info.id == idx)
                    return info;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the field at index from a colon-separated string only when it has exactly four
    /// fields, otherwise -1; int.Parse throws on a non-numeric field.
    /// </summary>
    private static int GetItemElement(string ids, int index)
    {
        if (string.IsNullOrEmpty(ids) == false)
        {
            string[] eachIds = ids.Split(':');
            if (eachIds.Length == 4)
            {
                return int.Parse(eachIds[index]);
            }
        }
        return -1;
    }

    /// <summary>
    /// Writes 11 colon-separated fields in the order id, state, type, sub, currentCount,
    /// targetCount, reward_type, reward_sub, reward_count, startTime, finishTime. GetPartTimeData
    /// reads the same order, so the two must change together; null data gives an empty string.
    /// </summary>
    public string MakePartTimeStringData(PartTimeData data)
    {
        string str = string.Empty;

        if (data == null)
            return str;

        str = str + data.id.ToString() + ":";
        int val = (int)data.state;
        str = str + val.ToString() + ":";
        val = (int)data.type;
        str = str + val.ToString() + ":";
        str = str + data.sub.ToString() + ":";
        str = str + data.currentCount.ToString() + ":";
        str = str + data.targetCount.ToString() + ":";
        str = str + data.reward_type.ToString() + ":";
        str = str + data.reward_sub.ToString() + ":";
        str = str + data.reward_count.ToString() + ":";
        str = str + data.startTime.ToString() + ":";
        str += data.finishTime.ToString();
        
        return str;
    }    

    /// <summary>
    /// Adds count to progress only while in Play and when missionType matches the current job.
    /// Every call that passes these checks saves the data, even when sub did not match.
    /// </summary>
    public void IncreasePartTimeCount(MissionType missionType, int value, int count)
    {
        if (partimeData == null)
            return;

        if (state != ParttimeState.Play)
            return;

        if (missionType != partimeData.type)
            return;

        string saveString;

        switch (missionType)
        {
            case MissionType.Mission:
                if(partimeData.sub == value)
                {
                    partimeData.currentCount += count;
                }
                break;
            case MissionType.Block:
                if(partimeData.sub == value)
                {                    
                    partimeData.currentCount += count;
                }
                break;
            case MissionType.ItemUse:
                if (partimeData.sub == value)
                {
                    partimeData.currentCount += count;
                }
                break;
            case MissionType.ResourceUse:
                if (partimeData.sub == value)
                {
                    partimeData.currentCount += count;
                }
                break;
            // ResourceGet counts any resource, ignoring value.
            case MissionType.ResourceGet:
                partimeData.currentCount += count;
                break;
            case MissionType.Clear:
                if (partimeData.sub == value)
                {
                    partimeData.currentCount += count;
                }
                break;
        }

        //Check mission complete!
        if (partimeData.currentCount >= partimeData.targetCount)
        {
            partimeData.currentCount = partimeData.targetCount;

            saveString = MakePartTimeStringData(partimeData);
            PlayerPrefs.SetString("parttime_data", saveString);

            state = ParttimeState.Sucess;
            PlayerPrefs.SetInt("parttime_state", (int)state);
        }
        else
        {
            saveString = MakePartTimeStringData(partimeData);
            PlayerPrefs.SetString("parttime_data", saveString);
        }

    }

    /// <summary>
    /// Parses the MakePartTimeStringData format; fields beyond 11 are ignored, and fewer than 11
    /// give null.
    /// </summary>
    public PartTimeData GetPartTimeData(string str)
    {        
        string[] eachs = str.Split(':');
        if (eachs.Length >= 11)
        {
            PartTimeData data = new PartTimeData();
            data.id = eachs[0].IntValue();
            data.state = (ParttimeState)eachs[1].IntValue();
            data.type = (MissionType)eachs[2].IntValue();
            data.sub = eachs[3].IntValue();
            data.currentCount = eachs[4].IntValue();
            data.targetCount = eachs[5].IntValue();
            data.reward_type = eachs[6].IntValue();
            data.reward_sub = eachs[7].IntValue();
            data.reward_count = eachs[8].IntValue();
            data.startTime = eachs[9].DoubleValue();
            data.finishTime = eachs[10].DoubleValue();
            return data;
        }
        return null;
    }

    /// <summary>
    /// Handles a tap on the world button. Only None starts a job; the other states open the popup,
    /// except Failed, which only logs.
    /// </summary>
    public void OnPartTime()
    {
        switch (state)
        {
            case ParttimeState.None:
                {
                    SYTARADebug.Log("world icon touch = [None]");
					// When no job can be set, state stays None and nothing is saved.
					bool can = SetPartTime();
                    if (can)
                    {
                        state = ParttimeState.Wait;
                        PlayerPrefs.SetInt("parttime_state", (int)state);

                        //delay time setting
						double curr = TimeManager.GetUnixTimeStampServerNow();
						DateTime fTime = GameService.Misc.GetTimeFromUnixTimeStamp(curr) + TimeSpan.FromSeconds(delayTime);
                        finishDelayTime = TimeManager.GetUnixTimeStamp(fTime);
                        PlayerPrefs.SetString("parttime_delay", finishDelayTime.ToString());

                        ShowPopup();
                    }
                }
                break;

            case ParttimeState.Wait:
                {
                    SYTARADebug.Log("world icon touch = [Wait]");

                    // If no job string has been saved, the start and finish times of the in-memory
                    // data are restamped and saved before the popup opens.
                    string getstr = PlayerPrefs.GetString("parttime_data");
                    bool exist = getstr != string.Empty ? true : false;
                    if (!exist)
                    { 
                        partimeData.startTime = TimeManager.GetUnixTimeStampServerNow();
                        DateTime fTime = GameService.Misc.GetTimeFromUnixTimeStamp(partimeData.startTime) + TimeSpan.FromSeconds(playTime);
                        partimeData.finishTime = TimeManager.GetUnixTimeStamp(fTime);
                    
                        string saveString = MakePartTimeStringData(partimeData);
                        PlayerPrefs.SetString("parttime_data", saveString);
                    }

                    ShowPopup();
                }
                break;

            case ParttimeState.Delay:
                {
                    SYTARADebug.Log("world icon touch = [Delay]");
                    ShowPopup();
                }                
                break;

			case ParttimeState.Play:
				{
					SYTARADebug.Log("world icon touch = [Play]");
                    ShowPopup();
				}
				break;

			case ParttimeState.Failed:
				{
					SYTARADebug.Log("world icon touch = [Failed]");
				}
				break;

			case ParttimeState.Sucess:
				{
					SYTARADebug.Log("world icon touch = [Sucess]");
                    ShowPopup();
				}
				break;
        }
    }

    /// <summary>
    /// Ticks once per second without end, updating the icon text and the popup if it is open, and
    /// advancing state when a deadline check returns type 0.
    /// </summary>
    IEnumerator Co_PartTimeTimer()
    {
        string text = string.Empty;
        while (true)
        {
            switch (state)
            {
                case ParttimeState.None:
                    break;                
                case ParttimeState.Wait:
                    {
                        ShowPartTimeIconText("Wait");
                        RemainTimeData time = GetDelayTime();
                        
                        PopupPartTime popup = PopupManager.it.GetPopup(typeof(PopupPartTime)) as PopupPartTime;
                        if (popup != null)
                        {
                            // The seconds text is used when type is 1; the minutes text is used
                            // otherwise, including the expired case.
                            text = time.type != 1 ? AppExtensionMethod.Locale(ELocale.BTN_PARTTIME_WATING.ToString(), time.str) : AppExtensionMethod.Locale(ELocale.BTN_PARTTIME_WATING_SEC.ToString(), time.str);
                            popup.txtStart.text = text;
                        }
                        // Wait expired: start a new delay of delayTime seconds and switch to
                        // Delay.
                        if (time.type == 0)
                        {                            
                            SYTARADebug.Log("Wait -----> Delay");
                            DateTime fTime = GameService.Misc.GetTimeFromUnixTimeStamp(TimeManager.GetUnixTimeStampServerNow()) + TimeSpan.FromSeconds(delayTime);
                            finishDelayTime = TimeManager.GetUnixTimeStamp(fTime);
                            PlayerPrefs.SetString("parttime_delay", finishDelayTime.ToString());

                            state = ParttimeState.Delay;
                            PlayerPrefs.SetInt("parttime_state", (int)state);

                            if (popup != null)
                            {
                                popup.SetVisible();
                            }
                        }
                    }
                    break;

                case ParttimeState.Delay:
                    {
                        ShowPartTimeIconText("Delay");
                        RemainTimeData time = GetDelayTime();

                        PopupPartTime popup = PopupManager.it.GetPopup(typeof(PopupPartTime)) as PopupPartTime;
                        if (popup != null)
                        {
                            text = time.type != 1 ? AppExtensionMethod.Locale(ELocale.BTN_PARTTIME_WATING.ToString(), time.str) : AppExtensionMethod.Locale(ELocale.BTN_PARTTIME_WATING_SEC.ToString(), time.str);
                            popup.txtStart.text = text;
                        }
                        // Delay expired. With the popup open, a new job is picked and state
                        // returns to Wait with a fresh deadline. If no job can be set, state stays
                        // Delay, and because the deadline is now 0 this retries on the next tick.
                        // With the popup closed, state resets to None and the saved deadline is
                        // removed.
                        if (time.type == 0)
                        {                            
                            if (popup != null)
                            {
                                bool can = SetPartTime();
                                if (can)
                                {
                                    SYTARADebug.Log("Delay -----> Wait");
                                    state = ParttimeState.Wait;
                                    PlayerPrefs.SetInt("parttime_state", (int)state);
                                    DateTime fTime = GameService.Misc.GetTimeFromUnixTimeStamp(TimeManager.GetUnixTimeStampServerNow()) + TimeSpan.FromSeconds(delayTime);
                                    finishDelayTime = TimeManager.GetUnixTimeStamp(fTime);
                                    PlayerPrefs.SetString("parttime_delay", finishDelayTime.ToString());                                    
                                }
                                popup.partimeData = partimeData;
                                popup.SetVisible();
                            }
                            else
                            {
                                SYTARADebug.Log("Delay -----> None");
                                state = ParttimeState.None;
                                PlayerPrefs.SetInt("parttime_state", (int)state);
                                PlayerPrefs.DeleteKey("parttime_delay");
                            }
                        }
                    }
                    break;

				case ParttimeState.Play:
					{
                        ShowPartTimeIconText("Play");
                        // Play counts down to partimeData.finishTime, not to finishDelayTime.
                        RemainTimeData time = GetRemainTime();

                        PopupPartTime popup = PopupManager.it.GetPopup(typeof(PopupPartTime)) as PopupPartTime;
                        if (popup != null)
                        {
                            text = time.type != 1 ? AppExtensionMethod.Locale(ELocale.BTN_PARTTIME_GETJOB.ToString(), time.str) : AppExtensionMethod.Locale(ELocale.BTN_PARTTIME_GETJOB_SEC.ToString(), time.str);
                            popup.txtStart.text = text;
                        }
                        // Play time ran out while still in Play: switch the open popup to its fail
                        // display and move to Failed.
                        if (time.type == 0)
                        {
                            if (popup != null)
                            {
                                popup.btnStart.gameObject.SetActive(false);
                                popup.btnComplete.gameObject.SetActive(true);
                                popup.txtComplete.text = AppExtensionMethod.Locale(ELocale.BTN_PARTTIME_FAIL.ToString());
                            }

                            SYTARADebug.Log("Play -----> Failed");
                            state = ParttimeState.Failed;
                            PlayerPrefs.SetInt("parttime_state", (int)state);
                        }
					}                    
					break;

				case ParttimeState.Failed:
					{
                        ShowPartTimeIconText("Failed");

                        PopupPartTime popup = PopupManager.it.GetPopup(typeof(PopupPartTime)) as PopupPartTime;
                        // Failed waits until the popup is closed, then starts a delay of delayTime
                        // seconds.
                        if(popup == null)
                        {
                            SYTARADebug.Log("Failed -----> Delay");
                            DateTime fTime = GameService.Misc.GetTimeFromUnixTimeStamp(TimeManager.GetUnixTimeStampServerNow()) + TimeSpan.FromSeconds(delayTime);
                            finishDelayTime = TimeManager.GetUnixTimeStamp(fTime);
                            PlayerPrefs.SetString("parttime_delay", finishDelayTime.ToString());

                            state = ParttimeState.Delay;
                            PlayerPrefs.SetInt("parttime_state", (int)state);
                        }
                        else
                        {
                            SYTARADebug.Log("Failed....(opened popup)");
                        }
					}
					break;

				// The timer never leaves Sucess; it only updates the icon text.
				case ParttimeState.Sucess:
					{
                        ShowPartTimeIconText("Sucess");
					}
					break;

                // Reached by any state value without a named case.
                default:
                    {
                        ShowPartTimeIconText("None");
                    }
                    break;
            }

            yield return new WaitForSeconds(1f);
        }
    }

    void ShowPartTimeIconText(string text)
    {
        if (txtPartTime != null)
            txtPartTime.text = text;
    }

    /// <summary>
    /// Time left until partimeData.finishTime, treating the timestamp difference as milliseconds.
    /// For example, 125000 left gives sec 125, type 2 and str "2", while 45000 gives type 1 and str
    /// "45". A passed deadline or null data gives type 0 and str "0", and under one second still
    /// gives type 1 with "0".
    /// </summary>
    public RemainTimeData GetRemainTime()
    {
        RemainTimeData data = new RemainTimeData();

        if (partimeData == null)
            return data;

        double curr = TimeManager.GetUnixTimeStampServerNow();
        double remain = partimeData.finishTime - curr;
        if (remain < 0)
            return data;

        int sec = (int)remain / 1000;
        data.type = sec / 60 > 0 ? 2 : 1;
        int time = data.type == 1 ? (sec % 60) : (sec / 60);
        data.str = string.Format("{0}", time);

        return data;
    }

    /// <summary>
    /// Uses the same conversion as GetRemainTime, measured against finishDelayTime. A deadline of 0
    /// or below counts as none, and a passed deadline is cleared to 0, so later calls return type 0
    /// at once.
    /// </summary>
    public RemainTimeData GetDelayTime()
    {
        RemainTimeData data = new RemainTimeData();
        
        if (finishDelayTime <= 0)
            return data;

        double curr = TimeManager.GetUnixTimeStampServerNow();
        double remain = finishDelayTime - curr;
        if (remain < 0)
        {
            finishDelayTime = 0;
            return data;
        }

        int sec = (int)remain / 1000;
        data.type = sec / 60 > 0 ? 2 : 1;
        int time = data.type == 1 ? (sec % 60) : (sec / 60);
        data.str = string.Format("{0}", time);
        
        return data;
    }
}
