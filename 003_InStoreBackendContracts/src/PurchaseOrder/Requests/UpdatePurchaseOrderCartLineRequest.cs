/*
 * Request body replacing the quantity on an existing purchase-order line.
 */
using InStoreBackend.Contracts.Common;

namespace InStoreBackend.Contracts.PurchaseOrder.Requests;

public record UpdatePurchaseOrderCartLineRequest(
    Guid CartLineId,
    ItemQuantity Quantity
);
