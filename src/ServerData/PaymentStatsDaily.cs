/*
 * Holds a daily payment cnt and price, both stored as strings.
 */
namespace ServerData
{
	public class PaymentStatsDaily
	{
		public string cnt;
		public string price;
	}
}
