/*
 * Plain record holding status and msg strings.
 */
namespace ServerData
{
	public class LineConsumeCb
	{
		public string status;
		public string msg;
		public LineConsumeCb(){}
	}
}
