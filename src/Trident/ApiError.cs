/*
 * Negative API error codes, grouped with gaps, down to -4080 for an unknown error.
 */
namespace Trident
{
	public enum ApiError
	{
		BadRequestError = -3840,
		ServerInternalError = -3841,
		NetworkError = -3842,
		AccessTokenExpiredError = -3856,
		InvalidAccessTokenError = -3857,
		ApiUnknownError = -4080
	}
}
