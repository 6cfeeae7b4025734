/*
 * Plain record with count and rwd held as strings.
 */
namespace ServerData
{
    public class Collection
    {
        public string count;
        public string rwd;

        public Collection()
        {
        }
    }
}
