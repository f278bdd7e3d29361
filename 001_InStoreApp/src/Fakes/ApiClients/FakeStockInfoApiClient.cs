/*
 * Stands in for the stock backend, returning fixed stock figures in completed Tasks with the fixed
 * CorrelationId, whatever store or item is asked for.
 */
using InStoreBackend.Client.StockInfoApi;
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.StockInfo;

namespace InStoreApp.Fakes.ApiClients;

public class FakeStockInfoApiClient : IStockInfoApiClient
{
    private const string CorrelationId = "12345";
    public Task<InStoreApiResponse<ItemStockInfo>> GetStockInfoForItem(int storeNo, long itemId)
    {
        // Stock and AvailableStock are both 100; LatestStocktakingUtc is read at call time, so two
        // calls give different timestamps.
        var stockInfo = new ItemStockInfo()
        {
            AvailableStock = 100,
            Stock = 100,
            SeasonalStorage = 0,
            LatestStocktakingUtc = DateTime.UtcNow
        };
        return Task.FromResult(new InStoreApiResponse<ItemStockInfo>(CorrelationId, stockInfo));
    }

    public Task<InStoreApiResponse<IEnumerable<StoreAvailableStock>>> GetStockInfoForOtherStores(int storeNo, long itemId)
    {
        // One entry only, so any view of other stores shows a single store.
        List<StoreAvailableStock> stockAvailability = [
            new StoreAvailableStock
            {
                Stock = 100,
                StoreName = "Test"
            }
        ];

        return Task.FromResult(new InStoreApiResponse<IEnumerable<StoreAvailableStock>>(CorrelationId, stockAvailability));
    }
}
