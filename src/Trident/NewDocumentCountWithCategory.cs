/*
 * Wraps a native record of how many new documents exist in one category, with getter/setter pairs
 * that each call native code directly. The category is held both as a Category value and as a raw
 * string, and the two are set independently. Objects made by the public constructors own their
 * native memory and free it on Dispose or finalization.
 */
namespace Trident {

  using System;
  using System.Runtime.InteropServices;

/**
 * New document count with category information structure
 */
public class NewDocumentCountWithCategory : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal NewDocumentCountWithCategory(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public NewDocumentCountWithCategory() : this(TridentInGameNoticePluginPINVOKE.new_NewDocumentCountWithCategory__SWIG_0(), true) {
  }

  /// <summary>
  /// Copies from rhs through native code. A null rhs becomes a zero handle, and any exception
  /// recorded during the native call is rethrown.
  /// </summary>
  public NewDocumentCountWithCategory(NewDocumentCountWithCategory rhs) : this(TridentInGameNoticePluginPINVOKE.new_NewDocumentCountWithCategory__SWIG_1(NewDocumentCountWithCategory.getCPtr(rhs)), true) {
    if (TridentInGameNoticePluginPINVOKE.SWIGPendingException.Pending) {
			throw TridentInGameNoticePluginPINVOKE.SWIGPendingException.Retrieve();
		}
	}

  internal static HandleRef getCPtr(NewDocumentCountWithCategory obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~NewDocumentCountWithCategory() {
    Dispose();
  }

  /// <summary>
  /// Frees the native memory only when owned, then zeroes the handle so a second Dispose does
  /// nothing.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TridentInGameNoticePluginPINVOKE.delete_NewDocumentCountWithCategory(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// The enum values are the integers exchanged with native code. Unknown sits apart at 99, so the
  /// values are not contiguous.
  /// </summary>
  public enum Category {
    Event = 0,
    Important = 1,
    Campaign = 2,
    Update = 3,
    Maintenance = 4,
    Others = 5,

    Unknown = 99
  }
  /**
 * Category of document
 */
public NewDocumentCountWithCategory.Category getCategory() {
    // An int the enum does not name is kept as an unnamed Category value. It is not mapped to
    // Unknown.
    NewDocumentCountWithCategory.Category ret = (NewDocumentCountWithCategory.Category)TridentInGameNoticePluginPINVOKE.NewDocumentCountWithCategory_getCategory(swigCPtr);
    return ret;
  }

  public void setCategory(NewDocumentCountWithCategory.Category value) {
    TridentInGameNoticePluginPINVOKE.NewDocumentCountWithCategory_setCategory(swigCPtr, (int)value);
  }

  /**
 * Raw string of category of document
 */
public string getCategoryString() {
    string ret = TridentInGameNoticePluginPINVOKE.NewDocumentCountWithCategory_getCategoryString(swigCPtr);
    return ret;
  }

  public void setCategoryString(string value) {
    TridentInGameNoticePluginPINVOKE.NewDocumentCountWithCategory_setCategoryString(swigCPtr, value);
    // String setters rethrow any exception recorded during the native call. The int and enum
    // setters do not check.
    if (TridentInGameNoticePluginPINVOKE.SWIGPendingException.Pending) throw TridentInGameNoticePluginPINVOKE.SWIGPendingException.Retrieve();
  }

  /**
 * New document count of category
 */
public int getNewCount() {
    int ret = TridentInGameNoticePluginPINVOKE.NewDocumentCountWithCategory_getNewCount(swigCPtr);
    return ret;
  }

  public void setNewCount(int value) {
    TridentInGameNoticePluginPINVOKE.NewDocumentCountWithCategory_setNewCount(swigCPtr, value);
  }

}
}
