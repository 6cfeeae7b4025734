/*
 * Field-only record holding a name, four URL strings, packageId, an integer enabled and created
 * text.
 */
namespace ServerStatic
{
	public class XpromoApp
	{
		public int id;
		public string name;
		public string req_url;
		public string google_url;
		public string apple_url;
		public string exec_url;
		public string packageId;
		public int enabled;
		public string created;
	}
}
