/*
 * Negative credential provider error codes; the auth adapter's failure and user-cancel codes sit
 * apart, at -62080 and -62081.
 */
namespace Trident
{
	public enum CredentialsProviderError
	{
		CredentialsProviderAlreadyAuthorizingError = -61984,
		CredentialsProviderFailedToChangeProviderError = -61985,
		CredentialsProviderAuthAdapterUnavailableError = -61986,
		CredentialsProviderAuthAdapterFailedError = -62080,
		CredentialsProviderAuthAdapterUserCanceledError = -62081
	}
}
