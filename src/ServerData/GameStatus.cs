/*
 * Plain record with ok and play fields, both held as strings.
 */
namespace ServerData
{
	public class GameStatus
	{
		public string ok;
		public string play;
		public GameStatus(){}
	}
}
