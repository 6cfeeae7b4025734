/// <summary>
/// String keys for server-time-updated and minute-passed model events.
/// </summary>
public class ServerModelEvent
{
	public const string SERVERTIME_UPDATED = "sme_servertime_updated";
	public const string PAST_MINUTE = "sme_past_minute";
}
