/*
 * Two holder classes with identical payment_id and cnt string fields.
 */
namespace ServerData
{
	public class PaymentStatsTotalSet
	{
		public string payment_id;
		public string cnt;
	}

	public class PaymentStatsTotal
	{
		public string payment_id;
		public string cnt;
	}
}
