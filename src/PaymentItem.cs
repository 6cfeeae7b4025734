using ServerStatic;

/// <summary>
/// The main item of the package popup: the first entry of the package, shown like its bonus rows.
/// PopupPackage passes no payment; the package alone decides what is shown.
/// </summary>
public class PaymentItem : PackageItem
{
	public void init(Payment payment, ItemPackage package)
	{
		init(package.GetPurchasingItemInPackage()[0]);
	}
}
