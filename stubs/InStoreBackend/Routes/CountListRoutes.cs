// Stand-in backend: routes of CountListApiClient (api/countlist/). An item has one line, set to
// the count last sent for it; submitting sets each counted item's stock to that quantity.
using InStoreBackend.Contracts.Common.Transactions;
using InStoreBackend.Contracts.CountGroup;
using InStoreBackend.Contracts.CountList;
using InStoreBackend.Contracts.CountList.Requests;
using Microsoft.AspNetCore.Mvc;

namespace InStoreBackend.Routes;

public static class CountListRoutes
{
    public static void Map(RouteGroupBuilder api, BackendStore store)
    {
        var carts = new CartRoutes<CountListCart, CountListCartLine>(store);
        var group = api.MapGroup("countlist");

        group.MapPost("", (HttpContext context, CreateCountListRequest request) =>
        {
            store.CheckAccess(context, request.StoreNumber, TransactionType.CountList);
            return carts.Create(new CountListCart(Guid.NewGuid(), request.StoreNumber, context.UserId(), []));
        });
        carts.MapCommon(group, cart =>
        {
            foreach (var item in cart.Lines.GroupBy(l => l.Item.Id))
                store.SetCountedStock(cart.StoreNumber, item.Key, item.Sum(l => l.Quantity.Quantity));
        });
        group.MapPost("{cartId:guid}/items", (HttpContext context, Guid cartId, AddItemToCountListRequest request) =>
            carts.Change(context, cartId, cart =>
            {
                var item = store.Item(request.ItemId);
                // An item already on the list keeps its one line: the app sends the new count.
                if (cart.Lines.FirstOrDefault(l => l.Item.Id == item.Item.Id) is { } counted)
                {
                    counted.Quantity = BackendStore.Quantity(request.Quantity);
                    counted.QuantityPerShelves = request.QuantityPerShelves ?? [];
                    return;
                }
                var line = new CountListCartLine(Guid.NewGuid(), item.Item, BackendStore.Quantity(request.Quantity))
                {
                    QuantityPerShelves = request.QuantityPerShelves ?? [],
                    AvailableStock = request.AvailableStock ?? store.StockOf(cart.StoreNumber, item.Item.Id)
                };
                store.SetPrices(line);
                cart.Lines.Add(line);
            }));
        group.MapPut("{cartId:guid}/items", (HttpContext context, Guid cartId, UpdateCountListCartLineRequest request) =>
            carts.Change(context, cartId, cart =>
            {
                var line = CartRoutes<CountListCart, CountListCartLine>.Line(cart, request.CartLineId);
                line.Quantity = BackendStore.Quantity(request.Quantity);
                line.QuantityPerShelves = request.QuantityPerShelves ?? [];
            }));
        group.MapDelete("{cartId:guid}/items", (HttpContext context, Guid cartId, [FromBody] RemoveItemFromCountListRequest request) =>
            carts.Change(context, cartId, cart => CartRoutes<CountListCart, CountListCartLine>.RemoveLine(cart, request.CartLineId)));
        group.MapGet("{cartId:guid}/{itemId:long}/qtyPerShelf", (HttpContext context, Guid cartId, long itemId) =>
        {
            var cart = carts.Get(context, cartId);
            return Results.Ok(QuantityPerShelf(store, cart.StoreNumber, itemId, cart.Lines.SelectMany(l => l.Item.Id == itemId ? l.QuantityPerShelves : [])));
        });
    }

    /// <summary>The item's shelves in the store, each with the quantity counted there so far.</summary>
    public static List<QuantityPerShelf> QuantityPerShelf(BackendStore store, int storeNumber, long itemId, IEnumerable<QuantityPerShelf> counted)
    {
        store.Item(itemId);
        var countedList = counted.ToList();
        return store.ShelvesOf(storeNumber, itemId)
            .Select(shelf => new QuantityPerShelf
            {
                Shelf = shelf,
                Quantity = countedList.Where(c => c.Shelf?.ShelfId == shelf.ShelfId).Sum(c => c.Quantity)
            })
            .ToList();
    }
}
