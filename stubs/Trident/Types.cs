// Stand-in for the LINE SDK's native layer: the SDK's value types (errors, profiles, lists, device details, configuration).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Trident {

public class Error : NativeProxy {
  internal Error(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public Error(Error other) : this(NativeHandles.Of(other.native), true) {
  }

  public int getCode() {
    return ((NativeError)native).code;
  }

  public string getMessage() {
    return ((NativeError)native).message;
  }
}

public class UserProfile : NativeProxy {
  internal UserProfile(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public UserProfile(UserProfile other) : this(NativeHandles.Of(other.native), true) {
  }

  private NativeUserProfile n {
    get { return (NativeUserProfile)native; }
  }

  public string getUserKey() {
    return n.userKey;
  }

  public string getProviderKey() {
    return n.providerKey;
  }

  public string getDisplayName() {
    return n.displayName;
  }

  public string getPictureUrl() {
    return n.pictureUrl;
  }

  public AuthProvider getProviderId() {
    return n.providerId;
  }
}

public class UserProfileList : NativeProxy, IEnumerable<UserProfile> {
  internal UserProfileList(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public UserProfileList(UserProfileList other) : this(NativeHandles.Of(other.native), true) {
  }

  public IEnumerator<UserProfile> GetEnumerator() {
    foreach (NativeUserProfile profile in (List<NativeUserProfile>)native) {
      yield return new UserProfile(NativeHandles.Of(profile), true);
    }
  }

  IEnumerator IEnumerable.GetEnumerator() {
    return GetEnumerator();
  }
}

public class StringList : NativeProxy {
  internal StringList(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public StringList() : this(NativeHandles.Of(new List<string>()), true) {
  }

  public StringList(int capacity) : this(NativeHandles.Of(new List<string>(capacity)), true) {
  }

  public void Add(string x) {
    ((List<string>)native).Add(x);
  }
}

public class IntList : NativeProxy {
  internal IntList(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public IntList() : this(NativeHandles.Of(new List<int>()), true) {
  }

  public void Add(int x) {
    ((List<int>)native).Add(x);
  }
}

public class StringStringMap : NativeProxy, IEnumerable<KeyValuePair<string, string>> {
  internal StringStringMap(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public IEnumerator<KeyValuePair<string, string>> GetEnumerator() {
    return ((Dictionary<string, string>)native).GetEnumerator();
  }

  IEnumerator IEnumerable.GetEnumerator() {
    return GetEnumerator();
  }
}

public class DeviceDetails : NativeProxy {
  internal class Native {
    internal string platform, platformVersion, manufacturer, model, modelVersion, deviceIdentifier;
    internal string locale, localeLanguage, localeCountryCode;
  }

  internal DeviceDetails(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  private Native n {
    get { return (Native)native; }
  }

  public string getPlatform() { return n.platform; }
  public string getPlatformVersion() { return n.platformVersion; }
  public string getManufacturer() { return n.manufacturer; }
  public string getModel() { return n.model; }
  public string getModelVersion() { return n.modelVersion; }
  public string getDeviceIdentifier() { return n.deviceIdentifier; }
  public string getLocale() { return n.locale; }
  public string getLocaleLanguage() { return n.localeLanguage; }
  public string getLocaleCountryCode() { return n.localeCountryCode; }
  /// <summary>This machine has no advertising id.</summary>
  public string getASIdentifier() { return string.Empty; }
  public string getASIdentifierEnabled() { return "false"; }
}

/// <summary>This machine has no SIM: every telephony value is empty.</summary>
public class TelephonyDetails : NativeProxy {
  internal TelephonyDetails(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public string carrier() { return string.Empty; }
  public string mcc() { return string.Empty; }
  public string mnc() { return string.Empty; }
  public string countryCode() { return string.Empty; }
  public string operatorCode() { return string.Empty; }
}

public class TridentConfiguration : NativeProxy {
  internal class Native {
    internal string applicationIdentifier;
    internal Phase phase = Phase.ReleasePhase;
    internal DebugLevel debugLevel = DebugLevel.DebugLevelOff;
    internal TridentLanguage uiLanguage = TridentLanguage.TridentEnglish;
    internal bool offLineMode;
    internal int lcNoticeTimeoutSeconds = 30;
    internal int lineAdapterTimeoutSeconds = 30;
    internal string gcmProjectNumber = string.Empty;
    internal NetworkConfiguration.Native network = new NetworkConfiguration.Native();
    internal NeloConfiguration.Native nelo = new NeloConfiguration.Native();
  }

