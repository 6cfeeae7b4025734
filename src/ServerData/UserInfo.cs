namespace ServerData
{
	/// <summary>
	/// Account status is one of the Status values as a string.
	/// </summary>
	public class UserInfo
	{
		public string platform_id; // you can change me any number of times.
		public string id; // I NEVER CHANGE!!!
		public string device_id;
		public string status;
		public string created;
		public string player_id;

		public enum Status
		{
			Normal = 1,
			UnRegist = 6,
			BlockUser = 9,
		}
	}
}
