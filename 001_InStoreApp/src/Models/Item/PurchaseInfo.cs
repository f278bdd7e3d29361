/*
 * Purchasing details for an item, built from the backend contract of the same name; a null source
 * yields a default instance instead of null, so callers need no null check.
 */
using InStoreBackend.Contracts.Items;

namespace InStoreApp.Models.Item;

public class PurchaseInfo
{
    public bool CanBeOrdered { get; set; }
    public string PackageCode { get; set; }
    public bool IsAutoreplenishment { get; set; }
    public bool IsBundleItem { get; set; }
    public bool IsOrderingBlocked { get; set; }
    public OrderPoint? OrderPoint { get; set; }
    public bool CanBreakBulk { get; set; }
    public ItemModel? ConsumerUnitItem { get; set; }
    public int? ConsumerUnitQuantity { get; set; }

    public static PurchaseInfo FromBackendItem(InStoreBackend.Contracts.Items.PurchaseInfo purchaseInfo)
    {
        // On null input the else branch returns an instance with every flag false and every string
        // or nullable field null.
        if (purchaseInfo is not null)
        {
            // The consumer unit item is converted through ItemModel.FromBackendItem only when
            // present, so no conversion runs on null.
            PurchaseInfo itemPurchaseInfo = new()
            {
                PackageCode = purchaseInfo.PackageCode,
                CanBeOrdered = purchaseInfo.CanBeOrdered,
                IsAutoreplenishment = purchaseInfo.IsAutoreplenishment,
                IsBundleItem = purchaseInfo.IsBundleItem,
                IsOrderingBlocked = purchaseInfo.IsOrderingBlocked,
                OrderPoint = purchaseInfo.OrderPoint,
                CanBreakBulk = purchaseInfo.CanBreakBulk,
                ConsumerUnitItem = purchaseInfo.ConsumerUnitItem != null
                        ? ItemModel.FromBackendItem(purchaseInfo.ConsumerUnitItem)
                        : null,
                ConsumerUnitQuantity = purchaseInfo?.ConsumerUnitQuantity
            };

            return itemPurchaseInfo;
        }
        else
        {
            return new PurchaseInfo();

        }

    }
}
