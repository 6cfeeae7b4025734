/*
 * Groups three enums for classifying errors: a message kind, a numeric code and the place where it
 * arose. ENeloErrorMessage and ENeloPlace number implicitly from 0, while ENeloErrorCode uses
 * explicit values 7001 to 7009. A name shared between enums does not share a value: INVALID_DATA
 * is 4 in one and 7003 in the other.
 */
using UnityEngine;

public class ENelo {
	public enum ENeloErrorMessage {
		None = 0,
		FAILED_TRIDENT_SDK_INITIALIZE,
		ITEM_PACKAGE_IS_NULL,
		EMPTY_STATIC_FILE_IN_LOCAL,
		INVALID_DATA,
		FAIL_LOAD_FRIEND_SET_FROM_FILE,
		FAIL_LOAD_AES_KEY,
		EMOJI_ITEM_PACKAGE_IS_NULL,
		EMPTY_LINE_FRIEND,
		FAIL_LOAD_ASSET_BUNDLE,
		FAIL_DOWNLOAD_LOCALE,
		UNHANDLED_RESPONSE_ERROR,
		GAME_ERROR,
		NULL,
		LINE_GUEST_MIGRATION_FAILED,
		LINE_SEND_GAME_FRIEND_MESSAGE_FAILED,
	}

	public enum ENeloErrorCode {
		None = 0,
		ITEM_PACKAGE_IS_NULL = 7001,
		EMPTY_STATIC_FILE_IN_LOCAL = 7002,
		INVALID_DATA = 7003,
		EMOJI_ITEM_PACKAGE_IS_NULL = 7004,
		EMPTY_LINE_FRIEND = 7005,
		GAME_ERROR = 7006,
		NULL = 7007,
		LINE_SEND_MSG_ERROR = 7008,
		UNAVAILABLE = 7009,
	}

	public enum ENeloPlace {
		None = 0,
		ASSET_BUNDLE,
		MAIN_EVENT_CONTROLLER,
		GAME_APP,
		SNS_DATA_LINE,
		MANAGER,
		EMOJI,
		SHOP,
		FRIEND,
		GAME,
		RELOGIN,
		SOCIAL,
		SERVER_REQUEST,
		MONEY_LOG,
	}
}
