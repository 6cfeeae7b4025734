/*
 * Runs a reward roulette popup whose kind comes from the "type" open parameter, which selects the
 * reward entries, title images and log reasons. In play mode PrevOpen shuffles the entries, picks
 * a winner by weighted chance and rotates the list so the winner comes first. The start button
 * then plays a spin clip whose state callback lays out the rotated list and whose completion plays
 * a stop clip. When the stop clip ends, the winner is granted through a server call and the start
 * button becomes a close button. Without play mode the roulette appears smaller in an information
 * panel and is never spun.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Growthy;
using System.Collections.Generic;
using DG.Tweening;
using SimpleJSON;
using System.Linq;

[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupDailyReward")]
public class PopupDailyReward : BasePopup 
{
    [SerializeField] private Text       titleText;               // 타이틀.
    [SerializeField] private Button     btnRullet;               // 시작버튼.
    [SerializeField] private Text       btnText;                 // 버튼 텍스트.
    [SerializeField] private GameObject rulletObject;            // 룰렛 오브젝트.
    [SerializeField] private GameObject[] titles;                // 타이틀.
    [SerializeField] private DailyRewardItem[] items;            // 보상오브젝트.
    [SerializeField] private DailyRewardSelectItem selectItem;   // 선택된 보상.
    [SerializeField] private GameObject[] itemSpriteObjects;    // 이미지 오브젝트 타입.
    [SerializeField] private Image[] titleImages;                // 타이틀 이미지.
    [SerializeField] private Image[] titleImagesCh;              // 타이틀 이미지(중국어).
    [SerializeField] private GameObject playObject;              // 실행 오브젝트 묶음.
    [SerializeField] private Image backLight;                   // 후면뒤의 회절반사(회전).
    [SerializeField] private GameObject innerDimmed;             // 이너 딤.
    [SerializeField] private GameObject infoObject;              // 정보 오브젝트.
    [SerializeField] private GameObject lightObject;             // 라이트.
    [SerializeField] private GameObject infoRoulettePos;         // 정보 룰렛 좌표.
    [SerializeField] private Text       rewardTitleText;         // 보상 타이틀.
    [SerializeField] private Text       rewardDescText;          // 보상 내용.
	[SerializeField] private GameObject rulletRewardObject;      // 룰렛보상 오브젝트.
	[SerializeField] private Button     btnExit;                 // 나가기 버튼.

    /// <summary>
    /// Roulette kind from the "type" parameter, matching RewardType values 0 to 3; it filters
    /// roulette_reward by event_id and indexes the title image arrays.
    /// </summary>
    private int type;                                           // 룰렛타입.
    /// <summary>
    /// Position of the winner in the shuffled list, or -1 when randRatio has nothing to pick.
    /// </summary>
    private int selectIndex;                                    // 선택된 보상인덱스.

    /// <summary>
    /// True from the spin start until the stop clip completes.
    /// </summary>
    public bool runRullet = false;                              // 룰렛실행여부.
    private bool play;                                          // 룰렛 실행인지
    private bool unlock;                                         // 스테이지 언락필요여부

    private List<float> dailyRewardRate = new List<float>();
    /// <summary>
    /// Reward slots in the order the spin leaves them: the winner first, then the slots after it,
    /// then those before it; ChangeObject copies this onto items.
    /// </summary>
    private List<DailyRewardData> resultList = new List<DailyRewardData>();

    /// <summary>
    /// Animation variant: RunRullet sets it to 1, 2 or 3, and StopRullet reuses it so the stop clip
    /// matches the spin clip.
    /// </summary>
    private int aniKind = 1;

    public enum RewardType
    {
		STAGE_CLEAR_3STAR = 0,
		CHAPTER_CLEAR = 1,
		EPISODE_CLEAR = 2,
		HEART = 3
    }

    /// <summary>
    /// The start button's listener set here is replaced in ShowButton once the reward has been
    /// requested.
    /// </summary>
    protected override void Initialize()
    {
        dailyRewardRate.Clear();

        btnRullet.onClick.AddListener(() => RunRullet());
		btnExit.onClick.AddListener(() => OnQuit());

        runRullet = false;
    }

	public void OnQuit()
	{
        if(play)
        {
            AnimationController ac = rulletObject.GetComponent<AnimationController>();
            ac.animator.enabled = false;

            innerDimmed.SetActive(false);
        }

        this.Exit(true);
	}

    private void RunRullet()
    {
        runRullet = true;

        SoundManager.it.PlaySFX("sfx_roulette_rolling_start");
        SoundManager.it.PlaySFX("sfx_roulette_rolling_wheel");

        btnRullet.gameObject.SetActive(false);

        // Random.Range with ints excludes the upper bound, so the variant is 1, 2 or 3 and the
        // clips are Gacha_Star_1 to Gacha_Star_3.
        aniKind = Random.Range(1, 4);
        string type = string.Format("Gacha_Star_{0}", aniKind);
        // StopRullet runs when the clip finishes and ChangeObject runs on its state callback; this
        // starts the chain that ends in GetReward.
        rulletObject.GetComponent<AnimationController>().Play(type, StopRullet, ChangeObject);

        // The rolling sound starts half a second after the two start sounds.
        Invoke("StartRollingSound", 0.5f);
    }

    private void StartRollingSound()
    {
        SoundManager.it.PlaySFX("sfx_roulette_rolling");
    }

    private void ChangeObject(AnimationController controller, int state, Hashtable data)
    {
        SoundManager.it.PlaySFX("sfx_roulette_rolling_end");

        // Lays resultList onto the slots in order, so the winner lands in items[0]; resultList
        // needs at least items.Length entries, which SetDailyRewardItem builds from the same items
        // array.
        for (int i = 0; i < items.Length; i++)
        {
            DailyRewardData itemData = new DailyRewardData();

            itemData.panelIndex = resultList[i].panelIndex;
            itemData.spriteIndex = resultList[i].spriteIndex;
            itemData.reward_type = resultList[i].reward_type;
            itemData.reward_sub = resultList[i].reward_sub;
            itemData.reward_count = resultList[i].reward_count;

            items[i].GetComponent<DailyRewardItem>().changeItem(itemData);
        }
    }

    private void StopRullet(AnimationController controller, Hashtable data)
    {
        string rulletType = string.Format("Gacha_Stop_{0}", aniKind);

        // Starts at 1 so every slot except items[0], which holds the winner after ChangeObject,
        // has its text dimmed.
        for (int i = 1; i < items.Length; i++)
        {
            items[i].GetComponent<DailyRewardItem>().textDimmed();
        }

        rulletObject.GetComponent<AnimationController>().Play(rulletType, RunComplete);
        // StopSFX ends the rolling sounds before the reward sound plays.
        SoundManager.it.StopSFX();
        SoundManager.it.PlaySFX("sfx_roulette_reward");
    }

    /// <summary>
    /// Runs when the stop clip ends: the backlight turns endlessly, one turn every five seconds at
    /// constant speed, the reward is granted, and the close button appears one second later.
    /// </summary>
    private void RunComplete(AnimationController controller, Hashtable data)
    {
        // 회전 시작
        backLight.GetComponent<RectTransform>().DORotate(new Vector3(0, 0, -360), 5.0f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);

        runRullet = false;

        GetReward();

        Invoke("ShowButton", 1f);
    }

    void ShowButton()
    {
        btnRullet.gameObject.SetActive(true);

        btnText.text = ELocale.BTN_DONE.ToString().Locale();

        // Removing the old listeners first keeps a second press from starting another spin; from
        // here on the button only closes the popup.
        btnRullet.onClick.RemoveAllListeners();
        btnRullet.onClick.AddListener(()=> OnQuit());

        // The back key is turned on here after the reward request, whatever the open parameter
        // set.
        enableBackKey = true;
    }

    private void GetReward()
    {
        GameUserData user = GameUserData.it;
        MoneyLog.TAG tag = MoneyLog.TAG.None;
        MoneyLog.EMrsn emrsn = MoneyLog.EMrsn.None;

        // Maps the roulette kind to the money log reason; any other value keeps None.
        switch (type)
        {
            case 0:
                emrsn = MoneyLog.EMrsn.G_STAR_ROULETTE_REWARD;
                break;
            case 1:
                emrsn = MoneyLog.EMrsn.G_CHAPTER_ROULETTE_REWARD;
                break;
            case 2:
                emrsn = MoneyLog.EMrsn.G_EPISODE_ROULETTE_REWARD;
                break;
            case 3:
                emrsn = MoneyLog.EMrsn.G_HEART_ROULETTE_REWARD;
                break;
        }


        // The reward fields come from selectItem, which SetDailyRewardItem filled with the winner.
        int item_type = selectItem.reward_type;
        string item_sub = selectItem.reward_sub.ToString();
        int item_count = selectItem.reward_count;

        // 코인이나 하트는 여기서 지급
        switch (selectItem.reward_type)
        {
            case 1:
                tag = MoneyLog.TAG.FC;
                break;
            case 3:                                     // 아이템.
                // The request body is an object keyed by the item id with a count string; for
                // example, sub 11 and count 2 give {"11":{"count":"2"}}.
                var jsonLocal = new JSONClass ();
                var jsonLocalChild = new JSONClass ();
                jsonLocal.Add (item_sub, jsonLocalChild);
                jsonLocalChild.Add ("count", item_count.ToString ());
                Server.Instance.lineItem_add(OnGetReward, jsonLocal, false);

                ItemLog.ERsnDtl rsnDtl = ItemLog.ERsnDtl.None;
                // Heart roulettes have no case here, so their item log uses None.
                switch (type)
                {
                    case 0:
                        rsnDtl = ItemLog.ERsnDtl.STAR_ROULETTE;
                        break;
                    case 1:
                        rsnDtl = ItemLog.ERsnDtl.CHAPTER_ROULETTE;
                        break;
                    case 2:
                        rsnDtl = ItemLog.ERsnDtl.EPISODE_ROULETTE;
                        break;
                }

                ItemLogHelper.RouletteRewardLog(selectItem.reward_sub, rsnDtl, selectItem.reward_count);
                break;
            case 2:         // 골드
                tag = MoneyLog.TAG.SC;
                // Sends the new total, current coins plus the reward, rather than the increment:
                // 500 coins and a reward of 100 sync 600.
                Server.Instance.lineUserAttr_sync_coin_only(
                    (bool isSuccess) => // response
                    {
                        // The money log is sent only when the sync succeeds, while OnGetCoinHeart
                        // runs either way and hides the loading indicator.
                        if(isSuccess)
                            GameUserData.it.SendGetMoneyLog(tag, emrsn, string.Empty, true);

                        OnGetCoinHeart(isSuccess);
                    },
                    user.GetCoin() + item_count, "f_daily_coin", false);

                break;
            case 5:        // 하트.
                tag = MoneyLog.TAG.AP;
                // Hearts follow the same total-sync pattern as coins, with no reason string.
                Server.Instance.lineUserAttr_sync_heart_only(
                    (bool isSuccess) =>
                    {
                        if(isSuccess)
                            GameUserData.it.SendGetMoneyLog(tag, emrsn, string.Empty, true);

                        OnGetCoinHeart(isSuccess);
                    },
                    user.GetHeart() + item_count, null, false);

                break;						
        }
    }

    private void OnGetCoinHeart(bool isSuccess)
    {
        // The loading indicator is hidden on both success and failure.
        PopupManager.it.SetLoadingVisible(false);

        if (isSuccess)
        {
            ResourceTopUI.Instance.Refresh(); //리소스 바 갱신

            switch (selectItem.reward_type)
            {
                case 2:         // 골드.
                    MsgQueueManager.it.push(EMsgType.Message, ELocale.DESC_GET_REWARD.ToString().Locale(new object[] { ELocale.NAME_COIN.ToString().Locale(), selectItem.reward_count }));
                    break;
                case 5:        // 하트.
                    MsgQueueManager.it.push(EMsgType.Message, ELocale.DESC_GET_REWARD.ToString().Locale(new object[] { ELocale.NAME_HEART.ToString().Locale(), selectItem.reward_count }));
                    break;
            }

            // The stage advance happens only after a successful coin or heart grant, and only when
            // the popup was opened with unlock.
            if (unlock)
                MoveNextStage(isSuccess);
        }
    }

    private void OnGetReward(bool isSuccess)
    {
        PopupManager.it.SetLoadingVisible(false);

        if (isSuccess)
        {
            if (selectItem.reward_type == 3)
            {
                string itemName = string.Empty;
                // Only item ids 11 to 14 get a name; any other id shows no indicator and skips the
                // stage advance.
                switch (selectItem.reward_sub)
                {
                    case 11: itemName = ELocale.NAME_PANG_HAMMER.ToString().Locale(); break;            // 망치.
                    case 12: itemName = ELocale.NAME_CHANGE.ToString().Locale(); break;                 // 자리 바꾸기.
                    case 13: itemName = ELocale.NAME_MISSILE.ToString().Locale(); break;                // 미사일.
                    case 14: itemName = ELocale.NAME_GOLD_PANG_HAMMER.ToString().Locale(); break;       // 황금망치.
                }
                if (itemName != string.Empty)
                {
                    Indicator.Instance.ShowItemUseIndicator(ELocale.DESC_GET_REWARD.ToString().Locale(new object[] { itemName, selectItem.reward_count }));

                    if (unlock)
                        MoveNextStage(isSuccess);                }
            }
            
            AldeLia.SYTARADebug.Log("dailyReward complete!!!");
        }
    }


    /// <summary>
    /// Saves the stage after the last cleared one, with its episode and the event stage, and passes
    /// no response callback; both callers in this class reach it only on success.
    /// </summary>
    private void MoveNextStage(bool isSuccess)
    {
        if(isSuccess)
        {

            ResourceTopUI.Instance.Refresh();
			GameUserData user = GameUserData.it;
			int episode = user.GetCurrentEpisode(user.lastStage + 1);

			Server.Instance.lineStage_info_set(null,
				user.lastStage + 1,
				episode,
				user.eventLastStage,
				false
			);
        }
    }


    private void SetDailyRewardItem()
    {
        // type에 따라 item데이터 가져오기 
        List<ServerStatic.RouletteReward> temp = new List<ServerStatic.RouletteReward>();
        // Keeps only the entries whose event_id equals the roulette kind, in dictionary key order.
        List<int> keys = new List<int>(Statics.Instance.roulette_reward.Keys);
        for (int i = 0; i < keys.Count; i++)
        {
            ServerStatic.RouletteReward itemData = Statics.Instance.roulette_reward[keys[i]];
            if (itemData.event_id == type)
                temp.Add(itemData);
        }

        // 섞기
        if (play)
            reshuffle(temp);

        // 보상 리스트에 뿌리기
        for (int i = 0; i < items.Length; i++)
        {
            // Even slots get panel style 0 and odd slots style 1; temp needs at least items.Length
            // entries for this loop.
            items[i].GetComponent<DailyRewardItem>().setItem(i % 2 == 0 ? 0 : 1, temp[i].item_ids);
        }

        // 선택된 보상 확률에 따라 뽑기
        selectIndex = randRatio(temp);
        AldeLia.SYTARADebug.Log("selectIndex ========= " + selectIndex);

        // 리스트 정렬
        List<DailyRewardItem> firstList = new List<DailyRewardItem>();
        List<DailyRewardItem> secondList = new List<DailyRewardItem>();
        // Rotation example: with five slots and a winner at 2, firstList holds slots 2, 3 and 4
        // and secondList holds 0 and 1, giving 2, 3, 4, 0, 1. A winner of -1 puts every slot in
        // firstList, leaving the order unchanged.
        for (int i = 0; i < items.Length; i++)
        {
            if (i >= selectIndex)
                firstList.Add(items[i]);
            else
                secondList.Add(items[i]);
        }

        resultList.Clear();

        // 선택된거 포함해서 순서 밀기
        List<DailyRewardItem> newList = new List<DailyRewardItem>();
        newList = firstList.Concat(secondList).ToList(); 
        for (int i = 0; i < newList.Count; i++)
        {
            DailyRewardData itemData = new DailyRewardData();

            itemData.panelIndex = newList[i].GetComponent<DailyRewardItem>().panelIndex;
            itemData.reward_type = newList[i].GetComponent<DailyRewardItem>().reward_type;
            itemData.reward_sub = newList[i].GetComponent<DailyRewardItem>().reward_sub;
            itemData.reward_count = newList[i].GetComponent<DailyRewardItem>().reward_count;

            resultList.Add(itemData);

            // The first entry is the winner, so selectItem is filled from it and left hidden;
            // GetReward reads its reward fields later.
            if (i == 0)
            {
                selectItem.gameObject.SetActive(true);
                selectItem.changeItem(itemData);
                selectItem.gameObject.SetActive(false);
            }
        }                                                                                                                                                                                    
    }


    //아이템/확률 섞기 
    void reshuffle(List<ServerStatic.RouletteReward> itemList)
    {
        // Swaps each position with a random one at or after it, an in-place Fisher-Yates shuffle;
        // the int Random.Range excludes its upper bound, so the last step swaps with itself.
        for (int i = 0; i < itemList.Count; i++)
        {
            ServerStatic.RouletteReward temp = itemList[i];
            int randomIndex = Random.Range(i, itemList.Count);

            itemList[i] = itemList[randomIndex];
            itemList[randomIndex] = temp;
        }
    }


    /// <summary>
    /// Weighted pick: returns the index whose cumulative rate band holds a random number between 0
    /// and the sum, or -1 for an empty list or a non-positive sum.
    /// </summary>
    int randRatio(List<ServerStatic.RouletteReward> rate)
    {
        int r = -1;
        float index = 0f;
        float bottom = 0f;
        float surface = 0f;
        float ratio = 0f;

        if (rate.Count <= 0)
            return r;

        // sum(all of ratioList value)
        for (int i = 0; i < rate.Count; ++i)
            surface += rate[i].rate;

        if (surface <= 0f)
            return r;

        // Example: rates 10, 30 and 60 give a surface of 100; a draw of 35 misses the first band
        // [0,10), then falls in [10,40), so index 1 is returned.
        ratio = Random.Range(0f, surface);                  // 0 ~ surface

        for (int i = 0; i < rate.Count; ++i)    // all of ratio list...
        {
            // The first band is checked against its own rate alone; later bands use the running
            // total in index as their lower edge.
            if (i == 0)
            {
                if (ratio < rate[i].rate)                   // set object init (first).
                {
                    r = i;
                    break;
                }

                index += (rate[i].rate);                    // add first ratio value.     
            }
            else
            {
                bottom = index + rate[i].rate;              // add bottom ratio value.

                if (ratio >= index && ratio < bottom)       // check in range this.
                {
                    r = i;
                    break;
                }

                index += (rate[i].rate);                    //add bottom ratio value. 
            }
        }
        return r;
    }


    protected override void PrevOpen()
    {
        base.PrevOpen();

        for(int i = 0; i < titles.Length; i++)
        {
            titles[i].SetActive(false);
        }

        // Without a "type" entry the kind keeps its current value, 0 on the first open, and no
        // title object is enabled.
        if (_param.ContainsKey("type"))
        {
            type = (int)_param["type"];

            // All kinds except hearts share the first title object, and hearts use the second.
            if (type != (int)RewardType.HEART)
            {
                titles[0].SetActive(true);
            }
            else
            {
                titles[1].SetActive(true);
            }

            for(int i = 0; i < titleImages.Length; i++)
            {
                titleImages[i].enabled = false;
            }

            for (int i = 0; i < titleImagesCh.Length; i++)
            {
                titleImagesCh[i].enabled = false;
            }

            // Traditional Chinese uses its own set of title images and every other language uses
            // the default set; both are indexed by type.
            switch (PopupLanguage.GetUserLanguage())
            {
                case "zh-Hant":
                    titleImagesCh[type].enabled = true;
                    break;
                default:
                    titleImages[type].enabled = true;
                    break;
            }
        }

        // These flags are optional, and absent keys keep the fields' current values.
        if(_param.ContainsKey("enableBackKey"))
            enableBackKey = (bool)(_param["enableBackKey"]);

        if(_param.ContainsKey("play"))
            play = (bool)(_param["play"]);

        if(_param.ContainsKey("unlock"))
            unlock = (bool)(_param["unlock"]);

        if(play)
        {
            playObject.SetActive(true);
        }
        else
        {
            infoObject.SetActive(true);
            lightObject.SetActive(false);

            // Info mode moves the roulette under the info anchor, 46 units down at 60 percent
            // scale; Localize also hides the start button in this mode.
            rulletObject.transform.SetParent(infoRoulettePos.transform);
            rulletObject.transform.localPosition = new Vector2(0, -46);
            rulletObject.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
        }

        // The reward list is built in both modes but shuffled only in play mode.
        SetDailyRewardItem();
        rulletObject.GetComponent<AnimationController>().animator.enabled = false;

        Localize();
    }

    private void Localize()
    {
        string titleKey = ELocale.TTL_ROULETTE_1.ToString();

        // Kinds 0 to 3 map to titles 1 to 4; any other value keeps the first title.
        switch (type)
        {
            case 0:
                titleKey = ELocale.TTL_ROULETTE_1.ToString();
                break;
            case 1:
                titleKey = ELocale.TTL_ROULETTE_2.ToString();
                break;
            case 2:
                titleKey = ELocale.TTL_ROULETTE_3.ToString();
                break;
            case 3:
                titleKey = ELocale.TTL_ROULETTE_4.ToString();
                break;
        }

        titleText.text = titleKey.Locale();

        btnText.text = ELocale.BTN_START.ToString().Locale();

        if (!play)
        {
            btnRullet.gameObject.SetActive(false);

            string descKey = ELocale.DESC_ROULETTE_REWARD_INFO_STAR3.ToString();

            // Hearts and unknown kinds fall back to the three-star description.
            switch (type)
            {
                case 0:
                    descKey = ELocale.DESC_ROULETTE_REWARD_INFO_STAR3.ToString();
                    break;
                case 1:
                    descKey = ELocale.DESC_ROULETTE_REWARD_INFO_CHPTER.ToString();
                    break;
                case 2:
                    descKey = ELocale.DESC_ROULETTE_REWARD_INFO_EPISODE.ToString();
                    break;
            }

            rewardTitleText.text = ELocale.ETC_BIG_REWARD.ToString().Locale();
            rewardDescText.text = descKey.Locale();
        }
    }
}
