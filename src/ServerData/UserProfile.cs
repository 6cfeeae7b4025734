/*
 * Holds a user's profile name, image URLs, visibility, gender and other strings.
 */
namespace ServerData
{
	public class UserProfile
	{
		public string name;
		public string img_url;
		public string img_url_ex;
		public string img_visible;
		public string changed_cnt;
		public string gender;
		public string etc;
		public string flag;		
	}
}
