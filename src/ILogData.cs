/// <summary>
/// Marks the log records (ADLog, FacebookLog, PlayedLog, SocialLogData).
/// </summary>
public interface ILogData
{
}
