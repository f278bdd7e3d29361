// Stand-in backend: routes of PurchaseOrderApiClient (api/purchaseOrder/). A purchase order
// buys from one supplier or, made with none, from several; submitting sends it (no stock moves
// until goods arrive).
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.Common.Transactions;
using InStoreBackend.Contracts.PurchaseOrder;
using InStoreBackend.Contracts.PurchaseOrder.Requests;
using Microsoft.AspNetCore.Mvc;

namespace InStoreBackend.Routes;

public static class PurchaseOrderRoutes
{
    public static void Map(RouteGroupBuilder api, BackendStore store)
    {
        var carts = new CartRoutes<PurchaseOrderCart, PurchaseOrderCartLine>(store);
        var group = api.MapGroup("purchaseOrder");

        SupplierHeader Supplier(string number)
        {
            var supplier = store.Supplier(number);
            return new SupplierHeader(supplier.SupplierNumber!, supplier.SupplierName!);
        }

        group.MapGet("suppliers", () => Results.Ok(store.Data.Suppliers.Select(s => Supplier(s.SupplierNumber!)).ToList()));
        group.MapPost("", (HttpContext context, CreatePurchaseOrderRequest request) =>
        {
            store.CheckAccess(context, request.StoreNumber, TransactionType.PurchaseOrder);
            return carts.Create(new PurchaseOrderCart(Guid.NewGuid(), request.StoreNumber, context.UserId(), [])
            {
                Supplier = string.IsNullOrWhiteSpace(request.SupplierNumber) ? null : Supplier(request.SupplierNumber)
            });
        });
        carts.MapCommon(group, _ => { });
        // An order made for one supplier refuses items of another; an order made with no supplier
        // (multiple suppliers) takes items of any. An item already on the order gets the sent
        // quantity on its line (the app sends line quantity + 1).
        group.MapPost("{cartId:guid}/items", (HttpContext context, Guid cartId, AddItemToPurchaseOrderRequest request) =>
            carts.Change(context, cartId, cart =>
            {
                var item = store.Item(request.ItemId);
                if (item.SupplierNumber is null)
                    throw ApiException.BadRequest(InStoreApiErrorCode.SupplierNotFound, $"Item {item.Item.Id} has no supplier");
                if (cart.Supplier is not null && cart.Supplier.Number != item.SupplierNumber)
                    throw ApiException.BadRequest(InStoreApiErrorCode.SupplierConflict, $"Item {item.Item.Id} comes from another supplier");
                if (cart.Lines.FirstOrDefault(l => l.Item.Id == item.Item.Id) is { } existing)
                {
                    existing.Quantity = BackendStore.Quantity(request.Quantity);
                    return;
                }
                var line = new PurchaseOrderCartLine(Guid.NewGuid(), item.Item, BackendStore.Quantity(request.Quantity));
                store.SetPrices(line);
                cart.Lines.Add(line);
            }));
        group.MapPut("{cartId:guid}/items", (HttpContext context, Guid cartId, UpdatePurchaseOrderCartLineRequest request) =>
            carts.Change(context, cartId, cart =>
                CartRoutes<PurchaseOrderCart, PurchaseOrderCartLine>.Line(cart, request.CartLineId).Quantity = BackendStore.Quantity(request.Quantity)));
        group.MapDelete("{cartId:guid}/items", (HttpContext context, Guid cartId, [FromBody] RemoveItemFromPurchaseOrderRequest request) =>
            carts.Change(context, cartId, cart => CartRoutes<PurchaseOrderCart, PurchaseOrderCartLine>.RemoveLine(cart, request.CartLineId)));
    }
}
