using System;
using InStoreBackend.Contracts.Cart;
using InStoreBackend.Contracts.Common.Transactions;

namespace InStoreBackend.Contracts.CountGroup;

public class CountGroupCart : BaseCart<CountGroupCartLine>
{
    /// <summary>
    /// The transaction type is always CountGroup.
    /// </summary>
    public CountGroupCart(Guid id, int storeNumber, string owner, byte[] rowVersion)
        : base(TransactionType.CountGroup, id, storeNumber, owner, rowVersion)
    {
    }

    /// <summary>
    /// Identifier of the count group in the external system the group comes from.
    /// </summary>
    public string? ExternalId { get; set; }

    public string? Name { get; set; }
}
