/*
 * Holds plain SNS user and friend records, an optional test profile asset and a local loader for
 * server statics. SnsFriend and SnsUser pass every assigned nickname through RemoveEmoji. TestUser
 * loads a ScriptableObject from Resources on first access and caches it. When that profile is
 * enabled, TestUser turns its fields into JSON made of an "action" name and a "result" object.
 * Statics is a lazily created singleton that prefers a saved file in the documents folder, falls
 * back to a bundled text asset, and hands the result to Parse.
 */
using SimpleJSON;
using UnityEngine;

#region SNS

public class SnsFriend
{
    private string _nickname;
    public string providerId;
    public string providerKey;

    public string nickname
    {
        get { return _nickname; }
        // The getter returns the filtered text, so a read may differ from what was assigned.
        set { _nickname = value.RemoveEmoji(); }
    }

    /// <summary>
    /// Accepts ASCII (0–127) and three Unicode blocks: Hangul Jamo (U+1100–U+11FF), Hangul
    /// Compatibility Jamo (U+3130–U+318F) and Hangul Syllables (U+AC00–U+D7AF). For example, 0xAC00
    /// passes and 0x4E00 does not.
    /// </summary>
    static bool isValidateCharacter(int charNum)
    {
        if ((charNum >= 0) && (charNum <= 127))
        {
            return true;
        }

        if ((charNum >= 0x1100) && (charNum <= 0x11ff))
        {
            return true;
        }

        if ((charNum >= 0x3130) && (charNum <= 0x318f))
        {
            return true;
        }

        if ((charNum >= 0xac00) && (charNum <= 0xd7af))
        {
            return true;
        }

        return false;
    }


    public string userid { get; set; }
    public string profileImageUrl { get; set; }
    public bool messageBlocked { get; set; }
    public bool supportedDevice { get; set; }
}

public class SnsUser
{
    public string userId;
    private string _nickname;
    public string profileImageUrl;
    public string hashedTalkUserId;

    public string nickName
    {
        get { return _nickname; }
        set { _nickname = value.RemoveEmoji(); }
    }
    public string countryIso;
    public bool messageBlocked;
    public bool verified;
    public string providerKey;

    /// <summary>
    /// Uses the same ranges as SnsFriend.isValidateCharacter; the two copies must change together
    /// to stay consistent.
    /// </summary>
    static bool isValidateCharacter(int charNum)
    {
        if ((charNum >= 0) && (charNum <= 127))
        {
            return true;
        }

        if ((charNum >= 0x1100) && (charNum <= 0x11ff))
        {
            return true;
        }

        if ((charNum >= 0x3130) && (charNum <= 0x318f))
        {
            return true;
        }

        if ((charNum >= 0xac00) && (charNum <= 0xd7af))
        {
            return true;
        }

        return false;
    }
}

#endregion

#region TEST_DATA

[System.Serializable]
public class TestUser : ScriptableObject
{
    /// <summary>
    /// Resources path, without extension, of the optional test profile asset.
    /// </summary>
    private const string configAssetName = "TestData/TestUser";

    /// <summary>
    /// When false, GetLocalUser and GetFriendsList return null even though the asset loaded.
    /// </summary>
    [SerializeField] public bool enabled;
    [SerializeField] public Sns.Platform platform;

    [SerializeField] public string nickname;
    [SerializeField] public string country_iso;
    [SerializeField] public string profile_image_url;
    [SerializeField] public bool message_blocked;
    [SerializeField] public string user_id;
    [SerializeField] public string device_id;
    [SerializeField] public string token;
    [SerializeField] public string providerKey;
    [SerializeField] public FreindsInfo[] app_friends_info;
    [SerializeField] public FreindsInfo[] friends_info;

    private static TestUser instance;

    public static TestUser Instance
    {
        get
        {
            // When no asset loads, a blank instance is cached and this first call returns null.
            // Later calls return that blank instance, whose enabled is false, so the JSON builders
            // still return null.
            if (instance == null)
            {
                instance = Resources.Load(configAssetName) as TestUser;
                if (instance == null)
                {
                    instance = CreateInstance<TestUser>();
                    return null; // 테스트 데이터 없음
                }
            }

            return instance;
        }
    }

    public static void Save()
    {
    }

