/*
 * Persists the LINE friend set held in ServerModel to an encrypted file and restores it on later
 * runs. CacheFriendSet turns every entry into JSON, adding its user_data when present, and wraps
 * the result under "data". It encrypts the text and writes it together with the user's provider
 * key. It runs on application quit, and only after SetDirtyFriendSet has marked the set as
 * changed. LoadFriendSetFromFile accepts the file only for the same provider key, decrypts it,
 * replays it through ServerModel's response parser and clears the dirty flag.
 */
using UnityEngine;
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;
using SimpleJSON;
using AldeLia;
using ServerData;

public class FriendCacheManager : SYTARABehaviour
{
	private const string FRIEND_SET_ID = "XXLINE_FRIEND_SET";
	private const string FRIEND_SET_SECRET = "XXLINE_FRIEND_SET_SECRET";

	private double puserRequestTime = 0;
	private double friendRequestTime = 0;

	/// <summary>
	/// The file name is the MD5 of the ID constant under the documents path, so every run reads and
	/// writes the same file.
	/// </summary>
	private static readonly string FRIEND_SET_PATH = string.Concat(PathManager.GetDocumentsPath(), "/", ExtensionMethod.MD5(FRIEND_SET_ID));

	private bool isLoaded = false;

	private static FriendCacheManager	_instance;
	
	private Dictionary<string, FriendInfo> _friendInfoSet = new Dictionary<string, FriendInfo> ();

	public static FriendCacheManager it
	{
		get{
			if (_instance == null)
				_instance = SYTARACommon.CreateSingleton<FriendCacheManager> ("(Singleton)FriendCacheManager");
			return _instance;
		}	
	}

	private bool _dirtyFriendSet = false;

	private FileMap _fileMap = new FileMap();
	private FileMap _cachedFriendSet = new FileMap();

	private void OnApplicationQuit()
	{
		CacheFriendSet ();
	}
	public void SetDirtyFriendSet(bool bDirdy)
	{
		_dirtyFriendSet = bDirdy;
	}

	public void CacheFriendSet()
	{
		// A clean set is not written, so the file is rewritten only when the model has changed
		// since the last load or save.
		if (!_dirtyFriendSet)
			return;

		// The layout {"data":{"line_friend_set":{...}}} lets the loader feed the decrypted text
		// straight into ParseServerResponse as a LINEFRIEND_LIST_UPDATE response.
		var outJson = new JSONClass ();

		var data = new JSONClass ();
		outJson.Add ("data", data);

		var jsonLineFriendSet = new JSONClass ();

		data.Add ("line_friend_set", jsonLineFriendSet);
		
		foreach (var obj in ServerModel.Instance.line_friend_set.Keys) 
		{
			jsonLineFriendSet.Add (obj, ServerModel.Instance.line_friend_set [obj].EncodeToJsonClass ());

			if(ServerModel.Instance.line_friend_set[obj].user_data != null)
			{
				jsonLineFriendSet[obj].Add ("user_data", ServerModel.Instance.line_friend_set[obj].user_data.EncodeToJsonClass ());
			}
		}

		// Without a provider key nothing is written, because the loader could not tie the file to
		// a user; the dirty flag stays set, so a later call can still save.
		if(Sns.Instance.userInfo != null && !Sns.Instance.userInfo.providerKey.IsNullOrEmpty())
		{
			_cachedFriendSet.SetString ("platform_id", Sns.Instance.userInfo.providerKey);
			_cachedFriendSet.SetString (FRIEND_SET_ID, AES.Encrypt (outJson.ToString ()));
			
			_cachedFriendSet.WriteToFile (FRIEND_SET_PATH, FRIEND_SET_SECRET);
		}
	}

	public bool LoadFriendSetFromFile()
	{
		if (_cachedFriendSet.ReadFromFile (FRIEND_SET_PATH, FRIEND_SET_SECRET))
		{
			SYTARADebug.Log("[FRIEND CACHE] Cashe File Exists.");
			
			// check platform_id.

			var platform_id = _cachedFriendSet.GetString ("platform_id");
			
			// A file written for another account is rejected and the in-memory map is cleared; a
			// file with no id is rejected but the map is left as it was read.
			if(platform_id.IsNullOrEmpty() || !platform_id.Equals(Sns.Instance.userInfo.providerKey))
			{
				if(!platform_id.IsNullOrEmpty())
					_cachedFriendSet.Clear();

				return false;
			}

			string str = null;
			try
			{
				// Decryption failures are logged locally and to the remote log service, and the
				// load reports false without touching the model.
				str = AES.Decrypt (_cachedFriendSet.GetString (FRIEND_SET_ID));
			}
			catch(Exception ex)
			{
				SYTARADebug.LogError (string.Format ("Could not load friend_set from file: {0}", ex.Message));
				LineSDK.TridentSDKManager.Instance.SendNeloLog(Trident.NeloServiceLogType.NeloServiceLogError,
					ENelo.ENeloPlace.FRIEND.ToString(),
					ex.Message,
					ENelo.ENeloErrorMessage.FAIL_LOAD_FRIEND_SET_FROM_FILE.ToString(),
					"FriendCacheManager_LoadFriendSetFromFile");
				return false;
			}

			if (str != null)
				ServerModel.Instance.ParseServerResponse
				(EServerMethod.LINEFRIEND_LIST_UPDATE, str);

			// The model now mirrors the file, so quitting right after a load does not rewrite it.
			_dirtyFriendSet = false;
			
			return true;
		}
		else
			return false;
	}

	public void Reset()
	{
		_cachedFriendSet.Clear ();
	}
}
