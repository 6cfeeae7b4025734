/*
 * Same last, times and start string fields as Attend.
 */
namespace ServerData
{
    public class LineAttend
	{
		public string last;
		public string times;
		public string start;
		public LineAttend(){}
	}
}
