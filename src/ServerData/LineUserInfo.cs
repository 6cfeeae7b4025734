namespace ServerData
{
	/// <summary>
	/// Identity record for the signed-in user.
	/// </summary>
	public class LineUserInfo
	{
		public string platform_id; // LINE USER ID
		public string id; // GAME USER ID
		public string user_key;
		public string device_id;
		public string status;
		public string created;
	}
}
