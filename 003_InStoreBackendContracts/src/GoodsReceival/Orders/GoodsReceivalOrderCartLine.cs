/*
 * Extends ItemCartLine with picking and counting state for goods receival; the constructor passes
 * its arguments straight to the base.
 */
using System;
using InStoreBackend.Contracts.Cart;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Items;

namespace InStoreBackend.Contracts.GoodsReceival.Orders;

public class GoodsReceivalOrderCartLine : ItemCartLine
{
    /// <summary>
    /// Omitting quantity forwards null to the base.
    /// </summary>
    public GoodsReceivalOrderCartLine(Guid id, Item item, ItemQuantity quantity = null)
        : base(id, item, quantity)
    {
    }

    public decimal QuantityToPick { get; set; }

    public bool IsExternal { get; set; }

    public bool IsCounted { get; set; }
}
