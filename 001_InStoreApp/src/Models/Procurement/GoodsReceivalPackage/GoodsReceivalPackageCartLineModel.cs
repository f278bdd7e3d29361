/*
 * Package goods-receival cart line. It adds the quantity still to pick and an external flag to the
 * base cart-line fields, all copied from the backend line.
 */
using InStoreApp.Models.Cart;
using InStoreApp.Models.Item;
using InStoreBackend.Contracts.GoodsReceival.Packages;

namespace InStoreApp.Models.Procurement.GoodsReceivalPackage;

public class GoodsReceivalPackageCartLineModel : ItemCartLineModel
{
    /// <summary>
    /// Copied as-is from the backend and kept apart from Quantity, which is converted using the
    /// cart's transaction type.
    /// </summary>
    public decimal QuantityToPick { get; set; }

    public bool IsExternal { get; set; }

    public static GoodsReceivalPackageCartLineModel FromBackendCartLine(GoodsReceivalPackageCartLine line,
        GoodsReceivalPackageCart cart)
    {
        return new GoodsReceivalPackageCartLineModel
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
