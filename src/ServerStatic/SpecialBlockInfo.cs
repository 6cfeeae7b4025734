/*
 * Holds an integer id and three resource name strings, with no methods.
 */
using Newtonsoft.Json;

namespace ServerStatic
{
    public class SpecialBlockInfo
    {
        public int id;

        public string resource_icon;

        public string resource_base;

        public string resource_upper;
    }
}
