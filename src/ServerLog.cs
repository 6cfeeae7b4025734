/*
 * Keeps a per-user queue of JSON log entries and stores it as one JSON array in the documents
 * folder, under a hashed file name. Init loads the queue from disk on first use, and SendLog
 * appends an entry and rewrites the whole file. GetMsg turns an entry into a lowercase path built
 * from its LOGTYPE and fields. OnServerCallback removes the entries that were counted as sent and
 * saves the queue again.
 */
using UnityEngine;
using SimpleJSON;
using System.Collections.Generic;

public class ServerLog : SYTARABehaviour
{

    public const string PRV_PLAYED_LOG = "PRV_PLAYED_LOG";
    public const string SERVER_LOG = "SERVER_LOG";

    /// <summary>
    /// Null until Init runs; after that it holds whatever LoadFromLocal returned, which may be an
    /// empty list.
    /// </summary>
    static List<JSONClass> _list;

    /// <summary>
    /// Counts the entries at the head of _list that are treated as sent; OnServerCallback removes
    /// that many on success and resets the count to zero either way.
    /// </summary>
    static int _sendCtn;

    public static void Init()
    {

        if (_list == null)
        {
            _list = LoadFromLocal();
        }
    }

    static string KeyGenerate(string dataKey)
    {
        // Joining the data key with the user id before MD5 gives each user a separate file, for
        // example "LOG_SERVER_LOG42" for user 42.
        return ("LOG_" + dataKey + GameUserData.it.userID).MD5();
    }

    public static void SendLog(JSONClass logData)
    {
        Init();
        _list.Add(logData);
        SaveToLocal();
    }

    public static void SaveToLocal()
    {

        Init();

        // Without a user id the file name cannot be built, so entries stay only in memory.
        if (GameUserData.it == null || GameUserData.it.userID == 0)
            return;

        JSONArray array = new JSONArray();
        for (int i = 0; i < _list.Count; i++)
        {
            JSONClass data = _list[i];
            array.Add(data);
        }
        
        array.SaveToFile(
            "{0}/{1}".With(
                PathManager.GetDocumentsPath(),
                KeyGenerate(SERVER_LOG)
                )
            );

    }

    public static List<JSONClass> LoadFromLocal()
    {

        List<JSONClass> result = new List<JSONClass>();

        if (GameUserData.it == null || GameUserData.it.userID == 0)
            return result;

        string file_path =
            "{0}/{1}".With(PathManager.GetDocumentsPath(), KeyGenerate(SERVER_LOG));

        if (!FileManager.FileExists(file_path))
        {
            return result;
        }

        // The cast gives null when the file's root is not an array, so that case returns an empty
        // list.
        JSONArray array = JSONNode.LoadFromFile(file_path) as JSONArray;

        if (array == null)
        {
            return result;
        }

        for (int i = 0; i < array.Count; i++)
        {
            result.Add(array[i].AsObject);
        }

        return result;

    }


    public static void SendToServer()
    {

        if (ServerModel.Instance.line_user_info.id.IsNullOrEmpty())
        {
            return;
        }
    }

    static string GetMsg(JSONClass jc)
    {

        if (!jc.ContainsKey("LOGTYPE"))
            return string.Empty;

        string RESULT = string.Empty;
        string STATE = string.Empty;

        switch ((string)jc["LOGTYPE"])
        {
           
            case "FACEBOOK_LOGIN":
                if (jc.ContainsKey("L_STATE"))
                    STATE = (string)jc["L_STATE"];

                return "snslogin/facebook/{0}".With(STATE).ToLower();
            case "FACEBOOK_REQUEST":
                if (jc.ContainsKey("L_STATE"))
                    STATE = (string)jc["L_STATE"];

                return "sns/facebook/{0}".With(STATE).ToLower();
            case "AD":
                string type = string.Empty;
                if (jc.ContainsKey("L_TYPE"))
                    type = (string)jc["L_TYPE"];
                if (jc.ContainsKey("L_STATE"))
                    STATE = (string)jc["L_STATE"];


                return "ad/{0}/{1}".With(type, STATE).ToLower();
            case "PLAYEND":
                // clear fail quit
                string STAGE_NO = string.Empty;
                if (jc.ContainsKey("L_RESULT"))
                {
                    RESULT = jc["L_RESULT"].ToString().ToLower();
                    // A string node's ToString keeps its surrounding quotes, so the first and last
                    // characters are cut: "\"clear\"" becomes "clear", giving "stage/clear/12".
                    RESULT = RESULT.Substring(1, RESULT.Length - 2);
                }
                if (jc.ContainsKey("L_STAGE"))
                    STAGE_NO = (string)jc["L_STAGE"];
                return "stage/{0}/{1}".With(RESULT, STAGE_NO).ToLower();
        }
        // Log types with no case here use the LOGTYPE value itself as the path.
        return (string)jc["LOGTYPE"];
    }

    static void OnServerCallback(bool isSuccess)
    {

        if (isSuccess)
        {
            _list.RemoveRange(0, _sendCtn);
        }

        _sendCtn = 0;

        SaveToLocal();
    }
}
