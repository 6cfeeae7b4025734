/*
 * Handles the blocking hurdle on the stage map, of type Episode, Chapter or Update. PrevOpen reads
 * the parameters, writes the star total of the last fifteen stages onto the star button, and shows
 * the panel and buttons for the hurdle type. For an Update hurdle, it rewires the star button to
 * open the market page when the client version is behind. It then leaves the timeline post button
 * on only when the final stage is cleared and not yet posted, and calls Localize last because the
 * texts depend on the type and update flag set above.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using AldeLia;

[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupEpisodeUnlock")]
public class PopupEpisodeUnlock : BasePopup
{
    private Transform[] _transforms;

    [SerializeField]
    private GameObject episode;
    [SerializeField]
    private GameObject chapter;
    [SerializeField]
    private GameObject update;

    [SerializeField]
    private Text txtEpisode;
    [SerializeField]
    private Text txtChapter;
    [SerializeField]
    private Text txtUpdate;

    [SerializeField]
    private Text txtTitle;
    [SerializeField]
    private Text txtBuy;
    [SerializeField]
    private Text txtPeri;
    [SerializeField]
    private Text txtChallenge;
    [SerializeField]
    private Text txtTimeLine;
    
    [SerializeField]
    private Text txtWatchAd;

    [SerializeField]
    private Button btnStar;
    [SerializeField]
    private Button btnPeri;
    [SerializeField]
    private Button btnMovie;

    [SerializeField]
    private Button btnQuit;
    [SerializeField]
    private Button btnTimeLine;
    public Image imgTimelineDisabled;
    public Text txtTimelineDisabled;

    private GameObject periObject;
    private TreeMapManager manager;
    private PinkyManager pinkyManager;

    private HurdleItem.HurdleType hurdleType;
    private int targetStage;
    private int hurdleNum;

    private int totalStarCount;
    private static readonly int HURDLE_STAR_COUNT = 20; //허들너머로 해금될 스테이지의 해금조건 별 갯수
    private static readonly int HURDLE_PERI = 10; // 허들너머로 해금될 스테이지의 해금조건 페리 갯수
    private int cost;

    private string totalStarText = string.Empty;
    private bool movie;
    private bool needUpdate;
    /// <summary>
    /// Read from the market_url_aos system value for Update hurdles; OnUpdate opens it only when it
    /// is non-empty.
    /// </summary>
    private string marketUrl;

    protected override void Initialize()
    {
        this.btnStar.onClick.AddListener(this.OnStar);
        this.btnTimeLine.onClick.AddListener(ConfirmPostTimeline);
        this.btnQuit.onClick.AddListener(this.OnQuit);

        imgTimelineDisabled.gameObject.SetActive(false);
        txtTimelineDisabled.gameObject.SetActive(false);
    }
    
    private void Localize()
    {
        switch (this.hurdleType)
        {
            case HurdleItem.HurdleType.Episode:

            this.txtTitle.text = ((ELocale.NAME_EPISODE_HURDLE).ToString()).Locale();
            this.txtBuy.text = (ELocale.BTN_BUY_BOAT).ToString().Locale();

                break;
            case HurdleItem.HurdleType.Chapter:

            this.txtTitle.text = ((ELocale.NAME_CHAPTER_HURDLE).ToString()).Locale();
            this.txtBuy.text = (ELocale.BTN_BUY_KEY).ToString().Locale();

                break;
            case HurdleItem.HurdleType.Update:

            this.txtTitle.text = ((ELocale.NAME_HURDLE_COMMING).ToString()).Locale();

                break;
            default:
                break;
        }

        this.txtBuy.text = (ELocale.BTN_BUY_KEY).ToString().Locale();

        cost = HURDLE_PERI;
        // The price shown is the cash value from the episode table entry for the chapter that
        // holds the player's last stage.
        GameUserData data = GameUserData.it;
        int stage = data.lastStage;
        int chapter = data.GetCurrentChapter(stage);
        cost = Statics.Instance.episode[chapter].cash;
        this.txtPeri.text = cost.ToString();
        this.txtChallenge.text = (ELocale.BTN_CHALLENGE).ToString().Locale();
        string s = (ELocale.BTN_TIMELINE).ToString().Locale();
        this.txtTimeLine.text = this.txtTimelineDisabled.text = s;
        this.txtWatchAd.text = (ELocale.BTN_WATCH_AD).ToString().Locale();
        this.txtEpisode.text = ((ELocale.DESC_EPISODE_HURDLE).ToString()).Locale();
        this.txtChapter.text = ((ELocale.DESC_CHAPTER_HURDLE).ToString()).Locale();
        this.txtUpdate.text = ((ELocale.DESC_HURDLE_COMMING).ToString()).Locale();

        // PrevOpen sets needUpdate before this runs, so the update message and button label
        // replace the defaults set just above.
        if(needUpdate)
        {
            this.txtUpdate.text = ((ELocale.ERR_UPDATE).ToString()).Locale();
            this.txtChallenge.text = ((ELocale.NAME_UPDATE).ToString()).Locale();
        }
    }

    /// <summary>
    /// Bound to the star button in place of OnStar only when an update is needed.
    /// </summary>
    private void OnUpdate()
    {
        if (marketUrl != null && marketUrl != string.Empty)
        {
            Application.OpenURL(marketUrl);
        }
    }

    /// <summary>
    /// Finds the first stage, counting from 1, that has saved data and fewer than three stars, and
    /// opens the game start popup for it with the back key off. Stages without saved data are
    /// skipped; if every stage has three stars, nothing happens.
    /// </summary>
    private void OnStar()
    {
        GameUserData data = GameUserData.it;
        int maxStage = DataManager.it.NumOfStage();
        int stageNum = 0;

        for (int i = 0; i < maxStage; i++)
        {
            UserStage stage = data.GetUserStageDataAt((i + 1));

            if(stage != null)
            {
                if (stage.numStar < 3)
                {
                    stageNum = stage.numStage;
                    break;
                }
            }
        }

        if (stageNum > 0)
        {
            SYTARADebug.Log("stageNum ======= " + stageNum);

            GameState.selectStage = stageNum;
            GameStageData stageData = DataManager.it.GetCurrentModeStage(GameState.selectStage);

            Hashtable hash = SYTARACommon.Hash("numStage", stageNum, "stageData", stageData, "enableBackKey", false);

            PopupManager.it.Show(typeof(PopupGameStart), null, hash);
            GameState.mode = GameModeType.SCENARIO;
            this.Exit(true);
        }
    }

    /// <summary>
    /// Sums the stars of the fifteen stages up to and including GameState.selectStage; with
    /// selectStage 30, the loop reads stages 16 to 30. Stages with no saved data add nothing, and
    /// the total is shown against HURDLE_STAR_COUNT.
    /// </summary>
    private int CheckTotalStar()
    {
        GameUserData data = GameUserData.it;
        int starCount = 0;

        for(int i = GameState.selectStage - 15; i < GameState.selectStage; i++)
        {
            UserStage stage = data.GetUserStageDataAt((i + 1));

            if (stage != null)
            {
                starCount += stage.numStar;
            }
        }

        return starCount;
    }

    protected override void PrevOpen()
    {
        base.PrevOpen();

        // manager, hurdleNum, targetStage and type are read with direct casts, so each key must be
        // present with the right type or opening throws.
        manager = (TreeMapManager)this._param["manager"];
        hurdleNum = 0;
        hurdleNum = (int) this._param["hurdleNum"];
        targetStage = (int)this._param["targetStage"];
        SYTARADebug.Log("허들 타겟 스테이지 = " + targetStage);

        // Needs a scene object named pinkyManager that carries a PinkyManager component.
        pinkyManager = GameObject.Find("pinkyManager").GetComponent<PinkyManager>();

        totalStarCount = CheckTotalStar();
        totalStarText = string.Format("{0}/{1}", totalStarCount, HURDLE_STAR_COUNT);

        // GetComponentsInChildren includes the button itself. The first Transform whose name
        // contains Text receives the count, for example 12/20.
        Transform[] transforms = this.btnStar.gameObject.GetComponentsInChildren<Transform>();

        foreach (Transform item in transforms)
        {
            if (item.name.Contains("Text"))
            {
                item.GetComponent<Text>().text = totalStarText;
                break;
            }
        }

        // Everything starts hidden so that only the current type's panel and buttons are shown
        // below.
        this.episode.SetActive(false);
        this.chapter.SetActive(false);
        this.update.SetActive(false);

        this.btnPeri.gameObject.SetActive(false);
        this.btnMovie.gameObject.SetActive(false);
        this.btnStar.gameObject.SetActive(false);

        // The type parameter is unboxed as int, then cast to the enum.
        this.hurdleType = (HurdleItem.HurdleType)(int) this._param["type"];

        switch (this.hurdleType)
        {
            case HurdleItem.HurdleType.Episode:

                this.episode.SetActive(true);
                this.btnPeri.gameObject.SetActive(true);
                this.btnMovie.gameObject.SetActive(true);

                break;
            case HurdleItem.HurdleType.Chapter:

            this.chapter.SetActive(true);
                this.btnPeri.gameObject.SetActive(true);
                this.btnMovie.gameObject.SetActive(true);

                break;
            case HurdleItem.HurdleType.Update:

                this.update.SetActive(true);

                string version = string.Empty;
                string bin = Config.CLIENT_VERSION.ToString();

                // Scans the system table for the Android market link and market version; other
                // keys are ignored.
                foreach (string system in Statics.Instance.systems.Keys)
                {
                    switch (system)
                    {
                        case "market_url_aos":
                            this.marketUrl = Statics.Instance.systems[system].value.ToString();
                            break;
                        case "aos_market_version":
                            version = Statics.Instance.systems[system].value.ToString();
                            break;
                        default:
                            break;
                    }
                }

                // When SYTARACommon.CompareVersionLessThan(bin, version) returns true, the star
                // button stops starting stages and opens the market instead, and Localize relabels
                // it. If either string is empty, the check is skipped.
                if (version != string.Empty && bin != string.Empty && SYTARACommon.CompareVersionLessThan(bin, version))
                {
                    this.btnStar.onClick.RemoveListener(this.OnStar);
                    this.btnStar.onClick.AddListener(this.OnUpdate);
                    this.needUpdate = true;
                }

                this.btnStar.gameObject.SetActive(true);

                break;
        }

        bool enableDeactivateTimePass = false;

        GameUserData gameUserData = GameUserData.it;
        int maxStage = DataManager.it.NumOfStage();
        int lastStage = gameUserData.lastStage;

        // Timeline posting is allowed only once the last stage reached is at or past the stage
        // count and has at least one star; otherwise the button is disabled.
        if(lastStage >= maxStage)
        {
            UserStage stage = gameUserData.GetUserStageDataAt(lastStage);
            int numStar = 0;

            if (stage != null)
            {
                numStar = stage.numStar;
                if(numStar > 0)
                {
                    enableDeactivateTimePass = true;
                }
            }
        }

        if (!enableDeactivateTimePass)
        {
            DeactivateTimeLineButton();
        }

        if (enableDeactivateTimePass)
        {
            int timeLinePost = 0;
            timeLinePost = PlayerPrefs.GetInt("TimeLinePost", 0);

            // TimeLinePost holds the lastStage saved after the previous successful post. With
            // lastStage 300, a saved 300 keeps the button disabled, while a saved 250 leaves it
            // on.
            if (timeLinePost >= lastStage)
            {
                DeactivateTimeLineButton();
            }
        }

        this.Localize();
    }

    private void ConfirmPostTimeline()
    {
        // Guests get a login prompt instead, and confirming it creates a new GameObject with a
        // MigrationHandler and starts its login.
        if (Sns.Instance.isGuest)
        {
            string msg = string.Format("{0}\n{1}", ((ELocale.DESC_LINE_LOGIN_NEEDED).ToString()).Locale(), ((ELocale.MSG_CONFIRM_LINE_LOGIN).ToString()).Locale());

            PopupManager.it.Confirm(msg, (hash) =>
            {
                GameObject obj = new GameObject();
                MigrationHandler handler = obj.AddComponent<MigrationHandler>();
                handler.Login();
            });
        }
        else
        {
            PopupManager.it.Confirm(((ELocale.DESC_CONFIRM_POST_TIMELINE).ToString()).Locale(), (hash) => {
                this.OnPostTimeline();
            });
        }
    }

    private void DeactivateTimeLineButton()
    {
        // Hides the button graphic, blocks clicks, and shows the separate disabled image and
        // label, which Localize gives the same text.
        btnTimeLine.gameObject.GetComponent<Image>().enabled = false;
        btnTimeLine.interactable = false;

        imgTimelineDisabled.gameObject.SetActive(true);
        txtTimelineDisabled.gameObject.SetActive(true);
    }

    private void OnPostTimeline()
    {
        // The loading overlay stays up until PostAction calls back, and it is hidden whether or
        // not the post succeeded.
        PopupManager.it.SetLoadingVisible(true);

        Sns.Instance.PostAction(isSuccess => {

            PopupManager.it.SetLoadingVisible(false);

            if (isSuccess)
            {
                GameUserData gameUserData = GameUserData.it;

                int lastStage = (int) gameUserData.lastStage;
                // Storing the stage that was posted keeps the button disabled on later openings
                // until lastStage grows past it.
                PlayerPrefs.SetInt("TimeLinePost", lastStage);

                this.DeactivateTimeLineButton();

                // After a successful post, the player is asked whether to open the timeline, and a
                // social log with the stage-top posting reason is sent.
                PopupManager.it.Confirm(((ELocale.DESC_TIMELINE).ToString()).Locale(), this.OnGotoTimeline);

                var log = new Growthy.SocialLog();
                log.L_TAG = Growthy.SocialLog.TAG.SOCIAL;
                log.L_RSN = Growthy.SocialLog.ERsn.POSTING_TOP_STAGE;
                LogManager.SendSocialLog(log);
            }

        }, SnsDataLine.PostType.StageAllClear, ((ELocale.DESC_TIMELINE_STAGEALLCLEAR).ToString()).Locale());
    }

    private void OnGotoTimeline(Hashtable data = null)
    {
        AppManager.it.GoToLineApp();
    }
    private void OnQuit()
    {
        this.Exit(true);
    }
}
