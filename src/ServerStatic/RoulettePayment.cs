/*
 * Carries public fields with no methods; cash, coin, count and count_event_bonus are plain
 * integers, and desc stays raw text.
 */
using Newtonsoft.Json;

namespace ServerStatic
{
    public class RoulettePayment
    {
        public int id;

        public int roulette_event_id;

        public string roulette_product_id;

        public int status;

        public int cash;

        public int coin;

        public int count;

	    public int count_event_bonus;

        public string desc;
    }
}
