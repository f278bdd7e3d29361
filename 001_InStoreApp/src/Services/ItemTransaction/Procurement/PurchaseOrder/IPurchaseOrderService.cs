/*
 * Declares the asynchronous operations for a purchase-order cart: listing suppliers, checking
 * resume state, creating the order, adding, updating and deleting lines, and completing, pausing,
 * deleting or repricing the cart.
 */
using InStoreApp.Models.Cart;
using InStoreApp.Models.Procurement;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Items;
using InStoreBackend.Contracts.PurchaseOrder;

namespace InStoreApp.Services.ItemTransaction.Procurement.PurchaseOrder;

public interface IPurchaseOrderService
{
    Task<List<SupplierHeader>> GetSuppliers();
    Task<CartResumeStates> CheckResume();
    /// <summary>
    /// supplierNumber is an optional string that defaults to null.
    /// </summary>
    Task<bool> CreateNewPurchaseOrder(string? supplierNumber = null);
    Task<bool> AddItemToPurchaseOrder(SimpleItem item, decimal quantity);
    Task<bool> UpdateCartLineInPurchaseOrder(Guid cartLineId, decimal quantity, UnitOfMeasure? unitOfMeasure);
    Task<bool> DeleteItemFromPurchaseOrder(Guid cartLineId);
    Task<bool> CompletePurchaseOrder(string? comment = null);
    /// <summary>
    /// cartId is optional and defaults to null.
    /// </summary>
    Task<bool> DeletePurchaseOrder(Guid? cartId = null);
    Task<bool> UpdateCartLinePrices();
    Task<bool> PauseCart();
}
