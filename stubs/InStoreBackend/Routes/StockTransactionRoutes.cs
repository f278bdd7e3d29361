// Stand-in backend: routes of StockTransactionApiClient (api/stockTransaction/): breakage,
// internal use and complaints. Each takes its lines' quantities out of stock on submit.
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.Common.Transactions;
using InStoreBackend.Contracts.ReasonCodes;
using InStoreBackend.Contracts.StockTransaction;
using InStoreBackend.Contracts.StockTransaction.Requests;
using Microsoft.AspNetCore.Mvc;

namespace InStoreBackend.Routes;

public static class StockTransactionRoutes
{
    private static readonly TransactionType[] Types = [TransactionType.Breakage, TransactionType.InternalUse, TransactionType.Complaint];

    public static void Map(RouteGroupBuilder api, BackendStore store)
    {
        var carts = new CartRoutes<StockTransactionCart, StockTransactionCartLine>(store);
        var group = api.MapGroup("stockTransaction");

        void SetCodes(StockTransactionCart cart, StockTransactionCartLine line, int reasonCode, int actionCode)
        {
            line.ReasonCode = store.Reason(cart.TransactionType, reasonCode, ReasonCodeType.Reason);
            line.ActionCode = store.Reason(cart.TransactionType, actionCode, ReasonCodeType.Action);
        }

        group.MapPost("", (HttpContext context, CreateStockTransactionRequest request) =>
        {
            if (!Types.Contains(request.TransactionType))
                throw ApiException.BadRequest(InStoreApiErrorCode.WrongTransactionType, $"{request.TransactionType} is no stock transaction");
            store.CheckAccess(context, request.StoreNumber, request.TransactionType);
            return carts.Create(new StockTransactionCart(request.TransactionType, Guid.NewGuid(), request.StoreNumber, context.UserId(), []));
        });
        carts.MapCommon(group, cart =>
        {
            foreach (var line in cart.Lines)
                store.AddStock(cart.StoreNumber, line.Item.Id, -line.Quantity.Quantity);
        });
        group.MapPost("{cartId:guid}/items", (HttpContext context, Guid cartId, AddItemToStockTransactionRequest request) =>
            carts.Change(context, cartId, cart =>
            {
                var line = new StockTransactionCartLine(Guid.NewGuid(), store.Item(request.ItemId).Item, BackendStore.Quantity(request.Quantity));
                SetCodes(cart, line, request.ReasonCode, request.ActionCode);
                store.SetPrices(line);
                cart.Lines.Add(line);
            }));
        group.MapPut("{cartId:guid}/items", (HttpContext context, Guid cartId, UpdateStockTransactionCartLineRequest request) =>
            carts.Change(context, cartId, cart =>
            {
                var line = CartRoutes<StockTransactionCart, StockTransactionCartLine>.Line(cart, request.CartLineId);
                line.Quantity = BackendStore.Quantity(request.Quantity);
                SetCodes(cart, line, request.ReasonCode, request.ActionCode);
            }));
        // This client removes by item: every line of that item goes.
        group.MapDelete("{cartId:guid}/items", (HttpContext context, Guid cartId, [FromBody] RemoveItemFromStockTransactionRequest request) =>
            carts.Change(context, cartId, cart =>
            {
                var lines = cart.Lines.Where(l => l.Item.Id == request.ItemId).ToList();
                if (lines.Count == 0)
                    throw ApiException.NotFound(InStoreApiErrorCode.ItemNotInCart, $"Item {request.ItemId} is not in the cart");
                foreach (var line in lines)
                    cart.Lines.Remove(line);
            }));
    }
}
