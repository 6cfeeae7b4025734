/*
 * Same seven string fields as Episode, from friends through complete_tm.
 */
namespace ServerData
{
	public class LineEpisode
	{
		public string friends;
		public string invite_count;
		public string modified;
		public string complete;
		public string unlock_start_tm;
		public string unlock_method;
		public string complete_tm;
		public LineEpisode(){}
	}
}
