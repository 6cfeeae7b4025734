/// <summary>
/// Holds the two enums PartTimeData names in its using aliases; no value of them is used.
/// </summary>
public class LineMessageManager
{
	public enum LineMessageState
	{
	}

	public enum MessageCheckCondition
	{
	}
}
