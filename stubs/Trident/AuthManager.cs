// Stand-in for the LINE SDK's native layer: the sign-in service (LINE and guest accounts of this machine).
using System;

namespace Trident {

public class AuthManager : NativeProxy {
  public delegate void SignInCallbackDelegate(bool isSuccess, Error error);
  public delegate void RefreshCallbackDelegate(bool isSuccess, Error error);
  public delegate void CredentialsChangedCallbackDelegate(bool isSignedIn, string userKey, AuthProvider providerId, string providerKey, string providerToken);
  public delegate void AuthResetGuestUserHandlerCallbackDelegate(bool isCreateNewGuestUser);
  public delegate void AuthResetGuestUserHandlerDelegate(AuthResetGuestUserHandlerCallbackDelegate resetGuestUserHandler);
  public delegate void AuthUserDataMigrationHandlerCallbackDelegate(AuthUserDataMigrationOption option);
  public delegate void AuthUserDataMigrationHandlerDelegate(AuthUserDataMigrationHandlerCallbackDelegate dataMigrationHandler);

  /// <summary>An access token lives 30 days.</summary>
  private const long TOKEN_LIFETIME_MS = 30L * 24 * 60 * 60 * 1000;

  private static readonly object auth = new object();

  internal AuthManager(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public static AuthManager getInstance() {
    return new AuthManager(NativeHandles.Of(auth), false);
  }

  private static Error NewError(int code, string message) {
    return new Error(NativeHandles.Of(new NativeError(code, message)), true);
  }

  /// <summary>LINE and guest sign-ins succeed with this machine's account; others are not supported.</summary>
  public void signIn(AuthProvider provider, SignInCallbackDelegate callback) {
    if (provider != AuthProvider.AuthProviderLINE && provider != AuthProvider.AuthProviderGuest) {
      callback(false, NewError((int)AuthError.AuthProviderNotSupportedError, "provider not supported"));
      return;
    }
    TridentNative.SignIn(provider);
    callback(true, null);
  }

  /// <summary>Succeeds with a new access token while an account is signed in.</summary>
  public void refresh(RefreshCallbackDelegate callback) {
    if (!TridentNative.IsSignedIn) {
      callback(false, NewError((int)AuthError.AuthorizationInvalidAccessTokenError, "not signed in"));
      return;
    }
    TridentNative.NewAccessToken();
    TridentNative.RaiseCredentialsChanged();
    callback(true, null);
  }

  public void signOut() {
    TridentNative.SignOut();
  }

  public bool isAuthorized() {
    return TridentNative.IsSignedIn;
  }

  public string getAccessToken() {
    return TridentNative.accessToken;
  }

  public long getAccessTokenCreatedTime() {
    return TridentNative.accessTokenCreatedTime;
  }

  public long getAccessTokenExpireTime() {
    return TridentNative.IsSignedIn ? TridentNative.accessTokenCreatedTime + TOKEN_LIFETIME_MS : 0;
  }

  public string getUserKey() {
    return TridentNative.UserKey;
  }

  public AuthProvider getProviderId() {
    return TridentNative.provider;
  }

  public string getProviderKey() {
    return TridentNative.ProviderKey;
  }

  public string getProviderToken() {
    return TridentNative.ProviderToken;
  }

  public void setCredentialsChangedCallback(CredentialsChangedCallbackDelegate callback) {
    TridentNative.credentialsChanged = callback;
  }

  public void setAuthResetGuestUserHandler(AuthResetGuestUserHandlerDelegate handler) {
    TridentNative.resetGuestUserHandler = handler;
  }

  public void setAuthUserDataMigrationOptionHandler(AuthUserDataMigrationHandlerDelegate handler) {
    TridentNative.dataMigrationHandler = handler;
  }
}

}
