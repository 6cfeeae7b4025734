/*
 * Plain record pairing an id with its item_ids, both strings.
 */
namespace ServerData
{
    public class CollectionReward
    {
        public string id;
        public string item_ids;

        public CollectionReward()
        {
        }
    }
}
