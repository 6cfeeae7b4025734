// Stand-in for the LINE SDK's native layer: the entry points of the graph plugin (the signed-in profile, friends from friends.json, LINE messages).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Trident {

internal class TridentGraphPluginPINVOKE {
  /// <summary>The stand-in's native calls leave no exception pending.</summary>
  internal class SWIGPendingException {
    /// <summary>
    /// This stub never reports a pending exception, unlike SWIG's generated class, where Pending is
    /// true after the native code has set an exception for the wrapper to throw.
    /// </summary>
    public static bool Pending {
      get { return false; }
    }

    /// <summary>
    /// Here this always gives null. In SWIG's generated class, Retrieve hands back the exception
    /// the native code set, and clears it.
    /// </summary>
    public static Exception Retrieve() {
      return null;
    }
  }

  /// <summary>A paged answer (GraphProfileResponse or GraphKeyResponse) as the plugin holds it.</summary>
  private class GraphResponse {
    internal int offset, limit, count, total;
    internal object list;
  }

  /// <summary>A GraphProvider made from managed code; its providerId may come from a managed override.</summary>
  private class ManagedProvider {
    internal GraphProvider.SwigDelegateGraphProvider_0 providerId;
  }

  private const int GRAPH_OFFSET_MIN = 0;
  private const int GRAPH_LIMIT_MAX = 100;
  private const int DEFAULT_MESSAGE_CHANNEL = 0;
  private static readonly IntPtr DEFAULT_MESSAGE_EVENT_TYPE = Marshal.StringToHGlobalAnsi("message");

  private static readonly object profileInterface = new object();
  private static readonly object gameFriendsInterface = new object();
  private static readonly object nonGameFriendsInterface = new object();
  private static readonly object lineProvider = new object();

  private static NativeError InvalidCredential() {
    return new NativeError((int)GraphService.GraphServiceErrors.InvalidCredentialError, "not signed in");
  }

  // GraphService

  internal static IntPtr GraphService_SWIGUpcast(IntPtr cPtr) {
    return cPtr;
  }

  internal static int GraphService_type(HandleRef self) {
    return (int)ServiceType.ServiceGraph;
  }

  internal static string GraphService__moduleVersion() {
    return "0.0.0-standin";
  }

  internal static void GraphService_setDebugLevel(HandleRef self, int level) {
  }

  internal static int GraphService_GRAPH_OFFSET_MIN_get() {
    return GRAPH_OFFSET_MIN;
  }

  internal static int GraphService_GRAPH_LIMIT_MAX_get() {
    return GRAPH_LIMIT_MAX;
  }

  internal static int GraphService_DEFAULT_MESSAGE_CHANNEL_get() {
    return DEFAULT_MESSAGE_CHANNEL;
  }

  internal static IntPtr GraphService_DEFAULT_MESSAGE_EVENT_TYPE_get() {
    return DEFAULT_MESSAGE_EVENT_TYPE;
  }

  internal static IntPtr GraphService__getGraphInterface_Profile(HandleRef self) {
    return NativeHandles.Of(profileInterface);
  }

  internal static IntPtr GraphService__getGraphInterface_GameFriends(HandleRef self) {
    return NativeHandles.Of(gameFriendsInterface);
  }

  internal static IntPtr GraphService__getGraphInterface_NonGameFriends(HandleRef self) {
    return NativeHandles.Of(nonGameFriendsInterface);
  }

  /// <summary>The LINE provider, while a LINE account is signed in.</summary>
  internal static IntPtr GraphService_getCurrentGraphProvider(HandleRef self) {
    return TridentNative.provider == AuthProvider.AuthProviderLINE ? NativeHandles.Of(lineProvider) : IntPtr.Zero;
  }

  // GraphProvider / LineProviderGraphInterface

  internal static IntPtr new_GraphProvider() {
    return NativeHandles.Of(new ManagedProvider());
  }

