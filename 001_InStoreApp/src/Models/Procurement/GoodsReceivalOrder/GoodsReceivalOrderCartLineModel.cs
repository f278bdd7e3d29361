/*
 * Maps a backend goods-receival order line into the app's line model, copying the GTIN and
 * converting item and quantity like the other line models, plus the backend's QuantityToPick
 * value.
 */
using InStoreApp.Models.Cart;
using InStoreApp.Models.Item;
using InStoreBackend.Contracts.GoodsReceival.Orders;

namespace InStoreApp.Models.Procurement.GoodsReceivalOrder
{
    public class GoodsReceivalOrderCartLineModel : CartLineModel
    {
        // The quantity to pick.
        public decimal QuantityToPick { get; set; }

        /// <summary>
        /// QuantityToPick is copied as is, separate from the converted Quantity.
        /// </summary>
        public static GoodsReceivalOrderCartLineModel FromBackendCartLine(GoodsReceivalOrderCartLine line)
        {
            return new GoodsReceivalOrderCartLineModel
            {
                Gtin = line.Gtin,
                Item = ItemModel.FromBackendItem(line.Item),
                Quantity = ItemQuantity.FromBackendItemQuantity(line.Quantity),
                QuantityToPick = line.QuantityToPick
            };
        }
    }
}
