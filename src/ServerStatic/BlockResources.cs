/*
 * Pairs an integer id with a string key; it has no methods.
 */
using Newtonsoft.Json;

namespace ServerStatic
{
	public class BlockResources
	{
		public int id;
		public string key;
	}
}
