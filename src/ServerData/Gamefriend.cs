/*
 * Plain record holding a single friend_id string.
 */
namespace ServerData
{
	public class Gamefriend
	{
		public string friend_id;
		public Gamefriend(){}
	}
}
