/*
 * Holds a user's total and unread message counts as strings.
 */
namespace ServerData
{
	public class MessageStat
	{
		public string total_cnt;
		public string unread_cnt;
	}
}
