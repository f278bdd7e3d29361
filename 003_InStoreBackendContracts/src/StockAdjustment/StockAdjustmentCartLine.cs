/*
 * An item line of a stock adjustment cart: ItemCartLine plus an optional reason code.
 */
using System;
using InStoreBackend.Contracts.Cart;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Items;
using InStoreBackend.Contracts.ReasonCodes;

namespace InStoreBackend.Contracts.StockAdjustment;

public class StockAdjustmentCartLine : ItemCartLine
{
    /// <summary>
    /// Quantity and both prices are optional and go unchanged to ItemCartLine.
    /// </summary>
    public StockAdjustmentCartLine(Guid id, Item item, ItemQuantity? quantity = null, decimal? price = null, decimal? promotionPrice = null)
        : base(id, item, quantity, price, promotionPrice)
    {
    }

    /// <summary>
    /// Null when the line carries no reason code.
    /// </summary>
    public ReasonCode? ReasonCode { get; set; }
}
