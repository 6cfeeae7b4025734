/*
 * Stores integer fields plus one string resource_id, with no methods and no range checks.
 */
using Newtonsoft.Json;

namespace ServerStatic
{
	public class BossData
	{
		public int id;

		public string resource_id;

		public int cnt;

		public int skill;

		public int skill_value;

		public int size_range;

		public int size_range_after;

		public int hp;

		public int move_damage;

		public int sound_type;
    }
}
