/*
 * Creates a purchase order for a store, with an optional supplier number.
 */
namespace InStoreBackend.Contracts.PurchaseOrder.Requests;

public record CreatePurchaseOrderRequest(int StoreNumber)
{
    public string? SupplierNumber{ get; set; }
}
