/*
 * Defines an internal transfer cart, which always passes the InternalTransfer transaction type to
 * the base cart.
 */
using System;
using InStoreBackend.Contracts.Cart;
using InStoreBackend.Contracts.Common.Transactions;

namespace InStoreBackend.Contracts.InternalTransfer;

public class InternalTransferCart : BaseCart<InternalTransferCartLine>
{
    public InternalTransferCart(Guid id, int storeNumber, string owner, byte[] rowVersion) : 
        base(TransactionType.InternalTransfer, id, storeNumber, owner, rowVersion)
    {
    }

    /// <summary>
    /// The constructor does not set this, so it stays 0 until assigned.
    /// </summary>
    public int DestinationStoreNumber { get; set; }
}
