/*
 * Converts a backend detailed item into the app's item model. Each part is passed to its own
 * converter: the base item, item info and purchase info. From the supplier list it takes the main
 * supplier, and it copies the photo URLs into a new list.
 */
using InStoreApp.Models.ShelfLocation;
using InStoreBackend.Contracts.Items;

namespace InStoreApp.Models.Item;

public class DetailedItemModel
{
    public ItemModel BaseItem { get; set; }
    public ItemInfo ItemInfo { get; set; }
    public ItemStockInfo StockInfo { get; set; }
    public ItemSupplierInfo SupplierInfo { get; set; }
    public PurchaseInfo PurchaseInfo { get; set; }
    public List<ShelfLocationModel> ShelfLocations { get; set; }

    public static DetailedItemModel FromBackendDetailedItem(DetailedItem detailedItem) => new()
        {
            BaseItem = ItemModel.FromBackendItem(detailedItem.Item),
            ItemInfo = ItemInfo.FromBackendItem(detailedItem.ItemInfo),
            SupplierInfo = detailedItem.SuppliersInfo?.Find(x => x.IsMainSupplier) is { } mainSupplier 
                ? ItemSupplierInfo.FromBackendSupplier(mainSupplier) : null,
            PurchaseInfo = PurchaseInfo.FromBackendItem(detailedItem.PurchaseInfo),
            ImageUrls = detailedItem.PhotosUrls.ToList()
        };
    
    public List<string> ImageUrls { get; set; } = [];
}
