/*
 * Fetches a user profile from a native plugin and delivers it to a managed delegate. Each
 * getProfile overload stores the caller's delegate in a static table under a fresh integer id. It
 * then passes the static WrapperGetUserProfileCallback and that id, as a context pointer, to a
 * native entry point. When native code invokes the wrapper, the wrapper turns the raw pointers
 * into UserProfile and Error objects, takes the delegate out of the table and calls it. The
 * counter, lock and table are static and internal, shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using AOT;
using UnityEngine;

namespace Trident {
	/*!
	\ingroup GraphInterfaces
	*/
	public class ProfileGraphInterface : IDisposable {
		private HandleRef swigCPtr;
		protected bool swigCMemOwn;

		internal ProfileGraphInterface(IntPtr cPtr, bool cMemoryOwn) {
			swigCMemOwn = cMemoryOwn;
			swigCPtr = new HandleRef(this, cPtr);
		}

		// Callbacks
		internal static int _callbackContextId = 0;
		internal static object _callbacksLock = new object();
		/// <summary>
		/// Maps request ids to the caller's delegate until the wrapper callback claims it; an entry
		/// whose callback never fires stays here.
		/// </summary>
		internal static Dictionary<int, Delegate> _pendingCallbacks = new Dictionary<int , Delegate>();
		/// <summary>
		/// Signature native code calls back with: success and cache flags, raw profile and error
		/// pointers, and the context value given with the request.
		/// </summary>
		internal delegate void WrapperGetUserProfileCallbackDelegate(bool isSuccess, bool isCache, IntPtr userProfilePtr, IntPtr errorPtr, IntPtr context);

		internal static HandleRef getCPtr(ProfileGraphInterface obj) {
			return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
		}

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

		/*!
		Retrieves the user profile.
		*/
		public void getProfile(GetUserProfileCallbackDelegate callback, bool isWithProviderInfo, CacheLoadControl cachePolicy) {
		  // The delegate is registered before the native call, so even a synchronous native reply
		  // finds it in the table.
		  int _context_uid;lock(_callbacksLock){
        _context_uid = _callbackContextId++;
        _pendingCallbacks.Add(_context_uid, callback);
      }
      _getProfile(WrapperGetUserProfileCallback, new IntPtr(_context_uid), isWithProviderInfo, cachePolicy);

  }

		/*!
		Retrieves the user profile.
		*/
		public void getProfile(GetUserProfileCallbackDelegate callback, bool isWithProviderInfo) {
		  int _context_uid;lock(_callbacksLock){
        _context_uid = _callbackContextId++;
        _pendingCallbacks.Add(_context_uid, callback);
      }
      _getProfile(WrapperGetUserProfileCallback, new IntPtr(_context_uid), isWithProviderInfo);

  }

		/*!
		Retrieves the user profile.
		*/
		public void getProfile(GetUserProfileCallbackDelegate callback) {
		  int _context_uid;lock(_callbacksLock){
        _context_uid = _callbackContextId++;
        _pendingCallbacks.Add(_context_uid, callback);
      }
      _getProfile(WrapperGetUserProfileCallback, new IntPtr(_context_uid));

  }

		/// <summary>
		/// Lets Mono and IL2CPP ahead-of-time builds expose this static method to native code as a
		/// callback.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(WrapperGetUserProfileCallbackDelegate))]
    	internal static void WrapperGetUserProfileCallback(bool isSuccess,bool isCache, IntPtr userProfilePtr, IntPtr errorPtr, IntPtr context)
		  {
			// A zero pointer yields null; otherwise a non-owning UserProfile over the pointer is
			// passed to the UserProfile constructor, and the error is handled the same way.
			UserProfile userProfile = userProfilePtr != IntPtr.Zero?new UserProfile(new UserProfile(userProfilePtr,false)):null;
			Error error = errorPtr != IntPtr.Zero?new Error(new Error(errorPtr, false)):null;

			// Recovers the id that getProfile packed into the context pointer.
			int _context_uid = context.ToInt32();
			Delegate _pending = null;
			lock(_callbacksLock){
				// Lookup and removal under the lock deliver each delegate at most once; an unknown
				// id leaves _pending null, and the result is dropped.
				if (_pendingCallbacks.TryGetValue(_context_uid, out _pending)) {
					_pendingCallbacks.Remove(_context_uid);
				}
			}
			if (_pending != null) {
				// Any exception from the cast or from the caller's delegate is caught and only its
				// message is logged, so it never propagates back into native code.
				try{
					GetUserProfileCallbackDelegate del = (GetUserProfileCallbackDelegate)_pending;
					del(isSuccess, isCache, userProfile, error);
					}
				catch(Exception e){
						Debug.Log(e.Message);
						}
			}
		}
		/// <summary>
		/// Each overload maps to a distinct native entry point; cachePolicy travels as its int
		/// value.
		/// </summary>
		private void _getProfile(WrapperGetUserProfileCallbackDelegate callback, IntPtr context, bool isWithProviderInfo, CacheLoadControl cachePolicy) {
			TridentGraphPluginPINVOKE.ProfileGraphInterface__getProfile__SWIG_0(swigCPtr, callback, context, isWithProviderInfo, (int)cachePolicy);
		}

		private void _getProfile(WrapperGetUserProfileCallbackDelegate callback, IntPtr context, bool isWithProviderInfo) {
			TridentGraphPluginPINVOKE.ProfileGraphInterface__getProfile__SWIG_1(swigCPtr, callback, context, isWithProviderInfo);
		}

		private void _getProfile(WrapperGetUserProfileCallbackDelegate callback, IntPtr context) {
			TridentGraphPluginPINVOKE.ProfileGraphInterface__getProfile__SWIG_2(swigCPtr, callback, context);
		}
	}
}
