/*
 * Wraps another IReasonCodeService and keeps its reason and action code lists in IMemoryCache for
 * two minutes per transaction type. The combined lists and the reason-only list are stored under
 * separate keys. Because of this, one list can be cached while the other is fetched fresh. The
 * requirement checks are passed straight through, and ContainsRequiredCodes reads the cached
 * combined lists.
 */
using InStoreApp.Models;
using InStoreBackend.Contracts.Common.Transactions;
using Microsoft.Extensions.Caching.Memory;

namespace InStoreApp.Services.ReasonCode;

using ReasonCode = InStoreApp.Models.ReasonCode;

public class CachedReasonCodeService : IReasonCodeService
{
    private IReasonCodeService _reasonCodeService;
    private IMemoryCache _memoryCache;

    /// <summary>
    /// Expiry is absolute, so an entry is refetched two minutes after it was created, however often
    /// it is read in between.
    /// </summary>
    private const int CacheDurationInMinutes = 2;
    private const string CacheKeyReasonAndAction = "ReasonAndActionCodes";
    private const string CacheKeyReason = "ReasonCodes";
    
    public CachedReasonCodeService(IReasonCodeService reasonCodeService, IMemoryCache memoryCache)
    {
        _reasonCodeService = reasonCodeService;
        _memoryCache = memoryCache;
    }
    
    public async Task<(List<ReasonCode>, List<ReasonCode>)> GetReasonAndActionCode(TransactionType transactionType)
    {
        // On a miss the wrapped service is called and its tuple is cached. An empty result is
        // cached as well and stays for the full two minutes.
        return await _memoryCache.GetOrCreateAsync(GetTransactionTypeCacheKey(transactionType), async entry =>
        {
            var (reasonCodes, actionCodes) = await _reasonCodeService.GetReasonAndActionCode(transactionType);
            // NeverRemove keeps the entry from being dropped under memory pressure, so only the
            // two-minute expiry removes it.
            entry.SetPriority(CacheItemPriority.NeverRemove)
                .SetAbsoluteExpiration(DateTimeOffset.Now.AddMinutes(CacheDurationInMinutes));
            return (reasonCodes, actionCodes);
        });
    }

    public async Task<List<ReasonCode>> GetReasonCode(TransactionType transactionType)
    {
        return await _memoryCache.GetOrCreateAsync(GetTransactionTypeCacheKey(transactionType, false), async entry =>
        {
            var reasonCodes = await _reasonCodeService.GetReasonCode(transactionType);
            entry.SetPriority(CacheItemPriority.NeverRemove)
                .SetAbsoluteExpiration(DateTimeOffset.Now.AddMinutes(CacheDurationInMinutes));
            return reasonCodes;
        }) ?? new List<ReasonCode>();
    }

    public bool RequiresActionCode(TransactionType type)
    {
        return _reasonCodeService.RequiresActionCode(type);
    }

    public bool RequiresReasonCode(TransactionType type)
    {
        return _reasonCodeService.RequiresReasonCode(type);
    }

    /// <summary>
    /// It uses this class's cached GetReasonAndActionCode, so repeated checks for the same type
    /// within two minutes make no backend call.
    /// </summary>
    public async Task<bool> ContainsRequiredCodes(TransactionType type)
    {
        var (reasonCodes, actionCodes) = await GetReasonAndActionCode(type);
        
        return 
            (!RequiresReasonCode(type) || reasonCodes.Count > 0) &&
            (!RequiresActionCode(type) || actionCodes.Count > 0);
    }
    
    /// <summary>
    /// For example, a Breakage type gives "ReasonCodes_Breakage" for the reason-only list and
    /// "ReasonAndActionCodes_Breakage" for the combined one.
    /// </summary>
    private string GetTransactionTypeCacheKey(TransactionType transactionType, bool isBothReasonAndAction = true)
    {
        if (!isBothReasonAndAction)
        {
            return $"{CacheKeyReason}_{transactionType}";
        }
        return $"{CacheKeyReasonAndAction}_{transactionType}";
    }
}
