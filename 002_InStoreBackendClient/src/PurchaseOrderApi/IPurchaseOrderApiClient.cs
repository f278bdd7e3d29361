/*
 * Declares the asynchronous contract for purchase orders. A supplier list comes first, followed by
 * cart members that create, read, submit, delete, edit lines, refresh prices, pause or resume a
 * PurchaseOrderCart named by its Guid. Every member wraps its result in InStoreApiResponse with a
 * nullable payload.
 */
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.PurchaseOrder;
using InStoreBackend.Contracts.PurchaseOrder.Requests;

namespace InStoreBackend.Client.PurchaseOrderApi;

public interface IPurchaseOrderApiClient
{
    /// <summary>
    /// This is the only member that takes no arguments; it returns a nullable list of
    /// SupplierHeader.
    /// </summary>
    Task<InStoreApiResponse<List<SupplierHeader>?>> GetSuppliers();

    Task<InStoreApiResponse<PurchaseOrderCart?>> CreatePurchaseOrder(CreatePurchaseOrderRequest request);

    Task<InStoreApiResponse<PurchaseOrderCart?>> GetPurchaseOrder(Guid cartId);

    Task<InStoreApiResponse<PurchaseOrderCart?>> SubmitPurchaseOrder(Guid cartId,
        SubmitPurchaseOrderRequest submitPurchaseOrderManualRequest);

    Task<InStoreApiResponse<PurchaseOrderCart?>> DeletePurchaseOrder(Guid cartId);

    Task<InStoreApiResponse<PurchaseOrderCart?>> AddItemToPurchaseOrder(Guid cartId, AddItemToPurchaseOrderRequest request);

    Task<InStoreApiResponse<PurchaseOrderCart?>> UpdatePurchaseOrderCartLine(Guid cartId,
        UpdatePurchaseOrderCartLineRequest request);

    Task<InStoreApiResponse<PurchaseOrderCart?>> RemoveItemFromPurchaseOrder(Guid cartId,
        RemoveItemFromPurchaseOrderRequest request);

    Task<InStoreApiResponse<PurchaseOrderCart?>> GetUpdatedPrices(Guid cartId);

    Task<InStoreApiResponse<PurchaseOrderCart?>> PausePurchaseOrder(Guid cartId);

    Task<InStoreApiResponse<PurchaseOrderCart?>> ResumePurchaseOrder(Guid cartId);
}
