/*
 * Item line of a purchase order cart; all its data lives in ItemCartLine.
 */
using System;
using InStoreBackend.Contracts.Cart;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Items;

namespace InStoreBackend.Contracts.PurchaseOrder;

public class PurchaseOrderCartLine : ItemCartLine
{
    /// <summary>
    /// Quantity and both prices are optional and go to the base unchanged.
    /// </summary>
    public PurchaseOrderCartLine(Guid id, Item item, ItemQuantity? quantity = null, decimal? price = null, decimal? promotionPrice = null)
        : base(id, item, quantity, price, promotionPrice)
    {
    }
}
