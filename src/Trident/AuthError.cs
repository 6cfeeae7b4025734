/*
 * Negative authentication error codes. The clusters near -512, -528 and -544 group request,
 * authentication and authorization failures.
 */
namespace Trident
{
	public enum AuthError
	{
		AuthInvalidRequestParameterError = -512,
		AuthProviderNotSupportedError = -514,
		AuthServerInternalError = -515,
		AuthenticationProviderAccessTokenExpiredError = -528,
		AuthenticationProviderInvalidAccessTokenError = -529,
		AuthenticationAccessTokenExpiredError = -531,
		AuthenticationProviderChangeFailedError = -532,
		AuthorizationAccessTokenPurgedError = -544,
		AuthorizationInvalidAccessTokenError = -545,
		AuthorizationAccessTokenExpiredError = -546
	}
}
