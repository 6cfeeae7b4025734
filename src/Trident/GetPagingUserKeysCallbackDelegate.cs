/*
 * Callback for a paged user-key fetch, reporting success, whether the data came from cache, the
 * response and an error.
 */
namespace Trident
{
	public delegate void GetPagingUserKeysCallbackDelegate(bool isSuccess, bool isCache, GraphKeyResponse graphKeyResponse, Error error);
}
