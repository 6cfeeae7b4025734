/*
 * Plain record of id, invite_count and item_ids, all as strings.
 */
namespace ServerData
{
	public class InviteReward
	{
		public string id;
		public string invite_count;
		public string item_ids;
		public InviteReward(){}
	}
}
