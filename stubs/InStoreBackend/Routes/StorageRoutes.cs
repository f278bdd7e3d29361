// Stand-in backend: routes of StorageApiClient (api/storage/): the store's storages of
// data.json (seasonal storage, repairs, returns, display items) and what is in them.
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Storages;
using InStoreBackend.Contracts.Storages.Request;

namespace InStoreBackend.Routes;

public static class StorageRoutes
{
    public static void Map(RouteGroupBuilder api, BackendStore store)
    {
        var group = api.MapGroup("storage");

        // No categories given: every storage of the store.
        group.MapPost("{storeNumber:int}", (int storeNumber, GetStoragesRequest request) =>
        {
            store.Store(storeNumber);
            var categories = request.StorageCategories ?? [];
            return Results.Ok(store.Data.Storages
                .Where(s => s.StoreNumber == storeNumber && (categories.Count == 0 || categories.Contains(s.StorageCategory)))
                .Select(BackendStore.StorageView)
                .ToList());
        });
        group.MapGet("{storeNumber:int}/{storageId:int}/details", (int storeNumber, int storageId) =>
        {
            store.Store(storeNumber);
            var storage = store.Storage(storeNumber, storageId);
            return Results.Ok(new StorageDetails(BackendStore.StorageView(storage))
            {
                ItemsInStorage = storage.Contents.Select(c =>
                {
                    var item = store.Item(c.ItemId).Item;
                    return new ItemInStorage(item, new ItemQuantity { Quantity = c.Quantity, UnitOfMeasure = item.UnitOfMeasure ?? UnitOfMeasure.Piece });
                }).ToList()
            });
        });
    }
}
