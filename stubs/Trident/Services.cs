// Stand-in for the LINE SDK's native layer: the service registry and the notice, cheat-detection, push, analytics and error-report services.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace Trident {

public class Service : NativeProxy {
  internal Service(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public virtual ServiceType type() {
    return ServiceType.ServiceTypeUnknow;
  }
}

public class ServiceManager : NativeProxy {
  private static readonly object manager = new object();
  private static readonly Dictionary<ServiceType, object> services = new Dictionary<ServiceType, object>();

  internal ServiceManager(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public static ServiceManager getInstance() {
    return new ServiceManager(NativeHandles.Of(manager), false);
  }

  /// <summary>Wraps the SDK's single instance of the service, as the SWIG wrappers do.</summary>
  public T getService<T>(ServiceType type) where T : Service {
    object service;
    if (!services.TryGetValue(type, out service)) {
      service = new object();
      services.Add(type, service);
    }
    object[] args = new object[] { NativeHandles.Of(service), false };
    return (T)Activator.CreateInstance(typeof(T), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null);
  }
}

/// <summary>
/// Notices: those published in notices.json (copied beside the program from stubs/Trident) that this user has not
/// marked read, and its white list of devices (SystemInfo.deviceUniqueIdentifier) that may play during a maintenance.
/// The read marks are kept in the data folder, which is one device and user.
/// </summary>
public class LCNoticeService : Service {
  public delegate void GetNoticeCallbackDelegate(bool isSuccess, NotificationPayload payload, Error error);
  public delegate void GetBannersCallbackDelegate(bool isSuccess, NotificationBannerInfoList bannerInfoList, Error error);

  /// <summary>The published notices; a test may point it at a file of its own.</summary>
  public static string NoticesFile = Path.Combine(AppContext.BaseDirectory, "notices.json");

  private const string READ_FILE = "TridentNoticesRead";

  private static string noticeLanguage = "en";

  internal LCNoticeService(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public override ServiceType type() {
    return ServiceType.ServiceLAN;
  }

  public string moduleVersion() {
    return "0.0.0-standin";
  }

  private static JObject Published() {
    return File.Exists(NoticesFile) ? JObject.Parse(File.ReadAllText(NoticesFile)) : new JObject();
  }

  private static string ReadFilePath {
    get { return Path.Combine(UnityEngine.Application.persistentDataPath, READ_FILE); }
  }

  private static HashSet<long> ReadMarks() {
    HashSet<long> marks = new HashSet<long>();
    if (File.Exists(ReadFilePath)) {
      foreach (string line in File.ReadAllLines(ReadFilePath)) {
        long id;
        if (long.TryParse(line, out id)) marks.Add(id);
      }
    }
    return marks;
  }

  public void getNotice(bool isRequestServer, GetNoticeCallbackDelegate callback) {
    JObject published = Published();
    NotificationPayload.Native payload = new NotificationPayload.Native();
    JObject app = published["app"] as JObject;
    if (app != null) {
      payload.appInfo.version = (string)app["version"] ?? string.Empty;
      payload.appInfo.marketAppLink = (string)app["market_app_link"] ?? string.Empty;
      payload.appInfo.marketBrowserLink = (string)app["market_browser_link"] ?? string.Empty;
    }
    HashSet<long> read = ReadMarks();
    foreach (JToken item in (published["notices"] as JArray) ?? new JArray()) {
      NotificationInfo.Native notice = new NotificationInfo.Native();
      notice.noticeId = (long?)item["id"] ?? 0;
      if (read.Contains(notice.noticeId)) continue;
      notice.type = (NotificationInfo.Type)Enum.Parse(typeof(NotificationInfo.Type), "Type" + (string)item["type"], true);
      notice.title = (string)item["title"] ?? string.Empty;
      notice.content = (string)item["content"] ?? string.Empty;
      notice.open = (long?)item["open"] ?? 0;
      notice.close = (long?)item["close"] ?? 0;
      notice.status = NotificationStatus.NotificationStatusNew;
      payload.isForceUpdate |= notice.type == NotificationInfo.Type.TypeForceUpdate;
      payload.isMaintenance |= notice.type == NotificationInfo.Type.TypeMaintenance;
      payload.notices.Add(notice);
    }
    payload.addedNoticesCount = payload.notices.Count;
    callback(true, new NotificationPayload(NativeHandles.Of(payload), true), null);
  }

  public void getNotice(bool isRequestServer, LCNoticeServiceType[] types, GetNoticeCallbackDelegate callback) {
    getNotice(isRequestServer, callback);
  }

  public void getBanners(string bannerViewId, GetBannersCallbackDelegate callback) {
    callback(true, new NotificationBannerInfoList(NativeHandles.Of(new List<NotificationBannerInfo.Native>()), true), null);
  }

  public bool isWhiteListUser() {
    JArray whiteList = Published()["white_list"] as JArray;
    return whiteList != null && whiteList.Any(device => (string)device == TridentNative.DeviceId);
  }

  public void markNotificationRead(long noticeId) {
    if (!ReadMarks().Contains(noticeId)) File.AppendAllText(ReadFilePath, noticeId + "\n");
  }

  public void setNoticeLanguage(string language) {
    noticeLanguage = language;
  }

  /// <summary>A board is a web page of the notice server; there is none here to show.</summary>
  public void showBoard(LCNoticeServiceBoardCategory category, string documentId, string title) {
    UnityEngine.Debug.Log("[Trident] showBoard " + category + " " + documentId + " (" + noticeLanguage + "): no notice board here");
  }
}

/// <summary>Cheat detection: this machine runs no cheat tool.</summary>
public class LitmusService : Service {
  public enum LitmusDetectionResult {
    LitmusNotDetected = 0,
    LitmusCheat = 1
  }

