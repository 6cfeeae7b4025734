/*
 * Carries public fields only; reward is unparsed text and timeout a plain integer.
 */
using Newtonsoft.Json;

namespace ServerStatic
{
	public class Advertisement
	{
		public int id;

		public int type;

		public string name;

		public string reward;

		public int timeout;
    }
}
