// Stand-in backend: routes of StockInfoApiClient (api/stock/): an item's stock in a store, and
// in the other stores.
using InStoreBackend.Contracts.StockInfo;
using InStoreBackend.Contracts.Storages;

namespace InStoreBackend.Routes;

public static class StockInfoRoutes
{
    public static void Map(RouteGroupBuilder api, BackendStore store)
    {
        var group = api.MapGroup("stock");

        group.MapGet("foriteminstore/{storeNo:int}/{itemId:long}", (int storeNo, long itemId) =>
        {
            store.Store(storeNo);
            store.Item(itemId);
            var stock = store.StockOf(storeNo, itemId);
            return Results.Ok(new ItemStockInfo
            {
                Stock = stock,
                AvailableStock = stock,
                SeasonalStorage = store.Data.Storages
                    .Where(s => s.StoreNumber == storeNo && s.StorageCategory == StorageCategory.SeasonalStorage)
                    .SelectMany(s => s.Contents).Where(c => c.ItemId == itemId).Sum(c => c.Quantity),
                LatestStocktakingUtc = store.LastCounted.TryGetValue((storeNo, itemId), out var counted) ? counted : null
            });
        });
        group.MapGet("foriteminotherstores/{storeNo:int}/{itemId:long}", (int storeNo, long itemId) =>
        {
            store.Store(storeNo);
            store.Item(itemId);
            return Results.Ok(store.Data.Stores.Where(s => s.StoreNo != storeNo)
                .Select(s => new StoreAvailableStock { StoreNo = s.StoreNo, StoreName = s.Name, Stock = store.StockOf(s.StoreNo, itemId) })
                .ToList());
        });
    }
}