  internal static void GraphProvider_director_connect(HandleRef self, GraphProvider.SwigDelegateGraphProvider_0 delegate0) {
    NativeHandles.Get<ManagedProvider>(self).providerId = delegate0;
  }

  internal static int GraphProvider_providerId(HandleRef self) {
    object provider = NativeHandles.Get<object>(self);
    if (provider == lineProvider) return (int)AuthProvider.AuthProviderLINE;
    ManagedProvider managed = provider as ManagedProvider;
    return (managed != null && managed.providerId != null) ? managed.providerId() : (int)AuthProvider.AuthProviderNone;
  }

  internal static IntPtr LineProviderGraphInterface_SWIGUpcast(IntPtr cPtr) {
    return cPtr;
  }

  internal static int LineProviderGraphInterface_providerId(HandleRef self) {
    return (int)AuthProvider.AuthProviderLINE;
  }

  // Profile

  /// <summary>The signed-in account's profile.</summary>
  private static void GetProfile(ProfileGraphInterface.WrapperGetUserProfileCallbackDelegate callback, IntPtr context) {
    if (!TridentNative.IsSignedIn) {
      NativeError error = InvalidCredential();
      callback(false, false, IntPtr.Zero, NativeHandles.Of(error), context);
      NativeHandles.Free(error);
      return;
    }
    NativeUserProfile me = TridentNative.Me;
    callback(true, false, NativeHandles.Of(me), IntPtr.Zero, context);
    NativeHandles.Free(me);
  }

  internal static void ProfileGraphInterface__getProfile__SWIG_0(HandleRef self, ProfileGraphInterface.WrapperGetUserProfileCallbackDelegate callback, IntPtr context, bool isWithProviderInfo, int cachePolicy) {
    GetProfile(callback, context);
  }

  internal static void ProfileGraphInterface__getProfile__SWIG_1(HandleRef self, ProfileGraphInterface.WrapperGetUserProfileCallbackDelegate callback, IntPtr context, bool isWithProviderInfo) {
    GetProfile(callback, context);
  }

  internal static void ProfileGraphInterface__getProfile__SWIG_2(HandleRef self, ProfileGraphInterface.WrapperGetUserProfileCallbackDelegate callback, IntPtr context) {
    GetProfile(callback, context);
  }

  internal static void LineProviderGraphInterface__getProfile__SWIG_0(HandleRef self, ProfileGraphInterface.WrapperGetUserProfileCallbackDelegate callback, IntPtr context, bool isWithProviderInfo, int cachePolicy) {
    GetProfile(callback, context);
  }

  internal static void LineProviderGraphInterface__getProfile__SWIG_1(HandleRef self, ProfileGraphInterface.WrapperGetUserProfileCallbackDelegate callback, IntPtr context, bool isWithProviderInfo) {
    GetProfile(callback, context);
  }

  internal static void LineProviderGraphInterface__getProfile__SWIG_2(HandleRef self, ProfileGraphInterface.WrapperGetUserProfileCallbackDelegate callback, IntPtr context) {
    GetProfile(callback, context);
  }

  // Friends

  /// <summary>The profiles of the game friends whose user keys are listed.</summary>
  private static void GetGameFriends(HandleRef userKeyListOfFriends, GameFriendsGraphInterface.WrapperGetUserProfilesCallbackDelegate callback, IntPtr context) {
    List<string> keys = NativeHandles.Get<List<string>>(userKeyListOfFriends) ?? new List<string>();
    List<NativeUserProfile> profiles = TridentNative.GameFriends.Where(friend => keys.Contains(friend.userKey)).ToList();
    callback(true, false, NativeHandles.Of(profiles), IntPtr.Zero, context);
    NativeHandles.Free(profiles);
  }

  /// <summary>One page of a friend list: at most limit entries from offset on.</summary>
  private static void GetPage(List<NativeUserProfile> friends, int offset, int limit, GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context) {
    GraphResponse response = new GraphResponse();
    List<NativeUserProfile> page = friends.Skip(offset).Take(limit).ToList();
    response.offset = offset;
    response.limit = limit;
    response.count = page.Count;
    response.total = friends.Count;
    response.list = page;
    callback(true, false, NativeHandles.Of(response), IntPtr.Zero, context);
    NativeHandles.Free(response, page);
  }

