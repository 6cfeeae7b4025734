/*
 * Declares negative integer codes for graph and graph-event failures, grouped in blocks whose
 * starting values are spaced 16 apart.
 */
namespace Trident
{
    public enum GraphError {
        GraphInvalidParameterError = -1024,
        GraphUnsupportedProviderError = -1025,
        GraphExpiredAccessTokenError = -1026,
        GraphInternalServerError = -1040,
        GraphNoDataError = -1041,
        /// <summary>
        /// Event-specific codes begin at -1056, below the general graph codes above.
        /// </summary>
        GraphEventInvalidParameterError = -1056,
        GraphEventInvalidAccountError = -1057,
        GraphEventInternalServerError = -1072,
        GraphEventInvalidServiceError = -1073,
        GraphEventUnsupportedServiceProviderError = -1074,
        GraphEventUnsupportedEventProcedureError = -1075,
        GraphEventNotCompletedError = -1076,
        GraphInvalidResponseFormatError = -1088
    };
}
