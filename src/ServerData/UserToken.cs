/*
 * Holds a token value string with its updated string.
 */
namespace ServerData
{
	public class UserToken
	{
		public string value;
		public string updated;
	}
}