  /// <summary>One page of the game friends' user keys.</summary>
  private static void GetKeyPage(int offset, int limit, GameFriendsGraphInterface.WrapperGetPagingUserKeysCallbackDelegate callback, IntPtr context) {
    List<NativeUserProfile> friends = TridentNative.GameFriends;
    GraphResponse response = new GraphResponse();
    List<string> page = friends.Skip(offset).Take(limit).Select(friend => friend.userKey).ToList();
    response.offset = offset;
    response.limit = limit;
    response.count = page.Count;
    response.total = friends.Count;
    response.list = page;
    callback(true, false, NativeHandles.Of(response), IntPtr.Zero, context);
    NativeHandles.Free(response, page);
  }

  internal static void GameFriendsGraphInterface__getGameFriends__SWIG_0(HandleRef self, HandleRef userKeyListOfFriends, GameFriendsGraphInterface.WrapperGetUserProfilesCallbackDelegate callback, IntPtr context, bool isWithProviderInfo, int cachePolicy) {
    GetGameFriends(userKeyListOfFriends, callback, context);
  }

  internal static void GameFriendsGraphInterface__getGameFriends__SWIG_1(HandleRef self, HandleRef userKeyListOfFriends, GameFriendsGraphInterface.WrapperGetUserProfilesCallbackDelegate callback, IntPtr context, bool isWithProviderInfo) {
    GetGameFriends(userKeyListOfFriends, callback, context);
  }

  internal static void GameFriendsGraphInterface__getGameFriends__SWIG_2(HandleRef self, HandleRef userKeyListOfFriends, GameFriendsGraphInterface.WrapperGetUserProfilesCallbackDelegate callback, IntPtr context) {
    GetGameFriends(userKeyListOfFriends, callback, context);
  }

  internal static void GameFriendsGraphInterface__getGameFriends__SWIG_3(HandleRef self, GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context, int offset, int limit, bool isWithProviderInfo, int cachePolicy) {
    GetPage(TridentNative.GameFriends, offset, limit, callback, context);
  }

  internal static void GameFriendsGraphInterface__getGameFriends__SWIG_4(HandleRef self, GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context, int offset, int limit, bool isWithProviderInfo) {
    GetPage(TridentNative.GameFriends, offset, limit, callback, context);
  }

  internal static void GameFriendsGraphInterface__getGameFriends__SWIG_5(HandleRef self, GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context, int offset, int limit) {
    GetPage(TridentNative.GameFriends, offset, limit, callback, context);
  }

  internal static void GameFriendsGraphInterface__getGameFriends__SWIG_6(HandleRef self, GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context, int offset) {
    GetPage(TridentNative.GameFriends, offset, GRAPH_LIMIT_MAX, callback, context);
  }

  internal static void GameFriendsGraphInterface__getGameFriends__SWIG_7(HandleRef self, GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context) {
    GetPage(TridentNative.GameFriends, GRAPH_OFFSET_MIN, GRAPH_LIMIT_MAX, callback, context);
  }

  internal static void GameFriendsGraphInterface__getGameFriendUserKeys__SWIG_0(HandleRef self, GameFriendsGraphInterface.WrapperGetPagingUserKeysCallbackDelegate callback, IntPtr context, int offset, int limit, int cachePolicy) {
    GetKeyPage(offset, limit, callback, context);
  }

  internal static void GameFriendsGraphInterface__getGameFriendUserKeys__SWIG_1(HandleRef self, GameFriendsGraphInterface.WrapperGetPagingUserKeysCallbackDelegate callback, IntPtr context, int offset, int limit) {
    GetKeyPage(offset, limit, callback, context);
  }

