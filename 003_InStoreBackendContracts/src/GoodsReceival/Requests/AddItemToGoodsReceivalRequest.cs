/*
 * Carries the GTIN and ItemQuantity of one item to add to a goods receival; the constructor stores
 * both without checks, and both stay settable afterward.
 */
using InStoreBackend.Contracts.Common;

namespace InStoreBackend.Contracts.GoodsReceival.Requests;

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
