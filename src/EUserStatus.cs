/// <summary>
/// Integer user status codes: normal is 1, unregistered 6, blocked 9.
/// </summary>
public class EUserStatus
{
	public const int NORMAL = 1;
	public const int UNREGISTERED = 6;
	public const int BLOCKED = 9;
}
