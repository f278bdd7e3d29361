/*
 * A cart of GoodsReceivalManualCartLine lines, tied to the manual goods-receival transaction type.
 */
using System;
using InStoreBackend.Contracts.Cart;
using InStoreBackend.Contracts.Common.Transactions;
using InStoreBackend.Contracts.GoodsReceival;

namespace InStoreBackend.Contracts.GoodsReceival;

public class GoodsReceivalManualCart : BaseCart<GoodsReceivalManualCartLine>
{
    /// <summary>
    /// The transaction type is fixed here; the other arguments go to the base constructor
    /// unchanged.
    /// </summary>
    public GoodsReceivalManualCart(Guid id, int storeNumber, string owner, byte[] rowVersion) : base(TransactionType.GoodsReceivalManual, id, storeNumber, owner, rowVersion)
    {
    }
}
