/*
 * Shared constants: the header name for the correlation id, an error extension key and the
 * quick-action limit.
 */
namespace InStoreBackend.Contracts.Api
{
    public static class InStoreApiConstants
    {
        public static readonly string CorrelationIdHeaderName = "X-Correlation-Id";
        public static readonly string InStoreErrorCodeExtension = "InStoreErrorCode";
        public const int MaxQuickActionsCount = 5;
    }
}
