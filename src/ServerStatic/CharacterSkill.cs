/*
 * Stores one record with no methods. Numeric codes such as mode, timing and skill sit beside their
 * matching text fields, and nothing here links or checks them.
 */
using Newtonsoft.Json;

namespace ServerStatic
{
	public class CharacterSkill
	{
		public int id;

		public int mode;

		public int timing;

		public int condition;

		public string chance;

		public int skill;

		public int num;

		public string timing_text;

		public string condition_text;

		public string chance_text;

		public string skill_text;

		public string num_text;

		public string desc_l;

		public string desc_s;
    }
}
