/*
 * Pairs a key with a string value; each typed property converts value again on every read, with
 * nothing cached.
 */
namespace ServerStatic{
	public class Systems{
		public string key;
		public string value;

		public double doubleValue{ get{ return this.value.DoubleValue (); }}
		public int intValue{ get{ return this.value.IntValue (); }}
		public float floatValue{ get{ return this.value.FloatValue (); }}
	}
}
