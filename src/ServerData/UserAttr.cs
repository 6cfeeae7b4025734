/*
 * Holds a user's coin, cash, heart and lot balances with change times, plus level, results and
 * payment totals, all as strings.
 */
namespace ServerData
{
	public class UserAttr
	{
		public string coin;
		public string cash;
		public string heart;
		public string heart_last_changed;
		public string lot;
		public string lot_last_changed;
		public string level;
		public string exp;
		public string win;
		public string lose;
		public string tie;
		public string pay_count;
		public string pay_total;
		public string last_paid;
		public string updated;
	}
}
