// Stand-in backend: routes of GoodsReceivalPackageApiClient (api/goodsReceivalPackage/). A
// package (from data.json) is received in a cart that starts with a line per packed item
// (quantity to pick = packed, quantity = 0); submitting adds the processed quantities to stock
// and closes the package.
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.Cart;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Common.Transactions;
using InStoreBackend.Contracts.GoodsReceival;
using InStoreBackend.Contracts.GoodsReceival.Packages;
using InStoreBackend.Contracts.GoodsReceival.Packages.Request;
using Microsoft.AspNetCore.Mvc;

namespace InStoreBackend.Routes;

public static class GoodsReceivalPackageRoutes
{
    public static void Map(RouteGroupBuilder api, BackendStore store)
    {
        var carts = new CartRoutes<GoodsReceivalPackageCart, GoodsReceivalPackageCartLine>(store);
        var group = api.MapGroup("goodsReceivalPackage");

        GoodsReceivalPackageCart? OpenCart(SeedDelivery package) => store.Carts.Values.OfType<GoodsReceivalPackageCart>()
            .FirstOrDefault(c => c.StoreNumber == package.StoreNumber && c.PackageNumber == package.Number.ToString() && c.Status is CartStatus.Active or CartStatus.Paused);

        group.MapGet("package/{storeNumber:int}", (int storeNumber) =>
        {
            store.Store(storeNumber);
            return Results.Ok(store.Data.Packages.Where(p => p.StoreNumber == storeNumber).Select(package =>
            {
                var cart = OpenCart(package);
                return new PackageHeader(package.Number, package.Lines.Count, cart is null ? GoodsReceivalStatus.New
                    : cart.Status == CartStatus.Paused ? GoodsReceivalStatus.Paused : GoodsReceivalStatus.InProgress)
                {
                    SupplierName = store.Supplier(package.SupplierNumber).SupplierName,
                    Picker = cart?.Owner,
                    CartId = cart?.Id,
                    DeliveryDate = package.DeliveryDate
                };
            }).ToList());
        });

        group.MapPost("", (HttpContext context, CreateGoodsReceivalPackageRequest request) =>
        {
            store.CheckAccess(context, request.StoreNumber, TransactionType.GoodsReceivalPackage);
            var package = store.Data.Packages.FirstOrDefault(p => p.StoreNumber == request.StoreNumber && p.Number == request.PackageNumber)
                          ?? throw ApiException.NotFound(InStoreApiErrorCode.PackagesNotFound, $"Package {request.PackageNumber} not found in store {request.StoreNumber}");
            if (OpenCart(package) is { } open)
            {
                if (open.Owner != context.UserId())
                    throw ApiException.BadRequest(InStoreApiErrorCode.CartInProgress, $"Package {package.Number} is being received by {open.Owner}");
                return Results.Ok(open);
            }
            var cart = new GoodsReceivalPackageCart(Guid.NewGuid(), package.StoreNumber, context.UserId(), []) { PackageNumber = package.Number.ToString() };
            carts.Create(cart);
            foreach (var packed in package.Lines)
            {
                var item = store.Item(packed.ItemId).Item;
                cart.Lines.Add(new GoodsReceivalPackageCartLine(Guid.NewGuid(), item, new ItemQuantity { Quantity = 0, UnitOfMeasure = item.UnitOfMeasure ?? UnitOfMeasure.Piece })
                {
                    QuantityToPick = packed.Quantity,
                    IsExternal = true
                });
            }
            return Results.Ok(cart);
        });
        carts.MapCommon(group, cart =>
        {
            foreach (var line in cart.Lines.Where(l => l.IsProcessed))
                store.AddStock(cart.StoreNumber, line.Item.Id, line.Quantity.Quantity);
            store.Data.Packages.RemoveAll(p => p.StoreNumber == cart.StoreNumber && p.Number.ToString() == cart.PackageNumber);
        }, pauseResume: false, updatedPrices: false);

        group.MapPatch("{cartId:guid}", (HttpContext context, Guid cartId, UpdateGoodsReceivalPackageRequest request) =>
            carts.Change(context, cartId, c => c.Status = request.IsPaused ? CartStatus.Paused : CartStatus.Active));
        // The app sends the line's new quantity: an item already in the package gets it set; another
        // item gets a line of its own.
        group.MapPost("{cartId:guid}/items", (HttpContext context, Guid cartId, AddItemToGoodsReceivalPackageRequest request) =>
            carts.Change(context, cartId, cart =>
            {
                var quantity = BackendStore.Quantity(request.Quantity);
                var line = cart.Lines.FirstOrDefault(l => l.Item.Id == request.ItemId);
                if (line is null)
                    cart.Lines.Add(new GoodsReceivalPackageCartLine(Guid.NewGuid(), store.Item(request.ItemId).Item, quantity) { IsProcessed = true });
                else
                {
                    line.Quantity = quantity;
                    line.IsProcessed = true;
                }
            }));
        group.MapPut("{cartId:guid}/items", (HttpContext context, Guid cartId, UpdateGoodsReeivalPackageCartLineRequest request) =>
            carts.Change(context, cartId, cart =>
            {
                var line = CartRoutes<GoodsReceivalPackageCart, GoodsReceivalPackageCartLine>.Line(cart, request.CartLineId);
                line.Quantity = BackendStore.Quantity(request.Quantity);
                line.IsProcessed = true;
            }));
        group.MapDelete("{cartId:guid}/items", (HttpContext context, Guid cartId, [FromBody] RemoveItemFromGoodsReceivalPackageRequest request) =>
            carts.Change(context, cartId, cart =>
            {
                if (CartRoutes<GoodsReceivalPackageCart, GoodsReceivalPackageCartLine>.Line(cart, request.CartLineId).IsExternal)
                    throw ApiException.BadRequest(InStoreApiErrorCode.LineNotRemovable, "A line of the package itself cannot be removed");
                CartRoutes<GoodsReceivalPackageCart, GoodsReceivalPackageCartLine>.RemoveLine(cart, request.CartLineId);
            }));
        group.MapPatch("{cartId:guid}/checkall", (HttpContext context, Guid cartId) =>
            carts.Change(context, cartId, cart =>
            {
                foreach (var line in cart.Lines.Where(l => l.IsExternal))
                {
                    line.Quantity.Quantity = line.QuantityToPick;
                    line.IsProcessed = true;
                }
            }));
        group.MapPatch("{cartId:guid}/reset", (HttpContext context, Guid cartId) =>
            carts.Change(context, cartId, cart =>
            {
                foreach (var line in cart.Lines)
                {
                    line.Quantity.Quantity = 0;
                    line.IsProcessed = false;
                }
            }));
    }
}
