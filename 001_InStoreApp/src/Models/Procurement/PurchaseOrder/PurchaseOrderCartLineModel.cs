/*
 * Maps a purchase-order cart line to the shared cart-line model. Unlike the goods-receival lines,
 * it carries no price, pick quantity or external flag.
 */
using InStoreApp.Models.Item;
using InStoreApp.Models.Cart;
using InStoreBackend.Contracts.PurchaseOrder;

namespace InStoreApp.Models.Procurement.PurchaseOrder;

public class PurchaseOrderCartLineModel : ItemCartLineModel
{
    public static PurchaseOrderCartLineModel FromBackendCartLine(
        PurchaseOrderCartLine line,
        PurchaseOrderCart cart)
    {
        return new PurchaseOrderCartLineModel
        {
            Id = line.Id,
            ItemIdentifier = line.Item.ItemIdentifier,
            Item = ItemModel.FromBackendItem(line.Item),
            Quantity = ItemQuantity.FromBackendItemQuantity(line.Quantity, cart.TransactionType)
        };
    }
}
