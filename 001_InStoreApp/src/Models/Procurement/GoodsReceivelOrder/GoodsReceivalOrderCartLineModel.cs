/*
 * Order-based goods-receival cart line, mapped the same way as the package variant. Base fields
 * come from the backend line, the quantity is read using the cart's transaction type, and the pick
 * quantity and external flag are added.
 */
using InStoreApp.Models.Cart;
using InStoreApp.Models.Item;
using InStoreBackend.Contracts.GoodsReceival.Orders;

namespace InStoreApp.Models.Procurement.GoodsReceivelOrder;

public class GoodsReceivalOrderCartLineModel : ItemCartLineModel
{
    /// <summary>
    /// Raw backend value, separate from the converted Quantity inherited from the base model.
    /// </summary>
    public decimal QuantityToPick { get; set; }
    public bool IsExternal { get; set; }

    public static GoodsReceivalOrderCartLineModel FromBackendCartLine(
        GoodsReceivalOrderCartLine line,
        GoodsReceivalOrderCart cart)
    {
        return new GoodsReceivalOrderCartLineModel
        {
            Id = line.Id,
            ItemIdentifier = line.Item.ItemIdentifier,
            Item = ItemModel.FromBackendItem(line.Item),
            Quantity = ItemQuantity.FromBackendItemQuantity(line.Quantity, cart.TransactionType),
            QuantityToPick = line.QuantityToPick,
            IsExternal = line.IsExternal,
        };
    }
}
