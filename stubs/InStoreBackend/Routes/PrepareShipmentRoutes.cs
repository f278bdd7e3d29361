// Stand-in backend: routes of PrepareShipmentApiClient (api/prepareShipment/). A shipment is a
// set of the store's storages; submitting ships them (they leave the store's storage list).
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.Common.Transactions;
using InStoreBackend.Contracts.Shipment.PrepareShipment;
using InStoreBackend.Contracts.Shipment.PrepareShipment.Request;
using Microsoft.AspNetCore.Mvc;

namespace InStoreBackend.Routes;

public static class PrepareShipmentRoutes
{
    public static void Map(RouteGroupBuilder api, BackendStore store)
    {
        var carts = new CartRoutes<PrepareShipmentCart, PrepareShipmentCartLine>(store);
        var group = api.MapGroup("prepareShipment");

        group.MapPost("", (HttpContext context, CreatePrepareShipmentCart request) =>
        {
            store.CheckAccess(context, request.StoreNumber, TransactionType.PrepareShipment);
            return carts.Create(new PrepareShipmentCart(Guid.NewGuid(), request.StoreNumber, context.UserId(), []));
        });
        carts.MapCommon(group, cart =>
        {
            foreach (var line in cart.Lines)
                store.Data.Storages.RemoveAll(s => s.StoreNumber == cart.StoreNumber && s.Identifier == line.Storage.Identifier);
        }, updatedPrices: false);
        group.MapPost("{cartId:guid}/storage", (HttpContext context, Guid cartId, AddStorageToPrepareShipment request) =>
            carts.Change(context, cartId, cart =>
            {
                var storage = store.Storage(cart.StoreNumber, request.StorageId);
                if (cart.Lines.Any(l => l.Storage.Identifier == storage.Identifier))
                    throw ApiException.BadRequest(InStoreApiErrorCode.DuplicatedCartLine, $"Storage {storage.Identifier} is already in the shipment");
                cart.Lines.Add(new PrepareShipmentCartLine(Guid.NewGuid(), BackendStore.StorageView(storage)));
            }));
        group.MapDelete("{cartId:guid}/storage", (HttpContext context, Guid cartId, [FromBody] RemoveStorageFromPrepareShipment request) =>
            carts.Change(context, cartId, cart =>
            {
                var line = cart.Lines.FirstOrDefault(l => l.Storage.ExternalIdentifier == request.StorageId)
                           ?? throw ApiException.NotFound(InStoreApiErrorCode.CartLineNotFound, $"Storage {request.StorageId} is not in the shipment");
                cart.Lines.Remove(line);
            }));
    }
}
