/*
 * Wraps a native friends-graph object so Unity code can request friend profiles and friend user
 * keys asynchronously, and wraps the native paging result that carries friend user keys. Each
 * public request stores the caller's delegate in a shared static table under a fresh integer id.
 * It then passes that id to native code as an opaque context pointer, together with a static
 * wrapper callback, and returns at once. When native code answers, the matching static wrapper
 * turns the raw pointers into managed wrapper objects, takes the delegate out of the table by id
 * and invokes it. The table, the id counter and their lock are static, so all instances share
 * them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Trident {
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Holds a pointer to a native object plus an ownership flag; every request method below forwards
/// this pointer to one native entry point.
/// </summary>
public class GameFriendsGraphInterface : IDisposable {
  /// <summary>
  /// Kept in a HandleRef so this wrapper stays reachable for the whole of each native call that
  /// receives it; Dispose replaces it with a zero handle.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper is responsible for the native object; the constructor takes it from its
  /// caller.
  /// </summary>
  protected bool swigCMemOwn;

  internal GameFriendsGraphInterface(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }
  /// <summary>
  /// Next context id to hand out, read and incremented only under _callbacksLock; the first request
  /// of any instance gets 0, the next 1, and so on.
  /// </summary>
  internal static int _callbackContextId = 0;
  internal static object _callbacksLock = new object();
  /// <summary>
  /// Maps each outstanding request id to the caller's delegate; an entry is removed when its
  /// response arrives, and an id that is never answered stays in the table.
  /// </summary>
  internal static Dictionary<int, Delegate> _pendingCallbacks = new Dictionary<int, Delegate>();

  /// <summary>
  /// Native-facing callback shape: success flag, cache flag, result pointer, error pointer, and the
  /// context pointer that carries the request id back.
  /// </summary>
  internal delegate void WrapperGetUserProfilesCallbackDelegate(bool isSuccess, bool isCache, IntPtr userProfileListPtr, IntPtr errorPtr, IntPtr context);
  internal delegate void WrapperGetPagingUserProfilesCallbackDelegate(bool isSuccess, bool isCache, IntPtr graphProfileResponsePtr, IntPtr errorPtr, IntPtr context);
  internal delegate void WrapperGetPagingUserKeysCallbackDelegate(bool isSuccess, bool isCache, IntPtr graphKeyResponsePtr, IntPtr errorPtr, IntPtr context);

  /// <summary>
  /// Returns a zero handle for a null wrapper, so native code receives a null pointer instead of
  /// this method throwing.
  /// </summary>
  internal static HandleRef getCPtr(GameFriendsGraphInterface obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// For a non-owning wrapper, zeroes the handle so later native calls receive a null pointer, and
  /// a repeated call does nothing more. For an owning wrapper with a live handle, it clears the
  /// ownership flag and throws MethodAccessException before the handle is zeroed, so the native
  /// object is not released here. Finalization is suppressed only on the path that does not throw.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          throw new MethodAccessException("C++ destructor does not have public access");
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Requests profiles for the given user keys. The delegate is registered before the native call,
  /// so a response delivered during that call still finds it. Example: with the counter at 5, this
  /// stores the delegate under 5, leaves the counter at 6 and sends IntPtr 5 as context.
  /// </summary>
  public void getGameFriends(StringList userKeyListOfFriends, GetUserProfilesCallbackDelegate callback, bool isWithProviderInfo, CacheLoadControl cachePolicy) {
    int context;
    lock (_callbacksLock) {
      context = _callbackContextId++;
      _pendingCallbacks.Add(context, callback);
    }
    // The cache policy travels on to _getGameFriends, which hands it to native code as its int
    // value.
    _getGameFriends(userKeyListOfFriends, new WrapperGetUserProfilesCallbackDelegate(WrapperGetUserProfilesCallback), new System.IntPtr(context), isWithProviderInfo, cachePolicy);
  }

  /// <summary>
  /// Same as above without a cache policy; the native entry point it reaches takes one argument
  /// fewer.
  /// </summary>
  public void getGameFriends(StringList userKeyListOfFriends, GetUserProfilesCallbackDelegate callback, bool isWithProviderInfo) {
    int context;
    lock (_callbacksLock) {
      context = _callbackContextId++;
      _pendingCallbacks.Add(context, callback);
    }
    _getGameFriends(userKeyListOfFriends, new WrapperGetUserProfilesCallbackDelegate(WrapperGetUserProfilesCallback), new System.IntPtr(context), isWithProviderInfo);
  }

  /// <summary>
  /// Shortest profile-list form: only the keys, the wrapper callback and the context reach native
  /// code.
  /// </summary>
  public void getGameFriends(StringList userKeyListOfFriends, GetUserProfilesCallbackDelegate callback) {
    int context;
    lock (_callbacksLock) {
      context = _callbackContextId++;
      _pendingCallbacks.Add(context, callback);
    }
    _getGameFriends(userKeyListOfFriends, new WrapperGetUserProfilesCallbackDelegate(WrapperGetUserProfilesCallback), new System.IntPtr(context));
  }

  /// <summary>
  /// The attribute marks this static method for AOT platforms so native code can call it back;
  /// being static, it reaches the caller's delegate only through the context id.
  /// </summary>
  [AOT.MonoPInvokeCallback(typeof(WrapperGetUserProfilesCallbackDelegate))]
  internal static void WrapperGetUserProfilesCallback(bool isSuccess, bool isCache, System.IntPtr userProfileListPtr, System.IntPtr errorPtr, System.IntPtr context) {
    // Null result and error pointers become null arguments. Non-null ones are first wrapped with
    // ownership false, then passed to a second constructor of the same type to build the object
    // handed to the caller.
    UserProfileList userProfileList = (userProfileListPtr != System.IntPtr.Zero) ? new UserProfileList(new UserProfileList(userProfileListPtr, false)) : null;
    Error error = (errorPtr != System.IntPtr.Zero) ? new Error(new Error(errorPtr, false)) : null;
    // Recovers the id that the public overload stored as the context pointer.
    int contextId = context.ToInt32();
    GetUserProfilesCallbackDelegate callback = null;
    // Lookup and removal happen together under the lock, so a delegate is taken at most once; an
    // unknown or already used id leaves callback null and nothing is invoked.
    lock (_callbacksLock) {
      if (_pendingCallbacks.ContainsKey(contextId))
      {
        callback = (GetUserProfilesCallbackDelegate)_pendingCallbacks[contextId];
        _pendingCallbacks.Remove(contextId);
      }
    }
    if (callback != null)
    {
      // Exceptions thrown by the caller's delegate are caught and only their message is logged, so
      // none reaches the native code that made this call.
      try
      {
      	    callback(isSuccess, isCache, userProfileList, error);
      }
      catch (Exception e)
      {
        Debug.Log(e.Message);
      }
    }
  }

  /// <summary>
  /// Paging form: offset and limit select the page. The overloads with fewer arguments leave the
  /// omitted ones out of the native call rather than filling them in here.
  /// </summary>
  public void getGameFriends(GetPagingUserProfilesCallbackDelegate callback, int offset, int limit, bool isWithProviderInfo, CacheLoadControl cachePolicy) {
    int context;
    lock (_callbacksLock) {
      context = _callbackContextId++;
      _pendingCallbacks.Add(context, callback);
    }
    _getGameFriends(new WrapperGetPagingUserProfilesCallbackDelegate(WrapperGetPagingUserProfilesCallback), new System.IntPtr(context), offset, limit, isWithProviderInfo, cachePolicy);
  }

  public void getGameFriends(GetPagingUserProfilesCallbackDelegate callback, int offset, int limit, bool isWithProviderInfo) {
    int context;
    lock (_callbacksLock) {
      context = _callbackContextId++;
      _pendingCallbacks.Add(context, callback);
    }
    _getGameFriends(new WrapperGetPagingUserProfilesCallbackDelegate(WrapperGetPagingUserProfilesCallback), new System.IntPtr(context), offset, limit, isWithProviderInfo);
  }

  public void getGameFriends(GetPagingUserProfilesCallbackDelegate callback, int offset, int limit) {
    int context;
    lock (_callbacksLock) {
      context = _callbackContextId++;
      _pendingCallbacks.Add(context, callback);
    }
    _getGameFriends(new WrapperGetPagingUserProfilesCallbackDelegate(WrapperGetPagingUserProfilesCallback), new System.IntPtr(context), offset, limit);
  }

  public void getGameFriends(GetPagingUserProfilesCallbackDelegate callback, int offset) {
    int context;
    lock (_callbacksLock) {
      context = _callbackContextId++;
      _pendingCallbacks.Add(context, callback);
    }
    _getGameFriends(new WrapperGetPagingUserProfilesCallbackDelegate(WrapperGetPagingUserProfilesCallback), new System.IntPtr(context), offset);
  }

  public void getGameFriends(GetPagingUserProfilesCallbackDelegate callback) {
    int context;
    lock (_callbacksLock) {
      context = _callbackContextId++;
      _pendingCallbacks.Add(context, callback);
    }
    _getGameFriends(new WrapperGetPagingUserProfilesCallbackDelegate(WrapperGetPagingUserProfilesCallback), new System.IntPtr(context));
  }

  [AOT.MonoPInvokeCallback(typeof(WrapperGetPagingUserProfilesCallbackDelegate))]
  internal static void WrapperGetPagingUserProfilesCallback(bool isSuccess, bool isCache, System.IntPtr graphProfileResponsePtr, System.IntPtr errorPtr, System.IntPtr context) {
    // Unlike the profile-list wrapper, the response object is handed over as constructed, with
    // ownership false and no second constructor step.
    GraphProfileResponse graphProfileResponse = (graphProfileResponsePtr != System.IntPtr.Zero) ? new GraphProfileResponse(graphProfileResponsePtr, false) : null;
    Error error = (errorPtr != System.IntPtr.Zero) ? new Error(new Error(errorPtr, false)) : null;
    int contextId = context.ToInt32();
    GetPagingUserProfilesCallbackDelegate callback = null;
    lock (_callbacksLock) {
      if (_pendingCallbacks.ContainsKey(contextId))
      {
        callback = (GetPagingUserProfilesCallbackDelegate)_pendingCallbacks[contextId];
        _pendingCallbacks.Remove(contextId);
      }
    }
    if (callback != null)
    {
      try
      {
      	    callback(isSuccess, isCache, graphProfileResponse, error);
      }
      catch (Exception e)
      {
        Debug.Log(e.Message);
      }
    }
  }

  /// <summary>
  /// Requests one page of friend user keys; uses the same registration pattern as getGameFriends
  /// and is answered through WrapperGetPagingUserKeysCallback.
  /// </summary>
  public void getGameFriendUserKeys(GetPagingUserKeysCallbackDelegate callback, int offset, int limit, CacheLoadControl cachePolicy) {
    int context;
    lock (_callbacksLock) {
      context = _callbackContextId++;
      _pendingCallbacks.Add(context, callback);
    }
    _getGameFriendUserKeys(new WrapperGetPagingUserKeysCallbackDelegate(WrapperGetPagingUserKeysCallback), new System.IntPtr(context), offset, limit, cachePolicy);
  }

  public void getGameFriendUserKeys(GetPagingUserKeysCallbackDelegate callback, int offset, int limit) {
    int context;
    lock (_callbacksLock) {
      context = _callbackContextId++;
      _pendingCallbacks.Add(context, callback);
    }
    _getGameFriendUserKeys(new WrapperGetPagingUserKeysCallbackDelegate(WrapperGetPagingUserKeysCallback), new System.IntPtr(context), offset, limit);
  }

  public void getGameFriendUserKeys(GetPagingUserKeysCallbackDelegate callback, int offset) {
    int context;
    lock (_callbacksLock) {
      context = _callbackContextId++;
      _pendingCallbacks.Add(context, callback);
    }
    _getGameFriendUserKeys(new WrapperGetPagingUserKeysCallbackDelegate(WrapperGetPagingUserKeysCallback), new System.IntPtr(context), offset);
  }

  public void getGameFriendUserKeys(GetPagingUserKeysCallbackDelegate callback) {
    int context;
    lock (_callbacksLock) {
      context = _callbackContextId++;
      _pendingCallbacks.Add(context, callback);
    }
    _getGameFriendUserKeys(new WrapperGetPagingUserKeysCallbackDelegate(WrapperGetPagingUserKeysCallback), new System.IntPtr(context));
  }

  [AOT.MonoPInvokeCallback(typeof(WrapperGetPagingUserKeysCallbackDelegate))]
  internal static void WrapperGetPagingUserKeysCallback(bool isSuccess, bool isCache, System.IntPtr graphKeyResponsePtr, System.IntPtr errorPtr, System.IntPtr context) {
    // Created with ownership false, so GraphKeyResponse.Dispose and its finalizer skip
    // delete_GraphKeyResponse for this object.
    GraphKeyResponse graphKeyResponse = (graphKeyResponsePtr != System.IntPtr.Zero) ? new GraphKeyResponse(graphKeyResponsePtr, false) : null;
    Error error = (errorPtr != System.IntPtr.Zero) ? new Error(new Error(errorPtr, false)) : null;
    int contextId = context.ToInt32();
    GetPagingUserKeysCallbackDelegate callback = null;
    lock (_callbacksLock) {
      if (_pendingCallbacks.ContainsKey(contextId))
      {
        callback = (GetPagingUserKeysCallbackDelegate)_pendingCallbacks[contextId];
        _pendingCallbacks.Remove(contextId);
      }
    }
    if (callback != null)
    {
      try
      {
      	    callback(isSuccess, isCache, graphKeyResponse, error);
      }
      catch (Exception e)
      {
        Debug.Log(e.Message);
      }
    }
  }

  /// <summary>
  /// Each private forwarder passes this object's pointer, plus null-safe pointers for any wrapper
  /// arguments, to one native entry point.
  /// </summary>
  private void _getGameFriends(StringList userKeyListOfFriends, WrapperGetUserProfilesCallbackDelegate callback, IntPtr context, bool isWithProviderInfo, CacheLoadControl cachePolicy) {
    TridentGraphPluginPINVOKE.GameFriendsGraphInterface__getGameFriends__SWIG_0(swigCPtr, StringList.getCPtr(userKeyListOfFriends), callback, context, isWithProviderInfo, (int)cachePolicy);
    // The native layer can leave an exception pending during the call; it is retrieved and
    // rethrown here on the calling thread.
    if (TridentGraphPluginPINVOKE.SWIGPendingException.Pending) throw TridentGraphPluginPINVOKE.SWIGPendingException.Retrieve();
  }

  private void _getGameFriends(StringList userKeyListOfFriends, WrapperGetUserProfilesCallbackDelegate callback, IntPtr context, bool isWithProviderInfo) {
    TridentGraphPluginPINVOKE.GameFriendsGraphInterface__getGameFriends__SWIG_1(swigCPtr, StringList.getCPtr(userKeyListOfFriends), callback, context, isWithProviderInfo);
    if (TridentGraphPluginPINVOKE.SWIGPendingException.Pending) throw TridentGraphPluginPINVOKE.SWIGPendingException.Retrieve();
  }

  private void _getGameFriends(StringList userKeyListOfFriends, WrapperGetUserProfilesCallbackDelegate callback, IntPtr context) {
    TridentGraphPluginPINVOKE.GameFriendsGraphInterface__getGameFriends__SWIG_2(swigCPtr, StringList.getCPtr(userKeyListOfFriends), callback, context);
    if (TridentGraphPluginPINVOKE.SWIGPendingException.Pending) throw TridentGraphPluginPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The paging forwarders pass offset, limit and flags through unchanged, and the cache policy as
  /// its int value.
  /// </summary>
  private void _getGameFriends(WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context, int offset, int limit, bool isWithProviderInfo, CacheLoadControl cachePolicy) {
    TridentGraphPluginPINVOKE.GameFriendsGraphInterface__getGameFriends__SWIG_3(swigCPtr, callback, context, offset, limit, isWithProviderInfo, (int)cachePolicy);
  }

  private void _getGameFriends(WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context, int offset, int limit, bool isWithProviderInfo) {
    TridentGraphPluginPINVOKE.GameFriendsGraphInterface__getGameFriends__SWIG_4(swigCPtr, callback, context, offset, limit, isWithProviderInfo);
  }

  private void _getGameFriends(WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context, int offset, int limit) {
    TridentGraphPluginPINVOKE.GameFriendsGraphInterface__getGameFriends__SWIG_5(swigCPtr, callback, context, offset, limit);
  }

  private void _getGameFriends(WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context, int offset) {
    TridentGraphPluginPINVOKE.GameFriendsGraphInterface__getGameFriends__SWIG_6(swigCPtr, callback, context, offset);
  }

  private void _getGameFriends(WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context) {
    TridentGraphPluginPINVOKE.GameFriendsGraphInterface__getGameFriends__SWIG_7(swigCPtr, callback, context);
  }

  /// <summary>
  /// Same forwarding for user-key paging; the overloads differ only in how many trailing arguments
  /// reach native code.
  /// </summary>
  private void _getGameFriendUserKeys(WrapperGetPagingUserKeysCallbackDelegate callback, IntPtr context, int offset, int limit, CacheLoadControl cachePolicy) {
    TridentGraphPluginPINVOKE.GameFriendsGraphInterface__getGameFriendUserKeys__SWIG_0(swigCPtr, callback, context, offset, limit, (int)cachePolicy);
  }

  private void _getGameFriendUserKeys(WrapperGetPagingUserKeysCallbackDelegate callback, IntPtr context, int offset, int limit) {
    TridentGraphPluginPINVOKE.GameFriendsGraphInterface__getGameFriendUserKeys__SWIG_1(swigCPtr, callback, context, offset, limit);
  }

  private void _getGameFriendUserKeys(WrapperGetPagingUserKeysCallbackDelegate callback, IntPtr context, int offset) {
    TridentGraphPluginPINVOKE.GameFriendsGraphInterface__getGameFriendUserKeys__SWIG_2(swigCPtr, callback, context, offset);
  }

  private void _getGameFriendUserKeys(WrapperGetPagingUserKeysCallbackDelegate callback, IntPtr context) {
    TridentGraphPluginPINVOKE.GameFriendsGraphInterface__getGameFriendUserKeys__SWIG_3(swigCPtr, callback, context);
  }

}

}




namespace Trident {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Managed view of a native paging result for user keys; every property reads or writes the native
/// field directly, so no value is held on the managed side.
/// </summary>
public class GraphKeyResponse : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal GraphKeyResponse(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Allocates a new native object and takes ownership of it, so Dispose or the finalizer deletes
  /// it.
  /// </summary>
  public GraphKeyResponse() : this(TridentGraphPluginPINVOKE.new_GraphKeyResponse(), true) {
  }

  internal static HandleRef getCPtr(GraphKeyResponse obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs Dispose, so an owned native object that was never disposed is deleted when this wrapper
  /// is collected.
  /// </summary>
  ~GraphKeyResponse() {
    Dispose();
  }

  /// <summary>
  /// Deletes the native object only when it is owned, clearing the flag first so it cannot be
  /// deleted twice. The handle is zeroed in both cases, and a repeated call finds a zero handle and
  /// only suppresses finalization.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TridentGraphPluginPINVOKE.delete_GraphKeyResponse(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// offset, limit, count and total are plain int fields of the native object; a setter changes
  /// that object immediately.
  /// </summary>
  public int offset {
    set {
      TridentGraphPluginPINVOKE.GraphKeyResponse_offset_set(swigCPtr, value);
    } 
    get {
      int ret = TridentGraphPluginPINVOKE.GraphKeyResponse_offset_get(swigCPtr);
      return ret;
    } 
  }

  public int limit {
    set {
      TridentGraphPluginPINVOKE.GraphKeyResponse_limit_set(swigCPtr, value);
    } 
    get {
      int ret = TridentGraphPluginPINVOKE.GraphKeyResponse_limit_get(swigCPtr);
      return ret;
    } 
  }

  public int count {
    set {
      TridentGraphPluginPINVOKE.GraphKeyResponse_count_set(swigCPtr, value);
    } 
    get {
      int ret = TridentGraphPluginPINVOKE.GraphKeyResponse_count_get(swigCPtr);
      return ret;
    } 
  }

  public int total {
    set {
      TridentGraphPluginPINVOKE.GraphKeyResponse_total_set(swigCPtr, value);
    } 
    get {
      int ret = TridentGraphPluginPINVOKE.GraphKeyResponse_total_get(swigCPtr);
      return ret;
    } 
  }

  /// <summary>
  /// The setter passes the list's native pointer, or zero for null. The getter returns null for a
  /// zero native pointer and otherwise builds a new StringList with ownership false on each read.
  /// </summary>
  public StringList userKeys {
    set {
      TridentGraphPluginPINVOKE.GraphKeyResponse_userKeys_set(swigCPtr, StringList.getCPtr(value));
    } 
    get {
      IntPtr cPtr = TridentGraphPluginPINVOKE.GraphKeyResponse_userKeys_get(swigCPtr);
      StringList ret = (cPtr == IntPtr.Zero) ? null : new StringList(cPtr, false);
      return ret;
    } 
  }

}
}
