/// <summary>
/// Message kinds with gaps in their codes; COMEBACK_USER_REWARD and PRE_REGISTER_REWARD follow 63
/// as 64 and 65.
/// </summary>
public enum EMessageType
{
	NONE,
	HEART_SEND,
	HEART_REQUEST,
	EVENT_REWARD = 51,
	ATTEND_REWARD = 52,
	CONNECT_REWARD = 56,
	INVITE_CAMPAIGN_REWARD = 59,
	ATTEND_SPECIAL_REWARD = 63,
	COMEBACK_USER_REWARD,
	PRE_REGISTER_REWARD
}
