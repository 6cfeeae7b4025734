/*
 * Holds public fields only; item_ids and line_item_id stay unparsed strings.
 */
using AldeLia;
using Newtonsoft.Json;

namespace ServerStatic
{
	public class InviteReward
    {
        public int id;

        public int invite_count;

        public string item_ids;

        public string line_item_id;
    }
}
