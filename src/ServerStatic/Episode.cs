/*
 * Holds public fields with no methods; stage_start and stage_end are integers, while bg_object_ids
 * and both version strings are kept as raw text.
 */
using Newtonsoft.Json;

namespace ServerStatic
{
	public class Episode
	{
        public int id;
        public int episode_num;
        public int chapter_num;
        public string name;
        public int cash;
        public int bg_img;
        public string bg_object_ids;
        public int stage_start;
        public int stage_end;
        public string google_c_ver;
        public string ios_c_ver;
    }
}
