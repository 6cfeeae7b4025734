/*
 * Holds public fields with no methods; three integer rate fields sit beside add_rate and pay_num,
 * which are strings this class never parses.
 */
using Newtonsoft.Json;

namespace ServerStatic
{
	public class GachaReward
	{
        public int id;

        public int product_id;

        public string name;

        public int position;

        public int sort;

        public int bronze_rate;

        public int sliver_rate;

        public int gold_rate;

        public string add_rate;

        public string pay_num;
    }
}