  internal static void GameFriendsGraphInterface__getGameFriendUserKeys__SWIG_2(HandleRef self, GameFriendsGraphInterface.WrapperGetPagingUserKeysCallbackDelegate callback, IntPtr context, int offset) {
    GetKeyPage(offset, GRAPH_LIMIT_MAX, callback, context);
  }

  internal static void GameFriendsGraphInterface__getGameFriendUserKeys__SWIG_3(HandleRef self, GameFriendsGraphInterface.WrapperGetPagingUserKeysCallbackDelegate callback, IntPtr context) {
    GetKeyPage(GRAPH_OFFSET_MIN, GRAPH_LIMIT_MAX, callback, context);
  }

  internal static void NonGameFriendsGraphInterface__getNonGameFriends__SWIG_0(HandleRef self, GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context, int offset, int limit, int cachePolicy) {
    GetPage(TridentNative.NonGameFriends, offset, limit, callback, context);
  }

  internal static void NonGameFriendsGraphInterface__getNonGameFriends__SWIG_1(HandleRef self, GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context, int offset, int limit) {
    GetPage(TridentNative.NonGameFriends, offset, limit, callback, context);
  }

  internal static void NonGameFriendsGraphInterface__getNonGameFriends__SWIG_2(HandleRef self, GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context, int offset) {
    GetPage(TridentNative.NonGameFriends, offset, GRAPH_LIMIT_MAX, callback, context);
  }

  internal static void NonGameFriendsGraphInterface__getNonGameFriends__SWIG_3(HandleRef self, GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context) {
    GetPage(TridentNative.NonGameFriends, GRAPH_OFFSET_MIN, GRAPH_LIMIT_MAX, callback, context);
  }

  internal static void LineProviderGraphInterface__getGameFriends__SWIG_0(HandleRef self, HandleRef userKeyListOfFriends, GameFriendsGraphInterface.WrapperGetUserProfilesCallbackDelegate callback, IntPtr context, bool isWithProviderInfo, int cachePolicy) {
    GetGameFriends(userKeyListOfFriends, callback, context);
  }

  internal static void LineProviderGraphInterface__getGameFriends__SWIG_1(HandleRef self, HandleRef userKeyListOfFriends, GameFriendsGraphInterface.WrapperGetUserProfilesCallbackDelegate callback, IntPtr context, bool isWithProviderInfo) {
    GetGameFriends(userKeyListOfFriends, callback, context);
  }

  internal static void LineProviderGraphInterface__getGameFriends__SWIG_2(HandleRef self, HandleRef userKeyListOfFriends, GameFriendsGraphInterface.WrapperGetUserProfilesCallbackDelegate callback, IntPtr context) {
    GetGameFriends(userKeyListOfFriends, callback, context);
  }

  internal static void LineProviderGraphInterface__getGameFriends__SWIG_3(HandleRef self, GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context, int offset, int limit, bool isWithProviderInfo, int cachePolicy) {
    GetPage(TridentNative.GameFriends, offset, limit, callback, context);
  }

  internal static void LineProviderGraphInterface__getGameFriends__SWIG_4(HandleRef self, GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context, int offset, int limit, bool isWithProviderInfo) {
    GetPage(TridentNative.GameFriends, offset, limit, callback, context);
  }

  internal static void LineProviderGraphInterface__getGameFriends__SWIG_5(HandleRef self, GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context, int offset, int limit) {
    GetPage(TridentNative.GameFriends, offset, limit, callback, context);
  }

  internal static void LineProviderGraphInterface__getGameFriends__SWIG_6(HandleRef self, GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context, int offset) {
    GetPage(TridentNative.GameFriends, offset, GRAPH_LIMIT_MAX, callback, context);
  }

  internal static void LineProviderGraphInterface__getGameFriends__SWIG_7(HandleRef self, GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context) {
    GetPage(TridentNative.GameFriends, GRAPH_OFFSET_MIN, GRAPH_LIMIT_MAX, callback, context);
  }

