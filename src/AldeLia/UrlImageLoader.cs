using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using AldeLia.SYTARA_UrlImageLoader;

namespace AldeLia {

	/// <summary>
	/// Loads image URLs with WWW into textures, keeps each file under the cache path Init gives
	/// (named by the MD5 of its url) until it expires, and shares one texture per url among its
	/// users until all of them return it to the pool.
	/// </summary>
	public class UrlImageLoader : MonoBehaviour
	{
		private static UrlImageLoader _instance;

		private string _cachePath = string.Empty;
		private double _expireTime;

		private Dictionary<string, UrlAssetModelResourceInfo> _resourceInfos = new Dictionary<string, UrlAssetModelResourceInfo>();
		private Dictionary<string, Texture2D> _textures = new Dictionary<string, Texture2D>();
		private Dictionary<string, int> _refCounts = new Dictionary<string, int>();

		//------------------------------------------------------------------------------
		public static UrlImageLoader it{
			get{
				if(_instance == null) {
					_instance = SYTARACommon.CreateSingleton<UrlImageLoader>("(Singleton)UrlImageLoader");
				}

				return _instance;
			}
		}

		//------------------------------------------------------------------------------
		/// <summary>
		/// inExpireTime is in milliseconds. inMono, inDefault, inPoolSize and inMaxCacheCount are
		/// taken as the caller gives them and not used.
		/// </summary>
		public void Init(string inCachePath, object inMono, object inDefault, double inExpireTime, int inPoolSize, int inMaxCacheCount) {
			_cachePath = inCachePath;
			_expireTime = inExpireTime;
		}

		//------------------------------------------------------------------------------
		public void GetImage(string inUrl, Action<string, Texture2D> inOnLoaded, bool inUseFileCache) {
			if(_textures.ContainsKey(inUrl)) {
				_refCounts[inUrl]++;
				if(inOnLoaded != null) {
					inOnLoaded(inUrl, _textures[inUrl]);
				}
				return;
			}

			StartCoroutine(Co_Load(inUrl, inOnLoaded, inUseFileCache));
		}

		//------------------------------------------------------------------------------
		/// <summary>
		/// Gives back one use of the texture loaded for the url; the last one destroys it. Names
		/// that were never loaded are ignored.
		/// </summary>
		public void ReturnToPool(string inName) {
			if(string.IsNullOrEmpty(inName) || !_refCounts.ContainsKey(inName)) {
				return;
			}

			if(--_refCounts[inName] <= 0) {
				Destroy(_textures[inName]);
				_textures.Remove(inName);
				_refCounts.Remove(inName);
			}
		}

		//------------------------------------------------------------------------------
		IEnumerator Co_Load(string inUrl, Action<string, Texture2D> inOnLoaded, bool inUseFileCache) {
			string path = Path.Combine(_cachePath, MD5.Encrypt(inUrl));
			Texture2D tex = null;

			if(inUseFileCache && File.Exists(path) && !GetResourceInfo(inUrl, path).IsExpired(Now(), _expireTime)) {
				tex = new Texture2D(2, 2);
				if(!tex.LoadImage(File.ReadAllBytes(path))) {
					Destroy(tex);
					tex = null;
				}
			}

			if(tex == null) {
				WWW www = new WWW(inUrl);
				yield return www;

				Texture2D loaded = (www.error == null) ? www.texture : null;
				if(loaded != null) {
					tex = loaded;
					if(inUseFileCache) {
						try {
							Directory.CreateDirectory(_cachePath);
							File.WriteAllBytes(path, www.bytes);
							_resourceInfos[inUrl] = new UrlAssetModelResourceInfo { url = inUrl, fileName = path, created = Now().ToString() };
						} catch(IOException e) {
							SYTARADebug.Log(e);
						}
					}
				}else{
					SYTARADebug.LogWarning(string.Format("[UrlImageLoader] {0} : {1}", inUrl, www.error));
				}
			}

			if(tex != null) {
				// A load of the same url that finished first is kept, and this copy dropped.
				if(_textures.ContainsKey(inUrl)) {
					Destroy(tex);
					tex = _textures[inUrl];
					_refCounts[inUrl]++;
				}else{
					_textures.Add(inUrl, tex);
					_refCounts.Add(inUrl, 1);
				}
			}

			if(inOnLoaded != null) {
				inOnLoaded(inUrl, tex);
			}
		}

		//------------------------------------------------------------------------------
		UrlAssetModelResourceInfo GetResourceInfo(string inUrl, string inPath) {
			if(!_resourceInfos.ContainsKey(inUrl)) {
				// A file cached before this run counts from when it was written.
				double created = (File.GetLastWriteTimeUtc(inPath) - new DateTime(1970, 1, 1)).TotalMilliseconds;
				_resourceInfos[inUrl] = new UrlAssetModelResourceInfo { url = inUrl, fileName = inPath, created = created.ToString() };
			}
			return _resourceInfos[inUrl];
		}

		//------------------------------------------------------------------------------
		static double Now() {
			return (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds;
		}
	}
}
