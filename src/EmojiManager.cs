using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using AldeLia;

/// <summary>
/// Emoji characters: the list built from the animal_friends table and the user's line items, the
/// equipped character (selectEmoji), its skills in play and at the result, the gacha draw and the
/// map buttons that open the character screen.
/// </summary>
public class EmojiManager : SYTARABehaviour
{
	/// <summary>
	/// gacha_reward product_id of the draws (the mix rows use the global ProductID, 201 to 401).
	/// </summary>
	public enum ProductID
	{
		NORMAL = 1,
		PRIMIUM = 2,
		PRIMIUM5 = 3,
		NORMAL_FREE = 4,
		PRIMIUM_FREE = 5,
		EVENT = 6,
		EVENT5 = 7,
	}

	/// <summary>
	/// character_skill.skill; the number also names the icon "skill_icon/icon_skill_{n}". A
	/// GameResult skill with Hammer, Shuffle, Change or GoldHammer gives that item.
	/// </summary>
	public enum SkillIndex
	{
		None = 0,
		ScoreHunter,		// 1
		GoldRush,			// 2
		PlusTurn3,			// 3
		EasyMode,			// 4
		Shuffle,			// 5
		Change,				// 6
		Hammer,				// 7
		GoldHammer,			// 8
		Wave,				// 9
		Coin,				// 10
		Heart,				// 11
		Cash,				// 12
		Material,			// 13
		Score,				// 14
		ScoreHunterUpgrade,	// 15
		GoldRushUpgrade,	// 16
		PlusTurn3Upgrade,	// 17
		EasyModeUpgrade,	// 18
	}

	/// <summary>
	/// Cash to GoldHammer are also the order of EmojiRewardInfoItem.items (index 0 to 6).
	/// </summary>
	public enum RewardType
	{
		None = 0,
		Cash,
		Coin,
		Heart,
		Hammer,
		Shuffle,
		Change,
		GoldHammer,
		Material,
		Score,
	}

	/// <summary>
	/// 0-based; EmojiData.grade is 1-based (1 bronze, 2 silver, 3 gold).
	/// </summary>
	public enum Grade
	{
		BRONZE = 0,
		SILVER,
		GOLD,
	}

	/// <summary>
	/// character_skill.timing: when the skill acts. The number also names the icon background.
	/// </summary>
	public enum State
	{
		None = 0,
		GameStart,
		GamePlay,
		GameResult,
	}

	/// <summary>
	/// character_skill.condition: what fills the gauge of a GamePlay skill (StaticCount: a fixed
	/// number of uses).
	/// </summary>
	public enum Rule
	{
		None = 0,
		Turn,
		Block,
		TargetBlock,
		StaticCount,
	}

	/// <summary>
	/// character_skill.mode: the UI the skill belongs to (상단, 하단, 상,하단 모두).
	/// </summary>
	public enum Position
	{
		None = 0,
		Top,
		Bottom,
		All,
	}

	public enum PurchaseType
	{
		Upgrade = 0,
		Mix,
	}

	/// <summary>
	/// gacha_reward.position: 1 is listed in the gacha popup.
	/// </summary>
	public enum RatePosition
	{
		None = 0,
		Gacha,
		Mix,
	}

	public const int MAX_LEVEL = 5;							// ruleValue/active hold MAX_LEVEL + 1 values
	public const int MAX_DISPLAY_HAVE_COUNT = 99;
	public const int MAX_RESOURCE_COUNT = 10;				// PopupMaterialInfo.MAX_MATERIAL_COUNT
	public const int NORMAL_COUPON = 4001;					// line item ids of the gacha coupons
	public const int PREMIUM_COUPON = 4002;
	public const int PREMIUM5_COUPON = 4003;
	public const int RESOURCE_START_ID = 2000;				// materials are 2001 ... 2999
	public const int RESOURCE_END_ID = 3000;
	public const int EMOJI_ITEM_ID = 5000;					// characters are 5001 ... 5999
	public const int EMOJI_EVENT_ITEM_ID_MIN = 5500;		// event characters 5500 ... 5999
	public const int EMOJI_EVENT_ITEM_ID_MAX = 5999;
	public const int CAN_USE_STAGE_MIN = 4;					// 스테이지 5 부터 사용 가능
	public const int TUTORIAL_RULE_VALUE = 10;
	public const int TUTORIAL_EMOJI_ID = 5008;				// PopupTutorial.TUTORIAL_EMOJI_ID
	public static readonly bool FREE_USE = false;

