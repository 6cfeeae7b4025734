/// <summary>
/// Tutorial step actions and tutorial kinds; TutorialOption values start at 1 and count up, so no
/// option has value 0.
/// </summary>
public enum TutorialOption
{
	OPTION_DRAW_LINE = 1,
	OPTION_REMOVE_BLOCK,
	OPTION_DRAW_X,
	OPTION_RESET,
	OPTION_POINT_TOP_UI,
	OPTION_REMOVE_BLOCK_AFTER_BLOCK_BREAK,
	OPTION_DECREASE_MISSION_COUNT,
	OPTION_ACTIVE_EMOJI,
	OPTION_POINT_EMOJI,
	OPTION_SKILL_ON_EMOJI,
	OPTION_CHECK_FILEMAP,
	OPTION_POINT_BOTTOM_UI,
	OPTION_POINT_ETC_UI,
	OPTION_AFTER_BLOCK_BREAK,
	OPTION_USE_SKILL_EMOJI
}
public enum TutorialType
{
	/// <summary>
	/// TYPE_NONE is 0, the default value of an unset TutorialType field.
	/// </summary>
	TYPE_NONE = 0,
	TYPE_REMOVE_BLOCK = 1,
	TYPE_TOUCH_POPUP,
	TYPE_USE_ITEM,
	TYPE_EMOJI
}
