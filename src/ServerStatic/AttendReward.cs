/*
 * Groups public fields only; item_ids and line_item_id stay raw strings and are never parsed here.
 */
using AldeLia;
using Newtonsoft.Json;

namespace ServerStatic
{
	public class AttendReward
    {

        public int id;

        public int attend_type;

        public int attend_count;

        public string line_item_id;

        public string item_ids;
    }
}
