/*
 * Item cart line with a reason code, built from a backend internal transfer cart line and its
 * cart.
 */
using InStoreApp.Models.Cart;
using InStoreApp.Models.Item;
using InStoreBackend.Contracts.InternalTransfer;

namespace InStoreApp.Models.InternalTransfer;
public class InternalTransferCartLineModel : ItemCartLineModel
{
    public ReasonCode ReasonCode { get; set; }

    public static InternalTransferCartLineModel FromBackendCartLine(InternalTransferCartLine line,
        InternalTransferCart cart)
    {
        // The cart supplies the transaction type for the quantity conversion; a null backend
        // reason code stays null, and PromotionPrice is not set.
        return new InternalTransferCartLineModel
        {
            Id = line.Id,
            ItemIdentifier = line.Item.ItemIdentifier,
            Item = ItemModel.FromBackendItem(line.Item),
            Quantity = ItemQuantity.FromBackendItemQuantity(line.Quantity, cart.TransactionType),
            ReasonCode = line.ReasonCode == null ? null : ReasonCode.FromBackendCart(line.ReasonCode),
            Price = line.Price
        };
    }
}
