/*
 * Base for carts whose lines are all of one line type. It holds the header fields: transaction
 * type, id, store, owner, status, creation time and a row version. Id never changes after
 * construction, and only subclasses may change TransactionType. Lines and RowVersion use default!,
 * so Lines stays null until a caller assigns it.
 */
using System;
using System.Collections.Generic;
using InStoreBackend.Contracts.Common.Transactions;

namespace InStoreBackend.Contracts.Cart
{
    public abstract class BaseCart<TLine> where TLine : BaseCartLine
    {
        protected BaseCart(TransactionType transactionType, Guid id, int storeNumber, string? owner, byte[] rowVersion)
    {
        TransactionType = transactionType;
        Id = id;
        StoreNumber = storeNumber;
        Owner = owner;
        RowVersion = rowVersion;
    }

    public Guid Id { get; }

        public TransactionType TransactionType { get; protected set; }

        public int StoreNumber { get; set; }

        public string? Owner { get; set; }

        public string? Comment { get; set; }

        public CartStatus Status { get; set; }

        public DateTime CreatedDate { get; set; }

        public IList<TLine> Lines { get; set; } = default!;

        public byte[] RowVersion { get; set; } = default!;
    }
}
