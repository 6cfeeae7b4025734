/// <summary>
/// Popup names, numbered 0 to 6 in declaration order.
/// </summary>
public enum PreloadPopup
{
	PopupMission,
	PopupPlusTurn,
	PopupBonusHammer,
	PopupGameResult,
	PopupGameSelectItem,
	PopupTutorialGameSelectItem,
	PopupPause
}
