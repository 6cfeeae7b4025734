/*
 * Declares a three-state push receipt setting and negative codes for push failures.
 */
namespace Trident
{
	/**
     * 푸시 메시지 수신 설정
     */
	public enum PushStatus
	{
		PushStatusUnknow = 0,
		PushStatusOn = 1,
		PushStatusOff = 2
	};

  /** @name TRIDENT_PUSH_SERVICE_ERROR */
  public enum PushError
  {
        PushInvalidParameterError = -1536,
        PushInternalServerError = -1537,
        PushServiceUnavailableError = -1538,
        /// <summary>
        /// This code breaks the consecutive run, sitting 16 below the block's start of -1536.
        /// </summary>
        PushInvalidResponseFormatError = -1552
    };

}
