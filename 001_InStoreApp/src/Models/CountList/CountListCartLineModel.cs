/*
 * Maps a backend count-list cart line into the app's line model, copying the GTIN and converting
 * item and quantity through their own factories; it adds no fields of its own.
 */
using InStoreApp.Models.Cart;
using InStoreApp.Models.Item;
using InStoreBackend.Contracts.CountList;

namespace InStoreApp.Models.CountList
{
    public class CountListCartLineModel : CartLineModel
    {
        public static CountListCartLineModel FromBackendCartLine(CountListCartLine line)
        {
            return new CountListCartLineModel
            {
                Gtin = line.Gtin,
                Item = ItemModel.FromBackendItem(line.Item),
                Quantity = ItemQuantity.FromBackendItemQuantity(line.Quantity)
            };
        }
    }
}
