/*
 * Reads item id strings made of colon-separated numeric fields (type, id, amount) and resolves
 * them to static item data, icon sprites and emoji skill descriptions. Every method parses the
 * string itself, and nothing is cached between calls. Sprite lookups go through AssetManager, and
 * a sprite named "none" is turned into null, so callers check for null rather than for a
 * placeholder.
 */
using System.Text;
using UnityEngine;

public class ItemInfoHandler
{
	/// <summary>
	/// True only for CHARACTER-type ids whose second field lies in the emoji item range, with both
	/// bounds inclusive. The string needs at least two fields, or the indexing throws.
	/// </summary>
	public static bool IsEmojiItem(string inIds)
	{
		var splitDatas = inIds.Split(':');
		int itemType = ExtensionMethod.IntValue(splitDatas[0]);
		int itemId = ExtensionMethod.IntValue(splitDatas[1]);

		if (itemType == ItemType.CHARACTER && 
		    (itemId >= EmojiManager.EMOJI_ITEM_ID && itemId <= EmojiManager.EMOJI_EVENT_ITEM_ID_MAX))
			return true;

		return false;
	}


	/// <summary>
	/// For UTILITY, MATERIAL and MONEY the first field itself is returned. For CHARACTER and every
	/// other type the second field is returned instead.
	/// </summary>
	public static int GetItemType(string inIds)
	{
		var splitDatas = inIds.Split(':');
		switch(ExtensionMethod.IntValue(splitDatas[0])) {
			case ItemType.UTILITY :
			case ItemType.MATERIAL :
			case ItemType.MONEY :
				return ExtensionMethod.IntValue(splitDatas[0]);
			case ItemType.CHARACTER :
			default:
				return ExtensionMethod.IntValue(splitDatas[1]);
		}
	}

	/// <summary>
	/// Chooses its key the same way as GetItemType and looks it up in the static item table.
	/// Returns null when the key is absent.
	/// </summary>
	public static ServerStatic.Item GetItemWithIds(string inIds)
	{
		ServerStatic.Item returnItem = null;
		var splitDatas = inIds.Split(':');
		switch(ExtensionMethod.IntValue(splitDatas[0])) {
			case ItemType.UTILITY :
			case ItemType.MATERIAL :
			case ItemType.MONEY :
				if (Statics.Instance.item.ContainsKey(ExtensionMethod.IntValue(splitDatas[0]))) {
					returnItem = Statics.Instance.item[ExtensionMethod.IntValue(splitDatas[0])];
				}
				break;
			case ItemType.CHARACTER :
			default:
				if (Statics.Instance.item.ContainsKey(ExtensionMethod.IntValue(splitDatas[1]))) {
					returnItem = Statics.Instance.item[ExtensionMethod.IntValue(splitDatas[1])];
				}
				break;
		}
		return returnItem;
	}


	public static Sprite GetItemInfoSpriteWithId(string inIds)
	{
		string iconString = string.Format("itemInfo_{0}", GetItemType(inIds));

		Sprite iconSprite = AssetManager.it.GetSprite(AssetManager.TYPE.ITEM_INFO, iconString);

		return iconSprite.name == "none" ? null : iconSprite;
	}


	/// <summary>
	/// Picks a size tier from the amount in the third field. int.Parse throws here if a field is
	/// not numeric.
	/// </summary>
	public static Sprite GetItemSpriteWithId(string inIds, bool big = false, bool shadow = false)
	{
		var splitDatas = inIds.Split(':');

		int itemType = int.Parse(splitDatas[0]);
		int amount = int.Parse(splitDatas[2]);

		// Tiers by type: UTILITY 150 gives 3, MONEY 999 gives 1 and MATERIAL 4 gives 0. Any other
		// type stays at 0.
		int levelNum = 0;
		switch(itemType)
		{
		case ItemType.UTILITY : 
			if(amount >= 200){
				levelNum = 4;
			}
			else if(amount >= 100){
				levelNum = 3;
			}
			else if(amount >= 30){
				levelNum = 2;
			}
			else if( amount >= 10) {
				levelNum = 1;
			}
			else{
				levelNum = 0;
			}
			break;
		case ItemType.MONEY : 
			if(amount >= 10000){
				levelNum = 4;
			}
			else if(amount >= 5000){
				levelNum = 3;
			}
			else if(amount >= 1000){
				levelNum = 2;
			}
			else if( amount >= 250) {
				levelNum = 1;
			}
			else{
				levelNum = 0;
			}
			break;
		case ItemType.MATERIAL : 
			if(amount >= 100){
				levelNum = 4;
			}
			else if(amount >= 50){
				levelNum = 3;
			}
			else if(amount >= 10){
				levelNum = 2;
			}
			else if( amount >= 5) {
				levelNum = 1;
			}
			else{
				levelNum = 0;
			}
			break;
		}

		string name = AssetManager.it.GetNameFromItemIds(inIds);
		// The name is built from an optional "big_", the base name, "_level" only when the level
		// is above 0, and an optional "_s". For example, big with shadow at level 3 gives
		// "big_<name>_3_s".
		StringBuilder sb = new StringBuilder();
		if (big) sb.Append("big_");
		sb.Append(name);
		if( levelNum > 0)
			sb.AppendFormat("_{0}", levelNum);
		if (shadow)
			sb.Append("_s");
		
		Sprite sprite = AssetManager.it.GetSprite(AssetManager.TYPE.ITEM, inIds, true, 1.0f, true, sb.ToString());
		
		return sprite.name == "none" ? null : sprite;
	}
	
	public static string GetBasicSkillInfo(EmojiData inData)
	{
		// The level is clamped to 0..MAX_LEVEL, so the ruleValue and active arrays must hold
		// MAX_LEVEL+1 entries.
		int level = Mathf.Clamp(inData.level, 0, EmojiManager.MAX_LEVEL);

		var ruleValue = inData.basic_skill_data.ruleValue[level];
		var activeValue = inData.basic_skill_data.active[level];

		var desc = EmojiManager.it.GetSkillDesc(inData.basic_skill_data.skill_new_desc,
			inData.basic_skill_data.skill_name, ruleValue, activeValue );
		return desc;
	}

	public static string GetSpecialSkillInfo(EmojiData inData)
	{
		// Same clamp and indexing as the basic skill, applied to the special skill data.
		int level = Mathf.Clamp(inData.level, 0, EmojiManager.MAX_LEVEL);
		
		var ruleValue = inData.special_skill_data.ruleValue[level];
		var activeValue = inData.special_skill_data.active[level];
		
		var desc = EmojiManager.it.GetSkillDesc(inData.special_skill_data.skill_new_desc,
		                                        inData.special_skill_data.skill_name, ruleValue, activeValue );
		return desc;
	}

	public static Sprite GetSkillSpriteBGWithType(EmojiSkillData inData)
	{
		// The background icon is chosen by the integer value of the skill state; the icon below is
		// chosen by skillIndex.
		Sprite sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, string.Format("skill_icon/icon_skill_bg_{0}", (int)inData.state));
		return sprite.name == "none" ? null : sprite;
	}
	
	public static Sprite GetSkillSpriteWithType(EmojiSkillData inData)
	{
		Sprite sprite = AssetManager.it.GetSprite(AssetManager.TYPE.EMOJI, string.Format("skill_icon/icon_skill_{0}", (int)inData.skillIndex));
		return sprite.name == "none" ? null : sprite;
	}
}