    public static JSONClass GetLocalUser()
    {
        // Returns null when no profile exists or it is disabled. Past this check the instance
        // field is set, and it is read directly below.
        if (Instance == null || !Instance.enabled)
            return null;

        JSONClass rootJson = new JSONClass();
        JSONData action = new JSONData("LocalUser");
        rootJson.Add("action", action);

        JSONClass result = new JSONClass();
        rootJson.Add("result", result);

        result.Add("nickname", new JSONData(instance.nickname));
        // bool.ToString gives capitalised "True" or "False", while verified is written as
        // lower-case "true".
        result.Add("message_blocked", new JSONData(instance.message_blocked.ToString()));
        result.Add("country_iso", new JSONData(instance.country_iso));
        result.Add("user_id", new JSONData(instance.user_id));
        result.Add("device_id", new JSONData(instance.device_id));
        result.Add("profile_image_url", new JSONData(instance.profile_image_url));
        // For test data the hashed id is always empty and status is always "0".
        result.Add("hashed_talk_user_id", new JSONData(string.Empty));
        result.Add("status", new JSONData("0"));
        result.Add("verified", new JSONData("true"));

        return rootJson;
    }

    public static JSONClass GetFriendsList()
    {
        if (Instance == null || !Instance.enabled)
            return null;

        JSONClass rootJson = new JSONClass();
        JSONData action = new JSONData("Friends");
        rootJson.Add("action", action);

        JSONClass result = new JSONClass();
        rootJson.Add("result", result);

        // friends_count is the sum of both arrays; for example, 2 app friends and 3 others give
        // "5". Both arrays are read without null checks, so both must be assigned.
        result.Add("friends_count", new JSONData((Instance.app_friends_info.Length + Instance.friends_info.Length).ToString()));
        result.Add("status", new JSONData("0"));

        JSONArray friendsInfos = new JSONArray();
        result.Add("friends_info", friendsInfos);

        // friends_info entries are written first, each with supported_device fixed to "true".
        for (int i = 0; i < Instance.friends_info.Length; i++)
        {
            JSONClass freindInfo = new JSONClass();

            freindInfo.Add("user_id", new JSONData(Instance.friends_info[i].user_id));
            freindInfo.Add("nickname", new JSONData(Instance.friends_info[i].nickname));
            freindInfo.Add("message_blocked", new JSONData(Instance.friends_info[i].message_blocked.ToString()));
            freindInfo.Add("profile_image_url", new JSONData(Instance.friends_info[i].profile_image_url));
            freindInfo.Add("supported_device", new JSONData("true"));
            freindInfo.Add("hashed_talk_user_id", new JSONData(string.Empty));

            friendsInfos.Add(freindInfo);
        }

        // Reassigning the variable leaves the first array in place under friends_info and starts a
        // separate one for app_friends_info.
        friendsInfos = new JSONArray();
        result.Add("app_friends_info", friendsInfos);
        
        for (int i = 0; i < Instance.app_friends_info.Length; i++)
        {
            JSONClass freindInfo = new JSONClass();

            freindInfo.Add("user_id", new JSONData(Instance.app_friends_info[i].user_id));
            freindInfo.Add("nickname", new JSONData(Instance.app_friends_info[i].nickname));
            freindInfo.Add("message_blocked", new JSONData(Instance.app_friends_info[i].message_blocked.ToString()));
            freindInfo.Add("profile_image_url", new JSONData(Instance.app_friends_info[i].profile_image_url));
            freindInfo.Add("supported_device", new JSONData("true"));
            freindInfo.Add("hashed_talk_user_id", new JSONData(string.Empty));

            friendsInfos.Add(freindInfo);
        }
        
        return rootJson;

    }

    /// <summary>
    /// One serialized friend entry. GetFriendsList does not write provider_key.
    /// </summary>
    [System.Serializable]
    public class FreindsInfo
    {
        [SerializeField] public string user_id;

        [SerializeField] public string profile_image_url;
        [SerializeField] public string nickname;
        [SerializeField] public bool message_blocked;
        [SerializeField] public string provider_key;
    }
}

#endregion

#region SERVER_VARIABLE

public class Statics : SYTARAServerStatic
{
    private static Statics _instance;

    /// <summary>
    /// The instance is created on first access and reused after that.
    /// </summary>
    public static Statics Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Statics();
            }

            return _instance;
        }
    }

    public void LoadLocalStatics()
    {
        // Parse receives null when neither source yields a JSON object.
        JSONClass j = LoadFromLocal();

        Parse(j, false);
    }

    private JSONClass LoadFromLocal()
    {
        // The saved file is named by the MD5() form of "Statics" and takes priority over the
        // bundled asset.
        string path = string.Format("{0}/{1}", PathManager.GetDocumentsPath(), "Statics".MD5());

        if (FileExists(path))
        {
            // as JSONClass turns a root that is not an object into null.
            return JSONNode.LoadFromFile(path) as JSONClass;
        }

        // Falls back to the asset at Resources path Statics/Statics and returns null when it is
        // missing.
        TextAsset t = Resources.Load<TextAsset>(string.Format("{0}/{1}", "Statics", "Statics"));
        if (t == null) return null;

        return JSONNode.Parse(t.text) as JSONClass;
    }

    private static bool FileExists(string path)
    {
        return System.IO.File.Exists(path);
    }
}

#endregion