	// 선택한 이모지 저장 키 (PopupEmoji.OnQuit, "id:level")
	private const string SELECT_EMOJI_KEY = "SelectEmojiID";

	// line item ids of the items a result skill gives
	private const string HAMMER_ID = "11";
	private const string CHANGE_ID = "12";
	private const string SHUFFLE_ID = "13";
	private const string HAMMER_GOLD_ID = "14";

	#region Singleton
	private static EmojiManager _instance;

	public static EmojiManager it
	{
		get
		{
			if (_instance == null)
			{
				_instance = SYTARACommon.CreateSingleton<EmojiManager>("(Singleton)EmojiManager");
			}
			return _instance;
		}
	}
	#endregion

	public List<EmojiData> emojiList = new List<EmojiData>();			// 전체 이모지 (보유 여부 포함)
	public List<EmojiData> emojiGrowthyList = new List<EmojiData>();	// 보유 이모지 (Growthy 로그)

	public EmojiData selectEmoji = new EmojiData();						// 장착 이모지
	public EmojiData originEmoji = new EmojiData();						// 게임 중 튜토리얼 이모지로 바뀌기 전의 장착 이모지

	public Button btnEmoji;
	public Button btnEmojiEvent;

	#region List
	/// <summary>
	/// Rebuilds emojiList from animal_friends (enabled rows this client version can show, by id)
	/// and the user's line items: count is haveCount, data the level. With refresh, selectEmoji
	/// and originEmoji are pointed at the new objects of the same id.
	/// </summary>
	public void CreateEmojiList(bool refresh = false)
	{
		emojiList.Clear();

		List<ServerStatic.AnimalFriends> rows = GetAnimalFriends();
		for (int i = 0; i < rows.Count; i++)
		{
			emojiList.Add(CreateEmojiData(rows[i]));
		}

		if (refresh)
		{
			selectEmoji = GetNewEmoji(selectEmoji);
			originEmoji = GetNewEmoji(originEmoji);
		}
	}

	/// <summary>
	/// The owned characters, built anew from the tables and items; emojiList is left as it is.
	/// </summary>
	public void CreateEmojiGrowthyList()
	{
		emojiGrowthyList.Clear();

		List<ServerStatic.AnimalFriends> rows = GetAnimalFriends();
		for (int i = 0; i < rows.Count; i++)
		{
			EmojiData data = CreateEmojiData(rows[i]);
			if (data.haveCount > 0)
			{
				emojiGrowthyList.Add(data);
			}
		}
	}

