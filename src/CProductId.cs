/// <summary>
/// Holds two string constants whose values are the lowercase forms of their own names.
/// </summary>
public static class CProductId
{
	public const string STAGE_CLEAR_REWARD 	= "stage_clear_reward";
	public const string STAGE_CLEAR_EMOJI_REWARD 	= "stage_clear_emoji_reward";
}
