/*
 * Holds an error's code, message and data strings, plus an api name.
 */
namespace ServerData
{
	public class Error
	{
		public string code;
		public string msg;
		public string data;

		// offline
		public string api;
	}
}
