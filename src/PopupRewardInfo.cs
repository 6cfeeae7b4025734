/*
 * Popup listing a stage's first-clear and clear rewards. PrevOpen uses GameState.isEventStage to
 * pick either regular or event stage data from the open parameters. It writes fixed heart and
 * material counts and fills the coin line from a "min:max" coin range. A missing parameter, null
 * data or an unusable coin range stops it early, leaving the remaining texts as they were.
 */
using UnityEngine;
using UnityEngine.UI;

[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupRewardInfo")]
public class PopupRewardInfo : BasePopup
{
    #region Member Variables

    [SerializeField] private Text txtTitle;
    [SerializeField] private Text txtScript;
    [SerializeField] private Text txtFirstClear;
    [SerializeField] private Text txtReward;

    [SerializeField] private Text txtRewardHeart;
    [SerializeField] private Text txtRewardCoin;
    [SerializeField] private Text txtRewardMaterial;

    [SerializeField] private GameObject coin;
    [SerializeField] private GameObject material;

    [SerializeField] private Button btnClose;

    /// <summary>
    /// Only one of the two is filled on each open, chosen by the event-stage flag.
    /// </summary>
    private ServerStatic.StageData stageData = null;
    private ServerStatic.EventStageData eventStageData = null;

    #endregion


    #region Core Methods

    protected override void Initialize()
    {
        this.Localize();

        this.btnClose.onClick.AddListener(this.OnExit);
    }

    void OnExit()
    {
        this.Exit(true);
    }

    void Localize()
    {
        this.txtTitle.text = ELocale.TTL_REWARD.ToString().Locale();
        this.txtScript.text = ELocale.DESC_STAGE_REWARD_INFO.ToString().Locale();
        this.txtFirstClear.text = ELocale.DESC_FIRST_CLEAR_REWARD.ToString().Locale();
        this.txtReward.text = ELocale.DESC_CLEAR_REWARD.ToString().Locale();
    }

    protected override void PrevOpen()
    {
        if(!GameState.isEventStage)
        {
            if(this._param == null || !this._param.ContainsKey("data"))
            {
                return;
            }
            else
            {
                this.stageData = (ServerStatic.StageData) this._param["data"];

                if (this.stageData == null)
                    return;

                // Heart and material are always shown with a count of 1, built from
                // MSG_ITEM_COUNT1 and the localized item name.
                this.txtRewardHeart.text = ELocale.MSG_ITEM_COUNT1.ToString().Locale(ELocale.NAME_HEART.ToString().Locale(), 1);
                this.txtRewardMaterial.text = ELocale.MSG_ITEM_COUNT1.ToString().Locale(ELocale.NAME_MATERIAL.ToString().Locale(), 1);

                // The coin value may arrive as the literal text "null"; both that and an empty
                // value skip the coin line.
                if (this.stageData.get_coin == "null" || this.stageData.get_coin.IsNullOrEmpty())
                    return;

                // Expects "min:max"; for example, "10:20" passes 10 and 20 to MSG_ITEM_COUNT2.
                // Parts past the second are ignored.
                var coinRange = this.stageData.get_coin.Split(':');

                if (coinRange.Length < 2)
                    return;

                this.txtRewardCoin.text = string.Format("{0} {1}", ELocale.NAME_COIN.ToString().Locale(), ELocale.MSG_ITEM_COUNT2.ToString().Locale(coinRange[0], coinRange[1]));
            }
        }
        else
        {
            if(this._param == null || !this._param.ContainsKey("eventData"))
            {
                return;
            }
            else
            {
                this.eventStageData = (ServerStatic.EventStageData) this._param["eventData"];

                if (this.eventStageData == null)
                    return;

                this.txtRewardHeart.text = ELocale.MSG_ITEM_COUNT1.ToString().Locale(ELocale.NAME_HEART.ToString().Locale(), 1);
                this.txtRewardMaterial.text = ELocale.MSG_ITEM_COUNT1.ToString().Locale(ELocale.NAME_MATERIAL.ToString().Locale(), 1);


                if (this.eventStageData.get_coin == "null" || this.eventStageData.get_coin.IsNullOrEmpty())
                    return;

                var coinRange = this.eventStageData.get_coin.Split(':');

                if (coinRange.Length < 2)
                    return;


                // Event stages show only the coin reward, centered at x 0 with its y kept, and
                // hide the material line; the regular path leaves coin and material as laid out.
                this.coin.SetActive(true);
                this.coin.transform.localPosition = new Vector3(0, this.coin.transform.localPosition.y);

                this.material.SetActive(false);

                this.txtRewardCoin.text = string.Format("{0} {1}", ELocale.NAME_COIN.ToString().Locale(), ELocale.MSG_ITEM_COUNT2.ToString().Locale(coinRange[0], coinRange[1]));
            }
        }
    }

    #endregion
}
