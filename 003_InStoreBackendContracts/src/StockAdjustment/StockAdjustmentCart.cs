/*
 * A stock adjustment cart: the shared BaseCart holding StockAdjustmentCartLine items, whose
 * constructor fixes the transaction type at StockAdjustment.
 */
using System;
using InStoreBackend.Contracts.Cart;
using InStoreBackend.Contracts.Common.Transactions;

namespace InStoreBackend.Contracts.StockAdjustment;

public class StockAdjustmentCart : BaseCart<StockAdjustmentCartLine>
{
    /// <summary>
    /// The transaction type is always StockAdjustment.
    /// </summary>
    public StockAdjustmentCart(Guid id, int storeNumber, string owner, byte[] rowVersion)
        : base(TransactionType.StockAdjustment, id, storeNumber, owner, rowVersion)
    {
    }
}
