/*
 * One asynchronous lookup returns reason codes for a transaction type; its optional reasonCodeType
 * defaults to null, so callers may omit it.
 */
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.Common.Transactions;
using InStoreBackend.Contracts.ReasonCodes;

namespace InStoreBackend.Client.ReasonCodesApi;

public interface IReasonCodesApiClient
{
    Task<InStoreApiResponse<IEnumerable<ReasonCode>?>> GetReasonCodesByTransactionType(TransactionType transactionType, ReasonCodeType? reasonCodeType = null);
}
