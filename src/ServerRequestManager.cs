using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using UnityEngine;
using SimpleJSON;
using AldeLia;
using ServerData;

/// <summary>
/// Builds one request from the parameters added since the last ClearParam and posts it to
/// Config.SERVER_URL as {"args":{description:value,...},"api":description}. The reply text is
/// handed to ServerModel, and the callback reports true only when the reply carries no error.
/// </summary>
public class ServerRequestManager : SYTARABehaviour
{
	/// <summary>
	/// Text the server puts in error.msg when the login token is no longer accepted.
	/// </summary>
	public const string AUTH_401_5000 = "AUTH_401_5000";

	public delegate void Callback(bool isSuccess);

	private static ServerRequestManager _instance;
	public static ServerRequestManager Instance {get{
			if (_instance == null) {
				_instance = SYTARACommon.CreateSingleton<ServerRequestManager>("(Singleton)ServerRequestManager");
			}
			return _instance;
		}}

	private Dictionary<EServerRequestParameter, object> _params = new Dictionary<EServerRequestParameter, object>();

	public void ClearParam()
	{
		_params.Clear();
	}

	public void AddParam(EServerRequestParameter key, object value)
	{
		_params[key] = value;
	}

	/// <summary>
	/// The Batch always gets its own copy of the parameters, so it stays valid after the next
	/// ClearParam. With isBatch nothing is sent; the caller puts the Batch into a lineBatch.
	/// </summary>
	public Batch RequestAPI(Callback callback, EServerMethod method, bool isBatch = false)
	{
		Batch batch = new Batch(GetDescription(method), new Dictionary<EServerRequestParameter, object>(_params));

		if (!isBatch)
		{
			JSONClass args = new JSONClass();
			foreach (EServerRequestParameter e in _params.Keys)
			{
				// Null values are left out, as Batch does.
				if (_params[e] != null)
					args.Add(GetDescription(e), _params[e].ToString());
			}

			JSONClass body = new JSONClass();
			body.Add("args", args);
			body.Add("api", batch.api);

			StartCoroutine(Co_Request(callback, method, body.ToString()));
		}

		return batch;
	}

	private IEnumerator Co_Request(Callback callback, EServerMethod method, string body)
	{
		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers.Add("Content-Type", "application/json");

		WWW www = new WWW(Config.SERVER_URL, Encoding.UTF8.GetBytes(body), headers);
		yield return www;

		bool isSuccess = false;
		if (www.error == null)
		{
			isSuccess = ServerModel.Instance.ParseServerResponse(method, www.text) && ServerModel.Instance.error == null;
			ServerModel.Instance.PostParseServerResponse();
		}
		else
		{
			SYTARADebug.LogError(string.Format("[Server] {0} failed : {1}", method, www.error));
			ServerModel.Instance.latestErrorCode = -1;
			ServerModel.Instance.latestErrorMessage = www.error;
		}

		if (callback != null)
		{
			callback(isSuccess);
		}
	}

	private static string GetDescription(Enum value)
	{
		DescriptionAttribute[] attributes = (DescriptionAttribute[])value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
		return attributes.Length > 0 ? attributes[0].Description : value.ToString();
	}
}
