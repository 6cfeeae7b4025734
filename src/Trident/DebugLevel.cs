/*
 * Log levels ordered from Trace at 0 to Emerg at 8, with Off at 9 above all others.
 */
namespace Trident
{
	public enum DebugLevel
	{
		DebugLevelTrace = 0,
		DebugLevelDebug = 1,
		DebugLevelInfo = 2,
		DebugLevelNotice = 3,
		DebugLevelWarn = 4,
		DebugLevelErr = 5,
		DebugLevelCritical = 6,
		DebugLevelAlert = 7,
		DebugLevelEmerg = 8,
		DebugLevelOff = 9
	}
}
