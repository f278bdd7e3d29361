/*
 * Declares reason-code lookups and checks keyed by TransactionType. Two of the checks are
 * synchronous and one is asynchronous.
 */
using InStoreApp.Models;
using InStoreBackend.Contracts.Common.Transactions;

namespace InStoreApp.Services.ReasonCode;

public interface IReasonCodeService
{
    /// <summary>
    /// Returns reason codes and action codes together as a named tuple of two lists.
    /// </summary>
    Task<(List<Models.ReasonCode> reasonCodes, List<Models.ReasonCode> actionCodes)> GetReasonAndActionCode(TransactionType transactionType);
    Task<List<Models.ReasonCode>> GetReasonCode(TransactionType transactionType);
    bool RequiresReasonCode(TransactionType type);
    bool RequiresActionCode(TransactionType type);
    Task<bool> ContainsRequiredCodes(TransactionType type);
}