	/// <summary>
	/// The list object with this id (the list is built first if it is empty), or null.
	/// </summary>
	public EmojiData GetEmoji(int id)
	{
		if (emojiList.Count <= 0)
		{
			CreateEmojiList();
		}

		for (int i = 0; i < emojiList.Count; i++)
		{
			if (emojiList[i].id == id)
			{
				return emojiList[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Refreshes the list and keeps selectEmoji on an owned character: with none equipped, the one
	/// saved under "SelectEmojiID" is taken; one no longer owned is taken off. ServerModel calls it
	/// whenever the user's flags are loaded, so the saved choice is back before any screen reads it.
	/// </summary>
	public void CheckSelectEmoji()
	{
		CreateEmojiList(true);

		if (selectEmoji.id <= 0)
		{
			EmojiData data = GetEmoji(GetSavedEmojiID());
			if (data != null)
			{
				selectEmoji = data;
			}
		}

		if (selectEmoji.id > 0 && selectEmoji.haveCount <= 0)
		{
			selectEmoji = new EmojiData();
		}
	}

	/// <summary>
	/// A character the user does not own yet, the highest grade first, from those the normal and
	/// premium draws give; an empty EmojiData when the user owns them all.
	/// </summary>
	public EmojiData GetRecommendEmoji()
	{
		if (emojiList.Count <= 0)
		{
			CreateEmojiList();
		}

		EmojiData recommend = new EmojiData();
		for (int i = 0; i < emojiList.Count; i++)
		{
			EmojiData data = emojiList[i];
			if (data.haveCount > 0 || data.event_list > 0 || data.id >= EMOJI_EVENT_ITEM_ID_MIN)
			{
				continue;
			}

			if (recommend.id == 0 || data.grade > recommend.grade)
			{
				recommend = data;
			}
		}

		return recommend;
	}

	/// <summary>
	/// The user's line item with this item id, or null; with haveOnly also null when its count is
	/// 0.
	/// </summary>
	public ServerData.LineItem GetEmojiLineItem(int id, bool haveOnly = false)
	{
		string itemID = id.ToString();
		foreach (ServerData.LineItem lineItem in ServerModel.Instance.line_item_set.Values)
		{
			if (lineItem != null && lineItem.item_id == itemID)
			{
				if (haveOnly && lineItem.count.ToInt() <= 0)
				{
					return null;
				}
				return lineItem;
			}
		}

		return null;
	}

	private List<ServerStatic.AnimalFriends> GetAnimalFriends()
	{
		List<ServerStatic.AnimalFriends> rows = new List<ServerStatic.AnimalFriends>();
		foreach (ServerStatic.AnimalFriends row in Statics.Instance.animal_friends.Values)
		{
			if (row == null || row.enable <= 0)
			{
				continue;
			}

			// A character newer than this client is not shown.
			if (!row.google_c_ver.IsNullOrEmpty() && SYTARACommon.CompareVersionLessThan(Config.CLIENT_VERSION, row.google_c_ver))
			{
				continue;
			}

			rows.Add(row);
		}

		rows.Sort((ServerStatic.AnimalFriends r1, ServerStatic.AnimalFriends r2) => { return r1.animal_friends_item_id.CompareTo(r2.animal_friends_item_id); });
		return rows;
	}

	private EmojiData CreateEmojiData(ServerStatic.AnimalFriends row)
	{
		EmojiData data = new EmojiData();

		data.id = row.animal_friends_item_id;
		data.name = GetText(row.name);
		data.name_animal = GetText(row.name_animal);
		data.img_name = row.img_name;
		data.grade = row.grade;
		data.basic_skill = row.basic_skill;
		data.special_skill = row.special_skill;
		data.upgrade_req = row.upgrade_req;
		data.basic_chance = row.basic_chance;
		data.basic_num = row.basic_num;
		data.special_chance = row.special_chance;
		data.special_num = row.special_num;
		data.google_c_ver = row.google_c_ver;
		data.ios_c_ver = row.ios_c_ver;
		data.event_list = row.event_list;
		data.country = row.country;

		ServerData.LineItem lineItem = GetEmojiLineItem(data.id);
		if (lineItem != null)
		{
			data.haveCount = lineItem.count.ToInt();
			data.level = Mathf.Clamp(lineItem.data.ToInt(), 0, MAX_LEVEL);
		}

		data.basic_skill_data = CreateSkillData(data.basic_skill, data.basic_chance, data.basic_num);
		data.special_skill_data = CreateSkillData(data.special_skill, data.special_chance, data.special_num);

		return data;
	}

	/// <summary>
	/// From the character_skill row; ruleValue per level comes from the character's chance and
	/// active from its num ("v0:v1:...:v5", a shorter list repeats its last value). A skill id
	/// without a row gives a skill that is off.
	/// </summary>
	private EmojiSkillData CreateSkillData(int skillID, string chance, string num)
	{
		EmojiSkillData skill = new EmojiSkillData();
		skill.skill_desc = string.Empty;
		skill.skill_desc_short = string.Empty;
		skill.skill_name = string.Empty;
		skill.skill_new_desc = string.Empty;
		skill.skill_new_desc_short = string.Empty;

		if (skillID <= 0 || !Statics.Instance.character_skill.ContainsKey(skillID))
		{
			return skill;
		}

		ServerStatic.CharacterSkill row = Statics.Instance.character_skill[skillID];

		skill.on = true;
		skill.pos = (Position)row.mode;
		skill.state = (State)row.timing;
		skill.rule = (Rule)row.condition;
		skill.skillIndex = (SkillIndex)row.skill;
		skill.descIndex = row.id;
		skill.skill_name = GetText(row.skill_text);
		skill.skill_desc = GetText(row.desc_l);
		skill.skill_desc_short = GetText(row.desc_s);
		skill.skill_new_desc = row.desc_l;
		skill.skill_new_desc_short = row.desc_s;

		SetLevelValues(skill.ruleValue, chance);
		SetLevelValues(skill.active, num);

		return skill;
	}

	private void SetLevelValues(int[] values, string str)
	{
		if (str.IsNullOrEmpty())
		{
			return;
		}

		string[] parts = str.Split(':');
		for (int i = 0; i < values.Length; i++)
		{
			values[i] = parts[Mathf.Min(i, parts.Length - 1)].ToInt();
		}
	}

	private EmojiData GetNewEmoji(EmojiData data)
	{
		if (data == null || data.id <= 0)
		{
			return data;
		}

		EmojiData newData = GetEmoji(data.id);
		return newData != null ? newData : data;
	}

	private int GetSavedEmojiID()
	{
		string value = null;
		for (int i = 0; i < ServerModel.Instance.line_user_flag_list.Count; i++)
		{
			if (ServerModel.Instance.line_user_flag_list[i].key == SELECT_EMOJI_KEY)
			{
				value = ServerModel.Instance.line_user_flag_list[i].value;
			}
		}

		if (value.IsNullOrEmpty())
		{
			return 0;
		}

		return value.Split(':')[0].ToInt();
	}

	private string GetText(string key)
	{
		if (key == null)
		{
			return string.Empty;
		}

		if (Statics.Instance.locale == null)
		{
			return key;
		}

		return Statics.Instance.locale.GetText(key);
	}
	#endregion

	#region Skill Desc
	/// <summary>
	/// The skill name over the description, whose {0} is the rule value and {1} the active value.
	/// </summary>
	public string GetSkillDesc(string desc, string name, int ruleValue, int active)
	{
		return string.Format("{0}\n{1}", name, GetSkillDescShort(desc, ruleValue, active));
	}

	public string GetSkillDescShort(string desc, int ruleValue, int active)
	{
		return string.Format(GetText(desc), ruleValue, active);
	}
	#endregion

	#region Skill
	/// <summary>
	/// Runs the skills of the equipped character that act in this state: GameStart sets the
	/// passive item (or its upgrade when the same item is already chosen), GamePlay fills the
	/// gauge and readies the skill, GameResult draws the rewards, gives them and returns them.
	/// init marks the call at the start of a stage.
	/// </summary>
	public List<EmojiRewardData> CheckSkill(GameController gc, Position pos, State state, bool init = false)
	{
		List<EmojiRewardData> rewardList = new List<EmojiRewardData>();

		EmojiData data = selectEmoji;
		if (data == null || data.id <= 0)
		{
			return rewardList;
		}

		if (data.basic_skill > 0)
		{
			CheckSkill(gc, data, data.basic_skill_data, pos, state, rewardList);
		}

		if (data.special_skill > 0)
		{
			CheckSkill(gc, data, data.special_skill_data, pos, state, rewardList);
		}

		if (rewardList.Count > 0)
		{
			SendReward(rewardList);
		}

		return rewardList;
	}

	/// <summary>
	/// Uses the readied skill (EmojiCharacter tap): Change and the hammers enter the item mode of
	/// the board, which resets the skill when the item is used; Shuffle and Wave run at once.
	/// </summary>
	public void UseSkill(GameController gc)
	{
		EmojiData data = selectEmoji;
		if (data == null || data.id <= 0 || data.activeSkillIdx == SkillIndex.None)
		{
			return;
		}

		EmojiSkillData skill = GetPlaySkill(data, data.activeSkillIdx);
		if (skill != null)
		{
			if (skill.rule == Rule.StaticCount)
			{
				GameState.getEmojiStaticCount -= 1;
				if (gc.character != null)
				{
					gc.character.ChangeRemainCount(GameState.getEmojiStaticCount);
				}
			}
			else
			{
				ResetRuleCount(data, skill.rule);
			}
		}

		switch (data.activeSkillIdx)
		{
			case SkillIndex.Change:
				gc.OnEmojiChange();
				break;
			case SkillIndex.Hammer:
				gc.OnEmojiPangHammer();
				break;
			case SkillIndex.GoldHammer:
				gc.OnEmojiGoldHammer();
				break;
			case SkillIndex.Shuffle:
				ResetActiveSkill(gc, data);
				gc.OnEmojiShuffle();
				break;
			case SkillIndex.Wave:
				ResetActiveSkill(gc, data);
				gc.OnEmojiWave();
				break;
		}
	}

	private void CheckSkill(GameController gc, EmojiData data, EmojiSkillData skill, Position pos, State state, List<EmojiRewardData> rewardList)
	{
		if (skill == null || !skill.on || skill.state != state)
		{
			return;
		}

		if (pos != Position.All && skill.pos != Position.All && skill.pos != pos)
		{
			return;
		}

		int level = Mathf.Clamp(data.level, 0, MAX_LEVEL);

		switch (state)
		{
			case State.GameStart:
				StartSkill(skill);
				break;
			case State.GamePlay:
				PlaySkill(gc, data, skill, level);
				break;
			case State.GameResult:
				ResultSkill(skill, level, rewardList);
				break;
		}
	}

	private void StartSkill(EmojiSkillData skill)
	{
		switch (skill.skillIndex)
		{
			case SkillIndex.ScoreHunter:
				if (GameState.HasPassiveItem(GameState.PASSIVE_SCOREHUNTER))
					GameState.isScoreHunterUpgrade = true;
				else
					GameState.AddPassiveItem(GameState.EMOJI_SCOREHUNTER);
				break;
			case SkillIndex.GoldRush:
				if (GameState.HasPassiveItem(GameState.PASSIVE_GOLDRUSH))
					GameState.isGoldRushUpgrade = true;
				else
					GameState.AddPassiveItem(GameState.EMOJI_GOLDRUSH);
				break;
			case SkillIndex.PlusTurn3:
				if (GameState.HasPassiveItem(GameState.PASSIVE_ADDTURN))
					GameState.isPlusTurn3Upgrade = true;
				else
					GameState.AddPassiveItem(GameState.EMOJI_ADDTURN);
				break;
			case SkillIndex.EasyMode:
				if (GameState.HasPassiveItem(GameState.PASSIVE_EASYMODE))
					GameState.isEasyModeUpgrade = true;
				else
					GameState.AddPassiveItem(GameState.EMOJI_EASYMODE);
				break;
		}
	}

	/// <summary>
	/// StaticCount is ready while uses are left. The other rules show their count on the gauge and
	/// ready the skill once it reaches ruleValue (TUTORIAL_RULE_VALUE blocks in a tutorial). A
	/// readied skill waits for its use.
	/// </summary>
	private void PlaySkill(GameController gc, EmojiData data, EmojiSkillData skill, int level)
	{
		if (data.activeSkillIdx != SkillIndex.None)
		{
			return;
		}

		if (skill.rule == Rule.StaticCount)
		{
			if (GameState.getEmojiStaticCount > 0)
			{
				data.activeSkillIdx = skill.skillIndex;
			}
			return;
		}

		if (skill.rule == Rule.None)
		{
			return;
		}

		int max = data.tutorial ? TUTORIAL_RULE_VALUE : skill.ruleValue[level];
		int count = GetRuleCount(data, skill.rule);

		if (gc.character != null)
		{
			gc.character.SetGaugeCurrent(count);
		}

		if (max > 0 && count >= max)
		{
			data.activeSkillIdx = skill.skillIndex;
			data.cur_animation = "Unit_Skill_Select_2";
			SoundManager.it.PlaySFX("sfx_character_skill_ready", false);
			if (gc.character != null)
			{
				gc.character.SetSelectAnimation("Unit_Skill_Select_2", null, null);
			}
		}
	}

	/// <summary>
	/// ruleValue is the chance in percent and active the count. Coin goes to getEmojiCoin and Score
	/// to the score here; hearts are given by the result popup, the rest by SendReward.
	/// </summary>
	private void ResultSkill(EmojiSkillData skill, int level, List<EmojiRewardData> rewardList)
	{
		RewardType type = GetRewardType(skill.skillIndex);
		int chance = skill.ruleValue[level];
		int count = skill.active[level];

		if (type == RewardType.None || count <= 0 || Random.Range(0, 100) >= chance)
		{
			return;
		}

		EmojiRewardData reward = new EmojiRewardData();
		reward.type = type;
		reward.count = count;
		reward.text = string.Format("+{0}", count);

		switch (type)
		{
			case RewardType.Cash:
			case RewardType.Coin:
			case RewardType.Heart:
			case RewardType.Hammer:
			case RewardType.Shuffle:
			case RewardType.Change:
			case RewardType.GoldHammer:
				reward.index = (int)type - (int)RewardType.Cash;
				break;
			case RewardType.Material:
				// The material's item id is the num of the skill row; index is its icon.
				reward.index = Mathf.Max(Statics.Instance.character_skill[skill.descIndex].num - RESOURCE_START_ID - 1, 0);
				break;
		}

		switch (type)
		{
			case RewardType.Coin:
				GameState.getEmojiCoin += count;
				break;
			case RewardType.Score:
				GameState.score += count;
				break;
		}

		rewardList.Add(reward);
	}

	/// <summary>
	/// Items and materials through one lineItem_add, then cash through lineUserAttr_cash.
	/// </summary>
	private void SendReward(List<EmojiRewardData> rewardList)
	{
		JSONClass json = new JSONClass();
		int cash = 0;

		for (int i = 0; i < rewardList.Count; i++)
		{
			EmojiRewardData reward = rewardList[i];
			string itemID = null;

			switch (reward.type)
			{
				case RewardType.Hammer:		itemID = HAMMER_ID; break;
				case RewardType.Change:		itemID = CHANGE_ID; break;
				case RewardType.Shuffle:	itemID = SHUFFLE_ID; break;
				case RewardType.GoldHammer:	itemID = HAMMER_GOLD_ID; break;
				case RewardType.Material:	itemID = (reward.index + RESOURCE_START_ID + 1).ToString(); break;
				case RewardType.Cash:		cash += reward.count; break;
			}

			if (itemID != null)
			{
				int count = reward.count;
				if (json.ContainsKey(itemID))
				{
					count += json[itemID]["count"].AsInt;
				}

				JSONClass countNode = new JSONClass();
				json.Add(itemID, countNode);
				countNode.Add("count", count.ToString());

				ItemLogHelper.CharacterSkillLog(itemID.IntValue(), Growthy.ItemLog.ERsnDtl.STAGE_CLEAR_SKILL, reward.count);
			}
		}

		if (json.Count > 0)
		{
			Server.Instance.lineItem_add((bool isSuccess) =>
			{
				SendCash(cash);
			}, json);
		}
		else
		{
			SendCash(cash);
		}
	}

	private void SendCash(int cash)
	{
		if (cash <= 0)
		{
			return;
		}

		Server.Instance.lineUserAttr_cash((bool isSuccess) =>
		{
			if (isSuccess)
			{
				GameUserData.it.SendGetMoneyLog(Growthy.MoneyLog.TAG.FC, Growthy.MoneyLog.EMrsn.G_CHARACTER_SKILL, "", true);
			}
		}, GameUserData.it.GetCash() + cash, "stage_clear_emoji_reward", "f_emoji_skill");
	}

	private RewardType GetRewardType(SkillIndex index)
	{
		switch (index)
		{
			case SkillIndex.Cash:		return RewardType.Cash;
			case SkillIndex.Coin:		return RewardType.Coin;
			case SkillIndex.Heart:		return RewardType.Heart;
			case SkillIndex.Hammer:		return RewardType.Hammer;
			case SkillIndex.Shuffle:	return RewardType.Shuffle;
			case SkillIndex.Change:		return RewardType.Change;
			case SkillIndex.GoldHammer:	return RewardType.GoldHammer;
			case SkillIndex.Material:	return RewardType.Material;
			case SkillIndex.Score:		return RewardType.Score;
		}

		return RewardType.None;
	}

	private EmojiSkillData GetPlaySkill(EmojiData data, SkillIndex index)
	{
		if (data.basic_skill_data != null && data.basic_skill_data.on && data.basic_skill_data.state == State.GamePlay && data.basic_skill_data.skillIndex == index)
		{
			return data.basic_skill_data;
		}

		if (data.special_skill_data != null && data.special_skill_data.on && data.special_skill_data.state == State.GamePlay && data.special_skill_data.skillIndex == index)
		{
			return data.special_skill_data;
		}

		return null;
	}

	// 튜토리얼에서는 블록 수로 게이지를 채운다 (GameController OPTION_SKILL_ON_EMOJI).
	private int GetRuleCount(EmojiData data, Rule rule)
	{
		if (data.tutorial)
		{
			return GameState.getEmojiBlockCount;
		}

		switch (rule)
		{
			case Rule.Turn:			return GameState.getEmojiTurn;
			case Rule.Block:		return GameState.getEmojiBlockCount;
			case Rule.TargetBlock:	return GameState.getEmojiTargetBlock;
		}

		return 0;
	}

	private void ResetRuleCount(EmojiData data, Rule rule)
	{
		if (data.tutorial)
		{
			GameState.getEmojiBlockCount = 0;
			return;
		}

		switch (rule)
		{
			case Rule.Turn:			GameState.getEmojiTurn = 0; break;
			case Rule.Block:		GameState.getEmojiBlockCount = 0; break;
			case Rule.TargetBlock:	GameState.getEmojiTargetBlock = 0; break;
		}
	}

	private void ResetActiveSkill(GameController gc, EmojiData data)
	{
		data.cur_animation = "Unit_Skill_Idle_1";
		data.activeSkillIdx = SkillIndex.None;
		if (gc.character != null)
		{
			gc.character.SetSelectAnimation("Unit_Skill_Idle_1", null, null);
			gc.character.SetGaugeCurrent(0);
		}
	}
	#endregion

	#region Gacha
	/// <summary>
	/// Draws a grade from the reward's bronze, silver and gold weights between minGrade and
	/// maxGrade, then one character of that grade the product gives (the event draws give the
	/// characters of the running special gacha event, the others those below the event range).
	/// Null when there is none.
	/// </summary>
	public EmojiData GetGachaResultID(Grade minGrade, Grade maxGrade, ServerStatic.GachaReward reward)
	{
		int[] rates = new int[] { reward.bronze_rate, reward.sliver_rate, reward.gold_rate };

		int sum = 0;
		for (int i = (int)minGrade; i <= (int)maxGrade; i++)
		{
			sum += Mathf.Max(rates[i], 0);
		}

		Grade grade = minGrade;
		if (sum > 0)
		{
			int value = Random.Range(0, sum);
			for (int i = (int)minGrade; i <= (int)maxGrade; i++)
			{
				if (rates[i] <= 0)
				{
					continue;
				}

				if (value < rates[i])
				{
					grade = (Grade)i;
					break;
				}
				value -= rates[i];
			}
		}

		if (emojiList.Count <= 0)
		{
			CreateEmojiList();
		}

		ProductID productID = (ProductID)reward.product_id;
		bool eventGacha = productID == ProductID.EVENT || productID == ProductID.EVENT5;

		List<EmojiData> list = new List<EmojiData>();
		for (int i = 0; i < emojiList.Count; i++)
		{
			EmojiData data = emojiList[i];
			if (data.grade - 1 != (int)grade)
			{
				continue;
			}

			if (eventGacha)
			{
				if (data.event_list > 0 && CheckEventOn(data.event_list))
				{
					list.Add(data);
				}
			}
			else if (data.event_list <= 0 && data.id < EMOJI_EVENT_ITEM_ID_MIN)
			{
				list.Add(data);
			}
		}

		if (list.Count <= 0)
		{
			return null;
		}

		return list[Random.Range(0, list.Count)];
	}

	// PopupEmojiList.CheckEventOn 과 같은 판정
	private bool CheckEventOn(int eventID)
	{
		if (ServerStatic.LineGameEvent.IsValid(ServerStatic.LineGameEvent.EventID.event_special_gacha))
		{
			ServerStatic.LineGameEvent eventData = ServerStatic.LineGameEvent.GetEventData(ServerStatic.LineGameEvent.EventID.event_special_gacha);
			if (eventData != null && !eventData.sub.IsNullOrEmpty())
			{
				string[] eventItemList = eventData.sub.Split(',');
				for (int i = 0; i < eventItemList.Length; i++)
				{
					if (eventID == eventItemList[i].Split(':')[0].ToInt())
					{
						return true;
					}
				}
			}
		}

		return false;
	}
	#endregion

	#region Map Button
	// 맵의 이모지 버튼 (btnEmoji / btnEmojiEvent)
	public void OnEmoji()
	{
		PopupManager.it.Show(typeof(PopupEmoji), null, null, PopupType.BasicPopup);
	}
	#endregion
}
