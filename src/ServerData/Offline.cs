/*
 * Pairs an api name string with its args string.
 */
namespace ServerData
{
	public class Offline
	{
		public string api;
		public string args;
	}
}
