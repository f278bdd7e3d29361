/*
 * Wraps every API result together with its correlation id as either a value or error data, never
 * both through the public constructors. Callers test IsSuccess, which is true exactly when Error
 * is null. The implicit conversion to T returns Value even for an error response, and there it
 * yields default(T).
 */
namespace InStoreBackend.Contracts.Api
{
    public partial class InStoreApiResponse<T>
    {
        public InStoreApiResponse(string correlationId, T value) : this(correlationId)
        {
            Value = value;
        }

        public InStoreApiResponse(string correlationId, InStoreApiErrorData errorData) : this(correlationId)
        {
            Error = errorData;
        }

        private InStoreApiResponse(string correlationId)
        {
            CorrelationId = correlationId;
        }

        public string CorrelationId { get; set; }

        public T Value { get; set; }

        public static implicit operator T(InStoreApiResponse<T> response) => response.Value;

        public bool IsSuccess => Error == null;

        public InStoreApiErrorData? Error { get; set; }
    }

    public class InStoreApiResponse : InStoreApiResponse<object>
    {
        /// <summary>
        /// The cast makes overload resolution pick the value constructor; a bare null would bind to
        /// the more specific error-data constructor instead.
        /// </summary>
        public InStoreApiResponse(string correlationId)
            : base(correlationId, (object?)null)
        {
        }

        public InStoreApiResponse(string correlationId, InStoreApiErrorData errorData)
            : base(correlationId, errorData)
        {
        }
    }
}
