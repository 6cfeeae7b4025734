/*
 * Turns item changes into Growthy item log records and hands them to LogManager.SendItemLog. Every
 * public method fills the same record shape: a CHANGE tag, a SUCCESS result, and a category and
 * names derived from the numeric item id. The methods differ only in reason, detail and signed
 * count, with gains positive and uses or combine materials negative. The private helpers map an id
 * to a category and a log name. Ids that match no known range or case get a null name, and those
 * records are dropped instead of sent.
 */
using UnityEngine;
using Growthy;

public static class ItemLogHelper {

	/// <summary>
	/// Logs a purchase; the count defaults to 1 and is logged as given.
	/// </summary>
	public static void BuyItemLog(int inId, int inCount = 1)
	{
		//구매로 획득할 경우 event에서 발생 시키지 않고 여기서 함께 발송 하도록 한다.
		Growthy.ItemLog log = new Growthy.ItemLog();
		
		log.L_TAG = Growthy.ItemLog.ETag.CHANGE;
		log.L_ICAT = GetCategory(inId);
		log.L_RSLT = Growthy.ItemLog.ERslt.SUCCESS;
		log.L_RSN =  Growthy.ItemLog.ERsn.BUY_ITEM;
		log.L_ITEM = GetSubItemName(inId);
		// Must come after L_ITEM because the code name is derived from it, so "MATERIAL_2005"
		// becomes "NAME_MATERIAL_2005".
		log.L_ITEM_NM = GetSubItemCodeName(log.L_ITEM);
		log.L_ITEM_C = inCount;
		
		// A null name means GetSubItemName did not recognise the id, so nothing is sent.
		if (log.L_ITEM != null)
			LogManager.SendItemLog(log);
	}

	/// <summary>
	/// Like BuyItemLog but carries a reason detail and has no default count.
	/// </summary>
	public static void BuyPackageItemLog(int inId, int inCount, Growthy.ItemLog.ERsnDtl inDetail)
	{
		//구매로 획득할 경우 event에서 발생 시키지 않고 여기서 함께 발송 하도록 한다.
		Growthy.ItemLog log = new Growthy.ItemLog();
		
		log.L_TAG = Growthy.ItemLog.ETag.CHANGE;
		log.L_ICAT = GetCategory(inId);
		log.L_RSLT = Growthy.ItemLog.ERslt.SUCCESS;
		log.L_RSN =  Growthy.ItemLog.ERsn.BUY_ITEM;
		log.L_RSN_DTL = inDetail;
		log.L_ITEM = GetSubItemName(inId);
		log.L_ITEM_NM = GetSubItemCodeName(log.L_ITEM);
		log.L_ITEM_C = inCount;
		
		if (log.L_ITEM != null)
			LogManager.SendItemLog(log);
	}
	
	/// <summary>
	/// The decrement is passed as a positive number and stored negated, so 2 is logged as -2.
	/// </summary>
	public static void UseItemLog(int inId, int inDecCount = 1)
	{
		//아이템 사용시에는 event에서 발생 시키지 않고 여기서 함께 발송 하도록 한다.
		
		Growthy.ItemLog log = new Growthy.ItemLog();
		
		log.L_TAG = Growthy.ItemLog.ETag.CHANGE;
		log.L_ICAT = GetCategory(inId);
		log.L_RSLT = Growthy.ItemLog.ERslt.SUCCESS;
		log.L_RSN =  Growthy.ItemLog.ERsn.USE_ITEM;
		log.L_ITEM = GetSubItemName(inId);
		log.L_ITEM_NM = GetSubItemCodeName(log.L_ITEM);
		log.L_ITEM_C = -inDecCount;
		
		if (log.L_ITEM != null)
			LogManager.SendItemLog(log);
	}
	
	/// <summary>
	/// Logs a gacha result; RouletteRewardLog uses the same GACHA reason.
	/// </summary>
	public static void CharacterGachaLog(int inId, Growthy.ItemLog.ERsnDtl inDetail, int inCount = 1)
	{
		Growthy.ItemLog log = new Growthy.ItemLog();
		
		log.L_TAG = Growthy.ItemLog.ETag.CHANGE;
		log.L_ICAT = GetCategory(inId);
		log.L_RSLT = Growthy.ItemLog.ERslt.SUCCESS;
		log.L_RSN_DTL = inDetail;
		log.L_RSN =  Growthy.ItemLog.ERsn.GACHA;
		log.L_ITEM = GetSubItemName(inId);
		log.L_ITEM_NM = GetSubItemCodeName(log.L_ITEM);
		log.L_ITEM_C = inCount;
		
		if (log.L_ITEM != null)
			LogManager.SendItemLog(log);
	}
	
