/*
 * Downloads asset bundles through Unity's versioned cache and passes each loaded bundle to the
 * caller's callback, recording it in a static map keyed by URL and version. Get makes a helper
 * GameObject to run the coroutine, and callers poll the static Progress, IsDone and IsError
 * fields. A failed download sets IsError and raises RetryCount, which brings up a blocking popup
 * on the fourth failure and an exit popup on the seventh; nothing in this class resets the count.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class AssetBundleLoader : MonoBehaviour
{
	public delegate void ReturnMethod (AssetBundle assetBundle);
	#region" public variables "
	public static string AssetKey { get { return "ASSET_AOS"; } }
	public static string FontKey { get { return "FONT_IOS"; } }
	public static float Progress { get; private set; }
	public static bool IsDone { get; private set; }
	public static bool IsError { get; private set; }
	private static int RetryCount { get; set; }
	#endregion

	private const string URL_LOCAL_PREFIX = "file://";
	/// <summary>
	/// Seconds of stalled progress allowed, not total download time.
	/// </summary>
	private const int TIME_OUT = 5; // seconds
	private const int RETRY_COUNT_CLEAN_CACHE = 3;
	private const int RETRY_COUNT_QUIT_GAME = 6;

	private string url;
	private bool waiting;
	private ReturnMethod m_ReturnMethod;

	private static Dictionary<string, AssetBundleRef> dictAssetBundleRefs = new Dictionary<string, AssetBundleRef> ();
	private static AssetBundleLoader _instance;

	public static void GetAsset (string url, int version, ReturnMethod returnMethod, bool isRetry = false)
	{
		Get (url, version, returnMethod, isRetry, AssetBundleType.ASSET);
	}

	public static void GetFontAsset (string url, int version, ReturnMethod returnMethod, bool isRetry = false)
	{
		Get (url, version, returnMethod, isRetry, AssetBundleType.FONT);
	}

	private static void Get (string url, int version, ReturnMethod returnMethod, bool isRetry , AssetBundleType type)
	{
		Progress = 0f;
		IsDone = false;
		IsError = false;

		// After the object is destroyed on success, Unity's null check is true, so the next call
		// builds a new one.
		if (_instance == null) {
			_instance = new GameObject("AssetBundleLoader").AddComponent<AssetBundleLoader>();
		}
		_instance.url = url;
		// One instance serves every request, so a second Get before the first completes replaces
		// the callback both downloads report to.
		_instance.m_ReturnMethod = returnMethod;
		_instance.StartCoroutine (_instance.DownLoadAsset (_instance.url, version, type));
	}

	/// <summary>
	/// Determines if asset is cached.
	/// </summary>
	/// <returns><c>true</c> if the specified version of the url is cached; otherwise, <c>false</c>.</returns>
	/// <param name="url">URL.</param>
	/// <param name="version">Version.</param>
	public static bool IsVersionCached(string url, int version)
	{
		// MarkAsUsed refreshes the entry's last-use time in Unity's cache.
		bool result = Caching.IsVersionCached(url, version);

		if (result)
			Caching.MarkAsUsed(url, version);
		return result;
	}

	/// <summary>
	/// Cleans the cache.
	/// </summary>
	/// <returns><c>true</c>, if cache was cleaned, <c>false</c> otherwise.</returns>
	public static bool CleanCache()
	{
		foreach (string key in dictAssetBundleRefs.Keys) {
			AssetBundleRef abRef = dictAssetBundleRefs[key];
			if(abRef == null) { continue; }
			// Unload(true) also destroys objects already loaded from each bundle.
			abRef.assetBundle.Unload(true);
			abRef.assetBundle = null;
		}
		dictAssetBundleRefs.Clear ();
		return Caching.CleanCache ();
	}

	private IEnumerator DownLoadAsset(string url, int version, AssetBundleType type)
	{
		AldeLia.SYTARADebug.Log("DownLoadAsset");
		// E.g. URL X and version 3 give the key X/version/3.
		string key = url + "/version/" + version.ToString ();
		if (dictAssetBundleRefs.ContainsKey (key)) {
			
			// An already loaded key ends here without calling the return method.
			Destroy(_instance.gameObject);
			Progress = 1f;
			IsDone = true;
			yield break;
		}

		WWW www = WWW.LoadFromCacheOrDownload(url, version);
		float time = 0;
		float prvP = 0;
		while(!www.isDone)
		{			
			if(time > TIME_OUT)
			{
				break;
			}
			// The timer runs only while progress is stuck below 1 and restarts on any change; e.g.
			// progress stuck at 0.4 for over 5 s of frames breaks the loop and fails the check
			// below.
			if(www.progress == prvP)
			{
				if(www.progress < 1f)
				{
					time += Time.deltaTime;
				}
			}
			else
			{
				prvP = www.progress;
				time = 0;
			}
			yield return null;
			Progress = prvP;
		}
			
		// A timeout fails here even with no error string, since time is then above TIME_OUT.
		if(time < TIME_OUT && www.isDone && string.IsNullOrEmpty(www.error))
		{
			AssetBundle bundle = www.assetBundle;

			m_ReturnMethod.Invoke (bundle);


			AssetBundleRef abRef = new AssetBundleRef(url, version);
			abRef.assetBundle = bundle;
			dictAssetBundleRefs.Add(key, abRef);
			
			Destroy(_instance.gameObject);
			Progress = 1f;
			IsDone = true;
		}
		else
		{
			AldeLia.SYTARADebug.LogError(www.error);
			LineSDK.TridentSDKManager.Instance.SendNeloLog(Trident.NeloServiceLogType.NeloServiceLogError,ENelo.ENeloPlace.ASSET_BUNDLE.ToString(),www.error,ENelo.ENeloErrorMessage.FAIL_LOAD_ASSET_BUNDLE.ToString(),"AssetBundleLoader_DownLoadAsset");
			if(RetryCount == RETRY_COUNT_QUIT_GAME)
			{
				ShowExitPopup ();
			}
			else
			{
				if(RetryCount == RETRY_COUNT_CLEAN_CACHE)
				{
					// The coroutine waits until the ShowErrorPopup callback clears waiting on the
					// shared instance.
					waiting = true;
					ShowErrorPopup();
					while (waiting) 
					{
						yield return new WaitForEndOfFrame();
					}
				}

				// On failure the helper object is kept, so the next Get reuses it.
				yield return new WaitForSeconds (1);
				CleanCache ();
				RetryCount++;
				IsError = true;
			}
		}
	}

	/// <summary>
	/// Unload the specified url and version.
	/// </summary>
	/// <param name="url">URL.</param>
	/// <param name="version">Version.</param>
	public void Unload(string url, int version)
	{
		string key = url + "/version/" + version.ToString ();
		AssetBundleRef abRef;
		if(dictAssetBundleRefs.TryGetValue(key, out abRef))
		{
			abRef.assetBundle.Unload(true);
			abRef.assetBundle = null;
			dictAssetBundleRefs.Remove(key);
		}
	}

	/// <summary>
	/// 다운로드 실패시 뜨는 팝업창
	/// </summary>
	public static void ShowExitPopup()
	{
		PopupManager _manager = PopupManager.it;
		string _message = AppExtensionMethod.Locale (ELocale.ERR_DOWNLOAD_FAILED.ToString ());
		// The callback is created once and reused for every later exit popup.
		if (Quit == null) {
			Quit = (BasePopup.Callback)delegate {
				CleanCache ();

				AppManager.Quit ();
			};
		}
		_manager.Alert (_message, Quit, PopupType.SystemPopup);
	}

	/// <summary>
	/// 캐시 삭제 팝업 뜨기전에 뜨는 팝업
	/// 에셋 정보 받아오기를 다시 시도하다가 아이템 팝업이 뜸
	/// </summary>
	public static void ShowErrorPopup()
	{
		PopupManager _manager = PopupManager.it;
		string _message = AppExtensionMethod.Locale (ELocale.ERR_DOWNLOAD_ASSET.ToString ());
		if (Alert == null) {
			Alert = (BasePopup.Callback)delegate {
				CleanCache ();
				_instance.waiting = false;
			};
		}
		_manager.Alert (_message, Alert, PopupType.SystemPopup);
	}

	private static BasePopup.Callback Quit;
	private static BasePopup.Callback Alert;

	private class AssetBundleRef
	{
		public AssetBundle assetBundle;
		public int version;
		public string url;
		public AssetBundleRef(string url, int version)
		{
			this.url = url;
			this.version = version;
		}
	}
}
