/*
 * Lists negative codes for identity-provider failures, numbered consecutively downward from
 * -62016.
 */
namespace Trident
{
	public enum IdentityProviderError
	{
		IdentityProviderAlreadyAuthorizingError = -62016,
		IdentityProviderInvalidProviderError = -62017,
		IdentityProviderInvalidAccessTokenError = -62018,
		IdentityProviderUserCanceledMigrationError = -62019
	};
}
