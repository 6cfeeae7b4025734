/*
 * Numbers five log levels from zero to four; in this order Debug comes between Warn and Error.
 */
namespace Trident
{

	/** @name TRIDENT_NELO_SERVICE_LOG_TYPE */
	public enum NeloServiceLogType
	{
		NeloServiceLogInfo = 0,
		NeloServiceLogWarn = 1,
		NeloServiceLogDebug = 2,
		NeloServiceLogError = 3,
		NeloServiceLogFatal = 4
	}
}
