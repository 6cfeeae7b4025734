/// <summary>
/// Sorting layer names for game effects and popups, numbered 0 to 2.
/// </summary>
public enum SortingLayerType
{
	GameEffect,
	BasicPopup,
	RewardGachaPopup
}
