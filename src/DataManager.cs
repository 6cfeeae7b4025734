/*
 * Holds the game's stage definitions in two lists, normal and event, and fills them from a bundled
 * resource, a file on disk, or server tables, then writes them back out as JSON. Parse turns one
 * stage's JSON object into a GameStageData, and ExportStageToJson writes the same keys and array
 * shapes back, so the save methods produce text the loaders can read. SyncStatics clears both
 * lists, builds stages from server map JSON gated by episode version, sorts them, and then
 * overlays per-stage numbers by list position, so the sort must run before that overlay. A second
 * singleton rebuilds the world map's floating icons for special packages, a starter reward and
 * active events.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using UnityEngine;

using SimpleJSON;
using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// Singleton reached through it; other code reads the lists directly or through the lookups by
/// stage number.
/// </summary>
public class DataManager : SYTARABehaviour {
	public delegate void	OnComplete();	

	/// <summary>
	/// Filled on the first access of it and reused afterward.
	/// </summary>
	private static DataManager				_instance;

	/// <summary>
	/// Lookups match on each entry's stage field, but SyncStatics also indexes by position,
	/// treating entry n-1 as stage n after sorting.
	/// </summary>
	public List<GameStageData>				stageDatas			= new List<GameStageData>();
	public List<GameStageData>				eventStageDatas		= new List<GameStageData>();

	public bool								loaded				= false;					// json loaded compltet?

	/// <summary>
	/// Set from the server's current stage in SyncStatics; zero means unset, and numStageUserStart
	/// then reports 1.
	/// </summary>
	private int								_numStageUserStart	= 0;

	/// <summary>
	/// Creates the singleton object on the first read only; later reads return the same instance.
	/// </summary>
	public static DataManager it {
		get {			
			if (_instance == null) {
				_instance = SYTARACommon.CreateSingleton<DataManager>("(Singleton)DataManager");
			}				
			return _instance;
		}
	}

	/// <summary>
	/// Duplicates are judged by List.Contains, so the same object is added once, but a different
	/// object with a repeated stage number is still added, and GetStageDataAt would then return
	/// whichever comes first. The list is not re-sorted here.
	/// </summary>
	public void SaveStageData(GameStageData stageData) {
		if (!stageDatas.Contains(stageData)) {
			stageDatas.Add(stageData);
		}
	}

	/// <summary>
	/// Empties both lists and the start stage but leaves loaded as it is.
	/// </summary>
	private void ClearData() {
		_numStageUserStart	= 0;
		stageDatas.Clear();
		eventStageDatas.Clear();
	}

	/// <summary>
	/// Orders normal stages ascending by stage number; List.Sort is not stable, so entries with
	/// equal numbers may swap places.
	/// </summary>
	public void Sort() {
		stageDatas.Sort( (a,b) => a.stage.CompareTo(b.stage));
	}

	/// <summary>
	/// Removes the first matching occurrence; an entry not in the list is ignored.
	/// </summary>
	public void RemoveStageData(GameStageData stageData) {
		if (!stageDatas.Contains(stageData)) {
			return;
		}
		stageDatas.Remove(stageData);
	}

	/// <summary>
	/// Linear search by the stage field, not by index, so it works on an unsorted list; returns
	/// null when no entry has that number.
	/// </summary>
	public GameStageData GetStageDataAt(int numStage) {
		for (int i = 0; i < stageDatas.Count; i++) {
			GameStageData data = stageDatas[i];
			if (data.stage == numStage) {
				return data;
			}
		}
		return null;
	}

	public GameStageData GetEventStageDataAt(int numStage) {
		for (int i = 0; i < eventStageDatas.Count; i++) {
			GameStageData data = eventStageDatas[i];
			if (data.stage == numStage) {
				return data;
			}		
		}
		return null;
	}

	/// <summary>
	/// Picks the event or normal list from the global GameState flag, so the same stage number can
	/// mean different stages depending on mode; null when absent.
	/// </summary>
	public GameStageData GetCurrentModeStage(int numStage) {
		GameStageData data;

		if (GameState.isEventStage) {
			data = GetEventStageDataAt(numStage);			
		} else {
			data = GetStageDataAt(numStage);			
		}

		return data;
	}

	public int NumOfStage()	{
		return stageDatas.Count;
	}

	public int NumOfEventStage() {
		return eventStageDatas.Count;
	}

	/// <summary>
	/// True once numStage reaches the entry count; with stages 1 to 20 loaded, stage 20 returns
	/// true. It assumes stages are numbered from 1 without gaps.
	/// </summary>
	public bool IsLastStage(int numStage) {
		return (numStage >= NumOfStage());
	}

	public bool IsLastEventStage(int numStage) {
		return (numStage >= NumOfEventStage());
	}

	/// <summary>
	/// A missing path returns without touching the list; otherwise only normal stages are replaced,
	/// while event stages and loaded are left alone. The result is in file key order, not sorted.
	/// </summary>
	public void LoadFilePathData(string filePath="") {
		if (!File.Exists(filePath)) {
			return;
		}

		stageDatas.Clear();

		JSONNode node;
		string data = string.Empty;
		FileInfo fileInfo = new FileInfo(filePath);

		using ( StreamReader sr = new StreamReader(fileInfo.OpenRead(), Encoding.UTF8)) {
			data		= sr.ReadToEnd();
			node	= JSONNode.Parse(data);
		}

		ParseStageData(node);
	}

	/// <summary>
	/// Reads the bundled Resources asset; if it is absent nothing changes, loaded stays false and
	/// the callback is not invoked. On success normal stages are replaced, loaded becomes true,
	/// then the callback runs synchronously.
	/// </summary>
	public void LoadDataFile(OnComplete callback=null) { 
		TextAsset jsonText		= Resources.Load("Datas/stageData") as TextAsset;

		if (jsonText == null) {
			return;
		}

		stageDatas.Clear();

		JSONNode node			= JSON.Parse(jsonText.text);

		ParseStageData(node);

		loaded		= true;

		if (callback != null) {
			callback();
		}
	}

	/// <summary>
	/// Returns 1 whenever the stored value is 0, which covers both missing server stage info and a
	/// current_stage string that fails to parse.
	/// </summary>
	public int numStageUserStart {
		get {
			if (_numStageUserStart != 0) {
				return _numStageUserStart;
			} else {
				return 1;
			}
		}
	}

    /// <summary>
    /// 서버에서 보내온 데이터 적용
    /// </summary>
    public void SyncStatics() {
		// Clearing first means every stage built below comes only from the server tables.
		ClearData();

		if (ServerModel.Instance.stage_info != null) {
			// TryParse writes 0 on failure, which numStageUserStart turns into 1.
			int.TryParse(ServerModel.Instance.stage_info.current_stage, out _numStageUserStart);
		}

		List<int> mapkey = new List<int>(Statics.Instance.map_data.Keys);

		for (int i=0; i<mapkey.Count; i++) {
			ServerStatic.MapData data	= Statics.Instance.map_data[mapkey[i]];
			// Episode version for the range holding this stage; stages outside every episode range
			// are skipped entirely.
			string stageVersion			= GetMapVersion(data.stage_num);

			if (stageVersion == string.Empty) {
				continue;
			}

			// Applied when the client version is at least the episode's: stage version "1.2.0"
			// with client "1.3.0" returns 2, and equal versions return 0, both passing; a newer
			// episode version returns -1 and the stage is left out.
			if (CompareVersion(stageVersion, Config.CLIENT_VERSION) >= 0) {			
				JSONNode json			= JSON.Parse(data.map_data);
				GameStageData newData	= Parse(json);

				// An entry already holding this stage number keeps its object and has its layout
				// fields replaced; the stage number, turn count and star scores are left for the
				// stage_data pass below.
				GameStageData cdata		= GetStageDataAt(data.stage_num);

				if (cdata != null) {					
					cdata.mission					= newData.mission;
					cdata.blockSetCount				= newData.blockSetCount;					
					cdata.blockPattern				= newData.blockPattern;		
					cdata.blockOptionPattern		= newData.blockOptionPattern;
					cdata.boardPattern				= newData.boardPattern;		
					cdata.boardOptionPattern		= newData.boardOptionPattern;
					cdata.createBlocksPattern		= newData.createBlocksPattern;
					cdata.chickenBlocksPattern		= newData.chickenBlocksPattern;
					cdata.ninjaSheepBlocksPattern	= newData.ninjaSheepBlocksPattern;
					cdata.warpBoardsPattern			= newData.warpBoardsPattern;
					cdata.beltBoardsPattern			= newData.beltBoardsPattern;
					cdata.ninjaSheepBoardsPattern	= newData.ninjaSheepBoardsPattern;
				} else {
					stageDatas.Add(newData);
				}

				// Sorting after every insert keeps the list ordered so the positional lookup in
				// the next block finds stage n at index n-1.
				Sort();
			}					
		}

		if (Statics.Instance.stage_data != null) {
			List<int> stagekeys		= new List<int>(Statics.Instance.stage_data.Keys);
			GameStageData stageData	= null;

			for (int i=0; i<stagekeys.Count; i++) {
				ServerStatic.StageData data		= Statics.Instance.stage_data[stagekeys[i]];

				// Positional overlay: stage_number 3 with five entries writes into index 2.
				// Numbers above the count are skipped, as is 0 or less, whose index would be
				// negative. The mission and block set count set here overwrite those from the map
				// JSON.
				if (data.stage_number <= stageDatas.Count)	{
					int index	= data.stage_number - 1;
					if (index < 0)
						continue;
					
					stageData				= stageDatas[data.stage_number-1];
					stageData.stage			= data.stage_number;
					stageData.turnCount		= data.turn_count;
					stageData.star1			= data.star_1_score;
					stageData.star2			= data.star_2_score;
					stageData.star3			= data.star_3_score;
					stageData.mission		= data.mission_type;
					stageData.blockSetCount	= data.block_set_count;
				} 
			}
		}

		// Event stages follow the same two passes as normal ones, against the event tables and the
		// event list.
		List<int> eventMapKeys		= new List<int>(Statics.Instance.event_map_data.Keys);
		for (int i=0; i<eventMapKeys.Count; i++) {
			ServerStatic.EventMapData data	= Statics.Instance.event_map_data[eventMapKeys[i]];
			string stageVersion			= GetMapVersion(data.stage_num);

			if (stageVersion == string.Empty) {
				continue;
			}

			if (CompareVersion(stageVersion, Config.CLIENT_VERSION) >= 0) {			
				JSONNode json			= JSON.Parse(data.map_data);
				GameStageData newData	= Parse(json);

				GameStageData cdata		= GetEventStageDataAt(data.stage_num);

				if (cdata != null) {					
					cdata.mission					= newData.mission;
					cdata.blockSetCount				= newData.blockSetCount;					
					cdata.blockPattern				= newData.blockPattern;		
					cdata.blockOptionPattern		= newData.blockOptionPattern;
					cdata.boardPattern				= newData.boardPattern;		
					cdata.boardOptionPattern		= newData.boardOptionPattern;
					cdata.createBlocksPattern		= newData.createBlocksPattern;
					cdata.chickenBlocksPattern		= newData.chickenBlocksPattern;
					cdata.ninjaSheepBlocksPattern	= newData.ninjaSheepBlocksPattern;
					cdata.warpBoardsPattern			= newData.warpBoardsPattern;
					cdata.beltBoardsPattern			= newData.beltBoardsPattern;
					cdata.ninjaSheepBoardsPattern	= newData.ninjaSheepBoardsPattern;
				} else {
					eventStageDatas.Add(newData);
				}

				// eventStageDatas is sorted by stage as well, since the positional indexing below
				// depends on that order.
				Sort();
				eventStageDatas.Sort( (a,b) => a.stage.CompareTo(b.stage));
			}					
		}

		if (Statics.Instance.event_stage_data != null) {
			List<int> stagekeys		= new List<int>(Statics.Instance.event_stage_data.Keys);
			GameStageData stageData	= null;

			for (int i=0; i<stagekeys.Count; i++) {
				ServerStatic.EventStageData data		= Statics.Instance.event_stage_data[stagekeys[i]];

				// Same positional rule as the normal overlay, applied to eventStageDatas.
				if (data.stage_number <= eventStageDatas.Count)	{
					int index	= data.stage_number - 1;
					if (index < 0)
						continue;

					stageData				= eventStageDatas[data.stage_number-1];
					stageData.stage			= data.stage_number;
					stageData.turnCount		= data.turn_count;
					stageData.star1			= data.star_1_score;
					stageData.star2			= data.star_2_score;
					stageData.star3			= data.star_3_score;
					stageData.mission		= data.mission_type;
					stageData.blockSetCount	= data.block_set_count;
				} 
			}
		}
	}

	/// <summary>
	/// Returns the version of the first episode, in key order, whose inclusive stage range contains
	/// numStage, or an empty string when none does.
	/// </summary>
	private string GetMapVersion(int numStage) {
		List<int> keys	= new List<int>(Statics.Instance.episode.Keys);

		for (int i=0; i<keys.Count; i++) {
			ServerStatic.Episode episode	= Statics.Instance.episode[keys[i]];
			if (numStage >= episode.stage_start && numStage <= episode.stage_end) {
				return episode.google_c_ver;
			}
		}

		return string.Empty;
	}

	/// <summary>
	/// Compares part by part for as many dot-separated parts as target has: index plus one when
	/// target's part is larger, -1 when smaller, 0 when all compared parts match. int.Parse throws
	/// on a non-numeric part.
	/// </summary>
	private int CompareVersion(string current, string target)	{
		string[] tempCurrent	= current.Split(new char[]{'.'});
		string[] tempTarget		= target.Split(new char[]{'.'});

		for (int i=0; i<tempTarget.Length; i++) {
			if (int.Parse(tempTarget[i]) > int.Parse(tempCurrent[i])) {
				return i+1;
			} else if (int.Parse(tempTarget[i]) < int.Parse(tempCurrent[i])) {
				return -1;
			}
		}

		return 0;
	}

	/// <summary>
	/// Each value of the top-level object is one stage; the keys themselves are ignored and the
	/// stage number comes from the value's "stage" field. Entries are appended without clearing or
	/// sorting.
	/// </summary>
	private void ParseStageData(JSONNode node) {
		List<string> keys = new List<string>(node.Keys);
		for (int i=0; i<keys.Count; i++) {
			JSONNode data			= node[keys[i]];
			GameStageData stageData	= Parse(data);			
			stageDatas.Add(stageData);
		}
	}

	/// <summary>
	/// Builds a stage from one JSON object. Dictionary.Add throws on a repeated cell key within any
	/// pattern list but the belt's, whose groups of one cell are collected together.
	/// </summary>
	private GameStageData Parse(JSONNode data) {
		// Header numbers; missionCount is stored here, but ExportStageToJson recomputes
		// mission_count instead of writing this value back.
		GameStageData stageData		= new GameStageData();
		stageData.stage				= data["stage"].AsInt;
		stageData.turnCount			= data["turn_count"].AsInt;
		stageData.mission			= data["mission"].AsInt;
		stageData.blockSetCount		= data["block_set_count"].AsInt;
		stageData.missionCount		= data["mission_count"].AsInt;

		int				i, j, key, type, typeValue;
		JSONArray		tempArray;
		JSONNode		tempNode;

		// Each entry is a triple of cell key, type and type value.
		JSONArray		blockTypes	= data["block_type"].AsArray;
		for (i=0; i<blockTypes.Count; i++) {
			tempArray				= blockTypes[i].AsArray;
			key						= tempArray[0].AsInt;
			type					= tempArray[1].AsInt;
			typeValue				= tempArray[2].AsInt;
			stageData.blockPattern.Add(key, new ComponentInfo(type, typeValue));
		}

		JSONArray		blockOptions	= data["block_option"].AsArray;
		for (i=0; i<blockOptions.Count; i++) {
			tempArray					= blockOptions[i].AsArray;
			key							= tempArray[0].AsInt;
			type						= tempArray[1].AsInt;
			typeValue					= tempArray[2].AsInt;
			stageData.blockOptionPattern.Add(key, new ComponentInfo(type, typeValue));
		}

		JSONArray		boardTypes		= data["board_type"].AsArray;
		for (i=0; i<boardTypes.Count; i++) {
			tempArray					= boardTypes[i].AsArray;
			key							= tempArray[0].AsInt;
			type						= tempArray[1].AsInt;
			typeValue					= tempArray[2].AsInt;
			stageData.boardPattern.Add(key, new ComponentInfo(type, typeValue));
		}

		// Each entry is an object mapping a cell-key string to a list of [type, value] pairs;
		// option records the order and optionValue the value per type, so a type repeated for one
		// cell throws.
		JSONArray		boardOptions	= data["board_option_type"].AsArray;
		for (i=0; i<boardOptions.Count; i++) {
			tempNode					= boardOptions[i];
			List<string> keyList		= new List<string>(tempNode.Keys);
			for (j=0; j<keyList.Count; j++) {
				tempArray				= tempNode[keyList[j]].AsArray;
				ComponentOptionInfo optionInfo	= ComponentOptionInfo.Create();
				// Keys arrive as JSON object names, so int.Parse throws if a name is not an
				// integer.
				key						= int.Parse(keyList[j]);
				for (int depth = 0; depth < tempArray.Count; depth++) {
					JSONArray optionArray	= tempArray[depth].AsArray;
					type					= optionArray[0].AsInt;
					typeValue				= optionArray[1].AsInt;
					optionInfo.option.Add(type);
					optionInfo.optionValue.Add(type, typeValue);
				}
				stageData.boardOptionPattern.Add(key, optionInfo);
			}
		}

		// Two-element entries of cell key and value; the JSON key name differs from the
		// chickenBlocksPattern field it fills.
		JSONArray		chikcenBlocks	= data["straight_block_pattern"].AsArray;
		for (i=0; i<chikcenBlocks.Count; i++) {
			tempArray					= chikcenBlocks[i].AsArray;
			key							= tempArray[0].AsInt;
			typeValue					= tempArray[1].AsInt;
			stageData.chickenBlocksPattern.Add(key, typeValue);
		}

		JSONArray		createBlocks	= data["create_block_pattern"].AsArray;
		for (i=0; i<createBlocks.Count; i++) {
			tempArray					= createBlocks[i].AsArray;
			key							= tempArray[0].AsInt;
			typeValue					= tempArray[1].AsInt;
			stageData.createBlocksPattern.Add(key, typeValue);
		}

		JSONArray		ninjaBlocks	= data["mission_ninja_block_pattern"].AsArray;
		for (i=0; i<ninjaBlocks.Count; i++) {
			tempArray					= ninjaBlocks[i].AsArray;
			key							= tempArray[0].AsInt;
			typeValue					= tempArray[1].AsInt;
			stageData.ninjaSheepBlocksPattern.Add(key, typeValue);
		}

		JSONArray		warpBoards	= data["warp_board_pattern"].AsArray;
		for (i=0; i<warpBoards.Count; i++) {
			tempArray					= warpBoards[i].AsArray;
			key							= tempArray[0].AsInt;
			typeValue					= tempArray[1].AsInt;
			stageData.warpBoardsPattern.Add(key, typeValue);
		}

		// Same object-of-lists shape as the board options, but each pair is a group number and a
		// value.
		JSONArray		beltBoards	= data["belt_board_pattern"].AsArray;
		for (i=0; i<beltBoards.Count; i++) {
			tempNode					= beltBoards[i];
			List<string> keyList		= new List<string>(tempNode.Keys);
			for (j=0; j<keyList.Count; j++) {
				JSONArray tempArray2	= tempNode[keyList[j]].AsArray;
				for (int k=0; k<tempArray2.Count; k++) {
					JSONArray groupArray	= tempArray2[k].AsArray;
					// Group entries of the same cell key are collected into one GroupInfo.
					key						= int.Parse(keyList[j]);
					int groupNumber			= groupArray[0].AsInt;
					typeValue				= groupArray[1].AsInt;

					GroupInfo info;
					if (!stageData.beltBoardsPattern.TryGetValue(key, out info)) {
						info				= GroupInfo.Create();
						stageData.beltBoardsPattern.Add(key, info);
					}
					// groupNumbers keeps the order and groupIndexes the value per group, so a
					// group number repeated for one cell throws.
					info.groupNumbers.Add(groupNumber);
					info.groupIndexes.Add(groupNumber, typeValue);
				}	
			}
		}

		JSONArray		ninjaBoards	= data["mission_ninja_board_pattern"].AsArray;
		for (i=0; i<ninjaBoards.Count; i++) {
			tempArray					= ninjaBoards[i].AsArray;
			key							= tempArray[0].AsInt;
			typeValue					= tempArray[1].AsInt;
			stageData.ninjaSheepBoardsPattern.Add(key, typeValue);
		}
		return stageData;
	}

	/// <summary>
	/// Writes one object keyed by stage number, the shape LoadFilePathData and ParseStageData read
	/// back, into the process's working directory with a .txt suffix; an existing file is
	/// overwritten.
	/// </summary>
	public void SaveDataFileForMaptool(string fileName) {
		JSONClass allStages		= new JSONClass();

		for (int i=0; i<stageDatas.Count; i++) {
			GameStageData data	= stageDatas[i];
			int key				= data.stage;
			allStages.Add(key.ToString(), ExportStageToJson(data));
		}

		string path				= Environment.CurrentDirectory + "/" + fileName + ".txt";
		File.WriteAllText(path, allStages.ToString());

		PopupManager.it.Alert("Save Complete", PopupType.SystemPopup);
	}

	/// <summary>
	/// Writes each stage as its own JSON object on a separate line, so the file as a whole is not
	/// one JSON document and is not shaped for the loaders.
	/// </summary>
	public void SaveDataFileForDocs(string fileName) {
		string data				= string.Empty;
		JSONClass allStages		= new JSONClass();

		for (int i=0; i<stageDatas.Count; i++) {
			GameStageData stage	= stageDatas[i];
			data				+= ExportStageToJson(stage).ToString() + "\n";
		}

		string path				= Environment.CurrentDirectory + "/" + fileName + ".txt";
		File.WriteAllText(path, data);

		PopupManager.it.Alert("Save Complete", PopupType.SystemPopup);
	}

	/// <summary>
	/// Looks up by stage number; an unknown stage returns silently with no popup.
	/// </summary>
	public void SaveCurrentStageDataFile(int numStage) {
		GameStageData data = GetStageDataAt(numStage);
		if (data == null) {
			return;
		}

		JSONClass tempData		= ExportStageToJson(data);
		DateTime dataTime		= DateTime.Now;
		// Month, day, hour and minute are not zero-padded: stage 12 saved on 5 March at 09:07
		// gives stage_12_data_35_97, and two saves in the same minute overwrite each other.
		string fileName			=  string.Format("stage_{0}_data_{1}{2}_{3}{4}", numStage, dataTime.Month, dataTime.Day, dataTime.Hour, dataTime.Minute);
		string path				= Environment.CurrentDirectory + "/" + fileName + ".txt";

		File.WriteAllText(path, tempData.ToString());

		PopupManager.it.Alert("Save Complete", PopupType.SystemPopup);
	}

	/// <summary>
	/// Every number is written as a string, under the same keys and in the same shapes that Parse
	/// reads.
	/// </summary>
	public JSONClass ExportStageToJson(GameStageData data) {
		int stageNum						= data.stage;

		JSONClass tempData					= new JSONClass();
		tempData.Add("stage", stageNum.ToString());
		tempData.Add("turn_count", data.turnCount.ToString());
		tempData.Add("mission", data.mission.ToString());
		tempData.Add("block_set_count", data.blockSetCount.ToString());
		// mission_count is recomputed from the block layout rather than copied from missionCount.
		tempData.Add("mission_count", GetMissionCount((MissionType)data.mission, data).ToString());

		JSONArray tempArray					= new JSONArray();
		List<int> keys						= new List<int>(data.blockPattern.Keys);
		for (int i = 0; i < keys.Count; i++) {
			int key							= keys[i];
			ComponentInfo com				= data.blockPattern[key];
			// A cell whose type and value are both -1 is left out of the output.
			if ((com.type == -1) && (com.typeValue == -1)) {
				continue;
			}
			JSONArray temp					= new JSONArray();
			temp.Add(key.ToString());
			temp.Add(com.type.ToString());
			temp.Add(com.typeValue.ToString());
			tempArray.Add(temp);
		}
		tempData.Add("block_type", tempArray);

		tempArray							= new JSONArray();
		keys								= new List<int>(data.blockOptionPattern.Keys);
		for (int i = 0; i < keys.Count; i++) {
			int key							= keys[i];
			ComponentInfo com				= data.blockOptionPattern[key];
			if ((com.type == -1) && (com.typeValue == -1)) {
				continue;
			}
			JSONArray temp					= new JSONArray();
			temp.Add(key.ToString());
			temp.Add(com.type.ToString());
			temp.Add(com.typeValue.ToString());
			tempArray.Add(temp);
		}
		tempData.Add("block_option", tempArray);

		tempArray							= new JSONArray();
		keys								= new List<int>(data.boardPattern.Keys);
		for (int i = 0; i < keys.Count; i++) {
			int key							= keys[i];
			ComponentInfo com				= data.boardPattern[key];
			if ((com.type == -1) && (com.typeValue == -1)) {
				continue;
			}
			JSONArray temp					= new JSONArray();
			temp.Add(key.ToString());
			temp.Add(com.type.ToString());
			temp.Add(com.typeValue.ToString());
			tempArray.Add(temp);
		}
		tempData.Add("board_type", tempArray);

		tempArray							= new JSONArray();
		keys								= new List<int>(data.boardOptionPattern.Keys);
		for (int i = 0; i < keys.Count; i++) {
			int key							= keys[i];
			ComponentOptionInfo com			= data.boardOptionPattern[key];
			// Cells with no options are dropped; each kept cell becomes a one-key object holding
			// its [type, value] pairs in option order.
			if (com.option.Count <= 0) {
				continue;
			}

			JSONClass tempClass				= new JSONClass();
			JSONArray temp					= new JSONArray();
			tempClass.Add(key.ToString(), temp);

			for (int j = 0; j < com.option.Count; j++) {
				int type					= com.option[j];
				JSONArray temp2				= new JSONArray();
				temp2.Add(type.ToString());
				// optionValue must hold every type listed in option, or this lookup throws
				// KeyNotFoundException.
				temp2.Add(com.optionValue[type].ToString());
				temp.Add(temp2);
			}
			tempArray.Add(tempClass);
		}
		tempData.Add("board_option_type", tempArray);

		tempArray							= new JSONArray();
		keys								= new List<int>(data.chickenBlocksPattern.Keys);
		for (int i = 0; i < keys.Count; i++) {
			int key							= keys[i];
			JSONArray temp					= new JSONArray();
			temp.Add(key.ToString());
			temp.Add(data.chickenBlocksPattern[key].ToString());
			tempArray.Add(temp);
		}
		tempData.Add("straight_block_pattern", tempArray);

		tempArray							= new JSONArray();
		keys								= new List<int>(data.createBlocksPattern.Keys);
		for (int i = 0; i < keys.Count; i++) {
			int key							= keys[i];
			JSONArray temp					= new JSONArray();
			temp.Add(key.ToString());
			temp.Add(data.createBlocksPattern[key].ToString());
			tempArray.Add(temp);
		}
		tempData.Add("create_block_pattern", tempArray);

		tempArray							= new JSONArray();
		keys								= new List<int>(data.ninjaSheepBlocksPattern.Keys);
		for (int i = 0; i < keys.Count; i++) {
			int key							= keys[i];
			JSONArray temp					= new JSONArray();
			temp.Add(key.ToString());
			temp.Add(data.ninjaSheepBlocksPattern[key].ToString());
			tempArray.Add(temp);
		}
		tempData.Add("mission_ninja_block_pattern", tempArray);

		tempArray							= new JSONArray();
		keys								= new List<int>(data.warpBoardsPattern.Keys);
		for (int i = 0; i < keys.Count; i++) {
			int key							= keys[i];				
			JSONArray temp					= new JSONArray();
			temp.Add(key.ToString());
			temp.Add(data.warpBoardsPattern[key].ToString());
			tempArray.Add(temp);
		}
		tempData.Add("warp_board_pattern", tempArray);

		tempArray							= new JSONArray();
		keys								= new List<int>(data.beltBoardsPattern.Keys);
		// Belt cells are written with the same one-key-object shape, pairs in groupNumbers order;
		// cells are not skipped when empty.
		for (int i = 0; i < keys.Count; i++) {
			int key							= keys[i];				
			GroupInfo com					= data.beltBoardsPattern[key];				
			JSONClass tempClass				= new JSONClass();
			JSONArray temp					= new JSONArray();
			tempClass.Add(key.ToString(), temp);

			for (int j = 0; j < com.groupNumbers.Count; j++) {
				int groupNumber				= com.groupNumbers[j];
				JSONArray temp2				= new JSONArray();
				temp2.Add(groupNumber.ToString());
				temp2.Add(com.groupIndexes[groupNumber].ToString());
				temp.Add(temp2);
			}
			tempArray.Add(tempClass);
		}
		tempData.Add("belt_board_pattern", tempArray);

		tempArray							= new JSONArray();
		keys								= new List<int>(data.ninjaSheepBoardsPattern.Keys);
		for (int i = 0; i < keys.Count; i++) {
			int key							= keys[i];				
			JSONArray temp					= new JSONArray();
			temp.Add(key.ToString());
			temp.Add(data.ninjaSheepBoardsPattern[key].ToString());
			tempArray.Add(temp);
		}
		tempData.Add("mission_ninja_board_pattern", tempArray);

		return tempData;
	}

	/// <summary>
	/// Counts block cells whose type matches the mission: a REMOVE_SHEEP stage with three SHEEP
	/// cells and one NINJA_SHEEP cell gives 4. Other mission types give 0.
	/// </summary>
	private int GetMissionCount(MissionType type, GameStageData data) {
		int count							= 0;

		List<int> keys						= new List<int>(data.blockPattern.Keys);

		for (int i = 0; i < keys.Count; i++) {	
			int key							= keys[i];
			ComponentInfo com				= data.blockPattern[key];
			if ((((com.type == BlockType.SHEEP) || (com.type == BlockType.NINJA_SHEEP)) && (type == MissionType.REMOVE_SHEEP)) ||
				((com.type == BlockType.CHICKEN) && (type == MissionType.GOAL_REST)) ||
				((com.type == BlockType.CATTLE) && (type == MissionType.REMOVE_CATTLE)) ||
				((com.type == BlockType.RABBIT) && (type == MissionType.REMOVE_RABBIT))) {
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Null input gives null instead of throwing; otherwise a plain split on the one separator,
	/// keeping empty fields.
	/// </summary>
	public static string[] SplitString(string data, char separator=',') {
		if (data == null) {
			return null;
		}
		string[] res		= data.Split(new char[]{separator});

		return res;
	}

	/// <summary>
	/// Probes integer episode keys from 0 up to one less than the episode count, skipping keys not
	/// present; each matching inclusive range overwrites the default of 1 with that episode's id,
	/// so the last match wins.
	/// </summary>
	public static int CheckEpisode(int stageNum)
	{
		int episodeNum	= 1;

		for (int i = 0; i < Statics.Instance.episode.Count; i++) {
			if (!Statics.Instance.episode.ContainsKey(i)) {
				continue;
			}
			int start	= Statics.Instance.episode[i].stage_start;
			int end		= Statics.Instance.episode[i].stage_end;

			if (stageNum >= start && stageNum <= end) 
			{
				episodeNum	= Statics.Instance.episode[i].id;
			}
		}

		return episodeNum;
	}
}

/// <summary>
/// Singleton that rebuilds the floating icons on WorldPause and remembers which special package
/// product ids it has shown.
/// </summary>
public class FloatingIconManager : SYTARABehaviour
{
	private static FloatingIconManager _instance;
	List<string> _showingSpecialPKGItemIds;

	public static FloatingIconManager it
	{
		get 
		{			
			if (_instance == null)
			{
				_instance = SYTARACommon.CreateSingleton<FloatingIconManager>("(Singleton)FloatingIconManager");
			}				

			return _instance;
		}
	}

	/// <summary>
	/// Does nothing when WorldPause has no instance. Existing icons are reset first, then package,
	/// starter reward and event icons are added in that order.
	/// </summary>
	public void RefreshIcon() {
		if ( WorldPause.Instance != null)
		{
			WorldPause.Instance.ResetFloatingIcons();

			Queue<ServerStatic.Payment> inItem = SpecialPKGInfo.GetAvailableSpecialPackage();

			if (inItem != null)
			{
				ShowSPPKGIcon(inItem);	
			}

			if (StarterStageRewardInfo.CanGetStarterClearReward ())
			{
				WorldPause.Instance.ShowStarterRewardIcon();
			}

			List<ServerStatic.LineGameEvent> list = GetFloatingEvent ();
			if (list != null)
			{
				WorldPause.Instance.ShowEventIcons(list);
			}
		}
	}

	/// <summary>
	/// Consumes up to three packages from the front of the queue into slots 0, 1 and 2; any further
	/// items stay in the caller's queue. Each shown product id is recorded once.
	/// </summary>
	void ShowSPPKGIcon(System.Collections.Generic.Queue<ServerStatic.Payment> inItem)
	{
		int itemCount = 0;

		if (_showingSpecialPKGItemIds == null)
		{
			_showingSpecialPKGItemIds = new List<string>();
		}

		ServerStatic.Payment currentItem = null;
		for (; inItem.Count > 0 && itemCount < 3; itemCount++)
		{
			currentItem = inItem.Dequeue();
			WorldPause.Instance.CreateSpecialPKGItemAt(itemCount, currentItem);

			if (_showingSpecialPKGItemIds.IndexOf(currentItem.product_id) == -1)
			{
				_showingSpecialPKGItemIds.Add(currentItem.product_id);
			}
		}
	}

	/// <summary>
	/// False before any package has been shown.
	/// </summary>
	public bool IsShowingSpecialPKGWithID(string inProductId)
	{
		if (_showingSpecialPKGItemIds == null)
		{
			return false;
		}

		return _showingSpecialPKGItemIds.IndexOf(inProductId) != -1;
	}

	/// <summary>
	/// Walks every FloatingEventID value in the order Enum.GetValues returns, ascending by value,
	/// and collects the data of the valid ones; returns null rather than an empty list when none
	/// are valid, which RefreshIcon checks.
	/// </summary>
	static public List<ServerStatic.LineGameEvent> GetFloatingEvent ()
	{
        System.Collections.Generic.List<ServerStatic.LineGameEvent>  list= null ;
		foreach (ServerStatic.LineGameEvent.FloatingEventID item in System.Enum.GetValues(typeof(ServerStatic.LineGameEvent.FloatingEventID)))
		{
			if (ServerStatic.LineGameEvent.IsValid (item)) 
			{
				ServerStatic.LineGameEvent eventData = ServerStatic.LineGameEvent.GetEventData(item);
				if (list == null) 
				{
					list = new List<ServerStatic.LineGameEvent>();
				}
				list.Add(eventData);
			} 
		}
		
        return list;
	}

}
