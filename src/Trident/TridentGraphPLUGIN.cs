/*
 * Wraps native graph-plugin objects in managed classes. Each class holds a native pointer in a
 * HandleRef and forwards every property and method to a TridentGraphPluginPINVOKE call.
 * GraphProfileResponse carries paging numbers and a profile list. GraphProvider lets a managed
 * subclass answer native providerId calls through a delegate registered at construction.
 * GraphService hands out provider and graph-interface wrappers. Wrappers built here from pointers
 * the native side returns get an ownership flag of false, so disposing them only clears the
 * handle.
 */
namespace Trident {
    using System;
    using System.Runtime.InteropServices;

public class GraphProfileResponse : IDisposable {
  /// <summary>
  /// Native pointer, set to zero once disposed; HandleRef keeps this wrapper reachable for the
  /// length of a native call.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True only when this wrapper must delete the native object; only the public constructor sets it
  /// true.
  /// </summary>
  protected bool swigCMemOwn;

  internal GraphProfileResponse(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Allocates a new native object and takes ownership of it.
  /// </summary>
  public GraphProfileResponse() : this(TridentGraphPluginPINVOKE.new_GraphProfileResponse(), true) {
  }

  /// <summary>
  /// A null wrapper maps to a zero pointer, so callers can pass null straight through to native
  /// calls.
  /// </summary>
  internal static HandleRef getCPtr(GraphProfileResponse obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Lets an undisposed owning instance still free its native object.
  /// </summary>
  ~GraphProfileResponse() {
    Dispose();
  }

  /// <summary>
  /// The flag is cleared before the delete and the handle zeroed after it, so a second call sees a
  /// zero handle and only suppresses finalization; the lock serializes concurrent calls.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          TridentGraphPluginPINVOKE.delete_GraphProfileResponse(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Offset, limit, count and total read and write the native fields directly; nothing is cached on
  /// the managed side.
  /// </summary>
  public int offset {
    set {
      TridentGraphPluginPINVOKE.GraphProfileResponse_offset_set(swigCPtr, value);
    } 
    get {
      int ret = TridentGraphPluginPINVOKE.GraphProfileResponse_offset_get(swigCPtr);
      return ret;
    } 
  }

  public int limit {
    set {
      TridentGraphPluginPINVOKE.GraphProfileResponse_limit_set(swigCPtr, value);
    } 
    get {
      int ret = TridentGraphPluginPINVOKE.GraphProfileResponse_limit_get(swigCPtr);
      return ret;
    } 
  }

  public int count {
    set {
      TridentGraphPluginPINVOKE.GraphProfileResponse_count_set(swigCPtr, value);
    } 
    get {
      int ret = TridentGraphPluginPINVOKE.GraphProfileResponse_count_get(swigCPtr);
      return ret;
    } 
  }

  public int total {
    set {
      TridentGraphPluginPINVOKE.GraphProfileResponse_total_set(swigCPtr, value);
    } 
    get {
      int ret = TridentGraphPluginPINVOKE.GraphProfileResponse_total_get(swigCPtr);
      return ret;
    } 
  }

  public UserProfileList userProfiles {
    set {
      // Passes the list's native pointer, or a zero pointer when value is null.
      TridentGraphPluginPINVOKE.GraphProfileResponse_userProfiles_set(swigCPtr, UserProfileList.getCPtr(value));
    } 
    get {
      IntPtr cPtr = TridentGraphPluginPINVOKE.GraphProfileResponse_userProfiles_get(swigCPtr);
      // The returned list does not own the native field, so it must not outlive this response; a
      // zero pointer yields null.
      UserProfileList ret = (cPtr == IntPtr.Zero) ? null : new UserProfileList(cPtr, false);
      return ret;
    } 
  }

}

public class GraphProvider : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;
  /// <summary>
  /// Kept in a field so the delegate handed to native code stays alive as long as this wrapper.
  /// </summary>
  private SwigDelegateGraphProvider_0 swigDelegate0;

  internal GraphProvider(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  public GraphProvider() : this(TridentGraphPluginPINVOKE.new_GraphProvider(), true) {
    // Runs after the native object exists, because director_connect needs its pointer.
    SwigDirectorConnect();
  }

  /// <summary>
  /// An empty parameter list selects the parameterless providerId overload during lookup.
  /// </summary>
  private static Type[] swigMethodTypes0 = new Type[] {  };
  internal static HandleRef getCPtr(GraphProvider obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          throw new MethodAccessException("C++ destructor does not have public access");
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// When a subclass overrides this, native callers reach the override through
  /// SwigDirectorproviderId.
  /// </summary>
  public virtual AuthProvider providerId() {
    AuthProvider ret = (AuthProvider)TridentGraphPluginPINVOKE.GraphProvider_providerId(swigCPtr);
    return ret;
  }

  public delegate int SwigDelegateGraphProvider_0();

  /// <summary>
  /// The delegate is created only when a subclass declares providerId; otherwise swigDelegate0
  /// stays null and null is passed to native code.
  /// </summary>
  private void SwigDirectorConnect() {
    if (SwigDerivedClassHasMethod("providerId", swigMethodTypes0))
      swigDelegate0 = new SwigDelegateGraphProvider_0(SwigDirectorproviderId);
    TridentGraphPluginPINVOKE.GraphProvider_director_connect(swigCPtr, swigDelegate0);
  }

  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, methodTypes, null);
    // For a subclass that overrides providerId, DeclaringType is that subclass and the result is
    // true; without an override it is GraphProvider itself and the result is false.
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(GraphProvider));
    return hasDerivedMethod;
  }

