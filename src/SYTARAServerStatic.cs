/*
 * Keeps the game's static data tables in memory, each decoded from one top-level key of a JSON
 * tree, along with a map of each key's version number. GetLocalSavedVersions loads the last saved
 * tree from the documents folder, or from a bundled Resources asset if no file exists. It parses
 * that tree without saving, keeps it as the cached tree, and returns the versions as a compact
 * JSON object string. A later Parse with saving on rebuilds every table named in its input, copies
 * those entries into the cached tree and writes the tree to disk. Saving sets the cached tree and
 * version map to null, so a Parse that follows without a new GetLocalSavedVersions writes only its
 * own input.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ServerStatic;
using SimpleJSON;
using UnityEngine;
using TimeZone = ServerStatic.TimeZone;

/// <summary>
/// The tables are public fields that Parse clears and refills in place, so any code holding one of
/// these dictionaries sees the new contents without fetching it again.
/// </summary>
public class SYTARAServerStatic
{
	// Container Definition
	public Dictionary<int, Advertisement> advertisement = new Dictionary<int, Advertisement>();
	public Dictionary<int, AttendReward> attend_reward = new Dictionary<int, AttendReward>();
	public Dictionary<int, AnimalFriends> animal_friends = new Dictionary<int, AnimalFriends>();
	public Dictionary<int, BlockResources> block_resources = new Dictionary<int, BlockResources>();
	public Dictionary<int, CharacterSkill> character_skill = new Dictionary<int, CharacterSkill>();
	public Dictionary<int, Episode> episode = new Dictionary<int, Episode>();
	/// <summary>
	/// Keyed by each record's code field rather than its id.
	/// </summary>
	public Dictionary<int, ErrorMsgs> error_msgs = new Dictionary<int, ErrorMsgs>();
	public Dictionary<int, EventMapData> event_map_data = new Dictionary<int, EventMapData>();
	public Dictionary<int, EventStageData> event_stage_data = new Dictionary<int, EventStageData>();
	public Dictionary<int, EventStageReward> event_stage_reward = new Dictionary<int, EventStageReward>();
	public Dictionary<int, GachaReward> gacha_reward = new Dictionary<int, GachaReward>();
	public Dictionary<int, GameResources> game_resources = new Dictionary<int, GameResources>();
	public Dictionary<int, Item> item = new Dictionary<int, Item>();
	public Dictionary<int, ItemPackage> item_package = new Dictionary<int, ItemPackage>();
	public Dictionary<int, InviteReward> invite_reward = new Dictionary<int, InviteReward>();
	public Dictionary<int, IngameTutorial> ingame_tutorial = new Dictionary<int, IngameTutorial>();
	public Dictionary<int, LocalRewardData> local_reward_data = new Dictionary<int, LocalRewardData>();
	public Dictionary<int, MapData> map_data = new Dictionary<int, MapData>();
	public Dictionary<int, Message> message = new Dictionary<int, Message>();
	public Dictionary<int, Payment> payment = new Dictionary<int, Payment>();
	public Dictionary<int, ParttimeJob> parttime_job = new Dictionary<int, ParttimeJob>();
	public Dictionary<int, RouletteReward> roulette_reward = new Dictionary<int, RouletteReward>();
	public Dictionary<int, StageData> stage_data = new Dictionary<int, StageData>();
	public Dictionary<int, StarterClearReward> starter_clear_reward = new Dictionary<int, StarterClearReward>();
	/// <summary>
	/// The only table with string keys, taken from each record's key field.
	/// </summary>
	public Dictionary<string, Systems> systems = new Dictionary<string, Systems>();
	public Dictionary<int, SupportRate> support_rate = new Dictionary<int, SupportRate>();
	public Dictionary<int, SupportWeight> support_weight = new Dictionary<int, SupportWeight>();
	public Dictionary<int, TimeZone> time_zone = new Dictionary<int, TimeZone>();
	public Dictionary<int, LineGameNotice> line_game_notice = new Dictionary<int, LineGameNotice>();
	public Dictionary<int, LineGameEvent> line_game_event = new Dictionary<int, LineGameEvent>();
	/// <summary>
	/// Decoded from an object under "data" instead of an array; replaced by a new instance each
	/// time a "locale" key is parsed, and null until then.
	/// </summary>
	public LocaleUrl locale = null;
	 

	/// <summary>
	/// Holds one entry per top-level object key seen by Parse, including keys that have no table
	/// here. SaveToLocal sets it to null, and the next Parse starts a fresh map.
	/// </summary>
	public Dictionary<string, int> versions  { get;  private set;}
		
	/// <summary>
	/// Tree that SaveToLocal writes to disk; while it is non-null, Parse copies each accepted key
	/// into it, so newer tables merge over the saved ones.
	/// </summary>
	private JSONClass _jsonClass;

	/// <summary>
	/// Reused between calls to GetLocalSavedVersions instead of allocating a builder each time.
	/// </summary>
	private StringBuilder _sb;
	
	/// <summary>
	/// For each top-level key, Parse records the version, updates the cached tree and rebuilds the
	/// matching table, then saves if isSave is true and the input has at least one key.
	/// </summary>
	public virtual void Parse(JSONClass inJsonClass, bool isSave = true)
	{
		if (inJsonClass == null)
		{
			return;
		}
			
		if (versions == null)
		{
			versions = new Dictionary<string, int> ();
		}

		int i = 0;
		JSONClass versionClass;
		JSONArray jsonDatas;

		// A key missing from the input keeps its old table, version and cached entry; only keys
		// present in the input are touched.
		foreach (var key in inJsonClass.Keys)
		{
			// A key whose value is not a JSON object is skipped completely, so no version is
			// recorded for it.
			versionClass = inJsonClass [key] as JSONClass;

			if (versionClass == null)
			{
				continue;
			}

			// The version is stored before the data is checked. A key whose data is neither an
			// array nor the locale object therefore gets a version, but its table and cached entry
			// are left as they were.
			if (versions.ContainsKey (key)) {
				versions [key] = versionClass ["version"].AsInt;
			} else {
				versions.Add (key, versionClass ["version"].AsInt);
			}
				
			// AsArray gives null when "data" is an object or another non-array value.
			jsonDatas = versionClass ["data"].AsArray;
			if (jsonDatas == null)
			{
				// "locale" is the only key accepted with non-array data; other such keys stop
				// here.
				if (key == "locale")
				{
					locale = new LocaleUrl ();
					(versionClass ["data"] as JSONClass).DecodeTo<LocaleUrl> (ref locale);
				}
				else continue;

				if (_jsonClass != null) {
					_jsonClass [key] = inJsonClass[key];
				}
			}

			// Copies the whole entry, version and data, into the cached tree, replacing any older
			// entry for the same key.
			if (_jsonClass != null) {
				_jsonClass [key] = inJsonClass [key];
			}

			// Keys with no case below, "locale" among them, are versioned and cached but not
			// decoded into a table.
			switch (key)
			{
				case "advertisement":
					// Clear runs before the empty check, so an empty array leaves the table empty;
					// the continue moves on to the next key of the foreach, not out of the switch.
					advertisement.Clear ();
					if (jsonDatas == null || jsonDatas.Count == 0) continue;
					for (i = 0; i < jsonDatas.Count; i++)
					{
						Advertisement data = new Advertisement ();
						jsonDatas [i].AsObject.DecodeTo<Advertisement> (ref data);

						// If two records share an id, the later one in the array replaces the
						// earlier one, so the table holds one record per id.
						if (advertisement.ContainsKey (data.id)) {
							advertisement [data.id] = data;
						} else	{
							advertisement.Add (data.id, data);
						}
					}
					break;
				case "attend_reward":
					attend_reward.Clear ();
					if (jsonDatas == null || jsonDatas.Count == 0) continue;
					for (i = 0; i < jsonDatas.Count; i++)
					{
						AttendReward data = new AttendReward ();
						jsonDatas [i].AsObject.DecodeTo<AttendReward> (ref data);

						if (attend_reward.ContainsKey (data.id)) {
							attend_reward [data.id] = data;
						} else	{
							attend_reward.Add (data.id, data);
						}
					}
					break;
				case "animal_friends":
					animal_friends.Clear ();
					if (jsonDatas == null || jsonDatas.Count == 0) continue;
					for (i = 0; i < jsonDatas.Count; i++)
					{
						AnimalFriends data = new AnimalFriends ();
						jsonDatas [i].AsObject.DecodeTo<AnimalFriends> (ref data);

						if (animal_friends.ContainsKey (data.id)) {
							animal_friends [data.id] = data;
						} else	{
							animal_friends.Add (data.id, data);
						}
					}
					break;
				case "block_resources":
					block_resources.Clear ();
					if (jsonDatas == null || jsonDatas.Count == 0) continue;
					for (i = 0; i < jsonDatas.Count; i++)
					{
						BlockResources data = new BlockResources ();
						jsonDatas [i].AsObject.DecodeTo<BlockResources> (ref data);

						if (block_resources.ContainsKey (data.id)) {
							block_resources [data.id] = data;
						} else	{
							block_resources.Add (data.id, data);
						}
					}
					break;
				case "character_skill":
					character_skill.Clear ();
					if (jsonDatas == null || jsonDatas.Count == 0) continue;
					for (i = 0; i < jsonDatas.Count; i++)
					{
						CharacterSkill data = new CharacterSkill ();
						jsonDatas [i].AsObject.DecodeTo<CharacterSkill> (ref data);

						if (character_skill.ContainsKey (data.id)) {
							character_skill [data.id] = data;
						} else	{
							character_skill.Add (data.id, data);
						}
					}
					break;
				case "episode":
					episode.Clear ();
					if (jsonDatas == null || jsonDatas.Count == 0) continue;
					for (i = 0; i < jsonDatas.Count; i++)
					{
						Episode data = new Episode ();
						jsonDatas [i].AsObject.DecodeTo<Episode> (ref data);

						if (episode.ContainsKey (data.id)) {
							episode [data.id] = data;
						} else	{
							episode.Add (data.id, data);
						}
					}
					break;
				case "error_msgs":
					error_msgs.Clear ();
					if (jsonDatas == null || jsonDatas.Count == 0) continue;
					for (i = 0; i < jsonDatas.Count; i++)
					{
						ErrorMsgs data = new ErrorMsgs ();
						jsonDatas [i].AsObject.DecodeTo<ErrorMsgs> (ref data);

						// Duplicates are resolved by code here, the last record with a given code
						// winning.
						if (error_msgs.ContainsKey (data.code)) {
							error_msgs [data.code] = data;
						} else	{
							error_msgs.Add (data.code, data);
						}
					}
					break;
				case "event_map_data":
					event_map_data.Clear ();
					if (jsonDatas == null || jsonDatas.Count == 0) continue;
					for (i = 0; i < jsonDatas.Count; i++)
					{
						EventMapData data = new EventMapData ();
						jsonDatas [i].AsObject.DecodeTo<EventMapData> (ref data);

						if (event_map_data.ContainsKey (data.id)) {
							event_map_data [data.id] = data;
						} else	{
							event_map_data.Add (data.id, data);
						}
					}
					break;
				case "event_stage_data":
					event_stage_data.Clear ();
					if (jsonDatas == null || jsonDatas.Count == 0) continue;
					for (i = 0; i < jsonDatas.Count; i++)
					{
						EventStageData data = new EventStageData ();
						jsonDatas [i].AsObject.DecodeTo<EventStageData> (ref data);

						if (event_stage_data.ContainsKey (data.id)) {
							event_stage_data [data.id] = data;
						} else	{
							event_stage_data.Add (data.id, data);
						}
					}
					break;
				case "event_stage_reward":
					event_stage_reward.Clear ();
					if (jsonDatas == null || jsonDatas.Count == 0) continue;
					for (i = 0; i < jsonDatas.Count; i++)
					{
						EventStageReward data = new EventStageReward ();
						jsonDatas [i].AsObject.DecodeTo<EventStageReward> (ref data);

						if (event_stage_reward.ContainsKey (data.id)) {
							event_stage_reward [data.id] = data;
						} else	{
							event_stage_reward.Add (data.id, data);
						}
					}
					break;
				case "gacha_reward":
					gacha_reward.Clear ();
					if (jsonDatas == null || jsonDatas.Count == 0) continue;
					for (i = 0; i < jsonDatas.Count; i++)
					{
						GachaReward data = new GachaReward ();
						jsonDatas [i].AsObject.DecodeTo<GachaReward> (ref data);

						if (gacha_reward.ContainsKey (data.id)) {
							gacha_reward [data.id] = data;
						} else	{
							gacha_reward.Add (data.id, data);
						}
					}
					break;
				case "game_resources":
					game_resources.Clear ();
					if (jsonDatas == null || jsonDatas.Count == 0) continue;
					for (i = 0; i < jsonDatas.Count; i++)
					{
						GameResources data = new GameResources ();
						jsonDatas [i].AsObject.DecodeTo<GameResources> (ref data);

						if (game_resources.ContainsKey (data.id)) {
							game_resources [data.id] = data;
						} else	{
							game_resources.Add (data.id, data);
						}
					}
					break;
				case "item":
					item.Clear ();
					if (jsonDatas == null || jsonDatas.Count == 0) continue;
					for (i = 0; i < jsonDatas.Count; i++)
					{
						Item data = new Item ();
						jsonDatas [i].AsObject.DecodeTo<Item> (ref data);

						if (item.ContainsKey (data.id)) {
							item [data.id] = data;
						} else	{
							item.Add (data.id, data);
						}
					}
					break;
				case "item_package":
					item_package.Clear ();
					if (jsonDatas == null || jsonDatas.Count == 0) continue;
					for (i = 0; i < jsonDatas.Count; i++)
					{
						ItemPackage data = new ItemPackage ();
						jsonDatas [i].AsObject.DecodeTo<ItemPackage> (ref data);

						if (item_package.ContainsKey (data.id)) {
							item_package [data.id] = data;
						} else	{
							item_package.Add (data.id, data);
						}
					}
					break;
				case "invite_reward":
					invite_reward.Clear ();
					if (jsonDatas == null || jsonDatas.Count == 0) continue;
					for (i = 0; i < jsonDatas.Count; i++)
					{
						InviteReward data = new InviteReward ();
						jsonDatas [i].AsObject.DecodeTo<InviteReward> (ref data);

						if (invite_reward.ContainsKey (data.id)) {
							invite_reward [data.id] = data;
						} else	{
							invite_reward.Add (data.id, data);
						}
					}
					break;
				case "ingame_tutorial":
					ingame_tutorial.Clear ();
					if (jsonDatas == null || jsonDatas.Count == 0) continue;
					for (i = 0; i < jsonDatas.Count; i++)
					{
						IngameTutorial data = new IngameTutorial ();
						jsonDatas [i].AsObject.DecodeTo<IngameTutorial> (ref data);

						if (ingame_tutorial.ContainsKey (data.id)) {
							ingame_tutorial [data.id] = data;
						} else	{
							ingame_tutorial.Add (data.id, data);
						}
					}
					break;
				case "local_reward_data":
					local_reward_data.Clear ();
					if (jsonDatas == null || jsonDatas.Count == 0) continue;
					for (i = 0; i < jsonDatas.Count; i++)
					{
						LocalRewardData data = new LocalRewardData ();
						jsonDatas [i].AsObject.DecodeTo<LocalRewardData> (ref data);

						if (local_reward_data.ContainsKey (data.id)) {
							local_reward_data [data.id] = data;
						} else	{
							local_reward_data.Add (data.id, data);
						}
					}
					break;
				case "map_data":
					map_data.Clear ();
					if (jsonDatas == null || jsonDatas.Count == 0) continue;
					for (i = 0; i < jsonDatas.Count; i++)
					{
						MapData data = new MapData ();
						jsonDatas [i].AsObject.DecodeTo<MapData> (ref data);

						if (map_data.ContainsKey (data.id)) {
							map_data [data.id] = data;
						} else	{
							map_data.Add (data.id, data);
						}
					}
					break;
				case "message":
					message.Clear ();
					if (jsonDatas == null || jsonDatas.Count == 0) continue;
					for (i = 0; i < jsonDatas.Count; i++)
					{
						Message data = new Message ();
						jsonDatas [i].AsObject.DecodeTo<Message> (ref data);

						if (message.ContainsKey (data.id)) {
							message [data.id] = data;
						} else	{
							message.Add (data.id, data);
						}
					}
					break;
				case "payment":
					payment.Clear ();
					if (jsonDatas == null || jsonDatas.Count == 0) continue;
					for (i = 0; i < jsonDatas.Count; i++)
					{
						Payment data = new Payment ();
						jsonDatas [i].AsObject.DecodeTo<Payment> (ref data);

						if (payment.ContainsKey (data.id)) {
							payment [data.id] = data;
						} else	{
							payment.Add (data.id, data);
						}
					}
					break;
				case "parttime_job":
					parttime_job.Clear ();
					if (jsonDatas == null || jsonDatas.Count == 0) continue;
					for (i = 0; i < jsonDatas.Count; i++)
					{
						ParttimeJob data = new ParttimeJob ();
						jsonDatas [i].AsObject.DecodeTo<ParttimeJob> (ref data);

						if (parttime_job.ContainsKey (data.id)) {
							parttime_job [data.id] = data;
						} else	{
							parttime_job.Add (data.id, data);
						}
					}
					break;
				case "roulette_reward":
					roulette_reward.Clear ();
					if (jsonDatas == null || jsonDatas.Count == 0) continue;
					for (i = 0; i < jsonDatas.Count; i++)
					{
						RouletteReward data = new RouletteReward ();
						jsonDatas [i].AsObject.DecodeTo<RouletteReward> (ref data);

						if (roulette_reward.ContainsKey (data.id)) {
							roulette_reward [data.id] = data;
						} else	{
							roulette_reward.Add (data.id, data);
						}
					}
					break;
				case "stage_data":
					stage_data.Clear ();
					if (jsonDatas == null || jsonDatas.Count == 0) continue;
					for (i = 0; i < jsonDatas.Count; i++)
					{
						StageData data = new StageData ();
						jsonDatas [i].AsObject.DecodeTo<StageData> (ref data);

						if (stage_data.ContainsKey (data.id)) {
							stage_data [data.id] = data;
						} else	{
							stage_data.Add (data.id, data);
						}
					}
					break;
				case "starter_clear_reward":
					starter_clear_reward.Clear ();
					if (jsonDatas == null || jsonDatas.Count == 0) continue;
					for (i = 0; i < jsonDatas.Count; i++)
					{
						StarterClearReward data = new StarterClearReward ();
						jsonDatas [i].AsObject.DecodeTo<StarterClearReward> (ref data);

						if (starter_clear_reward.ContainsKey (data.id)) {
							starter_clear_reward [data.id] = data;
						} else	{
							starter_clear_reward.Add (data.id, data);
						}
					}
					break;
				case "systems":
					systems.Clear ();
					if (jsonDatas == null || jsonDatas.Count == 0) continue;
					for (i = 0; i < jsonDatas.Count; i++)
					{
						Systems data = new Systems ();
						jsonDatas [i].AsObject.DecodeTo<Systems> (ref data);

						// Duplicates are resolved by the string key, the last one winning.
						if (systems.ContainsKey (data.key)) {
							systems [data.key] = data;
						} else	{
							systems.Add (data.key, data);
						}
					}
					break;
				case "support_rate":
					support_rate.Clear ();
					if (jsonDatas == null || jsonDatas.Count == 0) continue;
					for (i = 0; i < jsonDatas.Count; i++)
					{
						SupportRate data = new SupportRate ();
						jsonDatas [i].AsObject.DecodeTo<SupportRate> (ref data);

						if (support_rate.ContainsKey (data.id)) {
							support_rate [data.id] = data;
						} else	{
							support_rate.Add (data.id, data);
						}
					}
					break;
				case "support_weight":
					support_weight.Clear ();
					if (jsonDatas == null || jsonDatas.Count == 0) continue;
					for (i = 0; i < jsonDatas.Count; i++)
					{
						SupportWeight data = new SupportWeight ();
						jsonDatas [i].AsObject.DecodeTo<SupportWeight> (ref data);

						if (support_weight.ContainsKey (data.id)) {
							support_weight [data.id] = data;
						} else	{
							support_weight.Add (data.id, data);
						}
					}
					break;
				case "time_zone":
					time_zone.Clear ();
					if (jsonDatas == null || jsonDatas.Count == 0) continue;
					for (i = 0; i < jsonDatas.Count; i++)
					{
						TimeZone data = new TimeZone ();
						jsonDatas [i].AsObject.DecodeTo<TimeZone> (ref data);

						if (time_zone.ContainsKey (data.id)) {
							time_zone [data.id] = data;
						} else	{
							time_zone.Add (data.id, data);
						}
					}
					break;
				case "line_game_notice":
					line_game_notice.Clear ();
					if (jsonDatas == null || jsonDatas.Count == 0) continue;
					for (i = 0; i < jsonDatas.Count; i++)
					{
						LineGameNotice data = new LineGameNotice ();
						jsonDatas [i].AsObject.DecodeTo<LineGameNotice> (ref data);

						if (line_game_notice.ContainsKey (data.id)) {
							line_game_notice [data.id] = data;
						} else	{
							line_game_notice.Add (data.id, data);
						}
					}
					break;
				case "line_game_event":
					line_game_event.Clear ();
					if (jsonDatas == null || jsonDatas.Count == 0) continue;
					for (i = 0; i < jsonDatas.Count; i++)
					{
						LineGameEvent data = new LineGameEvent ();
						jsonDatas [i].AsObject.DecodeTo<LineGameEvent> (ref data);

						if (line_game_event.ContainsKey (data.id)) {
							line_game_event [data.id] = data;
						} else	{
							line_game_event.Add (data.id, data);
						}
					}
					break;
			}
			
		}

		// Runs once after every key is processed, so the saved tree already holds all merged
		// entries.
		if (isSave && inJsonClass.Count > 0) {
			Debug.Log ("SaveToLocal " + inJsonClass.Count.ToString ());
			// If GetLocalSavedVersions found nothing, the cache is an empty tree; if this input
			// then left it with zero or one key, or no cache existed at all, the input replaces
			// it. Otherwise the merged tree (saved keys plus updated ones) is kept and written.
			if (_jsonClass == null || _jsonClass.Count <= 1) {
				_jsonClass = inJsonClass;
			} else {
				Debug.Log (_jsonClass.Count);
			}
			// SaveToLocal needs _jsonClass to be non-null, which the branch above ensures.
			SaveToLocal ();
		}
	}

	private void SaveToLocal ()
	{
		// The file name is what ExtensionMethod.MD5 returns for "Statics", under PathManager's
		// documents path; LoadFromLocal builds the same path to read it back.
		_jsonClass.SaveToFile (string.Format ("{0}/{1}", PathManager.GetDocumentsPath (), ExtensionMethod.MD5 ("Statics")));
		// Setting both to null means the next Parse neither merges into the old tree nor keeps old
		// version entries.
		_jsonClass = null;
		versions = null;
	}

	/// <summary>
	/// Returns the saved tree, or the bundled copy if no file is saved, or null if neither exists.
	/// </summary>
	private JSONClass LoadFromLocal ()
	{
		string localPath = string.Format ("{0}/{1}", PathManager.GetDocumentsPath (), ExtensionMethod.MD5 ("Statics"));
		if (!FileExists (localPath)) {

			// Fallback is the text asset at "Statics/Statics" inside a Resources folder.
			TextAsset staticRef = Resources.Load<TextAsset> (string.Format ("Statics/{0}", "Statics"));
			if (staticRef == null) {
				return null;
			}

			// The cast gives null when the root is not a JSON object, and the caller treats that
			// as no saved data.
			return JSONNode.Parse (staticRef.text) as JSONClass;
		}
		else {
			return JSONNode.LoadFromFile (localPath) as JSONClass;
		}
	}

	/// <summary>
	/// Call this before a saving Parse. It fills the tables from the saved data and sets up the
	/// cached tree that the later Parse merges into.
	/// </summary>
	public string GetLocalSavedVersions ()
	{
		JSONClass localSavedClass = LoadFromLocal ();
		if (localSavedClass == null) {
			_jsonClass = new JSONClass ();
			// With nothing saved, the cache becomes an empty tree for a later Parse to fill, and
			// the fixed "{"0":0}" string is returned instead of real versions.
			return "{\"0\":0}";
		}
		// isSave is false, so loading does not write the file straight back or clear the version
		// map.
		Parse (localSavedClass, false);
		// The loaded tree becomes the base that later server keys are merged into.
		_jsonClass = localSavedClass;

		if (_sb == null) {
			_sb = new StringBuilder ();
		} else {
			_sb.Length = 0;
		}
		_sb.Append ("{");
		// Each entry is written with a leading comma; for versions item=3 and stage_data=5 the
		// builder holds {,"item":3,"stage_data":5 at this point.
		foreach (var key in versions.Keys) {
			_sb.AppendFormat (",\"{0}\":{1}", key, versions [key]);
		}

		// Removes the comma right after the brace, giving {"item":3,"stage_data":5 in the example.
		if (_sb.Length > 1) {
			_sb.Remove (1, 1);
		}

		_sb.Append ("}");

		// If no versions were recorded the result is "{}", which has length 2, and null is
		// returned instead.
		return _sb.Length != 2 ? _sb.ToString () : null;
	}

	/// <summary>
	/// Sets the "version" of the line_game_event and line_game_notice entries to 0 when they are
	/// JSON objects, then returns the tree as text. The change is made on inJson itself, so the
	/// caller's tree is altered too.
	/// </summary>
	public string ResetVersionGameEvent (JSONClass inJson)
	{
		JSONClass jsonClass = null;
		if (inJson.ContainsKey ("line_game_event")) {
			jsonClass = inJson ["line_game_event"] as JSONClass;
			if (jsonClass != null) {
				jsonClass ["version"] = new JSONData ("0");
			}
		}
		// Reset so the second lookup does not see the first entry when "line_game_notice" is
		// absent.
		jsonClass = null;
		if (inJson.ContainsKey ("line_game_notice")) {
			jsonClass = inJson ["line_game_notice"] as JSONClass;
			if (jsonClass != null) {
				jsonClass ["version"] = new JSONData ("0");
			}
		}

		// Keys other than those two are serialized unchanged.
		return inJson.ToString ();
	}

	#region File IO
	/// <summary>
	/// Wraps System.IO.File.Exists for LoadFromLocal's choice between the saved file and the
	/// bundled asset.
	/// </summary>
	private static bool FileExists(string path)
	{
		return System.IO.File.Exists(path);
	}

	#endregion
}
