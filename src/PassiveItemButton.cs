/*
 * Drives one toggle button for a passive item chosen before a game. Init reads the user's owned
 * total for the button's item type and picks a state from it: Free if any are owned,
 * CanNotPurchase for an unowned gold rush, otherwise Paid with the package's coin price.
 * SetItemState then shows the free or coin icon, the count or a max badge, and the sale particle.
 * Clicks go to the PopupGameStart popup, except a gold rush that is not Free, which switches
 * itself off and shows a warning instead. Init must run before any click or display call, because
 * those read itemPackage and the bound toggle.
 */
using AldeLia;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

//-----------------------------------------------------
public class PassiveItemButton : SYTARABehaviour
{
    [SerializeField] private Text txtCount;
    [SerializeField] private Image imgMax;
    [SerializeField] private GameObject imgFree;
    [SerializeField] private GameObject imgCoin;
    [SerializeField] private CommonToggle btnToggle;
    [SerializeField] private ParticleController pcSale;
    [SerializeField] private PopupGameStart popup;
    /// <summary>
    /// Init switches on this to choose which owned total to read, and OnClickItem treats GOLDRUSH
    /// separately.
    /// </summary>
    [SerializeField] public PassiveItemType type;
    [SerializeField] private GameObject imgOff;
    public PassiveItemState state;

    /// <summary>
    /// Means different things by state: the owned total when Free, the package coin price when
    /// Paid, and 0 when CanNotPurchase.
    /// </summary>
    public long itemCount { get; private set; }
    public ShopItemInfo.ItemSubType itemSubType { get; private set; }
    public ServerStatic.ItemPackage itemPackage { get; private set; }

    /// <summary>
    /// Follows the same display rule as SetItemState, but it does not change itemCount.
    /// </summary>
    public void UpdateItemCount(long count)
    {
        if (state == PassiveItemState.Paid)
        {
            txtCount.enabled = true;
            imgMax.enabled = false;
            txtCount.text = count.ToString();
        }
        else
        {
            int clampedCount = Mathf.Clamp((int)count, 0, EmojiManager.MAX_DISPLAY_HAVE_COUNT);
            // In any state other than Paid, a count above the cap swaps the number for the max
            // image. A count equal to the cap still prints the number, and one more than the cap
            // shows the badge. Paid prices always print in full.
            if (count > EmojiManager.MAX_DISPLAY_HAVE_COUNT)
            {
                txtCount.enabled = false;
                imgMax.enabled = true;
            }
            else
            {
                txtCount.enabled = true;
                imgMax.enabled = false;
                txtCount.text = count.ToString();
            }
        }
    }

    public void ReorderParticle()
    {
        // Draws the sale particle one sorting order above the popup. For example, a popup at order
        // 10 puts the particle at 11. Call this again whenever the popup's order changes, or the
        // particle may render behind it.
        pcSale.sortingLayerOrder = popup.sortingOrder + 1;
        pcSale.Reorder();
    }

    public void Init(ServerStatic.ItemPackage package, ShopItemInfo.ItemSubType subType)
    {
        this.itemSubType = subType;
        this.itemPackage = package;
        // Binds the click handler and clears the overlay and the max badge before the state is
        // chosen.
        btnToggle.Init(OnClickItem);
        imgOff.gameObject.SetActive(false);
        imgMax.enabled = false;

        long passiveItemCount = 0;
        // Types outside these four cases keep a total of 0, so they fall through to Paid below.
        switch (type)
        {
            case PassiveItemType.GOLDRUSH: passiveItemCount = UserItem.it.GetGoldRush(UserItem.CAT.TOTAL); break;
            case PassiveItemType.SCOREHUNTER: passiveItemCount = UserItem.it.GetScoreHunter(UserItem.CAT.TOTAL); break;
			case PassiveItemType.EASYMODE: passiveItemCount = UserItem.it.GetEasyMode(UserItem.CAT.TOTAL); break;
            case PassiveItemType.ADDTURN: passiveItemCount = UserItem.it.GetPlusMoves(UserItem.CAT.TOTAL); break;
        }

        //　무료 아이템 확인 개수가 1개이상 이면 무료 아이템 처리
        if (passiveItemCount > 0)
        {
            state = PassiveItemState.Free;
        }
        else
        {
            //　골드러시 무료가 아닌경우 버튼 비활성화 처리
            //　다른아이템은 무료는 없음.
            if (type == PassiveItemType.GOLDRUSH)
            {
                state = PassiveItemState.CanNotPurchase;
                passiveItemCount = 0;
            }
            else
            {
                state = PassiveItemState.Paid;
                // In the Paid state the displayed number is the coin price rather than an owned
                // count.
                passiveItemCount = itemPackage.coin;
            }
        }

        SetItemState(state, passiveItemCount);
    }

    private void SetItemState(PassiveItemState state, long count)
    {
        switch (state)
        {
            case PassiveItemState.Free:
            case PassiveItemState.CanNotPurchase:
                imgFree.gameObject.SetActive(true);
                imgCoin.gameObject.SetActive(false);
                break;

            case PassiveItemState.Paid:
            default:
                imgFree.gameObject.SetActive(false);
                imgCoin.gameObject.SetActive(true);
                break;
        }

        this.itemCount = count;
        if (state == PassiveItemState.Paid)
        {
            txtCount.enabled = true;
            imgMax.enabled = false;
            txtCount.text = count.ToString();
        }
        else
        {
            int clampedCount = Mathf.Clamp((int)count, 0, EmojiManager.MAX_DISPLAY_HAVE_COUNT);
            if (count > EmojiManager.MAX_DISPLAY_HAVE_COUNT)
            {
                txtCount.enabled = false;
                imgMax.enabled = true;
            }
            else
            {
                txtCount.enabled = true;
                imgMax.enabled = false;
                txtCount.text = count.ToString();
            }
        }

        // The sale particle shows whenever the package is flagged as on sale, whatever the state.
        pcSale.gameObject.SetActive(this.itemPackage.sale);
    }

    private void OnClickItem(bool value)
    {
        if (popup == null)
        {
            return;
        }

        // Free is the only state in which a gold rush can be selected. In any other state the
        // toggle is forced off, so the popup is never told about it.
        if (this.type == PassiveItemType.GOLDRUSH && this.state != PassiveItemState.Free)
        {
            Off();
            PopupManager.it.Alert(ELocale.DESC_GOLDRUSH_WARNING.ToString().Locale(), PopupType.SystemPopup);
        }
        else
        {
            popup.OnSelectPassiveItem(this, value);
        }
    }

    public void On()
    {
        btnToggle.On(false);
    }

    public void Off()
    {
        btnToggle.Off(false);

        // Redraws the owned count after turning off, but only in the Free state.
        if (state == PassiveItemState.Free)
        {
            UpdateItemCount(itemCount);
        }
    }

    public void Disable()
    {
        // Only toggles the overlay image, and click handling is unchanged.
        imgOff.gameObject.SetActive(true);
    }

    public void Enable()
    {
        imgOff.gameObject.SetActive(false);
    }

    public bool IsOn()
    {
        return btnToggle.isOn;
    }
}
