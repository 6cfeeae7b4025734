/*
 * Fills one table row of purchase info: the localized pay and free titles, the item's label and
 * counts, its item sprite, and a divider line.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PurchaseInfoCell : SYTARATableViewCell 
{
    public Image imgItem;
    public Image imgLine;
    public Text txtItemLabel;
    public Text txtPayTitle;
    public Text txtPayCount;
    public Text txtFreeTitle;
    public Text txtFreeCount;

    public void Refresh(PurchaseInfoData inData, bool isHideLine)
    {
        txtFreeTitle.text = ELocale.NAME_FREE.ToString().Locale();
        txtPayTitle.text = ELocale.NAME_PAY.ToString().Locale();
        txtItemLabel.text = inData.label;
        txtPayCount.text = inData.payCount;
        txtFreeCount.text = inData.freeCount;
        Sprite sprt = AssetManager.it.GetSprite(AssetManager.TYPE.ITEM, inData.item_ids);
        // A sprite named none means there is no image for this item, so the image component is
        // turned off instead of showing it.
        if (sprt.name == "none")
        {
            imgItem.enabled = false;
        }
        else
        {
            imgItem.enabled = true;
            imgItem.sprite = sprt;
        }
        imgLine.enabled = !isHideLine;
    }
}
