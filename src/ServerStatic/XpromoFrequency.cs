/*
 * Field-only record pairing app ids with an integer value and version text.
 */
namespace ServerStatic
{
	public class XpromoFrequency
	{
		public int id;
		public int app_id;
		public int target_app_id;
		public int value;
		public string version;
		public int version_compare;
	}
}
