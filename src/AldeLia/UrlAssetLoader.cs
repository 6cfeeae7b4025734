/*
 * Queues image URLs and downloads them in a coroutine on a given MonoBehaviour, saving each
 * texture as a PNG file under a relative folder. Each StartDownload call handles just the next
 * queued URL and reports it through the completion callback with the URL and saved path, or a null
 * path on failure; an empty queue reports null for both.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace AldeLia {

	public class UrlAssetLoader 
	{
		public delegate void CompleteCallback(string url, string path);
		private string _relPath;
		private string _currentRequestUrl;
		private CompleteCallback _completeCallback;
		private Queue<string> _urlRequestStack;
		private MonoBehaviour _mono;

		//------------------------------------------------------------------------------
		public UrlAssetLoader(string inRelPath, MonoBehaviour inMono, CompleteCallback inCompleteCallback) {
			_currentRequestUrl = null;
			_urlRequestStack = new Queue<string>();
			_completeCallback = inCompleteCallback;
			_relPath = inRelPath;
			_mono = inMono;
		}

		//------------------------------------------------------------------------------
		public void RegistDownloadUrl(string inUrl) {
			// Duplicates are caught only while still queued; a URL already dequeued can be queued
			// again.
			if(_urlRequestStack.Contains(inUrl)) {
				return;
			}

			_urlRequestStack.Enqueue(inUrl);
		}

		//------------------------------------------------------------------------------
		public void StartDownload() {
			if(_mono != null && _urlRequestStack.Count > 0) {
				_mono.StartCoroutine(Co_NextDownload());
			}else if(_completeCallback != null){
				_completeCallback(null, null);
			}else{
				SYTARADebug.LogError("[UrlAssetLoader] not asigned completeCallback.");
			}
		}

		//------------------------------------------------------------------------------
		IEnumerator Co_NextDownload() {

			string url = (_currentRequestUrl = _urlRequestStack.Dequeue());
			string[] split = _currentRequestUrl.Split('/');
			// The file name is the URL's last slash segment, e.g. a URL ending in img/a.png with
			// relPath cache gives cache/a.png.
			string path = string.Format("{0}/{1}", _relPath, split[split.Length - 1]);

			WWW www = new WWW(url);
			yield return www;

			Texture2D tex = (www.error == null) ? www.texture : null;
			if(tex != null) {
				System.IO.File.WriteAllBytes(path, tex.EncodeToPNG());
				GameObject.Destroy(tex);
			}else{
				path= null;
			}

			_currentRequestUrl = null;
			
			if(_completeCallback != null) {
				_completeCallback(url, path);
			}
		}


		//------------------------------------------------------------------------------
		public void Dispose() {
			_urlRequestStack.Clear();
			// After this the queue is null, so RegistDownloadUrl and StartDownload throw.
			_urlRequestStack = null;
		}
		
	}
}
