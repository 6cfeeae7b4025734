/*
 * Pauses a running stage. On open it pauses the BGM and the GameController passed in, and once
 * fully open it freezes Time.timeScale at 0. Continue and the exit button resume both and close.
 * Quit and retry first raise a PopupPauseAlert: its ok callback either gives up the stage and
 * loads the loading scene, or restarts through PopupGameStart. timeScale goes back to 1 before
 * each of these actions, and cancelling an alert sets it to 0 again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Growthy;

[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupPause")]
public class PopupPause : BasePopup
{
	[SerializeField]
	private Button btnExit;
	[SerializeField]
	private Button btnContinue;
    [SerializeField]
    private Button btnRetry;
    [SerializeField]
    private Button btnQuit;

	[SerializeField]
	private Text txtTitle;
	[SerializeField]
	private Text txtContinue;
	[SerializeField]
	private Text txtRetry;
    [SerializeField]
    private Text txtQuit;

	private GameController controller;

    /// <summary>
    /// True while a quit or retry alert is open, so the back key closes that alert instead of
    /// resuming the game.
    /// </summary>
    private bool showedAlertPopup = false;


    void Update()
    {
        // Android 뒤로가기버튼 처리
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // skip back key
            if (PopupManager.it.isSkipBackKey || PopupManager.it.IsLoading())
                return;

            // 하나의 popup 만이 back key 처리해야함
            if (PopupManager.it.frontPopUp != this) return;


            // Time is unfrozen before either branch.
            Time.timeScale = 1;

            if (showedAlertPopup)
                PopupManager.it.RemoveFront();
            else
            {
                OnContinue();
                // Turning Update off stops a held or repeated back press from resuming twice.
                enabled = false;
            }
        }
    }

	protected override void Initialize () {
        btnQuit.onClick.AddListener(OnExit);
		btnExit.onClick.AddListener(OnContinue);
		btnContinue.onClick.AddListener(OnContinue);
        btnRetry.onClick.AddListener(OnRetry);
        Localize();
	}

    void Localize()
    {
        this.txtTitle.text = ELocale.TTL_GAME_PAUSE.Locale();
        this.txtContinue.text = ELocale.BTN_CONTINUE.Locale();
        this.txtRetry.text = ELocale.BTN_RETRY.Locale();
        this.txtQuit.text = ELocale.BTN_QUIT.Locale();
    }

    override protected void PrevOpen()
    {
        base.PrevOpen();

        SoundManager.it.PauseBGM();

        if (_param.ContainsKey("controller") == true)
        {
            controller = (GameController)_param["controller"];
            controller.PauseGame();
        }
    }

   
    protected override void PostOpen()
    {
        base.PostOpen();

        // The freeze is applied only after the popup has finished opening.
        Time.timeScale = 0;
    }

    void OnExit()
    {
        Time.timeScale = 1;
        // timeScale is 1 while the alert opens. PopupPauseAlert freezes time itself in PostOpen,
        // and cancel here sets it back to 0.
        showedAlertPopup = true;
        Hashtable hash = SYTARACommon.Hash(
            "title", ELocale.TTL_NOTICE.Locale(),
            "msg", ELocale.DESC_QUIT_GAME.Locale(),
            "okLabel", ELocale.BTN_OK.Locale(),
            "okCallback", (Callback)((Hashtable) => {
                showedAlertPopup = false;
                OnExitGame(null);
            }),
            "cancelLabel", ELocale.BTN_CANCEL.Locale(),
            "cancelCallback", (Callback)((Hashtable) => {
                showedAlertPopup = false;
                Time.timeScale = 0;
            })
        );

        PopupManager.it.Show(typeof(PopupPauseAlert), null, hash, PopupType.SystemPopup);
    }

    void OnExitGame(Hashtable hash)
    {
        // 로그회수
        Time.timeScale = 1;
        // The stage is logged as given up before passive items and stage state are reset.
        controller.SendPlayEndLog(PlayendLog.EPWin.GIVEUP, controller.emojiLogSend);

        // 패시브 아이템 전체 초기화
        GameState.ResetPassiveItem();

        GameUserData data = GameUserData.it;

        GameState.stageGiveUp = true;
        // Both branches return to the selected stage; only the map scene name differs.
        if (GameState.isEventStage)
        {
            GameState.nextStage = GameState.selectStage;
            GameState.nextSceneName = "EventTreeMap";
        }
        else
        {
            GameState.nextStage = GameState.selectStage;
            GameState.nextSceneName = "TreeMap";
        }

        PopupManager.it.RemoveAll();
        Application.LoadLevel("GameLoading");

    }

    void OnContinue()
    {
        Time.timeScale = 1;

        SoundManager.it.ResumeBGM();

        controller.ResumeGame();
        Exit();
    }

    override protected void PostClose()
    {
        // Runs once this popup has closed, marking the controller as playing again.
        controller.play = true;
    }

    void OnRetry()
    {
        Time.timeScale = 1;
        showedAlertPopup = true;
        Hashtable hash = SYTARACommon.Hash(
            "title", ELocale.TTL_NOTICE.Locale(),
            "msg", ELocale.DESC_RESTART_GAME.Locale(),
            "okLabel", ELocale.BTN_OK.Locale(),
            "okCallback", (Callback)((Hashtable) => {
                showedAlertPopup = false;
                OnRestartGame();
            }),
            "cancelLabel", ELocale.BTN_CANCEL.Locale(),
            "cancelCallback", (Callback)((Hashtable) => {
                showedAlertPopup = false;
                Time.timeScale = 0;
            })
        );

        PopupManager.it.Show(typeof(PopupPauseAlert), null, hash, PopupType.SystemPopup);
    }

    /// <summary>
    /// Restarts by opening PopupGameStart for the same stage with the back key disabled, after
    /// hiding the game UI and counting a retry. This popup is not exited here.
    /// </summary>
    void OnRestartGame()
    {
        Time.timeScale = 1;

        // 패시브 아이템 전체 초기화
        GameState.ResetPassiveItem();

        // set retry
        GameState.retryPlayGame = true;

        controller.HideUI();
        controller.AddRetryCount(GameState.selectStage);

        GameStageData newStageData = DataManager.it.GetCurrentModeStage(GameState.selectStage);

        Hashtable data = SYTARACommon.Hash(
            "numStage", GameState.selectStage,
            "stageData", newStageData,
            "enableBackKey", false);

        PopupManager.it.Show(typeof(PopupGameStart), null, data, PopupType.BasicPopup);
    }
}
