/*
 * Builds an app cart line for a stock adjustment from a backend line, adding the line's reason
 * code to the fields shared by item cart lines.
 */
using InStoreApp.Models.Cart;
using InStoreApp.Models.Item;
using InStoreBackend.Contracts.StockAdjustment;

namespace InStoreApp.Models.StockAdjustment;

public class StockAdjustmentCartLineModel : ItemCartLineModel
{
    public ReasonCode ReasonCode { get; set; }

    /// <summary>
    /// Quantity is read using the owning cart's transaction type, and a missing backend reason code
    /// stays null instead of being converted.
    /// </summary>
    public static StockAdjustmentCartLineModel FromBackendCartLine(StockAdjustmentCartLine line, StockAdjustmentCart cart)
    {
        return new StockAdjustmentCartLineModel
        {
            Id = line.Id,
            ItemIdentifier = line.Item.ItemIdentifier,
            Item = ItemModel.FromBackendItem(line.Item),
            Quantity = ItemQuantity.FromBackendItemQuantity(line.Quantity, cart.TransactionType),
            ReasonCode = line.ReasonCode is null ? null : ReasonCode.FromBackendCart(line.ReasonCode),
            Price = line.Price,
            PromotionPrice = line.PromotionPrice,
        };
    }
}
