// Stand-in backend: routes of ShelfLocationApiClient (api/shelfLocation/): the shelves of
// data.json and which items are on them; linking, unlinking and choosing the main shelf answer
// the item's shelves after the change.
using InStoreBackend.Contracts.ShelfLocations;
using Microsoft.AspNetCore.Mvc;

namespace InStoreBackend.Routes;

public static class ShelfLocationRoutes
{
    public static void Map(RouteGroupBuilder api, BackendStore store)
    {
        var group = api.MapGroup("shelfLocation");

        group.MapGet("GetShelfLocation/{storeNo:int}/{itemId:long}", (int storeNo, long itemId) =>
        {
            store.Store(storeNo);
            store.Item(itemId);
            return Results.Ok(store.ShelvesOf(storeNo, itemId));
        });
        group.MapGet("SearchShelfLocations/{storeNo:int}/{shelfNumber}", (int storeNo, string shelfNumber) =>
        {
            store.Store(storeNo);
            return Results.Ok(store.Data.Shelves
                .Where(s => s.StoreNumber == storeNo && (s.ShelfNumber?.Contains(shelfNumber.Trim(), StringComparison.OrdinalIgnoreCase) ?? false))
                .Select(s => BackendStore.ShelfLocation(s))
                .ToList());
        });
        // The first shelf an item gets becomes its main shelf.
        group.MapPost("items/{storeNo:int}", (int storeNo, AddItemShelfLinkRequest request) =>
        {
            store.Store(storeNo);
            store.Item(request.ItemId);
            store.Shelf(storeNo, request.ShelfId);
            var links = store.ShelfLinks.Where(l => l.StoreNumber == storeNo && l.ItemId == request.ItemId).ToList();
            if (links.All(l => l.ShelfId != request.ShelfId))
                store.ShelfLinks.Add(new ShelfLink { StoreNumber = storeNo, ItemId = request.ItemId, ShelfId = request.ShelfId, IsMain = links.Count == 0 });
            return Results.Ok(store.ShelvesOf(storeNo, request.ItemId));
        });
        group.MapDelete("items/{storeNo:int}", (int storeNo, [FromBody] RemoveItemShelfLinkRequest request) =>
        {
            store.Store(storeNo);
            store.Item(request.ItemId);
            store.Shelf(storeNo, request.ShelfId);
            store.ShelfLinks.RemoveAll(l => l.StoreNumber == storeNo && l.ItemId == request.ItemId && l.ShelfId == request.ShelfId);
            return Results.Ok(store.ShelvesOf(storeNo, request.ItemId));
        });
        group.MapPost("items/{storeNo:int}/setMainShelf", (int storeNo, SetMainShelfRequest request) =>
        {
            store.Store(storeNo);
            store.Item(request.ItemId);
            store.Shelf(storeNo, request.ShelfId);
            var links = store.ShelfLinks.Where(l => l.StoreNumber == storeNo && l.ItemId == request.ItemId).ToList();
            if (links.All(l => l.ShelfId != request.ShelfId))
                store.ShelfLinks.Add(new ShelfLink { StoreNumber = storeNo, ItemId = request.ItemId, ShelfId = request.ShelfId });
            foreach (var link in store.ShelfLinks.Where(l => l.StoreNumber == storeNo && l.ItemId == request.ItemId))
                link.IsMain = link.ShelfId == request.ShelfId;
            return Results.Ok(store.ShelvesOf(storeNo, request.ItemId));
        });
    }
}
