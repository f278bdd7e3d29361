/*
 * Item cart line built from a backend item list line, using the owning cart's transaction type to
 * convert the quantity.
 */
using InStoreApp.Models.Cart;
using InStoreBackend.Contracts.ItemList;

namespace InStoreApp.Models.Item.ItemList;

public class ItemListCartLineModel : ItemCartLineModel
{
    public static ItemListCartLineModel FromBackendCartLine(ItemListCartLine line, ItemListCart cart)
    {
        // Price and PromotionPrice are left null.
        return new ItemListCartLineModel
        {
            Id = line.Id,
            ItemIdentifier = line.Item.ItemIdentifier,
            Item = ItemModel.FromBackendItem(line.Item),
            Quantity = ItemQuantity.FromBackendItemQuantity(line.Quantity, cart.TransactionType),
        };
    }
}
