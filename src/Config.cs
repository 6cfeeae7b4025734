/*
 * Loads one settings asset from Resources on first access and exposes its serialized deploy,
 * client, server and promotion values through static read-only properties. The frame-rate settings
 * live in PlayerPrefs instead of the asset. Server method settings are looked up by enum index
 * through the instance indexer.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Config : ScriptableObject
{
    private const string configAssetName = "Config/Config";
    /// <summary>
    /// Cached asset, filled by Instance on first read and reused by every static property after
    /// that.
    /// </summary>
    private static Config instance;



	[System.Serializable]
	public class ServerMethodSetting
	{
		[SerializeField]
		public EServerMethod method;
		
		[SerializeField]
		public string url;
		
		[SerializeField]
		public int version;
	}
	
	[SerializeField]
	private DEPLOY deploy;
	
	[SerializeField]
	private string client_id;
	
	[SerializeField]
	private string client_secret_key;
	
	[SerializeField]
	private string server_url;

	[SerializeField]
	private string xpromotion_url;
	
	[SerializeField]
	private string xpromotion_app_id;

	[SerializeField]
	private string url_postfix;
	
	/// <summary>
	/// The indexer reads this array at the position equal to the EServerMethod value, so entry
	/// order must follow that enum's numeric values.
	/// </summary>
	[SerializeField]
	public ServerMethodSetting[] server_methods;
	
	[SerializeField]
	public string white_list;

	[SerializeField]
	public string connection_check_url;
	
	[SerializeField]
	public string clientVersion;
	
	[SerializeField]
	public int marketVersion;

	[SerializeField]
	private string tapJoy_ios;

	[SerializeField]
	private string tapJoy_android;

	[SerializeField]
	private string gcm_sender_id;

    // 푸쉬 메시지 등록시 사용
    public static string GCM_SENDER_ID
    {
        get { return Instance.gcm_sender_id; }
    }
    
	public static string TAP_JOY_KEY
	{
		get { return Instance.tapJoy_android; }
	}
	
	public static string CLIENT_VERSION
	{
		get { return Instance.clientVersion;}
	}
	
	public static int MARKET_VERSION
	{
		get { return Instance.marketVersion; }
	}
	
	/// <summary>
	/// Compares major, then minor, then patch, returning -1 when clientVersion is older than
	/// targetVersion, 1 when it is newer and 0 when they are equal. A null target gives 1. Both
	/// strings need at least three dot-separated parts, or the index access throws. For example,
	/// client 1.2.10 against 1.2.9 ties on 1 and on 2, then 10 &gt; 9 gives 1.
	/// </summary>
	public static int CompareVersion(string targetVersion)
	{
		if(targetVersion == null)
		{
			return 1;
		}
		string[] x = Config.Instance.clientVersion.Split('.');
		float X = x[0].FloatValue();
		float Y = x[1].FloatValue();
		float Z = x[2].FloatValue();
		
		string[] y = targetVersion.Split('.');
		float a = y[0].FloatValue();
		float b = y[1].FloatValue();
		float c = y[2].FloatValue();
		
		if(X < a)
		{
			return -1;
		}
		else if(X > a)
		{
			return 1;
		}
		else
		{
			if(Y < b)
			{
				return -1;
			}
			else if(Y > b)
			{
				return 1;
			}
			else
			{
				if(Z < c)
				{
					return -1;
				}
				else if(Z > c)
				{
					return 1;
				}
				else
				{
					return 0;
				}
			}
		}
	}

	public static DEPLOY Deploy
	{
		get
		{
			return Instance.deploy;
		}
	}
	
	/// <summary>
	/// Kept in PlayerPrefs rather than the asset, as is WORLDMAP_FPS, so the value persists per
	/// device and reads 60 until it is first set.
	/// </summary>
	public static int INGAME_FPS
	{
		get
		{
			return PlayerPrefs.GetInt("INGAME_FPS", 60);
		}
		set
		{
			PlayerPrefs.SetInt("INGAME_FPS", value);
		}
	}
	
	public static int WORLDMAP_FPS
	{
		get
		{
			return PlayerPrefs.GetInt("WORLDMAP_FPS", 60);
		}
		set
		{
			PlayerPrefs.SetInt("WORLDMAP_FPS", value);
		}
	}

	public static string XPROMOTION_APP_ID
	{
		get { return Instance.xpromotion_app_id; }
	}

	public static string XPROMOTION_URL
	{
		get { return Instance.xpromotion_url; }
	}
	
	public static string CLIENT_ID
	{
		get { return Instance.client_id; }
	}
	
	public static string CLIENT_SECRET_KEY
	{
		get { return Instance.client_secret_key; }
	}
	
	public static string SERVER_URL
	{
		get { return Instance.server_url; }
	}
	
	public static string URL_POSTFIX
	{
		get { return Instance.url_postfix; }
	}
	
	/// <summary>
	/// Indexes server_methods by the enum's integer value, so a value past the array length throws.
	/// </summary>
	public ServerMethodSetting this[EServerMethod key]
	{
		get { return server_methods[(int)key]; }
	}

    /// <summary>
    /// Loads the asset on first use. If the asset is absent, an empty instance is created, so
    /// strings read null and numbers read 0 instead of failing.
    /// </summary>
    public static Config Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load(configAssetName) as Config;
                if (instance == null)
                {
                    instance = ScriptableObject.CreateInstance<Config>();
                }
            }
            return instance;
        }
    }

    public enum DEPLOY
    {
        DEV = 0,
        STAGE = 1,
        SERVICE = 2
    }

    public static void Save(Config _config)
    {
    }
}
