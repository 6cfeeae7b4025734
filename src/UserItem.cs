/*
 * Keeps a player's counts for eight item kinds, each as total, free and paid, read from
 * ServerModel.Instance.line_item_set. Every public getter goes through GetValue, which first runs
 * Parse. Parse rebuilds all 24 entries in _safeStorage by scanning the server items for each id,
 * and the getter then reads the one key it needs. Counts arrive as strings, and any that cannot be
 * parsed become 0. One shared instance is reached through it.
 */
using System;
using System.Collections.Generic;

using AldeLia;

[Serializable]
public class UserItem
{
	#region USER DATA
	/// <summary>
	/// These are the storage keys in _safeStorage, one per item kind and CAT. Parse writes each of
	/// them and the getters read them back.
	/// </summary>
	const string L_HAMMER = "_hammer_item_";
	const string L_HAMMER_FREE = "_hammer_item_free_";
	const string L_HAMMER_PAY = "_hammer_item_pay_";
	const string L_CHANGE = "_change_item_";
	const string L_CHANGE_FREE = "_change_item_free_";
	const string L_CHANGE_PAY = "_change_item_pay_";
	const string L_SHUFFLE = "_shuffle_item_";
	const string L_SHUFFLE_FREE = "_shuffle_item_free_";
	const string L_SHUFFLE_PAY = "_shuffle_item_pay_";
	const string L_GOLD_HAMMER = "_gold_hammer_";
	const string L_GOLD_HAMMER_FREE = "_gold_hammer_free_";
	const string L_GOLD_HAMMER_PAY = "_gold_hammer_pay_";
	const string L_PLUS_MOVES = "_plus_moves_";
	const string L_PLUS_MOVES_FREE = "_plus_moves_free_";
	const string L_PLUS_MOVES_PAY = "_plus_moves_pay_";
	const string L_EASY_MODE = "_easy_mode_";
	const string L_EASY_MODE_FREE = "_easy_mode_free_";
	const string L_EASY_MODE_PAY = "_easy_mode_pay_";
	const string L_SCORE_HUNTER = "_score_hunter_";
	const string L_SCORE_HUNTER_FREE = "_score_hunter_free_";
	const string L_SCORE_HUNTER_PAY = "_score_hunter_pay_";
	const string L_GOLD_RUSH = "_gold_rush_";
	const string L_GOLD_RUSH_FREE = "_gold_rush_free_";
	const string L_GOLD_RUSH_PAY = "_gold_rush_pay_";

	/// <summary>
	/// Selects which LineItem field GetCategoryCount returns: TOTAL maps to count, FREE to
	/// free_count and PAY to pay_count.
	/// </summary>
	public enum CAT
	{
		TOTAL,
		FREE,
		PAY,
	}

	SecurityContext _safeStorage = new SecurityContext();
	bool _invalidated = true; //will be true if internal data differs from server data
	#endregion

	#region UTIL
	/// <summary>
	/// SetItemKeys fills this list before each scan.
	/// </summary>
	List<string> keys;
	/// <summary>
	/// The Get*Count scans compare these with LineItem.item_id as exact strings.
	/// </summary>
	private static string HAMMER_ID = "11";
	private static string CHANGE_ID = "12";
	private static string SHUFFLE_ID = "13";
	private static string HAMMER_GOLD_ID = "14";
	private static string PLUS_MOVES_ID = "51";
	private static string EASY_MODE_ID = "52";
	private static string SCORE_HUNTER_ID = "53";
	private static string GOLD_RUSH_ID = "54";
		
