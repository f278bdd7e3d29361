// Stand-in backend: routes of CountGroupApiClient (api/countgroup/). A count group (from
// data.json) is counted in a cart that starts with a line per item of the group; submitting sets
// the stock of each counted line to its quantity.
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.Cart;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Common.Transactions;
using InStoreBackend.Contracts.CountGroup;
using InStoreBackend.Contracts.CountGroup.Requests;
using Microsoft.AspNetCore.Mvc;

namespace InStoreBackend.Routes;

public static class CountGroupRoutes
{
    public static void Map(RouteGroupBuilder api, BackendStore store)
    {
        var carts = new CartRoutes<CountGroupCart, CountGroupCartLine>(store);
        var group = api.MapGroup("countgroup");

        // The open (active or paused) cart counting a group, if any.
        CountGroupCart? OpenCart(int groupId) => store.Carts.Values.OfType<CountGroupCart>()
            .FirstOrDefault(c => c.ExternalId == groupId.ToString() && c.Status is CartStatus.Active or CartStatus.Paused);

        group.MapGet("{storeNumber:int}", (int storeNumber) =>
        {
            store.Store(storeNumber);
            return Results.Ok(store.Data.CountGroups.Where(g => g.StoreNumber == storeNumber).Select(g =>
            {
                var cart = OpenCart(g.Id);
                return new CountGroupHeader(g.Id, g.Items.Count, cart is null ? CountGroupStatus.New
                    : cart.Status == CartStatus.Paused ? CountGroupStatus.Paused : CountGroupStatus.InProgress)
                {
                    Name = g.Name,
                    CreatedDate = g.CreatedDate,
                    NumberOfItemsCounted = cart?.Lines.Count(l => l.IsCounted) ?? 0,
                    Picker = cart?.Owner,
                    CartId = cart?.Id
                };
            }).ToList());
        });

        // Starts counting a group, or gives the user back the cart already counting it.
        group.MapPost("{storeNumber:int}/{countGroupId:int}", (HttpContext context, int storeNumber, int countGroupId) =>
        {
            store.CheckAccess(context, storeNumber, TransactionType.CountGroup);
            var countGroup = store.Data.CountGroups.FirstOrDefault(g => g.Id == countGroupId && g.StoreNumber == storeNumber)
                             ?? throw ApiException.NotFound(InStoreApiErrorCode.ExternalResourceNotFound, $"Count group {countGroupId} not found");
            if (OpenCart(countGroupId) is { } open)
            {
                if (open.Owner != context.UserId())
                    throw ApiException.BadRequest(InStoreApiErrorCode.CartInProgress, $"Count group {countGroupId} is being counted by {open.Owner}");
                open.Status = CartStatus.Active;
                store.Touch(open.Id);
                return Results.Ok(open);
            }
            var cart = new CountGroupCart(Guid.NewGuid(), storeNumber, context.UserId(), []) { ExternalId = countGroupId.ToString(), Name = countGroup.Name };
            carts.Create(cart);
            foreach (var itemId in countGroup.Items)
            {
                var item = store.Item(itemId).Item;
                var line = new CountGroupCartLine(Guid.NewGuid(), item, new ItemQuantity { Quantity = 0, UnitOfMeasure = item.UnitOfMeasure ?? UnitOfMeasure.Piece })
                {
                    IsExternal = true,
                    InStock = store.StockOf(storeNumber, itemId)
                };
                store.SetPrices(line);
                cart.Lines.Add(line);
            }
            return Results.Ok(cart);
        });

        carts.MapCommon(group, cart =>
        {
            foreach (var item in cart.Lines.Where(l => l.IsCounted).GroupBy(l => l.Item.Id))
                store.SetCountedStock(cart.StoreNumber, item.Key, item.Sum(l => l.Quantity.Quantity));
        }, updatedPrices: false);
        group.MapPatch("{cartId:guid}", (HttpContext context, Guid cartId, UpdateCountGroupRequest request) =>
            carts.Change(context, cartId, c => c.Status = request.IsPaused ? CartStatus.Paused : CartStatus.Active));
        group.MapPost("{cartId:guid}/items", (HttpContext context, Guid cartId, AddItemToCountGroupRequest request) =>
            carts.Change(context, cartId, cart =>
            {
                var item = store.Item(request.ItemId);
                // An item already in the cart keeps its one line: the app sends the new count.
                if (cart.Lines.FirstOrDefault(l => l.Item.Id == item.Item.Id) is { } counted)
                {
                    counted.Quantity = BackendStore.Quantity(request.Quantity);
                    counted.IsCounted = request.Counted;
                    counted.QuantityPerShelves = request.QuantityPerShelves ?? [];
                    return;
                }
                var line = new CountGroupCartLine(Guid.NewGuid(), item.Item, BackendStore.Quantity(request.Quantity))
                {
                    IsCounted = request.Counted,
                    InStock = request.AvailableStock ?? store.StockOf(cart.StoreNumber, item.Item.Id),
                    QuantityPerShelves = request.QuantityPerShelves ?? []
                };
                store.SetPrices(line);
                cart.Lines.Add(line);
            }));
        group.MapPut("{cartId:guid}/items", (HttpContext context, Guid cartId, UpdateCountGroupLineRequest request) =>
            carts.Change(context, cartId, cart =>
            {
                var line = CartRoutes<CountGroupCart, CountGroupCartLine>.Line(cart, request.CartLineId);
                line.Quantity = BackendStore.Quantity(request.Quantity);
                line.IsCounted = request.Counted;
                line.QuantityPerShelves = request.QuantityPerShelves ?? [];
            }));
        group.MapDelete("{cartId:guid}/items", (HttpContext context, Guid cartId, [FromBody] RemoveItemFromCountGroupRequest request) =>
            carts.Change(context, cartId, cart =>
            {
                if (CartRoutes<CountGroupCart, CountGroupCartLine>.Line(cart, request.CartLineId).IsExternal)
                    throw ApiException.BadRequest(InStoreApiErrorCode.LineNotRemovable, "A line of the count group itself cannot be removed");
                CartRoutes<CountGroupCart, CountGroupCartLine>.RemoveLine(cart, request.CartLineId);
            }));
        group.MapGet("{cartId:guid}/{itemId:long}/qtyPerShelf", (HttpContext context, Guid cartId, long itemId) =>
        {
            var cart = carts.Get(context, cartId);
            return Results.Ok(CountListRoutes.QuantityPerShelf(store, cart.StoreNumber, itemId, cart.Lines.SelectMany(l => l.Item.Id == itemId ? l.QuantityPerShelves : [])));
        });
        group.MapPatch("{cartId:guid}/reset", (HttpContext context, Guid cartId) =>
            carts.Change(context, cartId, cart =>
            {
                foreach (var line in cart.Lines)
                {
                    line.IsCounted = false;
                    line.Quantity.Quantity = 0;
                    line.QuantityPerShelves = [];
                }
            }));
        group.MapPatch("{cartId:guid}/countremaining", (HttpContext context, Guid cartId) =>
            carts.Change(context, cartId, cart =>
            {
                foreach (var line in cart.Lines.Where(l => !l.IsCounted))
                {
                    line.IsCounted = true;
                    line.Quantity.Quantity = 0;
                }
            }));
    }
}
