/*
 * Light summary of a cart with only its id, transaction type and last modification time.
 */
using InStoreBackend.Contracts.Common.Transactions;

namespace InStoreBackend.Contracts.Cart
{
    public class CartHeader
    {
        public System.Guid Id { get; set; }

        public TransactionType TransactionType { get; set; }

        public System.DateTimeOffset ModifiedDate { get; set; }
    }
}
