// Stand-in for the game's server and its CDN: answers the client's _nqapi_* calls from per-user state kept here, and serves the files under cdn/.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Encodings.Web;
using System.Text.Json.Nodes;
using Bag = System.Collections.Generic.Dictionary<string, string>;

// Wire format (what src/ServerRequestManager.cs sends):
//   POST <server_url>  body {"args":{<key>:"<value>",...},"api":"__custom(_nqapi_<name>)"}
//   keys are EServerRequestParameter descriptions ("userId", "__keyword(key)", ...); inside a line_batch
//   the entries are ServerData.Batch JSONs whose keys are the enum names lowercased ("user_id", "key", ...).
//   Both are read here under the lowercased enum name. Values are text (bools "True"/"False").
// Reply: {"_stm": <server ms>, "data": {<model key>: ...}}; a failed call has data.error {code, msg}.
// Other paths: GET /ping answers "OK" (the client's connectivity check), GET /cdn/<file> serves cdn/<file>,
// GET /profile/<platform id>/large and /small (the LINE stand-in's pictures) serve the blank cdn/profile.png.

class ApiError : Exception
{
	public string Code;
	public ApiError(string code, string msg) : base(msg) { Code = code; }
}

class User
{
	public string id, platform_id = "", user_key = "", device_id = "";
	public long created, sess_tm, coin, cash, heart, heart_last_changed, invite_count;
	public long current_stage = 1, current_episode = 1, current_event_stage = Program.EVENT_STAGE_START + 1;
	public bool msg_blocked;
	public Dictionary<string, Bag> stages = new(), episodes = new(), items = new(), flags = new(), friend_attr = new(), attend = new();
	public Bag profile = new();
	public List<Bag> messages = new();
	public List<string> friends = new(), invite_rewards = new(), reward_events = new();
	public List<string> paid = new();   // product ids the store reported paid, until line_payment_consume
	public List<string> paid_packages = new();   // item packages the store was paid for, until line_payment_package gives them
	public long pay_coin, pay_cash, pay_heart;   // the paid part of coin, cash, heart (the rest is free); an item's is its "pay_count"
	public long bogo_cv;   // the BOGO campaign version whose purchase the user took
}

class State
{
	public long next_user = 1000, next_msg = 1;
	public Dictionary<string, User> users = new();
}

