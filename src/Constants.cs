/// <summary>
/// Language codes and reward type numbers under the names PopupPackage uses; the values are the
/// ones PopupLanguage and RewardData.ERewardType declare.
/// </summary>
public static class Constants
{
	public const string JA = PopupLanguage.JAPANESE;
	public const string Zh_Hant = PopupLanguage.CHINESE_T;
	public const string TH = PopupLanguage.THAI;

	public const int RWD_TYPE_CASH = (int)RewardData.ERewardType.CASH;
	public const int RWD_TYPE_COIN = (int)RewardData.ERewardType.COIN;
	public const int RWD_TYPE_ITEM = (int)RewardData.ERewardType.ITEM;
	public const int RWD_TYPE_HEART = (int)RewardData.ERewardType.HEART;
}
