using UnityEngine;
using UnityEngine.UI;
using ServerStatic;

/// <summary>
/// One offer card of the package shop: the payment's icon and price; a tap opens PopupPackage for
/// that payment.
/// </summary>
public class PackageButton : UIBehaviour
{
	public Button btnShow;
	public Image imgIcon;
	public Text txtPrice;

	public void Init(PopupShopPackage popup, Payment payment)
	{
		// A missing icon, or one the asset manager does not have, shows the default package image.
		Sprite pngSprite = payment.icon_image.IsNullOrEmpty() ? null : AssetManager.it.GetSprite(AssetManager.TYPE.ITEM_SHOP, payment.icon_image, true);
		if (pngSprite == null || pngSprite.name.Equals("none"))
			pngSprite = AssetManager.it.GetSprite(AssetManager.TYPE.DEFAULT, "package_item", true);
		imgIcon.sprite = pngSprite;
		txtPrice.text = ShopItemInfo.GetDisplayPrice(payment);

		btnShow.onClick.AddListener(() => {
			PopupManager.it.Show(typeof(PopupPackage), null, SYTARACommon.Hash("itemPayment", payment), PopupType.BasicPopup);
		});
	}
}
