/*
 * Groups an Item with optional detail sections. The constructor starts SuppliersInfo and
 * PhotosUrls as empty lists, while ItemInfo and PurchaseInfo stay null until set.
 */
namespace InStoreBackend.Contracts.Items;

public class DetailedItem
{
    public DetailedItem(Item item)
    {
        Item = item;
        SuppliersInfo = new List<SupplierInfo>();
        PhotosUrls = new List<string>();
    }
    public Item Item { get; set; }
    public ItemInfo? ItemInfo { get; set; }
    public PurchaseInfo? PurchaseInfo { get; set; }
    public List<SupplierInfo>? SuppliersInfo { get; set; }
    public List<string>? PhotosUrls { get; set; }
}
