/*
 * Carries public fields only; get_route, item_id and points are strings kept unparsed.
 */
using Newtonsoft.Json;
using SimpleJSON;

namespace ServerStatic
{
	public class LocalRewardData
	{
        public int id;
        public int type;
        public string get_route;
        public string item_id;
        public string points;
    }
}
