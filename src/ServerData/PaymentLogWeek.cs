/*
 * Holds a payment id string with its count and total strings.
 */
namespace ServerData
{
	public class PaymentLogWeek
	{
		public string payment_id;
		public string count;
		public string total;
	}
}
