/*
 * Holds count list lines, each with an optional shelf split and stock, in a BaseCart that adds no
 * members.
 */
using System;
using InStoreBackend.Contracts.Cart;
using InStoreBackend.Contracts.Common.Transactions;

namespace InStoreBackend.Contracts.CountList;

public class CountListCart : BaseCart<CountListCartLine>
{
    /// <summary>
    /// The transaction type is always CountList.
    /// </summary>
    public CountListCart(Guid id, int storeNumber, string owner, byte[] rowVersion)
        : base(TransactionType.CountList, id, storeNumber, owner, rowVersion)
    {
    }
}
