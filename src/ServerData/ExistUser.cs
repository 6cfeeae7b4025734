/*
 * Plain record of platform_id, id, device_id, status and created strings.
 */
namespace ServerData
{
	public  class ExistUser
	{
		public string platform_id;
		public string id;
		public string device_id;
		public string status;
		public string created;
		public ExistUser(){}
	}
}
