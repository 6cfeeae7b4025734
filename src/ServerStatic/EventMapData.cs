/*
 * Pairs episode and stage numbers with map_data kept as raw text.
 */
namespace ServerStatic
{
	public class EventMapData
	{
		public int id;

		public int episode_num;

		public int stage_num;

		public string map_data;
    }
}
