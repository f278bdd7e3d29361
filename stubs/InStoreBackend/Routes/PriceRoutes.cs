// Stand-in backend: routes of PriceInfoApiClient (api/price/) and PromotionPriceApiClient
// (api/promotionprice/): the prices and the promotion of data.json (the same in every store).
using InStoreBackend.Contracts.Items;

namespace InStoreBackend.Routes;

public static class PriceRoutes
{
    public static void Map(RouteGroupBuilder api, BackendStore store)
    {
        api.MapGet("price/{storeNo:int}/{itemId:long}", (int storeNo, long itemId) =>
        {
            store.Store(storeNo);
            var item = store.Item(itemId);
            return Results.Ok(new PriceInfo
            {
                SalesPriceAmount = item.SalesPrice,
                SalesPriceCurrency = store.Data.Currency,
                NetCostAmount = item.NetCost,
                NetCostCurrency = store.Data.Currency
            });
        });
        // An item with no promotion answers empty details, not an error.
        api.MapGet("promotionprice/{itemId:long}/{storeNo:int}", (long itemId, int storeNo) =>
        {
            store.Store(storeNo);
            return Results.Ok(store.Item(itemId).Promotion ?? new ItemPromotionDetails());
        });
    }
}
