/*
 * Wraps each server API in a public virtual method that follows the same three steps on the shared
 * ServerRequestManager.Instance: call ClearParam, call AddParam once per request field keyed by an
 * EServerRequestParameter value, then call RequestAPI with the caller's callback, an EServerMethod
 * constant and the isBatch flag. The method returns whatever Batch RequestAPI gives back. All
 * methods write into that one singleton rather than into a request object of their own, so the
 * three steps of one call need to run back to back with no other call of this class between them.
 * Most methods read the user id from ServerModel.Instance.line_user_info, so that model must be
 * populated first; a few init, register and platform-id lookup calls skip it. A JSONClass argument
 * is sent as its ToString() text, or as string.Empty when null, and a string array is passed to
 * Join with a comma.
 */
using ServerData;
using SimpleJSON;

// サーバーインターフェースクラスです.
public class SYTARAServer {

	//========================================================================================
	// サーバーのインターフェース
	//========================================================================================

	/// <summary>ANIMALFRIEND_SLOTS<summary>
	public virtual Batch animalFriend_slots(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		// ClearParam is the first call on the shared manager in every method, before any AddParam.
		// Keep that order in any new method: the AddParam calls and RequestAPI that follow act on
		// the same singleton, not on a local request.
		ServerRequestManager.Instance.ClearParam();
		// USER_ID is not an argument. It is read from ServerModel.Instance.line_user_info.id at
		// the moment of the call, so line_user_info must already be set on the model before any
		// USER_ID-based method here is used.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// The callback, the endpoint constant and isBatch are handed over unchanged. This method
		// does nothing with the returned Batch except return it, so whatever difference isBatch
		// makes is decided inside RequestAPI.
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.ANIMALFRIEND_SLOTS, isBatch);
	}

	/// <summary>ANIMALFRIEND_SLOT_EQUIP<summary>
	public virtual Batch animalFriend_slot_equip(ServerRequestManager.Callback inCallback, long slot_num, long animal_friends_id, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// SLOT_NUM and ANIMAL_FRIENDS_ID are added in signature order after USER_ID. Both are
		// forwarded as the caller's long values with no range check here, so zero or negative slot
		// numbers are sent as they are.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.SLOT_NUM, slot_num);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.ANIMAL_FRIENDS_ID, animal_friends_id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.ANIMALFRIEND_SLOT_EQUIP, isBatch);
	}

	/// <summary>ANIMALFRIEND_SLOT_EMPTY<summary>
	public virtual Batch animalFriend_slot_empty(ServerRequestManager.Callback inCallback, long slot_num, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// SLOT_NUM is the only thing that names the slot. Unlike the equip call, no
		// ANIMAL_FRIENDS_ID is sent, so the request does not say which animal friend was in the
		// slot.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.SLOT_NUM, slot_num);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.ANIMALFRIEND_SLOT_EMPTY, isBatch);
	}

	/// <summary>ANIMALFRIEND_SLOT_EXTRACT<summary>
	public virtual Batch animalFriend_slot_extract(ServerRequestManager.Callback inCallback, long slot_num, long animal_friends_id, bool is_destroyed, bool game_event, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.SLOT_NUM, slot_num);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.ANIMAL_FRIENDS_ID, animal_friends_id);
		// IS_DESTROYED and GAME_EVENT are two independent bools added after the slot and id.
		// Neither has a default, so every caller states both, and all four true/false combinations
		// can reach RequestAPI.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.IS_DESTROYED, is_destroyed);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.GAME_EVENT, game_event);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.ANIMALFRIEND_SLOT_EXTRACT, isBatch);
	}

	/// <summary>ANIMALFRIEND_SLOT_RESET<summary>
	public virtual Batch animalFriend_slot_reset(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		// The request carries only USER_ID. There is no slot argument to narrow it, which sets it
		// apart from the empty and extract calls that name one slot.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.ANIMALFRIEND_SLOT_RESET, isBatch);
	}

	/// <summary>ATTEND<summary>
	public virtual Batch attend(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		// Same shape as animalFriend_slots, with one USER_ID parameter. Only the ATTEND constant
		// passed to RequestAPI tells the two apart.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.ATTEND, isBatch);
	}

	/// <summary>ATTEND_CHECKIN<summary>
	public virtual Batch attend_checkin(ServerRequestManager.Callback inCallback, long attend_type, bool to_message, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// attend_type is a long passed straight through, and TO_MESSAGE follows as a bool.
		// lineAttend_checkin sends these same two fields plus an OFFSET that this call does not
		// have.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.ATTEND_TYPE, attend_type);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.TO_MESSAGE, to_message);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.ATTEND_CHECKIN, isBatch);
	}

	/// <summary>BATCH<summary>
	public virtual Batch batch(ServerRequestManager.Callback inCallback, JSONClass batch_list, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// batch_list is turned into text here. A null JSONClass becomes string.Empty and any other
		// value becomes its ToString() JSON text, so BATCH_LIST is always added as a string.
		// Omitting the list sends an empty BATCH_LIST rather than leaving the parameter out.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.BATCH_LIST, batch_list != null ? batch_list.ToString() : string.Empty);
		// The fields built above are the same as in lineBatch. Only the BATCH constant differs
		// from LINEBATCH, which decides which endpoint RequestAPI targets.
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.BATCH, isBatch);
	}

	/// <summary>COUPON_USE<summary>
	public virtual Batch coupon_use(ServerRequestManager.Callback inCallback, string coupon_code, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// coupon_code reaches AddParam exactly as the caller passed it. This method does no
		// trimming, case change or format check, so whitespace or letter case in the code is kept.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.COUPON_CODE, coupon_code);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.COUPON_USE, isBatch);
	}

	/// <summary>EPISODE<summary>
	public virtual Batch episode(ServerRequestManager.Callback inCallback, long episode, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// Inside this body the long parameter episode hides the method of the same name, so
		// EPISODE is filled from the argument. The same holds in stage, where the parameter stage
		// hides the method stage.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.EPISODE, episode);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.EPISODE, isBatch);
	}

	/// <summary>EPISODE_ACCEPT_HELP<summary>
	public virtual Batch episode_accept_help(ServerRequestManager.Callback inCallback, long episode, long friend_id, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.EPISODE, episode);
		// FRIEND_ID is a single long here. gamefriend_del sends the same FRIEND_ID key as a
		// comma-joined string array, so the key carries different shapes depending on which method
		// built the request.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.FRIEND_ID, friend_id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.EPISODE_ACCEPT_HELP, isBatch);
	}

	/// <summary>EPISODE_UNLOCK<summary>
	public virtual Batch episode_unlock(ServerRequestManager.Callback inCallback, long episode, string type, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.EPISODE, episode);
		// type is a plain string sent under TYPE. This class has no list of allowed values, so any
		// text the caller chooses, including an empty string, is forwarded.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.TYPE, type);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.EPISODE_UNLOCK, isBatch);
	}

	/// <summary>EPISODE_RESET<summary>
	public virtual Batch episode_reset(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		// Unlike episode, episode_accept_help and episode_unlock, this request names no episode.
		// It carries only USER_ID with the EPISODE_RESET constant.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.EPISODE_RESET, isBatch);
	}

	/// <summary>FRIEND_LIST<summary>
	public virtual Batch friend_list(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		// Takes no friend arguments and sends only USER_ID. The friend data is expected in what
		// the callback receives, because nothing is returned here except the Batch.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.FRIEND_LIST, isBatch);
	}

	/// <summary>FRIEND_TRUNCATE<summary>
	public virtual Batch friend_truncate(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		// Same single-field request as friend_list. Only the FRIEND_TRUNCATE constant separates
		// the two, so a mix-up between them cannot be seen from the parameters.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.FRIEND_TRUNCATE, isBatch);
	}

	/// <summary>FRIEND_LIST_SET<summary>
	public virtual Batch friend_list_set(ServerRequestManager.Callback inCallback, string[] friend_list, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// friend_list is passed to Join with a comma as separator, so the whole array is added as
		// one FRIEND_LIST value rather than one parameter per friend. AddParam runs whether or not
		// the array has elements, so an empty array still produces a FRIEND_LIST entry.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.FRIEND_LIST, friend_list.Join(","));
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.FRIEND_LIST_SET, isBatch);
	}

	/// <summary>FRIEND_LIST_UPDATE<summary>
	public virtual Batch friend_list_update(ServerRequestManager.Callback inCallback, string[] friend_added, string[] friend_removed, string result_type, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// friend_added and friend_removed are joined separately into two parameters. An id placed
		// in both arrays appears in both FRIEND_ADDED and FRIEND_REMOVED, because this method does
		// not compare the two arrays.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.FRIEND_ADDED, friend_added.Join(","));
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.FRIEND_REMOVED, friend_removed.Join(","));
		// result_type is forwarded as a string under RESULT_TYPE, the same key that
		// friend_attr_update and gamefriend_attr_update fill. Its value is whatever text the
		// caller supplies.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.RESULT_TYPE, result_type);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.FRIEND_LIST_UPDATE, isBatch);
	}

	/// <summary>FRIEND_ATTR_UPDATE<summary>
	public virtual Batch friend_attr_update(ServerRequestManager.Callback inCallback, JSONClass friend_set, string result_type, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// friend_set follows the rule for every JSONClass argument in this class: null becomes
		// string.Empty, and anything else becomes its ToString() JSON text, so FRIEND_SET is
		// always present.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.FRIEND_SET, friend_set != null ? friend_set.ToString() : string.Empty);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.RESULT_TYPE, result_type);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.FRIEND_ATTR_UPDATE, isBatch);
	}

	/// <summary>FRIEND_INVITE<summary>
	public virtual Batch friend_invite(ServerRequestManager.Callback inCallback, string friend_platform_id, long episode, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// Here the friend is identified by a string platform id, not by the long FRIEND_ID used in
		// episode_accept_help and gamefriend_request. EPISODE is added after it. lineFriend_invite
		// sends these and a DATA_SET.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.FRIEND_PLATFORM_ID, friend_platform_id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.EPISODE, episode);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.FRIEND_INVITE, isBatch);
	}

	/// <summary>GAMEFRIEND_LIST<summary>
	public virtual Batch gamefriend_list(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		// A USER_ID-only request under GAMEFRIEND_LIST. It is separate from friend_list, whose
		// request has the same shape but a different constant.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.GAMEFRIEND_LIST, isBatch);
	}

	/// <summary>GAMEFRIEND_DEL<summary>
	public virtual Batch gamefriend_del(ServerRequestManager.Callback inCallback, string[] friend_id, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// The string[] friend_id is joined with commas into one FRIEND_ID value, so several game
		// friends can be named in one request. Compare gamefriend_request, where FRIEND_ID is one
		// long.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.FRIEND_ID, friend_id.Join(","));
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.GAMEFRIEND_DEL, isBatch);
	}

	/// <summary>GAMEFRIEND_ATTR_UPDATE<summary>
	public virtual Batch gamefriend_attr_update(ServerRequestManager.Callback inCallback, JSONClass gamefriend_set, string result_type, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// GAMEFRIEND_SET is built from gamefriend_set with the same null-to-empty rule as
		// FRIEND_SET. RESULT_TYPE then follows exactly as in friend_attr_update.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.GAMEFRIEND_SET, gamefriend_set != null ? gamefriend_set.ToString() : string.Empty);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.RESULT_TYPE, result_type);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.GAMEFRIEND_ATTR_UPDATE, isBatch);
	}

	/// <summary>GAMEFRIEND_REQUEST<summary>
	public virtual Batch gamefriend_request(ServerRequestManager.Callback inCallback, long friend_id, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// friend_id is a single long here. The array form lives in gamefriend_del under the same
		// FRIEND_ID key.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.FRIEND_ID, friend_id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.GAMEFRIEND_REQUEST, isBatch);
	}

	/// <summary>INIT<summary>
	public virtual Batch init(ServerRequestManager.Callback inCallback, JSONClass v_s, string v_a, string platform_id, string os, string device_id, string device_name, string ca, string lang, string country, string osver, bool push_agree, bool isBatch = false) {
		// init adds no USER_ID and never reads ServerModel, so it can run before line_user_info
		// has been set. Every field of the request comes from the arguments.
		ServerRequestManager.Instance.ClearParam();
		// V_S is the only JSON field. A null v_s goes out as string.Empty. The other fields, from
		// V_A through OSVER, are plain strings forwarded unchanged.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.V_S, v_s != null ? v_s.ToString() : string.Empty);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.V_A, v_a);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.PLATFORM_ID, platform_id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.OS, os);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.DEVICE_ID, device_id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.DEVICE_NAME, device_name);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.CA, ca);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.LANG, lang);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.COUNTRY, country);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.OSVER, osver);
		// PUSH_AGREE is the only bool and is added last. register sends the same PLATFORM_ID
		// through OSVER fields in the same order, but has no V_S, V_A or PUSH_AGREE.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.PUSH_AGREE, push_agree);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.INIT, isBatch);
	}

	/// <summary>INIT_RE<summary>
	public virtual Batch init_re(ServerRequestManager.Callback inCallback, string platform_id, string device_id, string os, string player_id, bool isBatch = false) {
		// No USER_ID here either. The account is named only by platform_id, device_id, os and
		// player_id, added in that order. lineInit_re sends the first three and has no PLAYER_ID.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.PLATFORM_ID, platform_id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.DEVICE_ID, device_id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.OS, os);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.PLAYER_ID, player_id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.INIT_RE, isBatch);
	}

	/// <summary>INIT_SESSION<summary>
	public virtual Batch init_session(ServerRequestManager.Callback inCallback, JSONClass v_s, string v_a, string platform_id, string os, string device_id, string osver, bool isBatch = false) {
		// A shorter init: V_S, V_A, PLATFORM_ID, OS, DEVICE_ID and OSVER in that order, without
		// DEVICE_NAME, CA, LANG, COUNTRY or PUSH_AGREE. It does not read ServerModel either.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.V_S, v_s != null ? v_s.ToString() : string.Empty);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.V_A, v_a);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.PLATFORM_ID, platform_id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.OS, os);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.DEVICE_ID, device_id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.OSVER, osver);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.INIT_SESSION, isBatch);
	}

	/// <summary>INIT_EXISTS_PLATFORM<summary>
	public virtual Batch init_exists_platform(ServerRequestManager.Callback inCallback, string platform_id, bool isBatch = false) {
		// Sends PLATFORM_ID alone and reads nothing from ServerModel. It can therefore be issued
		// before any user id is known to the client.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.PLATFORM_ID, platform_id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.INIT_EXISTS_PLATFORM, isBatch);
	}

	/// <summary>INIT_PROFILE_UPDATE<summary>
	public virtual Batch init_profile_update(ServerRequestManager.Callback inCallback, string prop_name, string prop_val, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// The property name and its value travel as two separate strings, one pair per request.
		// Updating several properties through this method takes one call per pair.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.PROP_NAME, prop_name);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.PROP_VAL, prop_val);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.INIT_PROFILE_UPDATE, isBatch);
	}

	/// <summary>ITEM<summary>
	public virtual Batch item(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		// A USER_ID-only request under ITEM. It does not filter by item, since it takes no item
		// argument.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.ITEM, isBatch);
	}

	/// <summary>ITEM_ADD<summary>
	public virtual Batch item_add(ServerRequestManager.Callback inCallback, string item_id, long count, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// item_id is a string here, while payment_item and lineItem_truncate declare a long
		// item_id under the same ITEM_ID key. A caller must match the type each method declares.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.ITEM_ID, item_id);
		// count is forwarded exactly as given, including zero or negative values. This method
		// computes nothing from it.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.COUNT, count);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.ITEM_ADD, isBatch);
	}

	/// <summary>ITEM_USE<summary>
	public virtual Batch item_use(ServerRequestManager.Callback inCallback, long stage, JSONClass items_count_set, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.STAGE, stage);
		// items_count_set carries the per-item counts as one JSON text, or string.Empty when null.
		// STAGE is added just before it, so the request names the stage and then the items used.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.ITEMS_COUNT_SET, items_count_set != null ? items_count_set.ToString() : string.Empty);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.ITEM_USE, isBatch);
	}

	/// <summary>ITEM_ATTR<summary>
	public virtual Batch item_attr(ServerRequestManager.Callback inCallback, string item_id, JSONClass item_attr, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.ITEM_ID, item_id);
		// item_attr goes through the null-to-empty JSON rule. lineItem_attr instead takes a plain
		// string data and a count, so the two attribute calls do not accept the same arguments.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.ITEM_ATTR, item_attr != null ? item_attr.ToString() : string.Empty);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.ITEM_ATTR, isBatch);
	}

	/// <summary>ITEM_TRUNCATE<summary>
	public virtual Batch item_truncate(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// Sends only USER_ID under ITEM_TRUNCATE. Unlike lineItem_truncate, it carries no ITEM_ID.
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.ITEM_TRUNCATE, isBatch);
	}

	/// <summary>LOGS_STATS<summary>
	public virtual Batch logs_stats(ServerRequestManager.Callback inCallback, string msg, JSONClass vars, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// The five log calls share one set of fields: USER_ID, MSG as a string and VARS as JSON
		// text. A null vars sends an empty VARS rather than dropping the field.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.MSG, msg);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.VARS, vars != null ? vars.ToString() : string.Empty);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LOGS_STATS, isBatch);
	}

	/// <summary>LOGS_NOTICE<summary>
	public virtual Batch logs_notice(ServerRequestManager.Callback inCallback, string msg, JSONClass vars, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// Fields and order are the same as in logs_stats, with USER_ID first. Only LOGS_NOTICE
		// differs.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.MSG, msg);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.VARS, vars != null ? vars.ToString() : string.Empty);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LOGS_NOTICE, isBatch);
	}

	/// <summary>LOGS_ACTION<summary>
	public virtual Batch logs_action(ServerRequestManager.Callback inCallback, string msg, JSONClass vars, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// Also USER_ID, MSG, VARS in that order. LOGS_ACTION is the only thing separating it from
		// the two calls above.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.MSG, msg);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.VARS, vars != null ? vars.ToString() : string.Empty);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LOGS_ACTION, isBatch);
	}

	/// <summary>LOGS_ERROR<summary>
	public virtual Batch logs_error(ServerRequestManager.Callback inCallback, string msg, JSONClass vars, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		// Here MSG is added before USER_ID, the reverse of logs_stats, logs_notice and
		// logs_action. logs_warning uses the same reversed order. The set of fields is identical
		// either way.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.MSG, msg);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.VARS, vars != null ? vars.ToString() : string.Empty);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LOGS_ERROR, isBatch);
	}

	/// <summary>LOGS_WARNING<summary>
	public virtual Batch logs_warning(ServerRequestManager.Callback inCallback, string msg, JSONClass vars, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		// Same order as logs_error: MSG, then USER_ID, then VARS, with the null check on vars.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.MSG, msg);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.VARS, vars != null ? vars.ToString() : string.Empty);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LOGS_WARNING, isBatch);
	}

	/// <summary>MESSAGE_STAT<summary>
	public virtual Batch message_stat(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		// Reads the user id from ServerModel and sends nothing else. message_statByPlatformID is
		// the variant that works without it.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.MESSAGE_STAT, isBatch);
	}

	/// <summary>MESSAGE_STATBYPLATFORMID<summary>
	public virtual Batch message_statByPlatformID(ServerRequestManager.Callback inCallback, string platform_id, bool isBatch = false) {
		// Looks up by platform_id alone and sends no USER_ID. Unlike message_stat it does not
		// depend on ServerModel having a user.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.PLATFORM_ID, platform_id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.MESSAGE_STATBYPLATFORMID, isBatch);
	}

	/// <summary>MESSAGE_LIST<summary>
	public virtual Batch message_list(ServerRequestManager.Callback inCallback, bool reset_stat, long msg_tm, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// reset_stat is a bool and msg_tm a long, both passed through as given. This class takes
		// no time from a clock, so the caller decides which msg_tm value is sent.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.RESET_STAT, reset_stat);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.MSG_TM, msg_tm);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.MESSAGE_LIST, isBatch);
	}

	/// <summary>MESSAGE_SEND<summary>
	public virtual Batch message_send(ServerRequestManager.Callback inCallback, string[] receiver_id, long m_type, JSONClass data_set, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// receiver_id is joined with commas into one RECEIVER_ID value, so one request can address
		// several receivers.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.RECEIVER_ID, receiver_id.Join(","));
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.M_TYPE, m_type);
		// m_type is forwarded as a long. data_set becomes JSON text, or string.Empty when the
		// caller passes null.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.DATA_SET, data_set != null ? data_set.ToString() : string.Empty);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.MESSAGE_SEND, isBatch);
	}

	/// <summary>MESSAGE_ACCEPT<summary>
	public virtual Batch message_accept(ServerRequestManager.Callback inCallback, string[] msg_id, JSONClass data, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// msg_id is an array here, joined into one MSG_ID value, while message_delete takes a
		// single string msg_id under the same key. DATA follows with the usual JSON null rule.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.MSG_ID, msg_id.Join(","));
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.DATA, data != null ? data.ToString() : string.Empty);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.MESSAGE_ACCEPT, isBatch);
	}

	/// <summary>MESSAGE_DELETE<summary>
	public virtual Batch message_delete(ServerRequestManager.Callback inCallback, string msg_id, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// A single message id string under MSG_ID. Several messages need several calls through
		// this method, or the array form in message_accept for accepting.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.MSG_ID, msg_id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.MESSAGE_DELETE, isBatch);
	}

	/// <summary>MESSAGE_TRUNCATE<summary>
	public virtual Batch message_truncate(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		// USER_ID only, under MESSAGE_TRUNCATE. There is no message id, so it does not name one
		// message.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.MESSAGE_TRUNCATE, isBatch);
	}

	/// <summary>PAYMENT_CASH_TICKET<summary>
	public virtual Batch payment_cash_ticket(ServerRequestManager.Callback inCallback, long payment_id, string gift_target_id, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// PAYMENT_ID is a long and GIFT_TARGET_ID a string. linePayment_cash_ticket keeps
		// PAYMENT_ID but replaces the gift target with OS, CURRENCY and PRICE.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.PAYMENT_ID, payment_id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.GIFT_TARGET_ID, gift_target_id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.PAYMENT_CASH_TICKET, isBatch);
	}

	/// <summary>PAYMENT_CASH_ACCEPT<summary>
	public virtual Batch payment_cash_accept(ServerRequestManager.Callback inCallback, string payment_ticket, string campaign, string payment_enc, JSONClass purchase_data, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// The ticket, campaign and payment_enc strings are forwarded unchanged. This method
		// neither encodes nor checks them, so their format is entirely the caller's.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.PAYMENT_TICKET, payment_ticket);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.CAMPAIGN, campaign);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.PAYMENT_ENC, payment_enc);
		// purchase_data is the last field and follows the null-to-empty JSON rule, so a missing
		// purchase record still yields an empty PURCHASE_DATA entry.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.PURCHASE_DATA, purchase_data != null ? purchase_data.ToString() : string.Empty);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.PAYMENT_CASH_ACCEPT, isBatch);
	}

	/// <summary>PAYMENT_CASH_STATUS<summary>
	public virtual Batch payment_cash_status(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		// USER_ID only. It takes no ticket or payment id, unlike the ticket and accept calls
		// above.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.PAYMENT_CASH_STATUS, isBatch);
	}

	/// <summary>PAYMENT_CASH_ITEM<summary>
	public virtual Batch payment_cash_item(ServerRequestManager.Callback inCallback, long cash_item_id, long count, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// CASH_ITEM_ID and COUNT are both longs added in that order. count is not checked here, so
		// zero is sent as zero.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.CASH_ITEM_ID, cash_item_id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.COUNT, count);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.PAYMENT_CASH_ITEM, isBatch);
	}

	/// <summary>PAYMENT_ITEM<summary>
	public virtual Batch payment_item(ServerRequestManager.Callback inCallback, long item_id, long count, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// ITEM_ID is a long in this request, unlike item_add's string item_id. COUNT follows as in
		// payment_cash_item.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.ITEM_ID, item_id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.COUNT, count);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.PAYMENT_ITEM, isBatch);
	}

	/// <summary>PAYMENT_PACKAGE_STATUS<summary>
	public virtual Batch payment_package_status(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		// Sends only USER_ID under PAYMENT_PACKAGE_STATUS. payment_package is the call that names
		// a package.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.PAYMENT_PACKAGE_STATUS, isBatch);
	}

	/// <summary>PAYMENT_PACKAGE<summary>
	public virtual Batch payment_package(ServerRequestManager.Callback inCallback, long package_id, string shop_type, long count, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.PACKAGE_ID, package_id);
		// shop_type is a string placed between PACKAGE_ID and COUNT. linePayment_package sends
		// exactly these three fields in the same order.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.SHOP_TYPE, shop_type);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.COUNT, count);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.PAYMENT_PACKAGE, isBatch);
	}

	/// <summary>PAYMENT_ROULETTE<summary>
	public virtual Batch payment_roulette(ServerRequestManager.Callback inCallback, long roulette_id, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// ROULETTE_ID is the only field beyond the user. Contrast roulette, which sends EVENT_ID,
		// CONDITION and STAGE instead.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.ROULETTE_ID, roulette_id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.PAYMENT_ROULETTE, isBatch);
	}

	/// <summary>PAYMENT_ANIMALFRIEND_SLOT<summary>
	public virtual Batch payment_animalfriend_slot(ServerRequestManager.Callback inCallback, long slot_num, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// SLOT_NUM is the same key the animalFriend slot calls use, here under
		// PAYMENT_ANIMALFRIEND_SLOT.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.SLOT_NUM, slot_num);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.PAYMENT_ANIMALFRIEND_SLOT, isBatch);
	}

	/// <summary>PAYMENT_PAYMENT_STAT<summary>
	public virtual Batch payment_payment_stat(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		// USER_ID only. It shares its shape with payment_payment_reset, and only the constant
		// tells them apart.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.PAYMENT_PAYMENT_STAT, isBatch);
	}

	/// <summary>PAYMENT_PAYMENT_RESET<summary>
	public virtual Batch payment_payment_reset(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		// Same single field as payment_payment_stat. Calling the wrong one of the pair cannot be
		// seen from the parameters.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.PAYMENT_PAYMENT_RESET, isBatch);
	}

	/// <summary>REGISTER<summary>
	public virtual Batch register(ServerRequestManager.Callback inCallback, string platform_id, string os, string device_id, string device_name, string ca, string lang, string country, string osver, bool isBatch = false) {
		// register builds its request without USER_ID, from platform and device strings only. The
		// order from PLATFORM_ID to OSVER matches init.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.PLATFORM_ID, platform_id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.OS, os);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.DEVICE_ID, device_id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.DEVICE_NAME, device_name);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.CA, ca);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.LANG, lang);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.COUNTRY, country);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.OSVER, osver);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.REGISTER, isBatch);
	}

	/// <summary>REGISTER_UPDATEPLATFORMID<summary>
	public virtual Batch register_updatePlatformId(ServerRequestManager.Callback inCallback, string old_platform_id, string platform_id, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// Both the old and the new platform id are sent, after USER_ID. The method does not
		// compare them, so an identical pair is forwarded too.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.OLD_PLATFORM_ID, old_platform_id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.PLATFORM_ID, platform_id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.REGISTER_UPDATEPLATFORMID, isBatch);
	}

	/// <summary>REGISTER_UPDATEPLAYERID<summary>
	public virtual Batch register_updatePlayerId(ServerRequestManager.Callback inCallback, string player_id, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// player_id is a string here, the same type init_re uses for PLAYER_ID.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.PLAYER_ID, player_id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.REGISTER_UPDATEPLAYERID, isBatch);
	}

	/// <summary>REGISTER_UN<summary>
	public virtual Batch register_un(ServerRequestManager.Callback inCallback, string platform_id, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		// Sends PLATFORM_ID only, with no USER_ID, so it does not read ServerModel.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.PLATFORM_ID, platform_id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.REGISTER_UN, isBatch);
	}

	/// <summary>REGISTER_MSG_BLOCK<summary>
	public virtual Batch register_msg_block(ServerRequestManager.Callback inCallback, bool msg_blocked, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// msg_blocked is forwarded as a bool, so both blocking and unblocking go through this one
		// call with true or false.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.MSG_BLOCKED, msg_blocked);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.REGISTER_MSG_BLOCK, isBatch);
	}

	/// <summary>REGISTER_PUSHTOKEN<summary>
	public virtual Batch register_pushtoken(ServerRequestManager.Callback inCallback, string os, string token, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// OS is added before TOKEN. The token string is passed through as given, with no length or
		// format check here.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.OS, os);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.TOKEN, token);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.REGISTER_PUSHTOKEN, isBatch);
	}

	/// <summary>REGISTER_PUSHTOKEN_DISABLE<summary>
	public virtual Batch register_pushtoken_disable(ServerRequestManager.Callback inCallback, bool disabled, bool push_agree, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// DISABLED and PUSH_AGREE are independent bools, so all four combinations can be sent.
		// PUSH_AGREE is the same key init sends.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.DISABLED, disabled);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.PUSH_AGREE, push_agree);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.REGISTER_PUSHTOKEN_DISABLE, isBatch);
	}

	/// <summary>REGISTER_ISSUEOTP<summary>
	public virtual Batch register_issueOTP(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		// USER_ID only. The issued value is expected to come back through the callback, since this
		// method returns only the Batch.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.REGISTER_ISSUEOTP, isBatch);
	}

	/// <summary>REGISTER_UPDATEPLATFORMIDBYOTP<summary>
	public virtual Batch register_updatePlatformIdByOTP(ServerRequestManager.Callback inCallback, long otp, string device_id, string os, bool isBatch = false) {
		// No USER_ID here. The request is keyed by the otp number plus device_id and os, so it
		// does not read ServerModel.
		ServerRequestManager.Instance.ClearParam();
		// otp is a long, so any leading zeros in a displayed code are not part of the value:
		// 012345 and 12345 are the same long.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.OTP, otp);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.DEVICE_ID, device_id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.OS, os);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.REGISTER_UPDATEPLATFORMIDBYOTP, isBatch);
	}

	/// <summary>REGISTER_EXISTS_OTP<summary>
	public virtual Batch register_exists_otp(ServerRequestManager.Callback inCallback, long otp, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		// Same otp-only keying as register_updatePlatformIdByOTP, without the device fields.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.OTP, otp);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.REGISTER_EXISTS_OTP, isBatch);
	}

	/// <summary>REWARD_TUTORIAL<summary>
	public virtual Batch reward_tutorial(ServerRequestManager.Callback inCallback, long tutorial_id, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// TUTORIAL_ID is a long taken as given. lineReward_tutorial sends the same field.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.TUTORIAL_ID, tutorial_id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.REWARD_TUTORIAL, isBatch);
	}

	/// <summary>REWARD_SLEEPUSER<summary>
	public virtual Batch reward_sleepuser(ServerRequestManager.Callback inCallback, long reward_user_id, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		// REWARD_USER_ID is added before USER_ID. The request therefore carries two user ids: the
		// long argument and the one read from ServerModel. lineReward_sleepuser uses the same
		// order.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.REWARD_USER_ID, reward_user_id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.REWARD_SLEEPUSER, isBatch);
	}

	/// <summary>REWARD_FACEBOOKLOGIN<summary>
	public virtual Batch reward_facebookLogin(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		// USER_ID only, under REWARD_FACEBOOKLOGIN. It has no line counterpart in this class.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.REWARD_FACEBOOKLOGIN, isBatch);
	}

	/// <summary>REWARD_STAGECLEARALLREWARD<summary>
	public virtual Batch reward_stageClearAllReward(ServerRequestManager.Callback inCallback, long stage_id, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// This call uses STAGE_ID, a different key from the STAGE key that the stage methods fill.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.STAGE_ID, stage_id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.REWARD_STAGECLEARALLREWARD, isBatch);
	}


	/// <summary>REWARD_WAKEUP<summary>
	public virtual Batch reward_wakeup(ServerRequestManager.Callback inCallback, string friend_platform_id, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// The friend is named by a string platform id under FRIEND_PLATFORM_ID, the same key
		// friend_invite and reward_invite use.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.FRIEND_PLATFORM_ID, friend_platform_id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.REWARD_WAKEUP, isBatch);
	}

	/// <summary>REWARD_INVITE<summary>
	public virtual Batch reward_invite(ServerRequestManager.Callback inCallback, string friend_platform_id, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// Same fields as reward_wakeup. Only REWARD_INVITE distinguishes the two.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.FRIEND_PLATFORM_ID, friend_platform_id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.REWARD_INVITE, isBatch);
	}

	/// <summary>REWARD_INVITE_CAMPAIGN_STATUS<summary>
	public virtual Batch reward_invite_campaign_status(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		// USER_ID only. reward_invite_campaign is the call that names a specific reward id.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.REWARD_INVITE_CAMPAIGN_STATUS, isBatch);
	}

	/// <summary>REWARD_INVITE_CAMPAIGN<summary>
	public virtual Batch reward_invite_campaign(ServerRequestManager.Callback inCallback, long invite_reward_id, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// invite_reward_id is a long sent under INVITE_REWARD_ID with no check.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.INVITE_REWARD_ID, invite_reward_id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.REWARD_INVITE_CAMPAIGN, isBatch);
	}

	/// <summary>REWARD_INVITE_CAMPAIGN_RESET<summary>
	public virtual Batch reward_invite_campaign_reset(ServerRequestManager.Callback inCallback, long inv_cv, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// inv_cv is sent unchanged under INV_CV as a long. The method does not interpret it.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.INV_CV, inv_cv);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.REWARD_INVITE_CAMPAIGN_RESET, isBatch);
	}

	/// <summary>REWARD_TREASURE_STATUS<summary>
	public virtual Batch reward_treasure_status(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		// USER_ID only. reward_treasure names the set.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.REWARD_TREASURE_STATUS, isBatch);
	}

	/// <summary>REWARD_TREASURE<summary>
	public virtual Batch reward_treasure(ServerRequestManager.Callback inCallback, long treasure_set_id, bool to_message, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// TREASURE_SET_ID comes first, then TO_MESSAGE. to_message has no default, so every caller
		// decides it explicitly.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.TREASURE_SET_ID, treasure_set_id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.TO_MESSAGE, to_message);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.REWARD_TREASURE, isBatch);
	}

	/// <summary>REWARD_ACHIEVEMENT<summary>
	public virtual Batch reward_achievement(ServerRequestManager.Callback inCallback, long achievement_id, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// ACHIEVEMENT_ID is a long. This is the only field besides USER_ID.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.ACHIEVEMENT_ID, achievement_id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.REWARD_ACHIEVEMENT, isBatch);
	}

	/// <summary>REWARD_DELETE<summary>
	public virtual Batch reward_delete(ServerRequestManager.Callback inCallback, string key_str, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// key_str is one string under KEY_STR, a key distinct from the KEY and KEY_LIST that the
		// userflag calls use.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.KEY_STR, key_str);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.REWARD_DELETE, isBatch);
	}

	/// <summary>REWARD_ADVERTISEMENT<summary>
	public virtual Batch reward_advertisement(ServerRequestManager.Callback inCallback, long advertisement_id, bool check_left, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.ADVERTISEMENT_ID, advertisement_id);
		// CHECK_LEFT is a bool sent alongside ADVERTISEMENT_ID. The same pair appears in
		// lineReward_advertisement.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.CHECK_LEFT, check_left);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.REWARD_ADVERTISEMENT, isBatch);
	}

	/// <summary>ROULETTE<summary>
	public virtual Batch roulette(ServerRequestManager.Callback inCallback, long event_id, long condition, long stage, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// EVENT_ID, CONDITION and STAGE are all longs added in signature order. lineRoulette sends
		// the same three and then a TO_MESSAGE flag.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.EVENT_ID, event_id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.CONDITION, condition);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.STAGE, stage);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.ROULETTE, isBatch);
	}

	/// <summary>STAGE_INFO<summary>
	public virtual Batch stage_info(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		// USER_ID only, under STAGE_INFO, with no stage number.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.STAGE_INFO, isBatch);
	}

	/// <summary>STAGE_RESET<summary>
	public virtual Batch stage_reset(ServerRequestManager.Callback inCallback, long stage, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// STAGE names which stage the reset request refers to. Compare lineStage_reset_event,
		// which takes none.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.STAGE, stage);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.STAGE_RESET, isBatch);
	}

	/// <summary>STAGE_INFO_SET<summary>
	public virtual Batch stage_info_set(ServerRequestManager.Callback inCallback, long stage, long episode, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// STAGE then EPISODE. lineStage_info_set adds EVENT_STAGE after these two.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.STAGE, stage);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.EPISODE, episode);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.STAGE_INFO_SET, isBatch);
	}

	/// <summary>STAGE<summary>
	public virtual Batch stage(ServerRequestManager.Callback inCallback, long stage, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// Inside this body the parameter stage hides the method name, so STAGE takes the
		// argument's value.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.STAGE, stage);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.STAGE, isBatch);
	}

	/// <summary>STAGE_ALL<summary>
	public virtual Batch stage_all(ServerRequestManager.Callback inCallback, long stage_min, long stage_max, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// STAGE_MIN and STAGE_MAX are forwarded as given. With stage_min 10 and stage_max 5, both
		// numbers are sent in that reversed form, since the method does not compare them.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.STAGE_MIN, stage_min);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.STAGE_MAX, stage_max);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.STAGE_ALL, isBatch);
	}

	/// <summary>STAGE_ATTR_SET<summary>
	public virtual Batch stage_attr_set(ServerRequestManager.Callback inCallback, long stage, JSONClass attr_set, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.STAGE, stage);
		// Attributes travel as one JSON text under ATTR_SET, with the null-to-empty rule.
		// lineStage_attr_set instead spreads them over separate long fields.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.ATTR_SET, attr_set != null ? attr_set.ToString() : string.Empty);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.STAGE_ATTR_SET, isBatch);
	}

	/// <summary>STAGE_REWARD_CLEAR<summary>
	public virtual Batch stage_reward_clear(ServerRequestManager.Callback inCallback, long stage, string difficulty, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.STAGE, stage);
		// difficulty is a string here. lineStage_attr_set carries per-difficulty rewards as
		// separate longs, so the two calls describe difficulty in different forms.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.DIFFICULTY, difficulty);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.STAGE_REWARD_CLEAR, isBatch);
	}

	/// <summary>STAGE_FRIEND_STAGE<summary>
	public virtual Batch stage_friend_stage(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		// USER_ID only. stage_friend_score is the per-stage variant.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.STAGE_FRIEND_STAGE, isBatch);
	}

	/// <summary>STAGE_FRIEND_SCORE<summary>
	public virtual Batch stage_friend_score(ServerRequestManager.Callback inCallback, long stage, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// STAGE narrows the request to one stage, unlike stage_friend_stage.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.STAGE, stage);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.STAGE_FRIEND_SCORE, isBatch);
	}

	/// <summary>USERATTR<summary>
	public virtual Batch userAttr(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		// USER_ID only, under USERATTR.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.USERATTR, isBatch);
	}

	/// <summary>USERATTR_SYNC<summary>
	public virtual Batch userAttr_sync(ServerRequestManager.Callback inCallback, long coin, long heart, string heart_tm, long lot, long lot_tm, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// coin, heart and lot are sent exactly as passed. The method computes none of them.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.COIN, coin);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.HEART, heart);
		// HEART_TM is a string while LOT_TM is a long, so the two time values reach AddParam in
		// different forms.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.HEART_TM, heart_tm);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.LOT, lot);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.LOT_TM, lot_tm);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.USERATTR_SYNC, isBatch);
	}

	/// <summary>USERATTR_HEART_DECR<summary>
	public virtual Batch userAttr_heart_decr(ServerRequestManager.Callback inCallback, long count, bool change_heart_last, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// count is forwarded as a long, and CHANGE_HEART_LAST as a bool. The method computes
		// nothing from count.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.COUNT, count);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.CHANGE_HEART_LAST, change_heart_last);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.USERATTR_HEART_DECR, isBatch);
	}

	/// <summary>USERATTR_LEVEL_SET<summary>
	public virtual Batch userAttr_level_set(ServerRequestManager.Callback inCallback, long level, long exp, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// userAttr_level_set and userAttr_level_inc send identical fields, LEVEL then EXP. Only
		// the EServerMethod constant tells them apart.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.LEVEL, level);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.EXP, exp);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.USERATTR_LEVEL_SET, isBatch);
	}

	/// <summary>USERATTR_LEVEL_INC<summary>
	public virtual Batch userAttr_level_inc(ServerRequestManager.Callback inCallback, long level, long exp, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// Same fields and order as userAttr_level_set. Only USERATTR_LEVEL_INC differs.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.LEVEL, level);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.EXP, exp);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.USERATTR_LEVEL_INC, isBatch);
	}

	/// <summary>USERATTR_RECORD_SET<summary>
	public virtual Batch userAttr_record_set(ServerRequestManager.Callback inCallback, long win, long lose, long tie, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// WIN, LOSE and TIE are three longs in that order. userAttr_record_inc sends the same
		// three.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.WIN, win);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.LOSE, lose);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.TIE, tie);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.USERATTR_RECORD_SET, isBatch);
	}

	/// <summary>USERATTR_RECORD_INC<summary>
	public virtual Batch userAttr_record_inc(ServerRequestManager.Callback inCallback, long win, long lose, long tie, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// Same fields as userAttr_record_set. Only the constant differs, as with the level pair.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.WIN, win);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.LOSE, lose);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.TIE, tie);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.USERATTR_RECORD_INC, isBatch);
	}

	/// <summary>USERDATA<summary>
	public virtual Batch userData(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		// USER_ID only, under USERDATA.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.USERDATA, isBatch);
	}

	/// <summary>USERDATA_SET_INVITE_COUNT<summary>
	public virtual Batch userData_set_invite_count(ServerRequestManager.Callback inCallback, long invite_count, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// invite_count is a long sent under INVITE_COUNT unchanged.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.INVITE_COUNT, invite_count);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.USERDATA_SET_INVITE_COUNT, isBatch);
	}

	/// <summary>USERFLAG<summary>
	public virtual Batch userflag(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		// USER_ID only. userflag_get is the single-key variant.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.USERFLAG, isBatch);
	}

	/// <summary>USERFLAG_GET<summary>
	public virtual Batch userflag_get(ServerRequestManager.Callback inCallback, string key, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// KEY is a single string. To fetch several flags, callers need several requests through
		// this method.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.KEY, key);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.USERFLAG_GET, isBatch);
	}

	/// <summary>USERFLAG_UPDATE<summary>
	public virtual Batch userflag_update(ServerRequestManager.Callback inCallback, string key, string value, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// KEY then VALUE, both strings. value is not converted, so a number must be passed already
		// as text.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.KEY, key);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.VALUE, value);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.USERFLAG_UPDATE, isBatch);
	}

	/// <summary>USERFLAG_DEL<summary>
	public virtual Batch userflag_del(ServerRequestManager.Callback inCallback, string[] key_list, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// key_list is joined with commas into one KEY_LIST value, so several flags can be named in
		// one request.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.KEY_LIST, key_list.Join(","));
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.USERFLAG_DEL, isBatch);
	}

	/// <summary>USERFLAG_TRUNCATE<summary>
	public virtual Batch userflag_truncate(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		// USER_ID only, under USERFLAG_TRUNCATE, with no key list.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.USERFLAG_TRUNCATE, isBatch);
	}

	/// <summary>USERPROFILE<summary>
	public virtual Batch userProfile(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		// USER_ID only, under USERPROFILE.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.USERPROFILE, isBatch);
	}

	/// <summary>USERPROFILE_UPDATE<summary>
	public virtual Batch userProfile_update(ServerRequestManager.Callback inCallback, string name, string img_url, string img_url_ex, long img_visible, long gender, string etc, long flag, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// All seven profile fields are added every time. This method has no way to send one field
		// while leaving the others out.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.NAME, name);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.IMG_URL, img_url);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.IMG_URL_EX, img_url_ex);
		// img_visible, gender and flag are longs. name, img_url, img_url_ex and etc are strings.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.IMG_VISIBLE, img_visible);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.GENDER, gender);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.ETC, etc);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.FLAG, flag);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.USERPROFILE_UPDATE, isBatch);
	}

	/// <summary>USERPROFILE_DELETE<summary>
	public virtual Batch userProfile_delete(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		// USER_ID only, under USERPROFILE_DELETE.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.USERPROFILE_DELETE, isBatch);
	}

	/// <summary>LGSTZANIMALFRIEND_INDEX<summary>
	public virtual Batch lgstzAnimalFriend_index(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		// Same single-field shape as animalFriend_slots, under the LGSTZANIMALFRIEND_INDEX
		// constant.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LGSTZANIMALFRIEND_INDEX, isBatch);
	}

	/// <summary>LGSTZPRESENCE<summary>
	public virtual Batch lgstzPresence(ServerRequestManager.Callback inCallback, long event_id, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// Takes an event_id, where attend takes none. EVENT_ID is a long.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.EVENT_ID, event_id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LGSTZPRESENCE, isBatch);
	}

	/// <summary>LGSTZPRESENCE_CHECKIN<summary>
	public virtual Batch lgstzPresence_checkin(ServerRequestManager.Callback inCallback, long attend_type, bool to_message, long offset, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.ATTEND_TYPE, attend_type);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.TO_MESSAGE, to_message);
		// OFFSET is a long appended after ATTEND_TYPE and TO_MESSAGE. The result matches
		// lineAttend_checkin field for field.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.OFFSET, offset);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LGSTZPRESENCE_CHECKIN, isBatch);
	}

	/// <summary>LGSTZPRESENCE_RESET<summary>
	public virtual Batch lgstzPresence_reset(ServerRequestManager.Callback inCallback, long event_id, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// Same fields as lgstzPresence: USER_ID and EVENT_ID. Only the constant differs.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.EVENT_ID, event_id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LGSTZPRESENCE_RESET, isBatch);
	}

	/// <summary>LGSTZPRESENCE_SPECIAL<summary>
	public virtual Batch lgstzPresence_special(ServerRequestManager.Callback inCallback, long event_id, bool to_message, long offset, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.EVENT_ID, event_id);
		// Compared with lgstzPresence_checkin, EVENT_ID takes the place of ATTEND_TYPE. TO_MESSAGE
		// and OFFSET follow in the same order.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.TO_MESSAGE, to_message);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.OFFSET, offset);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LGSTZPRESENCE_SPECIAL, isBatch);
	}

	/// <summary>LINEANIMALFRIEND_SLOTS<summary>
	public virtual Batch lineAnimalFriend_slots(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		// The line-prefixed animal friend calls repeat the animalFriend ones field for field. Only
		// their EServerMethod constants differ.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEANIMALFRIEND_SLOTS, isBatch);
	}

	/// <summary>LINEANIMALFRIEND_SLOT_EQUIP<summary>
	public virtual Batch lineAnimalFriend_slot_equip(ServerRequestManager.Callback inCallback, long slot_num, long animal_friends_id, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// SLOT_NUM then ANIMAL_FRIENDS_ID, as in animalFriend_slot_equip.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.SLOT_NUM, slot_num);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.ANIMAL_FRIENDS_ID, animal_friends_id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEANIMALFRIEND_SLOT_EQUIP, isBatch);
	}

	/// <summary>LINEANIMALFRIEND_SLOT_EMPTY<summary>
	public virtual Batch lineAnimalFriend_slot_empty(ServerRequestManager.Callback inCallback, long slot_num, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// Only SLOT_NUM, as in animalFriend_slot_empty.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.SLOT_NUM, slot_num);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEANIMALFRIEND_SLOT_EMPTY, isBatch);
	}

	/// <summary>LINEANIMALFRIEND_SLOT_EXTRACT<summary>
	public virtual Batch lineAnimalFriend_slot_extract(ServerRequestManager.Callback inCallback, long slot_num, long animal_friends_id, bool is_destroyed, bool game_event, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.SLOT_NUM, slot_num);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.ANIMAL_FRIENDS_ID, animal_friends_id);
		// IS_DESTROYED and GAME_EVENT follow the slot and id, as in animalFriend_slot_extract.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.IS_DESTROYED, is_destroyed);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.GAME_EVENT, game_event);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEANIMALFRIEND_SLOT_EXTRACT, isBatch);
	}

	/// <summary>LINEANIMALFRIEND_SLOT_RESET<summary>
	public virtual Batch lineAnimalFriend_slot_reset(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		// USER_ID only, under LINEANIMALFRIEND_SLOT_RESET.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEANIMALFRIEND_SLOT_RESET, isBatch);
	}

	/// <summary>LINEATTEND<summary>
	public virtual Batch lineAttend(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		// USER_ID only, the line counterpart of attend.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEATTEND, isBatch);
	}

	/// <summary>LINEATTEND_CHECKIN<summary>
	public virtual Batch lineAttend_checkin(ServerRequestManager.Callback inCallback, long attend_type, bool to_message, long offset, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.ATTEND_TYPE, attend_type);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.TO_MESSAGE, to_message);
		// OFFSET is the field that attend_checkin lacks. It is added last as a long.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.OFFSET, offset);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEATTEND_CHECKIN, isBatch);
	}

	/// <summary>LINEATTEND_RESET<summary>
	public virtual Batch lineAttend_reset(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		// USER_ID only. There is no non-line attend reset in this class.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEATTEND_RESET, isBatch);
	}

	/// <summary>LINEBATCH<summary>
	public virtual Batch lineBatch(ServerRequestManager.Callback inCallback, JSONClass batch_list, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// batch_list gets the same null-to-empty handling as in batch.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.BATCH_LIST, batch_list != null ? batch_list.ToString() : string.Empty);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEBATCH, isBatch);
	}

	/// <summary>LINEEPISODE<summary>
	public virtual Batch lineEpisode(ServerRequestManager.Callback inCallback, long episode, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// EPISODE is filled from the long argument, as in episode.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.EPISODE, episode);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEEPISODE, isBatch);
	}

	/// <summary>LINEEPISODE_ACCEPT_HELP<summary>
	public virtual Batch lineEpisode_accept_help(ServerRequestManager.Callback inCallback, long episode, long friend_id, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.EPISODE, episode);
		// FRIEND_ID is one long here too, as in episode_accept_help.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.FRIEND_ID, friend_id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEEPISODE_ACCEPT_HELP, isBatch);
	}

	/// <summary>LINEEPISODE_UNLOCK<summary>
	public virtual Batch lineEpisode_unlock(ServerRequestManager.Callback inCallback, long episode, string type, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.EPISODE, episode);
		// type is forwarded as free text under TYPE, as in episode_unlock.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.TYPE, type);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEEPISODE_UNLOCK, isBatch);
	}

	/// <summary>LINEEPISODE_RESET<summary>
	public virtual Batch lineEpisode_reset(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		// USER_ID only, with no episode number.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEEPISODE_RESET, isBatch);
	}

	/// <summary>LINEFRIEND_LIST<summary>
	public virtual Batch lineFriend_list(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		// USER_ID only, the line counterpart of friend_list.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEFRIEND_LIST, isBatch);
	}

	/// <summary>LINEFRIEND_TRUNCATE<summary>
	public virtual Batch lineFriend_truncate(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		// USER_ID only, under LINEFRIEND_TRUNCATE.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEFRIEND_TRUNCATE, isBatch);
	}

	/// <summary>LINEFRIEND_LIST_SET<summary>
	public virtual Batch lineFriend_list_set(ServerRequestManager.Callback inCallback, string[] friend_list, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// friend_list is joined into one FRIEND_LIST value. AddParam runs even for an empty array.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.FRIEND_LIST, friend_list.Join(","));
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEFRIEND_LIST_SET, isBatch);
	}

	/// <summary>LINEFRIEND_LIST_UPDATE<summary>
	public virtual Batch lineFriend_list_update(ServerRequestManager.Callback inCallback, string[] friend_added, string[] friend_removed, string result_type, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// Added and removed ids are joined into two separate values, without comparing them.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.FRIEND_ADDED, friend_added.Join(","));
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.FRIEND_REMOVED, friend_removed.Join(","));
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.RESULT_TYPE, result_type);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEFRIEND_LIST_UPDATE, isBatch);
	}

	/// <summary>LINEFRIEND_ATTR_UPDATE<summary>
	public virtual Batch lineFriend_attr_update(ServerRequestManager.Callback inCallback, JSONClass friend_set, string result_type, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// friend_set uses the null-to-empty JSON rule. RESULT_TYPE follows as a string.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.FRIEND_SET, friend_set != null ? friend_set.ToString() : string.Empty);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.RESULT_TYPE, result_type);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEFRIEND_ATTR_UPDATE, isBatch);
	}

	/// <summary>LINEFRIEND_INVITE<summary>
	public virtual Batch lineFriend_invite(ServerRequestManager.Callback inCallback, string friend_platform_id, long episode, JSONClass data_set, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.FRIEND_PLATFORM_ID, friend_platform_id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.EPISODE, episode);
		// DATA_SET is the extra field over friend_invite. A null data_set is sent as string.Empty.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.DATA_SET, data_set != null ? data_set.ToString() : string.Empty);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEFRIEND_INVITE, isBatch);
	}

	/// <summary>LINEFRIEND_RESETINVITE<summary>
	public virtual Batch lineFriend_resetInvite(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		// USER_ID only. It has no non-line counterpart in this class.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEFRIEND_RESETINVITE, isBatch);
	}

	/// <summary>LINEINIT<summary>
	public virtual Batch lineInit(ServerRequestManager.Callback inCallback, JSONClass v_s, string v_a, string platform_id, string user_key, string ltype, string os, string market, string device_id, string uuid, string device_name, string ca, string mnc, string mcc, string lang, string country, string osver, string tz, bool isBatch = false) {
		// The longest request in the class: seventeen fields, all strings except the JSON V_S, and
		// no USER_ID. It does not read ServerModel.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.V_S, v_s != null ? v_s.ToString() : string.Empty);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.V_A, v_a);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.PLATFORM_ID, platform_id);
		// USER_KEY, LTYPE, MARKET, UUID, MNC, MCC and TZ are fields that init does not send.
		// Init's PUSH_AGREE is absent here.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_KEY, user_key);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.LTYPE, ltype);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.OS, os);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.MARKET, market);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.DEVICE_ID, device_id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.UUID, uuid);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.DEVICE_NAME, device_name);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.CA, ca);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.MNC, mnc);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.MCC, mcc);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.LANG, lang);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.COUNTRY, country);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.OSVER, osver);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.TZ, tz);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEINIT, isBatch);
	}

	/// <summary>LINEINIT_RE<summary>
	public virtual Batch lineInit_re(ServerRequestManager.Callback inCallback, string platform_id, string device_id, string os, bool isBatch = false) {
		// Three fields, PLATFORM_ID, DEVICE_ID and OS, with no PLAYER_ID, unlike init_re.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.PLATFORM_ID, platform_id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.DEVICE_ID, device_id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.OS, os);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEINIT_RE, isBatch);
	}

	/// <summary>LINEINIT_SESSION<summary>
	public virtual Batch lineInit_session(ServerRequestManager.Callback inCallback, JSONClass v_s, string v_a, string platform_id, string os, string device_id, string osver, bool isBatch = false) {
		// Same six fields in the same order as init_session.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.V_S, v_s != null ? v_s.ToString() : string.Empty);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.V_A, v_a);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.PLATFORM_ID, platform_id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.OS, os);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.DEVICE_ID, device_id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.OSVER, osver);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEINIT_SESSION, isBatch);
	}

	/// <summary>LINEINIT_EXISTS_PLATFORM<summary>
	public virtual Batch lineInit_exists_platform(ServerRequestManager.Callback inCallback, string platform_id, bool isBatch = false) {
		// PLATFORM_ID only, as in init_exists_platform.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.PLATFORM_ID, platform_id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEINIT_EXISTS_PLATFORM, isBatch);
	}

	/// <summary>LINEINIT_PROFILE_UPDATE<summary>
	public virtual Batch lineInit_profile_update(ServerRequestManager.Callback inCallback, string prop_name, string prop_val, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// PROP_NAME and PROP_VAL after USER_ID, one pair per request.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.PROP_NAME, prop_name);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.PROP_VAL, prop_val);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEINIT_PROFILE_UPDATE, isBatch);
	}

	/// <summary>LINEINIT_GUEST_MIGRATE<summary>
	public virtual Batch lineInit_guest_migrate(ServerRequestManager.Callback inCallback, string platform_id, string user_key, bool isBatch = false) {
		// Sends PLATFORM_ID and USER_KEY without USER_ID. It has no counterpart among the non-line
		// methods.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.PLATFORM_ID, platform_id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_KEY, user_key);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEINIT_GUEST_MIGRATE, isBatch);
	}

	/// <summary>LINEITEM<summary>
	public virtual Batch lineItem(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		// USER_ID only, the line counterpart of item.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEITEM, isBatch);
	}

	/// <summary>LINEITEM_ADD<summary>
	public virtual Batch lineItem_add(ServerRequestManager.Callback inCallback, JSONClass item_set, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// Items go as one JSON ITEM_SET, unlike item_add's separate item_id and count.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.ITEM_SET, item_set != null ? item_set.ToString() : string.Empty);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEITEM_ADD, isBatch);
	}

	/// <summary>LINEITEM_USE<summary>
	public virtual Batch lineItem_use(ServerRequestManager.Callback inCallback, long stage, JSONClass items_count_set, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.STAGE, stage);
		// STAGE and then ITEMS_COUNT_SET, as in item_use.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.ITEMS_COUNT_SET, items_count_set != null ? items_count_set.ToString() : string.Empty);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEITEM_USE, isBatch);
	}

	/// <summary>LINEITEM_ATTR<summary>
	public virtual Batch lineItem_attr(ServerRequestManager.Callback inCallback, string item_id, long count, string data, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.ITEM_ID, item_id);
		// COUNT sits between ITEM_ID and DATA. data is a plain string, so there is no ToString
		// step and it is added as passed.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.COUNT, count);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.DATA, data);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEITEM_ATTR, isBatch);
	}

	/// <summary>LINEITEM_TRUNCATE<summary>
	public virtual Batch lineItem_truncate(ServerRequestManager.Callback inCallback, long item_id, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// Unlike item_truncate, this call sends an ITEM_ID, here a long, with the user.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.ITEM_ID, item_id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEITEM_TRUNCATE, isBatch);
	}

	/// <summary>LINEMESSAGE_STAT<summary>
	public virtual Batch lineMessage_stat(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		// USER_ID only, the line counterpart of message_stat.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEMESSAGE_STAT, isBatch);
	}

	/// <summary>LINEMESSAGE_STATBYPLATFORMID<summary>
	public virtual Batch lineMessage_statByPlatformID(ServerRequestManager.Callback inCallback, string platform_id, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		// PLATFORM_ID only, with no USER_ID and no read of ServerModel.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.PLATFORM_ID, platform_id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEMESSAGE_STATBYPLATFORMID, isBatch);
	}

	/// <summary>LINEMESSAGE_LIST<summary>
	public virtual Batch lineMessage_list(ServerRequestManager.Callback inCallback, bool reset_stat, long msg_tm, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// reset_stat and msg_tm are passed through as in message_list.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.RESET_STAT, reset_stat);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.MSG_TM, msg_tm);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEMESSAGE_LIST, isBatch);
	}

	/// <summary>LINEMESSAGE_SEND<summary>
	public virtual Batch lineMessage_send(ServerRequestManager.Callback inCallback, string[] receiver_id, long m_type, JSONClass data_set, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// receiver_id is joined into one RECEIVER_ID value, as in message_send.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.RECEIVER_ID, receiver_id.Join(","));
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.M_TYPE, m_type);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.DATA_SET, data_set != null ? data_set.ToString() : string.Empty);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEMESSAGE_SEND, isBatch);
	}

	/// <summary>LINEMESSAGE_DELETE<summary>
	public virtual Batch lineMessage_delete(ServerRequestManager.Callback inCallback, string msg_id, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// A single msg_id string, as in message_delete.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.MSG_ID, msg_id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEMESSAGE_DELETE, isBatch);
	}

	/// <summary>LINEMESSAGE_TRUNCATE<summary>
	public virtual Batch lineMessage_truncate(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		// USER_ID only, under LINEMESSAGE_TRUNCATE.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEMESSAGE_TRUNCATE, isBatch);
	}

	/// <summary>LINEMESSAGE_ACCEPT<summary>
	public virtual Batch lineMessage_accept(ServerRequestManager.Callback inCallback, string[] msg_id, JSONClass data, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// msg_id is joined into one MSG_ID value, and DATA uses the JSON null rule.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.MSG_ID, msg_id.Join(","));
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.DATA, data != null ? data.ToString() : string.Empty);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEMESSAGE_ACCEPT, isBatch);
	}

	/// <summary>LINEMESSAGE_TIMELINE<summary>
	public virtual Batch lineMessage_timeline(ServerRequestManager.Callback inCallback, string event_code, JSONClass content, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// EVENT_CODE is a string and CONTENT is JSON text, or empty when null. No non-line method
		// sends these keys.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.EVENT_CODE, event_code);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.CONTENT, content != null ? content.ToString() : string.Empty);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEMESSAGE_TIMELINE, isBatch);
	}

	/// <summary>LINEPAYMENT_CASH_TICKET<summary>
	public virtual Batch linePayment_cash_ticket(ServerRequestManager.Callback inCallback, long payment_id, string os, string currency, string price, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.PAYMENT_ID, payment_id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.OS, os);
		// currency and price are strings, so amounts travel as text and nothing here formats them.
		// A price of "1.99" goes out as those characters.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.CURRENCY, currency);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.PRICE, price);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEPAYMENT_CASH_TICKET, isBatch);
	}

	/// <summary>LINEPAYMENT_CONSUME<summary>
	public virtual Batch linePayment_consume(ServerRequestManager.Callback inCallback, string campaign, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// CAMPAIGN is the only field beyond the user.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.CAMPAIGN, campaign);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEPAYMENT_CONSUME, isBatch);
	}

	/// <summary>LINEPAYMENT_CASH_STATUS<summary>
	public virtual Batch linePayment_cash_status(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		// USER_ID only, the line counterpart of payment_cash_status.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEPAYMENT_CASH_STATUS, isBatch);
	}

	/// <summary>LINEPAYMENT_PACKAGE_STATUS<summary>
	public virtual Batch linePayment_package_status(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		// USER_ID only, the line counterpart of payment_package_status.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEPAYMENT_PACKAGE_STATUS, isBatch);
	}

	/// <summary>LINEPAYMENT_PACKAGE<summary>
	public virtual Batch linePayment_package(ServerRequestManager.Callback inCallback, long package_id, string shop_type, long count, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// PACKAGE_ID, SHOP_TYPE and COUNT in the same order as payment_package.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.PACKAGE_ID, package_id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.SHOP_TYPE, shop_type);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.COUNT, count);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEPAYMENT_PACKAGE, isBatch);
	}

	/// <summary>LINEPAYMENT_ROULETTE<summary>
	public virtual Batch linePayment_roulette(ServerRequestManager.Callback inCallback, long roulette_id, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// ROULETTE_ID only, as in payment_roulette.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.ROULETTE_ID, roulette_id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEPAYMENT_ROULETTE, isBatch);
	}

	/// <summary>LINEPAYMENT_ANIMALFRIEND_SLOT<summary>
	public virtual Batch linePayment_animalfriend_slot(ServerRequestManager.Callback inCallback, long slot_num, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// SLOT_NUM only, as in payment_animalfriend_slot.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.SLOT_NUM, slot_num);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEPAYMENT_ANIMALFRIEND_SLOT, isBatch);
	}

	/// <summary>LINEREWARD_TUTORIAL<summary>
	public virtual Batch lineReward_tutorial(ServerRequestManager.Callback inCallback, long tutorial_id, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// TUTORIAL_ID is a long taken as given.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.TUTORIAL_ID, tutorial_id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEREWARD_TUTORIAL, isBatch);
	}

	/// <summary>LINEREWARD_SLEEPUSER<summary>
	public virtual Batch lineReward_sleepuser(ServerRequestManager.Callback inCallback, long reward_user_id, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		// REWARD_USER_ID is again added before USER_ID, matching reward_sleepuser.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.REWARD_USER_ID, reward_user_id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEREWARD_SLEEPUSER, isBatch);
	}

	/// <summary>LINEREWARD_WAKEUP<summary>
	public virtual Batch lineReward_wakeup(ServerRequestManager.Callback inCallback, string friend_platform_id, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// FRIEND_PLATFORM_ID is a string, as in reward_wakeup.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.FRIEND_PLATFORM_ID, friend_platform_id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEREWARD_WAKEUP, isBatch);
	}

	/// <summary>LINEREWARD_INVITE<summary>
	public virtual Batch lineReward_invite(ServerRequestManager.Callback inCallback, string friend_platform_id, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// Same fields as lineReward_wakeup. Only the constant differs.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.FRIEND_PLATFORM_ID, friend_platform_id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEREWARD_INVITE, isBatch);
	}

	/// <summary>LINEREWARD_INVITE_CAMPAIGN_STATUS<summary>
	public virtual Batch lineReward_invite_campaign_status(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		// USER_ID only, under LINEREWARD_INVITE_CAMPAIGN_STATUS.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEREWARD_INVITE_CAMPAIGN_STATUS, isBatch);
	}

	/// <summary>LINEREWARD_INVITE_CAMPAIGN<summary>
	public virtual Batch lineReward_invite_campaign(ServerRequestManager.Callback inCallback, long invite_reward_id, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// INVITE_REWARD_ID is a long, as in reward_invite_campaign.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.INVITE_REWARD_ID, invite_reward_id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEREWARD_INVITE_CAMPAIGN, isBatch);
	}

	/// <summary>LINEREWARD_INVITE_CAMPAIGN_RESET<summary>
	public virtual Batch lineReward_invite_campaign_reset(ServerRequestManager.Callback inCallback, long inv_cv, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// INV_CV is forwarded unchanged as a long.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.INV_CV, inv_cv);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEREWARD_INVITE_CAMPAIGN_RESET, isBatch);
	}

	/// <summary>LINEREWARD_TREASURE_STATUS<summary>
	public virtual Batch lineReward_treasure_status(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		// USER_ID only, under LINEREWARD_TREASURE_STATUS.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEREWARD_TREASURE_STATUS, isBatch);
	}

	/// <summary>LINEREWARD_TREASURE<summary>
	public virtual Batch lineReward_treasure(ServerRequestManager.Callback inCallback, long treasure_set_id, bool to_message, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// TREASURE_SET_ID then TO_MESSAGE, as in reward_treasure.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.TREASURE_SET_ID, treasure_set_id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.TO_MESSAGE, to_message);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEREWARD_TREASURE, isBatch);
	}

	/// <summary>LINEREWARD_ACHIEVEMENT<summary>
	public virtual Batch lineReward_achievement(ServerRequestManager.Callback inCallback, long achievement_id, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// ACHIEVEMENT_ID is the only field beyond the user.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.ACHIEVEMENT_ID, achievement_id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEREWARD_ACHIEVEMENT, isBatch);
	}

	/// <summary>LINEREWARD_DELETE<summary>
	public virtual Batch lineReward_delete(ServerRequestManager.Callback inCallback, string key_str, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// KEY_STR is a single string, as in reward_delete.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.KEY_STR, key_str);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEREWARD_DELETE, isBatch);
	}

	/// <summary>LINEREWARD_ADVERTISEMENT<summary>
	public virtual Batch lineReward_advertisement(ServerRequestManager.Callback inCallback, long advertisement_id, bool check_left, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// ADVERTISEMENT_ID with the CHECK_LEFT bool, as in reward_advertisement.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.ADVERTISEMENT_ID, advertisement_id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.CHECK_LEFT, check_left);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEREWARD_ADVERTISEMENT, isBatch);
	}

	/// <summary>LINEREWARD_EVENTSTAGE<summary>
	public virtual Batch lineReward_eventStage(ServerRequestManager.Callback inCallback, string item_ids, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// item_ids is already one string, so no Join happens here, unlike the array arguments
		// elsewhere. Any joining is left to the caller.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.ITEM_IDS, item_ids);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEREWARD_EVENTSTAGE, isBatch);
	}

	/// <summary>LINEROULETTE<summary>
	public virtual Batch lineRoulette(ServerRequestManager.Callback inCallback, long event_id, long condition, long stage, bool to_message, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.EVENT_ID, event_id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.CONDITION, condition);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.STAGE, stage);
		// TO_MESSAGE is the field that roulette lacks. It is added after STAGE.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.TO_MESSAGE, to_message);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEROULETTE, isBatch);
	}

	/// <summary>LINESTAGE<summary>
	public virtual Batch lineStage(ServerRequestManager.Callback inCallback, long stage, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// STAGE is filled from the long argument.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.STAGE, stage);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINESTAGE, isBatch);
	}

	/// <summary>LINESTAGE_INFO<summary>
	public virtual Batch lineStage_info(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		// USER_ID only, under LINESTAGE_INFO.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINESTAGE_INFO, isBatch);
	}

	/// <summary>LINESTAGE_RESET<summary>
	public virtual Batch lineStage_reset(ServerRequestManager.Callback inCallback, long stage, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// STAGE names the stage to reset.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.STAGE, stage);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINESTAGE_RESET, isBatch);
	}

	/// <summary>LINESTAGE_RESET_EVENT<summary>
	public virtual Batch lineStage_reset_event(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		// No stage argument, unlike lineStage_reset, so the request carries only USER_ID.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINESTAGE_RESET_EVENT, isBatch);
	}

	/// <summary>LINESTAGE_INFO_SET<summary>
	public virtual Batch lineStage_info_set(ServerRequestManager.Callback inCallback, long stage, long episode, long event_stage, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.STAGE, stage);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.EPISODE, episode);
		// EVENT_STAGE follows STAGE and EPISODE. It is the field that stage_info_set lacks.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.EVENT_STAGE, event_stage);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINESTAGE_INFO_SET, isBatch);
	}

	/// <summary>LINESTAGE_ALL<summary>
	public virtual Batch lineStage_all(ServerRequestManager.Callback inCallback, long stage_min, long stage_max, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// STAGE_MIN and STAGE_MAX are forwarded without being compared, as in stage_all.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.STAGE_MIN, stage_min);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.STAGE_MAX, stage_max);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINESTAGE_ALL, isBatch);
	}

	/// <summary>LINESTAGE_ATTR_SET<summary>
	public virtual Batch lineStage_attr_set(ServerRequestManager.Callback inCallback, long stage, long score, long playtime, long star_cnt, long rwd_very_hard, long rwd_hard, long rwd_normal, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.STAGE, stage);
		// Each value is its own long field: SCORE, PLAYTIME and STAR_CNT, then one reward field
		// per difficulty from RWD_VERY_HARD down to RWD_NORMAL. This replaces the single ATTR_SET
		// JSON of stage_attr_set.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.SCORE, score);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.PLAYTIME, playtime);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.STAR_CNT, star_cnt);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.RWD_VERY_HARD, rwd_very_hard);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.RWD_HARD, rwd_hard);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.RWD_NORMAL, rwd_normal);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINESTAGE_ATTR_SET, isBatch);
	}

	/// <summary>LINESTAGE_REWARD_CLEAR<summary>
	public virtual Batch lineStage_reward_clear(ServerRequestManager.Callback inCallback, long stage, string difficulty, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.STAGE, stage);
		// difficulty is a string, as in stage_reward_clear.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.DIFFICULTY, difficulty);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINESTAGE_REWARD_CLEAR, isBatch);
	}

	/// <summary>LINESTAGE_FRIEND_STAGE<summary>
	public virtual Batch lineStage_friend_stage(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		// USER_ID only, under LINESTAGE_FRIEND_STAGE.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINESTAGE_FRIEND_STAGE, isBatch);
	}

	/// <summary>LINESTAGE_FRIEND_SCORE<summary>
	public virtual Batch lineStage_friend_score(ServerRequestManager.Callback inCallback, long stage, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// STAGE narrows the friend score request to one stage.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.STAGE, stage);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINESTAGE_FRIEND_SCORE, isBatch);
	}

	/// <summary>LINEUSERATTR<summary>
	public virtual Batch lineUserAttr(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		// USER_ID only, the line counterpart of userAttr.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEUSERATTR, isBatch);
	}

	/// <summary>LINEUSERATTR_SYNC<summary>
	public virtual Batch lineUserAttr_sync(ServerRequestManager.Callback inCallback, long coin, string coin_use_item_id, string coin_title, long heart, string heart_tm, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.COIN, coin);
		// COIN travels with COIN_USE_ITEM_ID and COIN_TITLE, strings that userAttr_sync does not
		// send. There is no LOT or LOT_TM here.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.COIN_USE_ITEM_ID, coin_use_item_id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.COIN_TITLE, coin_title);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.HEART, heart);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.HEART_TM, heart_tm);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEUSERATTR_SYNC, isBatch);
	}

	/// <summary>LINEUSERATTR_HEART_DECR<summary>
	public virtual Batch lineUserAttr_heart_decr(ServerRequestManager.Callback inCallback, long count, bool change_heart_last, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// COUNT and CHANGE_HEART_LAST, as in userAttr_heart_decr.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.COUNT, count);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.CHANGE_HEART_LAST, change_heart_last);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEUSERATTR_HEART_DECR, isBatch);
	}

	/// <summary>LINEUSERATTR_CASH<summary>
	public virtual Batch lineUserAttr_cash(ServerRequestManager.Callback inCallback, long cash, string cash_use_item_id, string cash_title, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// CASH is a long followed by two strings, CASH_USE_ITEM_ID and CASH_TITLE, the same
		// pattern the coin fields use in lineUserAttr_sync.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.CASH, cash);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.CASH_USE_ITEM_ID, cash_use_item_id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.CASH_TITLE, cash_title);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEUSERATTR_CASH, isBatch);
	}

	/// <summary>LINEUSERATTR_EXCHANGE<summary>
	public virtual Batch lineUserAttr_exchange(ServerRequestManager.Callback inCallback, string item_id, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// ITEM_ID is a string here, the only field beyond the user.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.ITEM_ID, item_id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEUSERATTR_EXCHANGE, isBatch);
	}

	/// <summary>LINEUSERFLAG<summary>
	public virtual Batch lineUserflag(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		// USER_ID only, the line counterpart of userflag.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEUSERFLAG, isBatch);
	}

	/// <summary>LINEUSERFLAG_GET<summary>
	public virtual Batch lineUserflag_get(ServerRequestManager.Callback inCallback, string key, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// A single KEY string.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.KEY, key);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEUSERFLAG_GET, isBatch);
	}

	/// <summary>LINEUSERFLAG_UPDATE<summary>
	public virtual Batch lineUserflag_update(ServerRequestManager.Callback inCallback, string key, string value, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// KEY then VALUE, both strings, forwarded without conversion.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.KEY, key);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.VALUE, value);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEUSERFLAG_UPDATE, isBatch);
	}

	/// <summary>LINEUSERFLAG_DEL<summary>
	public virtual Batch lineUserflag_del(ServerRequestManager.Callback inCallback, string[] key_list, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// key_list is joined into one KEY_LIST value.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.KEY_LIST, key_list.Join(","));
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEUSERFLAG_DEL, isBatch);
	}

	/// <summary>LINEUSERFLAG_TRUNCATE<summary>
	public virtual Batch lineUserflag_truncate(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		// USER_ID only, under LINEUSERFLAG_TRUNCATE.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEUSERFLAG_TRUNCATE, isBatch);
	}

	/// <summary>LINEUSERFLAG_TOKEN<summary>
	public virtual Batch lineUserflag_token(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		// USER_ID only. It has no non-line counterpart in this class.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEUSERFLAG_TOKEN, isBatch);
	}

	/// <summary>LINEUSERFLAG_QUIESCENCE<summary>
	public virtual Batch lineUserflag_quiescence(ServerRequestManager.Callback inCallback, long sess_tm, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		// SESS_TM is a long passed unchanged. The method does not read a clock.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.SESS_TM, sess_tm);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEUSERFLAG_QUIESCENCE, isBatch);
	}

	/// <summary>LINEUSERPROFILE<summary>
	public virtual Batch lineUserProfile(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		// USER_ID only, the line counterpart of userProfile.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEUSERPROFILE, isBatch);
	}

	/// <summary>LINEUSERPROFILE_UPDATE<summary>
	public virtual Batch lineUserProfile_update(ServerRequestManager.Callback inCallback, string name, string my_word, string img_url, string img_url_ex, long img_visible, long gender, string etc, long flag, bool isBatch = false) {
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.NAME, name);
		// MY_WORD is the one field that userProfile_update lacks. It is added right after NAME,
		// making eight profile fields in total.
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.MY_WORD, my_word);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.IMG_URL, img_url);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.IMG_URL_EX, img_url_ex);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.IMG_VISIBLE, img_visible);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.GENDER, gender);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.ETC, etc);
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.FLAG, flag);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEUSERPROFILE_UPDATE, isBatch);
	}

	/// <summary>LINEUSERPROFILE_DELETE<summary>
	public virtual Batch lineUserProfile_delete(ServerRequestManager.Callback inCallback, bool isBatch = false) {
		// USER_ID only, under LINEUSERPROFILE_DELETE.
		ServerRequestManager.Instance.ClearParam();
		ServerRequestManager.Instance.AddParam(EServerRequestParameter.USER_ID, ServerModel.Instance.line_user_info.id);
		return ServerRequestManager.Instance.RequestAPI(inCallback, EServerMethod.LINEUSERPROFILE_DELETE, isBatch);
	}
}
