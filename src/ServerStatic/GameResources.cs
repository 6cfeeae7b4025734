/*
 * Ties an id and key to an integer version and a url string.
 */
using Newtonsoft.Json;

namespace ServerStatic
{
	public class GameResources
	{
		public int id;

		public string key;

		public int version;

		public string url;
    }
}
