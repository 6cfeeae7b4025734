/*
 * Holds public fields with no methods; upgrade_req and the chance and num values are strings this
 * class never parses.
 */
using Newtonsoft.Json;

namespace ServerStatic
{
	public class CharacterList
	{
		public int id;

		public string img_name;

		public string name;

		public int grade;

		public int basic_skill;

		public int special_skill;

		public string upgrade_req;

		public string basic_chance;

		public string basic_num;

		public string special_chance;

		public string special_num;

		public string country;
	}
}
