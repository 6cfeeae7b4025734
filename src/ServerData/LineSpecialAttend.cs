/*
 * Same fields as LineAttend plus an extra last_checkIn string.
 */
namespace ServerData
{
	public class LineSpecialAttend
	{
		public string last;
		public string times;
		public string start;
        public string last_checkIn;
		public LineSpecialAttend(){}
	}
}
