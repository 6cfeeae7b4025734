/*
 * Wraps a native graph object for one login provider, so managed code can request a profile,
 * friend profiles, friend keys and send messages, each answered later through a callback. Every
 * public request takes a new integer id under a lock and stores the caller's delegate under that
 * id in a static dictionary. It then calls native code with a static wrapper delegate and the id
 * packed into an IntPtr context, so the wrapper can find the caller's delegate again. Profile
 * requests use ProfileGraphInterface's registry, friend requests use GameFriendsGraphInterface's,
 * and only sendMessage uses the registry declared here. The private underscore methods are the
 * thin native calls, one per public overload.
 */
namespace Trident {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Derives from GraphProvider and keeps its own handle to the native object alongside whatever the
/// base class holds.
/// </summary>
public class LineProviderGraphInterface : GraphProvider {
  /// <summary>
  /// Pointer to the native object as this exact type. HandleRef keeps this wrapper reachable for
  /// the length of each native call that receives it. Dispose sets it to zero.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// The base constructor gets the pointer converted by LineProviderGraphInterface_SWIGUpcast,
  /// while this class keeps the unconverted cPtr for its own native calls. cMemoryOwn is passed on
  /// to the base constructor unchanged.
  /// </summary>
  public LineProviderGraphInterface(IntPtr cPtr, bool cMemoryOwn) : base(TridentGraphPluginPINVOKE.LineProviderGraphInterface_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }
  /// <summary>
  /// Next id to hand out for sendMessage. It is post-incremented, so the first call gets 0 and
  /// leaves 1. Int arithmetic is unchecked by default, so past int.MaxValue it wraps to
  /// int.MinValue.
  /// </summary>
  private static int _callbackContextId = 0;
  /// <summary>
  /// Guards both the counter and the dictionary below. It is static, so every instance of this
  /// class shares one lock and one id sequence.
  /// </summary>
  private static System.Object _callbacksLock = new System.Object();
  /// <summary>
  /// Maps each pending id to the caller's SendMessageCallbackDelegate, stored as a plain Delegate
  /// and cast back in WrapperSendMessageCallback. Dictionary.Add throws ArgumentException if an id
  /// is still present.
  /// </summary>
  private static System.Collections.Generic.Dictionary<int, System.Delegate> _pendingCallbacks = new System.Collections.Generic.Dictionary<int, System.Delegate>();

