/*
 * Plain record holding last, times and start as strings.
 */
namespace ServerData
{
	public class Attend
	{
		public string last;
		public string times;
		public string start;
		public Attend(){}
	}
}
