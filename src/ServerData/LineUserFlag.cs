/*
 * Holds one user flag as key, value and updated strings.
 */
namespace ServerData
{
	public class LineUserFlag
	{
		public string key;
		public string value;
		public string updated;
	}
}
