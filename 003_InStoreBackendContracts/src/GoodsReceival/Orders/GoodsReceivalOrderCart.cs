/*
 * Cart of GoodsReceivalOrderCartLine lines for a goods-receival order; its constructor fixes the
 * transaction type and forwards the other fields to BaseCart.
 */
using System;
using InStoreBackend.Contracts.Cart;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Common.Transactions;
using InStoreBackend.Contracts.GoodsReceival.Orders;

namespace InStoreBackend.Contracts.GoodsReceival.Orders;

public class GoodsReceivalOrderCart : BaseCart<GoodsReceivalOrderCartLine>
{
    /// <summary>
    /// Always passes TransactionType.GoodsReceivalOrder, so callers cannot choose another type.
    /// </summary>
    public GoodsReceivalOrderCart(
        Guid id,
        int storeNumber,
        string owner,
        byte[] rowVersion)
        : base(TransactionType.GoodsReceivalOrder, id, storeNumber, owner, rowVersion)
    {
    }

    /// <summary>
    /// Not set by the constructor; null until assigned.
    /// </summary>
    public string OrderNumber { get; set; }
}
