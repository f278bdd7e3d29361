using System;
using InStoreBackend.Contracts.Cart;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Items;
using InStoreBackend.Contracts.ReasonCodes;

namespace InStoreBackend.Contracts.StockTransaction;

public class StockTransactionCartLine : ItemCartLine
{
    public StockTransactionCartLine(Guid id, Item item, ItemQuantity? quantity = null, decimal? price = null, decimal? promotionPrice = null)
        : base(id, item, quantity, price, promotionPrice)
    {
    }

    /// <summary>
    /// Reason and action use the same ReasonCode type; either is null when not set.
    /// </summary>
    public ReasonCode? ReasonCode { get; set; }

    public ReasonCode? ActionCode { get; set; }
}
