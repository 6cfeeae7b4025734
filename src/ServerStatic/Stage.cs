/*
 * Stores stage options as public fields; tutorial_set_num, item_opt and etc_opt are strings this
 * class never parses.
 */
using Newtonsoft.Json;

namespace ServerStatic
{
    public class Stage
    {
        public int id;
        public int easy_mode;
        public int normal_mode;
        public int hard_mode;
        public int roulette_event_id;
        public int treasure_item_id;
        public string tutorial_set_num;
        public string item_opt;
        public string etc_opt;
	}
}
