// Stand-in for the LINE SDK's native layer: the handle table behind the SWIG pointers and the SDK's state (device, sign-in, friends).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Trident {

/// <summary>
/// The "native memory": every IntPtr a SWIG wrapper holds is a key of this table.
/// </summary>
internal static class NativeHandles {
  private static readonly object _lock = new object();
  private static readonly Dictionary<long, object> _objects = new Dictionary<long, object>();
  private static readonly Dictionary<object, long> _ids = new Dictionary<object, long>(ReferenceEqualityComparer.Instance);
  private static long _nextId = 1;

  /// <summary>The handle of obj, registering it on first use; null gives IntPtr.Zero.</summary>
  internal static IntPtr Of(object obj) {
    if (obj == null) return IntPtr.Zero;
    lock (_lock) {
      long id;
      if (!_ids.TryGetValue(obj, out id)) {
        id = _nextId++;
        _ids.Add(obj, id);
        _objects.Add(id, obj);
      }
      return new IntPtr(id);
    }
  }

  internal static object Get(IntPtr cPtr) {
    lock (_lock) {
      object obj;
      return _objects.TryGetValue(cPtr.ToInt64(), out obj) ? obj : null;
    }
  }

  internal static T Get<T>(HandleRef cPtr) where T : class {
    return Get(cPtr.Handle) as T;
  }

  /// <summary>Deletes the native objects (their handles become invalid).</summary>
  internal static void Free(params object[] objs) {
    lock (_lock) {
      foreach (object obj in objs) {
        long id;
        if (obj != null && _ids.TryGetValue(obj, out id)) {
          _ids.Remove(obj);
          _objects.Remove(id);
        }
      }
    }
  }
}

/// <summary>
/// SWIG shape shared by the stand-in's SDK types: a handle into NativeHandles, and the native
/// object it points at. An owning wrapper deletes that object on Dispose.
/// </summary>
public abstract class NativeProxy : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;
  internal readonly object native;

  internal NativeProxy(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
    native = NativeHandles.Get(cPtr);
  }

  internal static HandleRef getCPtr(NativeProxy obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~NativeProxy() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          NativeHandles.Free(native);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }
}

/// <summary>A user profile as the native SDK holds it.</summary>
internal class NativeUserProfile {
  internal string userKey = string.Empty;
  internal string providerKey = string.Empty;
  internal string displayName = string.Empty;
  internal string pictureUrl = string.Empty;
  internal AuthProvider providerId = AuthProvider.AuthProviderNone;
}

/// <summary>An SDK error (code and message).</summary>
internal class NativeError {
  internal int code;
  internal string message;

  internal NativeError(int code, string message) {
    this.code = code;
    this.message = message;
  }
}

/// <summary>
/// The SDK's state on this machine. Sign-in keys are derived from SystemInfo.deviceUniqueIdentifier,
/// so each persistent data folder is its own device and user; the signed-in provider is kept in a
/// file there, as the SDK keeps its credentials across starts. Friends come from friends.json.
/// </summary>
public static class TridentNative {
  /// <summary>Test switch: when set, TridentSDK.initialize reports failure. Only tests set it.</summary>
  public static bool InitializeFails = false;

  private const string AUTH_FILE = "TridentAuth";
  private const string FRIENDS_FILE = "friends.json";

  internal static bool initialized = false;
  internal static TridentConfiguration.Native config;
  internal static TridentLanguage uiLanguage = TridentLanguage.TridentEnglish;
  internal static string applicationUUID = string.Empty;

  // Auth
  internal static AuthProvider provider = AuthProvider.AuthProviderNone;
  internal static string accessToken = string.Empty;
  internal static long accessTokenCreatedTime = 0;
  internal static AuthManager.CredentialsChangedCallbackDelegate credentialsChanged;
  internal static AuthManager.AuthResetGuestUserHandlerDelegate resetGuestUserHandler;
  internal static AuthManager.AuthUserDataMigrationHandlerDelegate dataMigrationHandler;

  private static List<NativeUserProfile> _gameFriends;
  private static List<NativeUserProfile> _nonGameFriends;

  internal static string DeviceId {
    get { return UnityEngine.SystemInfo.deviceUniqueIdentifier; }
  }

  internal static string Hash(string text) {
    using (MD5 md5 = MD5.Create()) {
      return Convert.ToHexString(md5.ComputeHash(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
    }
  }

  internal static string Uuid {
    get {
      using (MD5 md5 = MD5.Create()) {
        return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(DeviceId))).ToString();
      }
    }
  }

  private static string AuthFilePath {
    get { return Path.Combine(UnityEngine.Application.persistentDataPath, AUTH_FILE); }
  }

  internal static bool IsSignedIn {
    get { return provider != AuthProvider.AuthProviderNone; }
  }

  internal static string UserKey {
    get { return IsSignedIn ? "T" + Hash(DeviceId) : string.Empty; }
  }