	/// <summary>
	/// Free grants are logged as EVENT_ADMIN with the caller's detail.
	/// </summary>
	public static void FreeItemLog(int inId, Growthy.ItemLog.ERsnDtl inDetail, int inCount = 1)
	{
		Growthy.ItemLog log = new Growthy.ItemLog();
		
		log.L_TAG = Growthy.ItemLog.ETag.CHANGE;
		log.L_ICAT = GetCategory(inId);
		log.L_RSLT = Growthy.ItemLog.ERslt.SUCCESS;
		log.L_RSN_DTL = inDetail;
		log.L_RSN =  Growthy.ItemLog.ERsn.EVENT_ADMIN;
		log.L_ITEM = GetSubItemName(inId);
		log.L_ITEM_NM = GetSubItemCodeName(log.L_ITEM);
		log.L_ITEM_C = inCount;

		if (log.L_ITEM != null)
			LogManager.SendItemLog(log);
	}
	
	public static void RouletteRewardLog(int inId, Growthy.ItemLog.ERsnDtl inDetail, int inCount = 1)
	{
		Growthy.ItemLog log = new Growthy.ItemLog();
		
		log.L_TAG = Growthy.ItemLog.ETag.CHANGE;
		log.L_ICAT = GetCategory(inId);
		log.L_RSLT = Growthy.ItemLog.ERslt.SUCCESS;
		log.L_RSN_DTL = inDetail;
		log.L_RSN =  Growthy.ItemLog.ERsn.GACHA;
		log.L_ITEM = GetSubItemName(inId);
		log.L_ITEM_NM = GetSubItemCodeName(log.L_ITEM);
		log.L_ITEM_C = inCount;
		
		if (log.L_ITEM != null)
			LogManager.SendItemLog(log);
	}
	
	/// <summary>
	/// The detail is fixed to STAGE_CLEAR.
	/// </summary>
	public static void StageClearRewardLog(int inId, int inCount = 1)
	{
		Growthy.ItemLog log = new Growthy.ItemLog();
		
		log.L_TAG = Growthy.ItemLog.ETag.CHANGE;
		log.L_ICAT = GetCategory(inId);
		log.L_RSLT = Growthy.ItemLog.ERslt.SUCCESS;
		log.L_RSN =  Growthy.ItemLog.ERsn.EVENT_ADMIN;
		log.L_RSN_DTL = Growthy.ItemLog.ERsnDtl.STAGE_CLEAR;
		log.L_ITEM = GetSubItemName(inId);
		log.L_ITEM_NM = GetSubItemCodeName(log.L_ITEM);
		log.L_ITEM_C = inCount;
		
		if (log.L_ITEM != null)
			LogManager.SendItemLog(log);
	}
	
	/// <summary>
	/// Logs one character consumed as combine material, so the count is fixed at -1.
	/// GetCharacterCombine logs the resulting character at +1.
	/// </summary>
	public static void UseCharacterCombine(int inId)
	{
		Growthy.ItemLog log = new Growthy.ItemLog();
		
		log.L_TAG = Growthy.ItemLog.ETag.CHANGE;
		log.L_ICAT = GetCategory(inId);
		log.L_RSLT = Growthy.ItemLog.ERslt.SUCCESS;
		log.L_RSN =  Growthy.ItemLog.ERsn.COMBINE_MATERIAL;
		log.L_ITEM = GetSubItemName(inId);
		log.L_ITEM_NM = GetSubItemCodeName(log.L_ITEM);
		log.L_ITEM_C = -1;
		
		if (log.L_ITEM != null)
			LogManager.SendItemLog(log);
	}
	
	public static void GetCharacterCombine(int inId, Growthy.ItemLog.ERsnDtl inDetail)
	{
		Growthy.ItemLog log = new Growthy.ItemLog();
		
		log.L_TAG = Growthy.ItemLog.ETag.CHANGE;
		log.L_ICAT = GetCategory(inId);
		log.L_RSLT = Growthy.ItemLog.ERslt.SUCCESS;
		log.L_RSN =  Growthy.ItemLog.ERsn.COMBINE_RESULT;
		log.L_RSN_DTL = inDetail;
		log.L_ITEM = GetSubItemName(inId);
		log.L_ITEM_NM = GetSubItemCodeName(log.L_ITEM);
		log.L_ITEM_C = 1;
		
		if (log.L_ITEM != null)
			LogManager.SendItemLog(log);
	}
	
	/// <summary>
	/// Logs power-up material spent; the count is negated like in UseItemLog.
	/// </summary>
	public static void UseMaterial(int inId, int inDecCount)
	{
		Growthy.ItemLog log = new Growthy.ItemLog();
		
		log.L_TAG = Growthy.ItemLog.ETag.CHANGE;
		log.L_ICAT = GetCategory(inId);
		log.L_RSLT = Growthy.ItemLog.ERslt.SUCCESS;
		log.L_RSN =  Growthy.ItemLog.ERsn.POWERUP_MATERIAL;
		log.L_ITEM = GetSubItemName(inId);
		log.L_ITEM_NM = GetSubItemCodeName(log.L_ITEM);
		log.L_ITEM_C = -inDecCount;
		
		if (log.L_ITEM != null)
			LogManager.SendItemLog(log);
	}
	
