// Stand-in backend: routes of StockAdjustmentApiClient (api/stockAdjustment/). Each line's
// quantity (negative to lower stock) is added to the store's stock on submit.
using InStoreBackend.Contracts.Common.Transactions;
using InStoreBackend.Contracts.ReasonCodes;
using InStoreBackend.Contracts.StockAdjustment;
using InStoreBackend.Contracts.StockAdjustment.Requests;
using Microsoft.AspNetCore.Mvc;

namespace InStoreBackend.Routes;

public static class StockAdjustmentRoutes
{
    public static void Map(RouteGroupBuilder api, BackendStore store)
    {
        var carts = new CartRoutes<StockAdjustmentCart, StockAdjustmentCartLine>(store);
        var group = api.MapGroup("stockAdjustment");

        group.MapPost("", (HttpContext context, CreateStockAdjustmentRequest request) =>
        {
            store.CheckAccess(context, request.StoreNumber, TransactionType.StockAdjustment);
            return carts.Create(new StockAdjustmentCart(Guid.NewGuid(), request.StoreNumber, context.UserId(), []));
        });
        carts.MapCommon(group, cart =>
        {
            foreach (var line in cart.Lines)
                store.AddStock(cart.StoreNumber, line.Item.Id, line.Quantity.Quantity);
        });
        group.MapPost("{cartId:guid}/items", (HttpContext context, Guid cartId, AddItemToStockAdjustmentRequest request) =>
            carts.Change(context, cartId, cart =>
            {
                var line = new StockAdjustmentCartLine(Guid.NewGuid(), store.Item(request.ItemId).Item, BackendStore.Quantity(request.Quantity, allowNegative: true))
                {
                    ReasonCode = store.Reason(TransactionType.StockAdjustment, request.ReasonCode, ReasonCodeType.Reason)
                };
                store.SetPrices(line);
                cart.Lines.Add(line);
            }));
        group.MapPut("{cartId:guid}/items", (HttpContext context, Guid cartId, UpdateStockAdjustmentCartLineRequest request) =>
            carts.Change(context, cartId, cart =>
            {
                var line = CartRoutes<StockAdjustmentCart, StockAdjustmentCartLine>.Line(cart, request.CartLineId);
                line.Quantity = BackendStore.Quantity(request.Quantity, allowNegative: true);
                line.ReasonCode = store.Reason(TransactionType.StockAdjustment, request.ReasonCode, ReasonCodeType.Reason);
            }));
        group.MapDelete("{cartId:guid}/items", (HttpContext context, Guid cartId, [FromBody] RemoveItemFromStockAdjustmentRequest request) =>
            carts.Change(context, cartId, cart => CartRoutes<StockAdjustmentCart, StockAdjustmentCartLine>.RemoveLine(cart, request.CartLineId)));
    }
}