  /// <summary>
  /// Gives native calls the handle for an instance; a null instance becomes a zero handle rather
  /// than an exception.
  /// </summary>
  internal static HandleRef getCPtr(LineProviderGraphInterface obj) {
    return (obj == null) ? new HandleRef(null, System.IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Locks on the instance so two threads disposing the same wrapper run one after the other.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      // A zero handle means an earlier Dispose already cleared it, so a repeat call skips this
      // block and goes straight to SuppressFinalize and base.Dispose.
      if(swigCPtr.Handle != System.IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          throw new System.MethodAccessException("C++ destructor does not have public access");
        }
        // After this, any further call on this wrapper passes a zero pointer to the native side.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Disposal has been done explicitly, so the finalizer is switched off before the base class
      // runs its own Dispose.
      System.GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Static and marked new, so it hides a base member of the same name. It returns a constant
  /// without touching native code, so it can be called without an instance, unlike providerId
  /// below.
  /// </summary>
  public new static AuthProvider ProviderId() {
    AuthProvider x = AuthProvider.AuthProviderLINE;
    return x;
  }
  /// <summary>
  /// Registers the callback in ProfileGraphInterface's shared registry, not this class's. For
  /// example, if that counter is 5, the callback is stored under 5, the counter becomes 6, and
  /// native code receives IntPtr 5 as its context.
  /// </summary>
  public void getProfile(GetUserProfileCallbackDelegate callback, bool isWithProviderInfo, CacheLoadControl cachePolicy) {
    int callbackContextId;
    // The lock covers only reserving the id and adding the entry, not the native call. A callback
    // that arrives at once, on this thread or another, can therefore take the same lock to look
    // its id up.
    lock(ProfileGraphInterface._callbacksLock) {
      callbackContextId = ProfileGraphInterface._callbackContextId++;
      ProfileGraphInterface._pendingCallbacks.Add(callbackContextId, callback);
    }
    // ProfileGraphInterface.WrapperGetUserProfileCallback is the static method native code calls
    // back, and the id travels with it as context.
    _getProfile(new ProfileGraphInterface.WrapperGetUserProfileCallbackDelegate(ProfileGraphInterface.WrapperGetUserProfileCallback), new IntPtr(callbackContextId), isWithProviderInfo, cachePolicy);
  }

  /// <summary>
  /// Same as above without cachePolicy. The native entry point _getProfile__SWIG_1 decides what to
  /// use for the omitted value.
  /// </summary>
  public void getProfile(GetUserProfileCallbackDelegate callback, bool isWithProviderInfo) {
    int callbackContextId;
    lock(ProfileGraphInterface._callbacksLock) {
      callbackContextId = ProfileGraphInterface._callbackContextId++;
      ProfileGraphInterface._pendingCallbacks.Add(callbackContextId, callback);
    }
    _getProfile(new ProfileGraphInterface.WrapperGetUserProfileCallbackDelegate(ProfileGraphInterface.WrapperGetUserProfileCallback), new IntPtr(callbackContextId), isWithProviderInfo);
  }

  /// <summary>
  /// Shortest profile overload; the native side supplies both omitted arguments.
  /// </summary>
  public void getProfile(GetUserProfileCallbackDelegate callback) {
    int callbackContextId;
    lock(ProfileGraphInterface._callbacksLock) {
      callbackContextId = ProfileGraphInterface._callbackContextId++;
      ProfileGraphInterface._pendingCallbacks.Add(callbackContextId, callback);
    }
    _getProfile(new ProfileGraphInterface.WrapperGetUserProfileCallbackDelegate(ProfileGraphInterface.WrapperGetUserProfileCallback), new IntPtr(callbackContextId));
  }

  /// <summary>
  /// Non-paged friend lookup for an explicit list of user keys. It answers through
  /// GetUserProfilesCallbackDelegate and GameFriendsGraphInterface's registry.
  /// </summary>
  public void getGameFriends(StringList userKeyListOfFriends, GetUserProfilesCallbackDelegate callback, bool isWithProviderInfo, CacheLoadControl cachePolicy) {
    int callbackContextId;
    // This registry and counter are shared with the paged getGameFriends, getNonGameFriends and
    // getGameFriendUserKeys calls below. Ids are therefore unique across all of them even though
    // their callback types differ.
    lock(GameFriendsGraphInterface._callbacksLock) {
      callbackContextId = GameFriendsGraphInterface._callbackContextId++;
      GameFriendsGraphInterface._pendingCallbacks.Add(callbackContextId, callback);
    }
    // The key list goes to native code through StringList.getCPtr inside _getGameFriends. A
    // pending native exception can surface from that call after the callback has already been
    // registered.
    _getGameFriends(userKeyListOfFriends, new GameFriendsGraphInterface.WrapperGetUserProfilesCallbackDelegate(GameFriendsGraphInterface.WrapperGetUserProfilesCallback), new IntPtr(callbackContextId), isWithProviderInfo, cachePolicy);
  }

  public void getGameFriends(StringList userKeyListOfFriends, GetUserProfilesCallbackDelegate callback, bool isWithProviderInfo) {
    int callbackContextId;
    lock(GameFriendsGraphInterface._callbacksLock) {
      callbackContextId = GameFriendsGraphInterface._callbackContextId++;
      GameFriendsGraphInterface._pendingCallbacks.Add(callbackContextId, callback);
    }
    _getGameFriends(userKeyListOfFriends, new GameFriendsGraphInterface.WrapperGetUserProfilesCallbackDelegate(GameFriendsGraphInterface.WrapperGetUserProfilesCallback), new IntPtr(callbackContextId), isWithProviderInfo);
  }

  public void getGameFriends(StringList userKeyListOfFriends, GetUserProfilesCallbackDelegate callback) {
    int callbackContextId;
    lock(GameFriendsGraphInterface._callbacksLock) {
      callbackContextId = GameFriendsGraphInterface._callbackContextId++;
      GameFriendsGraphInterface._pendingCallbacks.Add(callbackContextId, callback);
    }
    _getGameFriends(userKeyListOfFriends, new GameFriendsGraphInterface.WrapperGetUserProfilesCallbackDelegate(GameFriendsGraphInterface.WrapperGetUserProfilesCallback), new IntPtr(callbackContextId));
  }

  /// <summary>
  /// Paged variant: offset and limit pass through unchanged, with no range check on the managed
  /// side, and results arrive through the paging wrapper.
  /// </summary>
  public void getGameFriends(GetPagingUserProfilesCallbackDelegate callback, int offset, int limit, bool isWithProviderInfo, CacheLoadControl cachePolicy) {
    int callbackContextId;
    lock(GameFriendsGraphInterface._callbacksLock) {
      callbackContextId = GameFriendsGraphInterface._callbackContextId++;
      GameFriendsGraphInterface._pendingCallbacks.Add(callbackContextId, callback);
    }
    _getGameFriends(new GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallback), new IntPtr(callbackContextId), offset, limit, isWithProviderInfo, cachePolicy);
  }

  public void getGameFriends(GetPagingUserProfilesCallbackDelegate callback, int offset, int limit, bool isWithProviderInfo) {
    int callbackContextId;
    lock(GameFriendsGraphInterface._callbacksLock) {
      callbackContextId = GameFriendsGraphInterface._callbackContextId++;
      GameFriendsGraphInterface._pendingCallbacks.Add(callbackContextId, callback);
    }
    _getGameFriends(new GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallback), new IntPtr(callbackContextId), offset, limit, isWithProviderInfo);
  }

