// Stand-in for the LINE SDK's native layer: the entry points of the SDK core (TridentSDK), as managed methods.
using System;
using System.Runtime.InteropServices;

namespace Trident {

internal class TridentPINVOKE {
  /// <summary>The stand-in's native calls leave no exception pending.</summary>
  internal class SWIGPendingException {
    public static bool Pending {
      get { return false; }
    }

    public static Exception Retrieve() {
      return null;
    }
  }

  private static readonly object sdk = new object();
  private static DeviceDetails.Native device;
  private static readonly object telephony = new object();

  internal static IntPtr TridentSDK_getInstance() {
    return NativeHandles.Of(sdk);
  }

  internal static string TridentSDK_HttpHeaderDeviceId_get() {
    return "X-Trident-Device-Id";
  }

  internal static string TridentSDK_HttpHeaderAppId_get() {
    return "X-Trident-App-Id";
  }

  internal static string TridentSDK__sdkVersion() {
    return "0.0.0-standin";
  }

  /// <summary>
  /// Succeeds (unless TridentNative.InitializeFails) with an empty notice payload; the credentials
  /// kept from an earlier start are loaded.
  /// </summary>
  internal static void TridentSDK__initialize(HandleRef self, HandleRef config, TridentSDK.WrapperInitializationCallbackDelegate callback, IntPtr context) {
    if (TridentNative.InitializeFails) {
      NativeError error = new NativeError((int)TridentSDK.InitializationError.ContextInitializationError, "Trident initialization failed");
      callback(false, IntPtr.Zero, NativeHandles.Of(error), context);
      NativeHandles.Free(error);
      return;
    }
    TridentNative.config = NativeHandles.Get<TridentConfiguration.Native>(config);
    TridentNative.uiLanguage = TridentNative.config.uiLanguage;
    TridentNative.LoadCredentials();
    TridentNative.initialized = true;
    NotificationPayload.Native payload = new NotificationPayload.Native();
    callback(true, NativeHandles.Of(payload), IntPtr.Zero, context);
    NativeHandles.Free(payload);
  }

  internal static void TridentSDK__setOnlineMode(HandleRef self, TridentSDK.WrapperSetOnlineModeCallbackDelegate callback, IntPtr context) {
    NotificationPayload.Native payload = new NotificationPayload.Native();
    callback(true, NativeHandles.Of(payload), IntPtr.Zero, context);
    NativeHandles.Free(payload);
  }

  internal static bool TridentSDK_isInitialized(HandleRef self) {
    return TridentNative.initialized;
  }

  internal static bool TridentSDK_isInitializing(HandleRef self) {
    return false;
  }

  internal static void TridentSDK_setUILanguage(HandleRef self, int lang) {
    TridentNative.uiLanguage = (TridentLanguage)lang;
  }

  internal static int TridentSDK_getUILanguage(HandleRef self) {
    return (int)TridentNative.uiLanguage;
  }

  internal static string TridentSDK_getAppId(HandleRef self) {
    return TridentNative.config == null ? string.Empty : TridentNative.config.applicationIdentifier;
  }

  internal static int TridentSDK_getPhase(HandleRef self) {
    return (int)(TridentNative.config == null ? Phase.ReleasePhase : TridentNative.config.phase);
  }

  /// <summary>The SDK's own servers are not used here.</summary>
  internal static string TridentSDK_getPreferedProxyServerHost(HandleRef self) {
    return string.Empty;
  }

  internal static string TridentSDK_getGameServerUrl(HandleRef self) {
    return string.Empty;
  }

  internal static string TridentSDK_getSecureGameServerUrl(HandleRef self) {
    return string.Empty;
  }

  internal static string TridentSDK_getCdnServerUrl(HandleRef self) {
    return string.Empty;
  }

  internal static long TridentSDK_getCurrentNetworkCacheSize(HandleRef self) {
    return 0;
  }

  internal static long TridentSDK_getMaxNetworkCacheSize(HandleRef self) {
    return TridentNative.config == null ? 0 : TridentNative.config.network.maximumCacheSize;
  }

  internal static void TridentSDK_clearNetworkCache(HandleRef self) {
  }

  internal static string TridentSDK_getUUID(HandleRef self) {
    return TridentNative.Uuid;
  }

  internal static IntPtr TridentSDK_getDeviceDetails(HandleRef self) {
    if (device == null) device = TridentNative.Device();
    return NativeHandles.Of(device);
  }

  internal static IntPtr TridentSDK_getTelephonyDetails(HandleRef self) {
    return NativeHandles.Of(telephony);
  }

  internal static bool TridentSDK_isOfflineMode(HandleRef self) {
    return TridentNative.config != null && TridentNative.config.offLineMode;
  }

  internal static string TridentSDK__getApplicationUUID(HandleRef self) {
    return TridentNative.applicationUUID;
  }

  internal static bool TridentSDK__setApplicationUUID(HandleRef self, string uuid) {
    TridentNative.applicationUUID = uuid;
    return true;
  }
}

}