	/// <summary>
	/// Logged as EVENT_ADMIN with the caller's detail and count.
	/// </summary>
	public static void CharacterSkillLog(int inId, Growthy.ItemLog.ERsnDtl inDetail, int inCount)
	{
		Growthy.ItemLog log = new Growthy.ItemLog();
		
		log.L_TAG = Growthy.ItemLog.ETag.CHANGE;
		log.L_ICAT = GetCategory(inId);
		log.L_RSLT = Growthy.ItemLog.ERslt.SUCCESS;
		log.L_RSN =  Growthy.ItemLog.ERsn.EVENT_ADMIN;
		log.L_RSN_DTL = inDetail;
		log.L_ITEM = GetSubItemName(inId);
		log.L_ITEM_NM = GetSubItemCodeName(log.L_ITEM);
		log.L_ITEM_C = inCount;
		
		if (log.L_ITEM != null)
			LogManager.SendItemLog(log);
	}
	
	/// <summary>
	/// General form where the caller picks both reason and detail. The count is logged unchanged,
	/// so its sign is the caller's choice.
	/// </summary>
	public static void GetItemMessage(int inId, Growthy.ItemLog.ERsn inReason, Growthy.ItemLog.ERsnDtl inDetail, int inCount)
	{
		Growthy.ItemLog log = new Growthy.ItemLog();
		
		log.L_TAG = Growthy.ItemLog.ETag.CHANGE;
		log.L_ICAT = GetCategory(inId);
		log.L_RSLT = Growthy.ItemLog.ERslt.SUCCESS;
		log.L_RSN =  inReason;
		log.L_RSN_DTL = inDetail;
		log.L_ITEM = GetSubItemName(inId);
		log.L_ITEM_NM = GetSubItemCodeName(log.L_ITEM);
		log.L_ITEM_C = inCount;
		
		if (log.L_ITEM != null)
			LogManager.SendItemLog(log);
	}
	
	/// <summary>
	/// The 2000..3000 range (inclusive) is checked first, so an id inside both it and the emoji
	/// range counts as material. Anything outside both ranges is consumption.
	/// </summary>
	static Growthy.ItemLog.EIcat GetCategory(int inId)
	{
		if (inId >= 2000 && inId <= 3000)
			return Growthy.ItemLog.EIcat.MATERIAL;
		else if (inId >= EmojiManager.EMOJI_ITEM_ID && inId <= EmojiManager.EMOJI_EVENT_ITEM_ID_MAX)
			return Growthy.ItemLog.EIcat.CHARACTER;
		else
			return Growthy.ItemLog.EIcat.CONSUMPTION;
	}

	/// <summary>
	/// Passes null through so that an unknown item stays unsent.
	/// </summary>
	static string GetSubItemCodeName(string inName)
	{
		if (inName == null)
			return null;

		return string.Format("NAME_{0}", inName);
	}
	
	/// <summary>
	/// Range ids become "&lt;EItem name&gt;_&lt;id&gt;", so 2005 gives "MATERIAL_2005". The switch
	/// maps fixed ids to EItem names, with 4001 to 4003 giving GACHA followed by 1 to 3. Any other
	/// id, such as 15, returns null.
	/// </summary>
	static string GetSubItemName(int inId)
	{
		string logItemId = null;
		
		if (inId >= 2000 && inId <= 3000) {
			logItemId = string.Format("{0}_{1}", Growthy.ItemLog.EItem.MATERIAL.ToString(), inId);	
		}
		else if (inId >= EmojiManager.EMOJI_ITEM_ID && inId <= EmojiManager.EMOJI_EVENT_ITEM_ID_MAX) {
			logItemId = string.Format("{0}_{1}", Growthy.ItemLog.EItem.CHARACTER.ToString(), inId);	
		}
		else {
			switch(inId)
			{
				case 11 : // PangHammer
					logItemId = Growthy.ItemLog.EItem.PANG_HAMMER.ToString();
					break;
				case 12 : // Change
					logItemId = Growthy.ItemLog.EItem.CHANGE.ToString();
					break;
				case 13 : // Swap
					logItemId = Growthy.ItemLog.EItem.Wave.ToString();
					break;
				case 14: // GoldPangHammer
					logItemId = Growthy.ItemLog.EItem.GOLD_PANG_HAMMER.ToString();
					break;
					
				case 51 : // PlusMoves
					logItemId = Growthy.ItemLog.EItem.PLUS_MOVES.ToString();
					break;
				case 52 : // EasyMode
					logItemId = Growthy.ItemLog.EItem.EASY_MODE.ToString();
					break;
				case 53 : // ScoreHunter
					logItemId = Growthy.ItemLog.EItem.SCORE_HUNTER.ToString();
					break;
				case 54 : // GoldRush
					logItemId = Growthy.ItemLog.EItem.GOLD_RUSH.ToString();
					break;
					
				case 4001: // Gacha 1
					logItemId = string.Format("{0}{1}", Growthy.ItemLog.EItem.GACHA.ToString(), "1");
					break;
				case 4002: // Gacha 2
					logItemId = string.Format("{0}{1}", Growthy.ItemLog.EItem.GACHA.ToString(), "2");
					break;
				case 4003: // Gacha 3
					logItemId = string.Format("{0}{1}", Growthy.ItemLog.EItem.GACHA.ToString(), "3");
					break;
			}
		}
		
		return logItemId;
	}
}
