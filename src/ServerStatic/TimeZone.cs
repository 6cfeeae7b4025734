/*
 * Plain record holding a code, an integer offset and iso4217 text.
 */
using System;

namespace ServerStatic
{
	public class TimeZone
	{
		public int id;
		public string code;
		public int offset;
		public string iso4217;
	}
}
