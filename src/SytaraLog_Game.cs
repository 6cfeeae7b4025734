/// <summary>
/// Tag and reason enums for game logging. Money logs are split by currency tag and by get, use and
/// detail reasons. Custom, sequential, social and present event names are defined alongside them.
/// Each enum numbers its members from 0 in declaration order.
/// </summary>
public enum ESytaraMoneyLog_Tag
{
	CASH,
	COIN,
	HEART
}
public enum ESytaraMoneyLog_Msrn_Get
{
	BUY_CASH_IN_SHOP,
	BUY_BY_CASH,
	FREE_OF_CHARGE,
	GAME_PLAY,
	GAME_FIRST_USE_REWARD,
	ATTENDANCE_REWARD,
	REVIEW_REWARD,
	SOCIAL_REWARD,
	COLLECTION_REWARD,
	EVENT_REWARD,
	OPERATOR_REWARD,
	COUPON_REGISTER,
	AUTO_REGENERATION_BY_THE_TIME,
	GACHA
}
public enum ESytaraMoneyLog_Msrn_Use
{
	BUY_GOLD,
	/// <summary>
	/// BUY_ACTIONPOint keeps its mixed casing, and the enum name text carries that exact spelling.
	/// </summary>
	BUY_ACTIONPOint,
	GAME_PLAY,
	BUY_ITEM,
	BUY_GACHA
}
public enum ESytaraMoneyLog_Msrn_Dtl
{
	RUBY_N,
	RUBY_N_30PERCENT,
	RUBY_N_1PLUS1,
	COIN_N,
	COIN_N_EVENT,
	PRODUCT_NAME,
	HEART_N,
	HEART_FRIEND,
	HEART_EPISODEUNLOCK,
	HEART_EVENTMESSAGE,
	GAME_PLAY,
	DAY_M_HEART_N,
	DAY_M_RUBY_N,
	DAY_M_COIN_N,
	REVIEW_REWARD,
	SOCIAL_INVITE,
	SOCIAL_HEART_PRESENT,
	SOCIAL_HEART_REQUEST,
	SOCIAL_STAGE_BOAST,
	SOCIAL_RANK_BOAST,
	SOCIAL_EPISODE_BOAST,
	SOCIAL_KEY_REQUEST,
	SOCIAL_KEY_ACCEPT,
	EVENT_N,
	EVENT_M_RUBY_N,
	EVENT_M_COIN_N,
	EVENT_M_HEART_N,
	OPERATOR_REWARD,
	COUPON_N,
	HEART,
	HEART_MESSAGE,
	ADDTURN_5_N,
	ITEM_RANDOM_N,
	ITEM_SGOGGLE_N,
	ITEM_CLICK_N,
	ITEM_GOGGLE_N,
	ITEM_CHANGE_N,
	ITEM_ADDTURN_3_N,
	EPISODE_UNLOCK
}
public enum ESytaraCustomEvent
{
	/// <summary>
	/// PLAYEND is 0, the value of an unset ESytaraCustomEvent.
	/// </summary>
	PLAYEND,
	CONNECT,
	ITEM,
	SOCIAL,
	MONEY
}
public enum ESytaraSequentialEvent
{
	NAME_INITIAL,
	NAME_GAMELOOP,
	VALUE_GAME_START,
	VALUE_GAME_END,
	VALUE_SPLASH,
	VALUE_BEFORE_LOGIN,
	VALUE_AFTER_LOGIN,
	VALUE_CDN_DOWNLOAD,
	/// <summary>
	/// The lowercase n in this name and in VALUE_STAGEn_FAIL is part of the member name as written.
	/// </summary>
	VALUE_STAGEn_CLEAR,
	VALUE_STAGEn_FAIL
}
public enum ESytaraSocialLogTag
{
	INVITE,
	SHOW_OFF,
	SEND_KEY,
	RCV_KEY,
	SEND_HEART,
	RCV_HEART,
	SEND_REQUEST
}
public enum ESytaraPresentEvent
{
	RECV_KEY_RESPONSE,
	SEND_HEART,
	RECV_KEY_REQUEST,
	RECV_HEART,
	RECV_RUBY_n,
	RECV_COIN_n,
	RECV_HEART_n,
	RECV_ITEM_n
}
