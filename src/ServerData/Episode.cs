/*
 * Plain record of seven string fields such as friends, invite_count, unlock_method and
 * complete_tm.
 */
namespace ServerData
{
	public class Episode
	{
		public string friends;
		public string invite_count;
		public string modified;
		public string complete;
		public string unlock_start_tm;
		public string unlock_method;
		public string complete_tm;
		public Episode(){}
	}
}
