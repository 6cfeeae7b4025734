/*
 * Plain records for URL-cached assets; a resource counts as expired once its created value plus
 * limitTime falls below today.
 */
using UnityEngine;

namespace AldeLia.SYTARA_UrlImageLoader
{
	public class UrlAssetModelResourceInfo
	{
		public string url;
		public string fileName;
		public string created;

		public bool IsExpired(double today, double limitTime){
			return created.DoubleValue() + limitTime < today;
		}
	}

	public class UrlAssetModelUrlCacheInfo
	{
		public string url;
		public string accessTime;
	}
}
