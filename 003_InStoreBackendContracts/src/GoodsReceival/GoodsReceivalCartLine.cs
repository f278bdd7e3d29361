/*
 * Goods receival cart line that adds nothing to the base line; a quantity left out reaches the
 * base constructor as null.
 */
using System.Text.Json.Serialization;
using InStoreBackend.Contracts.Cart;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Items;

namespace InStoreBackend.Contracts.GoodsReceival;

public class GoodsReceivalCartLine : BaseCartLine
{
    public GoodsReceivalCartLine(string gtin, Item item, ItemQuantity? quantity = null) :
        base(gtin, item, quantity)
    {
    }
}
