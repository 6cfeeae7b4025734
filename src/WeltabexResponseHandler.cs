/*
 * Receives JSON strings from the native side through the static __OnCompleted and __OnError entry
 * points, reads their action field and routes each result to a matching delegate field. Every
 * delegate is one-shot: it is cleared right after it is invoked, so callers must set it again
 * before each request. The entry points go through _instance directly, so Instance must be read at
 * least once before any native reply arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class WeltabexResponseHandler : MonoBehaviour
{
	public delegate void CompleteDelegate(string inStatus, JSONNode inResult);
	public delegate void ErrorDelegate(string inStatus, string inMessage);

	private static WeltabexResponseHandler _instance;
	
	public static WeltabexResponseHandler Instance
	{
		get
		{
			if(_instance == null)
			{
				// An existing handler in the scene is reused, so this getter creates a new object
				// only when none is found.
				_instance = FindObjectOfType(typeof(WeltabexResponseHandler)) as WeltabexResponseHandler;
				if(!_instance)
				{
					GameObject obj = new GameObject();
					obj.name = "WeltabexResponseHandler";
					_instance = obj.AddComponent(typeof(WeltabexResponseHandler)) as WeltabexResponseHandler;
					// Keeps the created handler across scene loads.
					DontDestroyOnLoad(_instance);
				}
			}

			return _instance;
		}  
	}

	public CompleteDelegate initComplete;
	public CompleteDelegate alertComplete;
	public CompleteDelegate registerComplete;
	public CompleteDelegate pushGetIdComplete;
	public ErrorDelegate pushGetIdFailed;
	public CompleteDelegate getLaunchUrl;

	public static void __OnCompleted(string result) { _instance.OnWeltabexResponseComplete(result); }

	public static void __OnError(string error) { _instance.OnWeltabexResponseError(error); }

	public void OnWeltabexResponseComplete(string inRAW)
	{
		JSONNode raw = JSON.Parse(inRAW);
		string action = raw[SytaraNativeStringKeys.Params.action];
		JSONNode result = raw.ContainsKey(SytaraNativeStringKeys.Params.result)
			? raw[SytaraNativeStringKeys.Params.result] : null;
		// Status stays null when the reply has no result key.
		string status = ((object)result != null) ? result["status"].Value : null;

		if(string.Equals(action, SytaraNativeAction.INITIALIZE.ToString()))
		{
			if(initComplete != null) initComplete(status, result);
			initComplete = null;
		}
		else if(string.Equals(action, SytaraNativeAction.SHOW_ALERT.ToString()))
		{
			if(alertComplete != null) alertComplete(status, result);
			alertComplete = null;
		}
		else if(string.Equals(action, SytaraNativeAction.GET_PUSH_ID.ToString()))
		{
			if(pushGetIdComplete != null) pushGetIdComplete(status, result);
			pushGetIdComplete = null;
		}
		else if(string.Equals(action, SytaraNativeAction.GET_LAUNCH_URL.ToString()))
		{
			if(getLaunchUrl != null) getLaunchUrl(status, result);
			getLaunchUrl = null;
		}
	}

	public void OnWeltabexResponseError(string error)
	{
		JSONNode raw = JSON.Parse(error);
		string action = raw[SytaraNativeStringKeys.Params.action].Value;
		string status = null;
		string message = null;
		JSONNode err = raw[SytaraNativeStringKeys.Params.error];
		// When the error key is absent, status and message stay null.
		if ((object)err != null)
		{
			status = err["status"].Value;
			message = err["msg"].Value;
		}

		// SHOW_ALERT errors invoke no delegate.
		if(string.Equals(action, SytaraNativeAction.SHOW_ALERT.ToString()))
		{
		}
		else if(string.Equals(action, SytaraNativeAction.GET_PUSH_ID.ToString()))
		{
			// The failure delegate receives the whole raw error JSON rather than the extracted
			// message.
			if(pushGetIdFailed != null) pushGetIdFailed(status, error);
			pushGetIdFailed = null;
		}

		Debug.Log(message);
	}
}