  /// <summary>
  /// Callback target for native code; converts the enum to int to fit the delegate's return type.
  /// </summary>
  private int SwigDirectorproviderId() {
    return (int)providerId();
  }

}

public class GraphService : Service {
  /// <summary>
  /// Kept separately from the base class's pointer, which holds the upcast address.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// The base class receives the pointer converted by GraphService_SWIGUpcast rather than the raw
  /// pointer.
  /// </summary>
  internal GraphService(IntPtr cPtr, bool cMemoryOwn) : base(TridentGraphPluginPINVOKE.GraphService_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// The public constructor never takes ownership of the native service.
  /// </summary>
  public GraphService(IntPtr cPtr) : this(cPtr, false) {
  }

  internal static new HandleRef getCPtr(GraphService obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          throw new MethodAccessException("C++ destructor does not have public access");
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      // Base disposal runs afterwards so the Service-level handle is released too.
      base.Dispose();
    }
  }

  public static string moduleVersion {
    get {
      return _moduleVersion();
    } 
  }

  /// <summary>
  /// GraphProvider subtypes are matched by provider id. Any other T takes the first branch whose
  /// wrapper it can hold; for example, T = object matches the profile branch first.
  /// </summary>
  public T getGraphInterface<T>() where T : class
  {
    T obj = null;
    Type type = typeof(T);

    if (typeof(GraphProvider).IsAssignableFrom(type))
    {
      var providerPtr = TridentGraphPluginPINVOKE.GraphService_getCurrentGraphProvider(swigCPtr);
      if (providerPtr != IntPtr.Zero)
      {
        var provider = new GraphProvider(providerPtr, false);
        var providerId = provider.providerId();

        // ProviderId is invoked without a target, so T must declare it static with no parameters,
        // returning a value castable to int.
        var method = type.GetMethod("ProviderId");
        if (method != null)
        {
          var loadedProviderId = (AuthProvider)(int)method.Invoke(null, null);
          // A wrapper is built only when T's id equals the current native provider's id; on a
          // mismatch obj stays null.
          if (loadedProviderId == providerId)
          {
            // T needs a constructor taking (IntPtr, bool); false makes the new wrapper non-owning.
            var args = new object[] { providerPtr, false };
            obj = (T)Activator.CreateInstance(type, args);
          }
        }
      }
    }
    else if (type.IsAssignableFrom(typeof(ProfileGraphInterface)))
    {
      obj = _getGraphInterface_Profile() as T;
    }
    else if (type.IsAssignableFrom(typeof(GameFriendsGraphInterface)))
    {
      obj = _getGraphInterface_GameFriends() as T;
    }
    else if (type.IsAssignableFrom(typeof(NonGameFriendsGraphInterface)))
    {
      obj = _getGraphInterface_NonGameFriends() as T;
    }

    // Null when no branch matched, no provider is current, or the native side returned a zero
    // pointer.
    return obj;
  }

