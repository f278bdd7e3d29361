/*
 * Gets the reason codes for a transaction type from the backend and splits them into reason and
 * action lists mapped to app models. A fixed set of transaction types decides which types need a
 * reason code and which need an action code. Every lookup makes one backend call through
 * GetAllCodes inside HandleApiCall. A null response becomes an empty list. ContainsRequiredCodes
 * combines the fetched lists with the requirement sets to tell whether a transaction type can be
 * completed.
 */
using InStoreApp.Infrastructure.ErrorHandling;
using InStoreApp.Models;
using InStoreApp.Services.StockInfo;
using InStoreBackend.Client.ReasonCodesApi;
using InStoreBackend.Contracts.Common.Transactions;
using InStoreBackend.Contracts.ReasonCodes;
using Microsoft.Extensions.Logging;

namespace InStoreApp.Services.ReasonCode;

using ReasonCode = InStoreApp.Models.ReasonCode;

public class ReasonCodeService : InStoreApiService, IReasonCodeService
{
    private IReasonCodesApiClient _reasonCodesApi;

    /// <summary>
    /// These sets are filled once in the constructor and only read afterwards. A type in neither
    /// set needs no codes at all.
    /// </summary>
    private readonly HashSet<TransactionType> _transactionsRequiringReasonCodes;
    private readonly HashSet<TransactionType> _transactionsRequiringActionCodes;

    public ReasonCodeService(
        IReasonCodesApiClient reasonCodesApi, 
        IErrorPopupManager errorPopupManager,  
        ILogger<StockInfoService> logger)
        : base(errorPopupManager, logger)
    {
        _reasonCodesApi = reasonCodesApi;
        // StockAdjustment needs a reason code but is absent from the action-code set, so it passes
        // with no action codes.
        _transactionsRequiringReasonCodes = new HashSet<TransactionType>
        {
            TransactionType.Breakage,
            TransactionType.Complaint,
            TransactionType.InternalUse,
            TransactionType.StockAdjustment
        };
        _transactionsRequiringActionCodes = new HashSet<TransactionType>
        {
            TransactionType.Breakage,
            TransactionType.Complaint,
            TransactionType.InternalUse
        };
    }
    
    /// <summary>
    /// A single fetch is split by ReasonCodeType. Codes of any other type are left out of both
    /// lists.
    /// </summary>
    public async Task<(List<ReasonCode>, List<ReasonCode>)> GetReasonAndActionCode(TransactionType transactionType)
    {
        var codes = await GetAllCodes(transactionType);
        
        var reasonCodes = codes.Where(x => x.ReasonCodeType == ReasonCodeType.Reason).Select(x => ReasonCode.FromBackendCart(x)).ToList();
        var actionCodes = codes.Where(x => x.ReasonCodeType == ReasonCodeType.Action).Select(x => ReasonCode.FromBackendCart(x)).ToList();
        
        return (reasonCodes, actionCodes);
    }
    
    /// <summary>
    /// This does the same backend fetch as GetReasonAndActionCode but keeps only the Reason
    /// entries.
    /// </summary>
    public async Task<List<ReasonCode>> GetReasonCode(TransactionType transactionType)
    {
        var codes = await GetAllCodes(transactionType);
        return codes.Where(x => x.ReasonCodeType == ReasonCodeType.Reason).Select(x => ReasonCode.FromBackendCart(x)).ToList();
    }

    public bool RequiresReasonCode(TransactionType type)
    {
        return _transactionsRequiringReasonCodes.Contains(type);
    }

    public bool RequiresActionCode(TransactionType type)
    {
        return _transactionsRequiringActionCodes.Contains(type);
    }
    
    /// <summary>
    /// A required list must not be empty. For example, Breakage with three reason codes and no
    /// action codes gives false, because Breakage is in both sets. A type in neither set gives true
    /// even when both lists are empty.
    /// </summary>
    public async Task<bool> ContainsRequiredCodes(TransactionType type)
    {
        var (reasonCodes, actionCodes) = await GetReasonAndActionCode(type);
        
        return 
            (!RequiresReasonCode(type) || reasonCodes.Count > 0) &&
            (!RequiresActionCode(type) || actionCodes.Count > 0);
    }

    /// <summary>
    /// A null response from HandleApiCall becomes an empty list. Then the callers filter safely and
    /// ContainsRequiredCodes reports missing codes instead of throwing.
    /// </summary>
    private async Task<List<InStoreBackend.Contracts.ReasonCodes.ReasonCode>> GetAllCodes(TransactionType transactionType)
    {
        var codesResponse = await HandleApiCall(() => 
            _reasonCodesApi.GetReasonCodesByTransactionType(transactionType));
        
        return codesResponse?.ToList() ?? new List<InStoreBackend.Contracts.ReasonCodes.ReasonCode>();
    }
}
