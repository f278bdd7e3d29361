/*
 * Builds an app cart line for a stock transaction from a backend line, carrying a reason code and
 * an action code alongside price and quantity.
 */
using InStoreApp.Models.Cart;
using InStoreApp.Models.Item;
using InStoreBackend.Contracts.StockTransaction;

namespace InStoreApp.Models.StockTransaction;

public class StockTransactionCartLineModel : ItemCartLineModel
{
    public ReasonCode ReasonCode { get; set; }

    /// <summary>
    /// Action codes use the same ReasonCode model as reason codes.
    /// </summary>
    public ReasonCode ActionCode { get; set; }

    /// <summary>
    /// Each code is converted only when present, so a null backend code stays null. Quantity takes
    /// the cart's transaction type.
    /// </summary>
    public static StockTransactionCartLineModel FromBackendCartLine(StockTransactionCartLine line, StockTransactionCart cart)
    {
        return new StockTransactionCartLineModel
        {
            Id = line.Id,
            ItemIdentifier = line.Item.ItemIdentifier,
            Item = ItemModel.FromBackendItem(line.Item),
            Quantity = ItemQuantity.FromBackendItemQuantity(line.Quantity, cart.TransactionType),
            ReasonCode = line.ReasonCode is null ? null : ReasonCode.FromBackendCart(line.ReasonCode),
            ActionCode = line.ActionCode is null ? null : ReasonCode.FromBackendCart(line.ActionCode),
            Price = line.Price,
            PromotionPrice = line.PromotionPrice,
        };
    }
}
