/*
 * Field-only record with no behaviour; app_id, target_app_id and related_xpromo_id are integers,
 * while both version fields and the started and ended values are kept as strings.
 */
namespace ServerStatic
{
	public class XpromoBadge
	{
		public int id;
		public int app_id;
		public int target_app_id;
		public int value;
		public int count;
		public int visual_probability;
		public int type;
		public int related_xpromo_id;
		public string cdn_url;
		public string cdn_url2;
		public string speech_bubble;
		public string btn_txt;
		public string a_version;
		public int a_version_chk_type;
		public string i_version;
		public int i_version_chk_type;
		public string started;
		public string ended;
	}

}
