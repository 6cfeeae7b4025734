/*
 * Declares two zero-based enums, one for notice kinds and one for notice board categories.
 */
namespace Trident
{

	/** @name TRIDENT_LIVE_CS_NOTICE_SERVICE_TYPE */
	public enum LCNoticeServiceType
	{
		LCNoticeForceUpdate = 0,
		LCNoticeMaintenance = 1,
		LCNoticeUpdate = 2,
		LCNoticeSystem = 3,
		LCNoticePage = 4,
		/// <summary>
		/// Unknown sits at 99, apart from the consecutive values above.
		/// </summary>
		LCNoticeUnknown = 99
	}

	/** @name TRIDENT_LIVE_CS_NOTICE_SERVICE_BOARD_CATEGORY */
	public enum LCNoticeServiceBoardCategory
	{
		LCNoticeBoardNotice = 0,
		LCNoticeBoardHelp = 1,
		LCNoticeBoardTerms = 2
	}

}
