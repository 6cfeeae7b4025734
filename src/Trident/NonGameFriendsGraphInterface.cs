/*
 * Requests pages of user profiles for friends of the authenticated user outside the game, through
 * a native plugin reached by P/Invoke. Each public getNonGameFriends overload stores the caller's
 * delegate in the static callback table owned by GameFriendsGraphInterface. It then hands the
 * matching private overload the shared GameFriendsGraphInterface wrapper, plus the table key as an
 * opaque context pointer. The instance itself holds only a native handle and an ownership flag
 * that Dispose inspects.
 */
using System;
using System.Runtime.InteropServices;

namespace Trident {
	/*!
	A helper class to fetch paged user profiles of non-game friends of the authenticated user

	\ingroup GraphInterfaces
	*/
	public class NonGameFriendsGraphInterface : IDisposable {
		/// <summary>
		/// Handle to the native object: getCPtr exposes it to other wrappers, and Dispose replaces
		/// it with a zero handle.
		/// </summary>
		private HandleRef swigCPtr;
		/// <summary>
		/// True when this wrapper was created as owner of the native memory; Dispose refuses to
		/// release owned memory.
		/// </summary>
		protected bool swigCMemOwn;

		internal NonGameFriendsGraphInterface(IntPtr cPtr, bool cMemoryOwn) {
			swigCMemOwn = cMemoryOwn;
			swigCPtr = new HandleRef(this, cPtr);
		}

		/// <summary>
		/// Yields a zero handle for a null wrapper, so P/Invoke calls receive a null pointer rather
		/// than failing on a null object.
		/// </summary>
		internal static HandleRef getCPtr(NonGameFriendsGraphInterface obj) {
			return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
		}

		/// <summary>
		/// For a live, owned handle, the flag is cleared and MethodAccessException is thrown before
		/// the handle is zeroed or finalization is suppressed. A second call then finds the flag
		/// false and zeroes the handle. A non-owning wrapper just drops its handle.
		/// </summary>
		public virtual void Dispose() {
			lock(this) {
				if(swigCPtr.Handle != IntPtr.Zero) {
					if(swigCMemOwn) {
						swigCMemOwn = false;
						throw new MethodAccessException("C++ destructor does not have public access");
					}
					swigCPtr = new HandleRef(null, IntPtr.Zero);
				}
				GC.SuppressFinalize(this);
			}
		}

		public void getNonGameFriends(GetPagingUserProfilesCallbackDelegate callback, int offset, int limit, CacheLoadControl cachePolicy) {
		  // The id is taken and registered under the shared lock, so concurrent requests from any
		  // class using this table get distinct keys: with the counter at 7, this request is filed
		  // under 7 and the counter moves to 8.
		  int _context_uid;lock(GameFriendsGraphInterface._callbacksLock){
        _context_uid = GameFriendsGraphInterface._callbackContextId++;
        GameFriendsGraphInterface._pendingCallbacks.Add(_context_uid, callback);
      }
      // The int id crosses the native boundary as the context pointer value; cachePolicy is sent
      // as its underlying int.
      _getNonGameFriends(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallback, new IntPtr(_context_uid), offset, limit, cachePolicy);

  }

		/// <summary>
		/// Same registration as above; omitting cachePolicy selects a separate native entry point,
		/// so any default comes from the native side.
		/// </summary>
		public void getNonGameFriends(GetPagingUserProfilesCallbackDelegate callback, int offset, int limit) {
		  int _context_uid;lock(GameFriendsGraphInterface._callbacksLock){
        _context_uid = GameFriendsGraphInterface._callbackContextId++;
        GameFriendsGraphInterface._pendingCallbacks.Add(_context_uid, callback);
      }
      _getNonGameFriends(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallback, new IntPtr(_context_uid), offset, limit);

  }

		public void getNonGameFriends(GetPagingUserProfilesCallbackDelegate callback, int offset) {
		  int _context_uid;lock(GameFriendsGraphInterface._callbacksLock){
        _context_uid = GameFriendsGraphInterface._callbackContextId++;
        GameFriendsGraphInterface._pendingCallbacks.Add(_context_uid, callback);
      }
      _getNonGameFriends(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallback, new IntPtr(_context_uid), offset);

  }

		public void getNonGameFriends(GetPagingUserProfilesCallbackDelegate callback) {
		  int _context_uid;lock(GameFriendsGraphInterface._callbacksLock){
        _context_uid = GameFriendsGraphInterface._callbackContextId++;
        GameFriendsGraphInterface._pendingCallbacks.Add(_context_uid, callback);
      }
      _getNonGameFriends(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallback, new IntPtr(_context_uid));

  }

		/// <summary>
		/// Each private overload forwards to its own numbered native entry point, passing the
		/// handle so the call targets this native object.
		/// </summary>
		private void _getNonGameFriends(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context, int offset, int limit, CacheLoadControl cachePolicy) {
			TridentGraphPluginPINVOKE.NonGameFriendsGraphInterface__getNonGameFriends__SWIG_0(swigCPtr, callback, context, offset, limit, (int)cachePolicy);
		}

		private void _getNonGameFriends(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context, int offset, int limit) {
			TridentGraphPluginPINVOKE.NonGameFriendsGraphInterface__getNonGameFriends__SWIG_1(swigCPtr, callback, context, offset, limit);
		}

		private void _getNonGameFriends(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context, int offset) {
			TridentGraphPluginPINVOKE.NonGameFriendsGraphInterface__getNonGameFriends__SWIG_2(swigCPtr, callback, context, offset);
		}

		private void _getNonGameFriends(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context) {
			TridentGraphPluginPINVOKE.NonGameFriendsGraphInterface__getNonGameFriends__SWIG_3(swigCPtr, callback, context);
		}
	}
}