class Args : Dictionary<string, string>
{
	public string S(params string[] keys)
	{
		foreach (var k in keys) if (TryGetValue(k, out var v) && v != null) return v;
		return "";
	}
	public long L(string key) => long.TryParse(S(key), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : (long)(double.TryParse(S(key), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : 0);
	public bool B(string key) => S(key).Trim().ToLowerInvariant() is "true" or "1";
	public string[] List(string key) => S(key).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
	public JsonObject J(string key)
	{
		try { return JsonNode.Parse(S(key)) as JsonObject; } catch (JsonException) { return null; }
	}
}

static class Program
{
	public const long EVENT_STAGE_START = 100000;   // EventTreeMapManager.EVENT_STAGE_START_NUM
	const long DAY_MS = 86400000, JP_OFFSET_MS = 9 * 3600000;
	const int ATTEND_MSG_TYPE = 52, SPECIAL_ATTEND_MSG_TYPE = 52, INVITE_MSG_TYPE = 59;   // message ids the statics' "message" table must hold (EMessageType in POP_MessageBox.cs)
	const string DEFAULT_URL = "http://127.0.0.1:18080/";

	static State st = new State();
	static string stateFile, staticsFile, cdnDir, playersFile, baseUrl, defaultUrl = DEFAULT_URL;
	static JsonSerializerOptions jsonOpt = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
	static JsonSerializerOptions replyOpt = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	static long Now => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

	static int Main(string[] argv)
	{
		string root = FindRoot();
		int port = 0;
		string stateDir = Environment.GetEnvironmentVariable("GAMESERVER_STATE");
		staticsFile = Environment.GetEnvironmentVariable("GAMESERVER_STATICS") ?? (root == null ? null : Path.Combine(root, "src/Resources/Statics/Statics.json"));
		cdnDir = Environment.GetEnvironmentVariable("GAMESERVER_CDN") ?? Path.Combine(root ?? ".", "stubs/GameServer/cdn");
		playersFile = Environment.GetEnvironmentVariable("GAMESERVER_PLAYERS") ?? Path.Combine(root ?? ".", "stubs/GameServer/players.json");
		for (int i = 0; i < argv.Length; i++)
		{
			string next = i + 1 < argv.Length ? argv[i + 1] : null;
			switch (argv[i])
			{
				case "--state": stateDir = next; i++; break;
				case "--statics": staticsFile = next; i++; break;
				case "--cdn": cdnDir = next; i++; break;
				case "--players": playersFile = next; i++; break;
				default:
					if (!int.TryParse(argv[i], out port)) { Console.Error.WriteLine("usage: GameServer [port] [--state DIR] [--statics FILE] [--cdn DIR] [--players FILE]"); return 2; }
					break;
			}
		}
		// The default port is the one in the client's settings (src/Resources/Config/Config.asset).
		if (root != null)
		{
			try
			{
				var cfg = JsonNode.Parse(File.ReadAllText(Path.Combine(root, "src/Resources/Config/Config.asset")));
				defaultUrl = (string)cfg["server_url"] ?? DEFAULT_URL;
			}
			catch (Exception e) when (e is IOException || e is JsonException) { }
		}
		if (port == 0) port = new Uri(defaultUrl).Port;
		baseUrl = $"http://127.0.0.1:{port}/";

		if (!string.IsNullOrEmpty(stateDir))
		{
			Directory.CreateDirectory(stateDir);
			stateFile = Path.Combine(stateDir, "state.json");
			if (File.Exists(stateFile)) st = JsonSerializer.Deserialize<State>(File.ReadAllText(stateFile), jsonOpt);
		}
		LoadPlayers();

		var listener = new HttpListener();
		listener.Prefixes.Add(baseUrl);
		listener.Start();
		Console.WriteLine($"GameServer listening on {baseUrl} (statics: {staticsFile}, cdn: {cdnDir}, state: {stateFile ?? "memory"})");
		Console.Out.Flush();
		while (true)
		{
			var ctx = listener.GetContext();
			try { Serve(ctx); }
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
				try { ctx.Response.StatusCode = 500; ctx.Response.Close(); } catch (Exception) { }
			}
		}
	}

	static string FindRoot()
	{
		foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
				if (File.Exists(Path.Combine(d.FullName, "src/Resources/Config/Config.asset"))) return d.FullName;
		return null;
	}

	// ------------------------------------------------------------------ HTTP

	static void Serve(HttpListenerContext ctx)
	{
		var req = ctx.Request;
		string path = req.Url.AbsolutePath;
		byte[] body;
		string type = "text/plain";
		int status = 200;
		if (req.HttpMethod == "POST" && path == "/store/paid")
		{
			// The store's notice of a paid order (sent by the billing stand-in): {"platform_id", "product_id"}.
			var n = JsonNode.Parse(new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd());
			var u = st.users.Values.FirstOrDefault(x => x.platform_id != "" && x.platform_id == Str(n?["platform_id"]));
			if (u != null) { u.paid.Add(Str(n["product_id"])); Save(); }
			Console.WriteLine($"store paid {Str(n?["product_id"])} user={u?.id}");
			body = Encoding.UTF8.GetBytes(u != null ? "OK" : "NO USER");
		}
		else if (req.HttpMethod == "POST" && !path.StartsWith("/cdn/"))
		{
			string text = new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd();
			body = Encoding.UTF8.GetBytes(Api(text));
			type = "application/json";
		}
		else if (path.StartsWith("/cdn/"))
		{
			string full = Path.GetFullPath(Path.Combine(cdnDir, Uri.UnescapeDataString(path.Substring(5))));
			if (full.StartsWith(Path.GetFullPath(cdnDir)) && File.Exists(full)) { body = File.ReadAllBytes(full); type = full.EndsWith(".json") ? "application/json" : "application/octet-stream"; }
			else { status = 404; body = Encoding.UTF8.GetBytes("not found"); }
			Console.WriteLine($"GET {path} {status}");
		}
		else if (path.StartsWith("/profile/") && (path.EndsWith("/large") || path.EndsWith("/small")))
		{
			// A LINE profile picture (<picture url>/large or /small): the blank placeholder, 1x1 as the client's placeholder mask.
			body = File.ReadAllBytes(Path.Combine(cdnDir, "profile.png"));
			type = "image/png";
		}
		else body = Encoding.UTF8.GetBytes("OK");   // /ping and anything else: the connectivity check
		ctx.Response.StatusCode = status;
		ctx.Response.ContentType = type;
		ctx.Response.ContentLength64 = body.Length;
		ctx.Response.OutputStream.Write(body, 0, body.Length);
		ctx.Response.Close();
	}

	static string Api(string text)
	{
		var data = new JsonObject();
		try
		{
			JsonObject req;
			try { req = JsonNode.Parse(text) as JsonObject; } catch (JsonException) { req = null; }
			if (req == null) throw new ApiError("400", "E_BAD_REQUEST");
			Call(req, data);
		}
		catch (ApiError e)
		{
			data["error"] = new JsonObject { ["code"] = e.Code, ["msg"] = e.Message };
			Console.WriteLine($"  error {e.Code} {e.Message}");
		}
		Save();
		return new JsonObject { ["_stm"] = Now, ["data"] = data }.ToJsonString(replyOpt);
	}

	static void Save()
	{
		if (stateFile == null) return;
		File.WriteAllText(stateFile + ".tmp", JsonSerializer.Serialize(st, jsonOpt));
		File.Move(stateFile + ".tmp", stateFile, true);
	}

	// ------------------------------------------------------------------ requests

	static readonly Dictionary<string, string> Alias = new()
	{
		["batch"] = "batch_list", ["code"] = "coupon_code", ["returnType"] = "result_type", ["gameFriendSet"] = "gamefriend_set",
		["_v_s"] = "v_s", ["_v_a"] = "v_a", ["osVer"] = "osver", ["ticket"] = "payment_ticket", ["enc"] = "payment_enc",
		["ciId"] = "cash_item_id", ["lType"] = "ltype", ["myword"] = "my_word",
	};

	/// <summary>A description ("userId", "__keyword(key)") or a Batch key ("user_id") as the lowercased enum name.</summary>
	static string Canon(string key)
	{
		if (key.StartsWith("__keyword(") && key.EndsWith(")")) key = key.Substring(10, key.Length - 11);
		if (Alias.TryGetValue(key, out var a)) return a;
		var sb = new StringBuilder();
		foreach (char c in key) { if (char.IsUpper(c)) sb.Append('_').Append(char.ToLowerInvariant(c)); else sb.Append(c); }
		return sb.ToString();
	}

	static void Call(JsonObject req, JsonObject data)
	{
		string api = (req["api"] as JsonValue)?.ToString() ?? "";
		if (api.StartsWith("__custom(") && api.EndsWith(")")) api = api.Substring(9, api.Length - 10);
		if (api.StartsWith("_nqapi_")) api = api.Substring(7);
		var a = new Args();
		if (req["args"] is JsonObject args)
			foreach (var kv in args) a[Canon(kv.Key)] = kv.Value is JsonValue v && v.TryGetValue<string>(out var s) ? s : kv.Value?.ToJsonString();
		Console.WriteLine($"{api} user={a.S("user_id")}");
		Handle(api, a, data);
	}

	static void Handle(string api, Args a, JsonObject d)
	{
		User u;
		switch (api)
		{
			case "init":
			case "line_init":
			case "init_session":
			case "line_init_session":
			{
				bool session = api.EndsWith("session");
				string pid = a.S("platform_id"), ukey = a.S("user_key"), dev = a.S("device_id");
				u = pid != "" ? st.users.Values.FirstOrDefault(x => x.platform_id == pid)
					: ukey != "" ? st.users.Values.FirstOrDefault(x => x.user_key == ukey)
					: st.users.Values.FirstOrDefault(x => x.platform_id == "" && x.device_id == dev);
				bool registered = u == null;
				if (u == null) u = NewUser(pid, ukey);
				// init takes the device over; a session keeps the recorded one so the client sees a change of device.
				if (!session || registered) u.device_id = dev;
				if (ukey != "") u.user_key = ukey;
				u.sess_tm = Now / 1000;
				d["line_user_info"] = UserInfo(u);
				d["registered"] = registered;
				d["line_user_attr"] = Attr(u);
				d["user_data"] = UserData(u);
				d["stage_info"] = StageInfo(u);
				d["line_item_set"] = ItemSet(u, u.items.Keys);
				d["reward_event_set"] = RewardEvents(u);
				d["statics"] = StaticsFor(a.J("v_s"));
				return;
			}
			case "line_init_existPlatform":
			{
				var e = st.users.Values.FirstOrDefault(x => x.platform_id != "" && x.platform_id == a.S("platform_id"));
				d["success"] = e != null;
				if (e != null)
					d["exist_attr"] = Obj(new Bag { ["id"] = e.id, ["coin"] = S(e.coin), ["cash"] = S(e.cash), ["heart"] = S(e.heart), ["heart_last_changed"] = S(e.heart_last_changed) });
				return;
			}
			case "line_init_guestMigrate":
			{
				// The guest's data (found by its user key, or else the last guest session: a guest's init sends no user key, and a guest's platform id starts with G) goes over to the platform id, replacing what that id had.
				string pid = a.S("platform_id"), ukey = a.S("user_key");
				var guest = st.users.Values.FirstOrDefault(x => x.user_key == ukey && ukey != "")
					?? st.users.Values.Where(x => x.platform_id.StartsWith("G")).OrderByDescending(x => x.sess_tm).FirstOrDefault() ?? throw new ApiError("500", "E_CANNOT_FIND_GUEST_USER");
				foreach (var old in st.users.Values.Where(x => x.platform_id == pid && x != guest).ToList()) st.users.Remove(old.id);
				guest.platform_id = pid;
				d["success"] = true;
				return;
			}
			case "line_batch":
			{
				var list = a.J("batch_list") ?? throw new ApiError("400", "E_BAD_BATCH");
				foreach (var kv in list)
					if (kv.Value is JsonObject entry) Call(entry, d);
				return;
			}
			case "logs_stats":
			case "logs_notice":
			case "logs_action":
			case "logs_error":
			case "logs_warning":
				Console.WriteLine($"  log {a.S("msg")} {a.S("vars")}");
				d["success"] = true;
				return;
		}

		u = Me(a);
		switch (api)
		{
			// ---------------------------------------------------------- stages and episodes
			case "line_stage_all":
			{
				long min = a.L("stage_min"), max = a.L("stage_max");
				d["stage_set"] = StageSet(u, u.stages.Keys.Where(k => long.Parse(k) >= min && long.Parse(k) <= max));
				break;
			}
			case "line_stage_attrSet":
			{
				string key = S(a.L("stage"));
				var rec = Get(u.stages, key);
				rec["score"] = S(Math.Max(N(rec, "score"), a.L("score")));
				rec["play_time"] = S(a.L("playtime"));
				rec["star_cnt"] = S(Math.Max(N(rec, "star_cnt"), a.L("star_cnt")));
				foreach (var (arg, field) in new[] { ("rwd_normal", "cl_rwd_normal"), ("rwd_hard", "cl_rwd_hard"), ("rwd_very_hard", "cl_rwd_very_hard") })
					rec[field] = S(Math.Max(N(rec, field), a.L(arg)));
				d["stage_set"] = StageSet(u, new[] { key });
				d["stage_info"] = StageInfo(u);
				d["friend_score_set_set"] = new JsonObject { [key] = FriendScores(u, key) };
				break;
			}
			case "line_stage_infoSet":
				// progress only moves forward: a replayed stage sends its own stage + 1; the event's reset is line_stage_resetEvent
				u.current_stage = Math.Max(u.current_stage, a.L("stage"));
				u.current_episode = Math.Max(u.current_episode, a.L("episode"));
				u.current_event_stage = Math.Max(u.current_event_stage, a.L("event_stage"));
				d["stage_info"] = StageInfo(u);
				break;
			case "line_stage_resetEvent":
				foreach (var k in u.stages.Keys.Where(k => long.Parse(k) >= EVENT_STAGE_START).ToList()) u.stages.Remove(k);
				u.current_event_stage = EVENT_STAGE_START + 1;
				d["stage_info"] = StageInfo(u);
				d["success"] = true;
				break;
			case "line_stage_friendScore":
			{
				string key = S(a.L("stage"));
				d["friend_score_set_set"] = new JsonObject { [key] = FriendScores(u, key) };
				break;
			}
			case "line_stage_friendStage":
			{
				var set = new JsonObject();
				foreach (var f in Players(u).Prepend(u))
				{
					var info = StageInfo(f);
					info["user_id"] = f.id;
					set[f.platform_id] = info;
				}
				d["friend_stage_set"] = set;
				break;
			}
			case "line_episode_idx":
				d["episode_set"] = new JsonObject { [S(a.L("episode"))] = Obj(Episode(u, S(a.L("episode")))) };
				break;
			case "line_episode_unlock":
			{
				string key = S(a.L("episode"));
				var ep = Episode(u, key);
				ep["complete"] = "true";
				ep["unlock_method"] = a.S("type");
				ep["complete_tm"] = S(Now);
				d["episode_set"] = new JsonObject { [key] = Obj(ep) };
				d["success"] = true;
				break;
			}

			// ---------------------------------------------------------- hearts, coins, cash, items, shop
			case "line_userAttr":
				d["line_user_attr"] = Attr(u);
				break;
			case "line_userAttr_sync":
				// The client sends the new totals.
				u.coin = a.L("coin");
				u.heart = a.L("heart");
				if (a.S("heart_tm") != "") u.heart_last_changed = a.L("heart_tm");
				Spent(u);
				d["line_user_attr"] = Attr(u);
				break;
			case "line_userAttr_cash":
				u.cash = a.L("cash");
				Spent(u);
				d["line_user_attr"] = Attr(u);
				break;
			case "line_userAttr_exchange":
				Buy(u, Row("item_package", r => (string)r["line_item_id"] == a.S("item_id")), 1, d);
				break;
			case "line_payment_package":
				// A boost bought in the start popup (shop type 5, PKGShopCategory.Ready) is spent on that start, an item bought in
				// play (8, InGame: PopupGameSelectItem, PopupPlusTurn) on the spot: paid for, not kept.
				Buy(u, Row("item_package", r => Str(r["id"]) == S(a.L("package_id"))), Math.Max(1, a.L("count")), d, u.paid_packages.Remove(S(a.L("package_id"))), a.S("shop_type") != "5" && a.S("shop_type") != "8");
				break;
			case "line_payment_consume":
				// The orders the store reported paid are consumed: a cash shop product (payment category 1) adds its cash, the count
				// paid for as paid cash, its bonus as free; bought in the BOGO campaign (once a campaign version) the count again, free.
				// A package product's items are given, as paid, by the line_payment_package that follows.
				foreach (var pid in u.paid)
				{
					var pay = Row("payment", r => Str(r["product_id"]) == pid);
					if (pay != null && N(pay["category"]) == 1)
					{
						u.cash += N(pay["count"]) + N(pay["count_bonus"]) + N(pay["dc_count"]);
						u.pay_cash += N(pay["count"]);
						long version = Sys("payment_bogo_campaign_version", 0);
						if (a.S("campaign") == "bogo" && u.bogo_cv < version) { u.cash += N(pay["count"]); u.bogo_cv = version; }
					}
					else if (pay != null && N(pay["item_package_id"]) > 0) u.paid_packages.Add(S(N(pay["item_package_id"])));
				}
				u.paid.Clear();
				d["success"] = true;
				d["line_user_attr"] = Attr(u);
				d["user_data"] = UserData(u);
				break;
			case "line_item":
				d["line_item_set"] = ItemSet(u, u.items.Keys);
				break;
			case "line_item_add":
			{
				var set = a.J("item_set") ?? new JsonObject();
				foreach (var kv in set)
				{
					var rec = Get(u.items, kv.Key);
					var node = kv.Value as JsonObject;
					rec["count"] = S(N(rec, "count") + (node == null ? N(kv.Value) : N(node["count"])));
					if (node?["data"] != null) rec["data"] = Str(node["data"]);
				}
				d["line_item_set"] = ItemSet(u, set.Select(kv => kv.Key));
				break;
			}
			case "line_item_use":
			{
				var set = a.J("items_count_set") ?? new JsonObject();
				foreach (var kv in set)
					if (N(Get(u.items, kv.Key), "count") < N(kv.Value)) throw new ApiError("10001", "E_NOT_ENOUGH_ITEM " + kv.Key);
				foreach (var kv in set)
					u.items[kv.Key]["count"] = S(N(u.items[kv.Key], "count") - N(kv.Value));
				Spent(u);
				d["line_item_set"] = ItemSet(u, set.Select(kv => kv.Key));
				break;
			}
			case "line_item_attr":
			{
				var rec = Get(u.items, a.S("item_id"));
				rec["count"] = S(a.L("count"));
				rec["data"] = a.S("data");
				Spent(u);
				d["line_item_set"] = ItemSet(u, new[] { a.S("item_id") });
				break;
			}
			case "line_reward_eventStage":
			{
				var changed = new HashSet<string>();
				Grant(u, a.S("item_ids"), 1, changed);
				d["reward_event_set"] = new JsonObject { [a.S("item_ids")] = new JsonObject { ["val"] = "1" } };
				d["line_user_attr"] = Attr(u);
				d["line_item_set"] = ItemSet(u, changed);
				d["success"] = true;
				break;
			}

			// ---------------------------------------------------------- flags, profile, options
			case "line_userFlag":
				d["line_user_flag_list"] = new JsonArray(u.flags.Select(kv => (JsonNode)Flag(kv.Key, kv.Value)).ToArray());
				break;
			case "line_userFlag_get":
			{
				// With friend_id the flag of that user is read (Server.lineUserFriendflag_get).
				var owner = a.S("friend_id") != "" ? (st.users.TryGetValue(a.S("friend_id"), out var f) ? f : throw new ApiError("10000", "ERR_CANNOT_FIND_USER")) : u;
				if (!owner.flags.TryGetValue(a.S("key"), out var flag)) throw new ApiError("404", "E_NOT_FOUND_FLAG " + a.S("key"));
				d["line_user_flag"] = Flag(a.S("key"), flag);
				break;
			}
			case "userFlag_update":   // the SDK tester's access token
			case "line_userFlag_update":
			{
				var flag = new Bag { ["value"] = a.S("value"), ["updated"] = S(Now / 1000) };   // seconds: SpecialPKGInfo.GetRemainTime adds 3 days in seconds to it
				u.flags[a.S("key")] = flag;
				d["line_user_flag"] = Flag(a.S("key"), flag);
				break;
			}
			case "line_userProfile":
				d["line_user_profile"] = Profile(u);
				break;
			case "line_userProfile_update":
				foreach (var k in new[] { "name", "my_word", "img_url", "img_url_ex", "img_visible", "gender", "etc", "flag" })
					if (a.ContainsKey(k)) u.profile[k] = a.S(k);
				u.profile["changed_cnt"] = S(N(u.profile, "changed_cnt") + 1);
				d["line_user_profile"] = Profile(u);
				break;
			case "register_msgBlock":
				u.msg_blocked = a.B("msg_blocked");
				d["user_data"] = UserData(u);
				break;

			// ---------------------------------------------------------- messages
			case "line_message_stat":
				d["message_stat"] = MsgStat(u);
				break;
			case "line_message_list":
			{
				var set = new JsonObject();
				foreach (var m in u.messages) set[m["id"]] = Obj(m);
				if (a.B("reset_stat")) foreach (var m in u.messages) m["_read"] = "1";
				d["message_set"] = set;
				d["message_stat"] = MsgStat(u);
				break;
			}
			case "line_message_send":
			{
				var targets = a.List("receiver_id").Select(id => st.users.TryGetValue(id, out var t) ? t : throw new ApiError("10000", "ERR_CANNOT_FIND_RECEIVER " + id)).ToList();
				var extra = a.J("data_set");
				foreach (var t in targets)
				{
					var m = Send(t, u.id, a.S("m_type"), extra);
					if (m.TryGetValue("time_event", out var ev) && !t.reward_events.Contains(ev)) t.reward_events.Add(ev);
					// A stand-in friend answers a heart request with a heart at once.
					if (m["m_type"] == "2" && t.device_id == "") Send(u, t.id, "1", null);
				}
				// Hearts sent today (LINE time) are counted in the sender's flag sentHeart, "<day>,<count>", which PopupSocial reads (up to the reward's count, as FriendView counts).
				if (a.S("m_type") == "1")
				{
					long today = (Now + JP_OFFSET_MS) / DAY_MS;
					var sent = u.flags.GetValueOrDefault("sentHeart")?.GetValueOrDefault("value", "").Split(',') ?? new string[0];
					long count = sent.Length > 1 && N(sent[0]) == today ? N(sent[1]) : 0;
					u.flags["sentHeart"] = new Bag { ["value"] = $"{today},{Math.Min(count + targets.Count, Sys("heart_send_reward_count", 10))}", ["updated"] = S(Now / 1000) };
				}
				d["success"] = true;
				d["message_stat"] = MsgStat(u);
				d["reward_event_set"] = RewardEvents(u);
				break;
			}
			case "line_message_accept":
			{
				var ids = a.List("msg_id");
				var msgs = ids.Select(id => u.messages.FirstOrDefault(m => m["id"] == id) ?? throw new ApiError("10002", "E_NOT_FOUND_MESSAGE " + id)).ToList();
				var changed = new HashSet<string>();
				foreach (var m in msgs)
				{
					string items = m.GetValueOrDefault("item_ids", "");
					if (items == "" && m["m_type"] == "1") items = "5:0:1";   // a friend's heart
					if (m["m_type"] != "2") Grant(u, items, 1, changed);
					else if (st.users.TryGetValue(m["sender"], out var asker)) Send(asker, u.id, "1", null);
					u.messages.Remove(m);
				}
				d["line_user_attr"] = Attr(u);
				d["line_item_set"] = ItemSet(u, changed);
				d["message_stat"] = MsgStat(u);
				d["success"] = true;
				break;
			}
			case "line_message_delete":
				u.messages.RemoveAll(m => a.List("msg_id").Contains(m["id"]));
				d["message_stat"] = MsgStat(u);
				d["success"] = true;
				break;
			case "line_message_timeline":
				Console.WriteLine($"  timeline {a.S("event_code")} {a.S("content")}");
				d["success"] = true;
				break;

			// ---------------------------------------------------------- friends and invites
			case "line_friend_list":
				d["line_friend_set"] = FriendSet(u, u.friends);
				break;
			case "line_friend_list_update":
			{
				var added = a.List("friend_added");
				foreach (var pk in added) if (!u.friends.Contains(pk)) u.friends.Add(pk);
				foreach (var pk in a.List("friend_removed")) u.friends.Remove(pk);
				d["line_friend_set"] = FriendSet(u, a.S("result_type") == "all" ? u.friends : added);
				break;
			}
			case "line_friend_attr_update":
			{
				var set = a.J("friend_set") ?? new JsonObject();
				foreach (var kv in set)
				{
					var attr = Get(u.friend_attr, kv.Key);
					if (kv.Value is JsonObject o)
						foreach (var f in new[] { "heart_snd_tm", "heart_req_tm", "invite_snd_tm", "inv_cv", "invite_cnt" })
							if (o[f] != null) attr[f] = Str(o[f]);
				}
				d["line_friend_set"] = FriendSet(u, set.Select(kv => kv.Key));
				break;
			}
			case "line_friend_invite":
			{
				string pk = a.S("friend_platform_id");
				var attr = Get(u.friend_attr, pk);
				attr["invite_snd_tm"] = S(Now);
				attr["invite_cnt"] = S(N(attr, "invite_cnt") + 1);
				u.invite_count++;
				d["user_data"] = UserData(u);
				d["line_friend_set"] = FriendSet(u, new[] { pk });
				d["success"] = true;
				break;
			}
			case "line_reward_invite_campaign_status":
				d["invite_reward_id_list"] = new JsonArray(u.invite_rewards.Select(id => (JsonNode)new JsonObject { ["id"] = id }).ToArray());
				break;
			case "line_reward_invite_campaign":
			{
				string id = S(a.L("invite_reward_id"));
				if (u.invite_rewards.Contains(id)) throw new ApiError("10003", "E_ALREADY_REWARDED");
				u.invite_rewards.Add(id);
				var changed = new HashSet<string>();
				var row = Rows("invite_reward").FirstOrDefault(r => Str(r["id"]) == id);
				if (row != null) Send(u, "0", S(INVITE_MSG_TYPE), new JsonObject { ["item_ids"] = Str(row["item_ids"]) });
				d["invite_reward_id_list"] = new JsonArray(u.invite_rewards.Select(x => (JsonNode)new JsonObject { ["id"] = x }).ToArray());
				d["message_stat"] = MsgStat(u);
				d["success"] = true;
				break;
			}

			// ---------------------------------------------------------- attendance
			case "lgstzPresence_idx":
				Attendance(u, a.L("event_id"), d);
				break;
			case "lgstzPresence_checkIn":
			case "lgstzPresence_special":
			{
				bool special = api == "lgstzPresence_special";
				long offset = a.S("offset") != "" ? a.L("offset") : JP_OFFSET_MS;
				long today = (Now + offset) / DAY_MS;
				string key = special ? "sp" + a.L("event_id") : S(N(a.S("attend_type", "type")));
				var rec = Get(u.attend, key);
				if (N(rec, "last") == today) throw new ApiError("10004", "E_ALREADY_ATTENDED");
				// The main attendance runs one week per type; a new week starts it again.
				if (!special && (rec.GetValueOrDefault("start", "") == "" || WeekStart(N(rec, "start")) != WeekStart(today))) { rec["start"] = S(today); rec["times"] = "0"; }
				if (rec.GetValueOrDefault("start", "") == "") rec["start"] = S(today);
				rec["times"] = S(N(rec, "times") + 1);
				rec["last"] = S(today);
				rec["last_checkIn"] = S(Now);
				string items = special ? SpecialReward(a.L("event_id"), N(rec, "times"))
					: string.Join(",", Rows("attend_reward").Where(r => Str(r["attend_type"]) == key && N(r["attend_count"]) == N(rec, "times")).Select(r => Str(r["item_ids"])));
				var changed = new HashSet<string>();
				if (items != "")
				{
					if (a.S("to_message") == "" || a.B("to_message")) Send(u, "0", S(special ? SPECIAL_ATTEND_MSG_TYPE : ATTEND_MSG_TYPE), new JsonObject { ["item_ids"] = items });
					else Grant(u, items, 1, changed);
				}
				Attendance(u, special ? a.L("event_id") : 0, d);
				d["line_attend"] = new JsonObject { ["last"] = rec["last"], ["times"] = rec["times"], ["start"] = rec["start"] };
				d["line_user_attr"] = Attr(u);
				d["line_item_set"] = ItemSet(u, changed);
				d["message_stat"] = MsgStat(u);
				break;
			}
			default:
				throw new ApiError("404", "E_UNKNOWN_API " + api);
		}
	}

	// ------------------------------------------------------------------ state helpers

	static User Me(Args a) =>
		st.users.TryGetValue(a.S("user_id"), out var u) ? u : throw new ApiError("401", "E_UNKNOWN_USER " + a.S("user_id"));

	static User NewUser(string pid, string ukey)
	{
		var u = new User { id = S(st.next_user++), platform_id = pid, user_key = ukey, created = Now, heart = Sys("heart_max", 5), coin = 1000, heart_last_changed = Now };
		u.episodes["1"] = new Bag { ["complete"] = "true" };
		st.users[u.id] = u;
		return u;
	}

	/// <summary>Stand-in friends: users without a device, made from players.json (platform ids the SNS stand-in lists as game friends).</summary>
	static void LoadPlayers()
	{
		if (playersFile == null || !File.Exists(playersFile)) return;
		foreach (var p in JsonNode.Parse(File.ReadAllText(playersFile)).AsArray().OfType<JsonObject>())
		{
			string pid = Str(p["platform_id"]);
			if (st.users.Values.Any(x => x.platform_id == pid)) continue;
			var u = NewUser(pid, Str(p["user_key"]));
			u.current_stage = N(p["current_stage"]);
			u.current_episode = Math.Max(1, N(p["current_episode"]));
			u.profile["my_word"] = Str(p["my_word"]);
			if (p["stages"] is JsonObject stages)
				foreach (var kv in stages) u.stages[kv.Key] = new Bag { ["score"] = Str(kv.Value), ["play_time"] = "1", ["star_cnt"] = "3" };
			if (p["flags"] is JsonObject flags)
				foreach (var kv in flags) u.flags[kv.Key] = new Bag { ["value"] = Str(kv.Value), ["updated"] = S(Now / 1000) };
		}
	}

	static IEnumerable<User> Players(User u) =>
		u.friends.Select(pk => st.users.Values.FirstOrDefault(x => x.platform_id == pk)).Where(x => x != null && x != u);

	static Bag Get(Dictionary<string, Bag> set, string key)
	{
		if (!set.TryGetValue(key, out var b)) set[key] = b = new Bag();
		return b;
	}

	static Bag Episode(User u, string key)
	{
		var ep = Get(u.episodes, key);
		foreach (var f in new[] { "friends", "invite_count", "modified", "unlock_start_tm", "unlock_method", "complete_tm" }) ep.TryAdd(f, "");
		ep.TryAdd("complete", "false");
		return ep;
	}

	static Bag Send(User to, string sender, string mType, JsonObject extra)
	{
		var m = new Bag { ["id"] = S(st.next_msg++), ["sender"] = sender, ["tm"] = S(Now), ["m_type"] = mType, ["item_ids"] = "", ["event_name"] = "", ["atype"] = "", ["acnt"] = "" };
		if (extra != null) foreach (var kv in extra) m[kv.Key] = Str(kv.Value);
		to.messages.Add(m);
		return m;
	}

	/// <summary>Adds "type:id:count,..." to the user (1 cash, 2 coin, 3 item, 4 emoji, 5 heart); a bare id is one item. Paid: bought
	/// with money in the store; otherwise (a gift, a reward, bought with the game's cash or coins) free.</summary>
	static void Grant(User u, string items, long times, HashSet<string> changedItems, bool paid = false)
	{
		foreach (var entry in items.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
		{
			var p = entry.Split(':');
			string type = p.Length >= 3 ? p[0] : "3", id = p.Length >= 3 ? p[1] : p[0];
			long count = (p.Length >= 3 ? N(p[2]) : 1) * times;
			switch (type)
			{
				case "1": u.cash += count; if (paid) u.pay_cash += count; break;
				case "2": u.coin += count; if (paid) u.pay_coin += count; break;
				case "5": u.heart += count; if (paid) u.pay_heart += count; break;
				case "3":
				case "4":
					var rec = Get(u.items, id);
					rec["count"] = S(N(rec, "count") + Math.Max(count, 1));
					if (paid) rec["pay_count"] = S(N(rec, "pay_count") + Math.Max(count, 1));
					changedItems.Add(id);
					break;
			}
		}
	}

	/// <summary>What is spent goes from the free part first: the paid part is at most what is left.</summary>
	static void Spent(User u)
	{
		u.pay_coin = Math.Min(u.pay_coin, u.coin);
		u.pay_cash = Math.Min(u.pay_cash, u.cash);
		u.pay_heart = Math.Min(u.pay_heart, u.heart);
		foreach (var rec in u.items.Values)
			if (N(rec, "pay_count") > N(rec, "count")) rec["pay_count"] = S(N(rec, "count"));
	}

	static void Buy(User u, JsonObject pkg, long count, JsonObject d, bool paid = false, bool keep = true)
	{
		if (pkg == null) throw new ApiError("10005", "E_NOT_FOUND_PACKAGE");
		long cash = N(pkg["cash"]) * count, coin = N(pkg["coin"]) * count;
		if (u.cash < cash) throw new ApiError("10006", "E_NOT_ENOUGH_CASH");
		if (u.coin < coin) throw new ApiError("10007", "E_NOT_ENOUGH_COIN");
		u.cash -= cash;
		u.coin -= coin;
		Spent(u);
		var changed = new HashSet<string>();
		string items = Str(pkg["exchange_items"]);
		if (keep) Grant(u, items != "" ? items : Str(pkg["item_ids"]), count, changed, paid);
		d["line_user_attr"] = Attr(u);
		d["line_item_set"] = ItemSet(u, changed);
		d["success"] = true;
	}

	static long WeekStart(long day) => day - ((day + 3) % 7);   // day 0 (1970-01-01) was a Thursday

	static string SpecialReward(long eventId, long times)
	{
		var row = Rows("line_game_event").FirstOrDefault(r => N(r["id"]) == eventId);
		if (row == null) return "";
		try
		{
			var sub = JsonNode.Parse(Str(row["sub"])) as JsonArray;
			return sub != null && times >= 1 && times <= sub.Count ? Str(sub[(int)times - 1]) : "";
		}
		catch (JsonException) { return ""; }
	}

	static void Attendance(User u, long eventId, JsonObject d)
	{
		// The main attendance alternates between type 1 (odd weeks) and 2 (even weeks) in the LINE time zone.
		var local = DateTimeOffset.FromUnixTimeMilliseconds(Now + JP_OFFSET_MS).UtcDateTime;
		int week = new GregorianCalendar(GregorianCalendarTypes.Localized).GetWeekOfYear(local, CalendarWeekRule.FirstDay, DayOfWeek.Monday);
		long today = (Now + JP_OFFSET_MS) / DAY_MS;
		var last = u.attend.Values.Select(r => N(r, "last_checkIn")).DefaultIfEmpty(0).Max();
		d["line_attend_info"] = new JsonObject { ["today_aType"] = week % 2 == 1 ? "1" : "2", ["endOfAType"] = S(WeekStart(today) + 7), ["last_checkIn"] = S(last) };
		var set = new JsonObject();
		foreach (var kv in u.attend.Where(kv => !kv.Key.StartsWith("sp")))
			set[kv.Key] = new JsonObject { ["last"] = kv.Value.GetValueOrDefault("last", ""), ["times"] = kv.Value.GetValueOrDefault("times", ""), ["start"] = kv.Value.GetValueOrDefault("start", "") };
		d["line_attend_set"] = set;
		if (eventId > 0)
		{
			var rec = u.attend.GetValueOrDefault("sp" + eventId) ?? new Bag();
			d["line_special_attend"] = new JsonObject { ["last"] = rec.GetValueOrDefault("last", ""), ["times"] = rec.GetValueOrDefault("times", ""), ["start"] = rec.GetValueOrDefault("start", ""), ["last_checkIn"] = rec.GetValueOrDefault("last_checkIn", "") };
		}
	}

	// ------------------------------------------------------------------ replies (every value is text, as ServerData reads it)

	static JsonObject Obj(Bag b)
	{
		var o = new JsonObject();
		foreach (var kv in b) if (!kv.Key.StartsWith("_")) o[kv.Key] = kv.Value;
		return o;
	}

	static JsonObject UserInfo(User u) => Obj(new Bag { ["id"] = u.id, ["platform_id"] = u.platform_id, ["user_key"] = u.user_key, ["device_id"] = u.device_id, ["status"] = "1", ["created"] = S(u.created) });

	static JsonObject Attr(User u)
	{
		var b = new Bag();
		foreach (var (name, value, paid) in new[] { ("coin", u.coin, u.pay_coin), ("cash", u.cash, u.pay_cash), ("heart", u.heart, u.pay_heart) })
		{
			b["line_total_" + name] = S(value);
			b["line_bonus_" + name] = S(value - paid);
			b["line_pay_" + name] = S(paid);
			b["line_cp_free_" + name] = "0";   // no campaign gives free coin, cash or hearts here
		}
		b["heart_last_changed"] = S(u.heart_last_changed);
		return Obj(b);
	}

	static JsonObject UserData(User u) => Obj(new Bag { ["sess_tm"] = S(u.sess_tm), ["msg_blocked"] = u.msg_blocked ? "1" : "0", ["bogo_cv"] = S(u.bogo_cv),
		["invite_count"] = S(u.invite_count) });

	static JsonObject StageInfo(User u)
	{
		var b = new Bag { ["current_stage"] = S(u.current_stage), ["current_episode"] = S(u.current_episode), ["current_event_stage"] = S(u.current_event_stage) };
		for (int i = 1; i <= 5; i++) b["star" + i + "_cnt"] = S(u.stages.Values.Count(s => N(s, "star_cnt") == i));
		return Obj(b);
	}

	static JsonObject StageSet(User u, IEnumerable<string> keys)
	{
		var set = new JsonObject();
		foreach (var k in keys.ToList())
		{
			var s = Get(u.stages, k);
			set[k] = Obj(new Bag { ["score"] = s.GetValueOrDefault("score", "0"), ["play_time"] = s.GetValueOrDefault("play_time", "0"), ["star_cnt"] = s.GetValueOrDefault("star_cnt", "0"),
				["cl_rwd_normal"] = s.GetValueOrDefault("cl_rwd_normal", "0"), ["cl_rwd_hard"] = s.GetValueOrDefault("cl_rwd_hard", "0"), ["cl_rwd_very_hard"] = s.GetValueOrDefault("cl_rwd_very_hard", "0") });
		}
		return set;
	}

	static JsonObject ItemSet(User u, IEnumerable<string> keys)
	{
		var set = new JsonObject();
		foreach (var k in keys.Distinct().ToList())
		{
			var i = Get(u.items, k);
			set[k] = Obj(new Bag { ["item_id"] = k, ["count"] = S(N(i, "count")), ["free_count"] = S(N(i, "count") - N(i, "pay_count")), ["pay_count"] = S(N(i, "pay_count")), ["data"] = i.GetValueOrDefault("data", "") });
		}
		return set;
	}

	static JsonObject Flag(string key, Bag f) => new JsonObject { ["key"] = key, ["value"] = f.GetValueOrDefault("value", ""), ["updated"] = f.GetValueOrDefault("updated", "") };

	static JsonObject Profile(User u)
	{
		var b = new Bag();
		foreach (var k in new[] { "name", "my_word", "img_url", "img_url_ex", "img_visible", "changed_cnt", "gender", "etc", "flag" })
			b[k] = u.profile.GetValueOrDefault(k, k == "img_visible" ? "1" : k == "changed_cnt" || k == "gender" || k == "flag" ? "0" : "");
		return Obj(b);
	}

	static JsonObject RewardEvents(User u) => new JsonObject(u.reward_events.Select(id => KeyValuePair.Create(id, (JsonNode)new JsonObject { ["val"] = "1" })));

	static JsonObject MsgStat(User u) => new JsonObject { ["total_cnt"] = S(u.messages.Count), ["unread_cnt"] = S(u.messages.Count(m => !m.ContainsKey("_read"))) };

	static JsonObject FriendScores(User u, string stage)
	{
		var set = new JsonObject();
		foreach (var f in Players(u).Prepend(u))
			if (f.stages.TryGetValue(stage, out var s) && N(s, "score") > 0)
				set[f.platform_id] = new JsonObject { ["user_id"] = f.id, ["score"] = s["score"] };
		return set;
	}

	/// <summary>A friend who plays (a user here) carries its user_id; one who does not has none, so it can be invited.</summary>
	static JsonObject FriendSet(User u, IEnumerable<string> pks)
	{
		var set = new JsonObject();
		foreach (var pk in pks.ToList())
		{
			var f = st.users.Values.FirstOrDefault(x => x.platform_id == pk);
			var b = new Bag { ["platform_id"] = pk, ["user_id"] = f?.id ?? "", ["user_key"] = f?.user_key ?? "", ["my_word"] = f?.profile.GetValueOrDefault("my_word", "") ?? "" };
			foreach (var k in new[] { "heart_snd_tm", "heart_req_tm", "invite_snd_tm", "inv_cv", "invite_cnt" })
				b[k] = u.friend_attr.GetValueOrDefault(pk)?.GetValueOrDefault(k, "") ?? "";
			var o = Obj(b);
			o["user_data"] = f != null ? UserData(f) : Obj(new Bag { ["msg_blocked"] = "0" });
			set[pk] = o;
		}
		return set;
	}

	// ------------------------------------------------------------------ statics

	static JsonObject statics;
	static DateTime staticsTime;

	/// <summary>The statics file, read again when it changes.</summary>
	static JsonObject LoadStatics()
	{
		if (staticsFile == null || !File.Exists(staticsFile)) return new JsonObject();
		if (statics == null || File.GetLastWriteTimeUtc(staticsFile) != staticsTime)
		{
			staticsTime = File.GetLastWriteTimeUtc(staticsFile);
			// URLs may name this server as "{SERVER}/" or as the default address; both become this server's address.
			string text = File.ReadAllText(staticsFile).Replace("{SERVER}/", baseUrl).Replace(defaultUrl, baseUrl);
			statics = JsonNode.Parse(text) as JsonObject ?? new JsonObject();
		}
		return statics;
	}

	/// <summary>The tables whose version is newer than the one the client sent in v_s (all of them for an empty v_s).</summary>
	static JsonObject StaticsFor(JsonObject clientVersions)
	{
		var result = new JsonObject();
		foreach (var kv in LoadStatics())
		{
			long have = clientVersions?[kv.Key] != null ? N(clientVersions[kv.Key]) : -1;
			// A table naming this server goes too when it runs on another address than the client's default: the client's copy names the default.
			bool moved = baseUrl != defaultUrl && kv.Value.ToJsonString().Contains(baseUrl);
			if (N(kv.Value?["version"]) > have || have < 0 || moved) result[kv.Key] = kv.Value.DeepClone();
		}
		return result;
	}

	static IEnumerable<JsonObject> Rows(string table) =>
		(LoadStatics()[table]?["data"] as JsonArray)?.OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>();

	static JsonObject Row(string table, Func<JsonObject, bool> match) => Rows(table).FirstOrDefault(match);

	static long Sys(string key, long def)
	{
		var row = Rows("systems").FirstOrDefault(r => Str(r["key"]) == key);
		return row != null ? N(row["value"]) : def;
	}

	// ------------------------------------------------------------------ small conversions

	static string S(long v) => v.ToString(CultureInfo.InvariantCulture);
	static string Str(JsonNode n) => n == null ? "" : n is JsonValue v && v.TryGetValue<string>(out var s) ? s : n.ToJsonString();
	static long N(string s) => long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? (long)d : 0;
	static long N(JsonNode n) => N(Str(n));
	static long N(Bag b, string key) => N(b.GetValueOrDefault(key, ""));
}
