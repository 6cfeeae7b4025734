/*
 * Stores one record as public fields with no methods. The upgrade_req, chance, num and version
 * fields are strings that this class never parses or checks, so any reader must convert them
 * itself.
 */
using Newtonsoft.Json;

namespace ServerStatic
{
	public class AnimalFriends
	{
			public int id;

			public int animal_friends_item_id;

			public string img_name;

			public string name;

			public string name_animal;

			public int grade;

			public int grade_value;

			public int basic_skill;

			public int special_skill;

			public string upgrade_req;

			public string basic_chance;

			public string basic_num;

			public string special_chance;

			public string special_num;

			public string country;

			public int enable;

			public string google_c_ver;

			public string ios_c_ver;

		    public int event_list;
    }
}
