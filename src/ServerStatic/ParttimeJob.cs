/*
 * Stores public fields only; mission_type and reward_type are strings, not integers, and enable is
 * an integer.
 */
using Newtonsoft.Json;


namespace ServerStatic
{
	public class ParttimeJob
	{
		public int id;

		public string mission_type;

		public string reward_type;

		public string title_text;

		public string desc_text;

		public string desc_text2;

		public int enable;

		public string version;
	}
}
