/*
 * Carries public fields only; expiry_date is an integer and item_ids stays unparsed text.
 */
using Newtonsoft.Json;

namespace ServerStatic
{
	public class Message
	{
        public int id;

        public int expiry_date;

        public string msg;

        public string item_ids;
    }
}
