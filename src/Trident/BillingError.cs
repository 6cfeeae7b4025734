/*
 * Negative billing error codes grouped in blocks. Setup and request errors start at -62208,
 * reservation errors at -62240, store errors at -62272, and verification errors at -62304.
 */
namespace Trident
{
	public enum BillingError
	{
		BillingInitializedError = -62208,
		BillingAuthorizedError = -62209,
		BillingInvalidParameterError = -62224,
		BillingAlreadyInProgressError = -62225,
		BillingCanNotUseMarketError = -62226,
		BillingMarketConnectionError = -62227,
		BillingUnknownError = -62228,
		BillingReservationFailError = -62240,
		BillingReservationRefusalError = -62241,
		BillingReservationNetworkError = -62242,
		BillingReservationServerError = -62243,
		BillingReservationAuthorizationError = -62244,
		BillingReservationUnexpectedResponseError = -62245,
		BillingAppStoreFailError = -62272,
		BillingAppStoreCancelError = -62273,
		BillingAppStoreUnexpectedResponseError = -62274,
		/// <summary>
		/// This member sits in the store block at -62275, but its name marks a deferred state
		/// rather than an error.
		/// </summary>
		BillingDeferredState = -62275,
		BillingVerificationFailError = -62304,
		BillingVerificationRefusalError = -62305,
		BillingVerificationNetworkError = -62306,
		BillingVerificationServerError = -62307,
		BillingVerificationAuthorizationError = -62308,
		BillingVerificationUnexpectedResponseError = -62309
	}
}
