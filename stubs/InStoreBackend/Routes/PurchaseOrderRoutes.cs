// Stand-in backend: routes of PurchaseOrderApiClient (api/purchaseOrder/). A purchase order
// buys from one supplier; submitting sends it (no stock moves until goods arrive).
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
        // The first item sets the order's supplier; items of another supplier are refused.
        group.MapPost("{cartId:guid}/items", (HttpContext context, Guid cartId, AddItemToPurchaseOrderRequest request) =>
            carts.Change(context, cartId, cart =>
            {
                var item = store.Item(request.ItemId);
                if (item.SupplierNumber is null)
                    throw ApiException.BadRequest(InStoreApiErrorCode.SupplierNotFound, $"Item {item.Item.Id} has no supplier");
                cart.Supplier ??= Supplier(item.SupplierNumber);
                if (cart.Supplier.Number != item.SupplierNumber)
                    throw ApiException.BadRequest(InStoreApiErrorCode.SupplierConflict, $"Item {item.Item.Id} comes from another supplier");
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