  public void getGameFriends(GetPagingUserProfilesCallbackDelegate callback, int offset, int limit) {
    int callbackContextId;
    lock(GameFriendsGraphInterface._callbacksLock) {
      callbackContextId = GameFriendsGraphInterface._callbackContextId++;
      GameFriendsGraphInterface._pendingCallbacks.Add(callbackContextId, callback);
    }
    _getGameFriends(new GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallback), new IntPtr(callbackContextId), offset, limit);
  }

  /// <summary>
  /// Only offset is given; the native overload supplies the limit and the remaining arguments.
  /// </summary>
  public void getGameFriends(GetPagingUserProfilesCallbackDelegate callback, int offset) {
    int callbackContextId;
    lock(GameFriendsGraphInterface._callbacksLock) {
      callbackContextId = GameFriendsGraphInterface._callbackContextId++;
      GameFriendsGraphInterface._pendingCallbacks.Add(callbackContextId, callback);
    }
    _getGameFriends(new GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallback), new IntPtr(callbackContextId), offset);
  }

  /// <summary>
  /// No paging arguments at all; every value after the context is left to the native overload.
  /// </summary>
  public void getGameFriends(GetPagingUserProfilesCallbackDelegate callback) {
    int callbackContextId;
    lock(GameFriendsGraphInterface._callbacksLock) {
      callbackContextId = GameFriendsGraphInterface._callbackContextId++;
      GameFriendsGraphInterface._pendingCallbacks.Add(callbackContextId, callback);
    }
    _getGameFriends(new GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallback), new IntPtr(callbackContextId));
  }

  /// <summary>
  /// Uses the same paging callback type, wrapper and registry as paged getGameFriends, but no
  /// overload takes isWithProviderInfo.
  /// </summary>
  public void getNonGameFriends(GetPagingUserProfilesCallbackDelegate callback, int offset, int limit, CacheLoadControl cachePolicy) {
    int callbackContextId;
    lock(GameFriendsGraphInterface._callbacksLock) {
      callbackContextId = GameFriendsGraphInterface._callbackContextId++;
      GameFriendsGraphInterface._pendingCallbacks.Add(callbackContextId, callback);
    }
    _getNonGameFriends(new GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallback), new IntPtr(callbackContextId), offset, limit, cachePolicy);
  }

  /// <summary>
  /// Drops cachePolicy and lets the native overload choose it.
  /// </summary>
  public void getNonGameFriends(GetPagingUserProfilesCallbackDelegate callback, int offset, int limit) {
    int callbackContextId;
    lock(GameFriendsGraphInterface._callbacksLock) {
      callbackContextId = GameFriendsGraphInterface._callbackContextId++;
      GameFriendsGraphInterface._pendingCallbacks.Add(callbackContextId, callback);
    }
    _getNonGameFriends(new GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallback), new IntPtr(callbackContextId), offset, limit);
  }

  /// <summary>
  /// Offset only; limit and cachePolicy come from the native overload.
  /// </summary>
  public void getNonGameFriends(GetPagingUserProfilesCallbackDelegate callback, int offset) {
    int callbackContextId;
    lock(GameFriendsGraphInterface._callbacksLock) {
      callbackContextId = GameFriendsGraphInterface._callbackContextId++;
      GameFriendsGraphInterface._pendingCallbacks.Add(callbackContextId, callback);
    }
    _getNonGameFriends(new GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallback), new IntPtr(callbackContextId), offset);
  }

  /// <summary>
  /// Shortest non-game-friends overload; only the callback and its context id are sent.
  /// </summary>
  public void getNonGameFriends(GetPagingUserProfilesCallbackDelegate callback) {
    int callbackContextId;
    lock(GameFriendsGraphInterface._callbacksLock) {
      callbackContextId = GameFriendsGraphInterface._callbackContextId++;
      GameFriendsGraphInterface._pendingCallbacks.Add(callbackContextId, callback);
    }
    _getNonGameFriends(new GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallback), new IntPtr(callbackContextId));
  }

  /// <summary>
  /// Returns friend keys rather than profiles, through GetPagingUserKeysCallbackDelegate and its
  /// own wrapper, still numbered from GameFriendsGraphInterface's counter.
  /// </summary>
  public void getGameFriendUserKeys(GetPagingUserKeysCallbackDelegate callback, int offset, int limit, CacheLoadControl cachePolicy) {
    int callbackContextId;
    lock(GameFriendsGraphInterface._callbacksLock) {
      callbackContextId = GameFriendsGraphInterface._callbackContextId++;
      GameFriendsGraphInterface._pendingCallbacks.Add(callbackContextId, callback);
    }
    _getGameFriendUserKeys(new GameFriendsGraphInterface.WrapperGetPagingUserKeysCallbackDelegate(GameFriendsGraphInterface.WrapperGetPagingUserKeysCallback), new IntPtr(callbackContextId), offset, limit, cachePolicy);
  }

  /// <summary>
  /// Same as above without cachePolicy.
  /// </summary>
  public void getGameFriendUserKeys(GetPagingUserKeysCallbackDelegate callback, int offset, int limit) {
    int callbackContextId;
    lock(GameFriendsGraphInterface._callbacksLock) {
      callbackContextId = GameFriendsGraphInterface._callbackContextId++;
      GameFriendsGraphInterface._pendingCallbacks.Add(callbackContextId, callback);
    }
    _getGameFriendUserKeys(new GameFriendsGraphInterface.WrapperGetPagingUserKeysCallbackDelegate(GameFriendsGraphInterface.WrapperGetPagingUserKeysCallback), new IntPtr(callbackContextId), offset, limit);
  }

  /// <summary>
  /// Offset only.
  /// </summary>
  public void getGameFriendUserKeys(GetPagingUserKeysCallbackDelegate callback, int offset) {
    int callbackContextId;
    lock(GameFriendsGraphInterface._callbacksLock) {
      callbackContextId = GameFriendsGraphInterface._callbackContextId++;
      GameFriendsGraphInterface._pendingCallbacks.Add(callbackContextId, callback);
    }
    _getGameFriendUserKeys(new GameFriendsGraphInterface.WrapperGetPagingUserKeysCallbackDelegate(GameFriendsGraphInterface.WrapperGetPagingUserKeysCallback), new IntPtr(callbackContextId), offset);
  }

  /// <summary>
  /// No paging arguments; the native overload supplies them.
  /// </summary>
  public void getGameFriendUserKeys(GetPagingUserKeysCallbackDelegate callback) {
    int callbackContextId;
    lock(GameFriendsGraphInterface._callbacksLock) {
      callbackContextId = GameFriendsGraphInterface._callbackContextId++;
      GameFriendsGraphInterface._pendingCallbacks.Add(callbackContextId, callback);
    }
    _getGameFriendUserKeys(new GameFriendsGraphInterface.WrapperGetPagingUserKeysCallbackDelegate(GameFriendsGraphInterface.WrapperGetPagingUserKeysCallback), new IntPtr(callbackContextId));
  }

  /// <summary>
  /// The only path that fills this class's own registry and so the only way
  /// WrapperSendMessageCallback finds a delegate. The ints and strings are forwarded as given.
  /// </summary>
  public void sendMessage(int graphEventType, StringList providerKeyListOfReceivers, string messageContentJson, SendMessageCallbackDelegate callback, int toChannel, string messageEventType) {
    int callbackContextId;
    // For example, with _callbackContextId at 0, this stores the callback under 0, leaves the
    // counter at 1, and passes IntPtr 0 to native code.
    lock(_callbacksLock) {
      callbackContextId = _callbackContextId++;
      _pendingCallbacks.Add(callbackContextId, callback);
    }
    _sendMessage(graphEventType, providerKeyListOfReceivers, messageContentJson, new WrapperSendMessageCallbackDelegate(WrapperSendMessageCallback), new IntPtr(callbackContextId), toChannel, messageEventType);
  }

  /// <summary>
  /// Same as above without messageEventType; the native overload supplies it.
  /// </summary>
  public void sendMessage(int graphEventType, StringList providerKeyListOfReceivers, string messageContentJson, SendMessageCallbackDelegate callback, int toChannel) {
    int callbackContextId;
    lock(_callbacksLock) {
      callbackContextId = _callbackContextId++;
      _pendingCallbacks.Add(callbackContextId, callback);
    }
    _sendMessage(graphEventType, providerKeyListOfReceivers, messageContentJson, new WrapperSendMessageCallbackDelegate(WrapperSendMessageCallback), new IntPtr(callbackContextId), toChannel);
  }

  /// <summary>
  /// Shortest overload; toChannel and messageEventType are both left to the native side.
  /// </summary>
  public void sendMessage(int graphEventType, StringList providerKeyListOfReceivers, string messageContentJson, SendMessageCallbackDelegate callback) {
    int callbackContextId;
    lock(_callbacksLock) {
      callbackContextId = _callbackContextId++;
      _pendingCallbacks.Add(callbackContextId, callback);
    }
    _sendMessage(graphEventType, providerKeyListOfReceivers, messageContentJson, new WrapperSendMessageCallbackDelegate(WrapperSendMessageCallback), new IntPtr(callbackContextId));
  }

  /// <summary>
  /// Signature callers implement. The error is null when native code passed a zero error pointer.
  /// </summary>
  public delegate void SendMessageCallbackDelegate(bool isSuccess, Error error);
  /// <summary>
  /// Shape native code calls: the error arrives as a raw pointer and the context carries the id
  /// taken in sendMessage.
  /// </summary>
  internal delegate void WrapperSendMessageCallbackDelegate(bool isSuccess, IntPtr errorPtr, IntPtr context);

  /// <summary>
  /// Lets native code call this static method under ahead-of-time compilation. Such callbacks
  /// cannot carry an instance, which is why the id in context is used to find the caller's
  /// delegate.
  /// </summary>
  [AOT.MonoPInvokeCallback(typeof(WrapperSendMessageCallbackDelegate))]
  static void WrapperSendMessageCallback(bool isSuccess, IntPtr errorPtr, IntPtr context) {
    // A zero pointer gives the caller a null error; otherwise an Error is built from the pointer
    // through two Error constructors.
    Error error = (errorPtr == IntPtr.Zero) ? null : new Error(new Error(errorPtr, false));

    // The context was created with new IntPtr(int), so it converts back to the same int id.
    int id = context.ToInt32();
    System.Delegate pending;
    bool found;
    lock(_callbacksLock) {
      found = _pendingCallbacks.TryGetValue(id, out pending);
      // Removal happens before the delegate runs, so the entry is dropped whether the caller's
      // delegate returns or throws.
      if(found) _pendingCallbacks.Remove(id);
    }
    // An id that was never registered, or one already taken by an earlier invocation, finds
    // nothing, and that invocation is ignored.
    if(found) {
      // Any exception from the caller's delegate, including a failed cast, is caught and only its
      // message is logged through Unity's Debug.Log, so nothing propagates back into the native
      // caller.
      try {
        SendMessageCallbackDelegate callback = (SendMessageCallbackDelegate)pending;
        callback(isSuccess, error);
      } catch (Exception e) { UnityEngine.Debug.Log(e.Message); }
    }
  }

  /// <summary>
  /// Unlike the static ProviderId, this asks the native object, and its int result is cast to
  /// AuthProvider.
  /// </summary>
  public override AuthProvider providerId() {
    AuthProvider ret = (AuthProvider)TridentGraphPluginPINVOKE.LineProviderGraphInterface_providerId(swigCPtr);
    return ret;
  }

  /// <summary>
  /// The enum is cast to int for the native call; the remaining arguments pass through unchanged.
  /// </summary>
  private void _getProfile(ProfileGraphInterface.WrapperGetUserProfileCallbackDelegate callback, IntPtr context, bool isWithProviderInfo, CacheLoadControl cachePolicy) {
    TridentGraphPluginPINVOKE.LineProviderGraphInterface__getProfile__SWIG_0(swigCPtr, callback, context, isWithProviderInfo, (int)cachePolicy);
  }

  private void _getProfile(ProfileGraphInterface.WrapperGetUserProfileCallbackDelegate callback, IntPtr context, bool isWithProviderInfo) {
    TridentGraphPluginPINVOKE.LineProviderGraphInterface__getProfile__SWIG_1(swigCPtr, callback, context, isWithProviderInfo);
  }

  private void _getProfile(ProfileGraphInterface.WrapperGetUserProfileCallbackDelegate callback, IntPtr context) {
    TridentGraphPluginPINVOKE.LineProviderGraphInterface__getProfile__SWIG_2(swigCPtr, callback, context);
  }

  /// <summary>
  /// StringList.getCPtr turns the list into a handle, and a null list becomes a zero handle.
  /// </summary>
  private void _getGameFriends(StringList userKeyListOfFriends, GameFriendsGraphInterface.WrapperGetUserProfilesCallbackDelegate callback, IntPtr context, bool isWithProviderInfo, CacheLoadControl cachePolicy) {
    TridentGraphPluginPINVOKE.LineProviderGraphInterface__getGameFriends__SWIG_0(swigCPtr, StringList.getCPtr(userKeyListOfFriends), callback, context, isWithProviderInfo, (int)cachePolicy);
  // If native code recorded an exception during the call, it is taken out and thrown here, so it
  // reaches the public getGameFriends caller on the same thread.
  if (TridentGraphPluginPINVOKE.SWIGPendingException.Pending) throw TridentGraphPluginPINVOKE.SWIGPendingException.Retrieve();
  }

  private void _getGameFriends(StringList userKeyListOfFriends, GameFriendsGraphInterface.WrapperGetUserProfilesCallbackDelegate callback, IntPtr context, bool isWithProviderInfo) {
    TridentGraphPluginPINVOKE.LineProviderGraphInterface__getGameFriends__SWIG_1(swigCPtr, StringList.getCPtr(userKeyListOfFriends), callback, context, isWithProviderInfo);
  // Same pending-exception check as above, for the overload without cachePolicy.
  if (TridentGraphPluginPINVOKE.SWIGPendingException.Pending) throw TridentGraphPluginPINVOKE.SWIGPendingException.Retrieve();
  }

  private void _getGameFriends(StringList userKeyListOfFriends, GameFriendsGraphInterface.WrapperGetUserProfilesCallbackDelegate callback, IntPtr context) {
    TridentGraphPluginPINVOKE.LineProviderGraphInterface__getGameFriends__SWIG_2(swigCPtr, StringList.getCPtr(userKeyListOfFriends), callback, context);
  // Same check for the shortest key-list overload.
  if (TridentGraphPluginPINVOKE.SWIGPendingException.Pending) throw TridentGraphPluginPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The paged overloads pass no StringList and do not check for a pending exception.
  /// </summary>
  private void _getGameFriends(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context, int offset, int limit, bool isWithProviderInfo, CacheLoadControl cachePolicy) {
    TridentGraphPluginPINVOKE.LineProviderGraphInterface__getGameFriends__SWIG_3(swigCPtr, callback, context, offset, limit, isWithProviderInfo, (int)cachePolicy);
  }

  private void _getGameFriends(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context, int offset, int limit, bool isWithProviderInfo) {
    TridentGraphPluginPINVOKE.LineProviderGraphInterface__getGameFriends__SWIG_4(swigCPtr, callback, context, offset, limit, isWithProviderInfo);
  }

  private void _getGameFriends(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context, int offset, int limit) {
    TridentGraphPluginPINVOKE.LineProviderGraphInterface__getGameFriends__SWIG_5(swigCPtr, callback, context, offset, limit);
  }

  private void _getGameFriends(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context, int offset) {
    TridentGraphPluginPINVOKE.LineProviderGraphInterface__getGameFriends__SWIG_6(swigCPtr, callback, context, offset);
  }

  private void _getGameFriends(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context) {
    TridentGraphPluginPINVOKE.LineProviderGraphInterface__getGameFriends__SWIG_7(swigCPtr, callback, context);
  }

  /// <summary>
  /// Non-game-friend paging call, with cachePolicy cast to int like the others.
  /// </summary>
  private void _getNonGameFriends(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context, int offset, int limit, CacheLoadControl cachePolicy) {
    TridentGraphPluginPINVOKE.LineProviderGraphInterface__getNonGameFriends__SWIG_0(swigCPtr, callback, context, offset, limit, (int)cachePolicy);
  }

  private void _getNonGameFriends(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context, int offset, int limit) {
    TridentGraphPluginPINVOKE.LineProviderGraphInterface__getNonGameFriends__SWIG_1(swigCPtr, callback, context, offset, limit);
  }

  private void _getNonGameFriends(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context, int offset) {
    TridentGraphPluginPINVOKE.LineProviderGraphInterface__getNonGameFriends__SWIG_2(swigCPtr, callback, context, offset);
  }

  private void _getNonGameFriends(GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context) {
    TridentGraphPluginPINVOKE.LineProviderGraphInterface__getNonGameFriends__SWIG_3(swigCPtr, callback, context);
  }

  /// <summary>
  /// Key-list paging call, with the same argument order as the paged profile calls.
  /// </summary>
  private void _getGameFriendUserKeys(GameFriendsGraphInterface.WrapperGetPagingUserKeysCallbackDelegate callback, IntPtr context, int offset, int limit, CacheLoadControl cachePolicy) {
    TridentGraphPluginPINVOKE.LineProviderGraphInterface__getGameFriendUserKeys__SWIG_0(swigCPtr, callback, context, offset, limit, (int)cachePolicy);
  }

  private void _getGameFriendUserKeys(GameFriendsGraphInterface.WrapperGetPagingUserKeysCallbackDelegate callback, IntPtr context, int offset, int limit) {
    TridentGraphPluginPINVOKE.LineProviderGraphInterface__getGameFriendUserKeys__SWIG_1(swigCPtr, callback, context, offset, limit);
  }

  private void _getGameFriendUserKeys(GameFriendsGraphInterface.WrapperGetPagingUserKeysCallbackDelegate callback, IntPtr context, int offset) {
    TridentGraphPluginPINVOKE.LineProviderGraphInterface__getGameFriendUserKeys__SWIG_2(swigCPtr, callback, context, offset);
  }

  private void _getGameFriendUserKeys(GameFriendsGraphInterface.WrapperGetPagingUserKeysCallbackDelegate callback, IntPtr context) {
    TridentGraphPluginPINVOKE.LineProviderGraphInterface__getGameFriendUserKeys__SWIG_3(swigCPtr, callback, context);
  }

  /// <summary>
  /// Both the receiver list and the message strings go to native code; the strings are marshaled by
  /// the interop layer.
  /// </summary>
  private void _sendMessage(int graphEventType, StringList providerKeyListOfReceivers, string messageContentJson, WrapperSendMessageCallbackDelegate callback, IntPtr context, int toChannel, string messageEventType) {
    TridentGraphPluginPINVOKE.LineProviderGraphInterface__sendMessage__SWIG_0(swigCPtr, graphEventType, StringList.getCPtr(providerKeyListOfReceivers), messageContentJson, callback, context, toChannel, messageEventType);
  // A native exception raised during sending is rethrown here to the sendMessage caller, after its
  // callback is already in _pendingCallbacks.
  if (TridentGraphPluginPINVOKE.SWIGPendingException.Pending) throw TridentGraphPluginPINVOKE.SWIGPendingException.Retrieve();
  }

  private void _sendMessage(int graphEventType, StringList providerKeyListOfReceivers, string messageContentJson, WrapperSendMessageCallbackDelegate callback, IntPtr context, int toChannel) {
    TridentGraphPluginPINVOKE.LineProviderGraphInterface__sendMessage__SWIG_1(swigCPtr, graphEventType, StringList.getCPtr(providerKeyListOfReceivers), messageContentJson, callback, context, toChannel);
  // Same check for the overload without messageEventType.
  if (TridentGraphPluginPINVOKE.SWIGPendingException.Pending) throw TridentGraphPluginPINVOKE.SWIGPendingException.Retrieve();
  }

  private void _sendMessage(int graphEventType, StringList providerKeyListOfReceivers, string messageContentJson, WrapperSendMessageCallbackDelegate callback, IntPtr context) {
    TridentGraphPluginPINVOKE.LineProviderGraphInterface__sendMessage__SWIG_2(swigCPtr, graphEventType, StringList.getCPtr(providerKeyListOfReceivers), messageContentJson, callback, context);
  // Same check for the shortest sendMessage overload.
  if (TridentGraphPluginPINVOKE.SWIGPendingException.Pending) throw TridentGraphPluginPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
