/*
 * Keeps the client-side copy of server response data and turns each JSON response into typed
 * fields, then announces which parts changed. ParseServerResponse reads the top-level "_stm" time
 * and then walks every key of the "data" object. Single objects are rebuilt, keyed sets are merged
 * entry by entry, lists are replaced, and plain strings and booleans are overwritten. The
 * "statics" key is handed to Statics.Instance. Every key except "error", including keys that no
 * case handles, is queued in _updatedModelCategories. PostParseServerResponse must be called
 * afterwards to dispatch one event per queued key through the EventDispatcher base and then empty
 * the queue.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using AldeLia;

// SYTARAServerModelの説明
// サーバから取得したレスポンスデータを管理するためのモデルクラス
// ヘッダ部分のデータをクラス変数で保持
// data部分の内容をこのクラスで用意してあるオブジェクトでコンバートして保持する
// サーバからのデータが増えれば、それに伴いここに記述されているデータ構造も変えていく必要がある

public class SYTARAServerModel : EventDispatcher
{
	/// <summary>
	/// Last server time, taken from the top-level "_stm" field. It starts at 0 and keeps its
	/// previous value whenever a response gives zero or a value that cannot be parsed.
	/// </summary>
	public double _stm;

	/// <summary>
	/// The constructor does not create this field, so it is null until a response carries "error".
	/// Each parse that reaches the data loop resets it to null first, so a non-null value means the
	/// latest parsed response held an error object.
	/// </summary>
	public ServerData.Error error;
	/// <summary>
	/// Single-object fields like this one start as empty instances. One becomes null when a
	/// response includes its key and DecodeTo reports failure, so readers must check for null after
	/// any update.
	/// </summary>
	public ServerData.Attend attend;
	/// <summary>
	/// The constructor does not set boolean and string fields. Each keeps its last received value
	/// until a response carries its key again.
	/// </summary>
	public Boolean attend_checkin;
	/// <summary>
	/// Keyed sets like this one are merged, not replaced. Entries named in a response are
	/// overwritten or added, and keys the response leaves out stay from earlier responses.
	/// </summary>
	public Dictionary<String, ServerData.Attend> attend_set;
	public ServerData.CouponResult coupon_result;
	public Dictionary<String, ServerData.Episode> episode_set;
	public ServerData.ExistAttr exist_attr;
	public ServerData.ExistStage exist_stage;
	public ServerData.ExistUser exist_user;
	/// <summary>
	/// Two-level set that maps an outer key to an inner dictionary of FriendScore entries. Both
	/// levels are merged rather than replaced.
	/// </summary>
	public Dictionary<String, Dictionary<String, ServerData.FriendScore>> friend_score_set_set;
	public Dictionary<String, ServerData.Friend> friend_set;
	public Dictionary<String, ServerData.FriendStage> friend_stage_set;
	public Dictionary<String, ServerData.GameRsc> game_rsc_set;
	public ServerData.GameStatus game_status;
	public Dictionary<String, ServerData.Gamefriend> gamefriend_set;
	public ServerData.InviteReward invite_reward;
	/// <summary>
	/// List fields are replaced as a whole. Any response carrying the key empties the list first,
	/// even when the new value is an empty array or not an array at all.
	/// </summary>
	public List<ServerData.InviteRewardId> invite_reward_id_list;
	public Dictionary<String, ServerData.Item> item_set;
	/// <summary>
	/// String fields hold the received node's text without further conversion or checking.
	/// </summary>
	public String left;
	public ServerData.LineAttend line_attend;
	public ServerData.LineAttendInfo line_attend_info;
	public Dictionary<String, ServerData.LineAttend> line_attend_set;
	public Dictionary<String, ServerData.LineEpisode> line_episode_set;
	public Dictionary<String, ServerData.LineFriend> line_friend_set;
	public Dictionary<String, ServerData.LineItem> line_item_set;
	public ServerData.LinePaymentTicket line_payment_ticket;
	public ServerData.LineRouletteReward line_roulette_reward;
	public Dictionary<String, ServerData.LineSlotInfo> line_slot_info_set;
	public ServerData.LineSpecialAttend line_special_attend;
	public ServerData.LineUserAttr line_user_attr;
	public ServerData.LineUserFlag line_user_flag;
	public List<ServerData.LineUserFlag> line_user_flag_list;
	public ServerData.LineUserInfo line_user_info;
	public ServerData.LineUserProfile line_user_profile;
	public ServerData.Message message;
	public Dictionary<String, ServerData.Message> message_set;
	public ServerData.MessageStat message_stat;
	public String notice;
	public String otp;
	public List<ServerData.PackageStatus> package_status_list;
	public String payment_enc;
	public List<ServerData.PaymentLogWeek> payment_log_week_list;
	public ServerData.PaymentStatsDaily payment_stats_daily;
	public ServerData.PaymentStatsMonthly payment_stats_monthly;
	public Dictionary<String, ServerData.PaymentStatsTotal> payment_stats_total_set;
	public String payment_ticket;
	public Boolean quiescence_reward_sent;
	public Boolean registered;
	public Boolean rewardean;
	public Boolean reward_destroyed;
	public Dictionary<String, ServerData.RewardEvent> reward_event_set;
	public ServerData.RouletteReward roulette_reward;
	public Boolean share_reward_send;
	public Dictionary<String, ServerData.SlotInfo> slot_info_set;
	public List<ServerData.StageClearAllReward> stage_clear_all_reward_list;
	public ServerData.StageInfo stage_info;
	public Dictionary<String, ServerData.Stage> stage_set;
	public Boolean success;
	public Boolean successean;
	public Dictionary<String, ServerData.TreasureRewardStatus> treasure_reward_status_set;
	public ServerData.UserAttr user_attr;
	public ServerData.UserData user_data;
	public ServerData.UserFlag user_flag;
	public List<ServerData.UserFlag> user_flag_list;
	public ServerData.UserInfo user_info;
	public ServerData.UserProfile user_profile;
	public ServerData.UserToken user_token;

	/// <summary>
	/// Data keys seen since the last PostParseServerResponse, kept in the order they were parsed.
	/// If several responses are parsed before dispatch, a key seen twice is queued twice.
	/// </summary>
	private List<String> _updatedModelCategories = new List<String>();

	/// <summary>
	/// Creates every set and list because the parse merges into or clears the existing instance and
	/// would fail on null. It also creates most single objects so they start non-null. The fields
	/// error, left, notice, otp, payment_enc, payment_ticket and all booleans keep their defaults.
	/// </summary>
	public SYTARAServerModel()
		: base()
	{
		attend = new ServerData.Attend();
		attend_set = new Dictionary<String, ServerData.Attend>();
		coupon_result = new ServerData.CouponResult();
		episode_set = new Dictionary<String, ServerData.Episode>();
		exist_attr = new ServerData.ExistAttr();
		exist_stage = new ServerData.ExistStage();
		exist_user = new ServerData.ExistUser();
		friend_score_set_set = new Dictionary<String, Dictionary<String, ServerData.FriendScore>>();
		friend_set = new Dictionary<String, ServerData.Friend>();
		friend_stage_set = new Dictionary<String, ServerData.FriendStage>();
		game_rsc_set = new Dictionary<String, ServerData.GameRsc>();
		game_status = new ServerData.GameStatus();
		gamefriend_set = new Dictionary<String, ServerData.Gamefriend>();
		invite_reward = new ServerData.InviteReward();
		invite_reward_id_list = new List<ServerData.InviteRewardId>();
		item_set = new Dictionary<String, ServerData.Item>();
		line_attend = new ServerData.LineAttend();
		line_attend_info = new ServerData.LineAttendInfo();
		line_attend_set = new Dictionary<String, ServerData.LineAttend>();
		line_episode_set = new Dictionary<String, ServerData.LineEpisode>();
		line_friend_set = new Dictionary<String, ServerData.LineFriend>();
		line_item_set = new Dictionary<String, ServerData.LineItem>();
		line_payment_ticket = new ServerData.LinePaymentTicket();
		line_roulette_reward = new ServerData.LineRouletteReward();
		line_slot_info_set = new Dictionary<String, ServerData.LineSlotInfo>();
		line_special_attend = new ServerData.LineSpecialAttend();
		line_user_attr = new ServerData.LineUserAttr();
		line_user_flag = new ServerData.LineUserFlag();
		line_user_flag_list = new List<ServerData.LineUserFlag>();
		line_user_info = new ServerData.LineUserInfo();
		line_user_profile = new ServerData.LineUserProfile();
		message = new ServerData.Message();
		message_set = new Dictionary<String, ServerData.Message>();
		message_stat = new ServerData.MessageStat();
		package_status_list = new List<ServerData.PackageStatus>();
		payment_log_week_list = new List<ServerData.PaymentLogWeek>();
		payment_stats_daily = new ServerData.PaymentStatsDaily();
		payment_stats_monthly = new ServerData.PaymentStatsMonthly();
		payment_stats_total_set = new Dictionary<String, ServerData.PaymentStatsTotal>();
		reward_event_set = new Dictionary<String, ServerData.RewardEvent>();
		roulette_reward = new ServerData.RouletteReward();
		slot_info_set = new Dictionary<String, ServerData.SlotInfo>();
		stage_clear_all_reward_list = new List<ServerData.StageClearAllReward>();
		stage_info = new ServerData.StageInfo();
		stage_set = new Dictionary<String, ServerData.Stage>();
		treasure_reward_status_set = new Dictionary<String, ServerData.TreasureRewardStatus>();
		user_attr = new ServerData.UserAttr();
		user_data = new ServerData.UserData();
		user_flag = new ServerData.UserFlag();
		user_flag_list = new List<ServerData.UserFlag>();
		user_info = new ServerData.UserInfo();
		user_profile = new ServerData.UserProfile();
		user_token = new ServerData.UserToken();
	}

	// サーバからのレスポンスを読み込む
	public virtual Boolean ParseServerResponse(EServerMethod api, String jsonString)
	{
		// Returns false and changes no field when the text does not parse or has no "data" member.
		// Otherwise it returns true after every data key has been applied, even if some decodes
		// failed.
		JSONNode jsonNode = null;
		jsonNode = JSON.Parse(jsonString);

		if (jsonNode == null || jsonNode["data"] == null)
		{
			return false;
		}

		{
			// The server time is updated before "data" is checked to be an object. A response
			// whose "data" is, for example, an array still moves _stm, even though the method then
			// returns false.
			var newServerTime = 0.0;
			// TryParse leaves newServerTime at 0 when "_stm" is missing or not numeric. For
			// example, "abc" gives 0 and _stm is kept, while "1234.5" gives 1234.5, which replaces
			// it.
			Double.TryParse(jsonNode["_stm"].Value, out newServerTime);
			// Math.Abs makes both 0 and -0 count as no value. Any other number, negative ones
			// included, replaces the stored time.
			_stm = Math.Abs(newServerTime) == 0 ? _stm : newServerTime;
		}

		// These scratch variables are shared by all cases below and reassigned in each one. No
		// case should depend on a value left behind by an earlier key.
		int i = 0;
		JSONClass setJsonNode = null;
		JSONArray listJsonNode = null;

		// Read once and reused for every key in the loop below.
		JSONClass dataJsonNode = jsonNode["data"].AsObject;

		// AsObject yields null when "data" is not a JSON object. The method then returns false
		// before touching any data field, although _stm may already have changed.
		if (dataJsonNode == null) return false;

		// Cleared before the loop so that an error from an earlier response does not remain when
		// this response has none.
		error = null;

		// Keys are handled in the order the JSON object lists them. A key that matches no case
		// still falls through the switch and is queued for dispatch.
		foreach (var key in dataJsonNode.Keys)
		{
			switch (key)
			{
			case "error":
				// The decode result is ignored here, so error stays a new object even if decoding
				// fails. The continue skips the queueing step, so "error" never produces an event.
				this.error = new ServerData.Error();
				dataJsonNode[key].AsObject.DecodeTo( ref this.error );
				continue;

			case "attend":
				this.attend = new ServerData.Attend();
				// A failed decode discards the new instance and leaves the field null rather than
				// partly filled. The same pattern is used for every single-object key below.
				if (!dataJsonNode[key].AsObject.DecodeTo(ref this.attend)) this.attend = null;
				break;

			case "attend_checkin":
				// AsBool converts the node to a boolean, and the field is overwritten each time
				// the key appears.
				this.attend_checkin = dataJsonNode [key].AsBool;
				break;

			case "attend_set":
				// When AsObject gives null, the set is left exactly as it was. Otherwise each
				// entry is decoded into a new Attend.
				setJsonNode = dataJsonNode[key].AsObject;
				if (setJsonNode == null) break;
				foreach (var setKey in setJsonNode.Keys)
				{
					var _item = new ServerData.Attend();
					// The decode result is not checked, so an entry that fails to decode is still
					// stored under its key.
					setJsonNode[setKey].AsObject.DecodeTo (ref _item);
					
					// ContainsKey chooses between overwrite and Add because Dictionary.Add throws
					// on a duplicate key. For example, an existing key "3" is replaced while a new
					// key "7" is added, and every other existing key is untouched.
					if (this.attend_set.ContainsKey(setKey))
					{
						this.attend_set [setKey] = _item;
					}
					else
					{
						this.attend_set.Add (setKey, _item);
					}
				}
				break;

			case "coupon_result":
				this.coupon_result = new ServerData.CouponResult();
				if (!dataJsonNode[key].AsObject.DecodeTo(ref this.coupon_result)) this.coupon_result = null;
				break;

			case "episode_set":
				setJsonNode = dataJsonNode[key].AsObject;
				if (setJsonNode == null) break;
				foreach (var setKey in setJsonNode.Keys)
				{
					var _item = new ServerData.Episode();
					setJsonNode[setKey].AsObject.DecodeTo (ref _item);
					
					if (this.episode_set.ContainsKey(setKey))
					{
						this.episode_set [setKey] = _item;
					}
					else
					{
						this.episode_set.Add (setKey, _item);
					}
				}
				break;

			case "exist_attr":
				this.exist_attr = new ServerData.ExistAttr();
				if (!dataJsonNode[key].AsObject.DecodeTo(ref this.exist_attr)) this.exist_attr = null;
				break;

			case "exist_stage":
				this.exist_stage = new ServerData.ExistStage();
				if (!dataJsonNode[key].AsObject.DecodeTo(ref this.exist_stage)) this.exist_stage = null;
				break;

			case "exist_user":
				this.exist_user = new ServerData.ExistUser();
				if (!dataJsonNode[key].AsObject.DecodeTo(ref this.exist_user)) this.exist_user = null;
				break;

			case "friend_score_set_set":
				setJsonNode = dataJsonNode[key].AsObject;
				if (setJsonNode == null) break;
				// Holds the inner object for one outer key of this two-level set.
				JSONClass _assignSetItem = null;
				foreach (var setKey in setJsonNode.Keys)
				{
					_assignSetItem = setJsonNode[setKey].AsObject;
					// An outer entry that is not an object is skipped without creating or clearing
					// its inner dictionary.
					if (_assignSetItem == null) continue;
					// The inner dictionary is created the first time an outer key is seen. It is
					// then merged like the flat sets, so inner keys absent from this response
					// survive.
					if (!this.friend_score_set_set.ContainsKey(setKey)) this.friend_score_set_set.Add (setKey, new Dictionary<String, ServerData.FriendScore>());
					
					foreach (var assignSetKey in _assignSetItem.Keys)
					{
						var _item = new ServerData.FriendScore();
						_assignSetItem[assignSetKey].AsObject.DecodeTo (ref _item);
						
						// Same overwrite-or-add choice as the flat sets, applied to the inner
						// dictionary of the current outer key.
						if (this.friend_score_set_set [setKey].ContainsKey(assignSetKey))
						{
							this.friend_score_set_set [setKey] [assignSetKey] = _item;
						}
						else
						{
							this.friend_score_set_set [setKey].Add (assignSetKey, _item);
						}
					}
				}
				break;

			case "friend_set":
				setJsonNode = dataJsonNode[key].AsObject;
				if (setJsonNode == null) break;
				foreach (var setKey in setJsonNode.Keys)
				{
					var _item = new ServerData.Friend();
					setJsonNode[setKey].AsObject.DecodeTo (ref _item);
					
					if (this.friend_set.ContainsKey(setKey))
					{
						this.friend_set [setKey] = _item;
					}
					else
					{
						this.friend_set.Add (setKey, _item);
					}
				}
				break;

			case "friend_stage_set":
				setJsonNode = dataJsonNode[key].AsObject;
				if (setJsonNode == null) break;
				foreach (var setKey in setJsonNode.Keys)
				{
					var _item = new ServerData.FriendStage();
					setJsonNode[setKey].AsObject.DecodeTo (ref _item);
					
					if (this.friend_stage_set.ContainsKey(setKey))
					{
						this.friend_stage_set [setKey] = _item;
					}
					else
					{
						this.friend_stage_set.Add (setKey, _item);
					}
				}
				break;

			case "game_rsc_set":
				setJsonNode = dataJsonNode[key].AsObject;
				if (setJsonNode == null) break;
				foreach (var setKey in setJsonNode.Keys)
				{
					var _item = new ServerData.GameRsc();
					setJsonNode[setKey].AsObject.DecodeTo (ref _item);
					
					if (this.game_rsc_set.ContainsKey(setKey))
					{
						this.game_rsc_set [setKey] = _item;
					}
					else
					{
						this.game_rsc_set.Add (setKey, _item);
					}
				}
				break;

			case "game_status":
				this.game_status = new ServerData.GameStatus();
				if (!dataJsonNode[key].AsObject.DecodeTo(ref this.game_status)) this.game_status = null;
				break;

			case "gamefriend_set":
				setJsonNode = dataJsonNode[key].AsObject;
				if (setJsonNode == null) break;
				foreach (var setKey in setJsonNode.Keys)
				{
					var _item = new ServerData.Gamefriend();
					setJsonNode[setKey].AsObject.DecodeTo (ref _item);
					
					if (this.gamefriend_set.ContainsKey(setKey))
					{
						this.gamefriend_set [setKey] = _item;
					}
					else
					{
						this.gamefriend_set.Add (setKey, _item);
					}
				}
				break;

			case "invite_reward":
				this.invite_reward = new ServerData.InviteReward();
				if (!dataJsonNode[key].AsObject.DecodeTo(ref this.invite_reward)) this.invite_reward = null;
				break;

			case "invite_reward_id_list":
				listJsonNode = dataJsonNode[key].AsArray;
				// The list is emptied before the array check, so a null, empty or non-array value
				// leaves the list empty rather than unchanged.
				this.invite_reward_id_list.Clear();
				if (listJsonNode == null || listJsonNode.Count == 0) break;
				// Elements are handled in array order, so list position i corresponds to array
				// element i.
				for (i = 0; i < listJsonNode.Count; i++)
				{
					var _item = new ServerData.InviteRewardId();
					// Each element gets a new InviteRewardId appended to the list. Its decode
					// result is not checked, so an element that fails to decode still takes a
					// slot.
					this.invite_reward_id_list.Add (_item);

					listJsonNode[i].AsObject.DecodeTo (ref _item);
				}
				break;

			case "item_set":
				setJsonNode = dataJsonNode[key].AsObject;
				if (setJsonNode == null) break;
				foreach (var setKey in setJsonNode.Keys)
				{
					var _item = new ServerData.Item();
					setJsonNode[setKey].AsObject.DecodeTo (ref _item);
					
					if (this.item_set.ContainsKey(setKey))
					{
						this.item_set [setKey] = _item;
					}
					else
					{
						this.item_set.Add (setKey, _item);
					}
				}
				break;

			case "left":
				// The node is stored through SimpleJSON's implicit conversion to its string value.
				this.left = dataJsonNode [key];
				break;

			case "line_attend":
				this.line_attend = new ServerData.LineAttend();
				if (!dataJsonNode[key].AsObject.DecodeTo(ref this.line_attend)) this.line_attend = null;
				break;

			case "line_attend_info":
				this.line_attend_info = new ServerData.LineAttendInfo();
				if (!dataJsonNode[key].AsObject.DecodeTo(ref this.line_attend_info)) this.line_attend_info = null;
				break;

			case "line_attend_set":
				setJsonNode = dataJsonNode[key].AsObject;
				if (setJsonNode == null) break;
				foreach (var setKey in setJsonNode.Keys)
				{
					var _item = new ServerData.LineAttend();
					setJsonNode[setKey].AsObject.DecodeTo (ref _item);
					
					if (this.line_attend_set.ContainsKey(setKey))
					{
						this.line_attend_set [setKey] = _item;
					}
					else
					{
						this.line_attend_set.Add (setKey, _item);
					}
				}
				break;

			case "line_episode_set":
				setJsonNode = dataJsonNode[key].AsObject;
				if (setJsonNode == null) break;
				foreach (var setKey in setJsonNode.Keys)
				{
					var _item = new ServerData.LineEpisode();
					setJsonNode[setKey].AsObject.DecodeTo (ref _item);
					
					if (this.line_episode_set.ContainsKey(setKey))
					{
						this.line_episode_set [setKey] = _item;
					}
					else
					{
						this.line_episode_set.Add (setKey, _item);
					}
				}
				break;

			case "line_friend_set":
				setJsonNode = dataJsonNode[key].AsObject;
				if (setJsonNode == null) break;
				foreach (var setKey in setJsonNode.Keys)
				{
					var _item = new ServerData.LineFriend();
					setJsonNode[setKey].AsObject.DecodeTo (ref _item);
					
					if (this.line_friend_set.ContainsKey(setKey))
					{
						this.line_friend_set [setKey] = _item;
					}
					else
					{
						this.line_friend_set.Add (setKey, _item);
					}
				}
				break;

			case "line_item_set":
				setJsonNode = dataJsonNode[key].AsObject;
				if (setJsonNode == null) break;
				foreach (var setKey in setJsonNode.Keys)
				{
					var _item = new ServerData.LineItem();
					setJsonNode[setKey].AsObject.DecodeTo (ref _item);
					
					if (this.line_item_set.ContainsKey(setKey))
					{
						this.line_item_set [setKey] = _item;
					}
					else
					{
						this.line_item_set.Add (setKey, _item);
					}
				}
				break;

			case "line_payment_ticket":
				this.line_payment_ticket = new ServerData.LinePaymentTicket();
				if (!dataJsonNode[key].AsObject.DecodeTo(ref this.line_payment_ticket)) this.line_payment_ticket = null;
				break;

			case "line_roulette_reward":
				this.line_roulette_reward = new ServerData.LineRouletteReward();
				if (!dataJsonNode[key].AsObject.DecodeTo(ref this.line_roulette_reward)) this.line_roulette_reward = null;
				break;

			case "line_slot_info_set":
				setJsonNode = dataJsonNode[key].AsObject;
				if (setJsonNode == null) break;
				foreach (var setKey in setJsonNode.Keys)
				{
					var _item = new ServerData.LineSlotInfo();
					setJsonNode[setKey].AsObject.DecodeTo (ref _item);
					
					if (this.line_slot_info_set.ContainsKey(setKey))
					{
						this.line_slot_info_set [setKey] = _item;
					}
					else
					{
						this.line_slot_info_set.Add (setKey, _item);
					}
				}
				break;

			case "line_special_attend":
				this.line_special_attend = new ServerData.LineSpecialAttend();
				if (!dataJsonNode[key].AsObject.DecodeTo(ref this.line_special_attend)) this.line_special_attend = null;
				break;

			case "line_user_attr":
				this.line_user_attr = new ServerData.LineUserAttr();
				if (!dataJsonNode[key].AsObject.DecodeTo(ref this.line_user_attr)) this.line_user_attr = null;
				break;

			case "line_user_flag":
				this.line_user_flag = new ServerData.LineUserFlag();
				if (!dataJsonNode[key].AsObject.DecodeTo(ref this.line_user_flag)) this.line_user_flag = null;
				break;

			case "line_user_flag_list":
				// Same clear-then-fill rule as the other list keys: an empty array here empties
				// line_user_flag_list.
				listJsonNode = dataJsonNode[key].AsArray;
				this.line_user_flag_list.Clear();
				if (listJsonNode == null || listJsonNode.Count == 0) break;
				for (i = 0; i < listJsonNode.Count; i++)
				{
					var _item = new ServerData.LineUserFlag();
					this.line_user_flag_list.Add (_item);

					listJsonNode[i].AsObject.DecodeTo (ref _item);
				}
				break;

			case "line_user_info":
				this.line_user_info = new ServerData.LineUserInfo();
				if (!dataJsonNode[key].AsObject.DecodeTo(ref this.line_user_info)) this.line_user_info = null;
				break;

			case "line_user_profile":
				this.line_user_profile = new ServerData.LineUserProfile();
				if (!dataJsonNode[key].AsObject.DecodeTo(ref this.line_user_profile)) this.line_user_profile = null;
				break;

			case "message":
				this.message = new ServerData.Message();
				if (!dataJsonNode[key].AsObject.DecodeTo(ref this.message)) this.message = null;
				break;

			case "message_set":
				setJsonNode = dataJsonNode[key].AsObject;
				if (setJsonNode == null) break;
				foreach (var setKey in setJsonNode.Keys)
				{
					var _item = new ServerData.Message();
					setJsonNode[setKey].AsObject.DecodeTo (ref _item);
					
					if (this.message_set.ContainsKey(setKey))
					{
						this.message_set [setKey] = _item;
					}
					else
					{
						this.message_set.Add (setKey, _item);
					}
				}
				break;

			case "message_stat":
				this.message_stat = new ServerData.MessageStat();
				if (!dataJsonNode[key].AsObject.DecodeTo(ref this.message_stat)) this.message_stat = null;
				break;

			case "notice":
				// Replaced whenever the key is present. It keeps its last value when a response
				// leaves the key out.
				this.notice = dataJsonNode [key];
				break;

			case "otp":
				this.otp = dataJsonNode [key];
				break;

			case "package_status_list":
				listJsonNode = dataJsonNode[key].AsArray;
				this.package_status_list.Clear();
				if (listJsonNode == null || listJsonNode.Count == 0) break;
				for (i = 0; i < listJsonNode.Count; i++)
				{
					var _item = new ServerData.PackageStatus();
					this.package_status_list.Add (_item);

					listJsonNode[i].AsObject.DecodeTo (ref _item);
				}
				break;

			case "payment_enc":
				// Kept as received; nothing in this model reads or changes it after assignment.
				this.payment_enc = dataJsonNode [key];
				break;

			case "payment_log_week_list":
				listJsonNode = dataJsonNode[key].AsArray;
				this.payment_log_week_list.Clear();
				if (listJsonNode == null || listJsonNode.Count == 0) break;
				for (i = 0; i < listJsonNode.Count; i++)
				{
					var _item = new ServerData.PaymentLogWeek();
					this.payment_log_week_list.Add (_item);

					listJsonNode[i].AsObject.DecodeTo (ref _item);
				}
				break;

			case "payment_stats_daily":
				this.payment_stats_daily = new ServerData.PaymentStatsDaily();
				if (!dataJsonNode[key].AsObject.DecodeTo(ref this.payment_stats_daily)) this.payment_stats_daily = null;
				break;

			case "payment_stats_monthly":
				this.payment_stats_monthly = new ServerData.PaymentStatsMonthly();
				if (!dataJsonNode[key].AsObject.DecodeTo(ref this.payment_stats_monthly)) this.payment_stats_monthly = null;
				break;

			case "payment_stats_total_set":
				setJsonNode = dataJsonNode[key].AsObject;
				if (setJsonNode == null) break;
				foreach (var setKey in setJsonNode.Keys)
				{
					var _item = new ServerData.PaymentStatsTotal();
					setJsonNode[setKey].AsObject.DecodeTo (ref _item);
					
					if (this.payment_stats_total_set.ContainsKey(setKey))
					{
						this.payment_stats_total_set [setKey] = _item;
					}
					else
					{
						this.payment_stats_total_set.Add (setKey, _item);
					}
				}
				break;

			case "payment_ticket":
				this.payment_ticket = dataJsonNode [key];
				break;

			case "quiescence_reward_sent":
				// Booleans are only written when their key is present. A response without the key
				// does not reset the field to false.
				this.quiescence_reward_sent = dataJsonNode [key].AsBool;
				break;

			case "registered":
				this.registered = dataJsonNode [key].AsBool;
				break;

			case "rewardean":
				this.rewardean = dataJsonNode [key].AsBool;
				break;

			case "reward_destroyed":
				this.reward_destroyed = dataJsonNode [key].AsBool;
				break;

			case "reward_event_set":
				setJsonNode = dataJsonNode[key].AsObject;
				if (setJsonNode == null) break;
				foreach (var setKey in setJsonNode.Keys)
				{
					var _item = new ServerData.RewardEvent();
					setJsonNode[setKey].AsObject.DecodeTo (ref _item);
					
					if (this.reward_event_set.ContainsKey(setKey))
					{
						this.reward_event_set [setKey] = _item;
					}
					else
					{
						this.reward_event_set.Add (setKey, _item);
					}
				}
				break;

			case "roulette_reward":
				this.roulette_reward = new ServerData.RouletteReward();
				if (!dataJsonNode[key].AsObject.DecodeTo(ref this.roulette_reward)) this.roulette_reward = null;
				break;

			case "share_reward_send":
				this.share_reward_send = dataJsonNode [key].AsBool;
				break;

			case "slot_info_set":
				setJsonNode = dataJsonNode[key].AsObject;
				if (setJsonNode == null) break;
				foreach (var setKey in setJsonNode.Keys)
				{
					var _item = new ServerData.SlotInfo();
					setJsonNode[setKey].AsObject.DecodeTo (ref _item);
					
					if (this.slot_info_set.ContainsKey(setKey))
					{
						this.slot_info_set [setKey] = _item;
					}
					else
					{
						this.slot_info_set.Add (setKey, _item);
					}
				}
				break;

			case "stage_clear_all_reward_list":
				listJsonNode = dataJsonNode[key].AsArray;
				this.stage_clear_all_reward_list.Clear();
				if (listJsonNode == null || listJsonNode.Count == 0) break;
				for (i = 0; i < listJsonNode.Count; i++)
				{
					var _item = new ServerData.StageClearAllReward();
					this.stage_clear_all_reward_list.Add (_item);

					listJsonNode[i].AsObject.DecodeTo (ref _item);
				}
				break;

			case "stage_info":
				this.stage_info = new ServerData.StageInfo();
				if (!dataJsonNode[key].AsObject.DecodeTo(ref this.stage_info)) this.stage_info = null;
				break;

			// Stage entries merge like the other sets, so a stage the latest response does not
			// list still remains in stage_set.
			case "stage_set":
				setJsonNode = dataJsonNode[key].AsObject;
				if (setJsonNode == null) break;
				foreach (var setKey in setJsonNode.Keys)
				{
					var _item = new ServerData.Stage();
					setJsonNode[setKey].AsObject.DecodeTo (ref _item);
					
					if (this.stage_set.ContainsKey(setKey))
					{
						this.stage_set [setKey] = _item;
					}
					else
					{
						this.stage_set.Add (setKey, _item);
					}
				}
				break;

			case "statics":
				// Not stored on this model: the object is passed to Statics.Instance.Parse with
				// true as the second argument. The key is still queued, so listeners for "statics"
				// are notified only when PostParseServerResponse runs.
				Statics.Instance.Parse(dataJsonNode[key].AsObject, true);
				break;

			case "success":
				// success and successean are separate keys and fields. Each is set only when its
				// own key is present.
				this.success = dataJsonNode [key].AsBool;
				break;

			case "successean":
				this.successean = dataJsonNode [key].AsBool;
				break;

			case "treasure_reward_status_set":
				setJsonNode = dataJsonNode[key].AsObject;
				if (setJsonNode == null) break;
				foreach (var setKey in setJsonNode.Keys)
				{
					var _item = new ServerData.TreasureRewardStatus();
					setJsonNode[setKey].AsObject.DecodeTo (ref _item);
					
					if (this.treasure_reward_status_set.ContainsKey(setKey))
					{
						this.treasure_reward_status_set [setKey] = _item;
					}
					else
					{
						this.treasure_reward_status_set.Add (setKey, _item);
					}
				}
				break;

			case "user_attr":
				this.user_attr = new ServerData.UserAttr();
				if (!dataJsonNode[key].AsObject.DecodeTo(ref this.user_attr)) this.user_attr = null;
				break;

			case "user_data":
				this.user_data = new ServerData.UserData();
				if (!dataJsonNode[key].AsObject.DecodeTo(ref this.user_data)) this.user_data = null;
				break;

			case "user_flag":
				this.user_flag = new ServerData.UserFlag();
				if (!dataJsonNode[key].AsObject.DecodeTo(ref this.user_flag)) this.user_flag = null;
				break;

			case "user_flag_list":
				listJsonNode = dataJsonNode[key].AsArray;
				// Emptied before the array check, like the other list fields, so user_flag_list is
				// empty after any response that carries this key without elements.
				this.user_flag_list.Clear();
				if (listJsonNode == null || listJsonNode.Count == 0) break;
				for (i = 0; i < listJsonNode.Count; i++)
				{
					var _item = new ServerData.UserFlag();
					this.user_flag_list.Add (_item);

					listJsonNode[i].AsObject.DecodeTo (ref _item);
				}
				break;

			case "user_info":
				this.user_info = new ServerData.UserInfo();
				if (!dataJsonNode[key].AsObject.DecodeTo(ref this.user_info)) this.user_info = null;
				break;

			case "user_profile":
				this.user_profile = new ServerData.UserProfile();
				if (!dataJsonNode[key].AsObject.DecodeTo(ref this.user_profile)) this.user_profile = null;
				break;

			case "user_token":
				this.user_token = new ServerData.UserToken();
				// Last single-object case. A failed decode leaves user_token null, as it does for
				// the other single-object fields.
				if (!dataJsonNode[key].AsObject.DecodeTo(ref this.user_token)) this.user_token = null;
				break;
			}
			// Reached for every key except "error", including keys that match no case. Each such
			// key produces one event in PostParseServerResponse.
			_updatedModelCategories.Add(key);
		}
		
		// True means the data object was walked. It does not mean every value decoded or that the
		// response had no error; the error field records that.
		return true;
	}

	public virtual void PostParseServerResponse()
	{
		// Must run after ParseServerResponse, and calling it with an empty queue dispatches
		// nothing. Events go out in the order keys were queued; each is named by its data key and
		// carries a null argument.
		for (int i = 0; i < _updatedModelCategories.Count; i++)
		{
			DispatchEvent(_updatedModelCategories[i], null);
		}
		// Cleared after dispatch so each queued key is announced once and the next parse starts
		// with an empty queue.
		_updatedModelCategories.Clear();
	}
}
