/*
 * Holds an id, three resource strings and an integer block_type.
 */
using Newtonsoft.Json;

namespace ServerStatic
{
	public class BlockTypeData
	{
		public int id;

		public string resource_icon;

		public string resource_base;

		public string resource_upper;

		public int block_type;
	}
}