  public delegate void DetectCallbackDelegate(LitmusDetectionResult detectionResult);

  internal LitmusService(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public override ServiceType type() {
    return ServiceType.ServiceLitmus;
  }

  public string getVersion() {
    return "0.0.0-standin";
  }

  public void updatePatternData() {
  }

  public void detect(DetectCallbackDelegate callback) {
    callback(LitmusDetectionResult.LitmusNotDetected);
  }
}

/// <summary>Push: the device token registers, and the on/off status is kept per user in the data folder.</summary>
public class PushService : Service {
  public delegate void RegisterDeviceTokenCallbackDelegate(bool isSuccess, Error error);
  public delegate void GetPushStatusCallbackDelegate(bool isSuccess, PushStatus status, Error error);
  public delegate void SetPushStatusCallbackDelegate(bool isSuccess, Error error);

  internal PushService(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public override ServiceType type() {
    return ServiceType.ServicePush;
  }

  public void registerDeviceToken(RegisterDeviceTokenCallbackDelegate callback) {
    callback(true, null);
  }

  public void getPushStatus(GetPushStatusCallbackDelegate callback) {
    int value;
    callback(true, File.Exists(StatusPath) && int.TryParse(File.ReadAllText(StatusPath), out value) ? (PushStatus)value : PushStatus.PushStatusOn, null);
  }

  public void setPushStatus(PushStatus status, SetPushStatusCallbackDelegate callback) {
    File.WriteAllText(StatusPath, ((int)status).ToString());
    callback(true, null);
  }

  private static string StatusPath {
    get { return Path.Combine(UnityEngine.Application.persistentDataPath, "TridentPush." + TridentNative.UserKey); }
  }
}

/// <summary>Analytics: events are accepted and go nowhere.</summary>
public class GrowthyService : Service {
  internal GrowthyService(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public override ServiceType type() {
    return ServiceType.ServiceGrowthy;
  }

  public void startService() {
  }

  public void stopService() {
  }

  public void trackSequentialEvent(string value, string key) {
  }

  public void trackCustomizedEvent(string value, string key) {
  }

  public void flushAllEvents() {
  }

  public void flushSequentialEvents() {
  }

  public void flushCustomizedEvents() {
  }

  public void sendProfile(string profile, bool isUpdate) {
  }
}

/// <summary>Error reports: written to the log instead of the report server.</summary>
public class NeloService : Service {
  internal NeloService(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public override ServiceType type() {
    return ServiceType.ServiceNelo;
  }

  public void sendNeloLog(NeloServiceLogType type, string stability, string errorCode, string errorMessage, string location) {
    UnityEngine.Debug.Log(string.Format("[Nelo] {0} {1} {2} {3} {4}", type, stability, errorCode, errorMessage, location));
  }
}

}