  internal static void LineProviderGraphInterface__getNonGameFriends__SWIG_0(HandleRef self, GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context, int offset, int limit, int cachePolicy) {
    GetPage(TridentNative.NonGameFriends, offset, limit, callback, context);
  }

  internal static void LineProviderGraphInterface__getNonGameFriends__SWIG_1(HandleRef self, GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context, int offset, int limit) {
    GetPage(TridentNative.NonGameFriends, offset, limit, callback, context);
  }

  internal static void LineProviderGraphInterface__getNonGameFriends__SWIG_2(HandleRef self, GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context, int offset) {
    GetPage(TridentNative.NonGameFriends, offset, GRAPH_LIMIT_MAX, callback, context);
  }

  internal static void LineProviderGraphInterface__getNonGameFriends__SWIG_3(HandleRef self, GameFriendsGraphInterface.WrapperGetPagingUserProfilesCallbackDelegate callback, IntPtr context) {
    GetPage(TridentNative.NonGameFriends, GRAPH_OFFSET_MIN, GRAPH_LIMIT_MAX, callback, context);
  }

  internal static void LineProviderGraphInterface__getGameFriendUserKeys__SWIG_0(HandleRef self, GameFriendsGraphInterface.WrapperGetPagingUserKeysCallbackDelegate callback, IntPtr context, int offset, int limit, int cachePolicy) {
    GetKeyPage(offset, limit, callback, context);
  }

  internal static void LineProviderGraphInterface__getGameFriendUserKeys__SWIG_1(HandleRef self, GameFriendsGraphInterface.WrapperGetPagingUserKeysCallbackDelegate callback, IntPtr context, int offset, int limit) {
    GetKeyPage(offset, limit, callback, context);
  }

  internal static void LineProviderGraphInterface__getGameFriendUserKeys__SWIG_2(HandleRef self, GameFriendsGraphInterface.WrapperGetPagingUserKeysCallbackDelegate callback, IntPtr context, int offset) {
    GetKeyPage(offset, GRAPH_LIMIT_MAX, callback, context);
  }

  internal static void LineProviderGraphInterface__getGameFriendUserKeys__SWIG_3(HandleRef self, GameFriendsGraphInterface.WrapperGetPagingUserKeysCallbackDelegate callback, IntPtr context) {
    GetKeyPage(GRAPH_OFFSET_MIN, GRAPH_LIMIT_MAX, callback, context);
  }

  // Messages

  /// <summary>A LINE message is accepted while a LINE account is signed in.</summary>
  private static void SendMessage(int graphEventType, HandleRef providerKeyListOfReceivers, string messageContentJson, LineProviderGraphInterface.WrapperSendMessageCallbackDelegate callback, IntPtr context) {
    if (TridentNative.provider != AuthProvider.AuthProviderLINE) {
      NativeError error = InvalidCredential();
      callback(false, NativeHandles.Of(error), context);
      NativeHandles.Free(error);
      return;
    }
    List<string> receivers = NativeHandles.Get<List<string>>(providerKeyListOfReceivers) ?? new List<string>();
    UnityEngine.Debug.Log(string.Format("[LINE] message {0} to {1}", (GraphEventType)graphEventType, string.Join(",", receivers)));
    callback(true, IntPtr.Zero, context);
  }

  internal static void LineProviderGraphInterface__sendMessage__SWIG_0(HandleRef self, int graphEventType, HandleRef providerKeyListOfReceivers, string messageContentJson, LineProviderGraphInterface.WrapperSendMessageCallbackDelegate callback, IntPtr context, int toChannel, string messageEventType) {
    SendMessage(graphEventType, providerKeyListOfReceivers, messageContentJson, callback, context);
  }

  internal static void LineProviderGraphInterface__sendMessage__SWIG_1(HandleRef self, int graphEventType, HandleRef providerKeyListOfReceivers, string messageContentJson, LineProviderGraphInterface.WrapperSendMessageCallbackDelegate callback, IntPtr context, int toChannel) {
    SendMessage(graphEventType, providerKeyListOfReceivers, messageContentJson, callback, context);
  }

