/*
 * Wraps a native RGBA colour, one byte per channel, behind a handle. Every channel read or write
 * and toJson goes straight to the native object, so the managed side keeps no channel values of
 * its own. Objects made by the public constructors own the native memory and free it on Dispose or
 * finalization. The internal constructor can wrap memory that something else owns.
 */
namespace Trident {

  using System;
  using System.Runtime.InteropServices;

/**
 * RGBA Color
 */
public class IGN_COLOR_RGBA_8888 : IDisposable {
  /// <summary>
  /// Native address. Dispose sets it to zero, so any later native call receives a null handle.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True only when this wrapper must free the native object. Dispose clears it before deleting, so
  /// the delete runs at most once.
  /// </summary>
  protected bool swigCMemOwn;

  internal IGN_COLOR_RGBA_8888(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public IGN_COLOR_RGBA_8888() : this(TridentInGameNoticePluginPINVOKE.new_IGN_COLOR_RGBA_8888__SWIG_0(), true) {
  }

  public IGN_COLOR_RGBA_8888(byte r, byte g, byte b, byte a) : this(TridentInGameNoticePluginPINVOKE.new_IGN_COLOR_RGBA_8888__SWIG_1(r, g, b, a), true) {
  }

  /// <summary>
  /// Gives a zero handle for a null object, so callers can pass null across to native code without
  /// checking first.
  /// </summary>
  internal static HandleRef getCPtr(IGN_COLOR_RGBA_8888 obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The finalizer reuses Dispose. Dispose suppresses further finalization after its first run.
  /// </summary>
  ~IGN_COLOR_RGBA_8888() {
    Dispose();
  }

  /// <summary>
  /// Deletes the native object only when owned, then zeroes the handle so a second Dispose does
  /// nothing.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TridentInGameNoticePluginPINVOKE.delete_IGN_COLOR_RGBA_8888(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public string toJson() {
    string ret = TridentInGameNoticePluginPINVOKE.IGN_COLOR_RGBA_8888_toJson(swigCPtr);
    return ret;
  }

  /// <summary>
  /// Each channel property reads or writes the native field on every access. Nothing is cached.
  /// </summary>
  public byte R {
    set {
      TridentInGameNoticePluginPINVOKE.IGN_COLOR_RGBA_8888_R_set(swigCPtr, value);
    } 
    get {
      byte ret = TridentInGameNoticePluginPINVOKE.IGN_COLOR_RGBA_8888_R_get(swigCPtr);
      return ret;
    } 
  }

  public byte G {
    set {
      TridentInGameNoticePluginPINVOKE.IGN_COLOR_RGBA_8888_G_set(swigCPtr, value);
    } 
    get {
      byte ret = TridentInGameNoticePluginPINVOKE.IGN_COLOR_RGBA_8888_G_get(swigCPtr);
      return ret;
    } 
  }

  public byte B {
    set {
      TridentInGameNoticePluginPINVOKE.IGN_COLOR_RGBA_8888_B_set(swigCPtr, value);
    } 
    get {
      byte ret = TridentInGameNoticePluginPINVOKE.IGN_COLOR_RGBA_8888_B_get(swigCPtr);
      return ret;
    } 
  }

  public byte A {
    set {
      TridentInGameNoticePluginPINVOKE.IGN_COLOR_RGBA_8888_A_set(swigCPtr, value);
    } 
    get {
      byte ret = TridentInGameNoticePluginPINVOKE.IGN_COLOR_RGBA_8888_A_get(swigCPtr);
      return ret;
    } 
  }

}
}
