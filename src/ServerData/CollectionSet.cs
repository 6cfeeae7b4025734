/*
 * Plain record with id, count and rwd, all kept as strings.
 */
using SimpleJSON;

namespace ServerData
{
    public class CollectionSet
    {
        public string id;
        public string count;

        public string rwd;
        
        public CollectionSet()
        {
        }
    }
}
