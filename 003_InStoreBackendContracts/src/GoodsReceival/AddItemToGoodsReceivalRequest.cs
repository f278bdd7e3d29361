/*
 * Request adding an item to a goods receival, identified by its GTIN string rather than a numeric
 * item Id.
 */
using InStoreBackend.Contracts.Common;

namespace InStoreBackend.Contracts.GoodsReceival;

public class AddItemToGoodsReceivalRequest
{
    public AddItemToGoodsReceivalRequest(string gtin, ItemQuantity quantity)
    {
        Gtin = gtin;
        Quantity = quantity;
    }

    public string Gtin { get; set; }
    public ItemQuantity Quantity { get; set; }
}
