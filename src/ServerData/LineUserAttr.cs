/*
 * Keeps a user's coin, cash and heart balances, which arrive as strings split into total, paid,
 * bonus and campaign-free parts. The strings are parsed into a SecurityContext store, and the
 * getters and Dec methods read through that store. Each read re-parses every string field first.
 * The static line_prev_* fields hold one snapshot of the per-part balances, shared by all
 * instances. The first parse fills any snapshot still at -1, and Sync overwrites them all with the
 * current values.
 */
using UnityEngine;
using AldeLia;

namespace ServerData
{
	public class LineUserAttr
	{
		public string line_total_coin;
		public string line_pay_coin;
		public string line_bonus_coin; 
		public string line_cp_free_coin; // 캠페인 프리코인

		public string line_total_cash;
		public string line_pay_cash;
		public string line_bonus_cash; // free cash(event, etc)
		public string line_cp_free_cash; // 캠페인 프리캐쉬

		public string line_total_heart;
		public string line_pay_heart;
		public string line_bonus_heart;
		public string line_cp_free_heart; // 캠페인 프리하트

		public string heart_last_changed;

		public string level;
		public string exp;
		public string win;
		public string lose;
		public string tie;
		public string pay_count;
		public string pay_total;
		public string last_paid;
		public string updated;

		private const string L_CASH = "_cash_";
		private const string L_FREE_CASH = "_free_cash_";
		private const string L_CP_FREE_CASH = "_cp_free_cash_";
		private const string L_PAY_CASH = "_pay_cash_";

		private const string L_COIN = "_coin_";
		private const string L_FREE_COIN = "_free_coin_";
		private const string L_CP_FREE_COIN = "_cp_free_coin_";
		private const string L_PAY_COIN = "_pay_coin_";

		private const string L_HEART = "_heart_";
		private const string L_FREE_HEART = "_free_heart_";
		private const string L_CP_FREE_HEART = "_cp_free_heart_";
		private const string L_PAY_HEART = "_pay_heart_";

		/// <summary>
		/// These are static, so one snapshot serves every instance. The value -1 marks a part not
		/// yet captured, and GetPrev* returns -1 until a getter or Sync has run on some instance.
		/// </summary>
		private static long line_prev_pay_coin = -1;
		private static long line_prev_cp_free_coin = -1;
		private static long line_prev_free_coin = -1;

		private static long line_prev_pay_cash = -1;
		private static long line_prev_cp_free_cash = -1;
		private static long line_prev_free_cash = -1;

		private static long line_prev_free_heart = -1;
		private static long line_prev_cp_free_heart = -1;
		private static long line_prev_pay_heart = -1;

		/// <summary>
		/// Holds the parsed values under the L_ keys above. Totals and parts are stored separately,
		/// so decreasing a total through a Dec method leaves the paid, bonus and campaign-free
		/// parts as they were.
		/// </summary>
		private SecurityContext _safeStorage = new SecurityContext();
		private bool _invalidated = true;

		/// <summary>
		/// TryParse leaves 0 on failure, so null, empty, non-numeric or out-of-range text all count
		/// as 0; for example, "12a" gives 0.
		/// </summary>
		private long SafeCount(string inCount)
		{
			long aCount = 0;
			long.TryParse(inCount, out aCount);
			return aCount;
		}

		/// <summary>
		/// Writes all twelve store entries from the string fields, then fills only the prev
		/// snapshots that are still -1, so later parses never move a snapshot that already exists.
		/// </summary>
		private void Parse()
		{
			_safeStorage.SetLong(L_CASH, SafeCount(line_total_cash));
			_safeStorage.SetLong(L_COIN, SafeCount(line_total_coin));
			_safeStorage.SetLong(L_HEART, SafeCount(line_total_heart));

			_safeStorage.SetLong(L_FREE_CASH, SafeCount(line_bonus_cash));
			_safeStorage.SetLong(L_CP_FREE_CASH, SafeCount(line_cp_free_cash));
			_safeStorage.SetLong(L_PAY_CASH, SafeCount(line_pay_cash));

			_safeStorage.SetLong(L_FREE_COIN, SafeCount(line_bonus_coin));
			_safeStorage.SetLong(L_CP_FREE_COIN, SafeCount(line_cp_free_coin));
			_safeStorage.SetLong(L_PAY_COIN, SafeCount(line_pay_coin));

			_safeStorage.SetLong(L_FREE_HEART, SafeCount(line_bonus_heart));
			_safeStorage.SetLong(L_CP_FREE_HEART, SafeCount(line_cp_free_heart));
			_safeStorage.SetLong(L_PAY_HEART, SafeCount(line_pay_heart));

			if (line_prev_pay_coin == -1)
			{
				line_prev_pay_coin = SafeCount(line_pay_coin);
			}
			if (line_prev_cp_free_coin == -1)
			{
				line_prev_cp_free_coin = SafeCount(line_cp_free_coin);
			}
			if (line_prev_free_coin == -1)
			{
				line_prev_free_coin = SafeCount(line_bonus_coin);
			}

			if (line_prev_pay_cash == -1)
			{
				line_prev_pay_cash = SafeCount(line_pay_cash);
			}
			if (line_prev_cp_free_cash == -1)
			{
				line_prev_cp_free_cash = SafeCount(line_cp_free_cash);
			}
			if (line_prev_free_cash == -1)
			{
				line_prev_free_cash = SafeCount(line_bonus_cash);
			}

			if (line_prev_free_heart == -1)
			{
				line_prev_free_heart = SafeCount(line_bonus_heart);
			}
			if (line_prev_cp_free_heart == -1)
			{
				line_prev_cp_free_heart = SafeCount(line_cp_free_heart);
			}
			if (line_prev_pay_heart == -1)
			{
				line_prev_pay_heart = SafeCount(line_pay_heart);
			}
		}

