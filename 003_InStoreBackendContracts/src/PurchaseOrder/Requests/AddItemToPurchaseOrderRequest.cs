/*
 * Request body adding an item, by Id, with a quantity to a purchase order.
 */
using InStoreBackend.Contracts.Common;

namespace InStoreBackend.Contracts.PurchaseOrder.Requests;

public record AddItemToPurchaseOrderRequest(long ItemId, ItemQuantity Quantity);
