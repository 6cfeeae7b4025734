/// <summary>
/// Tutorial steps stored in PlayerPrefs "TutorialKind", with the numbering of
/// PopupTutorial.TutorialKind.
/// </summary>
public class TutorialBP
{
	public enum TutorialKind
	{
		// 업그레이드 완료 후 (PopupTutorial.TutorialKind.End)
		PERI_ENHANCEMENT = 9,
	}
}
