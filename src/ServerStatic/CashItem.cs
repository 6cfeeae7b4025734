/*
 * Carries public fields with no methods; cash, count and both bonus counts are plain integers.
 */
using Newtonsoft.Json;

namespace ServerStatic
{
	public class CashItem
	{
        public int id;
        public int type;
        public string name;
        public string item_product_id;
        public int cash;
        public int count;
        public int count_bonus;
        public int count_event_bonus;
    }
}