  internal TridentConfiguration(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public TridentConfiguration(string applicationIdentifier) : this(NativeHandles.Of(new Native()), true) {
    n.applicationIdentifier = applicationIdentifier;
  }

  private Native n {
    get { return (Native)native; }
  }

  public string getApplicationIdentifier() { return n.applicationIdentifier; }
  public void setApplicationIdentifier(string id) { n.applicationIdentifier = id; }
  public Phase getApplicationPhase() { return n.phase; }
  public TridentConfiguration setApplicationPhase(Phase phase) { n.phase = phase; return this; }
  public DebugLevel getDebugLevel() { return n.debugLevel; }
  public TridentConfiguration setDebugLevel(DebugLevel level) { n.debugLevel = level; return this; }
  public TridentLanguage getUILanguage() { return n.uiLanguage; }
  public TridentConfiguration setUILanguage(TridentLanguage language) { n.uiLanguage = language; return this; }
  public bool getOffLineMode() { return n.offLineMode; }
  public TridentConfiguration setOffLineMode(bool offline) { n.offLineMode = offline; return this; }
  public int getLCNoticeTimeoutSeconds() { return n.lcNoticeTimeoutSeconds; }
  public TridentConfiguration setLCNoticeTimeoutSeconds(int s) { n.lcNoticeTimeoutSeconds = s; return this; }
  public int getLineAdapterTimeoutSeconds() { return n.lineAdapterTimeoutSeconds; }
  public TridentConfiguration setLineAdapterTimeoutSeconds(int s) { n.lineAdapterTimeoutSeconds = s; return this; }
  public TridentConfiguration setGcmProjectNumber(string number) { n.gcmProjectNumber = number; return this; }

  public NetworkConfiguration networkConfiguration() {
    return new NetworkConfiguration(NativeHandles.Of(n.network), false);
  }

  public NetworkConfiguration getNetworkConfiguration() {
    return networkConfiguration();
  }

  public NeloConfiguration neloConfiguration() {
    return new NeloConfiguration(NativeHandles.Of(n.nelo), false);
  }
}

public class NetworkConfiguration : NativeProxy {
  internal class Native {
    internal int timeout = 30;
    internal ushort maximumOperationNumber = 4;
    internal long maximumCacheSize = 5 * 1024 * 1024;
  }

  internal NetworkConfiguration(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  private Native n {
    get { return (Native)native; }
  }

  public int getTimeOut() { return n.timeout; }
  public NetworkConfiguration setTimeout(int seconds) { n.timeout = seconds; return this; }
  public ushort getMaximumOperationNumber() { return n.maximumOperationNumber; }
  public NetworkConfiguration setMaximumOperationNumber(ushort number) { n.maximumOperationNumber = number; return this; }
  public long getMaximumCacheSize() { return n.maximumCacheSize; }
  public NetworkConfiguration setMaximumCacheSize(long bytes) { n.maximumCacheSize = bytes; return this; }
}

/// <summary>Error-report settings; the stand-in sends no report anywhere.</summary>
public class NeloConfiguration : NativeProxy {
  internal class Native {
    internal string projectName, serverDomain, stabilityKey;
    internal int serverPort;
  }

  internal NeloConfiguration(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  private Native n {
    get { return (Native)native; }
  }

  public NeloConfiguration setProjectName(string name) { n.projectName = name; return this; }
  public NeloConfiguration setServerDomain(string domain) { n.serverDomain = domain; return this; }
  public NeloConfiguration setServerPort(int port) { n.serverPort = port; return this; }
  public NeloConfiguration setStabilityKey(string key) { n.stabilityKey = key; return this; }
}

/// <summary>The app's SDK settings, by the game's deploy target.</summary>
public static class GameInfo {
  public static Phase AppPhase {
    get {
      switch (Config.Deploy) {
        case Config.DEPLOY.DEV: return Phase.SandboxPhase;
        case Config.DEPLOY.STAGE: return Phase.StagingPhase;
        default: return Phase.ReleasePhase;
      }
    }
  }

  public static DebugLevel AppDebugLevel {
    get { return Config.Deploy == Config.DEPLOY.DEV ? DebugLevel.DebugLevelDebug : DebugLevel.DebugLevelErr; }
  }

  public static TridentLanguage Language {
    get { return TridentLanguage.TridentEnglish; }
  }
}

}