	/// <summary>
	/// Each of the 24 calls scans the whole key list, so a single GetValue makes 24 linear passes
	/// over the server item set and overwrites every stored value.
	/// </summary>
	void Parse()
	{
		_safeStorage.SetLong(L_HAMMER, GetItemCount(GetHammerCount(CAT.TOTAL)));
		_safeStorage.SetLong(L_HAMMER_FREE, GetItemCount(GetHammerCount(CAT.FREE)));
		_safeStorage.SetLong(L_HAMMER_PAY, GetItemCount(GetHammerCount(CAT.PAY)));

		_safeStorage.SetLong(L_CHANGE, GetItemCount(GetChangeCount(CAT.TOTAL)));
		_safeStorage.SetLong(L_CHANGE_FREE, GetItemCount(GetChangeCount(CAT.FREE)));
		_safeStorage.SetLong(L_CHANGE_PAY, GetItemCount(GetChangeCount(CAT.PAY)));

		_safeStorage.SetLong(L_SHUFFLE, GetItemCount(GetShuffleCount(CAT.TOTAL)));
		_safeStorage.SetLong(L_SHUFFLE_FREE, GetItemCount(GetShuffleCount(CAT.FREE)));
		_safeStorage.SetLong(L_SHUFFLE_PAY, GetItemCount(GetShuffleCount(CAT.PAY)));

		_safeStorage.SetLong(L_GOLD_HAMMER, GetItemCount(GetGoldHammerCount(CAT.TOTAL)));
		_safeStorage.SetLong(L_GOLD_HAMMER_FREE, GetItemCount(GetGoldHammerCount(CAT.FREE)));
		_safeStorage.SetLong(L_GOLD_HAMMER_PAY, GetItemCount(GetGoldHammerCount(CAT.PAY)));

		_safeStorage.SetLong(L_PLUS_MOVES, GetItemCount(GetPlusMovesCount(CAT.TOTAL)));
		_safeStorage.SetLong(L_PLUS_MOVES_FREE, GetItemCount(GetPlusMovesCount(CAT.FREE)));
		_safeStorage.SetLong(L_PLUS_MOVES_PAY, GetItemCount(GetPlusMovesCount(CAT.PAY)));

		_safeStorage.SetLong(L_EASY_MODE, GetItemCount(GetEasyModeCount(CAT.TOTAL)));
		_safeStorage.SetLong(L_EASY_MODE_FREE, GetItemCount(GetEasyModeCount(CAT.FREE)));
		_safeStorage.SetLong(L_EASY_MODE_PAY, GetItemCount(GetEasyModeCount(CAT.PAY)));

		_safeStorage.SetLong(L_SCORE_HUNTER, GetItemCount(GetScoreHunterCount(CAT.TOTAL)));
		_safeStorage.SetLong(L_SCORE_HUNTER_FREE, GetItemCount(GetScoreHunterCount(CAT.FREE)));
		_safeStorage.SetLong(L_SCORE_HUNTER_PAY, GetItemCount(GetScoreHunterCount(CAT.PAY)));

		_safeStorage.SetLong(L_GOLD_RUSH, GetItemCount(GetGoldRushCount(CAT.TOTAL)));
		_safeStorage.SetLong(L_GOLD_RUSH_FREE, GetItemCount(GetGoldRushCount(CAT.FREE)));
		_safeStorage.SetLong(L_GOLD_RUSH_PAY, GetItemCount(GetGoldRushCount(CAT.PAY)));
	}

	/// <summary>
	/// long.TryParse sets count to 0 when it fails, so null, empty, "abc" or a number beyond the
	/// range of long all give 0, while "12" gives 12.
	/// </summary>
	long GetItemCount(string inCount)
	{
		long count = 0;
		long.TryParse(inCount, out count);
		return count;
	}

	/// <summary>
	/// Nothing is written when the current value is too small. With 3 stored, decreasing by 5
	/// returns false, while decreasing by 2 stores 1 and returns true.
	/// </summary>
	bool Decrease(string inKey, long inValue)
	{
		long curValue = GetValue(inKey);
		if (curValue < inValue)
		{
			return false;
		}

		curValue -= inValue;
		_safeStorage.SetLong(inKey, curValue);
		return true;
	}

	/// <summary>
	/// Parse runs on every read, so the result reflects the server item set as it stands at that
	/// moment.
	/// </summary>
	long GetValue(string inKey)
	{
		Parse();

		return _safeStorage.GetLong(inKey);
	}

