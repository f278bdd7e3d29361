/*
 * Request body removing a purchase-order line identified by its cart line Guid.
 */
namespace InStoreBackend.Contracts.PurchaseOrder.Requests;

public record RemoveItemFromPurchaseOrderRequest(Guid CartLineId);
