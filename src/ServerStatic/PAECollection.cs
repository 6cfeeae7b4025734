/*
 * Holds public fields with no methods; version and item_ids are strings and enabled an integer,
 * none checked here.
 */
using Newtonsoft.Json;


namespace ServerStatic
{
	public class PaeCollection
	{
		public int id;

		public int order;

		public int level;

		public int block_id;

		public int comparison_factor;

		public string version;

		public int value;

		public string item_ids;

		public int enabled;
	}
}
