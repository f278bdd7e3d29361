// Stand-in backend: routes of GoodsReceivalManualApiClient (api/goodsReceivalManual/).
// Submitting adds each line's quantity to the store's stock.
using InStoreBackend.Contracts.Common.Transactions;
using InStoreBackend.Contracts.GoodsReceival;
using InStoreBackend.Contracts.GoodsReceival.Manual.Request;
using Microsoft.AspNetCore.Mvc;

namespace InStoreBackend.Routes;

public static class GoodsReceivalManualRoutes
{
    public static void Map(RouteGroupBuilder api, BackendStore store)
    {
        var carts = new CartRoutes<GoodsReceivalManualCart, GoodsReceivalManualCartLine>(store);
        var group = api.MapGroup("goodsReceivalManual");

        group.MapPost("", (HttpContext context, CreateGoodsReceivalManualRequest request) =>
        {
            store.CheckAccess(context, request.StoreNumber, TransactionType.GoodsReceivalManual);
            return carts.Create(new GoodsReceivalManualCart(Guid.NewGuid(), request.StoreNumber, context.UserId(), []));
        });
        carts.MapCommon(group, cart =>
        {
            foreach (var line in cart.Lines)
                store.AddStock(cart.StoreNumber, line.Item.Id, line.Quantity.Quantity);
        });
        group.MapPost("{cartId:guid}/items", (HttpContext context, Guid cartId, AddItemToGoodsReceivalManualRequest request) =>
            carts.Change(context, cartId, cart =>
            {
                // The app sends the line's new quantity: an item already in the cart gets it set.
                if (cart.Lines.FirstOrDefault(l => l.Item.Id == request.ItemId) is { } existing)
                {
                    existing.Quantity = BackendStore.Quantity(request.Quantity);
                    return;
                }
                var line = new GoodsReceivalManualCartLine(Guid.NewGuid(), store.Item(request.ItemId).Item, BackendStore.Quantity(request.Quantity));
                store.SetPrices(line);
                cart.Lines.Add(line);
            }));
        group.MapPut("{cartId:guid}/items", (HttpContext context, Guid cartId, UpdateGoodsReceivalManualCartLineRequest request) =>
            carts.Change(context, cartId, cart =>
                CartRoutes<GoodsReceivalManualCart, GoodsReceivalManualCartLine>.Line(cart, request.CartLineId).Quantity = BackendStore.Quantity(request.Quantity)));
        group.MapDelete("{cartId:guid}/items", (HttpContext context, Guid cartId, [FromBody] RemoveItemFromGoodsReceivalManualRequest request) =>
            carts.Change(context, cartId, cart => CartRoutes<GoodsReceivalManualCart, GoodsReceivalManualCartLine>.RemoveLine(cart, request.CartLineId)));
    }
}
