/// <summary>
/// Holds six string constants whose values are the lowercase forms of their names. Because they are
/// const, each value is compiled into the code that uses it.
/// </summary>
public static class CProductTitle
{
	public const string F_STAGE_COIN 	= "f_stage_coin";
	public const string F_EMOJI_SKILL 	= "f_emoji_skill";
	public const string F_DAILY_COIN 	= "f_daily_coin";
	public const string F_EVENT_COIN 	= "f_event_coin";
	public const string F_PARTTIME_COIN 	= "f_parttime_coin";
	public const string F_STAGE_HEART 	= "f_stage_heart";
}
