using System;
using InStoreBackend.Contracts.Cart;
using InStoreBackend.Contracts.Common.Transactions;

namespace InStoreBackend.Contracts.PurchaseOrder;

public class PurchaseOrderCart : BaseCart<PurchaseOrderCartLine>
{
    /// <summary>
    /// The transaction type is always PurchaseOrder.
    /// </summary>
    public PurchaseOrderCart(Guid id, int storeNumber, string owner, byte[] rowVersion)
        : base(TransactionType.PurchaseOrder, id, storeNumber, owner, rowVersion)
    {
    }

    /// <summary>
    /// Null when the order was created without a supplier.
    /// </summary>
    public SupplierHeader? Supplier { get; set; }
}