	// 항목 개수 반환 영역.
	public long GetHammer(CAT inCategory = CAT.TOTAL)
	{
		switch (inCategory)
		{
			case CAT.PAY: return GetValue(L_HAMMER_PAY);
			case CAT.FREE: return GetValue(L_HAMMER_FREE);
		}

		return GetValue(L_HAMMER);
	}

	public long GetGoldHammer(CAT inCategory = CAT.TOTAL)
	{
		switch (inCategory)
		{
			case CAT.PAY: return GetValue(L_GOLD_HAMMER_PAY);
			case CAT.FREE: return GetValue(L_GOLD_HAMMER_FREE);
		}

		return GetValue(L_GOLD_HAMMER);
	}

	/// <summary>
	/// This reads the shuffle keys, which Parse fills from item id 13.
	/// </summary>
	public long GetWave(CAT inCategory = CAT.TOTAL)
	{
		switch (inCategory)
		{
			case CAT.PAY: return GetValue(L_SHUFFLE_PAY);
			case CAT.FREE: return GetValue(L_SHUFFLE_FREE);
		}

		return GetValue(L_SHUFFLE);
	}

	public long GetChange(CAT inCategory = CAT.TOTAL)
	{
		switch (inCategory)
		{
			case CAT.PAY: return GetValue(L_CHANGE_PAY);
			case CAT.FREE: return GetValue(L_CHANGE_FREE);
		}
		return GetValue(L_CHANGE);
	}

	public long GetGoldRush(CAT inCategory = CAT.TOTAL)
	{
		switch (inCategory)
		{
			case CAT.PAY: return GetValue(L_GOLD_RUSH_PAY);
			case CAT.FREE: return GetValue(L_GOLD_RUSH_FREE);
		}
		return GetValue(L_GOLD_RUSH);
	}

	public long GetScoreHunter(CAT inCategory = CAT.TOTAL)
	{
		switch (inCategory)
		{
			case CAT.PAY: return GetValue(L_SCORE_HUNTER_PAY);
			case CAT.FREE: return GetValue(L_SCORE_HUNTER_FREE);
		}
		return GetValue(L_SCORE_HUNTER);
	}

	public long GetEasyMode(CAT inCategory = CAT.TOTAL)
	{
		switch (inCategory)
		{
			case CAT.PAY: return GetValue(L_EASY_MODE_PAY);
			case CAT.FREE: return GetValue(L_EASY_MODE_FREE);
		}
		return GetValue(L_EASY_MODE);
	}

	public long GetPlusMoves(CAT inCategory = CAT.TOTAL)
	{
		switch (inCategory)
		{
			case CAT.PAY: return GetValue(L_PLUS_MOVES_PAY);
			case CAT.FREE: return GetValue(L_PLUS_MOVES_FREE);
		}
		return GetValue(L_PLUS_MOVES);
	}

	/// <summary>
	/// Rebuilds the key list when it is empty, its size differs from the server set, or any of its
	/// keys is no longer in the server set.
	/// </summary>
	void SetItemKeys()
	{
		// The key list is a snapshot of the dictionary keys, so the scans can index by position.
		// TrueForAll with ContainsKey detects changed keys even when the count stays the same.
		if ( keys == null || keys.Count <= 0 || ServerModel.Instance.line_item_set.Count != keys.Count || !keys.TrueForAll(ServerModel.Instance.line_item_set.ContainsKey) )
		{
			keys = new List<string>(ServerModel.Instance.line_item_set.Keys);
		}
	}

	/// <summary>
	/// Returns the raw server string. Parsing and the fallback to 0 happen in GetItemCount.
	/// </summary>
	string GetCategoryCount(ServerData.LineItem inItem, CAT inCategory)
	{
		switch (inCategory)
		{
			case CAT.FREE: return inItem.free_count;
			case CAT.PAY: return inItem.pay_count;
		}

		return inItem.count;
	}

