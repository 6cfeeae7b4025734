/*
 * Holds a package id string with its cnt and tm strings.
 */
namespace ServerData
{
	public class PackageStatus
	{
		public string package_id;
		public string cnt;
		public string tm;
	}
}
