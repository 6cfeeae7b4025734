// Stand-in for the LINE SDK's native layer: the notice payload types (LCNoticeService fills them from notices.json; no banners are published here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Trident {

public enum NotificationStatus {
  NotificationStatusUnknown = 0,
  NotificationStatusNew = 1,
  NotificationStatusRead = 2
}

public enum NotificationBannerType {
  NotificationBannerUnknown = 0,
  NotificationBannerImage = 1,
  NotificationBannerText = 2
}

public class NotificationPayload : NativeProxy {
  internal class Native {
    internal int addedNoticesCount = 0;
    internal bool isForceUpdate = false;
    internal bool isMaintenance = false;
    internal NotificationAppInfo.Native appInfo = new NotificationAppInfo.Native();
    internal List<NotificationInfo.Native> notices = new List<NotificationInfo.Native>();
  }

  internal NotificationPayload(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public NotificationPayload(NotificationPayload other) : this(NativeHandles.Of(other.native), true) {
  }

  private Native n {
    get { return (Native)native; }
  }

  public int getAddedNoticesCount() { return n.addedNoticesCount; }
  public bool getIsForceUpdate() { return n.isForceUpdate; }
  public bool getIsMaintenance() { return n.isMaintenance; }

  public NotificationAppInfo getAppInfo() {
    return new NotificationAppInfo(NativeHandles.Of(n.appInfo), true);
  }

  public NotificationInfoList getNotificationInfoList() {
    return new NotificationInfoList(NativeHandles.Of(n.notices), true);
  }
}

public class NotificationAppInfo : NativeProxy {
  internal class Native {
    internal string version = string.Empty;
    internal string marketAppLink = string.Empty;
    internal string marketBrowserLink = string.Empty;
    internal Dictionary<string, string> extras = new Dictionary<string, string>();
  }

  internal NotificationAppInfo(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  private Native n {
    get { return (Native)native; }
  }

  public string getVersion() { return n.version; }
  public string getMarketAppLink() { return n.marketAppLink; }
  public string getMarketBrowserLink() { return n.marketBrowserLink; }

  public StringStringMap getExtras() {
    return new StringStringMap(NativeHandles.Of(n.extras), true);
  }
}

public class NotificationInfo : NativeProxy {
  public enum Type {
    TypeForceUpdate = 0,
    TypeMaintenance = 1,
    TypeUpdate = 2,
    TypeSystem = 3,
    TypePage = 4
  }

  internal class Native {
    internal long noticeId, revision, open, close;
    internal NotificationStatus status;
    internal Type type;
    internal string title, content, contentUrl, link, marketAppLink;
    internal int format, interval, btnType;
    internal bool immediately, startupOnly, repeat;
    internal Dictionary<string, string> extras = new Dictionary<string, string>();
  }

  internal NotificationInfo(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  private Native n {
    get { return (Native)native; }
  }

  public long getNoticeId() { return n.noticeId; }
  public long getRevision() { return n.revision; }
  public NotificationStatus getStatus() { return n.status; }
  public Type getType() { return n.type; }
  public string getTitle() { return n.title; }
  public string getContent() { return n.content; }
  public string getContentUrl() { return n.contentUrl; }
  public int getFormat() { return n.format; }
  public bool getImmediately() { return n.immediately; }
  public bool getStartupOnly() { return n.startupOnly; }
  public bool getRepeat() { return n.repeat; }
  public int getInterval() { return n.interval; }
  public int getBtnType() { return n.btnType; }
  public string getMarketAppLink() { return n.marketAppLink; }
  public long getOpen() { return n.open; }
  public long getClose() { return n.close; }
  public string getLink() { return n.link; }

  public StringStringMap getExtras() {
    return new StringStringMap(NativeHandles.Of(n.extras), true);
  }
}

public class NotificationInfoList : NativeProxy, IEnumerable<NotificationInfo> {
  internal NotificationInfoList(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public int Count {
    get { return ((List<NotificationInfo.Native>)native).Count; }
  }

  public IEnumerator<NotificationInfo> GetEnumerator() {
    foreach (NotificationInfo.Native info in (List<NotificationInfo.Native>)native) {
      yield return new NotificationInfo(NativeHandles.Of(info), true);
    }
  }

  IEnumerator IEnumerable.GetEnumerator() {
    return GetEnumerator();
  }
}

public class NotificationColor : NativeProxy {
  internal class Native {
    internal byte r, g, b, a;
  }

  internal NotificationColor(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public string toJson() {
    Native n = (Native)native;
    return string.Format("{{\"r\":{0},\"g\":{1},\"b\":{2},\"a\":{3}}}", n.r, n.g, n.b, n.a);
  }
}

public class NotificationButtonInfo : NativeProxy {
  internal class Native {
    internal string buttonText, buttonUrl;
    internal NotificationColor.Native buttonTextColor = new NotificationColor.Native();
  }

  internal NotificationButtonInfo(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  private Native n {
    get { return (Native)native; }
  }

  public string getButtonText() { return n.buttonText; }
  public string getButtonUrl() { return n.buttonUrl; }

  public NotificationColor getButtonTextColor() {
    return new NotificationColor(NativeHandles.Of(n.buttonTextColor), true);
  }
}

public class NotificationBannerInfo : NativeProxy {
  internal class Native {
    internal string viewId, titleText, descriptionText, contentUrl;
    internal NotificationBannerType bannerType;
    internal NotificationColor.Native backgroundColor = new NotificationColor.Native();
    internal NotificationColor.Native titleColor = new NotificationColor.Native();
    internal NotificationColor.Native descriptionColor = new NotificationColor.Native();
    internal NotificationButtonInfo.Native buttonInfo1 = new NotificationButtonInfo.Native();
    internal NotificationButtonInfo.Native buttonInfo2 = new NotificationButtonInfo.Native();
  }

  internal NotificationBannerInfo(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  private Native n {
    get { return (Native)native; }
  }

  public string getViewId() { return n.viewId; }
  public string getTitleText() { return n.titleText; }
  public string getDescriptionText() { return n.descriptionText; }
  public string getContentUrl() { return n.contentUrl; }
  public NotificationBannerType getBannerType() { return n.bannerType; }
  public NotificationColor getBackgroundColor() { return new NotificationColor(NativeHandles.Of(n.backgroundColor), true); }
  public NotificationColor getTitleColor() { return new NotificationColor(NativeHandles.Of(n.titleColor), true); }
  public NotificationColor getDescriptionColor() { return new NotificationColor(NativeHandles.Of(n.descriptionColor), true); }
  public NotificationButtonInfo getButtonInfo1() { return new NotificationButtonInfo(NativeHandles.Of(n.buttonInfo1), true); }
  public NotificationButtonInfo getButtonInfo2() { return new NotificationButtonInfo(NativeHandles.Of(n.buttonInfo2), true); }
}

public class NotificationBannerInfoList : NativeProxy, IEnumerable<NotificationBannerInfo> {
  internal NotificationBannerInfoList(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public int Count {
    get { return ((List<NotificationBannerInfo.Native>)native).Count; }
  }

  public IEnumerator<NotificationBannerInfo> GetEnumerator() {
    foreach (NotificationBannerInfo.Native banner in (List<NotificationBannerInfo.Native>)native) {
      yield return new NotificationBannerInfo(NativeHandles.Of(banner), true);
    }
  }

  IEnumerator IEnumerable.GetEnumerator() {
    return GetEnumerator();
  }
}

}