  internal static string ProviderKey {
    get {
      if (provider == AuthProvider.AuthProviderLINE) return "U" + Hash(DeviceId + ":line");
      if (provider == AuthProvider.AuthProviderGuest) return "G" + Hash(DeviceId + ":guest");
      return string.Empty;
    }
  }

  internal static string ProviderToken {
    get { return IsSignedIn ? "PT" + Hash(ProviderKey + accessTokenCreatedTime) : string.Empty; }
  }

  internal static NativeUserProfile Me {
    get {
      NativeUserProfile me = new NativeUserProfile();
      me.userKey = UserKey;
      me.providerKey = ProviderKey;
      me.providerId = provider;
      me.displayName = (provider == AuthProvider.AuthProviderLINE) ? Environment.UserName : "ME";
      me.pictureUrl = (provider == AuthProvider.AuthProviderLINE) ? Config.SERVER_URL + "profile/" + ProviderKey : string.Empty;
      return me;
    }
  }

  /// <summary>The SDK's details of this machine.</summary>
  internal static DeviceDetails.Native Device() {
    CultureInfo culture = CultureInfo.CurrentCulture;
    bool known = !string.IsNullOrEmpty(culture.Name);
    DeviceDetails.Native d = new DeviceDetails.Native();
    d.platform = Environment.OSVersion.Platform.ToString();
    d.platformVersion = Environment.OSVersion.Version.ToString();
    d.manufacturer = RuntimeInformation.OSArchitecture.ToString();
    d.model = Environment.MachineName;
    d.modelVersion = RuntimeInformation.OSDescription;
    d.deviceIdentifier = DeviceId;
    d.localeLanguage = known ? culture.TwoLetterISOLanguageName : "en";
    d.localeCountryCode = (known && !culture.IsNeutralCulture) ? new RegionInfo(culture.Name).TwoLetterISORegionName : "US";
    d.locale = d.localeLanguage + "_" + d.localeCountryCode;
    return d;
  }

  /// <summary>Called by initialize: the credentials kept from an earlier start come back.</summary>
  internal static void LoadCredentials() {
    provider = AuthProvider.AuthProviderNone;
    if (File.Exists(AuthFilePath)) {
      int value;
      if (int.TryParse(File.ReadAllText(AuthFilePath), out value)) provider = (AuthProvider)value;
      NewAccessToken();
    }
  }

  internal static void NewAccessToken() {
    accessTokenCreatedTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    accessToken = "AT" + Hash(UserKey + ":" + accessTokenCreatedTime);
  }

  internal static void SignIn(AuthProvider inProvider) {
    provider = inProvider;
    NewAccessToken();
    File.WriteAllText(AuthFilePath, ((int)provider).ToString());
    RaiseCredentialsChanged();
  }

  internal static void SignOut() {
    provider = AuthProvider.AuthProviderNone;
    accessToken = string.Empty;
    accessTokenCreatedTime = 0;
    if (File.Exists(AuthFilePath)) File.Delete(AuthFilePath);
    RaiseCredentialsChanged();
  }

  internal static void RaiseCredentialsChanged() {
    if (credentialsChanged != null) {
      credentialsChanged(IsSignedIn, UserKey, provider, ProviderKey, ProviderToken);
    }
  }

  /// <summary>Friends of the LINE account (a guest has none).</summary>
  internal static List<NativeUserProfile> GameFriends {
    get {
      LoadFriends();
      return (provider == AuthProvider.AuthProviderLINE) ? _gameFriends : new List<NativeUserProfile>();
    }
  }

  internal static List<NativeUserProfile> NonGameFriends {
    get {
      LoadFriends();
      return (provider == AuthProvider.AuthProviderLINE) ? _nonGameFriends : new List<NativeUserProfile>();
    }
  }

  private static void LoadFriends() {
    if (_gameFriends != null) return;
    _gameFriends = new List<NativeUserProfile>();
    _nonGameFriends = new List<NativeUserProfile>();
    string path = Path.Combine(AppContext.BaseDirectory, FRIENDS_FILE);
    if (!File.Exists(path)) return;
    JObject root = JObject.Parse(File.ReadAllText(path));
    ReadFriends(root["game_friends"] as JArray, _gameFriends);
    ReadFriends(root["non_game_friends"] as JArray, _nonGameFriends);
  }

  private static void ReadFriends(JArray items, List<NativeUserProfile> into) {
    if (items == null) return;
    foreach (JToken item in items) {
      NativeUserProfile p = new NativeUserProfile();
      p.userKey = (string)item["user_key"] ?? string.Empty;
      p.providerKey = (string)item["provider_key"] ?? string.Empty;
      p.displayName = (string)item["display_name"] ?? string.Empty;
      p.pictureUrl = item["picture_url"] != null ? Config.SERVER_URL + (string)item["picture_url"] : string.Empty;
      p.providerId = AuthProvider.AuthProviderLINE;
      into.Add(p);
    }
  }
}

}
