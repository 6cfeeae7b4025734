/*
 * Exposes the native in-game notice service and turns each native asynchronous request into a call
 * that takes a managed delegate. Each public request method stores the caller's delegate in a
 * static table under a fresh integer id. It then hands native code a static wrapper function plus
 * that id packed into an IntPtr. When native code answers, the matching wrapper wraps any non-zero
 * result and error pointers and takes the delegate out of the table under the same lock. It then
 * invokes the delegate, logging any exception it throws. The table and counter are static, so ids
 * are unique across all service instances.
 */
namespace Trident {

  using System;
  using System.Runtime.InteropServices;

/**
 * InGameNoticeService interface
 */
public class InGameNoticeService : Service {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base Service gets the upcast pointer. This class keeps the original pointer for its own
  /// native calls.
  /// </summary>
  internal InGameNoticeService(IntPtr cPtr, bool cMemoryOwn) : base(TridentInGameNoticePluginPINVOKE.InGameNoticeService_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A wrapper built this way never owns the native service, so Dispose only drops the handle.
  /// </summary>
  public InGameNoticeService(IntPtr cPtr) : this(cPtr, false) {
  }

  /// <summary>
  /// Next id to hand out. It is read and incremented under _callbacksLock, so two threads never get
  /// the same id. For example, the first request gets 0 and the second gets 1.
  /// </summary>
  private static int _callbackContextId = 0;
  private static object _callbacksLock = new object();
  /// <summary>
  /// Maps ids to delegates still waiting for a native answer. An entry is removed when its answer
  /// arrives, so each delegate runs at most once.
  /// </summary>
  private static global::System.Collections.Generic.Dictionary<int, global::System.Delegate> _pendingCallbacks
      = new global::System.Collections.Generic.Dictionary<int, global::System.Delegate>();

  internal static HandleRef getCPtr(InGameNoticeService obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// If this wrapper owns the native object, Dispose throws instead of deleting it, because the
  /// native destructor is not publicly accessible. With the public constructor ownership is false,
  /// so only the handle is cleared before the base is disposed.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          throw new MethodAccessException("C++ destructor does not have public access");
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public void fetchInfo(FetchInfoCallbackDelegate callback) {
    int callbackContext;
    lock (_callbacksLock)
    {
      // The id is reserved and the delegate registered before the native call, so the wrapper can
      // find the delegate even if the answer arrives during that call.
      callbackContext = _callbackContextId++;
      _pendingCallbacks.Add(callbackContext, callback);
    }
    // The id travels as the opaque context pointer. The wrapper reads it back with ToInt32.
    _fetchInfo(WrapperFetchInfoCallback, new IntPtr(callbackContext));
  }

  internal delegate void WrapperFetchInfoCallbackDelegate(bool isSuccess, System.IntPtr fetchedInfoPtr, System.IntPtr errorPtr, System.IntPtr context);

  /// <summary>
  /// The method is static and marked for AOT because ahead-of-time runtimes can only pass static
  /// methods to native code as function pointers. The caller's delegate is found through the
  /// context id instead.
  /// </summary>
  [AOT.MonoPInvokeCallback(typeof(WrapperFetchInfoCallbackDelegate))]
  private static void WrapperFetchInfoCallback(bool isSuccess, System.IntPtr fetchedInfoPtr, System.IntPtr errorPtr, System.IntPtr context)
  {
    // A zero pointer becomes null, so the delegate gets null for whichever of result or error was
    // not supplied.
    var fetchedInfoCreated = fetchedInfoPtr == IntPtr.Zero ? null : new IGNFetchedInfo(new IGNFetchedInfo(fetchedInfoPtr, false));
    var errorCreated = errorPtr == IntPtr.Zero ? null : new Error(new Error(errorPtr, false));
    int callbackContext = context.ToInt32();
    global::System.Delegate pending;
    bool found;
    lock (_callbacksLock)
    {
      // Lookup and removal happen in one locked step. A second answer with the same id therefore
      // finds nothing and is ignored.
      found = _pendingCallbacks.TryGetValue(callbackContext, out pending);
      _pendingCallbacks.Remove(callbackContext);
    }
    if (found)
    {
      // Exceptions from the caller's delegate are caught and only their message is logged, so they
      // never unwind into the native caller.
      try {
        FetchInfoCallbackDelegate callback = (FetchInfoCallbackDelegate) pending;
        callback(isSuccess, fetchedInfoCreated, errorCreated);
      } catch (Exception e) {
        UnityEngine.Debug.Log(e.Message);
      }
    }
  }

  public delegate void FetchInfoCallbackDelegate(bool isSuccess, IGNFetchedInfo fetchedInfo, Error error);

  public void getBanners(string viewId, GetBannersCallbackDelegate callback) {
    int callbackContext;
    lock (_callbacksLock)
    {
      callbackContext = _callbackContextId++;
      _pendingCallbacks.Add(callbackContext, callback);
    }
    _getBanners(viewId, WrapperGetBannersCallback, new IntPtr(callbackContext));
  }

  internal delegate void WrapperGetBannersCallbackDelegate(bool isSuccess, System.IntPtr ignBannerListPtr, System.IntPtr errorPtr, System.IntPtr context);

  [AOT.MonoPInvokeCallback(typeof(WrapperGetBannersCallbackDelegate))]
  private static void WrapperGetBannersCallback(bool isSuccess, System.IntPtr ignBannerListPtr, System.IntPtr errorPtr, System.IntPtr context)
  {
    // Same unpacking as the fetch-info wrapper, but for a banner list.
    var ignBannerInfoList = ignBannerListPtr == IntPtr.Zero ? null : new IGNBannerInfoList(new IGNBannerInfoList(ignBannerListPtr, false));
    var errorCreated = errorPtr == IntPtr.Zero ? null : new Error(new Error(errorPtr, false));
    int callbackContext = context.ToInt32();
    global::System.Delegate pending;
    bool found;
    lock (_callbacksLock)
    {
      found = _pendingCallbacks.TryGetValue(callbackContext, out pending);
      _pendingCallbacks.Remove(callbackContext);
    }
    if (found)
    {
      try {
        GetBannersCallbackDelegate callback = (GetBannersCallbackDelegate) pending;
        callback(isSuccess, ignBannerInfoList, errorCreated);
      } catch (Exception e) {
        UnityEngine.Debug.Log(e.Message);
      }
    }
  }

  public delegate void GetBannersCallbackDelegate(bool isSuccess, IGNBannerInfoList ignBannerInfoList, Error error);

  public void getDocumentList(long nextSeq, GetDocumentListCallbackDelegate callback) {
    int callbackContext;
    lock (_callbacksLock)
    {
      callbackContext = _callbackContextId++;
      _pendingCallbacks.Add(callbackContext, callback);
    }
    _getDocumentList(nextSeq, WrapperGetDocumentListCallback, new IntPtr(callbackContext));
  }

  /// <summary>
  /// Overload that limits the request to the given categories.
  /// </summary>
  public void getDocumentList(long nextSeq, IGNDocumentCategory[] categoryTypeList, GetDocumentListCallbackDelegate callback) {
    int callbackContext;
    lock (_callbacksLock)
    {
      callbackContext = _callbackContextId++;
      _pendingCallbacks.Add(callbackContext, callback);
    }
    // Enum values are copied as ints into a native list in array order. For example, a two-element
    // array yields a two-element list.
    global::Trident.IntList categoryTypeListIntList = new global::Trident.IntList();
    for (int i = 0; i < categoryTypeList.Length; ++i)
    {
      categoryTypeListIntList.Add((int) categoryTypeList[i]);
    }
    _getDocumentList(nextSeq, categoryTypeListIntList, WrapperGetDocumentListCallback, new IntPtr(callbackContext));
  }

  internal delegate void WrapperGetDocumentListCallbackDelegate(bool isSuccess, System.IntPtr documentListPtr, System.IntPtr errorPtr, System.IntPtr context);

  [AOT.MonoPInvokeCallback(typeof(WrapperGetDocumentListCallbackDelegate))]
  private static void WrapperGetDocumentListCallback(bool isSuccess, System.IntPtr documentListPtr, System.IntPtr errorPtr, System.IntPtr context)
  {
    // Same unpacking and single-use lookup as the other wrappers, here for a document list.
    var documentListCreated = documentListPtr == IntPtr.Zero ? null : new IGNDocumentList(new IGNDocumentList(documentListPtr, false));
    var errorCreated = errorPtr == IntPtr.Zero ? null : new Error(new Error(errorPtr, false));
    int callbackContext = context.ToInt32();
    global::System.Delegate pending;
    bool found;
    lock (_callbacksLock)
    {
      found = _pendingCallbacks.TryGetValue(callbackContext, out pending);
      _pendingCallbacks.Remove(callbackContext);
    }
    if (found)
    {
      try {
        GetDocumentListCallbackDelegate callback = (GetDocumentListCallbackDelegate) pending;
        callback(isSuccess, documentListCreated, errorCreated);
      } catch (Exception e) {
        UnityEngine.Debug.Log(e.Message);
      }
    }
  }

  public delegate void GetDocumentListCallbackDelegate(bool isSuccess, IGNDocumentList documentList, Error error);

  public void getDocumentNewCountList(GetDocumentNewCountListCallbackDelegate callback) {
    int callbackContext;
    lock (_callbacksLock)
    {
      callbackContext = _callbackContextId++;
      _pendingCallbacks.Add(callbackContext, callback);
    }
    _getDocumentNewCountList(WrapperGetDocumentNewCountListCallback, new IntPtr(callbackContext));
  }

  /// <summary>
  /// Category-filtered overload. It builds its native int list the same way as getDocumentList.
  /// </summary>
  public void getDocumentNewCountList(IGNDocumentCategory[] categoryTypeList, GetDocumentNewCountListCallbackDelegate callback) {
    int callbackContext;
    lock (_callbacksLock)
    {
      callbackContext = _callbackContextId++;
      _pendingCallbacks.Add(callbackContext, callback);
    }
    global::Trident.IntList categoryTypeListIntList = new global::Trident.IntList();
    for (int i = 0; i < categoryTypeList.Length; ++i)
    {
      categoryTypeListIntList.Add((int) categoryTypeList[i]);
    }
    _getDocumentNewCountList(categoryTypeListIntList, WrapperGetDocumentNewCountListCallback, new IntPtr(callbackContext));
  }

  internal delegate void WrapperGetDocumentNewCountListCallbackDelegate(bool isSuccess, System.IntPtr documentNewCountListPtr, System.IntPtr errorPtr, System.IntPtr context);

  [AOT.MonoPInvokeCallback(typeof(WrapperGetDocumentNewCountListCallbackDelegate))]
  private static void WrapperGetDocumentNewCountListCallback(bool isSuccess, System.IntPtr documentNewCountListPtr, System.IntPtr errorPtr, System.IntPtr context)
  {
    // Same unpacking as the other wrappers, for the per-category new-count list.
    var documentNewCountListCreated = documentNewCountListPtr == IntPtr.Zero ? null : new NewDocumentCountWithCategoryList(new NewDocumentCountWithCategoryList(documentNewCountListPtr, false));
    var errorCreated = errorPtr == IntPtr.Zero ? null : new Error(new Error(errorPtr, false));
    int callbackContext = context.ToInt32();
    global::System.Delegate pending;
    bool found;
    lock (_callbacksLock)
    {
      found = _pendingCallbacks.TryGetValue(callbackContext, out pending);
      _pendingCallbacks.Remove(callbackContext);
    }
    if (found)
    {
      try {
        GetDocumentNewCountListCallbackDelegate callback = (GetDocumentNewCountListCallbackDelegate) pending;
        callback(isSuccess, documentNewCountListCreated, errorCreated);
      } catch (Exception e) {
        UnityEngine.Debug.Log(e.Message);
      }
    }
  }

  public delegate void GetDocumentNewCountListCallbackDelegate(bool isSuccess, NewDocumentCountWithCategoryList documentNewCountList, Error error);

  /**
   * 
   * Method to get type of this specific service
   */
  public override ServiceType type() {
    // The native int is cast straight to ServiceType without any range check.
    ServiceType ret = (ServiceType)TridentInGameNoticePluginPINVOKE.InGameNoticeService_type(swigCPtr);
    return ret;
  }

  /**
   * 
   * Method to set debug level for in-game notice service specifically
   */
  public void setDebugLevel(DebugLevel level) {
    // The level is passed to native code as its underlying int.
    TridentInGameNoticePluginPINVOKE.InGameNoticeService_setDebugLevel(swigCPtr, (int)level);
  }

  /**
   * 
   * Method to fetch info for in-game notice service
   */
  private void _fetchInfo(WrapperFetchInfoCallbackDelegate callback, System.IntPtr context) {
    TridentInGameNoticePluginPINVOKE.InGameNoticeService__fetchInfo(swigCPtr, callback, context);
  }

  /**
   * 
   * Method to get banners matched by the in-game notice configuration on server
   */
  private void _getBanners(string viewId, WrapperGetBannersCallbackDelegate callback, System.IntPtr context) {
    // Checks for an exception recorded during the native call and rethrows it on this thread. By
    // then the delegate is already registered.
    TridentInGameNoticePluginPINVOKE.InGameNoticeService__getBanners(swigCPtr, viewId, callback, context);
    if (TridentInGameNoticePluginPINVOKE.SWIGPendingException.Pending) throw TridentInGameNoticePluginPINVOKE.SWIGPendingException.Retrieve();
  }

  /**
   * 
   * Method to get document list matched by the in-game notice configuration on server.
   */
  private void _getDocumentList(long nextSeq, IntList categoryTypeList, WrapperGetDocumentListCallbackDelegate callback, System.IntPtr context) {
    // The IntList is passed by handle. The pending-exception check follows, as in _getBanners.
    TridentInGameNoticePluginPINVOKE.InGameNoticeService__getDocumentList__SWIG_0(swigCPtr, nextSeq, IntList.getCPtr(categoryTypeList), callback, context);
    if (TridentInGameNoticePluginPINVOKE.SWIGPendingException.Pending) throw TridentInGameNoticePluginPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// This overload makes no pending-exception check. Neither does the unfiltered new-count
  /// overload.
  /// </summary>
  private void _getDocumentList(long nextSeq, WrapperGetDocumentListCallbackDelegate callback, System.IntPtr context) {
    TridentInGameNoticePluginPINVOKE.InGameNoticeService__getDocumentList__SWIG_1(swigCPtr, nextSeq, callback, context);
  }

  /**
   * 
   * Method to get new count list for each document category matched by the in-game notice configuration on server.
   */
  private void _getDocumentNewCountList(IntList categoryTypeList, WrapperGetDocumentNewCountListCallbackDelegate callback, System.IntPtr context) {
    TridentInGameNoticePluginPINVOKE.InGameNoticeService__getDocumentNewCountList__SWIG_0(swigCPtr, IntList.getCPtr(categoryTypeList), callback, context);
    if (TridentInGameNoticePluginPINVOKE.SWIGPendingException.Pending) throw TridentInGameNoticePluginPINVOKE.SWIGPendingException.Retrieve();
  }

  private void _getDocumentNewCountList(WrapperGetDocumentNewCountListCallbackDelegate callback, System.IntPtr context) {
    TridentInGameNoticePluginPINVOKE.InGameNoticeService__getDocumentNewCountList__SWIG_1(swigCPtr, callback, context);
  }

}
}
