/*
 * Pairs episode and stage numbers with raw map_data text.
 */
using Newtonsoft.Json;

namespace ServerStatic
{
	public class MapData
	{
		public int id;
		public int episode_num;
		public int stage_num;
		public string map_data;
	}
}
