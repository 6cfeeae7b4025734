/*
 * Shows a localized offer for a free hammer while a game is paused, working on the GameController
 * passed in the "controller" open parameter. Accepting stores the server time as a Unix timestamp
 * in PlayerPrefs, adds a "useItem" flag to the parameters, and resumes play with the bonus hammer
 * selected. Leaving instead marks the game result as failed and resumes play.
 */
using UnityEngine;
using UnityEngine.UI;

[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupBonusHammer")]
public class PopupBonusHammer : BasePopup
{
	[SerializeField] private Button	    btnFree;            // 무료 망치받기.
    [SerializeField] private Button     btnExit;            // 나가기.

    [SerializeField] private Text       txtTitle;
    [SerializeField] private Text       txtDesc;
    [SerializeField] private Text       txtBtnFree;

    private GameController controller;

	protected override void Initialize()
	{
        Localize();

        btnExit.onClick.AddListener(() => OnQuit());                    // 나가기.
        btnFree.onClick.AddListener(() => OnUseFreeHammer());           // 무료 망치받기.
	}

    private void Localize()
    {
        txtTitle.text = ELocale.TTL_USE_PANG_HAMMER.ToString().Locale();
        txtDesc.text = ELocale.DESC_USE_PANG_HAMMER.ToString().Locale();
        txtBtnFree.text = ELocale.BTN_USE_FREE_HAMMER.ToString().Locale();
    }

    protected override void PrevOpen()
    {
        base.PrevOpen ();

        // Both button handlers skip their controller calls when this value is null, so the popup
        // can still close without a controller.
        controller = (GameController)_param["controller"];
    }

    private void OnUseFreeHammer()
    {
        PlayerPrefs.SetString ("UseBonusHammerTime", TimeManager.GetUnixTimeStamp (ServerModel.Instance.serverTime).ToString ());
        _param.Add("useItem", true);

        SoundManager.it.ResumeBGM();

        if (controller != null)
        {
            controller.ResumeGame();
            controller.OnSelectBonusPangHammer ();
        }

        this.Exit (true);
    }

    private void OnQuit(bool isStage = false)
    {
        GameState.result = ResultType.FAIL;

        if (controller != null) controller.ResumeGame ();

        this.Exit(true);
    }
}
