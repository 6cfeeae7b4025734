/*
 * Plain record holding only an id string.
 */
namespace ServerData
{
	public class InviteRewardId
	{
		public string id;
		public InviteRewardId(){}
	}
}
