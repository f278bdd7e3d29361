/*
 * Ordering attributes for an item: whether it can be ordered or is blocked, replenishment and
 * bundle flags, an optional order point, and consumer-unit packaging.
 */
namespace InStoreBackend.Contracts.Items;

public class PurchaseInfo
{
    public bool CanBeOrdered { get; set; }
    public string? PackageCode { get; set; }
    public bool IsAutoreplenishment { get; set; }
    public bool IsBundleItem { get; set; }
    public bool IsOrderingBlocked { get; set; }
    public OrderPoint? OrderPoint { get; set; }
    public int? ConsumerUnitQuantity { get; set; }
    public Item? ConsumerUnitItem { get; set; }
    public bool CanBreakBulk { get; set; }

}
