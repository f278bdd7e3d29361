/*
 * Base for carts: derived carts pass transaction type, id, store number and owner to the protected
 * constructor, which starts each cart Active, stamped with its UTC creation time and holding an
 * empty line list.
 */
using System;
using System.Collections.Generic;
using InStoreBackend.Contracts.Common;

namespace InStoreBackend.Contracts.Cart
{
    public abstract class BaseCart
    {
        protected BaseCart(TransactionType transactionType, Guid id, int storeNumber, string owner)
        {
            Id = id;
            TransactionType = transactionType;
            StoreNumber = storeNumber;
            Owner = owner;
            Status = CartStatus.Active;
            CreatedDate = DateTime.UtcNow;
            Lines = new List<BaseCartLine>();
        }
        public System.Guid Id { get; set; }

        /// <summary>
        /// Only derived carts can change the type set at construction.
        /// </summary>
        public TransactionType TransactionType { get;  protected set; }

        public int StoreNumber { get; set; }

        public string Owner { get; set; }

        public string? Comment { get; set; }

        public CartStatus Status { get; set; }

        public System.DateTime CreatedDate { get; set; }

        public System.Collections.Generic.IList<BaseCartLine> Lines { get; set; }
    }
}
