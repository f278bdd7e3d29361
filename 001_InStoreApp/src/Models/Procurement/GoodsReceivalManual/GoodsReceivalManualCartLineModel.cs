/*
 * Converts a manual goods-receival cart line into the shared cart-line model. It keeps the line's
 * price and promotion price, and reads its quantity according to the parent cart's transaction
 * type.
 */
using InStoreApp.Models.Cart;
using InStoreApp.Models.Item;
using InStoreBackend.Contracts.GoodsReceival;

namespace InStoreApp.Models.Procurement.GoodsReceivalManual;

public class GoodsReceivalManualCartLineModel : ItemCartLineModel
{
    public static GoodsReceivalManualCartLineModel FromBackendCartLine(GoodsReceivalManualCartLine line, GoodsReceivalManualCart cart)
    {
        return new GoodsReceivalManualCartLineModel
        {
            Id = line.Id,
            ItemIdentifier = line.Item.ItemIdentifier,
            Item = ItemModel.FromBackendItem(line.Item),
            Price = line.Price,
            Quantity = ItemQuantity.FromBackendItemQuantity(line.Quantity, cart.TransactionType),
            PromotionPrice = line.PromotionPrice
        };
    }
}
