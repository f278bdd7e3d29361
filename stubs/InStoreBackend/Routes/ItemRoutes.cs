// Stand-in backend: routes of ItemApiClient (api/items/): search and look-up of the items in
// data.json by name, GTIN, SKU, item number or sales code.
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Items;
using InStoreBackend.Contracts.Items.Model;

namespace InStoreBackend.Routes;

public static class ItemRoutes
{
    public static void Map(RouteGroupBuilder api, BackendStore store)
    {
        var group = api.MapGroup("items");

        List<Item> Search(string? query, int? top, string? supplierNo) =>
            store.SearchItems(query)
                .Where(i => supplierNo is null || i.SupplierNumber == supplierNo)
                .Take(top is > 0 ? top.Value : 10)
                .Select(i => i.Item)
                .ToList();

        // These routes take the store's id (the app sends CurrentStore.StoreId), not its number.
        void CheckStoreId(int storeId)
        {
            if (store.Data.Stores.All(s => s.Id != storeId))
                throw ApiException.NotFound(InStoreApiErrorCode.StoreNotFound, $"Store id {storeId} not found");
        }

        // For purchase orders: the item must come from the given supplier, if one is given.
        SimpleItem ForSupplier(int storeId, SeedItem item, string? supplierNo)
        {
            CheckStoreId(storeId);
            if (supplierNo is not null && item.SupplierNumber != supplierNo)
                throw ApiException.BadRequest(InStoreApiErrorCode.SupplierConflict, $"Item {item.Item.Id} does not come from supplier {supplierNo}");
            return BackendStore.Simple(item);
        }

        group.MapGet("search", (string? query, int? top) => Results.Ok(Search(query, top, null)));
        group.MapGet("search/{storeId:int}", (int storeId, string? query, int? top, string? supplierNo) =>
        {
            CheckStoreId(storeId);
            return Results.Ok(Search(query, top, supplierNo));
        });
        group.MapGet("getDetailedItemById/{storeNumber:int}/{id:long}", (int storeNumber, long id) =>
        {
            store.Store(storeNumber);
            var item = store.Item(id);
            return Results.Ok(new DetailedItem(item.Item)
            {
                ItemInfo = new ItemInfo
                {
                    UnitOfMeasure = item.Item.UnitOfMeasure ?? UnitOfMeasure.Piece,
                    ItemGroupName = item.ItemGroup,
                    Department = item.Department
                },
                PurchaseInfo = new PurchaseInfo { CanBeOrdered = item.SupplierNumber is not null, PackageCode = "CU", ConsumerUnitQuantity = 1 },
                SuppliersInfo = store.Data.Suppliers.Where(s => s.SupplierNumber == item.SupplierNumber)
                    .Select(s => new SupplierInfo
                    {
                        SupplierName = s.SupplierName, SupplierNumber = s.SupplierNumber, LeadTime = s.LeadTime,
                        Address = s.Address, PhoneNumber = s.PhoneNumber, Email = s.Email, IsMainSupplier = true
                    }).ToList()
            });
        });
        group.MapGet("getSimpleItem/{scanCode}", (string scanCode) => Results.Ok(BackendStore.Simple(store.ItemByCode(scanCode))));
        group.MapGet("getSimpleItemBySalesCode/{salesCode}", (string salesCode) => Results.Ok(BackendStore.Simple(store.ItemBySalesCode(salesCode))));
        group.MapGet("getItemsForModel", (string modelNumber, string? size, string? color) =>
            Results.Ok(store.Data.Items
                .Where(i => string.Equals(i.Item.ModelNumber, modelNumber, StringComparison.OrdinalIgnoreCase)
                            && (size is null || string.Equals(i.Item.Size, size, StringComparison.OrdinalIgnoreCase))
                            && (color is null || string.Equals(i.Item.Color, color, StringComparison.OrdinalIgnoreCase)))
                .Select(i => new SimpleItemModel(i.Item.ItemIdentifier, i.Item.Size ?? string.Empty, i.Item.Color ?? string.Empty) { Id = i.Item.Id })
                .ToList()));
        group.MapGet("getSimpleItemForPurchaseOrder/{storeId:int}", (int storeId, string query, string? supplierNo) =>
            Results.Ok(ForSupplier(storeId, store.ItemByCode(query), supplierNo)));
        group.MapGet("getSimpleItemForPurchaseOrderBySalesCode/{storeId:int}", (int storeId, string query, string? supplierNo) =>
            Results.Ok(ForSupplier(storeId, store.ItemBySalesCode(query), supplierNo)));
    }
}
