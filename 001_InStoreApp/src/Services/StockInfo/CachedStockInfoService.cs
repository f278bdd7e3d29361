/*
 * Wraps another IStockInfoService and keeps per-item, per-store stock lookups in an IMemoryCache
 * for five minutes. The parameterless overload passes straight through without caching.
 */
using InStoreApp.Models.Item;
using Microsoft.Extensions.Caching.Memory;

namespace InStoreApp.Services.StockInfo;

public class CachedStockInfoService : IStockInfoService
{
    private IStockInfoService _stockInfoService;
    private IMemoryCache _memoryCache;

    private const int CacheDurationInMinutes = 5;

    public CachedStockInfoService(IStockInfoService stockInfoService, IMemoryCache memoryCache)
    {
        _stockInfoService = stockInfoService;
        _memoryCache = memoryCache;
    }

    public Task<ItemStockInfo> GetItemStock(long itemId, int storeNo)
    {
        // The inner service is called only on a cache miss. For example, item 123 in store 7 uses
        // the key ItemStock_123_7, so the same item in different stores is cached separately.
        return _memoryCache.GetOrCreateAsync(GetCacheKey(itemId, storeNo), async entry =>
        {
            var response = await _stockInfoService.GetItemStock(itemId, storeNo);
            // NeverRemove stops the entry being evicted under memory pressure, so only the
            // absolute five-minute expiry removes it.
            entry.SetPriority(CacheItemPriority.NeverRemove).SetAbsoluteExpiration(DateTimeOffset.Now.AddMinutes(CacheDurationInMinutes));
            return response;
        })!;
    }

    public async Task<ItemStockInfo?> GetItemStock()
    {
        return await _stockInfoService.GetItemStock();
    }

    private string GetCacheKey(long itemId, int storeNo)
    {
        return $"ItemStock_{itemId}_{storeNo}";
    }
}
