/*
 * Popup listing starter clear rewards. Initialize wires the OK button to close the popup and
 * localizes the fixed texts. Each open fills rewardTexts from the static starter_clear_reward
 * table in key order, writing each reward's localized name and its count, and stops once the text
 * slots run out.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AldeLia;

[Popup(prefab_path = "Common_Asset/Prefab/Popup/PopupStarterEvent")]
public class PopupStarterEvent : BasePopup
{
    [SerializeField]
    private Button btnOk;

    [SerializeField]
    private Text eventText;

    [SerializeField]
    private Text cfText;

    [SerializeField]
    private Text btnText;

    [SerializeField]
    private Text[] rewardTexts;

    protected override void Initialize()
    {
        btnOk.onClick.AddListener(OnQuit);

        Localize();
    }

    private void Localize()
    {
        eventText.text = ELocale.DESC_STAGE_REWARD_INFO.ToString().Locale();
        cfText.text = ELocale.DESC_ATTEND_WARNING.ToString().Locale();
        btnText.text = ELocale.BTN_OK.ToString().Locale();
    }

    protected override void PrevOpen()
    {
        base.PrevOpen();

        CreateList();
    }

    private void CreateList()
    {
        // The order follows the table's key enumeration.
        List<int> idList = new List<int>(Statics.Instance.starter_clear_reward.Keys);

        int index = 0;
        for (int i = 0; i < idList.Count; i++)
        {
            ServerStatic.StarterClearReward data = Statics.Instance.starter_clear_reward[idList[i]];
            if (data != null)
            {
                // item_id must split into three parts, and only the third, the count, is shown.
                // "2:100:5" gives rewardCount 5, so the text reads "<name> 5".
                string[] id = data.item_id.Split(':');
                if (id.Length == 3)
                {
                    int smallCategoryId = id[0].IntValue();
                    int rewardItemId = id[1].IntValue();
                    int rewardCount = id[2].IntValue();

                    if(index >= rewardTexts.Length)
                        break;

                    rewardTexts[index].text = string.Format("{0} {1}", data.name.Locale(), rewardCount);
                }

                // The index advances for every non-null entry, even a malformed one, so a
                // malformed entry leaves its slot's text unchanged.
                index++;
            }
        }
    }

    public void OnQuit()
    {
        Exit(true);
    }
}
