/*
 * Manual goods-receival cart line; it adds no members to ItemCartLine.
 */
using System;
using InStoreBackend.Contracts.Cart;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.GoodsReceival;
using InStoreBackend.Contracts.Items;

namespace InStoreBackend.Contracts.GoodsReceival;

public class GoodsReceivalManualCartLine : ItemCartLine
{
    /// <summary>
    /// Quantity and both prices default to null and go straight to the base constructor.
    /// </summary>
    public GoodsReceivalManualCartLine(Guid id, Item item, ItemQuantity quantity = null, decimal? price = null, decimal? promotionPrice = null) : base(id, item, quantity, price, promotionPrice)
    {
    }
}