	/// <summary>
	/// The first item whose item_id matches wins, in key-list order. With no match this returns
	/// "0", which Parse stores as 0. The other Get*Count methods differ only in the id they match.
	/// </summary>
	string GetHammerCount(CAT inCategoy)
	{
		SetItemKeys();

		ServerData.LineItem lineItem;

		for (int i = 0; i < keys.Count; i++)
		{
			lineItem = ServerModel.Instance.line_item_set[keys[i]];

			if (lineItem.item_id == HAMMER_ID)
			{
				return GetCategoryCount(lineItem, inCategoy);
			}
		}

		return "0";
	}

	string GetGoldHammerCount(CAT inCategoy)
	{
		SetItemKeys();

		ServerData.LineItem lineItem;

		for (int i = 0; i < keys.Count; i++)
		{
			lineItem = ServerModel.Instance.line_item_set[keys[i]];

			if (lineItem.item_id == HAMMER_GOLD_ID)
			{
				return GetCategoryCount(lineItem, inCategoy);
			}
		}

		return "0";
	}

	string GetChangeCount(CAT inCategoy)
	{
		SetItemKeys();

		ServerData.LineItem lineItem;

		for (int i = 0; i < keys.Count; i++)
		{
			lineItem = ServerModel.Instance.line_item_set[keys[i]];

			if (lineItem.item_id == CHANGE_ID)
			{
				return GetCategoryCount(lineItem, inCategoy);
			}
		}

		return "0";
	}

	string GetShuffleCount(CAT inCategoy)
	{
		SetItemKeys();

		ServerData.LineItem lineItem;

		for (int i = 0; i < keys.Count; i++)
		{
			lineItem = ServerModel.Instance.line_item_set[keys[i]];

			if (lineItem.item_id == SHUFFLE_ID)
			{
				return GetCategoryCount(lineItem, inCategoy);
			}
		}

		return "0";
	}

	string GetEasyModeCount(CAT inCategoy)
	{
		SetItemKeys();

		ServerData.LineItem lineItem;

		for (int i = 0; i < keys.Count; i++)
		{
			lineItem = ServerModel.Instance.line_item_set[keys[i]];

			if (lineItem.item_id == EASY_MODE_ID)
			{
				return GetCategoryCount(lineItem, inCategoy);
			}
		}

		return "0";
	}

	string GetPlusMovesCount(CAT inCategoy)
	{
		SetItemKeys();

		ServerData.LineItem lineItem;

		for (int i = 0; i < keys.Count; i++)
		{
			lineItem = ServerModel.Instance.line_item_set[keys[i]];

			if (lineItem.item_id == PLUS_MOVES_ID)
			{
				return GetCategoryCount(lineItem, inCategoy);
			}
		}

		return "0";
	}

	string GetScoreHunterCount(CAT inCategoy)
	{
		SetItemKeys();

		ServerData.LineItem lineItem;

		for (int i = 0; i < keys.Count; i++)
		{
			lineItem = ServerModel.Instance.line_item_set[keys[i]];

			if (lineItem.item_id == SCORE_HUNTER_ID)
			{
				return GetCategoryCount(lineItem, inCategoy);
			}
		}

		return "0";
	}

	string GetGoldRushCount(CAT inCategoy)
	{
		SetItemKeys();

		ServerData.LineItem lineItem;

		for (int i = 0; i < keys.Count; i++)
		{
			lineItem = ServerModel.Instance.line_item_set[keys[i]];

			if (lineItem.item_id == GOLD_RUSH_ID)
			{
				return GetCategoryCount(lineItem, inCategoy);
			}
		}

		return "0";
	}

	#endregion

	#region SINGLETON INSTANCE

	static UserItem singleton;
	/// <summary>
	/// The instance is created on first access and shared after that. The public constructor still
	/// lets other code create separate instances, each with its own storage.
	/// </summary>
	public static UserItem it
	{
		get 
		{
			if (singleton == null)
			{
				singleton = new UserItem();
			}
			
			return singleton;
		}
	}

	public UserItem()
	{

	}

	#endregion
}
