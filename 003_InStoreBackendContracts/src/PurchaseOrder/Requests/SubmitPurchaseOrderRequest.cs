/*
 * Request body submitting a purchase order, with an optional comment.
 */
namespace InStoreBackend.Contracts.PurchaseOrder.Requests;

public class SubmitPurchaseOrderRequest
{
    public string? Comment { get; set; }
}
