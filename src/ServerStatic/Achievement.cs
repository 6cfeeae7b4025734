/*
 * Holds one record as public fields with no methods, so every string field, such as item_ids,
 * version, started and ended, is kept exactly as given and is never parsed, compared or validated
 * by this class.
 */
using Newtonsoft.Json;

namespace ServerStatic
{
	public class Achievement
	{
        public string title;
        public string todo_desc;
        public string post_desc;
        public int category;
        public int priority;
        public int type;
        public int comparison_factor;
        public string version;
        public int initial_condition;
        public int initial_condition_value;
        public int condition;
        public int condition1;
        public int condition2;
        public int value;
        public string item_ids;
        public int related_ids;
        public int enabled;
        public string visible_started;
        public string started;
        public string ended;
        public string country;
    }
}
