/*
 * Holds a monthly payment price as a single string field.
 */
namespace ServerData
{
	public class PaymentStatsMonthly
	{
		public string price;
	}
}
