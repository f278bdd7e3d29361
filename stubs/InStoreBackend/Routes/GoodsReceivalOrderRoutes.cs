// Stand-in backend: routes of GoodsReceivalOrderApiClient (api/goodsReceivalOrder/). An order
// (from data.json) is received in a cart that starts with a line per ordered item (quantity to
// pick = ordered, quantity = 0); submitting adds the counted quantities to stock and closes the
// order.
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.Cart;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Common.Transactions;
using InStoreBackend.Contracts.GoodsReceival;
using InStoreBackend.Contracts.GoodsReceival.Orders;
using InStoreBackend.Contracts.GoodsReceival.Orders.Request;
using Microsoft.AspNetCore.Mvc;

namespace InStoreBackend.Routes;

public static class GoodsReceivalOrderRoutes
{
    public static void Map(RouteGroupBuilder api, BackendStore store)
    {
        var carts = new CartRoutes<GoodsReceivalOrderCart, GoodsReceivalOrderCartLine>(store);
        var group = api.MapGroup("goodsReceivalOrder");

        GoodsReceivalOrderCart? OpenCart(SeedDelivery order) => store.Carts.Values.OfType<GoodsReceivalOrderCart>()
            .FirstOrDefault(c => c.StoreNumber == order.StoreNumber && c.OrderNumber == order.Number.ToString() && c.Status is CartStatus.Active or CartStatus.Paused);

        OrderHeader Header(SeedDelivery order)
        {
            var cart = OpenCart(order);
            return new OrderHeader(order.Number, order.Lines.Count, cart is null ? GoodsReceivalStatus.New
                : cart.Status == CartStatus.Paused ? GoodsReceivalStatus.Paused : GoodsReceivalStatus.InProgress)
            {
                SupplierName = store.Supplier(order.SupplierNumber).SupplierName,
                Picker = cart?.Owner,
                CartId = cart?.Id,
                DeliveryDate = order.DeliveryDate
            };
        }

        SeedDelivery Order(int storeNumber, int orderNumber) =>
            store.Data.Orders.FirstOrDefault(o => o.StoreNumber == storeNumber && o.Number == orderNumber)
            ?? throw ApiException.NotFound(InStoreApiErrorCode.OrdersNotFound, $"Order {orderNumber} not found in store {storeNumber}");

        group.MapGet("orders/{storeNumber:int}", (int storeNumber) =>
        {
            store.Store(storeNumber);
            return Results.Ok(store.Data.Orders.Where(o => o.StoreNumber == storeNumber).Select(Header).ToList());
        });
        group.MapGet("orders/{storeNumber:int}/{orderNumber:int}", (int storeNumber, int orderNumber) =>
            Results.Ok(Header(Order(storeNumber, orderNumber))));

        group.MapPost("", (HttpContext context, CreateGoodsReceivalOrderRequest request) =>
        {
            store.CheckAccess(context, request.StoreNumber, TransactionType.GoodsReceivalOrder);
            var order = Order(request.StoreNumber, request.OrderNumber);
            if (OpenCart(order) is { } open)
            {
                if (open.Owner != context.UserId())
                    throw ApiException.BadRequest(InStoreApiErrorCode.CartInProgress, $"Order {order.Number} is being received by {open.Owner}");
                return Results.Ok(open);
            }
            var cart = new GoodsReceivalOrderCart(Guid.NewGuid(), order.StoreNumber, context.UserId(), []) { OrderNumber = order.Number.ToString() };
            carts.Create(cart);
            foreach (var ordered in order.Lines)
            {
                var item = store.Item(ordered.ItemId).Item;
                cart.Lines.Add(new GoodsReceivalOrderCartLine(Guid.NewGuid(), item, new ItemQuantity { Quantity = 0, UnitOfMeasure = item.UnitOfMeasure ?? UnitOfMeasure.Piece })
                {
                    QuantityToPick = ordered.Quantity,
                    IsExternal = true
                });
            }
            return Results.Ok(cart);
        });
        carts.MapCommon(group, cart =>
        {
            foreach (var line in cart.Lines.Where(l => l.IsCounted))
                store.AddStock(cart.StoreNumber, line.Item.Id, line.Quantity.Quantity);
            store.Data.Orders.RemoveAll(o => o.StoreNumber == cart.StoreNumber && o.Number.ToString() == cart.OrderNumber);
        }, pauseResume: false, updatedPrices: false);

        group.MapPatch("{cartId:guid}", (HttpContext context, Guid cartId, UpdateGoodsReceivalOrderRequest request) =>
            carts.Change(context, cartId, c => c.Status = request.IsPaused ? CartStatus.Paused : CartStatus.Active));
        // The app sends the line's new quantity: an item already on the order gets it set; another
        // item gets a line of its own.
        group.MapPost("{cartId:guid}/items", (HttpContext context, Guid cartId, AddItemToGoodsReceivalOrderRequest request) =>
            carts.Change(context, cartId, cart =>
            {
                var quantity = BackendStore.Quantity(request.Quantity);
                var line = cart.Lines.FirstOrDefault(l => l.Item.Id == request.ItemId);
                if (line is null)
                    cart.Lines.Add(new GoodsReceivalOrderCartLine(Guid.NewGuid(), store.Item(request.ItemId).Item, quantity) { IsCounted = true });
                else
                {
                    line.Quantity = quantity;
                    line.IsCounted = true;
                }
            }));
        group.MapPut("{cartId:guid}/items", (HttpContext context, Guid cartId, UpdateGoodsReceivalOrderCartLineRequest request) =>
            carts.Change(context, cartId, cart =>
            {
                var line = CartRoutes<GoodsReceivalOrderCart, GoodsReceivalOrderCartLine>.Line(cart, request.CartLineId);
                line.Quantity = BackendStore.Quantity(request.Quantity);
                line.IsCounted = true;
            }));
        group.MapDelete("{cartId:guid}/items", (HttpContext context, Guid cartId, [FromBody] RemoveItemFromGoodsReceivalOrderRequest request) =>
            carts.Change(context, cartId, cart =>
            {
                if (CartRoutes<GoodsReceivalOrderCart, GoodsReceivalOrderCartLine>.Line(cart, request.CartLineId).IsExternal)
                    throw ApiException.BadRequest(InStoreApiErrorCode.LineNotRemovable, "A line of the order itself cannot be removed");
                CartRoutes<GoodsReceivalOrderCart, GoodsReceivalOrderCartLine>.RemoveLine(cart, request.CartLineId);
            }));
        group.MapPatch("{cartId:guid}/checkall", (HttpContext context, Guid cartId) =>
            carts.Change(context, cartId, cart =>
            {
                foreach (var line in cart.Lines.Where(l => l.IsExternal))
                {
                    line.Quantity.Quantity = line.QuantityToPick;
                    line.IsCounted = true;
                }
            }));
        group.MapPatch("{cartId:guid}/reset", (HttpContext context, Guid cartId) =>
            carts.Change(context, cartId, cart =>
            {
                foreach (var line in cart.Lines)
                {
                    line.Quantity.Quantity = 0;
                    line.IsCounted = false;
                }
            }));
    }
}
