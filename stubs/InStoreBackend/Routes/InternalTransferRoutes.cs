// Stand-in backend: routes of InternalTransferApiClient (api/internalTransfer/). Submitting
// moves each line's quantity from the store to the destination store.
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.Common.Transactions;
using InStoreBackend.Contracts.InternalTransfer;
using InStoreBackend.Contracts.InternalTransfer.Request;
using InStoreBackend.Contracts.ReasonCodes;
using Microsoft.AspNetCore.Mvc;

namespace InStoreBackend.Routes;

public static class InternalTransferRoutes
{
    public static void Map(RouteGroupBuilder api, BackendStore store)
    {
        var carts = new CartRoutes<InternalTransferCart, InternalTransferCartLine>(store);
        var group = api.MapGroup("internalTransfer");

        ReasonCode? Reason(int? code) => code is { } c ? store.Reason(TransactionType.InternalTransfer, c, ReasonCodeType.Reason) : null;

        group.MapPost("", (HttpContext context, CreateInternalTransferRequest request) =>
        {
            store.CheckAccess(context, request.StoreNumber, TransactionType.InternalTransfer);
            store.Store(request.DestinationStoreNumber);
            if (request.DestinationStoreNumber == request.StoreNumber)
                throw ApiException.BadRequest(InStoreApiErrorCode.GenericError, "The destination store is the store itself");
            return carts.Create(new InternalTransferCart(Guid.NewGuid(), request.StoreNumber, context.UserId(), [])
            {
                DestinationStoreNumber = request.DestinationStoreNumber
            });
        });
        carts.MapCommon(group, cart =>
        {
            foreach (var line in cart.Lines)
            {
                store.AddStock(cart.StoreNumber, line.Item.Id, -line.Quantity.Quantity);
                store.AddStock(cart.DestinationStoreNumber, line.Item.Id, line.Quantity.Quantity);
            }
        });
        group.MapPost("{cartId:guid}/items", (HttpContext context, Guid cartId, AddItemToInternalTransferRequest request) =>
            carts.Change(context, cartId, cart =>
            {
                var line = new InternalTransferCartLine(Guid.NewGuid(), store.Item(request.ItemId).Item, BackendStore.Quantity(request.Quantity))
                {
                    ReasonCode = Reason(request.ReasonCode)
                };
                store.SetPrices(line);
                cart.Lines.Add(line);
            }));
        group.MapPut("{cartId:guid}/items", (HttpContext context, Guid cartId, UpdateInternalTransferCartLineRequest request) =>
            carts.Change(context, cartId, cart =>
            {
                var line = CartRoutes<InternalTransferCart, InternalTransferCartLine>.Line(cart, request.CartLineId);
                line.Quantity = BackendStore.Quantity(request.Quantity);
                line.ReasonCode = Reason(request.ReasonCode);
            }));
        group.MapDelete("{cartId:guid}/items", (HttpContext context, Guid cartId, [FromBody] RemoveItemFromInternalTransferRequest request) =>
            carts.Change(context, cartId, cart => CartRoutes<InternalTransferCart, InternalTransferCartLine>.RemoveLine(cart, request.CartLineId)));
    }
}
