// Stand-in for the LINE SDK's native layer: the entry points of the in-game notice plugin (nothing is published, every list is empty).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Trident {

internal class TridentInGameNoticePluginPINVOKE {
  /// <summary>The stand-in's native calls leave no exception pending.</summary>
  internal class SWIGPendingException {
    /// <summary>
    /// Pending is always false in this stub. SWIG's generated class turns true once the native code
    /// sets an exception for the wrapper to throw.
    /// </summary>
    public static bool Pending {
      get { return false; }
    }

    public static Exception Retrieve() {
      return null;
    }
  }

  /// <summary>A document count as the plugin holds it.</summary>
  private class DocumentCount {
    internal int category = (int)NewDocumentCountWithCategory.Category.Unknown;
    internal string categoryString = string.Empty;
    internal int newCount = 0;
  }

  internal static IntPtr InGameNoticeService_SWIGUpcast(IntPtr cPtr) {
    return cPtr;
  }

  internal static int InGameNoticeService_type(HandleRef self) {
    return (int)ServiceType.ServiceInGameNotice;
  }

  internal static void InGameNoticeService_setDebugLevel(HandleRef self, int level) {
  }

  internal static void InGameNoticeService__fetchInfo(HandleRef self, InGameNoticeService.WrapperFetchInfoCallbackDelegate callback, IntPtr context) {
    object info = new object();
    callback(true, NativeHandles.Of(info), IntPtr.Zero, context);
    NativeHandles.Free(info);
  }

  internal static void InGameNoticeService__getBanners(HandleRef self, string viewId, InGameNoticeService.WrapperGetBannersCallbackDelegate callback, IntPtr context) {
    List<object> banners = new List<object>();
    callback(true, NativeHandles.Of(banners), IntPtr.Zero, context);
    NativeHandles.Free(banners);
  }

  internal static void InGameNoticeService__getDocumentList__SWIG_0(HandleRef self, long nextSeq, HandleRef categoryTypeList, InGameNoticeService.WrapperGetDocumentListCallbackDelegate callback, IntPtr context) {
    InGameNoticeService__getDocumentList__SWIG_1(self, nextSeq, callback, context);
  }

  internal static void InGameNoticeService__getDocumentList__SWIG_1(HandleRef self, long nextSeq, InGameNoticeService.WrapperGetDocumentListCallbackDelegate callback, IntPtr context) {
    List<object> documents = new List<object>();
    callback(true, NativeHandles.Of(documents), IntPtr.Zero, context);
    NativeHandles.Free(documents);
  }

  internal static void InGameNoticeService__getDocumentNewCountList__SWIG_0(HandleRef self, HandleRef categoryTypeList, InGameNoticeService.WrapperGetDocumentNewCountListCallbackDelegate callback, IntPtr context) {
    InGameNoticeService__getDocumentNewCountList__SWIG_1(self, callback, context);
  }

  internal static void InGameNoticeService__getDocumentNewCountList__SWIG_1(HandleRef self, InGameNoticeService.WrapperGetDocumentNewCountListCallbackDelegate callback, IntPtr context) {
    List<object> counts = new List<object>();
    callback(true, NativeHandles.Of(counts), IntPtr.Zero, context);
    NativeHandles.Free(counts);
  }

  internal static IntPtr new_IGN_COLOR_RGBA_8888__SWIG_0() {
    return NativeHandles.Of(new NotificationColor.Native());
  }

  internal static IntPtr new_IGN_COLOR_RGBA_8888__SWIG_1(byte r, byte g, byte b, byte a) {
    NotificationColor.Native color = new NotificationColor.Native();
    color.r = r;
    color.g = g;
    color.b = b;
    color.a = a;
    return NativeHandles.Of(color);
  }

  internal static void delete_IGN_COLOR_RGBA_8888(HandleRef self) {
    NativeHandles.Free(NativeHandles.Get<object>(self));
  }

  private static NotificationColor.Native Color(HandleRef self) {
    return NativeHandles.Get<NotificationColor.Native>(self);
  }

  internal static string IGN_COLOR_RGBA_8888_toJson(HandleRef self) {
    NotificationColor.Native c = Color(self);
    return string.Format("{{\"r\":{0},\"g\":{1},\"b\":{2},\"a\":{3}}}", c.r, c.g, c.b, c.a);
  }

  internal static void IGN_COLOR_RGBA_8888_R_set(HandleRef self, byte value) { Color(self).r = value; }
  internal static byte IGN_COLOR_RGBA_8888_R_get(HandleRef self) { return Color(self).r; }
  internal static void IGN_COLOR_RGBA_8888_G_set(HandleRef self, byte value) { Color(self).g = value; }
  internal static byte IGN_COLOR_RGBA_8888_G_get(HandleRef self) { return Color(self).g; }
  internal static void IGN_COLOR_RGBA_8888_B_set(HandleRef self, byte value) { Color(self).b = value; }
  internal static byte IGN_COLOR_RGBA_8888_B_get(HandleRef self) { return Color(self).b; }
  internal static void IGN_COLOR_RGBA_8888_A_set(HandleRef self, byte value) { Color(self).a = value; }
  internal static byte IGN_COLOR_RGBA_8888_A_get(HandleRef self) { return Color(self).a; }

  internal static IntPtr new_NewDocumentCountWithCategory__SWIG_0() {
    return NativeHandles.Of(new DocumentCount());
  }

  internal static IntPtr new_NewDocumentCountWithCategory__SWIG_1(HandleRef rhs) {
    DocumentCount other = Count(rhs);
    DocumentCount copy = new DocumentCount();
    copy.category = other.category;
    copy.categoryString = other.categoryString;
    copy.newCount = other.newCount;
    return NativeHandles.Of(copy);
  }

  internal static void delete_NewDocumentCountWithCategory(HandleRef self) {
    NativeHandles.Free(NativeHandles.Get<object>(self));
  }

  private static DocumentCount Count(HandleRef self) {
    return NativeHandles.Get<DocumentCount>(self);
  }

  internal static int NewDocumentCountWithCategory_getCategory(HandleRef self) { return Count(self).category; }
  internal static void NewDocumentCountWithCategory_setCategory(HandleRef self, int value) { Count(self).category = value; }
  internal static string NewDocumentCountWithCategory_getCategoryString(HandleRef self) { return Count(self).categoryString; }
  internal static void NewDocumentCountWithCategory_setCategoryString(HandleRef self, string value) { Count(self).categoryString = value; }
  internal static int NewDocumentCountWithCategory_getNewCount(HandleRef self) { return Count(self).newCount; }
  internal static void NewDocumentCountWithCategory_setNewCount(HandleRef self, int value) { Count(self).newCount = value; }
}

/// <summary>The plugin's fetched settings (nothing is configured).</summary>
public class IGNFetchedInfo : NativeProxy {
  internal IGNFetchedInfo(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public IGNFetchedInfo(IGNFetchedInfo other) : this(NativeHandles.Of(other.native), true) {
  }
}

public class IGNBannerInfoList : NativeProxy {
  internal IGNBannerInfoList(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public IGNBannerInfoList(IGNBannerInfoList other) : this(NativeHandles.Of(other.native), true) {
  }
}

public class IGNDocumentList : NativeProxy {
  internal IGNDocumentList(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public IGNDocumentList(IGNDocumentList other) : this(NativeHandles.Of(other.native), true) {
  }
}

public class NewDocumentCountWithCategoryList : NativeProxy {
  internal NewDocumentCountWithCategoryList(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public NewDocumentCountWithCategoryList(NewDocumentCountWithCategoryList other) : this(NativeHandles.Of(other.native), true) {
  }
}

}