  internal static void LineProviderGraphInterface__sendMessage__SWIG_2(HandleRef self, int graphEventType, HandleRef providerKeyListOfReceivers, string messageContentJson, LineProviderGraphInterface.WrapperSendMessageCallbackDelegate callback, IntPtr context) {
    SendMessage(graphEventType, providerKeyListOfReceivers, messageContentJson, callback, context);
  }

  // GraphProfileResponse / GraphKeyResponse

  internal static IntPtr new_GraphProfileResponse() {
    GraphResponse response = new GraphResponse();
    response.list = new List<NativeUserProfile>();
    return NativeHandles.Of(response);
  }

  internal static IntPtr new_GraphKeyResponse() {
    GraphResponse response = new GraphResponse();
    response.list = new List<string>();
    return NativeHandles.Of(response);
  }

  internal static void delete_GraphProfileResponse(HandleRef self) {
    GraphResponse response = Response(self);
    NativeHandles.Free(response, response.list);
  }

  internal static void delete_GraphKeyResponse(HandleRef self) {
    GraphResponse response = Response(self);
    NativeHandles.Free(response, response.list);
  }

  private static GraphResponse Response(HandleRef self) {
    return NativeHandles.Get<GraphResponse>(self);
  }

  internal static int GraphProfileResponse_offset_get(HandleRef self) { return Response(self).offset; }
  internal static void GraphProfileResponse_offset_set(HandleRef self, int value) { Response(self).offset = value; }
  internal static int GraphProfileResponse_limit_get(HandleRef self) { return Response(self).limit; }
  internal static void GraphProfileResponse_limit_set(HandleRef self, int value) { Response(self).limit = value; }
  internal static int GraphProfileResponse_count_get(HandleRef self) { return Response(self).count; }
  internal static void GraphProfileResponse_count_set(HandleRef self, int value) { Response(self).count = value; }
  internal static int GraphProfileResponse_total_get(HandleRef self) { return Response(self).total; }
  internal static void GraphProfileResponse_total_set(HandleRef self, int value) { Response(self).total = value; }

  internal static IntPtr GraphProfileResponse_userProfiles_get(HandleRef self) {
    return NativeHandles.Of(Response(self).list);
  }

  /// <summary>The list is copied into the response, as the native assignment does.</summary>
  internal static void GraphProfileResponse_userProfiles_set(HandleRef self, HandleRef value) {
    List<NativeUserProfile> profiles = NativeHandles.Get<List<NativeUserProfile>>(value);
    ((List<NativeUserProfile>)Response(self).list).Clear();
    if (profiles != null) ((List<NativeUserProfile>)Response(self).list).AddRange(profiles);
  }

  internal static int GraphKeyResponse_offset_get(HandleRef self) { return Response(self).offset; }
  internal static void GraphKeyResponse_offset_set(HandleRef self, int value) { Response(self).offset = value; }
  internal static int GraphKeyResponse_limit_get(HandleRef self) { return Response(self).limit; }
  internal static void GraphKeyResponse_limit_set(HandleRef self, int value) { Response(self).limit = value; }
  internal static int GraphKeyResponse_count_get(HandleRef self) { return Response(self).count; }
  internal static void GraphKeyResponse_count_set(HandleRef self, int value) { Response(self).count = value; }
  internal static int GraphKeyResponse_total_get(HandleRef self) { return Response(self).total; }
  internal static void GraphKeyResponse_total_set(HandleRef self, int value) { Response(self).total = value; }

  internal static IntPtr GraphKeyResponse_userKeys_get(HandleRef self) {
    return NativeHandles.Of(Response(self).list);
  }

  internal static void GraphKeyResponse_userKeys_set(HandleRef self, HandleRef value) {
    List<string> keys = NativeHandles.Get<List<string>>(value);
    ((List<string>)Response(self).list).Clear();
    if (keys != null) ((List<string>)Response(self).list).AddRange(keys);
  }
}

}
