using System;
using InStoreBackend.Contracts.Cart;
using InStoreBackend.Contracts.Common.Transactions;

namespace InStoreBackend.Contracts.StockTransaction;

public class StockTransactionCart : BaseCart<StockTransactionCartLine>
{
    /// <summary>
    /// One cart type serves several transactions (for example Breakage, InternalUse and
    /// Complaint), so the transaction type is passed in rather than fixed.
    /// </summary>
    public StockTransactionCart(TransactionType transactionType, Guid id, int storeNumber, string owner, byte[] rowVersion)
        : base(transactionType, id, storeNumber, owner, rowVersion)
    {
    }
}
