/*
 * Maps a backend manual goods-receival cart line into the app's line model: the GTIN is copied,
 * item and quantity pass through their own converters, and no other fields are added.
 */
using InStoreApp.Models.Cart;
using InStoreApp.Models.Item;
using InStoreBackend.Contracts.GoodsReceival;

namespace InStoreApp.Models.GoodsReceival
{
    public class GoodsReceivalManualCartLineModel : CartLineModel
    {
        public static GoodsReceivalManualCartLineModel FromBackendCartLine(GoodsReceivalManualCartLine line)
        {
            return new GoodsReceivalManualCartLineModel
            {
                Gtin = line.Gtin,
                Item = ItemModel.FromBackendItem(line.Item),
                Quantity = ItemQuantity.FromBackendItemQuantity(line.Quantity)
            };
        }
    }
}