  public override ServiceType type() {
    ServiceType ret = (ServiceType)TridentGraphPluginPINVOKE.GraphService_type(swigCPtr);
    return ret;
  }

  public enum GraphServiceErrors {
    InvalidCredentialError = -62464,
    InvalidParameterError = -62465,
    UserCanceledError = -62466,
    ProviderPluginError = -62467 
  }

  public static int GRAPH_OFFSET_MIN {
    get {
      int ret = TridentGraphPluginPINVOKE.GraphService_GRAPH_OFFSET_MIN_get();
      return ret;
    } 
  }

  public static int GRAPH_LIMIT_MAX {
    get {
      int ret = TridentGraphPluginPINVOKE.GraphService_GRAPH_LIMIT_MAX_get();
      return ret;
    } 
  }

  public static int DEFAULT_MESSAGE_CHANNEL {
    get {
      int ret = TridentGraphPluginPINVOKE.GraphService_DEFAULT_MESSAGE_CHANNEL_get();
      return ret;
    } 
  }

  public static string DEFAULT_MESSAGE_EVENT_TYPE {
    get {
      // Copies the native ANSI string into a managed string.
      string ret = Marshal.PtrToStringAnsi(TridentGraphPluginPINVOKE.GraphService_DEFAULT_MESSAGE_EVENT_TYPE_get());
      return ret;
    } 
  }

  public void setDebugLevel(DebugLevel level) {
    TridentGraphPluginPINVOKE.GraphService_setDebugLevel(swigCPtr, (int)level);
  }

  public GraphProvider getCurrentGraphProvider() {
    IntPtr cPtr = TridentGraphPluginPINVOKE.GraphService_getCurrentGraphProvider(swigCPtr);
    // Non-owning wrapper; null when no provider is current.
    GraphProvider ret = (cPtr == IntPtr.Zero) ? null : new GraphProvider(cPtr, false);
    return ret;
  }

  private static string _moduleVersion() {
    string ret = TridentGraphPluginPINVOKE.GraphService__moduleVersion();
    return ret;
  }

  private ProfileGraphInterface _getGraphInterface_Profile() {
    IntPtr cPtr = TridentGraphPluginPINVOKE.GraphService__getGraphInterface_Profile(swigCPtr);
    ProfileGraphInterface ret = (cPtr == IntPtr.Zero) ? null : new ProfileGraphInterface(cPtr, false);
    return ret;
  }

  private GameFriendsGraphInterface _getGraphInterface_GameFriends() {
    IntPtr cPtr = TridentGraphPluginPINVOKE.GraphService__getGraphInterface_GameFriends(swigCPtr);
    GameFriendsGraphInterface ret = (cPtr == IntPtr.Zero) ? null : new GameFriendsGraphInterface(cPtr, false);
    return ret;
  }

  private NonGameFriendsGraphInterface _getGraphInterface_NonGameFriends() {
    IntPtr cPtr = TridentGraphPluginPINVOKE.GraphService__getGraphInterface_NonGameFriends(swigCPtr);
    NonGameFriendsGraphInterface ret = (cPtr == IntPtr.Zero) ? null : new NonGameFriendsGraphInterface(cPtr, false);
    return ret;
  }

}
}