		/// <summary>
		/// Reads through GetValue, so the string fields are re-parsed first. Example: with current
		/// 10, inValue 3 stores 7 and returns true, while inValue 12 returns false and stores
		/// nothing.
		/// </summary>
		private bool Decrease(string inKey, long inValue)
		{
			long current = GetValue(inKey);

			if (current < inValue)
			{
				return false;
			}

			current -= inValue;
			_safeStorage.SetLong(inKey, current);
			return true;
		}

		/// <summary>
		/// Parse runs before every read, so the store is rebuilt from the public string fields each
		/// time a value is fetched.
		/// </summary>
		private long GetValue(string inKey)
		{
			Parse();
			_invalidated = false;

			return _safeStorage.GetLong(inKey);
		}

		public bool DecCoins(long inValue)
		{
			return Decrease(L_COIN, inValue);
		}

		public bool DecCash(long inValue)
		{
			return Decrease(L_CASH, inValue);
		}

		public bool DecHeart(long inValue)
		{
			return Decrease(L_HEART, inValue);
		}

		public long GetFreeCash()
		{
			return GetValue(L_FREE_CASH);
		}

		public long GetCPFreeCash()
		{
			return GetValue(L_CP_FREE_CASH);
		}

		public long GetPayCash()
		{
			return GetValue(L_PAY_CASH);
		}

		public long GetFreeCoin()
		{
			return GetValue(L_FREE_COIN);
		}

		public long GetCPFreeCoin()
		{
			return GetValue(L_CP_FREE_COIN);
		}

		public long GetPayCoin()
		{
			return GetValue(L_PAY_COIN);
		}

		public long GetCoin()
		{
			return GetValue(L_COIN);
		}

		public long GetCash()
		{
			return GetValue(L_CASH);
		}

		public int GetHeart()
		{
			return (int)GetValue(L_HEART);
		}

		public long GetFreeHeart()
		{
			return GetValue(L_FREE_HEART);
		}

		public long GetCPFreeHeart()
		{
			return GetValue(L_CP_FREE_HEART);
		}

		public long GetPayHeart()
		{
			return GetValue(L_PAY_HEART);
		}

		/// <summary>
		/// Returns the static snapshot, not the live value; comparing it with GetPayCoin shows the
		/// change since the snapshot was taken.
		/// </summary>
		public long GetPrevPayCoin()
		{
			return line_prev_pay_coin;
		}

		public long GetPrevCPFreeCoin()
		{
			return line_prev_cp_free_coin;
		}

		public long GetPrevFreeCoin()
		{
			return line_prev_free_coin;
		}

		public long GetPrevPayCash()
		{
			return line_prev_pay_cash;
		}

		public long GetPrevCPFreeCash()
		{
			return line_prev_cp_free_cash;
		}

		public long GetPrevFreeCash()
		{
			return line_prev_free_cash;
		}

		public long GetPrevFreeHeart()
		{
			return line_prev_free_heart;
		}

		public long GetPrevPayHeart()
		{
			return line_prev_pay_heart;
		}

		public long GetPrevCPFreeHeart()
		{
			return line_prev_cp_free_heart;
		}

		/// <summary>
		/// Each getter re-parses, and the nine part values are copied into the snapshots; the three
		/// totals have no snapshot.
		/// </summary>
		public void Sync()
		{
			line_prev_pay_coin = GetPayCoin();
			line_prev_cp_free_coin = GetCPFreeCoin();
			line_prev_free_coin = GetFreeCoin();

			line_prev_pay_cash = GetPayCash();
			line_prev_cp_free_cash = GetCPFreeCash();
			line_prev_free_cash = GetFreeCash();

			line_prev_pay_heart = GetPayHeart();
			line_prev_cp_free_heart = GetCPFreeHeart();
			line_prev_free_heart = GetFreeHeart();
		}
	}
}
